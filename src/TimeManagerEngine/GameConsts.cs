/*
 * Holds the game's fixed lookup data and type tests: durations for timed actions, predicates that
 * sort ObjectType values into buildings, obstacles, resources, collectibles and enemies, the next
 * level of an upgradable building, and the text keys for object info, task goals and achievements.
 * Every member is static and keeps no state, so calls can come in any order. Several predicates
 * build on smaller ones: IsObstacle and IsProductionBuilding combine single-type tests, and
 * GetUpgradeType uses the building tests to decide whether to parse a name at all. Some tests
 * compare enum integer ranges or enum names as strings, so they depend on how ObjectType is
 * declared.
 */
using System;


namespace TimeManagerEngine
{
    /// <summary>
    /// Static container with no mutable fields; every method depends only on its argument and
    /// returns the same result for the same input.
    /// </summary>
    public static class GameConsts
    {
        // Task.Empty is an unused task slot (TaskType.NONE); PlayMode.Classic is the normal, timed mode.
        public static class Task { public const int Empty = 0; }
        public static class PlayMode { public const int Classic = 0; }

        /// <summary>
        /// Looks up the duration of a timed action from a fixed switch. Build, upgrade and demolish
        /// take 5.0, work and obstacle removal take 3.0, taking a resource takes 0.1 and speeding
        /// up production takes 20.0.
        /// </summary>
        public static float GetActionTime( ActionType act )
        {
            switch ( act )
            {
                case ActionType.Act_Obj_Build:
                    return 5.0f;
                case ActionType.Act_Obj_Upgrade:
                    return 5.0f;
                case ActionType.Act_Obj_Work:
                    return 3.0f;
                case ActionType.Act_Obj_Demolish:
                    return 5.0f;
                case ActionType.Act_Res_Take:
                    return 0.1f;
                case ActionType.Act_Obst_Remove:
                    return 3.0f;
                case ActionType.Act_Obj_SpeedUpProduction:
                    return 20.0f;
            }

            // Fallback for every action without a case, including undefined numeric values; a
            // caller can't tell an unlisted action from one given a zero duration.
            return 0.0f;
        }
        //методы проверки
        public static bool IsBuildingPlace( ObjectType objType )
        {
            // True only for the empty building slot, which ObjectTypeToInfoName also maps to an
            // empty key.
            return objType == ObjectType.Obj_BuildingPlace;
        }

        public static bool IsHouse( ObjectType objType )
        {
            // Range test on the underlying integers: any value from Obj_House01 to Obj_House03
            // inclusive matches. It therefore relies on the three house levels being declared next
            // to each other, and it would also match any member declared between them.
            return ( ( (int)ObjectType.Obj_House01 <= (int)objType ) && ( (int)ObjectType.Obj_House03 >= (int)objType ) );
        }

        public static bool IsFiremanHouse( ObjectType objType )
        {
            // Fireman, wizard and humorist houses are matched member by member instead of by
            // range, so their order in the enum doesn't matter; none of them counts as IsHouse.
            return ( ( ObjectType.Obj_FiremanHouse01 == objType ) || ( ObjectType.Obj_FiremanHouse02 == objType ) || ( ObjectType.Obj_FiremanHouse03 == objType ) );
        }

        public static bool IsWizardHouse( ObjectType objType )
        {
            return ( ( ObjectType.Obj_WizardHouse01 == objType ) || ( ObjectType.Obj_WizardHouse02 == objType ) || ( ObjectType.Obj_WizardHouse03 == objType ) );
        }

        public static bool IsHumoristHouse( ObjectType objType )
        {
            return ( ( ObjectType.Obj_HumoristHouse01 == objType ) || ( ObjectType.Obj_HumoristHouse02 == objType ) || ( ObjectType.Obj_HumoristHouse03 == objType ) );
        }

