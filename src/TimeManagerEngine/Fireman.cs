/*
 * Drives a worker unit that waters garden trees, chases gremlins away and clears waterlily and
 * fern obstacles. For a garden tree when it holds no water, RunToWorkObject first picks a water
 * column and queues there. WaterColumnReached waits until the fireman heads the queue, and
 * WaterColumn_GetWater then walks to the water point, fills up, sets haveWater and starts the run
 * to the target again. Against a gremlin, AnimateWork hands control to the gremlin, which calls
 * back OnGremlinReached to start the honk. The animation events HonkOnEnemyDone and HonkFinished
 * send the gremlin home and then finish or resume the job. GetAnimationNameAndEnableObjects maps
 * actions to clips and switches the bucket and pipe props to match haveWater.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace TimeManagerEngine
{
	public class Fireman : Unit
    {
        [Header("Fireman Fields")]
        public GameObject bucket;
        public GameObject bucket_idle;
        public GameObject pipe;

        /// <summary>
        /// Set after filling at a water column and cleared in OnWorkComplete. It switches
        /// RunToWorkObject to the direct route and changes which clips and props are used.
        /// </summary>
        public bool haveWater = false;
        public WaterColumn targetWaterColumn;    

        protected override void Start()
        {
            base.Start();

            ObjectsManager.I.firemans.Add(this);

            bucket.gameObject.SetActive(false);
            pipe.gameObject.SetActive(false);
            bucket_idle.gameObject.SetActive(false);

			animationRelatedObjects.Add(bucket);
			animationRelatedObjects.Add(bucket_idle);
			animationRelatedObjects.Add(pipe);
        }

		public WorkPoint waterColumnWorkPoint = null;
        protected override void RunToWorkObject(Action callback)
        {
            isFree = false;
			// A gremlin target is frozen in place before the fireman sets off.
			if (target && target is Gremlin) {
				(target as Gremlin).PrepareForFireman ();
			}
            bool isGarden = target.IsGardenTree;
			waterColumnWorkPoint = null;
            if (isGarden && !haveWater)
            {
                // Only columns that are not destroyed and have a route count. They are ordered by
                // queue length and narrowed to those tied with the shortest queue, then the
                // shortest path among them wins. For example, queues 0, 0, 2 with path lengths 10,
                // 7, 3 pick the column with queue 0 and length 7.
                Dictionary<WaterColumn, PathInfo> columnPaths = ObjectsManager.I.waterColumnsList.Where(a => !a.isDestroyed).ToDictionary(a => a, a => PathGraph.I.CalculatePath(this.ObjectPathPoint, a.ObjectPathPoint));
                List<WaterColumn> columns = columnPaths.Keys.Where(a => columnPaths[a].length != PathPointToFind.PNT_NO_WAY).SortBy((a, b) => a.queue.Count < b.queue.Count).ToList();
                columns = columns.Where(a => a.queue.Count == columns[0].queue.Count).ToList();
                PathInfo minPath = null;
				targetWaterColumn = null;
                foreach (WaterColumn col in columns)
                {
                    PathInfo path = columnPaths[col];
                    if (path.length != PathPointToFind.PNT_NO_WAY)
                    {
                        if (minPath == null || path.length < minPath.length)
                        {
                            targetWaterColumn = col;

                            minPath = path;
                        }
                    }

                }
                // If no column is reachable, no run is started here.
                if (targetWaterColumn != null)
                {
					// The queue slot is reserved and the fireman joins the queue before moving, so
					// firemen that choose later see the longer queue.
					waterColumnWorkPoint = targetWaterColumn.GetFreeQueuePoint();
					waterColumnWorkPoint.CurrentWorker = this;
                    targetWaterColumn.queue.Add(this);
                    curPath = GetPathToPoint(targetWaterColumn.ObjectPathPoint);
                    AddWorkPointToPath(curPath, waterColumnWorkPoint);
                    StartRunToObject(WaterColumnReached, curPath, targetWaterColumn);
                }
            }
            else
            {
                curPath = GetPathToObject(target);
                base.RunToWorkObject(callback);
            }
        }

		protected void WaterColumnReached(){
			StartCoroutine (WaterColumn_waitQueue (WaterColumn_StartGetWater));
		}

        protected IEnumerator WaterColumn_waitQueue(Action callback)
        {
            PlayAnimation(ActionType.Act_None, "idle");
            // Polls every 0.1 seconds until this fireman is first in the column's queue.
            while (targetWaterColumn.queue[0] != this)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.1f);
            if (callback != null)
            {
                callback();
            }
        }
        protected void WaterColumn_StartGetWater()
        {
            StartCoroutine(WaterColumn_GetWater());
        }
        protected IEnumerator WaterColumn_GetWater()
        {
			// The queue slot is given up and the column's water point is claimed instead.
			waterColumnWorkPoint.CurrentWorker = null;
			waterColumnWorkPoint= targetWaterColumn.waterPoint;
			waterColumnWorkPoint.CurrentWorker = this;
			// A two-point path straight from the current position to the water point, with
			// negative IDs, skips the path graph. Both points keep the depth of the current path
			// point.
			PathInfo path = new PathInfo();
			PathPoint startPoint = new PathPoint();
			startPoint.PointID = -1;
			Vector3 startPos = transform.position;
			startPos.z = ObjectPathPoint.PointPosition.z;
			startPoint.PointPosition = startPos;

			path.Add (startPoint);

			PathPoint endPoint = new PathPoint();
			endPoint.PointID = -2;
			Vector3 endPos = waterColumnWorkPoint.visualPoint.position;
			endPos.z = ObjectPathPoint.PointPosition.z;
			endPoint.PointPosition = endPos;
			path.Add (endPoint);

			yield return StartCoroutine (RunToObject(null, path, targetWaterColumn));

			PlayAnimation(ActionType.Act_None, "idle");
            targetWaterColumn.bucket.SetActive(true);
            AudioManager.I.PlaySound(AudioClipId.sound_well);
            // Filling takes 2 seconds divided by the work-speed coefficient (1 second at a
            // coefficient of 2) and then waits out any game pause.
            yield return new WaitForSeconds(2 / BoostsManager.I.WorkSpeedCoeff);
            while (AppTimer.I.gameTimeScale == 0)
            {
                yield return 0;
            }
            targetWaterColumn.bucket.SetActive(false);
			waterColumnWorkPoint.CurrentWorker = null;
            // Leaving the queue lets the next fireman's wait loop go on.
            targetWaterColumn.queue.Remove(this);

            haveWater = true;
            // With haveWater now true, the next RunToWorkObject takes the direct branch to the
            // tree.
            StartRunToWorkObject(target);
        }

        protected override IEnumerator AnimateWork(float duration, Action callback)
        {
            if (target.IsGremlin)
            {
                if (target == null)
                {
                    OnWorkComplete();
                    return null;
                }
                (target as Gremlin).FiremanReached(this);
                // The gremlin drives the rest of the encounter through OnGremlinReached, so no
                // work animation runs here.
                return EmptyAnimateWork(duration, callback);
            }
            else
            {
                objectToWorkHaveAnimation = true;
                return base.AnimateWork(duration, callback);
            }

        }

        public IEnumerator EmptyAnimateWork(float duration, Action callback)
        {
            yield break;
        }

        public void WaterHitFinished()
        {
            needToStopWork = true;
        }

        protected override void OnWorkComplete()
        {
            // Every finished job empties the bucket, frees the fireman and flags a return home.
            needToReturnHomeAfterWork = true;
            haveWater = false;
            isFree = true;
            base.OnWorkComplete();
        }

        public void OnGremlinReached(Gremlin enemy)
        {
            ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, enemy); //удаляем задачу сломать
            // Any other fireman sent after the same gremlin is sent home, so only this one deals
            // with it.
            foreach (Fireman fireman in ObjectsManager.I.firemans)
            {
                if (fireman == this)
                {
                    continue;
                }
                if (fireman.target == enemy)
                {
                    fireman.RunToHouse();
                }

            }
            // The current run is stopped so the honk plays where the fireman stands.
            if (curRunCoroutine != null)
            {
                StopCoroutine(curRunCoroutine);
            }
            PlayAnimation(ActionType.Act_None, "honk");
            currentEnemy = enemy;
			LookAt (enemy.transform.position);
            // A water point still held at a column is released so the column can serve others.
            if (waterColumnWorkPoint != null && waterColumnWorkPoint.CurrentWorker == this)
            {
                waterColumnWorkPoint.CurrentWorker = null;
            }
        }
        private Gremlin currentEnemy;

        public void HonkOnEnemyDone()
        {
            // Mid-honk event: the gremlin is sent to spawn, unless the honk was aimed at a
            // waterlily or no gremlin was met.
            if (target.IsWaterlily || currentEnemy == null)
            {
                return;
            }
            currentEnemy.RunToSpawnPoint();
        }
        public void HonkFinished()
        {
            // The job ends if the honk was the job itself: the gremlin target, a waterlily, or a
            // fern, which is opened first. A honk at a gremlin met on the way resumes the run, or
            // sends the fireman home if he is free.
            if (target == currentEnemy || target.IsWaterlily || target.IsFern)
            {
                if (target.IsFern)
                {
                    (target as Obstacle).FernOpened();
                }
                OnWorkComplete();
            }
            else
            {
                if (!isFree)
                {
                    RunToWorkObject(OnWorkObjectReached);
                }
                else
                {
                    RunToHouse();
                }
            }
        }

        protected override void CallSoundAccordingToAnimation (string animName)
        {
            if (animName.Equals("hit"))
            {
                AudioManager.I.PlaySound(AudioClipId.sound_fireman_water);
            }
            else if (animName.Equals("honk"))
            {
                AudioManager.I.PlaySound(AudioClipId.sound_fireman_horn);
            }
        }
        protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
        {
            string res = null;
            // Checks run in order. Watering with water gives hit, clearing a waterlily or fern
            // gives honk, and anything else falls back to the base mapping; the result is then
            // adjusted for the bucket.
            if(action == ActionType.Act_Obj_Upgrade && haveWater)
            {
                bucket.SetActive(true);
                res = "hit";
            }

            if (action == ActionType.Act_Obst_Remove)
            {
                if (target.IsWaterlily || target.IsFern)
                {
                    res = "honk";
                }
            }
            if (string.IsNullOrEmpty(res))
            {
                res = base.GetAnimationNameAndEnableObjects(action, animName);
            }
          
            // A run with water uses the runVedro clip with the bucket shown; idle with water swaps
            // the bucket for bucket_idle.
            if (res == "Run" && haveWater)
            {
                bucket.SetActive(true);
                res = "runVedro";
            }
            if (res == "idle" && haveWater)
            {
                bucket.SetActive(false);
                bucket_idle.SetActive(true);
            }
            // Honk always shows the pipe and hides the carried bucket, and keeps bucket_idle
            // visible if water is held.
            if(res == "honk")
            {
                pipe.SetActive(true);
                bucket.SetActive(false);
                if (haveWater)
                {
                    bucket_idle.SetActive(true);
                }
            }
            return res;
        }
    }
}
