// Buildings and units in level play: upgrades as far as the level's start allows, products of the
// production buildings and farms, the hall's trade, and the fireman's, wizard's and humorist's houses
// sending their units.
using TimeManagerEngine;
using Xunit;

namespace Tests
{
	public class BuildingTests
	{
		const string Objects = "Game/Objects/", Windows = "GUI/Windows/", Resources = "GUI/ResourcesPanel/";

		/// <summary>A new player in the given level with the clock running.</summary>
		static Play Level(int level)
		{
			Play p = new Play();
			p.NewPlayer();
			Player.I.comicsShowed[0] = 1;
			Player.I.MaxAvailableLevel = level;
			p.Do("click MainMenu/BottomPanel/Play", "wait 5", "click MetaMap/BottomPanel/Play", "wait 8",
				"click " + Windows + "StartPanel/OK", "wait 2", "click " + Windows + "StartMessage/OK");
			return p;
		}

		static void Has(Play p, params string[] lines)
		{
			string look = p.Look();
			foreach (string line in lines)
				Assert.Contains(line, look);
		}

		static void HasNot(Play p, params string[] lines)
		{
			string look = p.Look();
			foreach (string line in lines)
				Assert.DoesNotContain(line, look);
		}

		[Fact]
		public void UpgradesGoAsFarAsTheLevelAllows()
		{
			using (Play p = Level(33))
			{
				p.Do("click " + Objects + "Obj_House01");
				HasNot(p, Objects + "Obj_House01/Checkmark");
				p.Do("click " + Objects + "Obj_BuildingPlace", "click " + Objects + "Obst_Pit03", "wait 20");
				Has(p, Objects + "Obj_FiremanHouse01/Unit1: <ico_head_fireman>", Objects + "Obj_FiremanHouse01/UpgradeIcon: <building_enough_resources_to_upgrade>", Resources + "Stone: \"5\"");
				p.Do("click " + Objects + "Obj_FiremanHouse01", "wait 10");
				Has(p, Objects + "Obj_FiremanHouse02/Unit2: <ico_head_fireman>", Windows + "FinishPanel");
				HasNot(p, Objects + "Obj_FiremanHouse02/UpgradeIcon");
				Assert.Equal(2, Player.I.ResourcesHave.fireman);
			}
			using (Play p = Level(39))
			{
				HasNot(p, Objects + "Obj_Sawmill01/HumoristIcon");
				p.Do("click " + Objects + "Obj_Sawmill01", "wait 8");
				Has(p, Objects + "Obj_Sawmill02: <sawmill02> [click]", Resources + "Food: \"8\"", Resources + "Stone: \"6\"");
				p.Do("click " + Objects + "Obj_Sawmill02", "wait 9");
				Has(p, Objects + "Obj_Sawmill03: <sawmill03> [click]", Windows + "FinishPanel");
				HasNot(p, Objects + "Obj_Sawmill03/UpgradeIcon");
				Assert.Equal(1, Player.I.achievements[(int)AchievementType.Builder]);
			}
		}

		[Fact]
		public void ProductionBuildingsAndFarmsGiveTheirProducts()
		{
			using (Play p = Level(37))
			{
				p.Do("click " + Objects + "Obj_BuildingPlace", "wait 8");
				HasNot(p, Objects + "Obj_Mine01/Res_Gem");
				p.Do("wait 12");
				Has(p, Objects + "Obj_Mine01/Res_Gem: <res_gem> [click]");
				p.Do("click " + Objects + "Obj_Mine01/Res_Gem", "wait 8");
				HasNot(p, Objects + "Obj_Mine01/Res_Gem");
				Has(p, Resources + "Gem: \"1\"", Windows + "FinishPanel");
			}
			using (Play p = Level(14))
			{
				Has(p, Objects + "Obj_Farm02: <farm_destroyed> [click]", Objects + "Obj_Farm03: <farm_norn> [click]");
				p.Do("click " + Objects + "Obj_Farm02", "wait 8");
				Has(p, Objects + "Obj_Farm02: <farm_norn>", Resources + "Wood: \"0\"");
				p.Do("wait 8");
				Has(p, Objects + "Obj_Farm03: <farm_grapes> [click]");
				p.Do("click " + Objects + "Obj_Farm03", "wait 7");
				Has(p, Objects + "Obj_Farm03: <farm_norn>", Objects + "Obj_Farm02: <farm_corn> [click]", Resources + "Food: \"6\"");
				p.Do("wait 3");
				Has(p, Windows + "FinishPanel");
			}
		}

