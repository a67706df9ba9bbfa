// The level's prefabs for the objects a player restores: the dead and the garden tree, the
// stonehenge part, the well, the magic tree, the beehive and its bees, the fish net, the signal
// tower, the wharf, the portal, the altar, the statue, the cableway station and the castle.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RestorePrefabs(ObjectsManager objects)
		{
			DeadTree deadTree = GameKit.MapObject<DeadTree>("DeadTree", "", 2);
			deadTree.sprite_flowers = Kit.Sprite(deadTree.transform, "Flowers", "garden_flowers", 0f, 0f, "objects");
			deadTree.leafParticles = GameKit.Particles(deadTree.transform, "Leaves");
			objects.prefab_deadTree = deadTree.gameObject;

			GardenTree gardenTree = GameKit.MapObject<GardenTree>("GardenTree", "garden_bed_1", 2);
			gardenTree.bed = Kit.Sprite(gardenTree.transform, "Bed", "garden_bed", 0f, -20f, "objects").gameObject;
			objects.prefab_gardenTree = gardenTree.gameObject;

			Stoneheadge stonehenge = GameKit.MapObject<Stoneheadge>("Stoneheadge", "", 2);
			stonehenge.sparkleParticles = GameKit.Particles(stonehenge.transform, "Sparkles");
			objects.prefab_stoneHeadge = stonehenge.gameObject;

			// The first work point is the tap, the third and on are the queue of firemen.
			WaterColumn well = GameKit.MapObject<WaterColumn>("WaterColumn", "", 4);
			well.bucket = Kit.Sprite(well.transform, "Bucket", "bucket", 20f, -40f, "objects").gameObject;
			well.bucket.SetActive(false);
			objects.prefab_waterColumn = well.gameObject;

			MagicTree magicTree = GameKit.MapObject<MagicTree>("MagicTree", "magic_tree", 2);
			magicTree.m_Animator = GameKit.Anim(magicTree.gameObject, "magic_tree_glow", 1f);
			magicTree.m_Animator.wrapMode = WrapMode.Loop;
			objects.prefab_magicTree = magicTree.gameObject;

			Beehives beehive = GameKit.MapObject<Beehives>("Beehives", "", 2);
			beehive.bees = Kit.Sprite(beehive.transform, "Bees", "beehive_bees", 0f, 40f, "objects").gameObject;
			beehive.bees.SetActive(false);
			objects.prefab_beehives = beehive.gameObject;

			Bees bees = GameKit.MapObject<Bees>("Bees", "", 1);
			bees.bees = Kit.Sprite(bees.transform, "Swarm", "bees_swarm", 0f, 0f, "objects").gameObject;
			bees.beesParticles = GameKit.Particles(bees.transform, "Particles");
			objects.prefab_bees = bees.gameObject;

			objects.prefab_fishnet = GameKit.MapObject<FishNet>("FishNet", "", 2).gameObject;
			objects.prefab_wharf = GameKit.MapObject<Wharf>("Wharf", "", 2).gameObject;
			objects.prefab_portal = GameKit.MapObject<Portal>("Portal", "", 2).gameObject;
			objects.prefab_altar = GameKit.MapObject<Altar>("Altar", "", 2).gameObject;

			Tower tower = GameKit.MapObject<Tower>("Tower", "", 2);
			GameObject signal = Kit.Sprite(tower.transform, "Signal", "tower_fire", 0f, 100f, "objects").gameObject;
			signal.SetActive(false);
			Kit.Set(tower, "signal", signal);
			objects.prefab_tower = tower.gameObject;

			Statue statue = GameKit.MapObject<Statue>("Statue", "", 2);
			statue.signal = Kit.Sprite(statue.transform, "Signal", "statue_light", 0f, 100f, "objects").gameObject;
			statue.signal.SetActive(false);
			objects.prefab_statue = statue.gameObject;

			// A station: the near one (ai2 0) has the cabin and the rope, the far one loses both and its collider.
			Cableway cableway = GameKit.MapObject<Cableway>("Cableway", "station_destroy_1", 2);
			cableway.gameObject.AddComponent<MeshCollider>();
			cableway.Cabin = Kit.Sprite(cableway.transform, "Cabin", "cable_railway_broken", 0f, 50f, "objects").gameObject;
			cableway.Rope = Kit.Obj("Rope", cableway.transform).AddComponent<LineRenderer>();
			cableway.Rope.enabled = false;
			cableway.LeftStationRopeStart = Kit.Obj("RopeStart", cableway.transform, 0f, 80f).transform;
			cableway.RightStationRopeFinish = Kit.Obj("RopeFinish", cableway.transform, 0f, 80f).transform;
			cableway.CabinLeftStation = Kit.Obj("CabinLeft", cableway.transform, 0f, 50f).transform;
			cableway.CabinRightStation = Kit.Obj("CabinRight", cableway.transform, 0f, 50f).transform;
			cableway.sparkleParticles = GameKit.Particles(cableway.transform, "Sparkles");
			objects.prefab_cableway = cableway.gameObject;

			Castle castle = GameKit.MapObject<Castle>("Castle", "castle", 2);
			castle.m_Particles = GameKit.Particles(castle.transform, "Particles", false).gameObject;
			objects.prefab_castle = castle.gameObject;
		}
	}
}
