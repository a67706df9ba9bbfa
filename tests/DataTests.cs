// The game's data read through its own types: a level file, the action config, the profile and
// the localization table.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataTests
	{
		[Fact]
		public void LevelFileReadsIntoTheLevelTypes()
		{
			LDLevel level = JsonConvert.DeserializeObject<LDLevel>(@"{ ""start_condition"": { ""stone"": 2, ""house01"": 2, ""availableBoosts"": [1] },
				""end_condition"": { ""end_condition_amount03"": 120 }, ""level_tasks"": [ { ""task_type"": 5, ""task_amount"": 1 } ],
				""path_points"": [ { ""id"": 1, ""pos_x"": -300, ""pos_y"": 0 } ],
				""objects"": [ { ""id"": 1, ""type"": 3, ""object_pointId"": 1, ""additionalInfo_1"": 2, ""spawnPoint"": { ""x"": 1, ""y"": 2, ""z"": 0 } } ] }");
			Assert.Equal(2, level.start_condition.stone);
			Assert.Equal(new[] { 1 }, level.start_condition.availableBoosts);
			Assert.Equal(120, level.end_condition.end_condition_amount03);
			Assert.Equal(5, level.level_tasks[0].task_type);
			Assert.Equal(2, level.objects[0].additionalInfo_1);
			// The JSON has no enemies key, and Assert.Empty fails on null, so passing shows
			// LDLevel starts enemies as an empty collection.
			Assert.Empty(level.enemies);
		}

		[Fact]
		public void ConfigFillsTheActionTables()
		{
			using (new Play())
			{
				// Engine.Build creates the manager, and Run advances 0.1 s so its startup can fill
				// the cost, reward and time tables. The asserts check only bounds, not exact
				// config values.
				Engine.Build(() => new GameObject("Data").AddComponent<ObjectsDataManager>());
				Engine.Run(0.1f);
				ResourcesAmount cost = ObjectsDataManager.I.GetBuildingCost(ObjectType.Obj_House01);
				Assert.True(cost[ResourceType.Res_Worker] >= 1);
				Assert.True(ObjectsDataManager.I.GetReward(ObjectType.Res_Food, ActionType.Act_Res_Take)[ResourceType.Res_Food] > 0);
				Assert.True(ObjectsDataManager.I.GetProductionTime(ObjectType.Obj_Mill01) > 0);
			}
		}

		[Fact]
		public void ProfileIsSavedAndReadAgainOnTheNextStart()
		{
			using (Play p = new Play())
			{
				// Before any player exists, the saved selectedId is empty. After Save and Start,
				// the selected id and the music volume are read back from the profile.
				Assert.Equal("", p.Saved().selectedId);
				p.NewPlayer("Ann");
				Player.I.MusicVolume = 30;
				Player.I.Save();
				p.Start();
				Assert.Equal("Ann", Player.I.SelectedId);
				Assert.Equal(30, Player.I.MusicVolume);
				// Single requires exactly one player.dat anywhere under the config folder.
				string file = Directory.GetFiles(p.ConfigDir, "player.dat", SearchOption.AllDirectories).Single();

				// A profile that can't be read is refused, and the file is let go.
				File.WriteAllText(file, "not a profile");
				Assert.ThrowsAny<Exception>(() => p.Saved());
				// File.Open with only a mode opens the file without sharing, so it throws if the
				// failed read still holds the file.
				File.Open(file, FileMode.Open).Dispose();
			}
		}

		[Fact]
		public void LocalizedStringsKeepTheirFormat()
		{
			Assert.Equal("Level 7", string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), 7));
			Assert.Contains("Ann", string.Format(LocalizationManager.GetLocalizedString("profiles_dlg_delete_confirm"), "Ann"));
			// A key with no entry comes back as the key itself rather than empty or null.
			Assert.Equal("no_such_key", LocalizationManager.GetLocalizedString("no_such_key"));
		}
	}
}
