// Enemies, boosts, trophies and hints in level play: the gremlin a fireman chases off and the
// chest opened by clicks (level 46), the boosts (levels 42 and 43), trophies earned in play, the
// hover info panel, the idle highlight and the effects.
using System.Linq;
using Newtonsoft.Json.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EnemyTests
	{
		const string Objects = "Game/Objects/", Boosts = "GUI/BottomPanel/Boosts/";

		[Fact]
		public void GremlinComesAfterItsConditionsAFiremanChasesItAndClicksOpenTheChest()
		{
			using (Play p = Play.Level(46, tutorial: false))
			{
				// At 12 s the chest is out but the gremlin is not. Removing Obst_Wood01 takes
				// under 6 s, and the gremlin appears within 3.5 s after that; the second run
				// empties this condition through objectsToRemove.
				p.Do("wait 12");
				p.Has("Chest(Clone)/Body: [click]");
				Assert.DoesNotContain("Gremlin", p.Look());
				p.Do("click " + Objects + "Obst_Wood01", "wait 6");
				Assert.DoesNotContain("Obst_Wood01", p.Look());
				Assert.DoesNotContain("Gremlin", p.Look());
				p.Do("wait 3.5");
				p.Has("Gremlin(Clone)/Model: <gremlin>");
				// Clicking the gremlin marks it and sends a fireman. 1.5 s later it can no longer
				// be clicked, and 2 s after that it is gone and MusicLover is awarded.
				p.Do("click Gremlin(Clone)/Body");
				p.Has("Gremlin(Clone)/Checkmark(Clone)/Circle(Clone): <circle>", "Fireman(Clone)/Model: <fireman>");
				p.Do("wait 1.5");
				p.Has("Fireman(Clone)/Model/Pipe: <pipe>", "Gremlin(Clone)/Model: <gremlin>");
				Assert.DoesNotContain("Gremlin(Clone)/Body", p.Look());
				p.Do("wait 2");
				p.Has("GUI/TrophyPanel/Trophy/icon: <music_lover>");
				Assert.DoesNotContain("Gremlin", p.Look());
				Assert.Equal(1, Player.I.achievements[(int)AchievementType.MusicLover]);

				// Two chest clicks leave it closed with no gems; the third opens it. The reward is
				// checked as a range, 3 to 6 each of gems and food.
				p.Do("click Chest(Clone)/Body", "click Chest(Clone)/Body", "wait 2");
				p.Has("Chest(Clone)/Body: [click]", "GUI/ResourcesPanel/Gem: \"0\"");
				p.Do("click Chest(Clone)/Body", "wait 1");
				Assert.DoesNotContain("Chest", p.Look());
				Assert.InRange(Player.I.ResourcesHave.gem, 3, 6);
				Assert.InRange(Player.I.ResourcesHave.food, 3, 6);

				// The gremlin comes back, but a restart from the finish panel restores Obst_Wood01
				// and clears the gremlin again.
				p.Do("wait 4");
				p.Has("Gremlin(Clone)/Body: [click]");
				p.Do("click " + Objects + "Obst_Wood02", "wait 10", "click GUI/Windows/FinishPanel/Expert/Restart", "wait 5");
				p.Has(Objects + "Obst_Wood01: <obst_wood01> [click]");
				Assert.DoesNotContain("Gremlin", p.Look());
			}
			// Enemies that leave their spawn point once and walk a path with two ends go back to it after their passes.
			using (Play p = Play.Level(46, tutorial: false, edit: level =>
			{
				// With objectsToRemove empty, the first enemy has no object to wait for. Each path
				// is rebuilt as 8-5-4 or 4-5-8, with only its first point flagged isOneShot.
				level["enemies"][0]["conditions"]["objectsToRemove"] = new JArray();
				for (int i = 0; i < 2; i++)
					level["enemies"][i]["path"]["points"] = new JArray((i == 0 ? new[] { 8, 5, 4 } : new[] { 4, 5, 8 }).Select((id, k) => new JObject { ["globalPathPoint_id"] = id, ["isOneShot"] = k == 0 }));
			}))
			{
				p.Do("wait 12");
				p.Has("Gremlin(Clone)/Body: [click]", "Chest(Clone)/Body: [click]");
				Gremlin gremlin = Object.FindObjectOfType<Gremlin>();
				Chest chest = Object.FindObjectOfType<Chest>();
				p.Do("wait 40");
				// Unity's == reports destroyed objects as null, so both references taken at 12 s
				// compare null once the enemies have left within 40 s.
				Assert.True(gremlin == null && chest == null);
			}
		}

		[Fact]
		public void BoostsWorkAfterTheirCooldown()
		{
			using (Play p = Play.Level(42, tutorial: false))
			{
				p.Has(Boosts + "WorkSpeed/cooldown: <boost_cooldown_line>", Boosts + "MovementSpeed/foreground: <boost_movementspeed>");
				Assert.DoesNotContain(Boosts + "FreezeTime", p.Look());
				// After 40 s the WorkSpeed cooldown has run out, and its coefficient is still 1
				// because it has not been used.
				p.Do("click " + Boosts + "WorkSpeed", "wait 40");
				Assert.Equal(1f, BoostsManager.I.WorkSpeedCoeff);
				Assert.DoesNotContain(Boosts + "WorkSpeed/cooldown", p.Look());
				// With both boosts on, both coefficients read 2 and the gem is gathered within 1.5
				// s. 28 s later WorkSpeed is back in cooldown, and the two coefficients multiply
				// to 1.
				p.Do("click " + Boosts + "MovementSpeed", "click " + Boosts + "WorkSpeed", "click " + Objects + "Res_Gem", "wait 1.5");
				p.Has(Boosts + "WorkSpeed/active: <boost_workspeed_active>", "GUI/ResourcesPanel/Gem: \"3\"");
				Assert.Equal(2f, BoostsManager.I.MovementSpeedCoeff);
				Assert.Equal(2f, BoostsManager.I.WorkSpeedCoeff);
				p.Do("wait 28");
				p.Has(Boosts + "WorkSpeed/cooldown: <boost_cooldown_line>");
				Assert.Equal(1f, BoostsManager.I.MovementSpeedCoeff * BoostsManager.I.WorkSpeedCoeff);
			}
			using (Play p = Play.Level(43, tutorial: false))
			{
				// Freeze is used at 120 s. The timer bar holds for 15 s and has moved by 25 s, so
				// the freeze ends between those two times.
				p.Do("wait 120", "click " + Boosts + "FreezeTime");
				p.Has(Boosts + "FreezeTime/active: <boost_freezetime_active>");
				float left = TimerPanel.I.timeProgress.Value;
				p.Do("wait 15");
				Assert.Equal(left, TimerPanel.I.timeProgress.Value);
				p.Do("wait 10");
				Assert.True(TimerPanel.I.timeProgress.Value < left);
			}
		}

		[Fact]
		public void TrophiesEarnedInPlayShowOneAtATimeAndAreSaved()
		{
			using Play p = Play.Level(42, tutorial: false);
			// Using the boosts earns Pupil and Boatman. Pupil still shows 2 s later and Boatman
			// only after 4 s, so trophies queue one at a time; both are in the saved profile.
			p.Do("wait 40", "click " + Boosts + "MovementSpeed", "click " + Boosts + "WorkSpeed");
			p.Has("GUI/TrophyPanel/Trophy/icon: <pupil>");
			p.Do("wait 2");
			p.Has("GUI/TrophyPanel/Trophy/icon: <pupil>");
			p.Do("wait 2");
			p.Has("GUI/TrophyPanel/Trophy/icon: <boatman>");
			int[] saved = p.Saved().ids["Ann"].achievements;
			Assert.Equal(1, saved[(int)AchievementType.Pupil]);
			Assert.Equal(1, saved[(int)AchievementType.Boatman]);
		}

		[Fact]
		public void HoverInfoIdleHighlightAndEffects()
		{
			using Play p = Play.Level(42, tutorial: false);
			p.Do("hover " + Objects + "Obj_House02", "wait 1");
			// Hovering a building shows its panel, Info4, with what it needs and what it gives.
			// Hovering a resource swaps it for Info1, so only one panel shows.
			p.Has("GUI/InfoPanels/Container/Info4/Title: \"House, level 2\"", "GUI/InfoPanels/Container/Info4/Need/icon1: <resurses_cristall_1>",
				"GUI/InfoPanels/Container/Info4/Need/value1: \"2\"", "GUI/InfoPanels/Container/Info4/Give/value: \"3\"");
			p.Do("hover " + Objects + "Res_Gem", "wait 1");
			p.Has("GUI/InfoPanels/Container/Info1/Title: \"Gems\"");
			Assert.DoesNotContain("Info4", p.Look());
			// Before any click, 16 s pass with no highlight. After the gem click, the loop waits
			// in 0.5 s steps, at most 32 times or 16 s, until a highlight shows; by then the
			// fly-up effect is gone.
			Assert.DoesNotContain("highlightElement", p.Do("wait 16", "look"));
			p.Do("click " + Objects + "Res_Gem", "wait 3.5");
			p.Has("EffectFlyUpResources(Clone)/Icon: <resurses_cristall_1>", "EffectFlyUpResources(Clone)/Value: \"3\"");
			for (int i = 0; i < 32 && !p.Look().Contains("highlightElement"); i++)
				p.Do("wait 0.5");
			Assert.Contains("highlightElement", p.Look());
			Assert.DoesNotContain("EffectFlyUpResources", p.Look());
		}
	}
}
