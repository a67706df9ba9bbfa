/*
 * Switches a button between four sprites to match the pointer state reported by the required
 * tk2dUIItem. Handlers subscribed in OnEnable set ButtonState, and the setter calls ChangeTexture,
 * which turns on one sprite's renderer and turns off the others. The disabled state is sticky:
 * handlers ignore events while disabled, so only code that sets ButtonState directly can leave it.
 */
using UnityEngine;

namespace TimeManagerEngine
{
[RequireComponent(typeof(tk2dUIItem))]
public class tk2dSpriteButton : MonoBehaviour
{

	public enum eButtonState
	{
		kNormal,
		kHoverOver,
		kPressed,
		kDisabled,
		/// <summary>
		/// This is a count marker, not a state ChangeTexture handles, and setting it shows the
		/// normal sprite.
		/// </summary>
		kNumStates,
		/// <summary>
		/// A sound or music button's off state; ChangeTexture has no branch for it and shows the
		/// normal sprite.
		/// </summary>
		Muted,
		Normal = kNormal
	}

	public tk2dBaseSprite buttonSpriteNormal;
	public tk2dBaseSprite buttonSpriteHover;
	public tk2dBaseSprite buttonSpritePressed;
	/// <summary>
	/// Optional. The other three sprites must be assigned, because ChangeTexture uses them without
	/// null checks.
	/// </summary>
	public tk2dBaseSprite buttonSpriteDisabled;

	tk2dUIItem uiItem;

	eButtonState buttonState = eButtonState.kNormal;

	public eButtonState ButtonState
	{
		get { return buttonState; }
		set
		{
			buttonState = value;
			ChangeTexture(); 
		}
	}

	void OnEnable()
	{
		uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null)
		{
			uiItem.OnHoverOver += HandleOnHoverOver;
			uiItem.OnHoverOut += HandleOnHoverOut;
			uiItem.OnDown += HandleOnDown;
			uiItem.OnUp += HandleOnUp;
			// Release, up and click all return the button to normal.
			uiItem.OnRelease += HandleOnUp;
			uiItem.OnClick += HandleOnClick;
		}
		// Reassigning the current value reruns ChangeTexture, so the sprites match the state
		// whenever the object is enabled.
		ButtonState = ButtonState;

	}

	void OnDisable()
	{
		uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null)
		{
			uiItem.OnHoverOver -= HandleOnHoverOver;
			uiItem.OnHoverOut -= HandleOnHoverOut;
			uiItem.OnDown -= HandleOnDown;
			uiItem.OnUp -= HandleOnUp;
			uiItem.OnRelease -= HandleOnUp;
			uiItem.OnClick -= HandleOnClick;
		}
		ButtonState = ButtonState;

	}

	void ChangeTexture()
	{
		uiItem = GetComponent<tk2dUIItem>();
		// Enabled for every state, and only the disabled branch turns it off again, so leaving the
		// disabled state re-enables the item.
		uiItem.enabled = true;
		if (buttonState == eButtonState.kHoverOver)
		{
			buttonSpriteNormal.GetComponent<Renderer>().enabled = false;
			buttonSpritePressed.GetComponent<Renderer>().enabled = false;
			if (buttonSpriteDisabled != null) buttonSpriteDisabled.GetComponent<Renderer>().enabled = false;
			buttonSpriteHover.GetComponent<Renderer>().enabled = true;
			uiItem.enabled = true;
		}
		else
			if (buttonState == eButtonState.kPressed)
			{
				buttonSpriteNormal.GetComponent<Renderer>().enabled = false;
				buttonSpriteHover.GetComponent<Renderer>().enabled = false;
				if (buttonSpriteDisabled != null) buttonSpriteDisabled.GetComponent<Renderer>().enabled = false;
				buttonSpritePressed.GetComponent<Renderer>().enabled = true;
				uiItem.enabled = true;
			}
			else
				if (buttonState == eButtonState.kDisabled)
				{
					buttonSpriteHover.GetComponent<Renderer>().enabled = false;
					buttonSpritePressed.GetComponent<Renderer>().enabled = false;
					if (buttonSpriteDisabled != null) buttonSpriteDisabled.GetComponent<Renderer>().enabled = true;
					buttonSpriteNormal.GetComponent<Renderer>().enabled = false;
					uiItem.enabled = false;
				}
				else
				{
					buttonSpriteHover.GetComponent<Renderer>().enabled = false;
					buttonSpritePressed.GetComponent<Renderer>().enabled = false;
					if (buttonSpriteDisabled != null) buttonSpriteDisabled.GetComponent<Renderer>().enabled = false;
					buttonSpriteNormal.GetComponent<Renderer>().enabled = true;
				}
	}

	void HandleOnHoverOut()
	{
		if (ButtonState != eButtonState.kDisabled)
			ButtonState = eButtonState.kNormal;
	}

	void HandleOnHoverOver()
	{
		if (ButtonState != eButtonState.kDisabled)
			ButtonState = eButtonState.kHoverOver;
	}

	void HandleOnDown()
	{
		if (ButtonState != eButtonState.kDisabled)
			ButtonState = eButtonState.kPressed;
	}

	void HandleOnUp()
	{
		if (ButtonState != eButtonState.kDisabled)
			ButtonState = eButtonState.kNormal;
	}

	void HandleOnClick()
	{
		HandleOnUp();
	}
}
}
