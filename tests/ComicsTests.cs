// The comics and the extras scenes as a player meets them: the intro comic after the first Play,
// the comics between chapters and where each leads, the art gallery and the music box.
using System;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.Events;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test opens its own Play in a using block. Do runs text commands such as click, wait,
	/// hover and key, and returns what they report. Look returns the screen as lines: an object
	/// path, then a sprite in angle brackets, text in quotes, an image size or [click].
	/// </summary>
	public class ComicsTests
	{
		[Fact]
		public void ComicsStepThroughTheirPanelsAndLeadOn()
		{
			using (Play p = new Play())
			{
				// Loaded before any profile exists, the comic scene shows its own new-player
				// window. Reached through Play after Start and NewPlayer, the same scene must not
				// show it.
				Application.LoadLevel("Comics_upd01");
				Assert.Contains("Comics_upd01/Windows/NewPlayerPanel/OK: [click]", p.Do("wait 1", "look"));

				p.Start();
				p.NewPlayer();
				p.Do("click MainMenu/BottomPanel/Play", "wait 3");
				Assert.Equal("Comics_upd01", Engine.SceneName);
				Assert.DoesNotContain("NewPlayerPanel", p.Look());
				p.Do("click Comics_upd01/BottomPanel/Next", "wait 1", "click Comics_upd01/BottomPanel/Next", "wait 1");
				// Two Next clicks leave the strip of panels at x = -3200. The third Next ends the
				// comic and leads to the map, and the saved profile marks the intro comic in
				// comicsShowed[0].
				Assert.Equal(-3200f, Session.Find("Comics_upd01/Panels").transform.localPosition.x);
				p.Do("click Comics_upd01/BottomPanel/Next", "wait 3");
				Assert.Equal("MetaMap", Engine.SceneName);
				Assert.Equal(1, p.Saved().ids["Ann"].comicsShowed[0]);

				// Where the comic after each level leads: the player is on the level after it.
				foreach (var (scene, level, next) in new[] { ("Comics_upd06_lvl10", 11, "Game_temp"), ("Comics_upd02", 14, "MetaMap"),
					("Comics_upd03", 26, "MetaMap"), ("Comics_upd04", 38, "Game_temp"), ("Comics_upd07_lvl48", 49, "MetaMap"), ("Comics_upd05", 50, "MetaMap") })
				{
					// CurrentLevel is set before the scene loads, since the scene the comic leads
					// to is checked against it; each tuple gives the level after that comic.
					Player.I.CurrentLevel = level;
					Application.LoadLevel(scene);
					p.Do("wait 0.1", "click " + scene + "/Next", "wait 1");
					string screen = p.Look();
					// After one Next only the second panel remains. Its sprite is named from the
					// scene in lower case plus _2, e.g. comics_upd02_2.
					Assert.Contains(scene + "/Panel2: <" + scene.ToLowerInvariant() + "_2>", screen);
					Assert.DoesNotContain(scene + "/Panel1", screen);
					Assert.DoesNotContain("Panel3", screen);
					p.Do("click " + scene + "/Next");
					// The last Next is clicked once through Do and once directly on its
					// tk2dUIItem, and only then is NextScene compared with the tuple's third
					// entry.
					Session.Find(scene + "/Next").GetComponent<tk2dUIItem>().SimulateClick();
					Assert.Equal(next, Player.I.NextScene);
				}
			}
		}

		[Fact]
		public void ArtGalleryShowsOnePictureAtATime()
		{
			using (Play p = new Play())
			{
				p.NewPlayer();
				p.Do("click MainMenu/BottomPanel/Extras", "click MainMenu/Windows/ExtrasPanel/Art");
				string screen = p.Look();
				// The gallery starts at Art1 with no Previous button. Two Next and one Previous
				// land on Art2, and three more Next reach Art5, the last, where Next is gone.
				Assert.Contains("ExtrasArt/Art1: [image 1600x900]", screen);
				Assert.DoesNotContain("Art2", screen);
				Assert.DoesNotContain("Previous", screen);
				p.Do("click ExtrasArt/Next", "click ExtrasArt/Next", "click ExtrasArt/Previous");
				Assert.Contains("ExtrasArt/Art2: [image 1600x900]", p.Look());
				p.Do("click ExtrasArt/Next", "click ExtrasArt/Next", "click ExtrasArt/Next");
				screen = p.Look();
				Assert.Contains("ExtrasArt/Art5: [image 1600x900]", screen);
				Assert.Contains("ExtrasArt/Previous: [click]", screen);
				Assert.DoesNotContain("ExtrasArt/Next", screen);
			}
		}

		[Fact]
		public void MusicBoxPlaysOneTrackAtATime()
		{
			using (Play p = new Play())
			{
				p.NewPlayer();
				p.Do("click MainMenu/BottomPanel/Extras", "click MainMenu/Windows/ExtrasPanel/Music", "click ExtrasMusic/Track2/Play");
				AudioSource music = AudioManager.I.GetComponent<AudioSource>();
				// Track 2 plays music_02. Starting track 5 swaps the clip on the same AudioSource
				// to music_main_menu and turns track 2's button back to Play, so only one track
				// shows Pause.
				Assert.Equal("music_02", music.clip.name);
				Assert.True(music.isPlaying);
				p.Do("click ExtrasMusic/Track5/Play");
				Assert.Equal("music_main_menu", music.clip.name);
				string screen = p.Look();
				Assert.Contains("ExtrasMusic/Track2/Play: [click]", screen);
				Assert.Contains("ExtrasMusic/Track5/Pause: [click]", screen);
				Assert.DoesNotContain("ExtrasMusic/Track5/Play", screen);
				p.Do("click ExtrasMusic/Track5/Pause");
				Assert.False(music.isPlaying);
				Assert.Contains("ExtrasMusic/Track5/Play: [click]", p.Look());
			}
		}

		[Fact]
		public void AnimatorEventsForwardToTheirEvents()
		{
			using (Play p = new Play())
			{
				Application.LoadLevel("Comics_upd02");
				p.Do("wait 0.1");
				GameObject panel = Session.Find("Comics_upd02/Panel1");
				int[] calls = new int[3];
				object[] fields = new object[6];
				string[] names = { "m_OnStartOpen", "m_OnEndOpen", "m_OnStartClose" };
				for (int i = 0; i < 3; i++)
				{
					// k copies i for the lambda. A for loop shares one i, so capturing it would
					// make every listener index calls[3] after the loop and throw.
					int k = i;
					UnityEvent e = new UnityEvent();
					e.AddListener(() => calls[k]++);
					// fields alternates name and value, giving Kit.Set the pairs m_OnStartOpen/e0,
					// m_OnEndOpen/e1 and m_OnStartClose/e2.
					fields[2 * i] = names[i];
					fields[2 * i + 1] = e;
				}
				AnimatorEvents events = panel.GetComponent<AnimatorEvents>();
				Kit.Set(events, fields);
				events.PanelStartOpenEvent();
				events.PanelEndOpenEvent();
				events.PanelEndOpenEvent();
				events.PanelStartCloseEvent();
				// EndOpen is raised twice and its counter reads 2, so each call is forwarded on
				// its own. End close has no event here; instead it deactivates the panel.
				Assert.Equal(new[] { 1, 2, 1 }, calls);
				Assert.True(panel.activeSelf);
				events.PanelEndCloseEvent();
				Assert.False(panel.activeSelf);
			}
		}
	}
}