        public static bool IsMill( ObjectType objType )
        {
            // Same inclusive integer range pattern as IsHouse, here from Obj_Mill01 to Obj_Mill03;
            // IsSawmill, IsQuarry and IsMine below repeat it and need the same contiguous
            // declaration.
            return ( ( (int)ObjectType.Obj_Mill01 <= (int)objType ) && ( (int)ObjectType.Obj_Mill03 >= (int)objType ) );
        }

        public static bool IsSawmill( ObjectType objType )
        {
            return ( ( (int)ObjectType.Obj_Sawmill01 <= (int)objType ) && ( (int)ObjectType.Obj_Sawmill03 >= (int)objType ) );
        }

        public static bool IsQuarry( ObjectType objType )
        {
            return ( ( (int)ObjectType.Obj_Quarry01 <= (int)objType ) && ( (int)ObjectType.Obj_Quarry03 >= (int)objType ) );

        }

        public static bool IsMine( ObjectType objType )
        {
            return ( ( (int)ObjectType.Obj_Mine01 <= (int)objType ) && ( (int)ObjectType.Obj_Mine03 >= (int)objType ) );
        }

        public static bool IsFarm( ObjectType objType )
        {
            // Farms have four levels, one more than the other building types, and are matched by
            // explicit equality.
            return ( ObjectType.Obj_Farm01 == objType ) || ( ObjectType.Obj_Farm02 == objType ) || ( ObjectType.Obj_Farm03 == objType ) || ( ObjectType.Obj_Farm04 == objType );
        }

        public static bool IsObstacle( ObjectType objType )
        {
            // Union of nine obstacle tests. Obst_Bees has its own test, IsObst_Bees, but is not
            // part of this union, so IsObstacle returns false for it.
            return ( IsObst_Bridge( objType ) || IsObst_Pit( objType ) || IsObst_Stone( objType ) || IsObst_Swamp( objType ) || IsObst_Wood( objType ) || IsObst_Sleepyhead( objType )
                || IsObst_Troll( objType ) || IsObst_Waterlily( objType ) || IsObst_Fern( objType ));
        }

        public static bool IsResource( ObjectType objType )
        {
            // Classifies by enum name instead of value: any member whose name begins with Res_ or
            // contains collect_ counts, so a new member that follows either naming becomes a
            // resource with no change here. A number that is not a defined member formats as
            // digits and gives false.
            return objType.ToString().StartsWith( "Res_" ) || objType.ToString().Contains("collect_");
        }

        public static bool IsFood( ObjectType objType )
        {
            // IsFood, IsWood, IsStone and IsGem each match exactly one Res_ member, while
            // IsResource accepts all of them plus the collectibles.
            return ( ObjectType.Res_Food == objType );
        }

        public static bool IsWood( ObjectType objType )
        {
            return ( ObjectType.Res_Wood == objType );
        }

        public static bool IsStone( ObjectType objType )
        {
            return ( ObjectType.Res_Stone == objType );
        }

        public static bool IsGem( ObjectType objType )
        {
            return ( ObjectType.Res_Gem == objType );
        }

        public static bool IsCasket( ObjectType objType )
        {
            // The collect_ tests each match one collectible member; the same members also make
            // IsResource return true through its collect_ substring check.
            return objType == ObjectType.collect_casket;
        }

        public static bool IsStick( ObjectType objType )
        {
            return objType == ObjectType.collect_stick;
        }

        public static bool IsCollectChest( ObjectType objType )
        {
            // Matches the collectible chest, a different member from kObject_Enemy_Chest, which
            // IsChest tests.
            return objType == ObjectType.collect_chest;
        }

        public static bool IsYellowStone( ObjectType objType )
        {
            return objType == ObjectType.collect_yellow_stone;
        }

        public static bool IsObst_Bridge( ObjectType objType )
        {
            // Bridges come in four variants, each matched explicitly.
            return ( ( ObjectType.Obst_Bridge01 == objType ) || ( ObjectType.Obst_Bridge02 == objType ) || ( ObjectType.Obst_Bridge03 == objType ) || ( ObjectType.Obst_Bridge04 == objType ) );
        }

