// The tutorials (J41), each played through its steps on its level, and the tutorial on/off button
// (J38): a new player enters the level from the map and clicks what each step shows.
using Host;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test enters a tutorial level as a new player and walks the steps with Steps. Steps
	/// treats a bare path as a click on a button under the tutorial's clone and anything containing
	/// a space as a raw command, rejects any "no object" reply, and at the end checks that every
	/// tutorial is gone from the screen. Along the way the tests read the UI blocker, the timer
	/// pause and the game time scale, plus resources, achievements and the profile's
	/// TutorialEnabled flag. The tests depend on the order of steps and on the waits between them.
	/// </summary>
	public class TutorialTests
	{
		const string Objects = "Game/Objects/", Finish = "GUI/Windows/FinishPanel/Expert/Continue: [click]";

		/// <summary>Clicks the tutorial's buttons (paths under it) and waits as given; then the tutorial is over.</summary>
		static void Steps(Play p, string tutorial, params string[] steps)
		{
			foreach (string step in steps)
				Assert.DoesNotContain("no object", p.Do(step.Contains(" ") ? step : "click Game/Tutorials/" + tutorial + "(Clone)/" + step));
			Assert.DoesNotContain("Game/Tutorials/", p.Look());
		}

		/// <summary>
		/// Blocked is true while the GUI's UIBlocker child is active, which makes clicks report
		/// that they are covered.
		/// </summary>
		static bool Blocked { get { return GameObject.Find("GUI").transform.Find("UIBlocker").gameObject.activeSelf; } }

		static bool Paused { get { return Object.FindObjectOfType<TimerPanel>().PauseTimer; } }

		[Fact]
		public void Level1GatherRepairTheFarmAndClearTheWay()
		{
			using Play p = Play.Level(1);
			Assert.True(Blocked);
			// While the tutorial holds the blocker, a click on the house reports that it is
			// covered instead of acting.
			Assert.Contains(Objects + "Obj_House01 is covered by GUI/UIBlocker", p.Do("click " + Objects + "Obj_House01"));
			Steps(p, "Tutorial01", "Step1/Food", "Step1/Wood", "wait 12", "Step2/Farm", "Step3/OK",
				"click " + Objects + "Res_Food", "wait 10", "click " + Objects + "Res_Food", "Step4/Obstacle", "wait 10", "Step5/Food", "wait 12");
			Assert.Contains(Finish, p.Look());
		}

		[Fact]
		public void Level2BuildTakeTheProductUpgrade()
		{
			using Play p = Play.Level(2);
			Steps(p, "Tutorial02", "Step1/Food", "Step1/Stone", "wait 6", "Step2/BuildingPlace", "wait 15", "Step3/Stone", "wait 15",
				"Step4/Product", "wait 5", "Step5/House", "wait 12", "Step6/OK", "click " + Objects + "Res_Food", "wait 10");
			Assert.Contains(Finish, p.Look());
			// After the upgrade step the player has 2 workers.
			Assert.Equal(2, Player.I.ResourcesHave.worker);

			// With the wood still short after the first product, the second one leads on once: to the house.
			using Play q = Play.Level(2, edit: level => level["start_condition"]["wood"] = 0);
			const string Step = "click Game/Tutorials/Tutorial02(Clone)/Step";
			q.Do(Step + "1/Food", Step + "1/Stone", "wait 6", Step + "2/BuildingPlace", "wait 15", Step + "3/Stone", "wait 15", Step + "4/Product", "wait 17",
				"click " + Objects + "Obj_Sawmill01/Res_Wood", "wait 5");
			q.Has("Tutorial02(Clone)/Step5/House: [click]");
		}

		[Fact]
		public void Level3TimerAndGoals()
		{
			using (Play p = Play.Level(3))
			{
				Assert.Contains("Tutorial03(Clone)/Step1/Panel/Text: \"The clock runs", p.Look());
				// The first step holds the clock paused.
				Assert.True(Paused);
				// The next step waits for the camera's zoom-out (0.27 s).
				Session.Find("Game/Tutorials/Tutorial03(Clone)/Step1/OK").GetComponent<tk2dUIItem>().SimulateClick();
				Assert.Contains("Tutorial03(Clone)/Step1/Panel/Text", p.Do("wait 0.2", "look"));
				Steps(p, "Tutorial03", "wait 0.1", "Step2/OK");
				Assert.False(Paused);
				Assert.False(Blocked);
			}
			// Passing true for relaxed makes the tutorial start at step 2, so a single OK ends it.
			using (Play p = Play.Level(3, true))
				Steps(p, "Tutorial03", "Step2/OK");
		}

		[Fact]
		public void Level4QueueAndDequeue()
		{
			using Play p = Play.Level(4);
			Assert.Equal(0f, GameObject.Find("Step1").transform.position.x);
			p.Do("click Game/Tutorials/Tutorial04(Clone)/Step1/OK", "click Game/Tutorials/Tutorial04(Clone)/Step2/Food", "wait 1");
			// Queueing food in step 2 stops game time until the queue steps are done, at which
			// point the scale returns to 1.
			Assert.Equal(0f, AppTimer.I.gameTimeScale);
			p.Do("click Game/Tutorials/Tutorial04(Clone)/Step3/Food");
			// Step 3 queues Res_Food_3 and marks it with a checkmark; step 4 removes it from the
			// queue.
			Assert.Contains(Objects + "Res_Food_3/Checkmark(Clone)", p.Look());
			Steps(p, "Tutorial04", "Step4/Food", "Step5/OK");
			Assert.Equal(1f, AppTimer.I.gameTimeScale);
			Assert.DoesNotContain(Objects + "Res_Food_3/Checkmark(Clone)", p.Look());
			p.Do("click " + Objects + "Res_Food_3", "wait 15");
			Assert.Contains(Finish, p.Look());
		}

		[Fact]
		public void Level7SpeedBoost()
		{
			using Play p = Play.Level(7);
			Steps(p, "Tutorial07", "Step1/Wood", "Step2/Boost", "Step3/OK");
			// The boost step doubles movement speed and raises the Pupil achievement.
			Assert.Equal(2f, BoostsManager.I.MovementSpeedCoeff);
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.Pupil]);
		}

		[Fact]
		public void Level9QueueThreeTakeOneOff()
		{
			using Play p = Play.Level(9);
			Steps(p, "Tutorial09", "Step1/Food", "Step1/Wood", "Step1/Stone", "Step2/Stone", "Step3/OK");
			// Step 2's click on the stone takes it out of the queue, so it has no checkmark.
			Assert.DoesNotContain(Objects + "Res_Stone/Checkmark(Clone)", p.Look());
			p.Do("click " + Objects + "Res_Stone", "wait 25");
			Assert.Contains(Finish, p.Look());
		}

		[Fact]
		public void Level10HallTrade()
		{
			using Play p = Play.Level(10);
			p.Do("click Game/Tutorials/Tutorial10(Clone)/Step1/OK", "click Game/Tutorials/Tutorial10(Clone)/Step2/Hall");
			// Clicking the hall in step 2 drops the blocker even though the tutorial goes on.
			Assert.False(Blocked);
			Steps(p, "Tutorial10", "wait 10", "Step3/OK", "click " + Objects + "Res_Food", "wait 8");
			Assert.Contains(Finish, p.Look());
		}

		[Fact]
		public void Level12GremlinDrivenOff()
		{
			using Play p = Play.Level(12);
			p.Do("click Game/Tutorials/Tutorial12(Clone)/Step1/OK", "wait 5");
			Assert.Contains("Gremlin(Clone)/Arrow: <tutorial_arrow>", p.Look());
			p.Do("wait 2", "click Game/Tutorials/Tutorial12(Clone)/Step2/Tip");
			// The tip click sends a fireman toward the gremlin that the arrow marks.
			Assert.Contains("Fireman(Clone)", p.Look());
			Steps(p, "Tutorial12", "Step3/OK", "wait 10", "Step4/OK");
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.MusicLover]);
		}

		[Fact]
		public void ChestTutorialsOnLevels13And46()
		{
			// Seed 2, set before the level loads, fixes when the chest appears; it is there within
			// 32 s.
			using (Play p = Play.Level(13, false, 2))
			{
				p.Do("click Game/Tutorials/Tutorial13(Clone)/Step1/OK", "wait 32");
				Assert.Contains("Chest(Clone)/Arrow: <tutorial_arrow>", p.Look());
				// Two clicks on the chest's body open it, giving 3 gems.
				Steps(p, "Tutorial13", "Step2/Tip", "Step3/OK", "click Chest(Clone)/Body", "click Chest(Clone)/Body", "wait 3", "Step4/OK");
				Assert.Equal(3, Player.I.ResourcesHave.gem);
			}
			using (Play p = Play.Level(46, false, 2))
			{
				Assert.False(Blocked);
				p.Do("wait 11");
				// On level 46 the chest tutorial is not there at start and blocks the screen once
				// the chest shows up, within 11 s.
				Assert.True(Blocked);
				Steps(p, "ChestTutorial", "Step1/Tip", "Step2/OK", "click Chest(Clone)/Body", "click Chest(Clone)/Body", "wait 3");
				Assert.Equal(3, Player.I.ResourcesHave.gem);
			}
		}

		[Fact]
		public void TutorialButtonTurnsTutorialsOffAndOn()
		{
			using Play p = Play.Level(3);
			p.Do("click GUI/BottomPanel/Tutorial", "wait 1");
			Assert.Contains("GUI/Windows/ConfirmPanel/Title: \"Disable tutorial\"", p.Look());
			p.Do("click GUI/Windows/ConfirmPanel/Yes", "wait 1");
			string look = p.Look();
			Assert.DoesNotContain("Game/Tutorials/", look);
			Assert.Contains("GUI/BottomPanel/Tutorial/caption: \"Enable tutorial\"", look);
			Assert.False(Blocked);
			Assert.False(Paused);

			// A profile with tutorials off sees none on the next tutorial level either.
			Player.I.MaxAvailableLevel = 4;
			p.Do("click GUI/BottomPanel/Pause", "wait 1", "click GUI/Windows/PausePanel/Map", "wait 1", "click GUI/Windows/ConfirmPanel/Yes", "wait 6",
				"click MetaMap/BottomPanel/Play", "wait 8", "click GUI/Windows/StartPanel/OK", "wait 2", "click GUI/Windows/StartMessage/OK");
			Assert.DoesNotContain("Game/Tutorials/", p.Look());
			// The tutorial flag stays off in the profile across the level change.
			Assert.False(Player.I.TutorialEnabled);

			// Turning tutorials back on restarts the level, and its start panel comes up again
			// before step 1 of Tutorial04 appears.
			p.Do("click GUI/BottomPanel/Tutorial", "wait 1", "click GUI/Windows/ConfirmPanel/Yes", "wait 6");
			Assert.Contains("GUI/Windows/StartPanel/Title: \"Level 4 goals\"", p.Look());
			p.Do("click GUI/Windows/StartPanel/OK", "wait 2", "click GUI/Windows/StartMessage/OK");
			Assert.Contains("Game/Tutorials/Tutorial04(Clone)/Step1/OK: [click]", p.Look());
		}
	}
}
