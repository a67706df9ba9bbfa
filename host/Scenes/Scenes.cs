// The scenes the engine can load, one builder each, and what every scene holds: the camera, and
// the global singletons that MainMenu creates once and that stay across scene loads.
using System;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Trophies on, publisher button on, cheats off, as the settings in the first scene have them.</summary>
		public static bool TrophiesEnabled = true, PublisherBuild = true, CheatEnabled = false;

		public static void Register()
		{
			Engine.RegisterScene("MainMenu", MainMenu);
			Engine.RegisterScene("Loader", Loader);
			Engine.RegisterScene("MetaMap", MetaMap);
			Engine.RegisterScene("Game_temp", Game);
			Engine.RegisterScene("Comics_upd01", IntroComics);
			foreach (string comics in new[] { "Comics_upd02", "Comics_upd03", "Comics_upd04", "Comics_upd05", "Comics_upd06_lvl10", "Comics_upd07_lvl48" })
				Engine.RegisterScene(comics, () => Comics(comics));
			Engine.RegisterScene("ExtrasArt", ExtrasArt);
			Engine.RegisterScene("ExtrasMusic", ExtrasMusic);
		}

		static GameObject Camera()
		{
			GameObject go = Kit.Obj("Camera");
			go.tag = "MainCamera";
			go.AddComponent<Camera>();
			go.AddComponent<tk2dCamera>();
			return go;
		}

		static void Globals()
		{
			// AppTimer is the only thing checked, so it stands for all the globals: once it
			// exists, later calls create none of them again.
			if (UnityEngine.Object.FindObjectOfType<AppTimer>() != null)
				return;
			Kit.Obj("AppTimer").AddComponent<AppTimer>();
			// The flags are read from the static fields only on the first run of Globals, so
			// changing them after that has no effect on ProjectSettings.
			Kit.Add<ProjectSettings>(Kit.Obj("ProjectSettings"), "isTrophiesEnabled", TrophiesEnabled, "isMPC_build", PublisherBuild,
				"isCheatEnabled", CheatEnabled, "showLocalizedGameName", true, "copyright", "(c) The game's makers", "cursorTexture", new Texture2D(32, 32) { name = "cursor" });
			AudioManager audio = Kit.Obj("AudioManager").AddComponent<AudioManager>();
			var sounds = new System.Collections.Generic.List<AudioClipEntity>();
			var music = new System.Collections.Generic.List<AudioClipEntity>();
			foreach (AudioClipId id in Enum.GetValues(typeof(AudioClipId)))
			{
				AudioClipEntity entity = new AudioClipEntity();
				// Every AudioClipId gets one entry. An id whose name starts with "music" goes to
				// the music list with a 60-second clip, e.g. music_01. Any other id goes to the
				// sounds list with a 0.5-second clip.
				bool isMusic = id.ToString().StartsWith("music");
				Kit.Set(entity, "id", id, "targetAudioClip", new AudioClip(id.ToString(), isMusic ? 60f : 0.5f), "volume", 1f);
				(isMusic ? music : sounds).Add(entity);
			}
			Kit.Set(audio, "soundAudioClipEntities", sounds, "musicAudioClipEntities", music,
				"gameMusicIds", new System.Collections.Generic.List<AudioClipId> { AudioClipId.music_01, AudioClipId.music_02, AudioClipId.music_03 });
			Kit.Add<AnimationsLibsManager>(Kit.Obj("AnimationsLibsManager"), "waterlilySpriteAnimation", WaterlilyAnimation());
			Kit.Obj("BackgroundRenderTexture").AddComponent<BackgroundRenderTexture>().backMaterial = new Material((Shader)null) { name = "back" };
		}

		static tk2dSpriteAnimation WaterlilyAnimation()
		{
			GameObject go = Kit.Prefab("WaterlilyAnimation");
			tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
			// Makes three clips, plant1 to plant3, each with WrapMode.Once; for i = 2 the clip is
			// "plant2" and its last name argument is "waterlily_2".
			library.clips = new[] { 1, 2, 3 }.Select(i => Kit.AnimClip("plant" + i, tk2dSpriteAnimationClip.WrapMode.Once, "water_leaf_1", "waterlily_" + i)).ToArray();
			return library;
		}
	}
}
