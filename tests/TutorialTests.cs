// The tutorials (J41) on their levels, each played through its steps to the end, and the
// tutorial on/off button (J38): a new player enters the level from the map and follows the steps.
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		const string Objects = "Game/Objects/", Windows = "GUI/Windows/";

		/// <summary>A new player in the level, with the clock started (which launches its tutorial).</summary>
		static Play Level(int level, bool relaxed = false)
		{
			Play p = new Play();
			p.Do("type MainMenu/Windows/NewPlayerPanel/NameInput Ann", "click MainMenu/Windows/NewPlayerPanel/OK",
				relaxed ? "click MainMenu/Windows/ModePanel/Relaxed" : "", "click MainMenu/Windows/ModePanel/OK", "click MainMenu/Windows/SettingsPanel/OK");
			Player.I.comicsShowed[0] = 1;
			Player.I.MaxAvailableLevel = level;
			p.Do("click MainMenu/BottomPanel/Play", "wait 5", "click MetaMap/BottomPanel/Play", "wait 8",
				"click " + Windows + "StartPanel/OK", "wait 2", "click " + Windows + "StartMessage/OK");
			return p;
		}

		/// <summary>Clicks each step's button, then checks that the tutorial has ended and the UI is free.</summary>
		static void Steps(Play p, string tutorial, params string[] steps)
		{
			foreach (string step in steps)
				Assert.DoesNotContain("no object", p.Do(step.StartsWith("wait") ? step : "click Game/Tutorials/" + tutorial + "(Clone)/" + step));
			Ended(p);
		}

		static void Ended(Play p)
		{
			Assert.DoesNotContain("Game/Tutorials/", p.Look());
			Assert.False(Blocked);
		}

		static bool Blocked { get { return GameObject.Find("GUI").transform.Find("UIBlocker").gameObject.activeSelf; } }

		static bool Paused { get { return Object.FindObjectOfType<TimerPanel>().PauseTimer; } }

		[Fact]
		public void Level3TimerAndGoals()
		{
			using (Play p = Level(3))
			{
				Assert.Contains("Tutorial03(Clone)/Step1/Panel/Text: \"The clock runs", p.Look());
				Assert.True(Paused);
				Steps(p, "Tutorial03", "Step1/OK", "Step2/OK");
				Assert.False(Paused);
			}
			using (Play p = Level(3, true))
				Steps(p, "Tutorial03", "Step2/OK");
		}

		[Fact]
		public void Level4QueueAndDequeue()
		{
			using Play p = Level(4);
			Assert.Contains("Tutorial04(Clone)/Step1/Panel/Text:", p.Look());
			Assert.Equal(0f, GameObject.Find("Step1").transform.position.x);
			p.Do("click Game/Tutorials/Tutorial04(Clone)/Step1/OK", "click Game/Tutorials/Tutorial04(Clone)/Step2/Food", "wait 1");
			Assert.Equal(0f, AppTimer.I.gameTimeScale);
			p.Do("click Game/Tutorials/Tutorial04(Clone)/Step3/Food");
			Assert.Contains(Objects + "Res_Food_3/Checkmark(Clone)", p.Look());
			Steps(p, "Tutorial04", "Step4/Food", "Step5/OK");
			Assert.Equal(1f, AppTimer.I.gameTimeScale);
			Assert.DoesNotContain(Objects + "Res_Food_3/Checkmark(Clone)", p.Look());
			p.Do("click " + Objects + "Res_Food_3", "wait 15");
			Assert.Contains(Windows + "FinishPanel", p.Look());
		}

		[Fact]
		public void Level9QueueThreeTakeOneOff()
		{
			using Play p = Level(9);
			Steps(p, "Tutorial09", "Step1/Food", "Step1/Wood", "Step1/Stone", "Step2/Stone", "Step3/OK");
			Assert.DoesNotContain(Objects + "Res_Stone/Checkmark(Clone)", p.Look());
			p.Do("click " + Objects + "Res_Stone", "wait 25");
			Assert.Contains(Windows + "FinishPanel", p.Look());
		}
	}
}