		[Fact]
		public void HallTradesGemForFood()
		{
			using Play p = Level(49);
			p.Do("hover " + Objects + "Obj_Hall");
			Has(p, Objects + "Obj_Hall/Title: \"Market\"", Objects + "Obj_Hall/Trade/From: <resurses_cristall_1>", Objects + "Obj_Hall/Trade/FromValue: \"1\"",
				Objects + "Obj_Hall/Trade/To: <resurses_food_1>", Objects + "Obj_Hall/Trade/ToValue: \"5\"");
			p.Do("click " + Objects + "Obj_Hall", "click " + Objects + "Obj_DeadTree");
			Has(p, Resources + "Gem: \"0\"", Resources + "Food: \"0\"", "Worker(Clone)/Model: <worker>");
			p.Do("wait 14");
			Has(p, Resources + "Food: \"5\"", Windows + "FinishPanel");
			Assert.Equal(1, Player.I.achievements[(int)AchievementType.FathersDaughter]);
		}

		[Fact]
		public void UnitHousesSendTheirUnits()
		{
			using (Play p = Level(36))
			{
				Has(p, Objects + "Obj_HumoristHouse02/Unit2: <ico_head_humorist>", Objects + "Obj_Quarry01/HumoristIcon: <ico_head_humorist>");
				p.Do("click " + Objects + "Obj_Quarry01", "wait 3");
				Has(p, Objects + "Obj_Quarry01/ActiveHumoristIcon: <ico_humorist_active>", "WorkPanel(Clone)/Timer: \"00:29\"");
				HasNot(p, Objects + "Obj_HumoristHouse02/Unit2", "Humorist(Clone)/Model");
				p.Do("wait 4");
				Has(p, Objects + "Obj_Quarry01/Res_Stone: <res_stone> [click]");
				p.Do("click " + Objects + "Obj_Quarry01/Res_Stone", "wait 4");
				Has(p, Resources + "Stone: \"13\"");
				p.Do("wait 26");
				Has(p, Objects + "Obj_HumoristHouse02/Unit2: <ico_head_humorist>");
				HasNot(p, Objects + "Obj_Quarry01/ActiveHumoristIcon");
			}
			using (Play p = Level(34))
			{
				p.Do("click " + Objects + "Res_Food");
				Has(p, "GUI/ActionPanels/Container/NoWay: <panel_no_way>");
				p.Do("wait 2", "click " + Objects + "Obst_Fern01", "wait 1");
				Has(p, "Fireman(Clone)/Model: <fireman>", Objects + "Obst_Fern01/PathBlocker: <fern_path_blocker>");
				p.Do("wait 4");
				HasNot(p, Objects + "Obst_Fern01/PathBlocker", "Fireman(Clone)");
				Has(p, Objects + "Obj_FiremanHouse02/Unit2: <ico_head_fireman>");
				p.Do("click " + Objects + "Res_Food", "click " + Objects + "Obj_FiremanHouse02", "wait 16");
				Has(p, Objects + "Obj_FiremanHouse03/Unit3: <ico_head_fireman>", Windows + "FinishPanel");
			}
			using (Play p = Level(32))
			{
				Has(p, Objects + "Obj_WizardHouse02/Unit2: <ico_head_wizard>");
				p.Do("click " + Objects + "Obj_WizardHouse02", "click " + Objects + "Obst_Swamp03", "wait 20");
				Has(p, Objects + "Obj_WizardHouse03/Unit3: <ico_head_wizard>", Windows + "FinishPanel");
				Assert.Equal(3, Player.I.ResourcesHave.wizard);
			}
		}
	}
}
