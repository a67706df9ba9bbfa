/*
 * Steps through a sequence of comic panel animators, opening each by setting its IsOpened bool,
 * and raises m_OnComicsFinished after the last one. While a panel is open the tk2d UI manager is
 * disabled; closing a panel or changing scene enables it again. ChangeScene picks the next scene
 * and always loads the Loader scene.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TimeManagerEngine
{
  public class ComicsController : MonoBehaviour
  {
    const string kIsOpenedBoolName = "IsOpened";

    [SerializeField]
    Animator[] m_ComicsObjects;

    [SerializeField]
    UnityEvent m_OnComicsFinished;

    /// <summary>
    /// Index of the panel currently shown. It starts at 0, so the first call to ChangeComics closes
    /// panel 0, and it only ever grows.
    /// </summary>
    int m_CurrentComics;

    void Awake()
    {
      if (Application.loadedLevelName.Contains("Comics"))
      {
        AudioManager.I.PlayMusic(AudioClipId.music_comics);
      }
    }
    
    public void OpenPanel (Animator targetAnimator)
    {
      if(!targetAnimator.gameObject.activeInHierarchy)
      {
        targetAnimator.gameObject.SetActive(true);
      }

      targetAnimator.SetBool (kIsOpenedBoolName, true);

      if (tk2dUIManager.Instance__NoCreate)
      {
        tk2dUIManager.Instance.enabled = false;
      }
    }
    
    public void ClosePanel (Animator targetAnimator)
    {
      targetAnimator.SetBool (kIsOpenedBoolName, false);

      if (tk2dUIManager.Instance__NoCreate)
      {
        tk2dUIManager.Instance.enabled = true;
      }
    }

    /// <summary>
    /// With three panels, successive calls close 0 and open 1, close 1 and open 2, then close 2 and
    /// finish; any later call only raises the finished event again.
    /// </summary>
    public void ChangeComics ()
    {
      if(m_CurrentComics > (m_ComicsObjects.Length - 1))
      {
        m_OnComicsFinished.Invoke();
        return;
      }

      ClosePanel(m_ComicsObjects[m_CurrentComics]);
      m_CurrentComics++;

      if(m_CurrentComics > (m_ComicsObjects.Length - 1))
      {
        m_OnComicsFinished.Invoke();
        return;
      }

      if(m_CurrentComics < m_ComicsObjects.Length)
      {
        OpenPanel(m_ComicsObjects[m_CurrentComics]);
      }
    }

    //------------------------------------* * *------------------------------------

    public void OnButtonClick ()
    {
      AudioManager.I.PlaySound(AudioClipId.sound_btn_click, 0f);
    }


    public void ChangeScene ()
    {
      // A player whose highest available level is 1, or whose current level is one of those
      // listed, goes to MetaMap; every other player goes to Game_temp.
      if(Player.I.MaxAvailableLevel == 1
        || Player.I.CurrentLevel == 14 
        || Player.I.CurrentLevel == 25 
        || Player.I.CurrentLevel == 26
        || Player.I.CurrentLevel == 32
        || Player.I.CurrentLevel == 49
        )
      {
        Player.I.NextScene = "MetaMap";
      }
      else
      {
        Player.I.NextScene = "Game_temp";
      }

      if(tk2dUIManager.Instance__NoCreate)
      {
        tk2dUIManager.Instance.enabled = true;
      }

      Application.LoadLevel("Loader");
    }
  }
}
