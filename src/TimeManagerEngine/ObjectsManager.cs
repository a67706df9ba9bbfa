/*
 * Manages every object placed on the map. LoadData creates instances from level records, using
 * GetPrefab to map an ObjectType to the prefab to clone. Each instance is tracked in objectsList
 * and, by kind, in side lists: houses, water columns, halls, and beehives and bees keyed by
 * additionalInfo_2. Worker queries ask PathGraph for routes from houses to a target and add up the
 * workers those houses hold. HandleWorkFinished applies a finished action by removing, restoring,
 * replacing or upgrading the object. Replacements go through CreateBuilding, which reuses the old
 * object's position, ID and path point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    //________________________________________________________________________
    public class ObjectsManager:wqLocalSingletonBehaviour<ObjectsManager>
    {
        /// <summary>
        /// Fallback prefab that GetPrefab returns when none of its type checks matches.
        /// </summary>
        public GameObject prefab_baseObject;
        public GameObject prefab_worker;
        public GameObject prefab_fireman;
        public GameObject prefab_wizard;
        public GameObject prefab_humorist;

        /// <summary>
        /// GetPrefab indexes this list by the type's offset from Obj_House01, so list order must
        /// follow the enum order; the other prefab lists below are indexed the same way from their
        /// own first value.
        /// </summary>
        public List<GameObject> prefabs_houses;   // 3-5 types
        public List<GameObject> prefabs_wizardHouses; // 6-8 types
        public List<GameObject> prefabs_firemanHouses; // 9-11 types
        public List<GameObject> prefabs_humoristHouses; // 70-72 types
        public GameObject prefab_hall;
        public List<GameObject> prefabs_mills;    // 12-14 types 
        public List<GameObject> prefabs_sawmills; // 15-17 types
        public List<GameObject> prefabs_quarries;
        public List<GameObject> prefabs_mines;    // 21 types

        /// <summary>
        /// GetPrefab returns this for every obstacle and resource type not matched by an earlier
        /// check, and Init then receives the exact type.
        /// </summary>
        public GameObject prefab_obstacle;  // remove obstacles
        public GameObject prefab_buildingArea;  // place for building

        public GameObject prefab_farm;
        public GameObject prefab_deadTree ;
        public GameObject prefab_gardenTree;
        public GameObject prefab_stoneHeadge;
        public GameObject prefab_waterColumn;
        public GameObject prefab_magicTree;
        public GameObject prefab_bees;
        public GameObject prefab_beehives;
        public GameObject prefab_fishnet;

        public GameObject prefab_tower;
        public GameObject prefab_wharf;
        public GameObject prefab_waterlily;

        public GameObject prefab_portal;
        public GameObject prefab_altar;

        public GameObject prefab_castle;
        public GameObject prefab_kraken;
        public GameObject prefab_statue;
        public GameObject prefab_cableway;

        public GameObject prefab_fern;

        public GameObject prefab_gremlin;
        public GameObject prefab_chest;

        public GameObject prefab_sleepyhead;
        public GameObject prefab_troll;

        public wqCustomClip clip_fog_alpha;
        public wqCustomClip clip_fog_scale;

        //____________________________________________________________________
        [HideInInspector]
        public List<BaseObject> objectsList = new List<BaseObject>();
        /// <summary>
        /// Holds every house kind (plain, fireman, wizard, humorist); worker route queries filter
        /// it by workerType.
        /// </summary>
        public List<House> housesList = new List<House>();
        public List<Fireman> firemans;
        public List<WaterColumn> waterColumnsList = new List<WaterColumn>();
        /// <summary>
        /// Has no initializer, so ClearAll checks it for null before clearing; LoadData adds halls
        /// to it directly.
        /// </summary>
        public List<BaseMapObject> hallsList;

        /// <summary>
        /// Beehives and bees are keyed by additionalInfo_2, which pairs a hive with its bees:
        /// building a hive looks up the bees under the same key and removes them.
        /// </summary>
        public Dictionary<int, Beehives> beehivesList = new Dictionary<int, Beehives>();
        public Dictionary<int, Bees> beesList = new Dictionary<int, Bees>();
        //_______________________________________________________________________________________________
        public void ClearAll()
        {
            // Each object is de-initialised before its GameObject is destroyed; the list itself is
            // cleared only after the loop, so it is not changed while being iterated.
            foreach (var it in objectsList)
            {
                it.DeInit(false, 0f);
                Object.DestroyImmediate(it.gameObject);
            }
            objectsList.Clear();
            housesList.Clear();
            waterColumnsList.Clear();
            beehivesList.Clear();
            beesList.Clear();
            firemans.Clear();
            if (hallsList != null)
            {
                hallsList.Clear();
            }
        }
        //________________________________________________________________
        public void DeInitHouses()
        {
            // Only de-initialises; the houses stay in housesList and in the scene.
            foreach (var it in housesList)
            {
                it.DeInit(false, 0f);
            }
        }
        //_________________________________________________________________________
        public void LoadData(List<LDObject> objects)
        {
            // Builds one instance per level record, in list order, and registers it in objectsList
            // and the matching side lists. Each record's path point id is resolved through
            // PathGraph, so the graph must already be loaded or the object gets a null path point.
            Vector3 pos = Vector3.zero;
            GameObject obj;
            BaseObject bObj;
            foreach (var it in objects)
            {
                pos.x = it.pos_x;
                pos.y = it.pos_y;
                // Depth comes from y: each unit of y adds 0.000001 to z, so y = 200 gives the
                // manager's z plus 0.0002, and objects higher on the map get a slightly larger z
                // than lower ones.
                pos.z = transform.position.z + pos.y * (0.000001f);
                // The stored type code is passed through UpdateObjType and written back into the
                // record before the prefab lookup and Init use it.
                it.type = GameConsts.UpdateObjType(it.type);
                GameObject prefab = GetPrefab((ObjectType)it.type);
                obj = Instantiate(prefab, pos, UnityEngine.Quaternion.identity) as GameObject;
                // Instances are parented under this manager, which is also where CreateBuilding
                // puts replacements.
                obj.transform.parent = transform;
                bObj = obj.GetComponent<BaseObject>();
                bObj.ObjectID = it.id;
                bObj.additionalInfo_1 = it.additionalInfo_1;
                bObj.additionalInfo_2 = it.additionalInfo_2;
                
                // Records without a spawn point get Vector3.zero.
                if (it.spawnPoint != null)
                {
                    bObj.spawnPoint = new Vector3(it.spawnPoint.x, it.spawnPoint.y, it.spawnPoint.z);
                }
                else
                {
                    bObj.spawnPoint = Vector3.zero;
                }
                
                bObj.ObjectPathPoint = PathGraph.I.GetPathPointById(it.object_pointId);
                bObj.Init((ObjectType)it.type);
                objectsList.Add(bObj);
                // Houses loaded from data start with no previous house to take workers from.
                if (bObj.IsHouse || bObj.IsFiremanHouse || bObj.IsWizardHouse || bObj.IsHumoristHouse)
                {
                    housesList.Add(bObj as House);
                    (bObj as House).InitWorkers(null);
                }
                if (bObj.IsWaterColumn)
                {
                    waterColumnsList.Add(bObj as WaterColumn);
                }

                // For a duplicate key the first hive loaded is kept; later ones stay in
                // objectsList but are not reachable through this map.
                if (bObj.IsBeeHives && !beehivesList.ContainsKey(bObj.additionalInfo_2))
                {
                    beehivesList.Add(bObj.additionalInfo_2, bObj as Beehives);
                }

                if (bObj.IsObst_Bees && !beesList.ContainsKey(bObj.additionalInfo_2))
                {
                    beesList.Add(bObj.additionalInfo_2, bObj as Bees);
                }
                if (bObj.IsHall)
                {
                    hallsList.Add(bObj as BaseMapObject);
                }
            }
        }
        //_____________________________________________________________
        public GameObject GetPrefab(ObjectType objType)
        {
            // Checks run in a fixed order and the first match wins. Halls are tested before the
            // house ranges, and the sleepyhead and troll before the generic obstacle check, so
            // reordering branches changes which prefab those types get.
            if (GameConsts.IsHall(objType))
            {
                return prefab_hall;
            }
            else if (GameConsts.IsHouse(objType))
            {
                // The list index is the type's offset from the first value of its range:
                // Obj_House01 + 2 selects prefabs_houses[2]. A type past the end of the list
                // throws.
                return prefabs_houses[(int)objType - (int)ObjectType.Obj_House01];
            }
            else if (GameConsts.IsWizardHouse(objType))
            {
                return prefabs_wizardHouses[(int)objType - (int)ObjectType.Obj_WizardHouse01];
            }
            else if (GameConsts.IsFiremanHouse(objType))
            {
                return prefabs_firemanHouses[(int)objType - (int)ObjectType.Obj_FiremanHouse01];
            }
            else if (GameConsts.IsHumoristHouse(objType))
            {
                return prefabs_humoristHouses[(int)objType - (int)ObjectType.Obj_HumoristHouse01];
            }
            else
                if (GameConsts.IsProductionBuilding(objType))
                {
                    // A production type that matches none of the four kinds leaves this block and
                    // goes on to the checks below, ending at prefab_baseObject if nothing else
                    // matches.
                    if (GameConsts.IsMill(objType))
                    {
                        return prefabs_mills[(int)objType - (int)ObjectType.Obj_Mill01];
                    }
                    else if (GameConsts.IsSawmill(objType))
                    {
                        return prefabs_sawmills[(int)objType - (int)ObjectType.Obj_Sawmill01];
                    }
                    else if (GameConsts.IsQuarry(objType))
                    {
                        return prefabs_quarries[(int)objType - (int)ObjectType.Obj_Quarry01];
                    }
                    else if (GameConsts.IsMine(objType))
                    {
                        return prefabs_mines[(int)objType - (int)ObjectType.Obj_Mine01];
                    }
                }
            if (GameConsts.IsFarm(objType))
            {
                return prefab_farm;
            }
            else if (GameConsts.IsObst_Sleepyhead(objType))
            {
                return prefab_sleepyhead;
            }
            else if (GameConsts.IsObst_Troll(objType))
            {
                return prefab_troll;
            }
            else
                if (GameConsts.IsObstacle(objType) || GameConsts.IsResource(objType))
                {
                    return prefab_obstacle;
                }
                else if (objType == ObjectType.Obj_BuildingPlace)
                {
                    return prefab_buildingArea;
                }
                else if (GameConsts.IsDeadTree(objType))
                {
                    return prefab_deadTree;
                }
                else if (GameConsts.IsGardenTree(objType))
                {
                    return prefab_gardenTree;
                }
                else if (GameConsts.IsStoneheadge(objType))
                {
                    return prefab_stoneHeadge;
                }
                else if (GameConsts.IsWaterColumn(objType))
                {
                    return prefab_waterColumn;
                }
                else if (GameConsts.IsMagicTree(objType))
                {
                    return prefab_magicTree;
                }
                else if (GameConsts.IsObst_Bees(objType))
                {
                    return prefab_bees;
                }
                else if (GameConsts.IsBeeHives(objType))
                {
                    return prefab_beehives;
                }
                else if (GameConsts.IsFishNet(objType))
                {
                    return prefab_fishnet;
                }
                else if (GameConsts.IsTower(objType))
                {
                    return prefab_tower;
                }
                else if (GameConsts.IsCastle(objType))
                {
                    return prefab_castle;
                }
                else if (GameConsts.IsWharf(objType))
                {
                    return prefab_wharf;
                }
                else if (GameConsts.IsWaterlily(objType))
                {
                    return prefab_waterlily;
                }
                else if (GameConsts.IsPortal(objType))
                {
                    return prefab_portal;
                }
                else if (GameConsts.IsCableway(objType))
                {
                    return prefab_cableway;
                }
                else if (GameConsts.IsAltar(objType))
                {
                    return prefab_altar;
                }
                else if (GameConsts.IsStatue(objType))
                {
                    return prefab_statue;
                }
                else if (objType == ObjectType.kObject_Enemy_Gremlin)
                {
                    return prefab_gremlin;
                }
                else if (objType == ObjectType.kObject_Enemy_Chest)
                {
                    return prefab_chest;
                }
            // Reached by any type that no check above claims.
            return prefab_baseObject;
        }
        //___________________________________________________________________________________________
        private Dictionary<PathInfo, House> GetHousesWithPathesTo(BaseObject target, List<House> houses, bool ignoreObstacles = false)
        {
            // Returns each reachable house keyed by its path. PathInfo does not override equality,
            // so every path is a distinct key even when two routes match.
            Dictionary<PathInfo, House> tempDict = new Dictionary<PathInfo, House>();
            // A null list means all houses are searched.
            if (houses == null)
            {
                houses = housesList;
            }
            foreach (var it in houses)
            {
                PathInfo tempPath = null;
                // A house that is itself the target gets a one-point path of length 1 instead of a
                // graph search.
                if (it == target)
                {
                    tempPath = new PathInfo();
                    tempPath.Add(target.ObjectPathPoint);
                    tempPath.length = 1.0f;
                }
                else
                {
                    tempPath = PathGraph.I.CalculatePath(it.ObjectPathPoint, target.ObjectPathPoint, ignoreObstacles);
                }
                
                // CalculatePath marks an unreachable target with length PNT_NO_WAY; those houses
                // are left out.
                if (!Mathf.Approximately(tempPath.length, PathPointToFind.PNT_NO_WAY))
                {
                    tempDict.Add(tempPath, it);
                }
            }
            return tempDict;
        }
        //__________________________________________________________________________________________________________
        public Dictionary<PathInfo, House> GetPathesToPerformAction(BaseObject objToWork, List<ResourceType> neededHouseTypes, bool ignoreObstacles = false)
        {
            // Merges, for each needed worker type, the houses of that type reachable from
            // objToWork. A type listed twice adds its houses twice, under separate path keys.
            Dictionary<PathInfo, House> rez = new Dictionary<PathInfo, House>();
            foreach (var it in neededHouseTypes)
            {
                var curHouseType = it;
                var housesOfThisType = housesList.Where(a => a.workerType == curHouseType).ToList();
                Dictionary<PathInfo, House> tempDict = GetHousesWithPathesTo(objToWork, housesOfThisType, ignoreObstacles);
                tempDict.Do(a => rez.Add(a.Key, a.Value));
            }
            return rez;
        }
        //____________________________________________________________________________________________________________
        public bool PathExists(BaseObject objToWork, ResourcesAmount workersAmount)
        {
            // Obstacles are not ignored here, so houses whose only routes pass through obstacle
            // points do not count.
            var availableHouses = GetPathesToPerformAction(objToWork, workersAmount.WorkersTypes, false);
            ResourcesAmount workers = new ResourcesAmount();
            // Sums workersCount per workerType over the reachable houses. For example, two
            // reachable houses of one type with 2 and 3 workers give 5 of that type, which
            // IsEnoughWorkers then compares with the requirement.
            availableHouses.Values.Do(a => workers[a.workerType] += a.workersCount);
            return workers.IsEnoughWorkers(workersAmount);
        }
        //_________________________________________________________________________________
        public void HandleWorkFinished(BaseMapObject obj, ActionType action)
        {
            // The action blocks below are independent ifs checked in order; for resource taking,
            // both the removal block and the creator-reward block can run on one call.
            var res = GameLogicManager.I.GetReward(action, obj);
            if (obj.IsHall && action == ActionType.Act_Res_Take)
            {
                // A hall keeps its place when resources are taken from it. The same amount, with
                // ResetWorkers applied, is subtracted from the hall and added to the player.
                Player.I.DecreaseResources(GameLogicManager.I.GetResourcesAmountForAction(action, obj).ResetWorkers(), obj);
                Player.I.AddResources(GameLogicManager.I.GetResourcesAmountForAction(action, obj).ResetWorkers(), null);
                res = null;
            }
            else
            {
                res = GameLogicManager.I.GetReward(action, obj);
            }
            // Removed or taken objects are destroyed unless they are halls. Ferns stay in place
            // and in objectsList; other objects leave objectsList only when DeInit returns true.
            if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
            {
                if (!obj.IsHall)
                {
                    GameLogicManager.I.BeforeObjectDestroyed(obj);
                    if (!obj.IsFern && obj.DeInit(true, 0.1f))
                    {
                        objectsList.Remove(obj);
                    }
                }
            }
            // A non-hall here is treated as an Obstacle. If it has a creator, its reward comes
            // from the altar table when that creator is an altar, and otherwise from the creator's
            // product reward.
            if (action == ActionType.Act_Res_Take && !obj.IsHall && (obj as Obstacle).creator != ObjectType.Obj_None)
            {
                if ((obj as Obstacle).creator == ObjectType.Obj_Altar)
                {
                    res = ObjectsDataManager.I.GetAltarReward(obj.ObjectType);
                }
                else
                {
                    res = ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product);
                }

            }
            // Demolition replaces the object with a building place at the same position, ID and
            // path point. The object leaves housesList and objectsList before DeInit, and
            // CreateBuilding registers the replacement.
            if (action == ActionType.Act_Obj_Demolish)
            {
                GameLogicManager.I.BeforeObjectDestroyed(obj);
                if (obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse)
                {
                    housesList.Remove(obj as House);
                }
                objectsList.Remove(obj);
                obj.DeInit(true, 0f);
                CreateBuilding(obj, ObjectType.Obj_BuildingPlace);
            }
            if (action == ActionType.Act_Obj_Upgrade)
            {
                BaseMapObject newObj = null;
                // Farms and garden trees are upgraded in place; every other object is swapped for
                // the type GameConsts.GetUpgradeType gives.
                if (obj.IsFarm)
                {
                    newObj = obj;
                    (obj as Farm).Restore();
                }
                else if (obj.IsGardenTree)
                {
                    newObj = obj;
                    (obj as GardenTree).SetState(GardenTree.State.tree);
                }
                else
                {
                    // The upgrade type is read from the old object's type before it is
                    // de-initialised.
                    ObjectType upgradeTo = GameConsts.GetUpgradeType(obj.ObjectType);
                    obj.DeInit(true, 0f);
                    objectsList.Remove(obj);
                    newObj = CreateBuilding(obj, upgradeTo);
                    // CreateBuilding has already added the new house to housesList, so only the
                    // old one is removed here; the new house takes its workers from the old.
                    if (obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse)
                    {
                        (newObj as House).InitWorkers(obj as House);
                        housesList.Remove(obj as House);
                    }
                    else if (obj.IsMill || obj.IsMine || obj.IsSawmill || obj.IsQuarry)
                    {
                        // CreateBuilding copies neither spawnPoint nor product, so they are handed
                        // over here, and the product is reparented under the new building's
                        // transform.
                        ProductionBuilding newProdBuilding = newObj as ProductionBuilding;
                        newProdBuilding.spawnPoint = obj.spawnPoint;
                        newProdBuilding.product = (obj as ProductionBuilding).product;
                        if (newProdBuilding.product != null)
                        {
                            newProdBuilding.product.transform.parent = newProdBuilding.transform;
                        }
                    }
                }
                // Runs for in-place and replaced objects alike, always with the object that now
                // stands at that spot.
                GameLogicManager.I.AfterObjectCreated(newObj);
            }
            if (action == ActionType.Act_Obj_Build)
            {
                BaseMapObject newObj = null;
                // Restorable objects are rebuilt in place; anything else is taken to be a
                // BuildingArea and replaced by the type it was set to build.
                if (obj.IsDeadTree)
                {
                    (obj as DeadTree).Restore();
                    newObj = obj;
                }
                else if (obj.IsGardenTree)
                {
                    (obj as GardenTree).SetState(GardenTree.State.sprout);
                    newObj = obj;
                }
                else if (obj.IsStoneheadge)
                {
                    (obj as Stoneheadge).Restore();
                    newObj = obj;
                }
                else if (obj.IsMagicTree)
                {
                    (obj as MagicTree).Restore();
                    newObj = obj;
                }
                else if (obj.IsWaterColumn)
                {
                    (obj as WaterColumn).Restore();
                    newObj = obj;
                }
                else if (obj.IsBeeHives)
                {
                    (obj as Beehives).Restore();
                    newObj = obj;
                    // Restoring a hive also hides its paired bees and drops them from objectsList
                    // once DeInit returns true; their entry stays in beesList.
                    if (beesList.ContainsKey(obj.additionalInfo_2))
                    {
                        beesList[obj.additionalInfo_2].HideBees();
                        if (beesList[obj.additionalInfo_2].DeInit(true, 0.5f))
                        {
                            objectsList.Remove(beesList[obj.additionalInfo_2]);
                        }
                    }
                    
                }
                else if (obj.IsFishNet)
                {
                    (obj as FishNet).Restore();
                    newObj = obj;
                }
                else if (obj.IsTower)
                {
                    (obj as Tower).Restore();
                    newObj = obj;
                }
                else if (obj.IsWharf)
                {
                    (obj as Wharf).Restore();
                    newObj = obj;
                }
                else if (obj.IsPortal)
                {
                    (obj as Portal).Activate();
                    newObj = obj;
                }
                else if (obj.IsCableway)
                {
                    (obj as Cableway).Restore();
                    newObj = obj;
                }
                else if (obj.IsAltar)
                {
                    (obj as Altar).Restore();
                    newObj = obj;
                }
                else if (obj.IsStatue)
                {
                    (obj as Statue).Restore();
                    newObj = obj;
                }
                else if (obj.IsCastle)
                {
                    (obj as Castle).Restore();
                    newObj = obj;
                }
                else
                {
                    // objToBuild is read before the area is de-initialised and removed.
                    ObjectType buildThis = (obj as BuildingArea).objToBuild;
                    obj.DeInit(true, 0f);
                    objectsList.Remove(obj);
                    newObj = CreateBuilding(obj, buildThis);
                    // Copied here because CreateBuilding does not carry the spawn point over.
                    newObj.spawnPoint = obj.spawnPoint;
                    if (newObj.IsHouse || newObj.IsFiremanHouse || newObj.IsWizardHouse || newObj.IsHumoristHouse)
                    {
                        (newObj as House).InitWorkers(obj as House);
                        res = null;
                    }
                }
                GameLogicManager.I.AfterObjectCreated(newObj);
            }
            // Working a farm re-initialises it.
            if (action == ActionType.Act_Obj_Work && obj.IsFarm)
            {
                (obj as Farm).InitFarm();
            }
        }
        //______________________________________________________________
        public void HandleWorkStarted(BaseMapObject obj, ActionType action)
        {
        }
        //____________________________________________________________________________________
        private BaseMapObject CreateBuilding(BaseObject insteadOf, ObjectType objType)
        {
            // Creates the new instance at the old object's position under this manager and copies
            // its ObjectID and path point, so id and route lookups find the replacement. It
            // removes nothing from the lists; callers do that.
            GameObject prefab = GetPrefab(objType);
            GameObject obj = Instantiate(prefab, insteadOf.transform.position, UnityEngine.Quaternion.identity) as GameObject;
            obj.transform.parent = transform;
            BaseObject bObj = obj.GetComponent<BaseObject>();
            bObj.ObjectID = insteadOf.ObjectID;
            bObj.ObjectPathPoint = insteadOf.ObjectPathPoint;
            bObj.Init(objType);
            objectsList.Add(bObj);
            if (GameConsts.IsHouse(objType) || GameConsts.IsFiremanHouse(objType) || GameConsts.IsWizardHouse(objType) || GameConsts.IsHumoristHouse(objType))
            {
                housesList.Add(bObj as House);
            }
            return bObj as BaseMapObject;
        }
        //________________________________________________________
        private void OnBGColliderClicked()
        {
            // Clears the current selection.
            GameLogicManager.I.ResetSelectedObject();
        }
        //___________________________________________________
        public BaseObject GetObjectById(int id)
        {
            // Linear search; returns null when no object has the id, and the first match when
            // several share it.
            return objectsList.FirstOrDefault(a => a.ObjectID == id);
        }
    }
}
