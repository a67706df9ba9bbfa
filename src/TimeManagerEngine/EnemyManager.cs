/*
 * Keeps the level's enemy definitions, gremlins and chests, each with a path, a spawn delay and a
 * list of objects that must be gone before it appears. LoadData turns level data into EnemyInfo
 * records, resolving object and path point ids, and subscribes to object destruction so those
 * lists shrink as objects disappear. Update adds game time for each eligible enemy that has not
 * spawned and instantiates its prefab once the delay is reached. HandleEnemyDestroyed drops the
 * instance and raises events, and ClearAll resets all state and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TimeManagerEngine
{
    public class EnemyManager : wqLocalSingletonBehaviour<EnemyManager>
    {
        [Serializable]
        public class EnemyPathPoint
        {
            public PathPoint point;
            public int delay;
            public bool isOneShot;
        }

        [Serializable]
        public class EnemyPath
        {
            public List<EnemyPathPoint> points = new List<EnemyPathPoint>();
        }

        [Serializable]
        public class EnemyObjectToRemove 
        {
            public BaseObject obj;
        }

        [Serializable]
        public class EnemyStartConditions
        {
            public List<EnemyObjectToRemove> objectsToRemove = new List<EnemyObjectToRemove>();
        }

        [Serializable]
        public class EnemyInfo
        {
            public int id;
            public ObjectType objectType;
            public EnemyPath path;
            
            public EnemyStartConditions conditions;

            public int delay;
            public EnemyInfo()
            {
                // The id is a non-negative hash-based default; LoadData replaces it with the
                // level's id.
                id = Mathf.Abs(GetHashCode());
                path = new EnemyPath();
                conditions = new EnemyStartConditions();
            }
        }

        public List<EnemyInfo> enemies = new List<EnemyInfo>();
        /// <summary>
        /// Keyed by EnemyInfo reference. An entry exists only while that enemy's instance is alive,
        /// which is how Update avoids spawning it twice.
        /// </summary>
        public Dictionary<EnemyInfo, BaseMoveableObject> enemyInstances = new Dictionary<EnemyInfo, BaseMoveableObject>();
        /// <summary>
        /// Game time built up by each enemy since its conditions were met, added on its first
        /// eligible frame.
        /// </summary>
        private Dictionary<EnemyInfo, float> delays = new Dictionary<EnemyInfo, float>();
        
        public event Action<Gremlin> gremlinWasCreated_event;
        public event Action gremlinWasDestroied_event;

        public event Action gremlinAchievement;

        public event Action<Chest> chestCreated_event;
        public event Action chestDestoyed;

        public override void DoAwake()
        {
            base.DoAwake();
        }

        public override void OnDestroy()
        {
            // Dropping all subscribers stops handlers from other objects from being held or called
            // once this manager is gone.
            gremlinWasCreated_event = null;
            gremlinWasDestroied_event = null;
            chestCreated_event = null;
            chestDestoyed = null;
            gremlinAchievement = null;
            base.OnDestroy();
        }

        public void ClearAll()
        {
            enemies.Clear();
            enemyInstances.Values.Do(a => Destroy(a.gameObject));
            enemyInstances.Clear();
            delays.Clear();
            // LoadData adds this handler on every call, so ClearAll should run before a second
            // LoadData, or the handler fires twice.
            GameLogicManager.Instance.event_beforeObjectDestroyed -= HandleObjectDestroyed;
        }

        public void LoadData(List<LDEnemyInfo> ldEnemies)
        {
            foreach (LDEnemyInfo ldInfo in ldEnemies)
            {
                EnemyInfo info = new EnemyInfo();

                info.id = ldInfo.id;
                info.objectType = (ObjectType)ldInfo.objectType;
                info.delay = ldInfo.delay;

                foreach (LDEnemyObjectToRemove ldObjToRemove in ldInfo.conditions.objectsToRemove)
                {
                    EnemyObjectToRemove objToRemove = new EnemyObjectToRemove();
                    objToRemove.obj = ObjectsManager.Instance.GetObjectById(ldObjToRemove.obj_id);
                    info.conditions.objectsToRemove.Add(objToRemove);
                }

                foreach (LDEnemyPathPoint lpPoint in ldInfo.path.points)
                {
                    EnemyPathPoint pathPoint = new EnemyPathPoint();
                    pathPoint.delay = lpPoint.delay;
                    pathPoint.point = PathGraph.Instance.GetPathPointById(lpPoint.globalPathPoint_id);
                    pathPoint.isOneShot = lpPoint.isOneShot;
                    info.path.points.Add(pathPoint);
                }
                // Outside level 12 each chest is kept with even odds, since Random.Range(0, 2) on
                // ints returns 0 or 1. A skipped chest never enters enemies.
                if (Player.I.CurrentLevel != 12 && info.objectType == ObjectType.kObject_Enemy_Chest)
                {
                    if (UnityEngine.Random.Range(0,2) == 0)
                    {
                        Debug.LogWarning("Chest skipped");
                        continue;
                    }
                }
                enemies.Add(info);

            }
            GameLogicManager.Instance.event_beforeObjectDestroyed += HandleObjectDestroyed;

        }

        private void HandleObjectDestroyed(BaseObject obj)
        {
            // Raised before destruction, this drops every condition entry pointing at the
            // destroyed object, across all enemies.
            enemies.Do(a => a.conditions.objectsToRemove.RemoveAll(b => b.obj == obj));
        }

        /// <summary>
        /// A gremlin's info stays in enemies, so once its instance and delay entries are removed,
        /// Update counts its delay from zero and spawns it again. A chest's info is also removed
        /// from enemies, so it never returns. Passing false suppresses only the achievement event.
        /// </summary>
        public void HandleEnemyDestroyed(BaseObject enemy, bool _giveAchievement = true)
        {
            if (enemy.IsGremlin)
            {
                // The ContainsKey check makes repeated calls for the same enemy do nothing.
                if (enemyInstances.ContainsKey((enemy as Gremlin).info))
                {
                    enemyInstances.Remove((enemy as Gremlin).info);
                    delays.Remove((enemy as Gremlin).info);

                    if (gremlinWasDestroied_event != null)
                    {
                        gremlinWasDestroied_event();
                    }
                    if (_giveAchievement && gremlinAchievement != null)
                    {
                        gremlinAchievement();
                    }
                }
            }
            else if (enemy is Chest)
            {
                if (enemyInstances.ContainsKey((enemy as Chest).info))
                {
                    enemyInstances.Remove((enemy as Chest).info);
                    delays.Remove((enemy as Chest).info);
                    enemies.Remove((enemy as Chest).info);

                    if (chestDestoyed != null)
                    {
                        chestDestoyed();
                    }
                }
            }
        }

        void Update()
        {
            // An enemy is eligible when none of its condition entries still holds a non-null
            // object; an empty list qualifies at once.
            List<EnemyInfo> checkInfo = enemies
                .Where(a => !a.conditions.objectsToRemove.Any(b => b.obj != null))
                .ToList();

            checkInfo.RemoveAll(a => enemyInstances.ContainsKey(a));

            foreach (EnemyInfo info in checkInfo)
            {
                if (!delays.ContainsKey(info))
                {
                    delays.Add(info, 0f);
                }

                // Counting starts only once conditions hold. With delay 5, the enemy spawns on the
                // first frame where the summed gameDTime reaches 5.
                delays[info] += AppTimer.I.gameDTime;

                if (delays[info] >= info.delay)
                {
                    // The delays entry is left in place after spawning and removed in
                    // HandleEnemyDestroyed, so a respawn counts from zero.
                    GameObject prefab = ObjectsManager.I.GetPrefab(info.objectType);
                    GameObject go = (GameObject)Instantiate(prefab);
                    if (info.objectType == ObjectType.kObject_Enemy_Gremlin)
                    {
                        Gremlin gremlin = go.GetComponent<Gremlin>();
                        gremlin.info = info;
                        gremlin.Init(info.objectType);

                        // Registering the instance before raising events means listeners already
                        // see it in enemyInstances.
                        enemyInstances.Add(info, gremlin);
                        AudioManager.I.PlaySound(AudioClipId.sound_enemy_appear);

                        if (gremlinWasCreated_event != null)
                        {
                            gremlinWasCreated_event(gremlin);
                        }
                    }
                    else if (info.objectType == ObjectType.kObject_Enemy_Chest)
                    {
                        Chest chest = go.GetComponent<Chest>();
                        chest.info = info;
                        chest.Init(info.objectType);

                        // Chests get no spawn sound, unlike gremlins.
                        enemyInstances.Add(info, chest);

                        if (chestCreated_event != null)
                        {
                            chestCreated_event(chest);
                        }
                    }
                }
            }
        }
    }
}
