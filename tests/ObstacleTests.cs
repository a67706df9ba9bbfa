// Obstacles and collectibles on their levels: a worker, a fireman or a wizard removes each kind,
// and the level's tasks count them.
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test loads a level with Play.Level and then drives it only through session commands. It
	/// clicks a target that an obstacle cuts off and expects the no-way panel, then clears the
	/// obstacle, waits for the unit, and checks three things: the screen text from Look, components
	/// fetched through Host.Session, and the counters in TaskManager.I and Player.I. The tests
	/// share the game's static state, so they rely on the serial runs set in Play.cs and on Play's
	/// Dispose asserting that the engine logged no errors.
	/// </summary>
	public class ObstacleTests
	{
		/// <summary>
		/// Prefixes are joined with object names to form the path strings the session uses for
		/// clicks and for lines of Look output.
		/// </summary>
		const string Objects = "Game/Objects/", Windows = "GUI/Windows/", Panels = "GUI/ActionPanels/Container/";

		[Fact]
		public void SwampAndPitBecomePassable()
		{
			using Play p = Play.Level(8);
			// Clicking the gem while the swamp still blocks the way is expected to open the no-way
			// panel instead of sending a worker.
			p.Do("click " + Objects + "Res_Gem");
			p.Has(Panels + "NoWay: <panel_no_way>");
			// The wait after the no-way panel comes before the next click, and eight seconds gives
			// the unit time to reach the swamp and finish.
			p.Do("wait 2", "click " + Objects + "Obst_Swamp01", "wait 8");
			p.Has(Objects + "Obst_Swamp01: <obst_swamp01_bridge>", "GUI/ResourcesPanel/Wood: \"0\"");
			// The cleared swamp keeps its object, now showing the bridge sprite, but its collider
			// is switched off.
			Assert.False(Host.Session.Find(Objects + "Obst_Swamp01").GetComponent<Collider>().enabled);
			p.Do("click " + Objects + "Obst_Pit01", "wait 10");
			p.Has(Objects + "Obst_Pit01: <obst_pit01_engulf>", "GUI/ResourcesPanel/Stone: \"0\"");
			// Only the first three task counters are compared, so a level with more tasks still
			// passes: the swamp and the pit count once each and the third task stays at 0.
			Assert.Equal(new[] { 1, 1, 0 }, TaskManager.I.taskHaveAmount.Take(3));
			// Achievements are indexed by the enum cast to int; clearing the swamp and the pit
			// leaves Sinker at 1.
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.Sinker]);
			p.Do("click " + Objects + "Res_Gem", "wait 10");
			// The Continue line with [click] means the finish panel is up and its button takes
			// clicks.
			p.Has(Windows + "FinishPanel/Expert/Continue: [click]");
		}

		[Fact]
		public void BridgesAreRepairedOneAfterTheOther()
		{
			using Play p = Play.Level(11);
			// The far bridge is clicked first; its no-way panel shows that it can only be reached
			// once the near bridge is repaired.
			p.Do("click " + Objects + "Obst_Bridge02");
			p.Has(Panels + "NoWay: <panel_no_way>");
			p.Do("wait 2", "click " + Objects + "Obst_Bridge01", "wait 8", "click " + Objects + "Obst_Bridge02", "wait 10");
			p.Has(Objects + "Obst_Bridge01: <obst_bridge01_left>", Objects + "Obst_Bridge02: <obst_bridge02_right>", "GUI/ResourcesPanel/Wood: \"0\"");
			// A repaired bridge no longer takes clicks, so the session answers with its "nothing
			// to click at" message.
			Assert.Contains("nothing to click at " + Objects + "Obst_Bridge01", p.Do("click " + Objects + "Obst_Bridge01"));
			// Both repaired bridges add to the first task, giving 2.
			Assert.Equal(2, TaskManager.I.taskHaveAmount[0]);
			p.Do("click " + Objects + "Res_Food", "wait 10");
			p.Has(Windows + "FinishPanel/Expert/Continue: [click]");
		}

		[Fact]
		public void FiremanDrivesTheKrakenOffThenWorkersPlantWaterlilies()
		{
			using Play p = Play.Level(23);
			p.Has(Objects + "Obst_Waterlily: <water_leaf_1> [click]", Objects + "Obst_Waterlily_4/kraken: <kraken>");
			// Clicking the kraken's site removes the kraken; the site then shows a bare leaf and
			// takes clicks again.
			p.Do("click " + Objects + "Obst_Waterlily_4", "wait 6");
			p.Has(Objects + "Obst_Waterlily_4: <water_leaf_1> [click]");
			Assert.DoesNotContain("kraken", p.Look());
			// Driving the kraken off raises Sinker but not the first task, which rises only when a
			// lily is planted below.
			Assert.Equal(0, TaskManager.I.taskHaveAmount[0]);
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.Sinker]);
			p.Do("click " + Objects + "Obst_Waterlily", "wait 6");
			// The sprite name is matched only up to its prefix, so any waterlily frame passes.
			p.Has(Objects + "Obst_Waterlily: <waterlily_");
			Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
			p.Do("click " + Objects + "Obst_Waterlily_4", "wait 8");
			p.Has(Windows + "FinishPanel/Expert/Continue: [click]");
		}

		[Fact]
		public void FiremanOpensTheFernAndAWorkerCollectsTheYellowStone()
		{
			using Play p = Play.Level(30);
			p.Has(Objects + "Obst_Fern01/fern: <fern>", Objects + "Obst_Fern01/PathBlocker: <fern_path_blocker>");
			p.Do("click " + Objects + "collect_yellow_stone");
			p.Has(Panels + "NoWay: <panel_no_way>");
			p.Do("wait 2", "click " + Objects + "Obst_Fern01", "wait 5");
			Assert.DoesNotContain("PathBlocker", p.Look());
			Assert.True(Host.Session.Find(Objects + "Obst_Fern01/fern").GetComponent<Animator>().GetBool("IsOpened"));
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.Sinker]);
			p.Do("click " + Objects + "collect_yellow_stone", "wait 10");
			p.Has("Worker(Clone)/Resource: <res_stone>", Windows + "FinishPanel/Expert/Continue: [click]");
			Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
		}

		[Fact]
		public void WizardRemovesTheSleepyheadAndTheTrollAndAWorkerCollectsTheStick()
		{
			using Play p = Play.Level(28);
			// Takes fifteen looks 0.1 s apart and passes if any one shows the troll's yawn-left
			// sprite, because the animation frame at a single instant is not fixed.
			Assert.Contains(Enumerable.Range(0, 15).Select(i => p.Do("wait 0.1", "look")), look => look.Contains(Objects + "Obst_Troll: <troll_yawn_left_"));
			p.Do("click " + Objects + "collect_stick");
			p.Has(Panels + "NoWay: <panel_no_way>");
			// Sleepyhead, stick and troll are queued in this order without waits, so the stick is
			// reached only after the sleepyhead is dealt with.
			p.Do("wait 2", "click " + Objects + "Obst_Slepyhead", "wait 6", "click " + Objects + "collect_stick", "click " + Objects + "Obst_Troll", "wait 6");
			p.Has(Objects + "Obst_Slepyhead/Pivot/Model: <sleepyhead>", "GUI/ResourcesPanel/Wood: \"2\"");
			// The sleepyhead's animator is expected to be in the "sleepDead" state after the
			// wizard acts.
			Assert.Equal("sleepDead", Host.Session.Find(Objects + "Obst_Slepyhead/Pivot/Model").GetComponent<Animator>().CurrentState);
			Assert.DoesNotContain("Obst_Troll", p.Look());
			Assert.Equal(new[] { 1, 1, 0 }, TaskManager.I.taskHaveAmount.Take(3));
			p.Do("click " + Objects + "Res_Gem", "wait 10");
			p.Has(Windows + "FinishPanel/Expert/Continue: [click]");
			// Once the level has finished, the sleepyhead no longer appears on screen.
			Assert.DoesNotContain("Obst_Slepyhead", p.Look());
		}
	}
}
