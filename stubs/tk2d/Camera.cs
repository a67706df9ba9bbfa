// Stand-in for 2D Toolkit (tk2d), for its camera (tk2dCamera): the scene's tk2d camera and the
// resolution it targets, which is the screen's. Written from the game's callers and 2D Toolkit's
// documented behaviour.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	static tk2dCamera instance;

	/// <summary>The first tk2d camera awake in the scene (or any active one found).</summary>
	public static tk2dCamera Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<tk2dCamera>();
			return instance;
		}
	}

	/// <summary>The resolution the camera renders at: the screen's.</summary>
	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }

	void Awake()
	{
		if (instance == null)
			instance = this;
	}
}
