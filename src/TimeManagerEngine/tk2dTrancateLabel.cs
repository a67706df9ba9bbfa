/*
 * Fits a tk2d text mesh into a width. Setting text resets the scale to maxTextScale, shrinks it
 * evenly in 0.01 steps until the estimated mesh fits or minTextScale is reached, then shortens the
 * string with an ellipsis until it fits or is three characters long. The stored text is the fitted
 * result, not the string that was set.
 */
using UnityEngine;

namespace TimeManagerEngine
{
[RequireComponent(typeof(tk2dTextMesh))]
public class tk2dTrancateLabel : MonoBehaviour
{
	[SerializeField] private tk2dTextMesh label;
	[SerializeField] private tk2dTrancateStyle trancateStyle;

	[SerializeField] private tk2dUILayout parentLayout;
	[SerializeField] private float maxSizeX = 1f;
	[SerializeField] private float maxTextScale = 1f;
	[SerializeField] private float minTextScale = 1f;
	[SerializeField] private float sizeOffsetFromLayoutWidth = 0.1f;

	private Bounds bounds = new Bounds();
	private string _text = string.Empty;
	public string text
	{
		get { return _text; }
		set
		{
			_text = value;

			UpdateTrancate();
		}
	}

	public Bounds Bounds
	{
		get { return bounds; }
	}

	public Vector3 scale
	{
		get { return label.scale; }
	}

	public Color color
	{
		get { return label.color; }
		set { label.color = value; }
	}

	void OnEnable()
	{
		if (parentLayout != null)
			maxSizeX = parentLayout.GetMaxBounds().x - parentLayout.GetMinBounds().x - sizeOffsetFromLayoutWidth;

		text = label.text;
	}

	private void UpdateTrancate()
	{
		if(trancateStyle == tk2dTrancateStyle.kNone)
		{
			label.text = _text;
			label.Commit();
			return;
		}

		label.scale = new Vector3(maxTextScale, maxTextScale, 1f);
		label.Commit();
		bounds = label.GetEstimatedMeshBoundsForString(_text);
		if (trancateStyle != tk2dTrancateStyle.kNone)
		{
			Vector3 ts = label.scale;
			// With maxTextScale 1 and minTextScale 0.8, this loop runs at most 20 times. With the
			// defaults of 1 and 1 it never runs, and only truncation applies.
			while (bounds.size.x > maxSizeX && ts.x > minTextScale)
			{
				ts.x = Mathf.Max(minTextScale, ts.x - 0.01f);
				ts.y = ts.x;
				label.scale = ts;
				label.Commit();
				bounds = label.GetEstimatedMeshBoundsForString(_text);
			}

			while (bounds.size.x > maxSizeX && _text.Length > 3)
			{
				// Assigning _text directly keeps the setter from re-entering this method.
				_text = Trancate(_text);
				label.text = _text;
				label.Commit();
				bounds = label.GetEstimatedMeshBoundsForString(_text);
			}
		}

		label.text = _text;
		label.Commit();
		bounds = label.GetEstimatedMeshBoundsForString(_text);
	}

	private string Trancate(string val)
	{
		int length = val.Length;
		if(length < 4)
		{
			val = "...";
			return val;
		}
		switch(trancateStyle)
		{
			case tk2dTrancateStyle.kTrancateLeft:
			{
				val = val.Remove(0, 4);
				val = "..." + val;
				break;
			}
			case tk2dTrancateStyle.kTrancateCenter:
			{
				if(val.IndexOf("...") != -1)
				{
					val = val.Remove(val.IndexOf("..."), 3);
				}
				if(val.Length < 4)
				{
					val = "...";
					return val;
				}
				// Example: "abcdefghij" gives a trancIndex of 3. Removing "defg" leaves "abchij",
				// and inserting at 3 gives "abc...hij". The next call strips the dots first, so
				// "abchij" becomes "a...j".
				int trancIndex = val.Length/2 - 2;
				val = val.Remove(trancIndex, 4);
				val = val.Insert(trancIndex, "...");
				break;
			}
			case tk2dTrancateStyle.kTrancateRight:
			{
				// Example: "Hello World" becomes "Hello W...". The next call removes "W..." and
				// adds the dots back, so after the first call each step drops one visible
				// character.
				val = val.Remove(length - 4, 4);
				val = val + "...";
				break;
			}
		}
		return val;
	}


}
}
