// The loading screen and the map: levels shown as the profile has them, selecting one, the map's
// buttons and windows, the demo panel and the cheat key.
using Host;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MapTests
	{
		/// <summary>A new player who has seen the intro comic, on the map after the loading screen.</summary>
		static Play OnMap(int maxLevel = 1)
		{
			// Setting comicsShowed[0] skips the intro comic, so Play goes through Loader to
			// MetaMap within 3 s. Callers dispose the returned Play with using.
			Play p = new Play();
			p.NewPlayer();
			Player.I.comicsShowed[0] = 1;
			Player.I.MaxAvailableLevel = maxLevel;
			p.Do("click MainMenu/BottomPanel/Play", "wait 1");
			Assert.Equal("Loader", Engine.SceneName);
			p.Do("wait 2");
			Assert.Equal("MetaMap", Engine.SceneName);
			return p;
		}

		[Fact]
		public void MapShowsTheLevelsAsTheProfileHasThem()
		{
			using (Play p = OnMap(3))
			{
				// Stars are set after the map is shown, and they appear on Level1 once it is
				// clicked.
				Player.I.levelStars[0] = 2;
				p.Do("click MetaMap/Levels/Level1");
				string screen = p.Look();
				Assert.Contains("MetaMap/Levels/Level1: <spot_2> [click]", screen);
				Assert.Contains("MetaMap/Levels/Level1/Stars/Star2: <star>", screen);
				Assert.DoesNotContain("MetaMap/Levels/Level1/Stars/Star3", screen);
				Assert.Contains("MetaMap/Levels/Level3: <spot_2> [click]", screen);
				Assert.Contains("MetaMap/Levels/Level4: <spot_1> [click]", screen);
				Assert.Equal(1, Player.I.CurrentLevel);
				// Level4 is past MaxAvailableLevel 3, so clicking it leaves CurrentLevel at 1.
				// Level3 is selected and flagged, and Level1's sprite changes once it is no longer
				// current.
				p.Do("click MetaMap/Levels/Level4");
				Assert.Equal(1, Player.I.CurrentLevel);
				p.Do("click MetaMap/Levels/Level3");
				Assert.Equal(3, Player.I.CurrentLevel);
				Assert.Contains("MetaMap/Levels/Level3/Flag: <flag>", p.Look());
				Assert.Contains("MetaMap/Levels/Level1: <spot_4> [click]", p.Look());
			}
		}

		[Fact]
		public void MapButtonsOpenWindowsAndLeadBack()
		{
			using (Play p = OnMap())
			{
				// At max level 1, neither the demo panel nor a Buy button shows. Decline closes
				// settings, and Menu returns to the main menu.
				Assert.DoesNotContain("DemoPanel", p.Look());
				Assert.DoesNotContain("BottomPanel/Buy", p.Look());
				p.Do("click MetaMap/BottomPanel/Settings");
				Assert.Contains("MetaMap/Windows/SettingsPanel/OK: [click]", p.Look());
				p.Do("click MetaMap/Windows/SettingsPanel/Decline");
				Assert.DoesNotContain("MetaMap/Windows/SettingsPanel", p.Look());
				p.Do("click MetaMap/BottomPanel/Settings", "click MetaMap/Windows/SettingsPanel/OK", "click MetaMap/BottomPanel/Trophies");
				Assert.Contains("MetaMap/Windows/AchievementsPanel/OK: [click]", p.Look());
				p.Do("click MetaMap/Windows/AchievementsPanel/OK", "click MetaMap/BottomPanel/Menu", "wait 3");
				Assert.Equal("MainMenu", Engine.SceneName);
			}
		}

		[Fact]
		public void DemoPanelShowsFromLevelFourteen()
		{
			// At max level 14 the demo panel shows on arrival at the map.
			using (Play p = OnMap(14))
			{
				Assert.Contains("MetaMap/Windows/DemoPanel/OK: [click]", p.Look());
				p.Do("click MetaMap/Windows/DemoPanel/OK");
				Assert.DoesNotContain("DemoPanel", p.Look());
			}
		}

		[Fact]
		public void CheatKeyOpensEveryLevel()
		{
			// The flag is static, so finally resets it even when an assert fails.
			Scenes.CheatEnabled = true;
			try
			{
				using (Play p = OnMap())
				{
					Assert.False(Session.Find("MetaMap/Environment1").GetComponent<Animation>().isPlaying);
					// Key O opens every level up to 49. After 3 s all four chapter environments
					// animate, and none did before.
					p.Do("key O");
					Assert.Equal(49, Player.I.MaxAvailableLevel);
					Assert.Contains("MetaMap/Levels/Level48: <spot_5> [click]", p.Look());
					// Each chapter's environment plays its animation over and over once its level is open.
					p.Do("wait 3");
					for (int i = 1; i <= 4; i++)
						Assert.True(Session.Find("MetaMap/Environment" + i).GetComponent<Animation>().isPlaying);
				}
			}
			finally
			{
				Scenes.CheatEnabled = false;
			}
		}
	}
}
