// Stand-in for 2D Toolkit (tk2d), for its UI: the UI manager, clickable items (tk2dUIItem), toggle
// buttons, scrollbars, progress bars, text input and layouts. There is no pointer: the host drives
// input through the public Simulate* methods (click, press, release, hover, slide, type). Items
// raise their events and send their configured messages to their target; a handler that takes a
// parameter receives the item (or the toggle button, scrollbar, text input). Disabled items, items
// on inactive objects and all items while the UI manager is disabled ignore input. ColliderAt tells
// which collider a pointer reaches, the front-most one under it.
// Written from the game's callers and 2D Toolkit's documented behaviour.
using System;
using UnityEngine;

/// <summary>The UI manager. While it is disabled no item takes input.</summary>
public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;

	/// <summary>The manager, created when the scene has none.</summary>
	public static tk2dUIManager Instance
	{
		get
		{
			tk2dUIManager m = Instance__NoCreate;
			if (m == null)
			{
				m = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
				instance = m;
			}
			return m;
		}
	}

	/// <summary>The manager, or null when there is none.</summary>
	public static tk2dUIManager Instance__NoCreate
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<tk2dUIManager>();
			return instance;
		}
	}

	/// <summary>True when a manager exists and is disabled or inactive.</summary>
	internal static bool InputBlocked
	{
		get
		{
			tk2dUIManager m = Instance__NoCreate;
			return m != null && !m.isActiveAndEnabled;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	/// <summary>
	/// What a pointer at the screen point is over, as the camera's ray finds it: the front-most active,
	/// enabled collider, triggers aside (of colliders at one depth, `own` when it is one); null when none.
	/// </summary>
	public static Collider ColliderAt(Vector3 screenPoint, Collider own = null)
	{
		Collider front = null;
		float nearest = float.PositiveInfinity;
		foreach (RaycastHit hit in Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPoint)))
			if (!hit.collider.isTrigger && (hit.distance < nearest || (hit.distance == nearest && hit.collider == own)))
			{
				front = hit.collider;
				nearest = hit.distance;
			}
		return front;
	}

	internal static bool Accepts(Behaviour b)
	{
		return b != null && b.isActiveAndEnabled && !InputBlocked;
	}

	// Runs an event handler or message as Unity runs input handlers: an exception is logged and
	// the remaining events still run.
	internal static void Raise(Action a)
	{
		if (a == null)
			return;
		try { a(); }
		catch (Exception e) { Debug.LogException(e); }
	}

	internal static void Send(GameObject target, string method, object arg)
	{
		if (target != null && !string.IsNullOrEmpty(method))
			target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A clickable item. Pressing raises OnDown; releasing over it raises OnUp, OnClick, then OnRelease.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;
	public event Action OnHoverOver;
	public event Action OnHoverOut;

	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	[NonSerialized] bool isPressed;
	[NonSerialized] bool isHoverOver;

	/// <summary>A full click: press then release over the item. False (and nothing raised) when the item takes no input.</summary>
	public bool SimulateClick()
	{
		if (!SimulateDown())
			return false;
		SimulateUp();
		return true;
	}

	/// <summary>Presses the item: OnDown and its message.</summary>
	public bool SimulateDown()
	{
		if (!tk2dUIManager.Accepts(this))
			return false;
		isPressed = true;
		tk2dUIManager.Raise(OnDown);
		tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnDownMethodName, this));
		return true;
	}

	/// <summary>Releases a pressed item over it: OnUp, OnClick, OnRelease and their messages.</summary>
	public bool SimulateUp()
	{
		if (!isPressed)
			return false;
		isPressed = false;
		tk2dUIManager.Raise(OnUp);
		tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnUpMethodName, this));
		tk2dUIManager.Raise(OnClick);
		tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnClickMethodName, this));
		tk2dUIManager.Raise(OnRelease);
		tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnReleaseMethodName, this));
		return true;
	}

	/// <summary>The pointer comes over the item: OnHoverOver (once, until it leaves).</summary>
	public bool SimulateHoverOver()
	{
		if (isHoverOver || !tk2dUIManager.Accepts(this))
			return false;
		isHoverOver = true;
		tk2dUIManager.Raise(OnHoverOver);
		return true;
	}

	/// <summary>The pointer leaves the item: OnHoverOut, if it was over it.</summary>
	public bool SimulateHoverOut()
	{
		if (!isHoverOver)
			return false;
		isHoverOver = false;
		tk2dUIManager.Raise(OnHoverOut);
		return true;
	}
}

