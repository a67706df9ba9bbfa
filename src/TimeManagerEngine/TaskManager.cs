/*
 * Tracks a level's goals: up to six task slots, each a target amount of a gathered resource or of
 * objects of one type built, restored, collected or removed, plus end-condition amounts from level
 * data. LoadData copies the tasks, maps each slot to the resource or object type it counts, and
 * subscribes to player and game-logic events. The handlers update slot progress, raise
 * event_taskChanged, and schedule a completion check 0.1 seconds later that raises
 * event_tasksCompleted once every slot meets its target. ClearAll resets this state and detaches
 * the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class TaskManager : wqLocalSingletonBehaviour<TaskManager>
    {
        public event System.Action event_tasksCompleted;
        public event System.Action event_taskChanged;

        /// <summary>
        /// End-condition amounts copied in LoadData and zeroed in ClearAll; HideInInspector hides
        /// them in the Inspector while they stay public and serialized.
        /// </summary>
        [HideInInspector] public int endConditionAmountTotal = 0;
        [HideInInspector] public int endCodtitionAmount03 = 0;
        [HideInInspector] public int endCodtitionAmount02 = 0;
        [HideInInspector] public int endCodtitionAmount01 = 0;

        /// <summary>
        /// Slot capacity for the task arrays; level data with more tasks is cut to the first six.
        /// </summary>
        static readonly int maxNumTasks = 6;

        /// <summary>
        /// Parallel arrays indexed by slot: the task type stored as an int TaskType value, the
        /// target amount, and the current progress.
        /// </summary>
        [HideInInspector] public int[] taskType = new int[maxNumTasks];
        [HideInInspector] public int[] taskAmount = new int[maxNumTasks];
        [HideInInspector] public int[] taskHaveAmount = new int[maxNumTasks];

        /// <summary>
        /// Slot-to-type maps used by the event handlers; AddToDictionaries puts each slot in at
        /// most one of them, and a slot of type NONE or of an unhandled type is in neither.
        /// </summary>
        Dictionary<int, ResourceType> resoursesIndexes = new Dictionary<int, ResourceType>();
        Dictionary<int, ObjectType> objectsIndexes = new Dictionary<int, ObjectType>();

        /// <summary>
        /// Shared loop counter for LoadData and the resource handler.
        /// </summary>
        int i;
        
        /// <summary>
        /// Detaches the player's resource handler before the base teardown; the two game-logic
        /// handlers are detached by ClearAll.
        /// </summary>
        public override void DoDestroy()
        {
            Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
            base.DoDestroy();
        }

        /// <summary>
        /// Zeroes every slot and end amount, empties both maps and detaches all three handlers, so
        /// the next LoadData starts from empty slots and subscribes each handler once.
        /// </summary>
        public void ClearAll()
        {
            endConditionAmountTotal = 0;
            endCodtitionAmount03 = 0;
            endCodtitionAmount02 = 0;
            endCodtitionAmount01 = 0;
            for (int i = 0; i < maxNumTasks; i++)
            {
                taskType[i] = 0;
                taskAmount[i] = 0;
                taskHaveAmount[i] = 0;
            }

            objectsIndexes.Clear();
            resoursesIndexes.Clear();

            Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
            GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
            GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
        }

        /// <summary>
        /// Needs ClearAll first: slots past the new task count keep earlier values, Dictionary.Add
        /// throws for a slot that is already mapped, and a second call would subscribe every
        /// handler twice.
        /// </summary>
        public void LoadData(LDStartCondition start_condition, LDEndCondition end_condition, List<LDTask> level_tasks)
        {
            endConditionAmountTotal = end_condition.end_condition_total;
            endCodtitionAmount03 = end_condition.end_condition_amount03;
            endCodtitionAmount02 = end_condition.end_condition_amount02;
            // The tier-one amount is never below the total, e.g. amount01 of 40 with a total of 50
            // gives 50.
            endCodtitionAmount01 = Mathf.Max(end_condition.end_condition_amount01, endConditionAmountTotal);

            for (i = 0; i < level_tasks.Count; i++)//task_type, task_amount
            {
                if (i >= maxNumTasks)
                    break;

                taskType[i] = level_tasks[i].task_type;
                taskAmount[i] = level_tasks[i].task_amount;
                // Resource slots also start at zero even if the player already holds some; the
                // next resource change event copies the real stock in.
                taskHaveAmount[i] = 0;

                AddToDictionaries(i);
            }

            Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
            GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
            GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;


            // Raised once after loading so listeners can show the new tasks.
            if (event_taskChanged != null)
                event_taskChanged();
        }

        /// <summary>
        /// Maps one slot's task type to what it counts: gather tasks to a resource type in
        /// resoursesIndexes, every other handled type to an object type in objectsIndexes, which
        /// the creation and destruction handlers match against.
        /// </summary>
        private void AddToDictionaries(int index)
        {
            switch ((TaskType)taskType[index])
            {
                // Building tasks name one exact building level, e.g. build_worker_house02 is met
                // only by Obj_House02, not by level 01 or 03 houses.
                case TaskType.build_fireman_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse01);
                    break;
                case TaskType.build_fireman_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse02);
                    break;
                case TaskType.build_fireman_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse03);
                    break;
                case TaskType.build_mill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill01);
                    break;
                case TaskType.build_mill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill02);
                    break;
                case TaskType.build_mill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill03);
                    break;
                case TaskType.build_mine01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine01);
                    break;
                case TaskType.build_mine02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine02);
                    break;
                case TaskType.build_mine03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine03);
                    break;
                case TaskType.build_quarry01:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry01);
                    break;
                case TaskType.build_quarry02:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry02);
                    break;
                case TaskType.build_quarry03:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry03);
                    break;
                case TaskType.build_sawmill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill01);
                    break;
                case TaskType.build_sawmill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill02);
                    break;
                case TaskType.build_sawmill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill03);
                    break;
                case TaskType.build_wizard_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse01);
                    break;
                case TaskType.build_wizard_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse02);
                    break;
                case TaskType.build_wizard_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse03);
                    break;
                case TaskType.build_worker_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_House01);
                    break;
                case TaskType.build_worker_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_House02);
                    break;
                case TaskType.build_worker_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_House03);
                    break;
                case TaskType.build_humorist_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse01);
                    break;
                case TaskType.build_humorist_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse02);
                    break;
                case TaskType.build_humorist_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse03);
                    break;
              
                // Gather tasks measure the player's stock of the resource, refreshed whenever the
                // resource amounts change.
                case TaskType.gather_food:
                    resoursesIndexes.Add(index, ResourceType.Res_Food);
                    break;
                case TaskType.gather_gem:
                    resoursesIndexes.Add(index, ResourceType.Res_Gem);
                    break;
                case TaskType.gather_stone:
                    resoursesIndexes.Add(index, ResourceType.Res_Stone);
                    break;
                case TaskType.gather_wood:
                    resoursesIndexes.Add(index, ResourceType.Res_Wood);
                    break;

                // Obstacle tasks store the 01 variant; the destruction handler folds the other
                // pit, wood, stone, swamp and bridge variants into it before matching.
                case TaskType.build_bridge:
                    objectsIndexes.Add(index, ObjectType.Obst_Bridge01);
                    break;
                case TaskType.remove_pit:
                    objectsIndexes.Add(index, ObjectType.Obst_Pit01);
                    break;
                case TaskType.remove_wood:
                    objectsIndexes.Add(index, ObjectType.Obst_Wood01);
                    break;
                case TaskType.remove_stone:
                    objectsIndexes.Add(index, ObjectType.Obst_Stone01);
                    break;
                case TaskType.remove_swamp:
                    objectsIndexes.Add(index, ObjectType.Obst_Swamp01);
                    break;
                case TaskType.restore_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_DeadTree);
                    break;
                case TaskType.restore_farm:
                    objectsIndexes.Add(index, ObjectType.Obj_Farm01);
                    break;
                case TaskType.burn_signal_fire:
                    objectsIndexes.Add(index, ObjectType.Obj_Tower);
                    break;
                case TaskType.build_megalith:
                    objectsIndexes.Add(index, ObjectType.Obj_Stoneheadge);
                    break;
                case TaskType.take_seed:
                    objectsIndexes.Add(index, ObjectType.Obj_MagicTree);
                    break;
                case TaskType.plant_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_GardenTree);
                    break;
                case TaskType.restore_wharf:
                    objectsIndexes.Add(index, ObjectType.Obj_Wharf);
                    break;
                case TaskType.plant_waterlily:
                    objectsIndexes.Add(index, ObjectType.Obst_Waterlily);
                    break;
                case TaskType.enable_portal:
                    objectsIndexes.Add(index, ObjectType.Obj_Portal);
                    break;
                case TaskType.restore_altar:
                    objectsIndexes.Add(index, ObjectType.Obj_Altar);
                    break;
                case TaskType.restore_beehive:
                    objectsIndexes.Add(index, ObjectType.Obj_Behives);
                    break;
                case TaskType.restore_well:
                    objectsIndexes.Add(index, ObjectType.Obj_WaterColumn);
                    break;
                case TaskType.restore_net:
                    objectsIndexes.Add(index, ObjectType.Obj_FishNet);
                    break;
                case TaskType.build_statue:
                    objectsIndexes.Add(index, ObjectType.Obj_Statue);
                    break;
                case TaskType.build_cableway:
                    objectsIndexes.Add(index, ObjectType.Obj_Cableway);
                    break;
                case TaskType.remove_troll:
                    objectsIndexes.Add(index, ObjectType.Obst_Troll);
                    break;
                case TaskType.restore_castle:
                    objectsIndexes.Add(index, ObjectType.Obj_Castle);
                    break;

                // Collectible tasks map to ObjectType members of the same name.
                case TaskType.collect_casket:
                    objectsIndexes.Add(index, ObjectType.collect_casket);
                    break;
                case TaskType.collect_stick:
                    objectsIndexes.Add(index, ObjectType.collect_stick);
                    break;
                case TaskType.collect_chest:
                    objectsIndexes.Add(index, ObjectType.collect_chest);
                    break;
                case TaskType.collect_yellow_stone:
                    objectsIndexes.Add(index, ObjectType.collect_yellow_stone);
                    break;

                default:
                    // NONE marks an empty slot and is skipped without logging; any other unhandled
                    // value logs an error and leaves the slot unmapped.
                    if ((TaskType)taskType[index] != TaskType.NONE)
                    {
                        Debug.LogError("Case for " + (TaskType)taskType[index] + " undefined");
                    }
                    break;
            }
        }


        #region Event Handlers
        /// <summary>
        /// Ignores the event argument and reads the player's stock directly.
        /// </summary>
        void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
        {
            for (i = 0; i < maxNumTasks; i++)
            {
                if (resoursesIndexes.ContainsKey(i))
                {
                    // Progress is the current stock, not the amount gathered since load, e.g.
                    // holding 30 wood meets a gather_wood target of 25, and spending down to 20
                    // puts it back under.
                    taskHaveAmount[i] = Player.I.ResourcesHave[(int)resoursesIndexes[i]];
                    // event_taskChanged fires once per resource slot, so two gather tasks give two
                    // events per change.
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }
            // Each event schedules its own check 0.1 seconds later through Schedule instead of
            // checking at once.
            Schedule.Action(() =>
            {
                CheckIfTasksCompleted();
            }, 0.1f);
        }

        /// <summary>
        /// Counts a newly created object toward every slot that maps to its type.
        /// </summary>
        void Handleevent_afterObjectCreated(BaseObject obj)
        {
            ObjectType objectType = obj.ObjectType;
            // Any farm counts as Obj_Farm01, so a restore_farm task accepts every farm object.
            if (obj.IsFarm)
            {
                objectType = ObjectType.Obj_Farm01;
            }

            // A garden tree counts only in the tree state; in any other state the method returns
            // before counting and schedules no check.
            if (obj.IsGardenTree)
            {
                if ((obj as GardenTree).state != GardenTree.State.tree)
                    return;
            }

            // One object can advance several slots if they map to the same type, each by one, with
            // one event_taskChanged per slot.
            foreach (int index in objectsIndexes.Keys)
            {
                if (objectsIndexes[index] == objectType)
                {
                    taskHaveAmount[index]++;

                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() =>
            {
                CheckIfTasksCompleted();
            }, 0.1f);
        }

        /// <summary>
        /// Counts a destroyed object toward every slot that maps to its type, after folding
        /// variants.
        /// </summary>
        void Handleevent_beforeObjectDestroyed(BaseObject obj)
        {
            ObjectType objectType = obj.ObjectType;

            // A water lily whose additionalInfo_1 is 1 is skipped entirely, with no count and no
            // scheduled check.
            if (obj.IsWaterlily)
            {
                if (obj.additionalInfo_1 == 1)
                    return;
            }

            // Variants are folded into the 01 type that obstacle slots store, e.g. destroying
            // Obst_Stone03 advances a remove_stone slot and Obst_Bridge04 a build_bridge slot.
            if (obj.ObjectType == ObjectType.Obst_Pit02 || obj.ObjectType == ObjectType.Obst_Pit03)
            {
                objectType = ObjectType.Obst_Pit01;
            }
            else if (obj.ObjectType == ObjectType.Obst_Wood02 || obj.ObjectType == ObjectType.Obst_Wood03)
            {
                objectType = ObjectType.Obst_Wood01;
            }
            else if (obj.ObjectType == ObjectType.Obst_Stone02 || obj.ObjectType == ObjectType.Obst_Stone03)
            {
                objectType = ObjectType.Obst_Stone01;
            }
            else if (obj.ObjectType == ObjectType.Obst_Swamp02 || obj.ObjectType == ObjectType.Obst_Swamp03)
            {
                objectType = ObjectType.Obst_Swamp01;
            }
            else if (obj.ObjectType == ObjectType.Obst_Bridge02 || obj.ObjectType == ObjectType.Obst_Bridge03 || obj.ObjectType == ObjectType.Obst_Bridge04)
            {
                objectType = ObjectType.Obst_Bridge01;
            }

            foreach (int index in objectsIndexes.Keys)
            {
                if (objectsIndexes[index] == objectType)
                {
                    taskHaveAmount[index]++;

                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() =>
            {
                CheckIfTasksCompleted();
            }, 0.1f);
        }
        #endregion

        /// <summary>
        /// Returns false at the first slot still under its target; only when all slots pass does it
        /// raise event_tasksCompleted and return true.
        /// </summary>
        bool CheckIfTasksCompleted()
        {
            // Loops over every slot of the arrays, not only loaded ones; an empty slot has target
            // 0 and progress 0 and never blocks, e.g. three tasks of 10 need each of those three
            // counts at 10 or more.
            for (int index = 0; index < taskAmount.Length; index++)
            {
                if (taskHaveAmount[index] < taskAmount[index])
                {
                    return false;
                }
            }

            if (event_tasksCompleted != null)
                event_tasksCompleted();

            return true;
        }

        /// <summary>
        /// Raises the completion event directly, skipping every count check.
        /// </summary>
        public void Edt_ForceWin()
        {
            if (event_tasksCompleted != null)
                event_tasksCompleted();
        }
    }
}
