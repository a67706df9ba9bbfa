// Restoring the goal objects on their levels: a click sends a worker (a fireman to water the
// garden tree), the object comes back, the level's goal counts it and the level finishes; the
// portal pair and the cableway then carry the units across.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tests load levels through Play.Level and queue clicks on goal objects with Restore,
	/// which waits long enough for three stars. They then check sprites in Look output, task
	/// counters, achievements and animator state. Walk samples the worker's x position once per
	/// engine frame. Carried builds on Walk to show that a unit crossing through a portal pair or
	/// cableway skips the ground between the two ends. Play.Level's edit callback rewrites one
	/// level's JSON for a single load, which lets one test stage two firemen at two wells.
	/// </summary>
	public class RestoreTests
	{
		const string Objects = "Game/Objects/";

		/// <summary>Clicks the objects one after another, then waits for the level to finish with three stars.</summary>
		static void Restore(Play p, params string[] objects)
		{
			// Clicks are sent back to back with no waits, so the objects queue in the order given.
			foreach (string obj in objects)
				p.Do("click " + Objects + obj);
			// One 25-second wait covers all queued jobs; the three-star check then confirms the
			// level ended with full rating.
			p.Do("wait 25");
			p.Has("GUI/Windows/FinishPanel/Star3: <star>");
		}

		/// <summary>Where the worker is seen, frame by frame, while it walks for so many seconds.</summary>
		static List<float> Walk(Play p, float seconds, out int hidden)
		{
			List<float> xs = new List<float>();
			hidden = 0;
			// Steps by Engine.FrameStep, so each sample is one frame; the loop stops once t
			// reaches the given number of seconds.
			for (float t = 0f; t < seconds; t += Engine.FrameStep)
			{
				p.Do("wait " + Engine.FrameStep);
				// Records x only while the worker's model is active. A worker that exists but has
				// its model inactive adds to hidden, and frames with no worker at all are not
				// counted.
				Worker worker = Object.FindObjectOfType<Worker>();
				if (worker != null && worker.modelTransfrom.gameObject.activeInHierarchy)
					xs.Add(worker.transform.position.x);
				else if (worker != null)
					hidden++;
			}
			return xs;
		}

		[Fact]
		public void DeadAndMagicTreesComeBack()
		{
			using (Play p = Play.Level(16))
			{
				p.Has(Objects + "Obj_DeadTree: <garden_tress_burnen_1> [click]");
				// The pit is cleared along with the tree so that the level can finish.
				Restore(p, "Obj_DeadTree", "Obst_Pit02");
				p.Has(Objects + "Obj_DeadTree: <garden_tress_2>", Objects + "Obj_DeadTree/Flowers: <garden_flowers>");
				Assert.Equal(1, Player.I.achievements[(int)AchievementType.Gardener]);
			}
			using (Play p = Play.Level(19))
			{
				// The magic tree's animation plays only after it is restored.
				Assert.False(Object.FindObjectOfType<MagicTree>().m_Animator.isPlaying);
				Restore(p, "Obj_MagicTree", "Obst_Swamp02");
				Assert.True(Object.FindObjectOfType<MagicTree>().m_Animator.isPlaying);
			}
		}

		[Fact]
		public void GardenTreeIsPlantedThenWateredByAFiremanFromTheWell()
		{
			using (Play p = Play.Level(17))
			{
				// The first click only plants a sprout with a bed, and the task stays at 0 until
				// the tree is watered.
				p.Do("click " + Objects + "Obj_GardenTree", "wait 6");
				p.Has(Objects + "Obj_GardenTree: <garden_sprout> [click]", Objects + "Obj_GardenTree/Bed: <garden_bed>");
				Assert.Equal(0, TaskManager.I.taskHaveAmount[0]);
				p.Do("click " + Objects + "Obj_GardenTree", "wait 2");
				p.Has("Fireman(Clone)/Model: <fireman>", Objects + "Obj_WaterColumn/Bucket: <bucket>");
				// Called with no objects, Restore only waits for the finish, since the watering
				// was already sent by the click above.
				Restore(p);
				p.Has(Objects + "Obj_GardenTree: <garden_tress_1>");
			}
			// Two firemen water two trees: the second queues at the well it can reach, not the one behind the stone.
			using (Play p = Play.Level(17, edit: level =>
			{
				// Gives enough food for two jobs and raises the goal to two trees, and changes the
				// type of object 1.
				level["start_condition"]["food"] = 4;
				level["level_tasks"][0]["task_amount"] = 2;
				level["objects"][1]["type"] = 10;
				// Each row holds id, type, x, y and point id, in that order, for the three objects
				// added to the level.
				foreach (int[] o in new[] { new[] { 5, 48, 400, -250, 8 }, new[] { 6, 50, 1000, 0, 11 }, new[] { 7, 24, 700, 0, 10 } })
					((JArray)level["objects"]).Add(new JObject { ["id"] = o[0], ["type"] = o[1], ["pos_x"] = o[2], ["pos_y"] = o[3], ["object_pointId"] = o[4], ["additionalInfo_2"] = 1 });
			}))
			{
				// The first clicks start both jobs. Restore's clicks then water both trees, and
				// the goal of two must be met for three stars.
				p.Do("click " + Objects + "Obj_GardenTree", "click " + Objects + "Obj_GardenTree_5", "wait 16");
				Restore(p, "Obj_GardenTree", "Obj_GardenTree_5");
			}
			using (Play p = Play.Level(18))
			{
				p.Has(Objects + "Obj_WaterColumn: <water_column_2_destroyed> [click]", Objects + "Obj_Stoneheadge: <stonehenge_part_1_broken> [click]");
				Restore(p, "Obj_WaterColumn", "Obj_Stoneheadge");
				p.Has(Objects + "Obj_WaterColumn: <water_column_2>", Objects + "Obj_Stoneheadge: <stonehenge_part_1_norm>");
			}
		}

		[Fact]
		public void RestoredBeehiveTakesItsBeesOffTheWay()
		{
			using Play p = Play.Level(20);
			p.Do("click " + Objects + "Res_Food");
			// While the bees block the path to the food, the no-way panel shows.
			p.Has("GUI/ActionPanels/Container/NoWay: <panel_no_way>", Objects + "Obst_Bees: <bees_1>");
			p.Do("wait 2", "click " + Objects + "Obj_Behives", "wait 6");
			Assert.DoesNotContain(Objects + "Obst_Bees", p.Look());
			Restore(p, "Res_Food");
			// Food reads 5 after the food pile is collected.
			p.Has(Objects + "Obj_Behives: <beehive_1>", Objects + "Obj_Behives/Bees: <beehive_bees>", "GUI/ResourcesPanel/Food: \"5\"");
		}

		[Fact]
		public void NetWharfAltarStatueAndCastleAreRebuilt()
		{
			using (Play p = Play.Level(21))
			{
				Restore(p, "Obj_FishNet", "Obj_Wharf");
				p.Has(Objects + "Obj_FishNet: <fish_net>", Objects + "Obj_Wharf: <port>");
			}
			using (Play p = Play.Level(25))
			{
				p.Do("click " + Objects + "Obj_Altar", "click " + Objects + "Obst_Bridge04", "wait 12");
				// The restored altar offers food as a clickable child, which Restore then
				// collects; food is 1 afterwards.
				p.Has(Objects + "Obj_Altar: <altar_normal>", Objects + "Obj_Altar/Res_Food: <res_food> [click]");
				Restore(p, "Obj_Altar/Res_Food");
				Assert.Equal(1, Player.I.ResourcesHave.food);
			}
			using (Play p = Play.Level(26))
			{
				Restore(p, "Obj_Statue", "collect_casket");
				p.Has(Objects + "Obj_Statue: <statue>", Objects + "Obj_Statue/Signal: <statue_light>");
			}
			using (Play p = Play.Level(29))
			{
				// Color codes such as ^c620F are part of the task text, and the count in
				// parentheses is the goal amount.
				p.Has("GUI/BottomPanel/Tasks/Task1/Text: \"^c620FRestore the castle^c00DF (1)\"");
				Assert.DoesNotContain(Objects + "Obj_Castle: <castle>", p.Look());
				Restore(p, "Obj_Castle", "collect_chest");
				p.Has(Objects + "Obj_Castle: <castle>");
			}
		}

		/// <summary>The pair on points 9 and 10 opened, the worker fetches what lies beyond at 11: it is never seen between the two.</summary>
		static int Carried(Play p, string pair, string resource)
		{
			p.Do("click " + Objects + resource);
			p.Has("GUI/ActionPanels/Container/NoWay: <panel_no_way>");
			// Opens the pair, then clicks the resource again now that the way is open.
			p.Do("wait 2", "click " + Objects + pair, "wait 8", "click " + Objects + resource);
			int hidden;
			List<float> xs = Walk(p, 7f, out hidden);
			// At least one sample past x = 900 shows the worker reached the far side.
			Assert.Contains(xs, x => x > 900f);
			// No visible sample falls between 420 and 680, the span between the two ends, which
			// shows the unit was carried rather than walked across.
			Assert.DoesNotContain(xs, x => x > 420f && x < 680f);
			Restore(p);
			return hidden;
		}

		[Fact]
		public void PortalPairAndCablewayCarryUnits()
		{
			using (Play p = Play.Level(24))
			{
				p.Has(Objects + "Obj_Portal: <portal_blue_disabled> [click]", Objects + "Obj_Portal_3: <portal_blue_disabled> [click]");
				// Through the portals the worker's model stays active in every frame, so hidden
				// stays 0.
				Assert.Equal(0, Carried(p, "Obj_Portal", "Res_Food"));
				p.Has(Objects + "Obj_Portal: <portal_blue>", Objects + "Obj_Portal_3: <portal_blue>");
			}
			using (Play p = Play.Level(27))
			{
				p.Has(Objects + "Obj_Cableway: <station_destroy_1> [click]", Objects + "Obj_Cableway_3: <station_destroy_2> [click]");
				// On the cableway some frames have the worker present with its model inactive, so
				// hidden is nonzero.
				Assert.NotEqual(0, Carried(p, "Obj_Cableway", "Res_Stone"));
				p.Has(Objects + "Obj_Cableway: <station_1>", Objects + "Obj_Cableway/Cabin: <cable_railway>", Objects + "Obj_Cableway_3: <station_2>");
			}
		}
	}
}
