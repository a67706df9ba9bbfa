// One run of the game as a player sees it: registers the scene builders, opens MainMenu and
// carries out the player's commands between frames:
//   look                 what the screen shows: each active object with text, a sprite or a
//                        clickable item, by its path of names from the scene root; then what
//                        is heard: each playing sound or music with its volume
//   click PATH           a click on the item (down, up, click), the pointer over it; when another
//                        collider lies in front of it there, it says which and nothing happens
//   press PATH           the button held down; release PATH lets it go
//   hover PATH           the pointer moves onto the item (off the one it was on)
//   type PATH TEXT       text typed into a text input
//   slide PATH VALUE     a scrollbar moved to VALUE (0 to 1)
//   key NAME             a key pressed (a KeyCode name)
//   wait SECONDS         time passes
// After each command the frames of half a second run, so what it starts is on the screen.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	public class Session
	{
		public const float CommandTime = 0.5f;
		readonly StringWriter output = new StringWriter();
		tk2dUIItem hovered;

		public Session()
		{
			Engine.Reset();
			Console.SetOut(output);
			UnityEngine.Random.InitState(1);
			Scenes.Register();
			Engine.LoadScene("MainMenu");
			Engine.Run(1.5f);
		}

		/// <summary>What was printed since the last call.</summary>
		public string Output()
		{
			string text = output.ToString();
			output.GetStringBuilder().Clear();
			return text;
		}

		/// <summary>Carries out one command; returns what it printed.</summary>
		public string Command(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return Output();
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "look":
					Look();
					return Output();
				case "wait":
					Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					return Output();
				case "key":
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
					break;
				case "click":
				case "press":
				case "release":
				case "hover":
					tk2dUIItem item = Item(arg);
					if (item == null)
						break;
					Collider own = item.GetComponent<Collider>(), front = PointAt(own);
					if (front != own)
					{
						Console.WriteLine(arg + " is covered by " + Engine.PathOf(front.gameObject));
						break;
					}
					if (parts[0] == "click")
						item.SimulateClick();
					else if (parts[0] == "press")
						item.SimulateDown();
					else if (parts[0] == "release")
						item.SimulateUp();
					else
					{
						if (hovered != null && hovered != item)
							hovered.SimulateHoverOut();
						hovered = item;
						item.SimulateHoverOver();
					}
					break;
				case "type":
				case "slide":
					int space = arg.IndexOf(' ');
					string path = space < 0 ? arg : arg.Substring(0, space);
					string value = space < 0 ? "" : arg.Substring(space + 1);
					GameObject go = Find(path);
					if (go == null)
						break;
					if (parts[0] == "type" && go.GetComponent<tk2dUITextInput>() != null)
						go.GetComponent<tk2dUITextInput>().SimulateTyping(value);
					else if (parts[0] == "slide" && go.GetComponent<tk2dUIScrollbar>() != null)
						go.GetComponent<tk2dUIScrollbar>().SimulateScroll(float.Parse(value, CultureInfo.InvariantCulture));
					else
						Console.WriteLine("nothing to " + parts[0] + " at " + path);
					break;
				default:
					Console.WriteLine("unknown command: " + parts[0]);
					return Output();
			}
			Engine.Run(CommandTime);
			return Output();
		}

		/// <summary>The active object at the path of names from its scene root.</summary>
		public static GameObject Find(string path)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy && Engine.PathOf(go) == path)
					return go;
			Console.WriteLine("no object at " + path);
			return null;
		}

		tk2dUIItem Item(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				return null;
			tk2dUIItem item = go.GetComponent<tk2dUIItem>();
			if (Clickable(item))
				return item;
			Console.WriteLine("nothing to click at " + path);
			return null;
		}

		/// <summary>
		/// Puts the pointer on the collider where nothing lies in front of it: its centre, or else a point
		/// towards one of its sides or corners. Returns the collider the pointer reaches there; when the
		/// collider is covered at each point, the one in front of its centre.
		/// </summary>
		static Collider PointAt(Collider own)
		{
			float[] towards = { 0f, -0.6f, 0.6f };
			Collider front = null;
			for (int i = 0; i < 9; i++)
			{
				Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(own.bounds.center + Vector3.Scale(own.bounds.extents, new Vector3(towards[i % 3], towards[i / 3], 0f)));
				Collider reached = tk2dUIManager.ColliderAt(Input.mousePosition, own);
				if (reached == own)
					return own;
				if (i == 0)
					front = reached;
			}
			Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(own.bounds.center);
			return front;
		}

		/// <summary>An enabled item with an enabled collider, which a pointer can reach.</summary>
		static bool Clickable(tk2dUIItem item)
		{
			return item != null && item.enabled && item.GetComponent<Collider>() != null && item.GetComponent<Collider>().enabled;
		}

		void Look()
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent == null)
					Look(go, go.name);
			}
			StringBuilder heard = new StringBuilder();
			foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
				if (source.isPlaying)
					heard.Append((heard.Length > 0 ? ", " : "") + source.clip.name + " " + (source.mute ? "muted" : source.volume.ToString("0.##", CultureInfo.InvariantCulture)));
			if (heard.Length > 0)
				Console.WriteLine("heard: " + heard);
		}

		static void Look(GameObject go, string path)
		{
			if (!go.activeInHierarchy)
				return;
			StringBuilder line = new StringBuilder();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null && !string.IsNullOrEmpty(text.text))
				line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (sprite != null && sprite.CurrentSprite != null && sprite.color.a > 0f && (renderer == null || renderer.enabled))
				line.Append(" <" + sprite.CurrentSprite.name + ">");
			if (sprite == null && renderer != null && renderer.enabled && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null)
				line.Append(" [image " + renderer.sharedMaterial.mainTexture.width + "x" + renderer.sharedMaterial.mainTexture.height + "]");
			if (Clickable(go.GetComponent<tk2dUIItem>()))
				line.Append(" [click]");
			if (line.Length > 0)
				Console.WriteLine(path + ":" + line);
			foreach (Transform child in go.transform)
				Look(child.gameObject, path + "/" + child.gameObject.name);
		}
	}
}