        public static bool IsObst_Fern( ObjectType objType )
        {
            // Only the first fern variant is recognised, and IsObstacle relies on this test for
            // ferns.
            return ObjectType.Obst_Fern01 == objType;
        }

        public static bool IsObst_Waterlily( ObjectType objType )
        {
            return ObjectType.Obst_Waterlily == objType;
        }

        public static bool IsObst_Stone( ObjectType objType )
        {
            return ( ObjectType.Obst_Stone01 == objType ) || ( ObjectType.Obst_Stone02 == objType ) || ( ObjectType.Obst_Stone03 == objType );
        }

        public static bool IsObst_Wood( ObjectType objType )
        {
            return ( ( ObjectType.Obst_Wood01 == objType ) || ( ObjectType.Obst_Wood02 == objType ) || ( ObjectType.Obst_Wood03 == objType ) );
        }

        public static bool IsObst_Swamp( ObjectType objType )
        {
            return ( ( ObjectType.Obst_Swamp01 == objType ) || ( ObjectType.Obst_Swamp02 == objType ) || ( ObjectType.Obst_Swamp03 == objType ) );
        }

        public static bool IsObst_Pit( ObjectType objType )
        {
            return ( ( ObjectType.Obst_Pit01 == objType ) || ( ObjectType.Obst_Pit02 == objType ) || ( ObjectType.Obst_Pit03 == objType ) );
        }

        public static bool IsDeadTree( ObjectType objType )
        {
            // The Obj_ tests from here on each match exactly one member; none of them is part of
            // IsProductionBuilding or IsObstacle.
            return ObjectType.Obj_DeadTree == objType;
        }

        public static bool IsGardenTree( ObjectType objType )
        {
            return ObjectType.Obj_GardenTree == objType;
        }

        public static bool IsStoneheadge( ObjectType objType )
        {
            return ObjectType.Obj_Stoneheadge == objType;
        }

        public static bool IsMagicTree( ObjectType objType )
        {
            return ObjectType.Obj_MagicTree == objType;
        }

        public static bool IsObst_Bees( ObjectType objType )
        {
            return ObjectType.Obst_Bees == objType;
        }

        public static bool IsBeeHives( ObjectType objType )
        {
            return ObjectType.Obj_Behives == objType;
        }

        public static bool IsFishNet( ObjectType objType )
        {
            return ObjectType.Obj_FishNet == objType;
        }

        public static bool IsTower( ObjectType objType )
        {
            // Tower and castle are goal objects with info keys goal_object08 and goal_object10;
            // neither passes the building filter in GetUpgradeType, so both get Obj_None there.
            return ObjectType.Obj_Tower == objType;
        }

        public static bool IsCastle( ObjectType objType )
        {
            return ObjectType.Obj_Castle == objType;
        }

        public static bool IsStatue( ObjectType objType )
        {
            return ObjectType.Obj_Statue == objType;
        }

        public static bool IsWharf( ObjectType objType )
        {
            return ObjectType.Obj_Wharf == objType;
        }

        public static bool IsWaterlily( ObjectType objType )
        {
            // Same comparison as IsObst_Waterlily: both compare against the obstacle member
            // Obst_Waterlily, not an Obj_ member.
            return ObjectType.Obst_Waterlily == objType;
        }

        public static bool IsPortal( ObjectType objType )
        {
            return ObjectType.Obj_Portal == objType;
        }

        public static bool IsCableway( ObjectType objType )
        {
            return ObjectType.Obj_Cableway == objType;
        }

        public static bool IsAltar( ObjectType objType )
        {
            return ObjectType.Obj_Altar == objType;
        }

        public static bool IsWaterColumn( ObjectType objType )
        {
            // Matches an Obj_ member that ObjectTypeToInfoName maps to goal_object04.
            return ObjectType.Obj_WaterColumn == objType;
        }

        public static bool IsProductionBuilding( ObjectType objType )
        {
            // Counts mills, mines, quarries and sawmills through their range tests. Farms and the
            // special houses are not production buildings here, though GetUpgradeType accepts them
            // through their own tests.
            return ( IsMill( objType ) || IsMine( objType ) || IsQuarry( objType ) || IsSawmill( objType ) );
        }

