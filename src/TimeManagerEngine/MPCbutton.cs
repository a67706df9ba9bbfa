/*
 * Drives a menu button that appears only when ProjectSettings.I.isMPC_build is set and that opens
 * a website when clicked. Start loads a URL and two logo images from an fsdata folder beside the
 * game's data folder, and hides the object if any of them is missing. The tk2dUIItem hover, press
 * and release events set ButtonState. Its setter swaps the material texture and resizes the
 * transform and collider to that texture's pixel size.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{

  [RequireComponent(typeof(tk2dUIItem))]
  public class MPCbutton : MonoBehaviour
  {

    /// <summary>
    /// kNumStates comes after the real states; if it were assigned, ChangeTexture would treat it
    /// like kNormal.
    /// </summary>
    public enum eMPCButtonState
    {
      kNormal = 0,
      kHoverOver,
      kPressed,
      kDisabled,
      kNumStates
    }

    /// <summary>
    /// Stays empty unless LoadWebsiteUrl finds a matching row, and Start disables the button when
    /// it is empty.
    /// </summary>
    private string website_url = string.Empty;
    public Material buttonMaterial;
    public Transform buttonTransform;
    public BoxCollider buttonCollider;
    private Texture2D normalState;
    private Texture2D activeState;
    private tk2dUIItem uiItem;
    private eMPCButtonState buttonState = eMPCButtonState.kNormal;
    /// <summary>
    /// Reused for both localScale and collider size; z stays 1 while x and y take the texture's
    /// width and height in pixels.
    /// </summary>
    private Vector3 scale = Vector3.one;


    /// <summary>
    /// Each step waits for the previous coroutine to finish, so textures load only after a URL was
    /// found, and ChangeTexture first runs only once both textures exist.
    /// </summary>
    IEnumerator Start()
    {
      if (!ProjectSettings.I.isMPC_build) {
        gameObject.SetActive(false);
        yield break;
      }

      yield return StartCoroutine(LoadWebsiteUrl());

      if (string.IsNullOrEmpty(website_url)) {
        gameObject.SetActive(false);
        yield break;
      }

      yield return StartCoroutine(LoadTextures());

      if (normalState == null || activeState == null) {
        gameObject.SetActive(false);
        yield break;
      }

      // Assigning the property to itself runs the setter, which applies the normal texture and
      // size now that the textures are loaded.
      ButtonState = ButtonState;
    }

    IEnumerator LoadWebsiteUrl()
    {
      // On macOS the data path lies inside the app bundle's Contents folder, so two levels up are
      // needed to reach the fsdata folder beside the app.
      string filePath = "file://" + Application.dataPath + "/../fsdata/website.url";
      if (Application.platform == RuntimePlatform.OSXPlayer) filePath = "file://" + Application.dataPath + "/../../fsdata/website.url";
      string resStrings = string.Empty;
      WWW www = new WWW(filePath);
      yield return www;

      if (string.IsNullOrEmpty(www.error))
      {
        resStrings = www.text;
        if (!string.IsNullOrEmpty(resStrings))
        {
          string[] rows = resStrings.Split('\n');
          string valueString = string.Empty;
          for (int i = 0; i < rows.Length; ++i)
          {
            // Keeps the text after the first '=', or the whole row when there is none, because
            // IndexOf returns -1 and Substring(0) is used; Trim also removes a trailing carriage
            // return, so a row "URL = x\r" yields "x".
            valueString = rows[i].Substring(rows[i].IndexOf("=") + 1);
            valueString = valueString.Trim();

            // The key test is a plain substring check on the whole row, so the first row that
            // mentions URL or url anywhere wins.
            if (rows[i].Contains("URL") || rows[i].Contains("url"))
            {
              website_url = valueString;
              break;
            }
          }
        }
      }
    }

    IEnumerator LoadTextures()
    {
      string filePath = "file://" + Application.dataPath + "/../fsdata/logo_na.png";
      if (Application.platform == RuntimePlatform.OSXPlayer) filePath = "file://" + Application.dataPath + "/../../fsdata/logo_na.png";
      WWW www = new WWW(filePath);
      yield return www;

      // A failed load leaves that texture null, and Start hides the button in that case.
      if (string.IsNullOrEmpty(www.error) && www.texture != null)
      {
        normalState = www.texture;
      }

      filePath = "file://" + Application.dataPath + "/../fsdata/logo_a.png";
      if (Application.platform == RuntimePlatform.OSXPlayer) filePath = "file://" + Application.dataPath + "/../../fsdata/logo_a.png";
      www = new WWW(filePath);
      yield return www;

      if (string.IsNullOrEmpty(www.error) && www.texture != null)
      {
        activeState = www.texture;
      }
    }

    public eMPCButtonState ButtonState
    {
      get { return buttonState; }
      set
      {
        buttonState = value;
        if (normalState != null && activeState != null) ChangeTexture();
      }
    }

    /// <summary>
    /// Handlers added here are removed in OnDisable. OnRelease shares HandleOnUp, so a release also
    /// returns the button to normal.
    /// </summary>
    void OnEnable()
    {
      uiItem = GetComponent<tk2dUIItem>();

      if(uiItem != null)
      {
        uiItem.OnHoverOver += HandleOnHoverOver;
        uiItem.OnHoverOut += HandleOnHoverOut;
        uiItem.OnDown += HandleOnDown;
        uiItem.OnUp += HandleOnUp;
        uiItem.OnRelease += HandleOnUp;
        uiItem.OnClick += HandleOnClick;
      }
    }

    void OnDisable()
    {
      uiItem = GetComponent<tk2dUIItem>();

      if(uiItem != null)
      {
        uiItem.OnHoverOver -= HandleOnHoverOver;
        uiItem.OnHoverOut -= HandleOnHoverOut;
        uiItem.OnDown -= HandleOnDown;
        uiItem.OnUp -= HandleOnUp;
        uiItem.OnRelease -= HandleOnUp;
        uiItem.OnClick -= HandleOnClick;
      }
    }

    /// <summary>
    /// Reads the width and height of both textures, so it must not run before LoadTextures has set
    /// them. The first line turns the tk2dUIItem on for every state, and only kDisabled turns it
    /// off again.
    /// </summary>
    void ChangeTexture()
    {
      uiItem = GetComponent<tk2dUIItem>();
      uiItem.enabled = true;

      if (buttonState == eMPCButtonState.kHoverOver)
      {
        scale.x = activeState.width;
        scale.y = activeState.height;
        buttonTransform.localScale = scale;
        buttonCollider.size = scale;
        buttonMaterial.mainTexture = activeState;
        uiItem.enabled = true;
      }
      else if (buttonState == eMPCButtonState.kPressed)
      {
        scale.x = normalState.width;
        scale.y = normalState.height;
        buttonTransform.localScale = scale;
        buttonCollider.size = scale;
        buttonMaterial.mainTexture = normalState;
        uiItem.enabled = true;
      }
      else if (buttonState == eMPCButtonState.kDisabled)
      {
        scale.x = normalState.width;
        scale.y = normalState.height;
        buttonTransform.localScale = scale;
        buttonCollider.size = scale;
        buttonMaterial.mainTexture = normalState;
        uiItem.enabled = false;
      }
      else
      {
        scale.x = normalState.width;
        scale.y = normalState.height;
        buttonTransform.localScale = scale;
        buttonCollider.size = scale;
        buttonMaterial.mainTexture = normalState;
      }
    }

    /// <summary>
    /// None of these handlers leaves kDisabled; once disabled, the state changes only through the
    /// property.
    /// </summary>
    void HandleOnHoverOut()
    {
      if (ButtonState != eMPCButtonState.kDisabled)
        ButtonState = eMPCButtonState.kNormal;
    }

    void HandleOnHoverOver()
    {
      if (ButtonState != eMPCButtonState.kDisabled)
        ButtonState = eMPCButtonState.kHoverOver;
    }

    void HandleOnDown()
    {
      if (ButtonState != eMPCButtonState.kDisabled)
        ButtonState = eMPCButtonState.kPressed;
    }

    void HandleOnUp()
    {
      if (ButtonState != eMPCButtonState.kDisabled)
        ButtonState = eMPCButtonState.kNormal;
    }

    /// <summary>
    /// Returns the button to its normal look before the browser opens.
    /// </summary>
    void HandleOnClick()
    {
      HandleOnUp();
      Application.OpenURL(website_url);
    }
  }
}
