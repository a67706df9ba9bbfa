/*
 * Loads a tab-separated action table from streaming assets when the scene starts and answers
 * questions about what game actions cost, give and how long they take. ConfigParser splits the
 * text into cost rows and give rows; LoadCosts and LoadGives turn each row's name into an
 * Act_Type_Raw key and fill acts_costs, acts_time and acts_gives. Each public getter turns an
 * ObjectType and ActionType into a key by building a member name in getRawActType, such as
 * "act_build_mill02", and reads one of those tables. The tables stay null until Start has
 * finished, which on Android and iOS waits a frame or more for WWW, so no getter may be called
 * before then. Most getters return an empty ResourcesAmount for a key the table lacks, while
 * GetProductionTime and GetAltarReward index directly and throw.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class ObjectsDataManager : wqLocalSingletonBehaviour<ObjectsDataManager>
	{
		/// <summary>
		/// The member names are the real keys: config rows and the strings built in getRawActType
		/// both become members through Enum.Parse on the name, so renaming a member breaks both.
		/// ACT_NONE is the result when a built name matches no member.
		/// </summary>
		private enum Act_Type_Raw
		{
			ACT_NONE = 0,
			act_gather_food = 1,
		    act_gather_wood = 2,
		    act_gather_stone = 3,
		    act_gather_gem = 4,
		    
		    act_remove_stone01 = 5,
		    act_remove_stone02 = 6,
		    act_remove_stone03 = 7,
		    
		    act_remove_wood01 = 8,
		    act_remove_wood02 = 9,
		    act_remove_wood03 = 10,
		    
		    act_remove_swamp01 = 11,
		    act_remove_swamp02 = 12,
		    act_remove_swamp03 = 13,
		    
		    act_remove_pit01 = 14,
		    act_remove_pit02 = 15,
		    act_remove_pit03 = 16,
		    
		    act_remove_bridge01 = 17,
		    act_remove_bridge02 = 18,
		    act_remove_bridge03 = 19,
		    
		    act_build_worker_house01 = 20,
		    act_build_worker_house02 = 21,
		    act_build_worker_house03 = 22,
		    
		    act_build_wizard_house01 = 23,
		    act_build_wizard_house02 = 24,
		    act_build_wizard_house03 = 25,
		    
		    act_build_fireman_house01 = 26,
		    act_build_fireman_house02 = 27,
		    act_build_fireman_house03 = 28,
		    
		    act_build_mill01 = 29,
		    act_build_mill02 = 30,
		    act_build_mill03 = 31,
		    
		    act_build_sawmill01 = 32,
		    act_build_sawmill02 = 33,
		    act_build_sawmill03 = 34,
		    
		    act_build_quarry01 = 35,
		    act_build_quarry02 = 36,
		    act_build_quarry03 = 37,
		    
		    act_build_mine01 = 38,
		    act_build_mine02 = 39,
		    act_build_mine03 = 40,
		    
		    act_plant_tree = 41,
		    act_restore_beehive = 42,
		    act_enable_portal = 43,
		    act_restore_wharf = 44,
		    act_feed_fire = 45,
		    act_restore_tree = 46,
		    act_plant_waterlily = 47,
		    act_build_megalith = 48,
		    
		    act_build_farm = 49,
		    act_restore_signal_tower = 50,
		    act_burn_signal_fire = 51,
		    
		    act_restore_lotus = 52,
		    act_restore_altar = 53,
			act_plant_big_tree = 54,
			act_restore_well = 55,
			act_water_seedbed = 56,

		    act_extinguish_building = 57,
		    
		    act_kill_monster01 = 58,
		    act_kill_monster02 = 59,
		    act_kill_monster03 = 60,
		    
		    act_open_big_lotus = 61,
		    act_restore_big_tree = 62,
		    
		    act_production_food01 = 63,
		    act_production_food02 = 64,
		    act_production_food03 = 65,
		    
		    act_production_wood01 = 66,
		    act_production_wood02 = 67,
		    act_production_wood03 = 68,
		    
		    act_production_stone01 = 69,
		    act_production_stone02 = 70,
		    act_production_stone03 = 71,
		    
		    act_production_gem01 = 72,
		    act_production_gem02 = 73,
		    act_production_gem03 = 74,
		    
		    act_production_altar = 75,
		    
		    act_production_farm01 = 76,
		    act_production_farm02 = 77,
		    act_production_farm03 = 78,
		    act_production_farm04 = 79,

            act_stun_delay = 80,
            
            act_remove_bridge04 = 81,

            act_restore_fishnet = 82,
            act_set_table = 83,
            act_turn_on_scene = 84,
            act_kill_kraken = 85,
            
            act_restore_statue = 86,
			act_kill_monster04 = 87,
			act_restore_cableway = 88,
			act_speedup_production = 89,
			act_build_humorist_house01 = 90,
			act_build_humorist_house02 = 91,
			act_build_humorist_house03 = 92,
			act_restore_castle = 93,
			act_remove_fern01 = 94,
            act_gather_casket = 95,

            act_gather_stick = 96,
			act_gather_chest = 97,
			act_gather_yellow_stone = 98,
		}
		
		
		/// <summary>
		/// Resources an action consumes, from the config's cost rows.
		/// </summary>
		private Dictionary<Act_Type_Raw, ResourcesAmount> acts_costs;
		/// <summary>
		/// Resources an action grants, from the config's give rows, keyed the same way as
		/// acts_costs.
		/// </summary>
		private Dictionary<Act_Type_Raw, ResourcesAmount> acts_gives;
		/// <summary>
		/// Action durations, filled only from the cost rows' time column; give rows carry no time
		/// here.
		/// </summary>
		private Dictionary<Act_Type_Raw, int> acts_time;

        private const string configPath = "Config/config.tsv";

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, which lets the mobile branch wait for
        /// WWW before the tables are built.
        /// </summary>
        IEnumerator Start()
        {
            ConfigData configData = new ConfigData();
            configData.costs = null;
            configData.gives = null;

            string filepath = System.IO.Path.Combine(Application.streamingAssetsPath, configPath);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!filepath.Contains("://"))
                    filepath = "file://" + filepath;
                WWW www = new WWW(filepath);
                yield return www;
                configData = ConfigParser.GetConfigData(www.text);
            }
            else if (File.Exists(filepath))
            {
                configData = ConfigParser.GetConfigData(File.ReadAllText(filepath));
            }
            // LoadCosts also creates acts_time, so stun cooldown and action times exist only after
            // this call.
            LoadCosts(configData.costs);
            LoadGives(configData.gives);
        }

		/// <summary>
		/// Each row's name is parsed into the enum and written back into a.type, because
		/// InitDictionary reads a.type rather than the name. A name that is not a member makes
		/// Enum.Parse throw, and a duplicate name makes acts_time.Add throw. For example, a row
		/// "act_build_mill01" with time 30 gets type 29 and acts_time[act_build_mill01] = 30.
		/// </summary>
		private void LoadCosts(ODActionResourcesData data)
		{
			acts_costs = new Dictionary<Act_Type_Raw, ResourcesAmount>();
			acts_time = new Dictionary<Act_Type_Raw, int>();
            data.actions_resources.ForEach(delegate(ODActionResources a)
            {
                a.type = (int)Enum.Parse(typeof(Act_Type_Raw), a.name);
                acts_time.Add((Act_Type_Raw)a.type, a.time);
            });
			InitDictionary(acts_costs, data);
		}

		/// <summary>
		/// Same name-to-type step as LoadCosts, but the time column is ignored, so give rows never
		/// affect durations.
		/// </summary>
		private void LoadGives(ODActionResourcesData data)
		{
			acts_gives = new Dictionary<Act_Type_Raw, ResourcesAmount>();
            data.actions_resources.ForEach(delegate(ODActionResources a)
            {
                a.type = (int)Enum.Parse(typeof(Act_Type_Raw), a.name);
            });
			InitDictionary(acts_gives, data);
		}

		/// <summary>
		/// Expects a.type to be set already by the caller. Each row gets its own ResourcesAmount
		/// with the four goods and four kinds of staff copied, and a duplicate type makes Add
		/// throw.
		/// </summary>
		private void InitDictionary(Dictionary<Act_Type_Raw, ResourcesAmount> dict, ODActionResourcesData data)
		{		
			dict.Clear();
			
            foreach (ODActionResources a in data.actions_resources)
			{
				ResourcesAmount c = new ResourcesAmount();
				c.food = a.food;
				c.wood = a.wood;
				c.stone = a.stone;
				c.gem = a.gem;
                c.worker = a.worker;
                c.fireman = a.fireman;
                c.wizard = a.wizard;
                c.humorist = a.humorist;

                dict.Add((Act_Type_Raw)a.type, c);
			}
		}
		
		/// <summary>
		/// Builds the member name piece by piece and parses it. Build and Upgrade share names, so
		/// an upgrade is priced and timed by the next-level type the callers pass in. For a mill
		/// type whose name ends "02" with Act_Obj_Build, the result is "act_build_" + "mill" + "02"
		/// = act_build_mill02. Any name that is not a member gives ACT_NONE, so table lookups on it
		/// miss.
		/// </summary>
		private Act_Type_Raw getRawActType(ObjectType obj, ActionType act)
		{
			string s = "act_";
			
			if (act == ActionType.Act_Obj_Build || act == ActionType.Act_Obj_Upgrade)
			{
				s += "build_";
				
				if (GameConsts.IsHouse(obj))
				{
					s += "worker_house";
				}
				else if (GameConsts.IsFiremanHouse(obj))
				{
					s += "fireman_house";
				}
				else if (GameConsts.IsWizardHouse(obj))
				{
					s += "wizard_house";
				}
				else if (GameConsts.IsHumoristHouse(obj))
				{
					s += "humorist_house";
				}
                else if (GameConsts.IsMill(obj))
				{
					s += "mill";
				}
				else if (GameConsts.IsMine(obj))
				{
					s += "mine";
				}
				else if (GameConsts.IsQuarry(obj))
				{
					s += "quarry";
				}
				else if (GameConsts.IsSawmill(obj))
				{
					s += "sawmill";
				}
				else if (GameConsts.IsFarm(obj))
				{
					s += "farm";
				}
				else if (GameConsts.IsDeadTree(obj))
				{
					// Plain assignment replaces "act_build_" outright, because these one-off
					// objects have their own fixed names.
					s = "act_restore_tree";
				}
				else if (GameConsts.IsGardenTree(obj))
				{
					// The same garden tree maps to planting on build and to watering the seedbed
					// on upgrade, so GetTreeGrowCost lands on act_water_seedbed.
					if (act == ActionType.Act_Obj_Build)
					{
						s = "act_plant_tree";
					}
					else if (act == ActionType.Act_Obj_Upgrade)
					{
						s = "act_water_seedbed";
					}
				}
				else if (GameConsts.IsStoneheadge(obj))
				{
					s = "act_build_megalith";
				}
				else if (GameConsts.IsMagicTree(obj))
				{
					s = "act_restore_big_tree";
				}
				else if (GameConsts.IsWaterColumn(obj))
				{
					s = "act_restore_well";
				}
				else if (GameConsts.IsBeeHives(obj))
				{
					s = "act_restore_beehive";
				}
				else if (GameConsts.IsFishNet(obj))
				{
					s = "act_restore_fishnet";
				}
				else if (GameConsts.IsTower(obj))
				{
					s = "act_restore_signal_tower";
				}
				else if (GameConsts.IsWharf(obj))
				{
					s = "act_restore_wharf";
				}
				else if (GameConsts.IsPortal(obj))
				{
					s = "act_enable_portal";
				}
				else if (GameConsts.IsAltar(obj))
				{
					s = "act_restore_altar";
				}
				else if (GameConsts.IsCableway(obj))
				{
					s = "act_restore_cableway";
				}
				else if (GameConsts.IsStatue(obj))
				{
					s = "act_restore_statue";
				}
				else if (GameConsts.IsCastle(obj))
				{
					s = "act_restore_castle";
				}
				
				// A level suffix goes only on kinds with numbered variants, and this list must
				// mirror every fixed-name branch above. A new fixed-name branch left out here gets
				// "01"-style digits appended, no longer matches a member, and falls to ACT_NONE. A
				// type that matches no branch also gets a suffix, giving something like
				// "act_build_01" and ACT_NONE.
				if (!GameConsts.IsFarm(obj) && !GameConsts.IsDeadTree(obj) && !GameConsts.IsGardenTree(obj) && !GameConsts.IsStoneheadge(obj) && !GameConsts.IsMagicTree(obj) && !GameConsts.IsWaterColumn(obj)
				   && !GameConsts.IsBeeHives(obj) && !GameConsts.IsFishNet(obj) && !GameConsts.IsTower(obj) && !GameConsts.IsWharf(obj) && !GameConsts.IsPortal(obj) && !GameConsts.IsAltar(obj) && !GameConsts.IsStatue(obj) && !GameConsts.IsCableway(obj) && !GameConsts.IsCastle(obj))
				{
					// The last two characters of the ObjectType name are taken as the level; a
					// name ending "03" adds "03".
					string lvl = obj.ToString();
					s += lvl.Substring(lvl.Length - 2, 2);
				}
			}
			else if (act == ActionType.Act_Res_Product)
			{
				// Farm production runs to level 04 in the enum, while the other goods stop at 03.
				s += "production_";
				
				if (GameConsts.IsMill(obj))
				{
					s += "food";
				}
				else if (GameConsts.IsSawmill(obj))
				{
					s += "wood";
				}
				else if (GameConsts.IsQuarry(obj))
				{
					s += "stone";
				}
				else if (GameConsts.IsMine(obj))
				{
					s += "gem";
				}
				else if (GameConsts.IsFarm(obj))
				{
					s += "farm";
				}
				
				// The suffix is appended here whatever branch matched, even when none did.
				string lvl = obj.ToString();
				s += lvl.Substring(lvl.Length - 2, 2);
			}
			else if (act == ActionType.Act_Res_Take)
			{				
				// Gather names carry no level suffix.
				s += "gather_";
				
				if (GameConsts.IsFood(obj))
				{
					s += "food";
				}
				else if (GameConsts.IsWood(obj))
				{
					s += "wood";
				}
				else if (GameConsts.IsStone(obj))
				{
					s += "stone";
				}
				else if (GameConsts.IsGem(obj))
				{
					s += "gem";
				}
                else if (GameConsts.IsCasket(obj))
                {
                    s += "casket";
                }
				else if (GameConsts.IsStick(obj))
				{
					s += "stick";
				}
				else if (GameConsts.IsCollectChest(obj))
				{
					s += "chest";
				}
				else if (GameConsts.IsYellowStone(obj))
				{
					s += "yellow_stone";
				}
			}
			else if (act == ActionType.Act_Obst_Remove)
			{
				// Sleepyhead and troll replace the prefix with fixed monster entries; waterlily
				// appends to "act_" and gets no level.
				if (GameConsts.IsObst_Sleepyhead(obj))
				{
					s = "act_kill_monster02";
				}
				else if (GameConsts.IsObst_Troll(obj))
				{
					s = "act_kill_monster04";
				}
				else if (GameConsts.IsObst_Waterlily(obj))
				{
					s += "plant_waterlily";
				}
				else
				{
					s += "remove_";
						
					if (GameConsts.IsObst_Bridge(obj))
					{
						s += "bridge";
					}
					else if (GameConsts.IsObst_Stone(obj))
					{
						s += "stone";
					}
					else if (GameConsts.IsObst_Wood(obj))
					{
						s += "wood";
					}
					else if (GameConsts.IsObst_Swamp(obj))
					{
						s += "swamp";
					}
					else if (GameConsts.IsObst_Pit(obj))
					{
						s += "pit";
					}
                    else if (GameConsts.IsObst_Fern(obj))
                    {
                        s += "fern";
                    }
					// Bridges have levels 01 to 04; the rest stop at 03.
					string lvl = obj.ToString();
					s += lvl.Substring(lvl.Length - 2, 2);
				}
			}
			else if (act == ActionType.Act_Obj_SpeedUpProduction)
			{
				s += "speedup_production";
			}
			
			Act_Type_Raw ret = Act_Type_Raw.ACT_NONE;
			
			// IsDefined with a string checks for an exact member name, so an unknown name yields
			// ACT_NONE here instead of Enum.Parse throwing.
			if (Enum.IsDefined(typeof(Act_Type_Raw), s))
			{
				ret = (Act_Type_Raw)Enum.Parse(typeof(Act_Type_Raw), s);
			}
			
			return ret;
		}
		
		/// <summary>
		/// Copies the entry into a new ResourcesAmount rather than handing out the table's entry,
		/// and returns an empty one when the object has no build row.
		/// </summary>
		public ResourcesAmount GetBuildingCost(ObjectType type)
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			Act_Type_Raw rawType = getRawActType(type, ActionType.Act_Obj_Build);
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}

			return ret;
		}
		
		/// <summary>
		/// Resource objects are priced under their gather name; every other object is priced under
		/// its remove or kill name.
		/// </summary>
		public ResourcesAmount GetObstRemoveCost(ObjectType type)
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			Act_Type_Raw rawType = Act_Type_Raw.ACT_NONE;
			
			if (GameConsts.IsResource(type))
			{
				rawType = getRawActType(type, ActionType.Act_Res_Take);
			}
			else
			{
				rawType = getRawActType(type, ActionType.Act_Obst_Remove);
			}
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}

			return ret;
		}
		
		/// <summary>
		/// Indexes acts_time directly, so a type without a production row throws
		/// KeyNotFoundException instead of returning 0 as GetActionTime does.
		/// </summary>
		public int GetProductionTime(ObjectType type)
		{
			Act_Type_Raw rawType = getRawActType(type, ActionType.Act_Res_Product);
		
			return acts_time[rawType];
		}
		
		/// <summary>
		/// For houses and production buildings, an upgrade is timed by the type GetUpgradeType
		/// returns, which makes it match that type's build entry. Other objects keep their own
		/// type, so a garden tree upgrade reads the act_water_seedbed time.
		/// </summary>
		public int GetActionTime(ObjectType type, ActionType action)
		{
			if (action == ActionType.Act_Obj_Upgrade)
			{
				if (GameConsts.IsProductionBuilding(type) || GameConsts.IsHouse(type) || GameConsts.IsFiremanHouse(type) || GameConsts.IsWizardHouse(type) || GameConsts.IsHumoristHouse(type))
				{
					type = GameConsts.GetUpgradeType(type);
				}
			}
		
			Act_Type_Raw rawType = getRawActType(type, action);
			
			if (acts_time.ContainsKey(rawType))
			{
				return acts_time[rawType];
			}
			
			// A missing key gives zero time, not an exception.
			return 0;
		}
		
		
		/// <summary>
		/// Starts from a copy of the act_production_altar give row and keeps only the chosen good.
		/// For Res_Wood, food, gem and stone are set to 0. A type not listed in the switch gets all
		/// four goods, and staff fields are never cleared. Indexing throws if the config has no
		/// altar give row.
		/// </summary>
		public ResourcesAmount GetAltarReward(ObjectType type)
		{
			ResourcesAmount ret = new ResourcesAmount(acts_gives[Act_Type_Raw.act_production_altar]);
			
			switch (type)
			{
				case ObjectType.Res_Food:
					ret.gem = 0;
					ret.wood = 0;
					ret.stone = 0;
					break;
				case ObjectType.Res_Gem:
					ret.food = 0;
					ret.wood = 0;
					ret.stone = 0;
					break;
				case ObjectType.Res_Wood:
					ret.food = 0;
					ret.gem = 0;
					ret.stone = 0;
					break;
				case ObjectType.Res_Stone:
					ret.food = 0;
					ret.gem = 0;
					ret.wood = 0;
					break;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Build and Demolish return the same value. Houses of each kind give staff equal to their
		/// level, read from the digits in the type name rather than from the table.
		/// </summary>
		public ResourcesAmount GetReward(ObjectType type, ActionType action)
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Demolish)
			{
                if (GameConsts.IsHouse(type))
                {
                    ret.worker = 1;

                    // Checks any "2" anywhere in the name before any "3", and defaults to 1; a
                    // name containing "3" but no "2" gives 3.
                    if (type.ToString().Contains("2"))
                    {
                        ret.worker = 2;
                    }
                    else if (type.ToString().Contains("3"))
                    {
                        ret.worker = 3;
                    }
                }
                else if (GameConsts.IsFiremanHouse(type))
                {
                    ret.fireman = 1;

                    if (type.ToString().Contains("2"))
                    {
                        ret.fireman = 2;
                    }
                    else if (type.ToString().Contains("3"))
                    {
                        ret.fireman = 3;
                    }
                }
                else if (GameConsts.IsWizardHouse(type))
                {
                    ret.wizard = 1;

                    if (type.ToString().Contains("2"))
                    {
                        ret.wizard = 2;
                    }
                    else if (type.ToString().Contains("3"))
                    {
                        ret.wizard = 3;
                    }
                }
                else if (GameConsts.IsHumoristHouse(type))
                {
                    ret.humorist = 1;

                    if (type.ToString().Contains("2"))
                    {
                        ret.humorist = 2;
                    }
                    else if (type.ToString().Contains("3"))
                    {
                        ret.humorist = 3;
                    }
                }
                else
                {
                    // Other buildings reuse their build name, so their build give row is also what
                    // demolishing returns.
                    Act_Type_Raw rawType = getRawActType(type, ActionType.Act_Obj_Build);

                    if (acts_gives.ContainsKey(rawType))
                    {
                        ret.AddResources(acts_gives[rawType]);
                    }
                }
			}
			else if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
			{
				// Removing a resource counts as gathering it, matching how GetObstRemoveCost
				// prices it.
				if (action == ActionType.Act_Obst_Remove && GameConsts.IsResource(type))
				{
					action = ActionType.Act_Res_Take;
				}
				
				Act_Type_Raw rawType = getRawActType(type, action);
				
				if (acts_gives.ContainsKey(rawType))
				{
					ret.AddResources(acts_gives[rawType]);
				}
			}
			else if (action == ActionType.Act_Res_Product || action == ActionType.Act_Obj_Work)
			{
				// Work on a building pays out the same as its production row.
				if (action == ActionType.Act_Obj_Work)
				{
					action = ActionType.Act_Res_Product;
				}
			
				Act_Type_Raw rawType = getRawActType(type, action);
				
				if (acts_gives.ContainsKey(rawType))
				{
					ret.AddResources(acts_gives[rawType]);
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// The type is first moved to its upgrade target, and Upgrade resolves to the same name as
		/// Build for buildings, so the cost equals the build cost of the upgraded type.
		/// </summary>
		public ResourcesAmount GetUpgradeCost(ObjectType type, int curLevel)
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			type = GameConsts.GetUpgradeType(type);
			
			Act_Type_Raw rawType = getRawActType(type, ActionType.Act_Obj_Upgrade);
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}

			return ret;
		}
		
		/// <summary>
		/// Garden tree plus Upgrade resolves to act_water_seedbed.
		/// </summary>
		public ResourcesAmount GetTreeGrowCost()
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			Act_Type_Raw rawType = getRawActType(ObjectType.Obj_GardenTree, ActionType.Act_Obj_Upgrade);
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}

			return ret;
		}
		
		public ResourcesAmount GetTreeRestoreCost()
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			// Dead tree plus Build resolves to act_restore_tree.
			Act_Type_Raw rawType = getRawActType(ObjectType.Obj_DeadTree, ActionType.Act_Obj_Build);
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}

			return ret;
		}

        /// <summary>
        /// Checks acts_costs but reads acts_time. This works because LoadCosts fills both from the
        /// same rows, so a key in one is in the other. The int time is widened to float.
        /// </summary>
        public float GetStunCooldownTime()
        {
            if (acts_costs.ContainsKey(Act_Type_Raw.act_stun_delay))
            {
                return acts_time[Act_Type_Raw.act_stun_delay];
            }
            return 0;
        }

        /// <summary>
        /// Fixed-key lookup with no object type involved; the result is empty if the config has no
        /// act_kill_monster01 cost row.
        /// </summary>
        public ResourcesAmount GetGremlinKillCost()
        {
            ResourcesAmount ret = new ResourcesAmount();

            Act_Type_Raw rawType = Act_Type_Raw.act_kill_monster01;


            if (acts_costs.ContainsKey(rawType))
            {
                ret.AddResources(acts_costs[rawType]);
            }
            return ret;
        }
        
        /// <summary>
        /// Same fixed-key pattern, for the signal fire burn cost.
        /// </summary>
        public ResourcesAmount GetSignalTowerBurnCost()
        {
            ResourcesAmount ret = new ResourcesAmount();

            Act_Type_Raw rawType = Act_Type_Raw.act_burn_signal_fire;


            if (acts_costs.ContainsKey(rawType))
            {
                ret.AddResources(acts_costs[rawType]);
            }
            return ret;
        }

        public ResourcesAmount GetWaterlilyPlantCost()
        {
            ResourcesAmount ret = new ResourcesAmount();

            Act_Type_Raw rawType = Act_Type_Raw.act_plant_waterlily;


            if (acts_costs.ContainsKey(rawType))
            {
                ret.AddResources(acts_costs[rawType]);
            }
            return ret;
        }

        /// <summary>
        /// Fixed-key lookup for the kraken, which getRawActType never produces from an object.
        /// </summary>
        public ResourcesAmount GetRemoveKrakenCost()
        {
            ResourcesAmount ret = new ResourcesAmount();

            Act_Type_Raw rawType = Act_Type_Raw.act_kill_kraken;


            if (acts_costs.ContainsKey(rawType))
            {
                ret.AddResources(acts_costs[rawType]);
            }
            return ret;
        }

        
        /// <summary>
        /// Speeding up production has one shared cost, the same key getRawActType builds for
        /// Act_Obj_SpeedUpProduction.
        /// </summary>
        public ResourcesAmount GetSpeedUpProductionCost()
		{
			ResourcesAmount ret = new ResourcesAmount();
			
			Act_Type_Raw rawType = Act_Type_Raw.act_speedup_production;
			
			if (acts_costs.ContainsKey(rawType))
			{
				ret.AddResources(acts_costs[rawType]);
			}
			
			return ret;
		}
	}
}
