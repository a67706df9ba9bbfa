/*
 * Drives a unit through a work cycle. StartRunToWorkObject plans a path ending on a free work
 * point, and OnWorkObjectReached picks the action time and starts the AnimateWork coroutine.
 * OnWorkComplete then computes the reward and either sends the unit home or leaves it idle with a
 * delayed return. OnReturnedToHouse hides the unit, pays its reward to the player and raises
 * unitReturnedHome_event. The shared isStunned flag blocks RunToHouse and pauses the work timer
 * until DoStun's scheduled recovery clears it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class Unit : BaseMoveableObject
	{
	    [Header("Unit Fields")]
	    public GameObject effect_stun;
	    public GameObject effect_speedBoost;
	    public GameObject effect_slowDown;
        /// <summary>
        /// Raised at the end of OnReturnedToHouse, after the reward has been handed over.
        /// </summary>
        public event Action unitReturnedHome_event;
	
	    public ResourceType unitType;
	
	    [HideInInspector]
	    public WorkPoint workPoint;
	
	    public House objectHouse;
	
        /// <summary>
        /// Ends the open-ended work loop in AnimateWork when objectToWorkHaveAnimation is set;
        /// OnWorkComplete resets it to false.
        /// </summary>
        public bool needToStopWork;
        /// <summary>
        /// When true, AnimateWork ignores its duration and runs until needToStopWork is set, and
        /// the character model is hidden while the unit works.
        /// </summary>
        public bool objectToWorkHaveAnimation;
        /// <summary>
        /// Read once by OnWorkComplete to choose between running home at once and idling, then
        /// cleared.
        /// </summary>
        public bool needToReturnHomeAfterWork;
	
	    public ActionType currentAction;

        public bool isAtHome = false;
	
	    public bool IsFree
	    {
	        get
	        {
	            return this.isFree;
	        }
	    }

        public bool isStunned = false;

        protected List<GameObject> animationRelatedObjects = new List<GameObject>();
        protected bool isFree = true;

        public WorkPanel currWorkPanel;
        /// <summary>
        /// Resources gathered so far; paid to the player and replaced with an empty amount in
        /// OnReturnedToHouse.
        /// </summary>
        public ResourcesAmount currReward = new ResourcesAmount();
	
	    protected float prevAnimTime = 0f;
	
	    protected override void Start()
	    {
	        base.Start();
	
	        if (effect_stun)
	        {
	            effect_stun.SetActive(false);
	        }
		
	        if (effect_speedBoost)
	        {
	            effect_speedBoost.GetComponent<TrailRenderer>().time = 0.5f;
	            // The trail is visible at spawn only if the movement speed boost is already
	            // running.
	            effect_speedBoost.SetActive(BoostsManager.I.boosts[BoostsManager.BoostType.MovementSpeed].isWorking);
	        }

	        if (effect_slowDown)
	        {
	            effect_slowDown.SetActive(false);
	        }
		
	        // Lets HandleGameTimeScaleChanged freeze and resume the animator when game time
	        // pauses.
	        AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
	    }

        /// <summary>
        /// Hash of the animator state saved when game time reaches zero; -1 means there is nothing
        /// to resume.
        /// </summary>
        protected int prevAnimNameHash = -1;

        #region Path
        /// <summary>
        /// Takes the base path, which needs at least two points, and swaps its final point for the
        /// free work point closest to the second-to-last point. Any work point this unit held
        /// before is released first and the new one is claimed, so the unit holds at most one point
        /// at a time.
        /// </summary>
        protected override PathInfo GetPathToObject(BaseObject obj)
        {
            PathInfo pathInfo = base.GetPathToObject(obj);
            if (this.workPoint != null)
            {
                if (this.workPoint.CurrentWorker == this)
                {
                    this.workPoint.CurrentWorker = null;
                }
            }
            this.workPoint = obj.GetClosestFreeWorkPoint(pathInfo[pathInfo.Count - 2].PointPosition);
            pathInfo.RemoveAt(pathInfo.Count - 1);
            this.AddWorkPointToPath(pathInfo, this.workPoint);
            this.workPoint.CurrentWorker = this;
            return pathInfo;
        }

        protected void AddWorkPointToPath(PathInfo aPath, WorkPoint aWorkPoint)
        {
            PathPoint item = new PathPoint();
            item.PointID = -1;
            Vector3 pos = aWorkPoint.visualPoint.position;
            // Copies the depth of the path's first point so the appended point lies in the same z
            // plane as the rest of the path.
            pos.z = aPath[0].PointPosition.z;
            item.PointPosition = pos;
            aPath.Add(item);
        }
        #endregion

        #region Work

        public virtual void StartRunToWorkObject(BaseObject objTowork)
        {
            // Cancels the idle return-home timer scheduled by OnWorkComplete so it cannot
            // interrupt the new job.
            Schedule.RemoveAction(this.RunToHouse);

            this.animationRelatedObjects.Do(a => a.SetActive(false));
            
            this.target = objTowork;
            this.curPath = this.GetPathToObject(target);
            
            this.RunToWorkObject(OnWorkObjectReached);
        }

        /// <summary>
        /// Order matters here. The earlier reward is saved and currReward reset, so the multiplier
        /// applies only to this job's reward before the saved amount is added back. Example: 5 wood
        /// pending, this job gives 2 wood, multiplier 3: the 2 becomes 6, plus 5 gives 11.
        /// </summary>
        protected virtual void OnWorkComplete()
        {
            {
                var mapObject = this.target as BaseMapObject;
                if (mapObject != null)
                {
                    mapObject.WorkFinished(this, currentAction);
                }
            }
            
            ResourcesAmount pendingReward = this.currReward;
            this.currReward = new ResourcesAmount();

            ActionsQueueManager.I.WorkerFinishedWork(this, currentAction, target);
            var obstacle = this.target as Obstacle;
            
            // Obstacles created by another object use that creator's reward: altar-created ones
            // give one unit of the matching resource, and others give the creator's production
            // reward. Building gives no reward.
            if (obstacle != null
                && obstacle.creator != ObjectType.Obj_None)
            {
                if (obstacle.creator == ObjectType.Obj_Altar)
                {
                    if (this.target.ObjectType == ObjectType.Res_Food)
                    {
                        this.currReward[ResourceType.Res_Food]++;
                    }
                    else if (this.target.ObjectType == ObjectType.Res_Wood)
                    {
                        this.currReward[ResourceType.Res_Wood]++;
                    }
                    else if (this.target.ObjectType == ObjectType.Res_Gem)
                    {
                        this.currReward[ResourceType.Res_Gem]++;
                    }
                    else if (this.target.ObjectType == ObjectType.Res_Stone)
                    {
                        this.currReward[ResourceType.Res_Stone]++;
                    }
                }
                else
                {
                    this.currReward.AddResources(ObjectsDataManager.I.GetReward(obstacle.creator, ActionType.Act_Res_Product));
                }
            }
            else if (this.currentAction != ActionType.Act_Obj_Build)
            {
                this.currReward.AddResources(GameLogicManager.I.GetReward(this.currentAction, this.target));
            }
	
            if (this.target.RewardMultiplier > 1)
            {
                this.currReward.stone *= this.target.RewardMultiplier;
                this.currReward.food *= this.target.RewardMultiplier;
                this.currReward.wood *= this.target.RewardMultiplier;
                this.currReward.gem *= this.target.RewardMultiplier;
            }
            this.currReward.AddResources(pendingReward);
            
            this.SetVisibleCharacterModel(true);

            this.currentAction = ActionType.Act_None;
            objectToWorkHaveAnimation = false;
            needToStopWork = false;
	
            // Otherwise the unit stays free and idle where it is and walks home after 2 seconds,
            // unless a new job or a stun cancels the timer first.
            if (this.needToReturnHomeAfterWork)
            {
                this.RunToHouse();
            }
            else
            {
                this.isFree = true;
                this.PlayAnimation(ActionType.Act_None, "idle");
                this.curRunCoroutine = null;

                Schedule.Action(this.RunToHouse, 2.0f, true);
            }
	
            needToReturnHomeAfterWork = false;
        }

        #endregion
	
	    #region Return Home
	
	    protected virtual void RunToWorkObject(System.Action callback)
	    {
	        this.isFree = false;
	        this.StartRunToObject(callback, curPath, this.target);
	    }
	
	    protected virtual void RunToHouse()
	    {
	        // A stunned unit stays put; DoStun's recovery calls this again if the unit is still
	        // free and not running.
	        if (this.isStunned)
		        return;
		    
	        this.curPath = this.GetPathToObject(this.objectHouse);
	        this.StartRunToObject(this.OnReturnedToHouse, this.curPath, this.objectHouse);
	    }
	
	    protected virtual void OnReturnedToHouse()
	    {
	        this.isFree = true;
	        
	        this.gameObject.SetActive(false);
		
	        // Future paths start from the house's own path point.
	        objectPathPoint = this.objectHouse.ObjectPathPoint;
		
	        this.objectHouse.HandleWorkerReturnedHome(this);
		
	        if (currReward != null)
	        {
	            Player.I.AddResources(currReward, transform.position);
	            currReward = new ResourcesAmount();
	        }
		
	        if (this.unitReturnedHome_event != null)
	        {
	            this.unitReturnedHome_event();
	        }
	    }
	
	
        /// <summary>
        /// Building sites time the action by the building being built, not by the site itself. When
        /// the data table gives zero, a per-action default is used. Removing an obstacle that is a
        /// resource uses the take time instead.
        /// </summary>
        protected virtual void OnWorkObjectReached()
        {
            {
                var mapObject = this.target as BaseMapObject;
                if (mapObject != null)
                {
                    mapObject.WorkerArrived(this);
                }
            }

            ActionsQueueManager.I.WorkerArrived(this, currentAction, target);

            if (objectToWorkHaveAnimation)
            {
                this.SetVisibleCharacterModel(false);
            }
	
            var objectType = this.target.ObjectType;
		
            if (objectType == ObjectType.Obj_BuildingPlace && this.currentAction == ActionType.Act_Obj_Build)
            {
                objectType = (this.target as BuildingArea).objToBuild;
            }
	
            float actionTime = ObjectsDataManager.I.GetActionTime(objectType, this.currentAction);
            if (Mathf.Approximately(actionTime, 0f))
            {
                actionTime = GameConsts.GetActionTime(this.currentAction);
                if (this.currentAction == ActionType.Act_Obst_Remove && this.target.IsResource)
                {
                    actionTime = GameConsts.GetActionTime(ActionType.Act_Res_Take);
                }
            }
		
            StartCoroutine(this.AnimateWork(actionTime, OnWorkComplete));
        }
        #endregion

	    protected override void ResetAnimationRelatedObjects()
	    {
	        animationRelatedObjects.Do(a => a.SetActive(false));
	    }

        #region Animation

        /// <summary>
        /// Waits for every worker on the target to arrive and for any stun to end before it plays
        /// the action animation. Progress advances by game delta time times the work speed
        /// coefficient, so with coefficient 2 a 10 second action ends after 5 game seconds. A stun
        /// pauses progress without resetting it.
        /// </summary>
        protected virtual IEnumerator AnimateWork(float duration, System.Action callback)
        {
            this.PlayAnimation(ActionType.Act_None, "idle");

            {
                var mapObject = this.target as BaseMapObject;
                if (mapObject != null)
                {
                    while (mapObject.IsAllWorkersArrived == false)
                        yield return new WaitForFixedUpdate();
                }
            }
            
            while (isStunned == true)
            {
                yield return new WaitForEndOfFrame();
            }

            {
                this.PlayAnimation(currentAction);
            }

            this.CallSoundAccordingToAction(this.currentAction);

            // Animation-driven work ends only when needToStopWork is set, so duration here feeds
            // only the countdown display.
            if (objectToWorkHaveAnimation)
            {
                float curDuration = 0f;
                while (!needToStopWork)
                {
                    while (isStunned == true) { yield return new WaitForEndOfFrame(); }
                    curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
                    if (currWorkPanel != null)
                    {
                        currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(duration - curDuration));
                    }
                    yield return new WaitForFixedUpdate();
                }
            }
            else
            {
                float curDuration = 0f;
                while (curDuration < duration)
                {
                    while (isStunned == true) { yield return new WaitForEndOfFrame(); }
                    curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
                    if (currWorkPanel != null)
                    {
                        currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(duration - curDuration));
                    }
                    yield return new WaitForEndOfFrame();
                }
            }

            if (callback != null)
            {
                callback();
            }
        }

        protected virtual void CallSoundAccordingToAction(ActionType actType)
        {

        }

        /// <summary>
        /// A time scale of zero saves the state and normalized time of layer 0 and shows idle. The
        /// next nonzero scale restores that state from the saved point once.
        /// </summary>
        protected virtual void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null)
                return;
	
            if (Mathf.Approximately(val, 0f))
            {
                this.prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                this.prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

                animator.Play("idle");
                
                return;
            }
	
            if (prevAnimNameHash != -1)
            {
                animator.Play(prevAnimNameHash, 0, prevAnimTime);
                this.prevAnimNameHash = -1;
                this.prevAnimTime = 0f;
            }
        }

        #endregion

        #region Abilities

        int animationBeforeStun;

        /// <summary>
        /// Must run before DoStun, because it records the animation that DoStun's recovery restores
        /// and cancels the pending return home.
        /// </summary>
        public virtual void StopBeforeStun()
        {
            this.isRunPaused = true;
            this.isStunned = true;
            Schedule.RemoveAction(this.RunToHouse);
            animationBeforeStun = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
            animator.Play("idle");
        }

        /// <summary>
        /// After 5 seconds the unit recovers: stun is cleared, movement resumes, the saved
        /// animation plays, and a free unit with no active run goes home.
        /// </summary>
        public virtual void DoStun()
        {
            if (this.unitType == ResourceType.Res_Worker)
            {
                animator.Play("Stun");
            }
            else if (this.unitType == ResourceType.Res_Wizard)
            {
                animator.Play("idle");
            }

            if (effect_stun) effect_stun.SetActive(true);
            Schedule.Action(() =>
            {
                isStunned = false;
                if (effect_stun) effect_stun.SetActive(false);
                this.isRunPaused = false;
                animator.Play(animationBeforeStun);

                if (this.isFree && this.curRunCoroutine == null)
                {
                    this.RunToHouse();
                }
            }, 5f, true);
        }

        #endregion
	}
}