        public static bool IsHall( ObjectType objType )
        {
            return objType == ObjectType.Obj_Hall;
        }

        public static bool IsGremlin( ObjectType objType )
        {
            // Gremlin and enemy chest use kObject_Enemy_ members, a naming family apart from Obj_
            // and Obst_; neither IsObstacle nor IsResource accepts them.
            return objType == ObjectType.kObject_Enemy_Gremlin;
        }

        public static bool IsChest( ObjectType objType )
        {
            return objType == ObjectType.kObject_Enemy_Chest;
        }

        public static bool IsObst_Sleepyhead( ObjectType objType )
        {
            // Matches the member as it is spelled, Obst_Slepyhead, and feeds IsObstacle.
            return objType == ObjectType.Obst_Slepyhead;
        }

        public static bool IsObst_Troll( ObjectType objType )
        {
            return objType == ObjectType.Obst_Troll;
        }

        /// <summary>
        /// Finds the next level of an upgradable building by rewriting the enum name: the last two
        /// characters are read as a level number, incremented, and written back with two digits.
        /// For example, Obj_Mill02 splits into Obj_Mill and 02, the 2 becomes 3, and Obj_Mill03 is
        /// returned because that name is defined. Obj_None means either no further level or a type
        /// that isn't upgradable.
        /// </summary>
        public static ObjectType GetUpgradeType( ObjectType type )
        {
            // Every farm level, Obj_Farm01 included, maps to Obj_Farm01, so farms never reach the
            // name arithmetic below.
            if ( GameConsts.IsFarm( type ) )//farm
            {
                return ObjectType.Obj_Farm01;
            }

            // Only houses, special houses and production buildings go on; obstacles, resources,
            // goal objects and enemies get Obj_None here, before any string parsing.
            if ( !( ( IsHouse( type ) ) || ( IsFiremanHouse( type ) ) || ( IsWizardHouse( type ) ) || ( IsProductionBuilding( type ) ) || ( IsHumoristHouse( type ) ) ) )
            {
                return ObjectType.Obj_None;
            }

            string objStr = type.ToString();
            // Takes exactly the final two characters, so the level suffix must be two digits; a
            // name such as Obj_House10 would split into Obj_House and 10.
            string numStr = objStr.Substring( objStr.Length - 2, 2 );
            string baseStr = objStr.Substring( 0, objStr.Length - 2 );
            
            int num = 0;
            // A non-numeric suffix means the type has no level number, and Obj_None is returned
            // instead of an exception.
            if ( !int.TryParse(  numStr, out num ) )
            {
                return ObjectType.Obj_None;
            }

            ObjectType res = ObjectType.Obj_None;
            num++;
            // D2 keeps the zero padding, so level 3 becomes 03 and the rebuilt name can match
            // members such as Obj_House03; without it the name would be Obj_House3.
            string tmpStr = baseStr + num.ToString( "D2" );
            // IsDefined guards Enum.Parse, which throws on an unknown name. At the top level, for
            // example Obj_House03, the result is Obj_None unless an Obj_House04 member exists.
            if ( Enum.IsDefined( typeof( ObjectType ), tmpStr ) )
            {
                res = (ObjectType)Enum.Parse( typeof( ObjectType ), tmpStr );
            }

            return res;
        }

        public static int UpdateObjType( int oldObjType )
        {
            // Identity mapping: every number, undefined ones included, is returned unchanged.
            int res = oldObjType;
            return res;
        }

