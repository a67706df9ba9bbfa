/*
 * Shared game enums name scenery pieces, placeable objects and obstacles, crops, resources and
 * units, effects, achievements, audio clips, bridge sides and actions. Most values are implicit
 * and start at 0, so a member inserted before the end renumbers all later ones, and any saved
 * numbers or index-matched arrays would then disagree. Several enums end in a member equal to the
 * count before it, fit for sizing arrays or bounding loops. ObjectType differs: its numbers are
 * explicit, declared out of order and not contiguous.
 */
namespace TimeManagerEngine
{
    #region Global enums

    

    /// <summary>
    /// Env_None is 0 and the scenery kinds run 1 to 68 in declaration order.
    /// </summary>
    public enum EnvironmentType
    {
        Env_None,

        Env_el_1, 
        Env_el_2, 
        Env_fern_bush_1,
        Env_fern_bush_2,
        Env_flowers_bush_1, 
        Env_flowers_bush_2, 
        Env_flowers_bush_3, 
        Env_flowers_bush_4, 
        Env_garden_bush_1_color_1,
        Env_garden_bush_1_color_2,
        Env_garden_bush_2_color_1,
        Env_garden_bush_2_color_2,
        Env_mount_1, 
        Env_mount_2, 
        Env_mount_3, 
        Env_sosna_1, 
        Env_sosna_2, 
        Env_sosna_3, 
        Env_stone_1, 
        Env_stone_2, 
        Env_stone_3, 
        Env_stone_4, 
        Env_stone_5, 
        Env_tree_1, 
        Env_tree_2, 
        Env_tree_3, 
        Env_water_lily_1, 
        Env_water_lily_2, 
        Env_water_lily_3, 
        Env_water_lily_4, 
        Env_water_stone_1, 
        Env_water_stone_2, 
        Env_water_stone_3, 
        Env_water_stone_4,
        Env_place_big, 
        Env_place_small, 
        Env_flowers_bush_5, 
        Env_flowers_bush_6, 
        Env_flowers_bush_7,
        Env_flowers_bush_8, 
        Env_iva_1, 
        Env_iva_2, 
        Env_palm_1, 
        Env_palm_2, 
        Env_dl_bush01,
        Env_dl_cactus01, 
        Env_dl_cactus02,
        Env_dl_cactus03,
        Env_dl_palm01, 
        Env_dl_palm02, 
        Env_dl_palm03, 
        Env_blue_crystal,
        Env_charred_tree, 
        Env_crater, 
        Env_crystal_tree, 
        Env_magic_tree, 
        Env_mushroom01, 
        Env_mushroom02,
        Env_purple_crystal, 
        Env_rocks, 
        Env_ruins, 
        Env_stump, 
        Env_tentacles_01, 
        Env_tentacles_02, 
        Env_thorns, 
        Env_tree, 
        Env_trolley, 
    
        Env_green_crystal,
        /// <summary>
        /// Equals 69, the count of members before it including Env_None, so an array indexed by
        /// EnvironmentType needs this length.
        /// </summary>
        Env_Max,

        Env_Empty = Env_None,
    }

    /// <summary>
    /// Every value is set by hand and only the alias Obj_Undefined shares one, so members can be
    /// regrouped without renumbering, and a new member needs an unused number.
    /// </summary>
    public enum ObjectType
    {
        Obj_None = 0, 
        Obj_Undefined = Obj_None,

        Obj_BuildingPlace = 1, 
        Obj_Hall = 2, 
        Obj_House01 = 3, 
        Obj_House02 = 4, 
        Obj_House03 = 5, 
        Obj_WizardHouse01 = 6, 
        Obj_WizardHouse02 = 7, 
        Obj_WizardHouse03 = 8, 
        Obj_FiremanHouse01 = 9, 
        Obj_FiremanHouse02 = 10, 
        Obj_FiremanHouse03 = 11, 

        Obj_Mill01 = 12, 
        Obj_Mill02 = 13, 
        Obj_Mill03 = 14, 
        Obj_Sawmill01 = 15, 
        Obj_Sawmill02 = 16, 
        Obj_Sawmill03 = 17, 
        Obj_Quarry01 = 18, 
        Obj_Quarry02 = 19, 
        Obj_Quarry03 = 20, 
        Obj_Mine01 = 21,
        Obj_Mine02 = 22,
        Obj_Mine03 = 23,

