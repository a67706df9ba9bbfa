// The extras scenes that the menu's extras window opens: ExtrasArt, the pictures that
// UIHorisontalScroll shows one at a time with its next and previous buttons, and ExtrasMusic, the
// music box: a play and a pause button for each track (MusicBoxItemScript) and MusicBoxManager.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void ExtrasArt()
		{
			Camera();
			GameObject root = Kit.Obj("ExtrasArt");
			UIHorisontalScroll scroll = root.AddComponent<UIHorisontalScroll>();
			SpriteRenderer[] arts = new SpriteRenderer[5];
			for (int i = 0; i < arts.Length; i++)
			{
				arts[i] = Kit.Obj("Art" + (i + 1), root.transform).AddComponent<SpriteRenderer>();
				arts[i].sharedMaterial = new Material((Shader)null) { name = "art_" + (i + 1), mainTexture = new Texture2D(1600, 900) };
			}
			Kit.Set(scroll, "ArtListEn", arts, "Left", new Vector3(-1920f, 0f, 0f), "Right", new Vector3(1920f, 0f, 0f),
				"preSlideButton", Kit.Button(root.transform, "Previous", scroll, "OnPreButton_Clicked", null, -850f),
				"nextSlideButton", Kit.Button(root.transform, "Next", scroll, "OnNextButton_Clicked", null, 850f));
		}

		static void ExtrasMusic()
		{
			Camera();
			GameObject root = Kit.Obj("ExtrasMusic");
			MusicBoxManager box = root.AddComponent<MusicBoxManager>();
			Transform[] playList = new Transform[5];
			for (int i = 0; i < playList.Length; i++)
			{
				GameObject track = Kit.Obj("Track" + (i + 1), root.transform, 0f, 300f - 150f * i);
				MusicBoxItemScript item = track.AddComponent<MusicBoxItemScript>();
				Kit.Set(item, "box", box, "id", i, "Play", Kit.Button(track.transform, "Play", item, "OnPlayButton_Clicked"),
					"Pause", Kit.Button(track.transform, "Pause", item, "OnPauseButton_Clicked"));
				item.Pause.gameObject.SetActive(false);
				playList[i] = track.transform;
			}
			Kit.Set(box, "playList", playList, "audioSources", Array.ConvertAll(new[] { "music_01", "music_02", "music_03", "music_comics", "music_main_menu" }, n => new AudioClip(n, 60f)));
		}
	}
}
