// Buildings and units in level play: upgrades as far as the level's start allows, products of the
// production buildings and farms, the hall's trade, and the fireman's, wizard's and humorist's houses
// sending their units.
using TimeManagerEngine;
using Xunit;

namespace Tests
{
	public class BuildingTests
	{
		/// <summary>
		/// The three prefixes are joined to object names, so every step and check names a full path
		/// under Game/Objects, GUI/Windows or GUI/ResourcesPanel.
		/// </summary>
		const string Objects = "Game/Objects/", Windows = "GUI/Windows/", Resources = "GUI/ResourcesPanel/";

		[Fact]
		public void UpgradesGoAsFarAsTheLevelAllows()
		{
			// Each level runs in its own using block, so its Play is disposed before the next
			// Play.Level call in the same test.
			using (Play p = Play.Level(33))
			{
				p.Do("click " + Objects + "Obj_House01");
				p.HasNot(Objects + "Obj_House01/Checkmark");
				// Stone reads "5" once the fireman house stands; the next click upgrades it, after
				// which the checks use the name Obj_FiremanHouse02.
				p.Do("click " + Objects + "Obj_BuildingPlace", "click " + Objects + "Obst_Pit03", "wait 20");
				p.Has(Objects + "Obj_FiremanHouse01/Unit1: <ico_head_fireman>", Objects + "Obj_FiremanHouse01/UpgradeIcon: <building_enough_resources_to_upgrade>", Resources + "Stone: \"5\"");
				p.Do("click " + Objects + "Obj_FiremanHouse01", "wait 10");
				p.Has(Objects + "Obj_FiremanHouse02/Unit2: <ico_head_fireman>", Windows + "FinishPanel");
				p.HasNot(Objects + "Obj_FiremanHouse02/UpgradeIcon");
				// The count of 2 matches the Unit2 icon checked on Obj_FiremanHouse02.
				Assert.Equal(2, Player.I.ResourcesHave.fireman);
			}
			using (Play p = Play.Level(39))
			{
				p.HasNot(Objects + "Obj_Sawmill01/HumoristIcon");
				p.Do("click " + Objects + "Obj_Sawmill01", "wait 8");
				// The sawmill is looked up under a new name at each stage, Obj_Sawmill02 and then
				// Obj_Sawmill03, because its name changes with its level.
				p.Has(Objects + "Obj_Sawmill02: <sawmill02> [click]", Resources + "Food: \"8\"", Resources + "Stone: \"6\"");
				p.Do("click " + Objects + "Obj_Sawmill02", "wait 9");
				p.Has(Objects + "Obj_Sawmill03: <sawmill03> [click]", Windows + "FinishPanel");
				p.HasNot(Objects + "Obj_Sawmill03/UpgradeIcon");
				// The achievements array is indexed by the enum value cast to int.
				Assert.Equal(1, Player.I.achievements[(int)AchievementType.Builder]);
			}
		}

		[Fact]
		public void ProductionBuildingsAndFarmsGiveTheirProducts()
		{
			using (Play p = Play.Level(37))
			{
				p.Do("click " + Objects + "Obj_BuildingPlace", "wait 8");
				// No gem is expected after 8 s of waiting, but one is expected after 12 s more, 20
				// s in all.
				p.HasNot(Objects + "Obj_Mine01/Res_Gem");
				p.Do("wait 12");
				p.Has(Objects + "Obj_Mine01/Res_Gem: <res_gem> [click]");
				p.Do("click " + Objects + "Obj_Mine01/Res_Gem", "wait 8");
				p.HasNot(Objects + "Obj_Mine01/Res_Gem");
				p.Has(Resources + "Gem: \"1\"", Windows + "FinishPanel");
			}
			using (Play p = Play.Level(14))
			{
				p.Has(Objects + "Obj_Farm02: <farm_destroyed> [click]", Objects + "Obj_Farm03: <farm_norn> [click]");
				p.Do("click " + Objects + "Obj_Farm02", "wait 8");
				// Wood reads "0" after the destroyed farm is rebuilt.
				p.Has(Objects + "Obj_Farm02: <farm_norn>", Resources + "Wood: \"0\"");
				p.Do("wait 8");
				p.Has(Objects + "Obj_Farm03: <farm_grapes> [click]");
				p.Do("click " + Objects + "Obj_Farm03", "wait 7");
				p.Has(Objects + "Obj_Farm03: <farm_norn>", Objects + "Obj_Farm02: <farm_corn> [click]", Resources + "Food: \"6\"");
				p.Do("wait 3");
				p.Has(Windows + "FinishPanel");
			}
		}