/// <summary>
/// A toggle button: a click on its item flips IsOn and raises OnToggle and its message. Setting IsOn
/// from code only shows the state. The on and off objects are shown to match.
/// </summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	public tk2dUIItem uiItem;
	public GameObject onStateGO;
	public GameObject offStateGO;
	[SerializeField] bool isOn;
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	public event Action<tk2dUIToggleButton> OnToggle;

	[NonSerialized] tk2dUIItem listening;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			isOn = value;
			ShowState();
		}
	}

	void OnEnable()
	{
		if (uiItem == null)
			uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null && listening == null)
		{
			listening = uiItem;
			listening.OnClick += Toggle;
		}
		ShowState();
	}

	void OnDisable()
	{
		if (listening != null)
			listening.OnClick -= Toggle;
		listening = null;
	}

	void Toggle()
	{
		IsOn = !isOn;
		tk2dUIManager.Raise(OnToggle == null ? null : (Action)(() => OnToggle(this)));
		tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnToggleMethodName, this));
	}

	void ShowState()
	{
		if (onStateGO != null)
			onStateGO.SetActive(isOn);
		if (offStateGO != null)
			offStateGO.SetActive(!isOn);
	}
}

/// <summary>A scrollbar (slider) with a value from 0 to 1; setting it raises OnScroll and its message.</summary>
public class tk2dUIScrollbar : MonoBehaviour
{
	[SerializeField] float value;
	public GameObject sendMessageTarget;
	public string SendMessageOnScrollMethodName = "";

	public event Action<tk2dUIScrollbar> OnScroll;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			tk2dUIManager.Raise(OnScroll == null ? null : (Action)(() => OnScroll(this)));
			tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnScrollMethodName, this));
		}
	}

	/// <summary>The player drags the scrollbar to a value. False when it takes no input.</summary>
	public bool SimulateScroll(float newValue)
	{
		if (!tk2dUIManager.Accepts(this))
			return false;
		Value = newValue;
		return true;
	}
}

/// <summary>A progress bar: Value (0 to 1) reads back what was set.</summary>
public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField] float percent;

	public float Value
	{
		get { return percent; }
		set { percent = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A text field: Text, shown in its label (emptyDisplayText while it is empty); a change raises
/// OnTextChange and its message.
/// </summary>
public class tk2dUITextInput : MonoBehaviour
{
	[SerializeField] string text = "";
	[SerializeField] string emptyText = "";
	public tk2dTextMesh inputLabel;
	public GameObject sendMessageTarget;
	public string SendMessageOnTextChangeMethodName = "";

	public event Action<tk2dUITextInput> OnTextChange;

	public string Text
	{
		get { return text; }
		set
		{
			string v = value ?? "";
			if (v == text)
				return;
			text = v;
			ShowText();
			tk2dUIManager.Raise(OnTextChange == null ? null : (Action)(() => OnTextChange(this)));
			tk2dUIManager.Raise(() => tk2dUIManager.Send(sendMessageTarget, SendMessageOnTextChangeMethodName, this));
		}
	}

	public string emptyDisplayText
	{
		get { return emptyText; }
		set
		{
			emptyText = value ?? "";
			ShowText();
		}
	}

	/// <summary>The player types into the field, replacing what it held. False when it takes no input.</summary>
	public bool SimulateTyping(string newText)
	{
		if (!tk2dUIManager.Accepts(this))
			return false;
		Text = newText;
		return true;
	}

	void OnEnable() { ShowText(); }

	void ShowText()
	{
		if (inputLabel != null)
		{
			inputLabel.text = text.Length > 0 ? text : emptyText;
			inputLabel.Commit();
		}
	}
}

/// <summary>A layout's box, from bMin to bMax in its own space.</summary>
public class tk2dUILayout : MonoBehaviour
{
	public Vector3 bMin = new Vector3(0f, -1f, 0f);
	public Vector3 bMax = new Vector3(1f, 0f, 0f);

	public Vector3 GetMinBounds() { return Vector3.Min(bMin, bMax); }
	public Vector3 GetMaxBounds() { return Vector3.Max(bMin, bMax); }
}