        Obj_Farm01 = 43,
        Obj_Farm02 = 44,
        Obj_Farm03 = 45,
        Obj_Farm04 = 46,

        Obj_DeadTree = 47,
        Obj_GardenTree = 48,
        Obj_Stoneheadge = 49,
        Obj_WaterColumn = 50,
        Obj_MagicTree = 51,
        Obj_Behives = 52,

        Obj_FishNet = 56,

        Obj_Tower = 58,
        Obj_Wharf = 59,

        Obj_Portal = 61,
        Obj_Altar = 62,
        
        Obj_Statue = 67,

        Obj_Cableway = 69,
        
        Obj_HumoristHouse01 = 70,
        Obj_HumoristHouse02 = 71,
        Obj_HumoristHouse03 = 72,

        Obj_Castle = 74,

        /// <summary>
        /// Obstacles are declared after the buildings but numbered among them, 24 to 38 plus
        /// scattered later values; Enum.GetValues lists by value, not by this order.
        /// </summary>
        Obst_Bees = 53,
        Obst_Stone01 = 24, 
        Obst_Stone02 = 25, 
        Obst_Stone03 = 26, 
        Obst_Wood01 = 27, 
        Obst_Wood02 = 28, 
        Obst_Wood03 = 29, 
        Obst_Swamp01 = 30,
        Obst_Swamp02 = 31,
        Obst_Swamp03 = 32, 
        Obst_Pit01 = 33, 
        Obst_Pit02 = 34, 
        Obst_Pit03 = 35, 
        Obst_Bridge01 = 36,
        Obst_Bridge02 = 37,
        Obst_Bridge03 = 38,
        Obst_Bridge04 = 55,

        Obst_Waterlily = 60,

        kObject_Enemy_Gremlin = 54,
        Obst_Slepyhead = 57,
        Obst_Troll = 68,
        kObject_Enemy_Chest = 73,

        Obst_Fern01 = 75,

        /// <summary>
        /// No level places these; they only bound the obstacle ranges that choose work effects.
        /// </summary>
        Obst_Column01 = 63,
        Obst_Graveyard = 64,

        /// <summary>
        /// These share names with ResourceType but not numbers: here Res_Food is 39, there it is 0,
        /// so converting between the two enums through the integer does not keep the name.
        /// </summary>
        Res_Food = 39, 
        Res_Wood = 40, 
        Res_Stone = 41, 
        Res_Gem = 42,
        Res_Fish = 65,

        collect_casket = 76,
        collect_stick = 77,
        collect_chest = 78,
        collect_yellow_stone = 79,

        /// <summary>
        /// 80 is one past the highest value, 79, but 66 has no member, so a loop from 0
        /// below kObject_Max also meets unnamed values.
        /// </summary>
        kObject_Max = 80,
    }

    /// <summary>
    /// Crop kinds numbered 0 to 3 in declaration order.
    /// </summary>
    public enum FarmType
    {
        strawberry,
        corn,
        grapes,
        pumpkin,
    }

    /// <summary>
    /// Materials take 0 to 3 and unit kinds 4 to 7.
    /// </summary>
    public enum ResourceType
    {
        Res_Food,
        Res_Wood,
        Res_Stone,
        Res_Gem,
        /// <summary>
        /// Aliases follow the member they name, so ToString still gives the first name (Worker
        /// builds the sprite name "res_gem" from it).
        /// </summary>
        kGem = Res_Gem,

        Res_Worker,
        Res_Fireman,
        Res_Wizard,
        Res_Humorist,
        
        /// <summary>
        /// Equals 8, the total of both groups, so it can size a per-resource array.
        /// </summary>
        Res_MaxIndex,
        ResourceTypesTotal = Res_MaxIndex,
        ResourcesCount = Res_MaxIndex,
        Res_Limit = Res_MaxIndex,
        kCapacity = Res_MaxIndex,