		[Fact]
		public void HallTradesGemForFood()
		{
			using Play p = Play.Level(49);
			p.Do("hover " + Objects + "Obj_Hall");
			p.Has(Objects + "Obj_Hall/Title: \"Market\"", Objects + "Obj_Hall/Trade/From: <resurses_cristall_1>", Objects + "Obj_Hall/Trade/FromValue: \"1\"",
				Objects + "Obj_Hall/Trade/To: <resurses_food_1>", Objects + "Obj_Hall/Trade/ToValue: \"5\"");
			p.Do("click " + Objects + "Obj_Hall", "click " + Objects + "Obj_DeadTree");
			// Gem and Food both read "0" right after the clicks; Food reaches "5", the ToValue
			// shown on hover, only after the 14 s wait.
			p.Has(Resources + "Gem: \"0\"", Resources + "Food: \"0\"", "Worker(Clone)/Model: <worker>");
			p.Do("wait 14");
			p.Has(Resources + "Food: \"5\"", Windows + "FinishPanel");
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.FathersDaughter]);
		}

		[Fact]
		public void UnitHousesSendTheirUnits()
		{
			using (Play p = Play.Level(36))
			{
				p.Has(Objects + "Obj_HumoristHouse02/Unit2: <ico_head_humorist>", Objects + "Obj_Quarry01/HumoristIcon: <ico_head_humorist>");
				p.Do("click " + Objects + "Obj_Quarry01", "wait 3");
				// At 3 s the timer reads 00:29; the later waits add 4 + 4 + 26 = 34 s, past that
				// time, before Unit2 is checked again at the house.
				p.Has(Objects + "Obj_Quarry01/ActiveHumoristIcon: <ico_humorist_active>", "WorkPanel(Clone)/Timer: \"00:29\"");
				p.HasNot(Objects + "Obj_HumoristHouse02/Unit2", "Humorist(Clone)/Model");
				p.Do("wait 4");
				p.Has(Objects + "Obj_Quarry01/Res_Stone: <res_stone> [click]");
				p.Do("click " + Objects + "Obj_Quarry01/Res_Stone", "wait 4");
				p.Has(Resources + "Stone: \"13\"");
				p.Do("wait 26");
				p.Has(Objects + "Obj_HumoristHouse02/Unit2: <ico_head_humorist>");
				p.HasNot(Objects + "Obj_Quarry01/ActiveHumoristIcon");
			}
			using (Play p = Play.Level(43))
			{
				p.Has(Objects + "Obj_Mill02/HumoristIcon: <ico_head_humorist>");
				p.Do("click " + Objects + "Obj_Mill02", "wait 3");
				// The mill's timer reads 00:39 at 3 s, ten seconds more than the quarry's timer at
				// the same point.
				p.Has(Objects + "Obj_Mill02/ActiveHumoristIcon: <ico_humorist_active>", "WorkPanel(Clone)/Timer: \"00:39\"");
			}
			using (Play p = Play.Level(34))
			{
				p.Do("click " + Objects + "Res_Food");
				// The NoWay panel is expected on this first click, while Obst_Fern01 still has its
				// PathBlocker; Res_Food is clicked again only once the blocker is gone.
				p.Has("GUI/ActionPanels/Container/NoWay: <panel_no_way>");
				p.Do("wait 2", "click " + Objects + "Obst_Fern01", "wait 1");
				p.Has("Fireman(Clone)/Model: <fireman>", Objects + "Obst_Fern01/PathBlocker: <fern_path_blocker>");
				// Paused mid-work, he ends it once the game runs again.
				p.Do("wait 0.5", "click GUI/BottomPanel/Pause", "wait 1", "click " + Windows + "PausePanel/Continue", "wait 4");
				p.HasNot(Objects + "Obst_Fern01/PathBlocker", "Fireman(Clone)");
				p.Has(Objects + "Obj_FiremanHouse02/Unit2: <ico_head_fireman>");
				p.Do("click " + Objects + "Res_Food", "click " + Objects + "Obj_FiremanHouse02", "wait 16");
				p.Has(Objects + "Obj_FiremanHouse03/Unit3: <ico_head_fireman>", Windows + "FinishPanel");
			}
			using (Play p = Play.Level(32))
			{
				p.Has(Objects + "Obj_WizardHouse02/Unit2: <ico_head_wizard>");
				p.Do("click " + Objects + "Obj_WizardHouse02", "click " + Objects + "Obst_Swamp03", "wait 20");
				p.Has(Objects + "Obj_WizardHouse03/Unit3: <ico_head_wizard>", Windows + "FinishPanel");
				// The count of 3 matches the Unit3 icon on Obj_WizardHouse03.
				Assert.Equal(3, Player.I.ResourcesHave.wizard);
			}
		}
	}
}
