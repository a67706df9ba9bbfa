// The main menu as a player uses it: first run, profiles, mode, settings, trophies, extras, play,
// quit and the publisher button.
using System;
using System.IO;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		const string Windows = "MainMenu/Windows/";

		[Fact]
		public void FirstRunAsksForANewPlayer()
		{
			using (Play p = new Play())
			{
				// On first run the game is full screen and only the new-player window shows, with
				// no Cancel. A click on Play reports that it is covered by the window shadow.
				Assert.True(Screen.fullScreen);
				string screen = p.Look();
				Assert.Contains(Windows + "NewPlayerPanel/OK: [click]", screen);
				Assert.DoesNotContain(Windows + "NewPlayerPanel/Cancel: [click]", screen);
				Assert.Contains("MainMenu/BottomPanel/Play is covered by " + Windows + "WindowShadow", p.Do("click MainMenu/BottomPanel/Play"));
				Assert.Contains("MainMenu/Logo: [image 64x32]", screen);
				Assert.Contains("MainMenu/Copyright: \"" + ProjectSettings.I.copyright + "\"", screen);
				Assert.Contains("MainMenu/GameName: \"" + LocalizationManager.GetLocalizedString("title_txt_game_name") + "\"", screen);
			}
		}

		[Fact]
		public void NewPlayerNeedsANameOfItsOwn()
		{
			using (Play p = new Play())
			{
				// OK with no name shows the empty-name message. A second player named Ann is
				// refused, and the saved profiles still hold only Ann.
				p.Do("click " + Windows + "NewPlayerPanel/OK");
				Assert.Contains(LocalizationManager.GetLocalizedString("profiles_dlg_name_empty"), p.Look());
				p.Do("click " + Windows + "MessagePanel/OK");
				p.NewPlayer("Ann");
				p.Do("click MainMenu/BottomPanel/Profiles", "click " + Windows + "PlayersPanel/New", "type " + Windows + "NewPlayerPanel/NameInput Ann",
					"click " + Windows + "NewPlayerPanel/OK");
				Assert.Contains(LocalizationManager.GetLocalizedString("profiles_dlg_exist"), p.Look());
				Assert.Equal(new[] { "Ann" }, p.Saved().ids.Keys.ToArray());
			}
		}

		[Fact]
		public void PlayersAreSelectedAndDeleted()
		{
			using (Play p = new Play())
			{
				p.NewPlayer("Ann");
				p.Do("click MainMenu/BottomPanel/Profiles", "click " + Windows + "PlayersPanel/New");
				// A newly made player becomes the selected one. Player1 in the list is Ann, the
				// first player made.
				p.NewPlayer("Bob");
				Assert.Contains("MainMenu/WelcomeLabel: \"Welcome, Bob\"", p.Look());
				p.Do("click MainMenu/BottomPanel/Profiles", "click " + Windows + "PlayersPanel/Player1");
				Assert.Contains("MainMenu/WelcomeLabel: \"Welcome, Ann\"", p.Look());
				// Deleting the selected Ann after confirming leaves Bob as the only profile and as
				// the selected one in the save.
				p.Do("click " + Windows + "PlayersPanel/Delete");
				Assert.Contains("Delete player Ann?", p.Look());
				p.Do("click " + Windows + "ConfirmPanel/Yes", "click " + Windows + "PlayersPanel/OK");
				p.HasNot(Windows + "ConfirmPanel/");
				GameData saved = p.Saved();
				Assert.Equal(new[] { "Bob" }, saved.ids.Keys.ToArray());
				Assert.Equal("Bob", saved.selectedId);
			}
		}

		[Fact]
		public void ModeAndSettingsFollowTheButtons()
		{
			using (Play p = new Play())
			{
				// One chain runs through first use: name, mode, then the settings panel. Sliders
				// at 0.2 and 0.7 are saved as 20 and 70, Fullscreen turns the default on to off,
				// and SystemCursor leaves Cursor.current null.
				p.Do("type " + Windows + "NewPlayerPanel/NameInput Ann", "click " + Windows + "NewPlayerPanel/OK", "click " + Windows + "ModePanel/Relaxed",
					"click " + Windows + "ModePanel/OK", "slide " + Windows + "SettingsPanel/SoundSlider 0.2", "slide " + Windows + "SettingsPanel/MusicSlider 0.7",
					"click " + Windows + "SettingsPanel/Fullscreen", "click " + Windows + "SettingsPanel/SystemCursor", "click " + Windows + "SettingsPanel/OK");
				GameData saved = p.Saved();
				Assert.Equal(1, saved.ids["Ann"].currentMode);
				Assert.Equal(20, saved.soundVolume);
				Assert.Equal(70, saved.musicVolume);
				Assert.False(saved.fullscreen);
				Assert.True(saved.systemCursor);
				Assert.Null(Cursor.current);
				// The music source's volume follows the slider at 0.7, compared to 3 decimal
				// places.
				Assert.Equal(0.7f, MusicSource().volume, 3);

				// Decline drops the changes. Sound stays 20, the system cursor stays on, and the
				// Music toggle is undone, so music is not muted.
				p.Do("click MainMenu/BottomPanel/Settings", "click " + Windows + "SettingsPanel/Music", "slide " + Windows + "SettingsPanel/SoundSlider 0.9",
					"click " + Windows + "SettingsPanel/SystemCursor", "click " + Windows + "SettingsPanel/Decline");
				Assert.Equal(20, p.Saved().soundVolume);
				Assert.False(Player.I.IsMuteMusic);
				Assert.True(p.Saved().systemCursor);
				Assert.Null(Cursor.current);
				p.Do("click MainMenu/BottomPanel/Settings", "click " + Windows + "SettingsPanel/Fullscreen", "click " + Windows + "SettingsPanel/OK");
				Assert.True(p.Saved().fullscreen);
				p.Do("click MainMenu/BottomPanel/Settings", "click " + Windows + "SettingsPanel/Credits");
				Assert.Contains(Windows + "CreditsPanel/OK: [click]", p.Look());
				// The mode panel opened from settings shows Relaxed as on, and choosing Normal
				// sets mode 0.
				p.Do("click " + Windows + "CreditsPanel/OK", "click " + Windows + "SettingsPanel/Mode");
				Assert.Contains(Windows + "ModePanel/Relaxed/on: <toggle_on>", p.Look());
				p.Do("click " + Windows + "ModePanel/Normal", "click " + Windows + "ModePanel/OK");
				Assert.Equal(0, Player.I.CurrentMode);

				// A window hidden while it still opens, all hidden while one opens, one opened while the shadow fades.
				p.Do("click " + Windows + "SettingsPanel/OK");
				// A window hidden 0.05 s into opening, or cleared by HideAll, leaves neither
				// itself nor the shadow after 1 s. One shown again 0.1 s after hiding, while the
				// shadow fades, ends open with the shadow back at alpha 0.4.
				wqWindowManager windows = wqSingleWindowManager.I.wndManager;
				windows.ShowWnd("CreditsPanel");
				Engine.Run(0.05f);
				windows.HideWnd("CreditsPanel");
				Engine.Run(1f);
				p.HasNot(Windows + "CreditsPanel/", Windows + "WindowShadow");
				windows.ShowWnd("CreditsPanel");
				Engine.Run(0.05f);
				windows.HideAll();
				Engine.Run(1f);
				p.HasNot(Windows + "CreditsPanel/", Windows + "WindowShadow");
				windows.ShowWnd("CreditsPanel");
				Engine.Run(1f);
				windows.HideWnd("CreditsPanel");
				Engine.Run(0.1f);
				windows.ShowWnd("CreditsPanel");
				Engine.Run(1f);
				p.Has(Windows + "CreditsPanel/OK: [click]", Windows + "WindowShadow");
				Assert.Equal(0.4f, Host.Session.Find(Windows + "WindowShadow").GetComponent<tk2dBaseSprite>().color.a, 3);
			}
		}

		[Fact]
		public void TrophyHeldDownShowsItsDescription()
		{
			using (Play p = new Play())
			{
				p.NewPlayer();
				p.Do("click MainMenu/BottomPanel/Trophies");
				Assert.Contains(Windows + "AchievementsPanel/Trophy1/icon: <sinker_dis>", p.Look());
				// Holding a trophy shows its description, titled from
				// achievements_txt_goal01_name, and releasing it hides the description.
				p.Do("press " + Windows + "AchievementsPanel/Trophy1");
				Assert.Contains("AchievementDescription/panel/title: \"" + LocalizationManager.GetLocalizedString("achievements_txt_goal01_name") + "\"", p.Look());
				p.Do("release " + Windows + "AchievementsPanel/Trophy1");
				Assert.DoesNotContain("AchievementDescription/panel/title", p.Look());
				p.Do("click " + Windows + "AchievementsPanel/OK");
				// achievements[0] drives Trophy1, whose icon switches from sinker_dis to sinker
				// when the panel is opened again.
				Player.I.achievements[0] = 1;
				p.Do("click MainMenu/BottomPanel/Trophies");
				Assert.Contains(Windows + "AchievementsPanel/Trophy1/icon: <sinker>", p.Look());
			}
		}

		[Fact]
		public void SoundFollowsTheSceneAndTheButtons()
		{
			using (Play p = new Play())
			{
				// Look also lists what was heard, as name and volume: the menu music at start and
				// a button click sound at 0.5.
				p.Has("heard: music_main_menu 0.5");
				p.NewPlayer();
				Assert.Contains(", sound_btn_click 0.5", p.Do("click MainMenu/BottomPanel/Settings", "look"));
			}
		}

		[Fact]
		public void QuitSavesAndEnds()
		{
			using (Play p = new Play())
			{
				p.NewPlayer();
				// No on the exit confirm keeps the game running. Yes requests quit, and the
				// selected player is saved.
				p.Do("click MainMenu/BottomPanel/Exit", "click " + Windows + "ConfirmPanel/No");
				Assert.False(Engine.QuitRequested);
				p.Do("click MainMenu/BottomPanel/Exit", "click " + Windows + "ConfirmPanel/Yes");
				Assert.True(Engine.QuitRequested);
				Assert.Equal("Ann", p.Saved().selectedId);
			}
		}

		[Fact]
		public void PublisherButtonOpensItsWebsite()
		{
			// A temporary folder holds fsdata beside the Data folder the game is pointed at: a
			// website shortcut, the game logo as logo_na, and a copy with byte 19 set to 80 as
			// logo_a.
			string folder = Path.Combine(Path.GetTempPath(), "publisher-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "fsdata"));
			File.WriteAllText(Path.Combine(folder, "fsdata/website.url"), "[InternetShortcut]\nURL=https://example.com/games\n");
			File.Copy(Path.Combine(Application.streamingAssetsPath, "Localization/game_logo.png"), Path.Combine(folder, "fsdata/logo_na.png"));
			File.WriteAllBytes(Path.Combine(folder, "fsdata/logo_a.png"), File.ReadAllBytes(Path.Combine(folder, "fsdata/logo_na.png")).Select((b, i) => i == 19 ? (byte)80 : b).ToArray());
			Application.DataFolder = Path.Combine(folder, "Data");
			try
			{
				using (Play p = new Play())
				{
					p.NewPlayer();
					Assert.Contains("MainMenu/PublisherButton: [image 64x32] [click]", p.Look());
					p.Do("hover MainMenu/PublisherButton");
					// Hovering swaps the 64x32 logo for the 80x32 one, and a click reports the
					// shortcut's URL as opened.
					Assert.Contains("MainMenu/PublisherButton: [image 80x32] [click]", p.Look());
					Assert.Contains("open https://example.com/games", p.Do("click MainMenu/PublisherButton"));
				}
			}
			finally
			{
				// finally points DataFolder back at the Data folder beside the test binaries and
				// deletes the temporary folder, even after a failure.
				Application.DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
				Directory.Delete(folder, true);
			}
		}

		static AudioSource MusicSource()
		{
			// Returns the first source whose clip name starts with music; First throws if there is
			// none.
			return AudioManager.I.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name.StartsWith("music"));
		}
	}
}