        //!!!!!!строки справочника
        public static string ObjectTypeToInfoName( ObjectType objType )
        {
            // Maps an object type to a text key, not to display text. Obj_BuildingPlace and every
            // type without a case, such as the enemy types and Obst_Fern01, give string.Empty, so
            // an empty result means there is no info entry.
            switch ( objType )
            {
                case ObjectType.Obj_BuildingPlace: return string.Empty;
                case ObjectType.Obj_Hall: return "game_hnt_market";

                case ObjectType.Obj_House01: return "game_hnt_build01_upgrade01";
                case ObjectType.Obj_House02: return "game_hnt_build01_upgrade02";
                case ObjectType.Obj_House03: return "game_hnt_build01_upgrade03";

                case ObjectType.Obj_WizardHouse01: return "game_hnt_build02_upgrade01";
                case ObjectType.Obj_WizardHouse02: return "game_hnt_build02_upgrade02";
                case ObjectType.Obj_WizardHouse03: return "game_hnt_build02_upgrade03";

                case ObjectType.Obj_FiremanHouse01: return "game_hnt_build03_upgrade01";
                case ObjectType.Obj_FiremanHouse02: return "game_hnt_build03_upgrade02";
                case ObjectType.Obj_FiremanHouse03: return "game_hnt_build03_upgrade03";

                case ObjectType.Obj_HumoristHouse01: return "game_gnt_build09_upgrade01";
                case ObjectType.Obj_HumoristHouse02: return "game_gnt_build09_upgrade02";
                case ObjectType.Obj_HumoristHouse03: return "game_gnt_build09_upgrade03";

                case ObjectType.Obj_Mill01: return "game_hnt_build04_upgrade01";
                case ObjectType.Obj_Mill02: return "game_hnt_build04_upgrade02";
                case ObjectType.Obj_Mill03: return "game_hnt_build04_upgrade03";

                case ObjectType.Obj_Sawmill01: return "game_hnt_build05_upgrade01";
                case ObjectType.Obj_Sawmill02: return "game_hnt_build05_upgrade02";
                case ObjectType.Obj_Sawmill03: return "game_hnt_build05_upgrade03";

                case ObjectType.Obj_Quarry01: return "game_hnt_build06_upgrade01";
                case ObjectType.Obj_Quarry02: return "game_hnt_build06_upgrade02";
                case ObjectType.Obj_Quarry03: return "game_hnt_build06_upgrade03";

                case ObjectType.Obj_Mine01: return "game_hnt_build07_upgrade01";
                case ObjectType.Obj_Mine02: return "game_hnt_build07_upgrade02";
                case ObjectType.Obj_Mine03: return "game_hnt_build07_upgrade03";

                // Farm keys break the upgrade pattern: Obj_Farm01 uses a build-area key, and
                // levels 2 to 4 use version01 to version03, so the number in a farm key is one
                // less than the number in its type name.
                case ObjectType.Obj_Farm01: return "game_hnt_build_area08";
                case ObjectType.Obj_Farm02: return "game_hnt_build08_version01";
                case ObjectType.Obj_Farm03: return "game_hnt_build08_version02";
                case ObjectType.Obj_Farm04: return "game_hnt_build08_version03";

                case ObjectType.Obj_DeadTree: return "game_hnt_goal_object01";
                case ObjectType.Obj_GardenTree: return "game_hnt_goal_object02";
                case ObjectType.Obj_Stoneheadge: return "game_hnt_goal_object03";
                case ObjectType.Obj_WaterColumn: return "game_hnt_goal_object04";
                case ObjectType.Obj_MagicTree: return "game_hnt_goal_object05";
                case ObjectType.Obj_Behives: return "game_hnt_goal_object06";
                case ObjectType.Obj_FishNet: return "game_hnt_goal_object07";
                case ObjectType.Obj_Tower: return "game_hnt_goal_object08";
                case ObjectType.Obj_Wharf: return "game_hnt_goal_object11";
                case ObjectType.Obj_Portal: return "game_hnt_portal";
                case ObjectType.Obj_Altar: return "game_hnt_altar";

                case ObjectType.Obst_Waterlily: return "game_hnt_obstacle07";
                case ObjectType.Obst_Bees: return "game_hnt_obstacle05";

                case ObjectType.Obst_Stone01: return "game_hnt_resourceobstacle01_upgrade01";
                case ObjectType.Obst_Stone02: return "game_hnt_resourceobstacle01_upgrade02";
                case ObjectType.Obst_Stone03: return "game_hnt_resourceobstacle01_upgrade03";

                case ObjectType.Obst_Wood01: return "game_hnt_resourceobstacle02_upgrade01";
                case ObjectType.Obst_Wood02: return "game_hnt_resourceobstacle02_upgrade02";
                case ObjectType.Obst_Wood03: return "game_hnt_resourceobstacle02_upgrade03";

                case ObjectType.Obst_Swamp01: return "game_hnt_obstacle01_upgrade01";
                case ObjectType.Obst_Swamp02: return "game_hnt_obstacle01_upgrade02";
                case ObjectType.Obst_Swamp03: return "game_hnt_obstacle01_upgrade03";

                case ObjectType.Obst_Pit01: return "game_hnt_obstacle02_upgrade01";
                case ObjectType.Obst_Pit02: return "game_hnt_obstacle02_upgrade02";
                case ObjectType.Obst_Pit03: return "game_hnt_obstacle02_upgrade03";

                // Bridge keys use plain obstacle01 to obstacle04 with no suffix, which keeps them
                // apart from the obstacle01_upgrade keys used by swamps.
                case ObjectType.Obst_Bridge01: return "game_hnt_obstacle01";
                case ObjectType.Obst_Bridge02: return "game_hnt_obstacle02";
                case ObjectType.Obst_Bridge03: return "game_hnt_obstacle03";
                case ObjectType.Obst_Bridge04: return "game_hnt_obstacle04";

                case ObjectType.Res_Food: return "game_hnt_resources01";
                case ObjectType.Res_Wood: return "game_hnt_resources02";
                case ObjectType.Res_Stone: return "game_hnt_resources03";
                case ObjectType.Res_Gem: return "game_hnt_resources04";

                case ObjectType.Obj_Statue: return "game_hnt_goal_object12";
                case ObjectType.Obj_Cableway: return "game_hnt_monorail";
                case ObjectType.Obst_Troll: return "game_hnt_obstacle08";
                case ObjectType.Obst_Slepyhead: return "game_hnt_obstacle09";

                case ObjectType.Obj_Castle: return "game_hnt_goal_object10";
                // Collectibles use the game_hht_ treasure keys 01 to 04, in the order casket,
                // stick, chest, yellow stone.
                case ObjectType.collect_casket: return "game_hht_treasure01";
                case ObjectType.collect_stick: return "game_hht_treasure02";
                case ObjectType.collect_chest: return "game_hht_treasure03";
                case ObjectType.collect_yellow_stone: return "game_hht_treasure04";
            }

            return string.Empty;
        }

