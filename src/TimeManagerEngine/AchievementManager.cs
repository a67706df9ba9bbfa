/*
 * Awards trophies by listening to player, object, task, boost and enemy events while trophies are
 * enabled in project settings. Each award is stored in Player.I.achievements, where a value of 1
 * or more means earned, then saved and queued for display. Update shows queued trophies one at a
 * time on the panel. The i, j, n and counter fields are scratch loop state shared by the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class AchievementManager : wqLocalSingletonBehaviour<AchievementManager>
	{
		public GameAchievementPanel panel;

		[HideInInspector]
		public List<AchievementType> earnedList = new List<AchievementType>();

		private List<AchievementType> showList = new List<AchievementType>();

		int i, j, n, counter, earnedCount;

		public override void DoAwake()
		{
			if (ProjectSettings.I.isTrophiesEnabled)
			{
				Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
				GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
				GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;
				TaskManager.I.event_taskChanged += Handleevent_taskChanged;
				TaskManager.I.event_tasksCompleted += Handleevent_tasksCompleted;
				BoostsManager.I.event_boostUsed += Handleevent_boostUsed;
				EnemyManager.I.gremlinAchievement += Handleevent_gremlinWasDestroied;
			}
		}

		/// <summary>
		/// Player is unsubscribed unconditionally, while each other manager is unsubscribed only
		/// when its Inited flag is set.
		/// </summary>
		public override void DoDestroy()
		{
			if (ProjectSettings.I.isTrophiesEnabled)
			{
				Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;

				if (GameLogicManager.Inited)
				{
					GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
					GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
				}

				if (TaskManager.Inited)
				{
					TaskManager.I.event_taskChanged -= Handleevent_taskChanged;
					TaskManager.I.event_tasksCompleted -= Handleevent_tasksCompleted;
				}

				if (BoostsManager.Inited)
				{
					BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
				}

				if (EnemyManager.Inited)
				{
					EnemyManager.I.gremlinAchievement -= Handleevent_gremlinWasDestroied;
				}
			}

			base.DoDestroy();
		}

		/// <summary>
		/// Shows the oldest queued trophy only while the panel is not animating, so awards earned
		/// in the same frame appear one after another.
		/// </summary>
		void Update()
		{
			if (showList.Count > 0 && !panel.IsAnimate)
			{
				panel.Show(showList[0]);
				showList.RemoveAt(0);
			}
		}

		/// <summary>
		/// Already-earned trophies are skipped, so repeat events change nothing, but the
		/// all-trophies check and Player.I.Save still run on every call.
		/// </summary>
		void EarnAchievement(AchievementType type)
		{
			if (Player.I.achievements[(int)type] < 1)
			{
				Player.I.achievements[(int)type] = 1;
				showList.Add(type);
				earnedList.Add(type);
			}

			CheckAllTrophieEarned();
			Player.I.Save();
		}

		/// <summary>
		/// Counts slots with a value of 1 or more. AllTrophies itself is still below 1 here, so 22
		/// other earned trophies grant it.
		/// </summary>
		void CheckAllTrophieEarned()
		{
			if (Player.I.achievements[(int)AchievementType.AllTrophies] < 1)
			{
				earnedCount = 0;
				for (j = 0; j < Player.I.achievements.Length; j++)
				{
					if(Player.I.achievements[j] >=1)
						earnedCount++;
				}
				if (earnedCount >= 22)
				{
					Player.I.achievements[(int)AchievementType.AllTrophies] = 1;
					showList.Add(AchievementType.AllTrophies);
					earnedList.Add(AchievementType.AllTrophies);
				}
			}
		}

		#region Event handlers
		void Handleevent_gremlinWasDestroied()
		{
			EarnAchievement(AchievementType.MusicLover);
		}

		void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
		{
		}

		/// <summary>
		/// Both checks run independently, so an object matching both types grants both trophies.
		/// </summary>
		void Handleevent_afterObjectCreated(BaseObject obj)
		{
			if (GameConsts.IsDeadTree(obj.ObjectType))
			{
				EarnAchievement(AchievementType.Gardener);
			}
			if (GameConsts.IsProductionBuilding(obj.ObjectType))
			{
				EarnAchievement(AchievementType.Builder);
			}
		}

		void Handleevent_beforeObjectDestroyed(BaseObject obj)
		{
			if (GameConsts.IsObstacle(obj.ObjectType))
			{
				EarnAchievement(AchievementType.Sinker);
			}
		}


		/// <summary>
		/// Runs on every task change and treats a task as done when taskAmount &lt;= taskHaveAmount
		/// at the same index. PointCount tasks grant a seed trophy only on levels 11, 21, 24, 29,
		/// 35, 39 and 46; e.g. finishing a PointCount task on level 24 grants ThirdSeed.
		/// </summary>
		void Handleevent_taskChanged()
		{
			for (i = 0; i < TaskManager.I.taskType.Length; i++)
			{

				if (TaskManager.I.taskAmount[i] <= TaskManager.I.taskHaveAmount[i])
				{
					if ((TaskType)TaskManager.I.taskType[i] == TaskType.BuyBuildings)
					{
						EarnAchievement(AchievementType.Architect);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.SaveBuildings)
					{
						EarnAchievement(AchievementType.Lifeguard);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PlantBush)
					{
						EarnAchievement(AchievementType.NatureUnity);
					}
					if ((TaskType)TaskManager.I.taskType[i] == TaskType.HumoristCount)
					{
						EarnAchievement(AchievementType.Wizard);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 11)
					{
						EarnAchievement(AchievementType.FirstSeed);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 21)
					{
						EarnAchievement(AchievementType.SecondSeed);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 24)
					{
						EarnAchievement(AchievementType.ThirdSeed);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 29)
					{
						EarnAchievement(AchievementType.FourthSeed);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 35)
					{
						EarnAchievement(AchievementType.FifthSeed);
					}

					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 39)
					{
						EarnAchievement(AchievementType.SixthSeed);
					}
					if ((TaskType)TaskManager.I.taskType[i] == TaskType.PointCount && Player.I.CurrentLevel == 46)
					{
						EarnAchievement(AchievementType.SeventhSeed);
					}
				}
			}
		}

		/// <summary>
		/// counter is the number of three-star levels. The current level is added when its stored
		/// stars are below 3 but this run reached 3; CurrentLevel is 1-based, hence the -1. E.g.
		/// four stored three-star levels plus this run give 5, which grants Expert01. The three
		/// thresholds are independent ifs, so a high count grants every lower trophy too.
		/// </summary>
		void Handleevent_tasksCompleted()
		{
			counter = 0;
			for (n = 0; n < Player.I.levelStars.Length; n++)
			{
				if (Player.I.levelStars[n] >= Player.MAX_STARS)
					counter++;
			}
			if (Player.I.levelStars[Player.I.CurrentLevel-1] < Player.MAX_STARS && Player.I.currStarsAmount >= Player.MAX_STARS)
				counter++;

			if (counter >= 5)
				EarnAchievement(AchievementType.Expert01);
				if (counter >= 15)
				EarnAchievement(AchievementType.Expert02);
				if (counter >= Player.I.levelStars.Length)
				EarnAchievement(AchievementType.Expert03);

			if(Player.I.CurrentLevel >= Player.MAX_LEVEL)
				EarnAchievement(AchievementType.FathersDaughter);
		}

		/// <summary>
		/// None and unlisted boost types grant nothing.
		/// </summary>
		void Handleevent_boostUsed(BoostsManager.BoostType boostType)
		{
			switch (boostType)
			{

				case BoostsManager.BoostType.None:
					break;
				case BoostsManager.BoostType.FreezeTime:
					EarnAchievement(AchievementType.TimeMasters);
					break;
				case BoostsManager.BoostType.MovementSpeed:
					EarnAchievement(AchievementType.Pupil);
					break;
				case BoostsManager.BoostType.WorkSpeed:
					EarnAchievement(AchievementType.Boatman);
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