        /// <summary>
        /// Kinds this game has none of, numbered past Res_MaxIndex so they match no slot.
        /// </summary>
        kMagicSafe,
        kSpellSlot,
        Card1,
        Card2,
        Card3,
        Card4,
    }

    /// <summary>
    /// Seventeen effects numbered 0 to 16, with no count member to size an array by.
    /// </summary>
    public enum EffectType
    {
        kEffect_LevelFinish,
        kEffect_BuildingEnd,
        kEffect_BuildingLevelUp,
        kEffect_BuildingLoop,
        kEffect_StoneDestruction,
        kEffect_WoodDestruction,
        kEffect_WorkSpark,
        kEffect_FallDownResource,
        kEffect_FlyUpResurces,
        kEffect_ResourceGroup,
        kEffect_FarmGrow,
        kEffect_ItemFly,
        kEffect_Seed,
        kEffect_CommonMagic,
        kEffect_BoostAvailable,
        kEffect_Butterflies,
        kEffect_Explosion,
    }

    /// <summary>
    /// Values run 0 to 10, then 11 to 18, then 19 to 21; blank lines group members but do not
    /// affect numbering.
    /// </summary>
    public enum AchievementType
    {
        Sinker,
        Gardener,
        Builder,
        NatureUnity,
        FirstSeed,
        SecondSeed,
        ThirdSeed,
        FourthSeed,
        FifthSeed,
        SixthSeed,
        SeventhSeed,

        MusicLover,
        Pupil,
        TimeMasters,
        Architect,
        Lifeguard,
        Wizard,
        Boatman,
        FathersDaughter,

        Expert01,
        Expert02,
        Expert03,

        AllTrophies,
        
        /// <summary>
        /// Equals 23, the count of members before it, AllTrophies included.
        /// </summary>
        MAX
    }

    /// <summary>
    /// Clip ids run from 0 in declaration order: music at 0 to 4, then sounds from 5 up to 44 for
    /// sound_chest_laugh.
    /// </summary>
    public enum AudioClipId
    {
        music_main_menu,           
        music_comics,              
        music_01,                  
        music_02,                  
        music_03,                  
        sound_btn_click,           
        sound_worker_start_walk,   
        sound_fireman_start_walk,  
        sound_druid_start_walk,    
        sound_resources_picked,    
        sound_no_enough_resources, 
        sound_farming_resources,   
        sound_building,            
        sound_task_completed,      
        sound_mission_completed,   
        sound_produce_food,        
        sound_produce_wood,        
        sound_produce_stone,       
        sound_produce_crystal,     
        sound_tutorial_appear,     
        sound_tutorial_disappear,  
        sound_clocking,            
        sound_achievement_earn,    
        sound_enemy_appear,        
        sound_druid_cast,          
        sound_fireman_horn,        
        sound_fireman_water,
        sound_well,
        sound_portal,
        sound_altar,        
        sound_enemy,               
        sound_bonus_speed,         
        sound_bonus_work,          
        sound_bonus_freeze,        
        sound_bonus_ready,         
        
        /// <summary>
        /// These sit at 35 to 37, so adding a clip above them shifts their numbers too.
        /// </summary>
        sound_worker_build,            
        sound_worker_cut,              
        sound_worker_mine,   

        sound_firework,

        sound_humorist_start_walk,

        sound_chest_die,
        sound_fern_opened,
        sound_chest_click,
        sound_explosion,     
        sound_chest_laugh,   
    }

    /// <summary>
    /// Bridge sides: left is 0, right is 1.
    /// </summary>
    public enum BridgeVisualType
    {
        left,
        right,
    }

    /// <summary>
    /// Act_None is 0 and the actions after it take 1 to 8.
    /// </summary>
    public enum ActionType
    {
        Act_None,
        Act_Obj_Build,
        Act_Obj_Upgrade,
        Act_Obj_Work,
        Act_Obj_Demolish,
        Act_Res_Take,
        Act_Obst_Remove,
        Act_Res_Product,
        Act_Obj_SpeedUpProduction,

        /// <summary>
        /// Equals 9, one past the last action, counting Act_None.
        /// </summary>
        Act_MaxIndex,
    }

    

    #endregion Global enums
}
