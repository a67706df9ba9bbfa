/*
 * Housing building that supplies one kind of worker: Init adds its level as workers of that kind
 * to the player's resources, and DeInit subtracts the same amount. InitWorkers builds the unit
 * list, taking over a previous house's units and creating more until there is one per level.
 * SendWorker hands out a free unit and HandleWorkerReturnedHome takes it back, and both keep the
 * at-home animation and unit icons in step with who is home.
 */
using System;
using System.Linq;

namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections.Generic;

    public class House : BaseBuilding
    {
        public bool haveFreeWorkers
        {
            get { return freeWorkersCount > 0; }
        }

        /// <summary>
        /// Counts from level, not the list size: level 3 with one busy unit gives 2.
        /// </summary>
        public int freeWorkersCount
        {
            get { return level - workers.Count(a => !a.IsFree); }
        }

        public int workersCount
        {
            get { return level; }
        }

        public int workersAtHomeCount
        {
            get { return workers.Count(a => a.isAtHome); }
        }

        public BuildingAnimation anim_workerAtHome;       
        
        [Header("House Fields")]
        public List<Unit> workers = new List<Unit>();
        public ResourceType workerType;
        public tk2dBaseSprite[] iconUnit;

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            if (anim_workerAtHome != null)
            {
                anim_workerAtHome.Play();
            }

            // Only the field for this house kind is set, so a fireman house of level 2 adds 2
            // firemen. A building matching none of the four kinds adds nothing and leaves
            // workerType unchanged.
            ResourcesAmount resourcesAmount = new ResourcesAmount();
            if (IsHouse)
            {
                resourcesAmount.worker = level;
                workerType = ResourceType.Res_Worker;
            }
            else if (IsFiremanHouse)
            {
                resourcesAmount.fireman = level;
                workerType = ResourceType.Res_Fireman;
            }
            else if (IsWizardHouse)
            {
                resourcesAmount.wizard = level;
                workerType = ResourceType.Res_Wizard;
            }
            else if (IsHumoristHouse)
            {
                resourcesAmount.humorist = level;
                workerType = ResourceType.Res_Humorist;
            }
            Player.I.AddResources(resourcesAmount);
        }

        /// <summary>
        /// Call after Init, since it stamps each unit with the workerType that Init chose.
        /// </summary>
        public void InitWorkers(House fromHouse = null)
        {
            workers = new List<Unit>();
            if (fromHouse != null)
            {
                // Units carried over from the other house are rebound to this one.
                workers.AddRange(fromHouse.workers);
            }

            for (int i = 0; i < workers.Count; i++)
            {
                workers[i].objectHouse = this;
                workers[i].unitType = workerType;
            }

            // Creates only the shortfall, so taking over 2 units at level 3 adds one. The prefab
            // defaults to the plain worker and is replaced for the other kinds.
            for (int i = workers.Count; i < level; i++)
            {
                GameObject prefab = ObjectsManager.I.prefab_worker;
                if (IsWizardHouse)
                {
                    prefab = ObjectsManager.I.prefab_wizard;
                }
                else if (IsFiremanHouse)
                {
                    prefab = ObjectsManager.I.prefab_fireman;
                }
                else if (IsHumoristHouse)
                {
                    prefab = ObjectsManager.I.prefab_humorist;
                }
                Transform worker = Instantiate(prefab).transform;
                worker.position = ObjectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer;

                Unit unit = worker.GetComponent<Unit>();
                
                unit.objectHouse = this;
                unit.unitType    = workerType;
                
                workers.Add(unit);
                
                // New units start hidden at home on this house's path point until SendWorker
                // activates them.
                worker.gameObject.SetActive(false);
                
                unit.isAtHome = true;
                unit.ObjectPathPoint = this.ObjectPathPoint;
            }
        }

        public override bool DeInit(bool destroy = false, float destroyDelay = 0)
        {
            ResourcesAmount resourcesAmount = new ResourcesAmount();
            if (IsHouse)
            {
                resourcesAmount.worker = level;
            }
            else if (IsFiremanHouse)
            {
                resourcesAmount.fireman = level;
            }
            else if (IsWizardHouse)
            {
                resourcesAmount.wizard = level;
            }
            else if (IsHumoristHouse)
            {
                resourcesAmount.humorist = level;
            }
            // Removes exactly what Init added for the current level, before the base teardown
            // runs.
            Player.I.DecreaseResources(resourcesAmount);
            return base.DeInit(destroy, destroyDelay);
        }

        public Unit SendWorker(BaseObject objToWork, ActionType action)
        {
            // Takes the first unit whose IsFree is true; a hidden unit, or one without a path
            // point, starts from this house's path point.
            Unit currentWorker = workers.FirstOrDefault(a => a.IsFree);

            if (currentWorker.ObjectPathPoint == null || !currentWorker.gameObject.activeSelf)
            {
                currentWorker.ObjectPathPoint = ObjectPathPoint;
            }
            currentWorker.gameObject.SetActive(true);
            currentWorker.currentAction = action;
            currentWorker.StartRunToWorkObject(objToWork);
            currentWorker.isAtHome = false;
            // The at-home animation stops only when no free unit is left.
            if (anim_workerAtHome != null && freeWorkersCount == 0)
            {
                anim_workerAtHome.Stop();
            }

            UpdateUnitIcons();
            
            return currentWorker;
        }
        
        public void HandleWorkerReturnedHome(Unit worker)
        {
            if (anim_workerAtHome != null)
            {
                anim_workerAtHome.Play();
            }
            worker.isAtHome = true;
            UpdateUnitIcons();
        }

        private void UpdateUnitIcons()
        {
            // Shows the first N icons, where N is the number of units at home: with 3 icons and 2
            // at home, icons 0 and 1 show.
            for (int i = 0; i < iconUnit.Length; i++)
            {
                if (i < workersAtHomeCount)
                {
                    iconUnit[i].GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    iconUnit[i].GetComponent<Renderer>().enabled = false;
                }
            }
        }

        #endregion
    }
}
