// Level play (Game_temp) on level 5: a new player goes from the menu through the map into the
// level and plays it by clicking its objects.
using System.Linq;
using Newtonsoft.Json.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameTests
	{
		const string Objects = "Game/Objects/", Windows = "GUI/Windows/", Panels = "GUI/ActionPanels/Container/";

		/// <summary>The stone removed, the wood and the food gathered, the mill built and the house upgraded.</summary>
		static void Build(Play p)
		{
			// The first three clicks queue work on the stone, wood and food. The 12 s wait lets
			// that finish before the building place and the house are clicked, and the 20 s wait
			// lets the mill and the upgrade complete.
			p.Do("click " + Objects + "Obst_Stone01", "click " + Objects + "Res_Wood", "click " + Objects + "Res_Food", "wait 12",
				"click " + Objects + "Obj_BuildingPlace", "click " + Objects + "Obj_House01", "wait 20");
		}

		[Fact]
		public void LevelMusic()
		{
			using Play p = Play.Level(5, start: false);
			// Before the level starts, some AudioSource on the manager plays music_comics. The
			// null check keeps sources without a clip from throwing.
			Assert.Contains(AudioManager.I.GetComponents<AudioSource>(), s => s.isPlaying && s.clip != null && s.clip.name == "music_comics");
		}

		[Fact]
		public void StartPanelGoalsThenStartMessageStartsTheClock()
		{
			using Play p = Play.Level(5, start: false);
			// Task texts are compared with their markup codes as written. The number after each is
			// the amount still to do: food reads 8 before any is gathered.
			p.Has(Windows + "StartPanel/Title: \"Level 5 goals\"", Windows + "StartPanel/Task1/Text: \"^c620FRemove stones^c00DF (1)\"",
				Windows + "StartPanel/Task4/Text: \"^c620FGather food^c00DF (8)\"", "GUI/ResourcesPanel/Wood: \"5\"", Objects + "Res_Food: <res_food> [click]");
			p.Do("click " + Windows + "StartPanel/OK", "wait 2");
			p.Has(Windows + "StartMessage/OK: [click]");
			// Game time stays stopped at scale 0 while the start message is up, and only its OK
			// sets it to 1.
			Assert.Equal(0f, AppTimer.I.gameTimeScale);
			p.Do("click " + Windows + "StartMessage/OK");
			Assert.Equal(1f, AppTimer.I.gameTimeScale);
			Assert.DoesNotContain(Windows + "StartMessage", p.Look());
		}

		[Fact]
		public void ClickChecksCostAndWayQueuesAndCancelsWithRefund()
		{
			using Play p = Play.Level(5);
			p.Do("click " + Objects + "Obj_House01");
			// Stone starts at 2 (the worker test shows 2 before the stone's reward lands) and the
			// house needs 5, so the panel asks for 3 more.
			p.Has(Panels + "NotEnough1/icon1: <resurses_stone_1>", Panels + "NotEnough1/value1: \"3\"");
			p.Do("wait 2", "click " + Objects + "Obj_BuildingPlace");
			// While the stone stands no way to the building place is open, so the path is shown
			// with a red point.
			p.Has(Panels + "NoWay: <panel_no_way>", "Game/PathHighlight/PathPoint(Clone): <path_point_red>");
			// Two paths highlighted together last as long as one.
			PathPoint home = Object.FindObjectOfType<House>().ObjectPathPoint;
			// Paths from the house to every obstacle are highlighted in one call, and a path point
			// still shows after 1.2 s.
			PathesHighlighter.I.HighlightPathes(Object.FindObjectsOfType<Obstacle>().Select(o => PathGraph.I.CalculatePath(home, o.ObjectPathPoint)).ToList());
			p.Do("wait 1.2");
			p.Has("Game/PathHighlight/PathPoint(Clone): <path_point");
			p.Do("click " + Objects + "Obst_Stone01", "wait 6", "click " + Objects + "Res_Wood", "click " + Objects + "Obj_House01");
			// Queuing the house takes all 5 wood and 5 stone. Clicking the queued house again
			// cancels it and refunds both.
			p.Has(Objects + "Obj_House01/Checkmark(Clone): <checkmark>", "GUI/ResourcesPanel/Wood: \"0\"", "GUI/ResourcesPanel/Stone: \"0\"");
			p.Do("click " + Objects + "Obj_House01");
			p.Has("GUI/ResourcesPanel/Wood: \"5\"", "GUI/ResourcesPanel/Stone: \"5\"");
			Assert.DoesNotContain(Objects + "Obj_House01/Checkmark", p.Look());
		}

		[Fact]
		public void WorkerWalksWorksAndBringsTheRewardHome()
		{
			using Play p = Play.Level(5);
			p.Do("click " + Objects + "Obst_Stone01");
			p.Has("Worker(Clone)/Model: <worker>", Objects + "Obst_Stone01/Checkmark(Clone)/Circle(Clone): <circle>");
			p.Do("wait 1.5");
			// The worker walks for 1.5 s, then works under a timer. The stone counter shows 2
			// while it carries the load and 5 once it is home, 3 for the stone.
			p.Has("Worker(Clone)/Model/Hammer: <hammer>", "WorkPanel(Clone)/Timer: \"00:0");
			p.Do("wait 2");
			p.Has("Worker(Clone)/Resource: <res_stone>", "GUI/ResourcesPanel/Stone: \"2\"");
			p.Do("wait 1");
			p.Has("GUI/ResourcesPanel/Stone: \"5\"", Objects + "Obj_House01/Unit1: <ico_head_builder>");
			Assert.DoesNotContain("Worker(Clone)", p.Look());

			// The shortest way counts its first segment: 1-2-3 (310) beats 1-4-3 (357), though 2-3 is longer than 4-3.
			PathGraph graph = null;
			// Engine.Build runs the component's setup. graph is assigned inside the lambda so it
			// can be used after the call.
			Engine.Build(() => graph = new GameObject("Graph").AddComponent<PathGraph>());
			// Lengths: 1-2 is 10 and 2-3 is 300, 310 in all. 1-4 is √(230²+80²) ≈ 243.5 and 4-3 is
			// √(80²+80²) ≈ 113.1, about 356.6 in all.
			graph.LoadData(new[] { (1, 0f, 0f), (2, 10f, 0f), (3, 310f, 0f), (4, 230f, 80f) }.Select(a => new LDPathPoint { id = a.Item1, pos_x = a.Item2, pos_y = a.Item3 }).ToList(),
				new[] { (1, 2), (2, 3), (1, 4), (4, 3) }.Select(a => new LDPathJoint { point_id01 = a.Item1, point_id02 = a.Item2 }).ToList());
			PathInfo way = graph.CalculatePath(graph.GetPathPointById(1), graph.GetPathPointById(3));
			Assert.Equal(new[] { 1, 2, 3 }, way.points.Select(a => a.PointID));
		}

		[Fact]
		public void GatherFood()
		{
			using (Play p = Play.Level(5))
			{
				p.Do("click " + Objects + "Res_Food", "wait 4");
				// The food task drops from 8 to 3, the 5 gathered.
				p.Has("GUI/ResourcesPanel/Food: \"5\"", "GUI/BottomPanel/Tasks/Task4/Text: \"^c620FGather food^c00DF (3)\"");
				Assert.DoesNotContain(Objects + "Res_Food", p.Look());
			}
			// A level with more tasks than the panel holds still counts the first six.
			using (Play p = Play.Level(5, edit: level => { for (int i = 0; i < 3; i++) ((JArray)level["level_tasks"]).Add(new JObject { ["task_type"] = 2, ["task_amount"] = 1 }); }))
			{
				p.Do("click " + Objects + "Res_Food", "wait 4");
				p.Has("GUI/BottomPanel/Tasks/Task4/Text: \"^c620FGather food^c00DF (3)\"");
			}
		}

		[Fact]
		public void RemoveTheStoneOpensTheWay()
		{
			using Play p = Play.Level(5);
			p.Do("click " + Objects + "Obst_Stone01", "wait 6");
			string look = p.Look();
			Assert.DoesNotContain(Objects + "Obst_Stone01", look);
			Assert.DoesNotContain("Remove stones", look);
			// Task slot 0, remove stones, is done once and the Sinker trophy is set. The building
			// place then costs 4 wood, taking it from 5 to 1.
			Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.Sinker]);
			p.Do("click " + Objects + "Obj_BuildingPlace");
			p.Has(Objects + "Obj_BuildingPlace/Checkmark(Clone): <checkmark>", "GUI/ResourcesPanel/Wood: \"1\"");
		}

		[Fact]
		public void BuildTheMillAndUpgradeTheHouse()
		{
			using Play p = Play.Level(5);
			Build(p);
			string look = p.Look();
			Assert.Contains(Objects + "Obj_Mill01: <mill01> [click]", look);
			Assert.Contains(Objects + "Obj_House02: <house02> [click]", look);
			Assert.DoesNotContain("Obj_BuildingPlace", look);
			Assert.Equal(2, Player.I.ResourcesHave.worker);
			Assert.Equal(new[] { 1, 1, 1 }, TaskManager.I.taskHaveAmount.Take(3));
		}

		[Fact]
		public void MillProducesFoodToTake()
		{
			using Play p = Play.Level(5);
			Build(p);
			p.Has(Objects + "Obj_Mill01/Res_Food: <res_food> [click]", "GUI/ResourcesPanel/Food: \"5\"");
			p.Do("click " + Objects + "Obj_Mill01");
			// Clicking the mill itself shows a not-enough panel with the ico_head_humorist icon
			// instead of starting work. Its ready food adds 3, taking the counter from 5 to 8.
			p.Has(Panels + "NotEnough1/icon1: <ico_head_humorist>");
			p.Do("click " + Objects + "Obj_Mill01/Res_Food", "wait 5");
			Assert.Equal(8, Player.I.ResourcesHave.food);
		}

		[Fact]
		public void TimerTakesStarsInNormalModeOnly()
		{
			using (Play p = Play.Level(5))
			{
				p.Has("GUI/TimerPanel/Level: \"Level 5\"", "GUI/TimerPanel/Star1: <star>", "GUI/BottomPanel/Tasks/Task1/Text: \"^c620FRemove stones^c00DF (1)\"");
				p.Do("wait 45");
				// At 45 s the timer bar is between 0.7 and 0.8. By 95 s the first star is gone and
				// 2 remain.
				Assert.InRange(Object.FindObjectOfType<tk2dUIProgressBar>().Value, 0.7f, 0.8f);
				p.Do("wait 50");
				Assert.DoesNotContain("GUI/TimerPanel/Star1", p.Look());
				Assert.Equal(2, Player.I.currStarsAmount);
			}
			// With true as the second argument, the level has no timer panel and keeps 3 stars.
			using (Play p = Play.Level(5, true))
			{
				Assert.DoesNotContain("GUI/TimerPanel", p.Look());
				Assert.Equal(3, Player.I.currStarsAmount);
			}
		}

		[Fact]
		public void FinishSavesStarsOpensTheNextLevelAndRestartsOrContinues()
		{
			using Play p = Play.Level(5);
			Build(p);
			// The 70 s wait costs a star, so the first finish saves 2 stars for level 5, at index
			// 4, and opens level 6.
			p.Do("wait 70", "click " + Objects + "Obj_Mill01/Res_Food", "wait 8");
			p.Has(Windows + "FinishPanel/Normal/Continue: [click]", Windows + "FinishPanel/Star2: <star>", Windows + "FinishPanel/Trophies/Trophy2/icon: <builder>");
			Assert.DoesNotContain(Windows + "FinishPanel/Star3", p.Look());
			PlayerData saved = p.Saved().ids["Ann"];
			Assert.Equal(2, saved.normalMode.levelStars[4]);
			Assert.Equal(6, saved.normalMode.maxAvailableLevel);
			p.Do("click " + Windows + "FinishPanel/Normal/Restart", "wait 5");
			p.Has(Windows + "StartPanel/Title: \"Level 5 goals\"", Objects + "Obst_Stone01: <obst_stone01> [click]");
			p.Do("click " + Windows + "StartPanel/OK", "wait 2", "click " + Windows + "StartMessage/OK");
			Build(p);
			// The quicker second run finishes with 3 stars, which replace the saved 2, and
			// Continue leads to the map with level 6 flagged.
			p.Do("click " + Objects + "Obj_Mill01/Res_Food", "wait 8", "click " + Windows + "FinishPanel/Expert/Continue", "wait 8");
			p.Has("MetaMap/Levels/Level6/Flag: <flag>");
			Assert.Equal(3, p.Saved().ids["Ann"].normalMode.levelStars[4]);
		}

		[Fact]
		public void PausePanel()
		{
			using Play p = Play.Level(5);
			Assert.DoesNotContain("GUI/BottomPanel/Tutorial", p.Look());
			p.Do("click GUI/BottomPanel/Pause", "wait 1");
			Assert.Equal(0f, AppTimer.I.gameTimeScale);
			// While the game is paused, clicks on the level are stopped by the windows covering
			// it.
			Assert.Contains(Objects + "Obst_Stone01 is covered by " + Windows, p.Do("click " + Objects + "Obst_Stone01"));
			p.Do("click " + Windows + "PausePanel/Settings", "wait 1");
			p.Has(Windows + "SettingsPanel/OK: [click]");
			p.Do("click " + Windows + "SettingsPanel/OK", "wait 1", "click " + Windows + "PausePanel/Continue", "wait 1");
			Assert.Equal(1f, AppTimer.I.gameTimeScale);
			// Restart, Map and Menu on the pause panel each ask for confirmation before leaving.
			p.Do("click " + Objects + "Obst_Stone01", "wait 6", "click GUI/BottomPanel/Pause", "wait 1", "click " + Windows + "PausePanel/Restart", "wait 1");
			p.Has(Windows + "ConfirmPanel/Body: \"Restart this level?\"");
			p.Do("click " + Windows + "ConfirmPanel/Yes", "wait 5");
			p.Has(Objects + "Obst_Stone01: <obst_stone01> [click]", Windows + "StartPanel/OK: [click]");
			p.Do("click " + Windows + "StartPanel/OK", "wait 2", "click " + Windows + "StartMessage/OK");
			p.Do("click GUI/BottomPanel/Pause", "wait 1", "click " + Windows + "PausePanel/Map", "wait 1", "click " + Windows + "ConfirmPanel/Yes", "wait 6");
			p.Has("MetaMap/BottomPanel/Play: [click]");
			p.Do("click MetaMap/BottomPanel/Play", "wait 8", "click " + Windows + "StartPanel/OK", "wait 2", "click GUI/BottomPanel/Pause", "wait 1", "click " + Windows + "PausePanel/Menu", "wait 1",
				"click " + Windows + "ConfirmPanel/Yes", "wait 6");
			p.Has("MainMenu/WelcomeLabel: \"Welcome, Ann\"");
		}
	}
}