        public static string TaskToString( int task )
        {
            // Casts the stored integer to TaskType without validation; a number that is not a
            // defined member matches no case in the overload below and gives string.Empty.
            return TaskToString( (TaskType)task );
        }

        //!!!!!!строки справочника
        public static string TaskToString( TaskType task )
        {
            // Returns a goal text key for a task. The numbering doesn't follow declaration order
            // (remove_troll is goal59, restore_castle goal58, build_statue goal60), and no case
            // returns goal50, so keys can't be computed from the enum value. A task without a case
            // gives string.Empty.
            switch ( task )
            {
                case TaskType.gather_food: return "goal_txt_goal01";
                case TaskType.gather_wood: return "goal_txt_goal02";
                case TaskType.gather_stone: return "goal_txt_goal03";
                case TaskType.gather_gem: return "goal_txt_goal04";
                case TaskType.build_worker_house01: return "goal_txt_goal05";
                case TaskType.build_worker_house02: return "goal_txt_goal06";
                case TaskType.build_worker_house03: return "goal_txt_goal07";
                case TaskType.build_wizard_house01: return "goal_txt_goal08";
                case TaskType.build_wizard_house02: return "goal_txt_goal09";
                case TaskType.build_wizard_house03: return "goal_txt_goal10";
                case TaskType.build_fireman_house01: return "goal_txt_goal11";
                case TaskType.build_fireman_house02: return "goal_txt_goal12";
                case TaskType.build_fireman_house03: return "goal_txt_goal13";
                case TaskType.build_mill01: return "goal_txt_goal14";
                case TaskType.build_mill02: return "goal_txt_goal15";
                case TaskType.build_mill03: return "goal_txt_goal16";
                case TaskType.build_sawmill01: return "goal_txt_goal17";
                case TaskType.build_sawmill02: return "goal_txt_goal18";
                case TaskType.build_sawmill03: return "goal_txt_goal19";
                case TaskType.build_quarry01: return "goal_txt_goal20";
                case TaskType.build_quarry02: return "goal_txt_goal21";
                case TaskType.build_quarry03: return "goal_txt_goal22";
                case TaskType.build_mine01: return "goal_txt_goal23";
                case TaskType.build_mine02: return "goal_txt_goal24";
                case TaskType.build_mine03: return "goal_txt_goal25";
                case TaskType.remove_stone: return "goal_txt_goal26";
                case TaskType.remove_wood: return "goal_txt_goal27";
                case TaskType.remove_swamp: return "goal_txt_goal28";
                case TaskType.remove_pit: return "goal_txt_goal29";
                case TaskType.build_bridge: return "goal_txt_goal30";
                case TaskType.move_big_stone: return "goal_txt_goal31";
                case TaskType.take_seed: return "goal_txt_goal32";
                case TaskType.restore_beehive: return "goal_txt_goal33";
                case TaskType.enable_portal: return "goal_txt_goal34";
                case TaskType.restore_wharf: return "goal_txt_goal35";
                case TaskType.feed_fire: return "goal_txt_goal36";
                case TaskType.plant_tree: return "goal_txt_goal37";
                case TaskType.plant_tree01: return "goal_txt_goal38";
                case TaskType.plant_tree02: return "goal_txt_goal39";
                case TaskType.plant_tree03: return "goal_txt_goal40";
                case TaskType.plant_tree04: return "goal_txt_goal41";
                case TaskType.plant_tree05: return "goal_txt_goal42";
                case TaskType.plant_tree06: return "goal_txt_goal43";
                case TaskType.plant_tree07: return "goal_txt_goal44";
                case TaskType.restore_tree: return "goal_txt_goal45";
                case TaskType.plant_waterlily: return "goal_txt_goal46";
                case TaskType.build_megalith: return "goal_txt_goal47";
                case TaskType.restore_farm: return "goal_txt_goal48";
                case TaskType.burn_signal_fire: return "goal_txt_goal49";
                case TaskType.restore_net: return "goal_txt_goal51";
                case TaskType.restore_lotus: return "goal_txt_goal52";
                case TaskType.restore_altar: return "goal_txt_goal53";
                case TaskType.plant_big_tree: return "goal_txt_goal54";
                case TaskType.restore_well: return "goal_txt_goal55";
                case TaskType.set_table: return "goal_txt_goal56";
                case TaskType.turn_on_scene: return "goal_txt_goal57";
                case TaskType.build_statue: return "goal_txt_goal60";
                case TaskType.build_cableway: return "goal_txt_goal61";
                case TaskType.remove_troll: return "goal_txt_goal59";
                case TaskType.restore_castle: return "goal_txt_goal58";
                case TaskType.build_humorist_house01: return "goal_txt_goal62";
                case TaskType.build_humorist_house02: return "goal_txt_goal63";
                case TaskType.build_humorist_house03: return "goal_txt_goal64";

                // These collect_ cases are TaskType values that share names with the collect_
                // ObjectType members, and they map to goal keys 65 to 68.
                case TaskType.collect_casket: return "goal_txt_goal65";
                case TaskType.collect_stick: return "goal_txt_goal66";
                case TaskType.collect_chest: return "goal_txt_goal67";
                case TaskType.collect_yellow_stone: return "goal_txt_goal68";
            }

            return string.Empty;
        }

