// The level's prefabs for the production buildings, farms and the hall.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildingPrefabs(ObjectsManager objects)
		{
			objects.prefabs_mills = ProductionBuildings("Mill", "mill", ResourceType.Res_Food);
			objects.prefabs_sawmills = ProductionBuildings("Sawmill", "sawmill", ResourceType.Res_Wood);
			objects.prefabs_quarries = ProductionBuildings("Quarry", "quarry", ResourceType.Res_Stone);
			objects.prefabs_mines = ProductionBuildings("Mine", "mine", ResourceType.Res_Gem);
			objects.prefab_farm = GameKit.MapObject<Farm>("Farm", "", 2).gameObject;

			Hall hall = GameKit.MapObject<Hall>("Hall", "hall", 2);
			hall.lbl_title = Kit.Label(hall.transform, "Title", "", null, 0f, 80f);
			hall.lights = new List<GameObject> { Kit.Sprite(hall.transform, "Light", "hall_light", 30f, 40f, "objects").gameObject };
			// The trade shows while the pointer is over the hall.
			hall.tradePanel = Kit.Obj("Trade", hall.transform, 0f, 120f, false);
			hall.icon_from = GameKit.Icon(hall.tradePanel.transform, "From", -60f);
			hall.lbl_from = Kit.Label(hall.tradePanel.transform, "FromValue", "", null, -30f);
			hall.icon_to = GameKit.Icon(hall.tradePanel.transform, "To", 30f);
			hall.lbl_to = Kit.Label(hall.tradePanel.transform, "ToValue", "", null, 60f);
			hall.enoughColor = Color.white;
			hall.notEnoughColor = Color.red;
			objects.prefab_hall = hall.gameObject;

			// Decor the level places by its type (a column): a sprite, with nothing to do.
			tk2dSprite decor = Kit.Sprite(null, "BaseObject", "column", 0f, 0f, "objects");
			Kit.Add<BaseObject>(Engine.MakePrefab(decor.gameObject), "objectsAtlas", Kit.Atlas("objects"), "spriteObject", decor);
			objects.prefab_baseObject = decor.gameObject;
		}

		/// <summary>The three levels of a production building, with the icons telling that a humorist may come or is there.</summary>
		static List<GameObject> ProductionBuildings(string name, string sprite, ResourceType product)
		{
			List<GameObject> buildings = new List<GameObject>();
			for (int level = 1; level <= 3; level++)
			{
				ProductionBuilding building = GameKit.MapObject<ProductionBuilding>(name + "0" + level, sprite + "0" + level, 2);
				building.product_type = product;
				building.m_HumoristIcon = Kit.Sprite(building.transform, "HumoristIcon", "ico_head_humorist", 50f, 60f).gameObject;
				building.m_ActiveHumoristIcon = Kit.Sprite(building.transform, "ActiveHumoristIcon", "ico_humorist_active", 50f, 60f).gameObject;
				building.m_ActiveHumoristIcon.SetActive(false);
				buildings.Add(building.gameObject);
			}
			return buildings;
		}
	}
}
