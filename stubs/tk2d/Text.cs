// Stand-in for 2D Toolkit (tk2d), for its text mesh (tk2dTextMesh): keeps its text, colour and
// scale (serialized, so copies keep them); Commit builds a blank quad over the text's estimated
// bounds. Glyphs have one fixed size, so the estimate grows with the text's length and the scale.
// Written from the game's callers and 2D Toolkit's documented behaviour.
using System;
using System.Text;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>Advance of every glyph and height of a line, in local units at scale 1.</summary>
	const float GlyphWidth = 20f, LineHeight = 32f;

	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[NonSerialized] Mesh mesh;

	/// <summary>The text as set (inline colour codes included); shown once committed.</summary>
	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set
		{
			_color = value;
			if (mesh != null)
			{
				Color32 c = value;
				mesh.colors32 = new[] { c, c, c, c };
			}
		}
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>Builds the mesh for the current text, colour and scale.</summary>
	public void Commit()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			return;
		if (mesh == null)
		{
			mesh = new Mesh { name = "tk2dTextMesh" };
			filter.mesh = mesh;
		}
		Bounds b = GetEstimatedMeshBoundsForString(_text);
		Vector3 mn = b.min, mx = b.max;
		Color32 c = _color;
		mesh.Clear();
		mesh.vertices = new[] { new Vector3(mn.x, mn.y, 0f), new Vector3(mx.x, mn.y, 0f), new Vector3(mn.x, mx.y, 0f), new Vector3(mx.x, mx.y, 0f) };
		mesh.colors32 = new[] { c, c, c, c };
		mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
		mesh.triangles = new[] { 0, 3, 1, 2, 3, 0 };
		mesh.bounds = b;
	}

	/// <summary>
	/// Local bounds the string would take, centred on the object: the longest line's glyph count by
	/// the number of lines, times the scale. Inline colour codes (^cRGBA, ^CRRGGBBAA) take no room
	/// and ^^ is one caret.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = Visible(str ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Mathf.Max(longest, line.Length);
		Vector3 size = new Vector3(longest * GlyphWidth * Mathf.Abs(_scale.x), lines.Length * LineHeight * Mathf.Abs(_scale.y), 0f);
		return new Bounds(Vector3.zero, size);
	}

	void Awake()
	{
		if (GetComponent<MeshFilter>() == null)
			gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
		Commit();
	}

	static string Visible(string s)
	{
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '^' && i + 1 < s.Length)
			{
				char k = s[i + 1];
				if (k == '^')
				{
					sb.Append('^');
					i++;
					continue;
				}
				int digits = k == 'c' ? 4 : k == 'C' ? 8 : 0;
				if (digits > 0 && IsHex(s, i + 2, digits))
				{
					i += 1 + digits;
					continue;
				}
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		if (start + count > s.Length)
			return false;
		for (int i = start; i < start + count; i++)
			if (!Uri.IsHexDigit(s[i]))
				return false;
		return true;
	}
}