        public static void GetTrophieStrings( int type, out string title, out string body )
        {
            // Casts the stored integer to AchievementType; an undefined number leaves both outputs
            // empty.
            GetTrophieStrings( (AchievementType)type, out title, out body );
        }

        public static void GetTrophieStrings( AchievementType type, out string title, out string body )
        {
            // Both outputs are cleared first because C# requires out parameters to be assigned on
            // every path. A type without a case therefore leaves title and body as string.Empty.
            title = string.Empty;
            body = string.Empty;

            switch( type )
            {
                // Each case sets a pair of keys that differ only in the _name or _description
                // suffix. The middle part groups achievements into goal, mission, bonus, stars and
                // finishgame families, and does not follow enum order.
                case AchievementType.Sinker:
                    title = "achievements_txt_goal01_name";
                    body = "achievements_txt_goal01_description";
                    break;

                case AchievementType.Gardener:
                    title = "achievements_txt_goal02_name";
                    body = "achievements_txt_goal02_description";
                    break;

                case AchievementType.Builder:
                    title = "achievements_txt_goal03_name";
                    body = "achievements_txt_goal03_description";
                    break;

                case AchievementType.NatureUnity:
                    title = "achievements_txt_goal04_name";
                    body = "achievements_txt_goal04_description";
                    break;

                case AchievementType.FirstSeed:
                    title = "achievements_txt_mission01_name";
                    body = "achievements_txt_mission01_description";
                    break;

                case AchievementType.SecondSeed:
                    title = "achievements_txt_mission02_name";
                    body = "achievements_txt_mission02_description";
                    break;

                case AchievementType.ThirdSeed:
                    title = "achievements_txt_mission03_name";
                    body = "achievements_txt_mission03_description";
                    break;

                case AchievementType.FourthSeed:
                    title = "achievements_txt_mission04_name";
                    body = "achievements_txt_mission04_description";
                    break;

                case AchievementType.FifthSeed:
                    title = "achievements_txt_mission05_name";
                    body = "achievements_txt_mission05_description";
                    break;

                case AchievementType.SixthSeed:
                    title = "achievements_txt_mission06_name";
                    body = "achievements_txt_mission06_description";
                    break;

                case AchievementType.SeventhSeed:
                    title = "achievements_txt_mission07_name";
                    body = "achievements_txt_mission07_description";
                    break;

                case AchievementType.MusicLover:
                    title = "achievements_txt_goal05_name";
                    body = "achievements_txt_goal05_description";
                    break;

                case AchievementType.Pupil:
                    title = "achievements_txt_bonus01_name";
                    body = "achievements_txt_bonus01_description";
                    break;

                case AchievementType.TimeMasters:
                    title = "achievements_txt_bonus02_name";
                    body = "achievements_txt_bonus02_description";
                    break;

                //трофеи
                case AchievementType.Architect:
                    title = "achievements_txt_goal06_name";
                    body = "achievements_txt_goal06_description";
                    break;

                case AchievementType.Lifeguard:
                    title = "achievements_txt_goal07_name";
                    body = "achievements_txt_goal07_description";
                    break;

                case AchievementType.Wizard:
                    title = "achievements_txt_goal08_name";
                    body = "achievements_txt_goal08_description";
                    break;

                case AchievementType.Boatman:
                    title = "achievements_txt_bonus03_name";
                    body = "achievements_txt_bonus03_description";
                    break;

                case AchievementType.FathersDaughter:
                    title = "achievements_txt_finishgame_name";
                    body = "achievements_txt_finishgame_description";
                    break;

                case AchievementType.Expert01:
                    title = "achievements_txt_stars01_name";
                    body = "achievements_txt_stars01_description";
                    break;

                case AchievementType.Expert02:
                    title = "achievements_txt_stars02_name";
                    body = "achievements_txt_stars02_description";
                    break;

                case AchievementType.Expert03:
                    title = "achievements_txt_stars03_name";
                    body = "achievements_txt_stars03_description";
                    break;

                case AchievementType.AllTrophies:
                    title = "achievements_txt_alltrophies_name";
                    body = "achievements_txt_alltrophies_description";
                    break;
            }
        }
    }
}
