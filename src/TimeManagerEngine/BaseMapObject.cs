/*
 * Manages a map object that workers walk to and act on: it tracks work points and who occupies
 * them, shows a hover info panel after a delay, and runs the work cycle. WorkerArrived marks each
 * arrival. Once the arrived count equals neededWorkers, it notifies ObjectsManager, starts an
 * effect and the work animation, and places a progress panel. WorkFinished undoes this when the
 * last arrived worker leaves. Progress panels from all instances share one static list so that
 * overlapping panels can be pushed apart.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// One spot where a single worker stands; visualPoint gives its position.
	/// </summary>
	[System.Serializable]
	public class WorkPoint
	{
		public	Transform	visualPoint;
		private Unit		currentWorker;
		public	bool		isWorkerArrived;

		public Unit CurrentWorker
		{
			get{return currentWorker;}
			// Clearing the worker also clears the arrival flag, so a freed point never counts
			// toward IsAllWorkersArrived.
			set
			{
				currentWorker = value;
				if(currentWorker == null)
				{
					isWorkerArrived = false;
				}
			}
		}
		public bool IsFree
		{
			get{return currentWorker == null;}
		}
	}

    public class BaseMapObject : BaseObject
    {
        [Header("BaseMapObject Fields")]
        public List<WorkPoint>	workPoints;
        public BuildingAnimation workAnim;

        protected float showInfoDelay = 0.5f;
        protected bool isNeedShowInfo;
        protected bool isInfoShowed;
        protected float currShowInfoDelay;
		private WorkPanel currWorkPanel;

        /// <summary>
        /// Flipped on each click; nothing else in this class changes it.
        /// </summary>
        private bool              m_IsInTaskQueue;
        public	int				  neededWorkers { get; set; }

        public	event System.Action workFinished_event;

		private bool highlightIsInProgress;

		/// <summary>
		/// Points of workers that have arrived for the current job, used to place the progress
		/// panel; cleared when the job ends.
		/// </summary>
		private List<WorkPoint> arrivedPoints = new List<WorkPoint>();

		protected EffectBase effect;
		/// <summary>
		/// Shared by every instance, and any object's Init empties it.
		/// </summary>
		private static List<WorkPanel> workPanels = new List<WorkPanel>();
		protected Vector3 effectPos = Vector3.zero;

		#region Global Getters
		public bool IsInTaskQueue
		{
			get
			{
				return m_IsInTaskQueue;
			}
		}

		public bool IsAllWorkersArrived
		{
			// False while neededWorkers is 0, so an object with no job never counts as fully
			// staffed.
			get{return neededWorkers != 0 && workPoints.Count(a => a.isWorkerArrived) == neededWorkers;}
		}
		#endregion

		public override void Init(ObjectType objType)
        {
            base.Init(objType);
			workPanels.Clear();
        }

		public override WorkPoint GetClosestFreeWorkPoint(Vector3 workerPosition)
		{
			// Orders points by squared distance to the worker and returns the nearest free one, or
			// null if every point is taken.
			return workPoints.SortBy((a, b) => Vector3.SqrMagnitude(a.visualPoint.position - workerPosition).CompareTo(Vector3.SqrMagnitude(b.visualPoint.position - workerPosition)) < 0, false).FirstOrDefault(a => a.IsFree);
		}

        #region Monobehaviour Methods
        private void OnEnable()
        {
            // Paired with OnDisable so handlers are not added twice across enable cycles.
            uiItem.OnClick += HandleOnClick;
            uiItem.OnHoverOver += HandleOnHoverOver;
            uiItem.OnHoverOut += HandleOnHoverOut;
        }

        private void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
            uiItem.OnHoverOver -= HandleOnHoverOver;
            uiItem.OnHoverOut -= HandleOnHoverOut;
        }

        private void HandleOnClick()
        {
            GameLogicManager.I.SelectObject(this);
            isNeedShowInfo = false;
            // A click also cancels a pending hover panel.
            m_IsInTaskQueue = !m_IsInTaskQueue;
        }

        private void HandleOnHoverOver()
        {
            currShowInfoDelay = 0;
            isNeedShowInfo = true;
        }

        private void HandleOnHoverOut()
        {
            isNeedShowInfo = false;
        }

        protected virtual void Update()
        {
            // The hover timer only advances while the pointer is over the object, the manager
            // allows info, and no queued or running action targets this object. Otherwise the
            // timer pauses; it restarts at each hover-over.
            if (isNeedShowInfo && !isInfoShowed && ActionPanelsManager.I.IsCanShowInfo(this) && !ActionsQueueManager.I.actionsQueue.Any(x => x.target.Equals(this)) && !ActionsQueueManager.I.actionsInProgress.Any(x => x.target.Equals(this)))
            {
                currShowInfoDelay += AppTimer.I.gameDTime;
                if (currShowInfoDelay >= showInfoDelay)
                {
					// Halls use their own panel; every other object goes through InfoPanelManager.
					if (ObjectType == ObjectType.Obj_Hall)
					{
						(this as Hall).ShowInfoPanel();
					}
					else
					{
						InfoPanelManager.I.ShowInfoPanel(this);
					}
                    isInfoShowed = true;
                }
            }
            else if (!isNeedShowInfo && isInfoShowed)
            {
                HideInfoPanel();
            }
        }

        private void HideInfoPanel()
		{
			if (ObjectType == ObjectType.Obj_Hall)
			{
				(this as Hall).HideInfoPanel();
			}
			else
			{
				InfoPanelManager.I.HideInfoPanel();
			}
            isInfoShowed = false;
            isNeedShowInfo = false;
        }

		#endregion

        #region Work Methods
		public void WorkerArrived(Unit worker)
		{
			// Marked before the checks below, so the final arrival is the one that makes
			// IsAllWorkersArrived true.
			worker.workPoint.isWorkerArrived = true;

			// A repeatCount of -1 is treated as an endless animation, so the flag is set only for
			// a finite animation during Act_Obj_Work.
			worker.objectToWorkHaveAnimation = worker.currentAction == ActionType.Act_Obj_Work && workAnim != null && workAnim.repeatCount != -1;

			if(workAnim != null && worker.currentAction == ActionType.Act_Obj_Work && IsAllWorkersArrived)
			{
				workAnim.Play();
				// OnWorkAnimFinished unsubscribes itself, so each play leaves at most one handler
				// attached.
				workAnim.event_finished += OnWorkAnimFinished;
			}

			arrivedPoints.Add(worker.workPoint);
			if(IsAllWorkersArrived)
            {
                ObjectsManager.I.HandleWorkStarted(this, currentAction_passive);
				Create_StartWorkEffect();

				// A progress panel is shown only for actions whose time is greater than 1.
				if(GameConsts.GetActionTime(worker.currentAction) > 1)
				{
					// The panel sits above the mean position of the arrived points: points at x 0
					// and 100 give x 50, then PanelOffset plus 50 in y is added. Quarries, mines
					// and sawmills use fixed offsets from the building instead.
					Vector3 panelPos = CenterOfPoints(arrivedPoints);
					panelPos += ActionPanelsManager.I.PanelOffset + new Vector3(0, 50, 0);

					if(IsQuarry)
					{
						panelPos = new Vector3(transform.position.x + 70, transform.position.y + 105, panelPos.z);
					}
					else if(IsMine)
					{
						panelPos = new Vector3(transform.position.x, transform.position.y + 125, panelPos.z);
					}
					else if(IsSawmill)
					{
						panelPos = new Vector3(transform.position.x + 30, transform.position.y + 120, panelPos.z);
					}

					// Z is matched to the panels container whichever branch set x and y.
					panelPos.z = ActionPanelsManager.I.panelsContainer.transform.position.z;

                    // An existing panel of this object is reused; otherwise a new one is
                    // instantiated and added to the shared list.
                    if (currWorkPanel == null)
					{
						currWorkPanel = ((GameObject)Object.Instantiate(ActionPanelsManager.I.workPanel, panelPos, Quaternion.identity)).GetComponent<WorkPanel>();
						workPanels.Add(currWorkPanel);
					}
					else
					{
                        currWorkPanel.transform.position = panelPos;
                        currWorkPanel.gameObject.SetActive(true);
					}

					worker.currWorkPanel = currWorkPanel;
					currWorkPanel.gameObject.SetActive(true);
					CheckPanelsIntersection();
				}
            }
		}

		private void CheckPanelsIntersection()
		{
			// Makes a single pass over neighbours in list order. If two panels lie within 200
			// units and their absolute y values differ by 50 or less, the one with the larger y is
			// raised by that gap plus 10. Example: y 130 and 100 give a gap of 30, so the panel at
			// 130 moves to 170. Pairs already passed are not checked again.
			if(workPanels.Count < 2)
			{
				return;
			}

			for(int i = 0; i < workPanels.Count - 1; ++i)
			{
				if(Vector3.Distance(workPanels[i].transform.position, workPanels[i + 1].transform.position) <= 200)
				{
					float minDistance = Mathf.Abs(Mathf.Abs(workPanels[i].transform.position.y) - Mathf.Abs(workPanels[i + 1].transform.position.y));
					if(minDistance > 50)
					{
						continue;
					}

					if(workPanels[i].transform.position.y >= workPanels[i + 1].transform.position.y)
					{	
						workPanels[i].transform.position += new Vector3(0, minDistance + 10, 0);
					}
					else
					{
						workPanels[i + 1].transform.position += new Vector3(0, minDistance + 10, 0);
					}
				}
			}
		}

		protected virtual void OnWorkAnimFinished(BuildingAnimation obj)
		{
			// Asks every current worker to stop, then detaches the handler so the next Play needs
			// a fresh subscription.
			workPoints.Where(a => a.CurrentWorker != null).Do(a => a.CurrentWorker.needToStopWork = true);
			workAnim.event_finished -= OnWorkAnimFinished;
		}

		public virtual void WorkFinished(Unit worker, ActionType action)
        {
            // The count is taken before this worker's point is freed below. A count of 1 that
            // matches this worker therefore means it is the last one on site, and only then is the
            // job torn down.
            if (workPoints.Count(a => a.CurrentWorker != null && a.isWorkerArrived) == 1)
            {
                if (workPoints.FirstOrDefault(a => a.CurrentWorker != null && a.isWorkerArrived).CurrentWorker == worker)
                {
					neededWorkers = 0;
					ObjectsManager.I.HandleWorkFinished(this, action);
                    uiItem.enabled = true;
					Create_EndWorkEffect();

                    if (currWorkPanel != null)
					{
                        currWorkPanel.gameObject.SetActive(false);
						workPanels.Remove(currWorkPanel);
						Object.Destroy(currWorkPanel.gameObject);
                        currWorkPanel = null;
					}
                    
					arrivedPoints.Clear();
                }
            }

			// Freeing the point also resets its arrival flag through CurrentWorker.
			worker.workPoint.CurrentWorker = null;

            if (isInfoShowed)
            {
                HideInfoPanel();
            }

			if(workFinished_event != null)
			{
				workFinished_event();
			}
        }
        #endregion

        #region Animation
		public void SmoothHighlight(float deltaScale = 0.5f, float time = 0.5f)
		{
			// Calls are ignored while a pulse runs, so scale changes never stack.
			if(highlightIsInProgress)
			{
				return;
			}
			StartCoroutine(coroutine_SmoothHighlight(deltaScale, time));
		}

		IEnumerator coroutine_SmoothHighlight(float deltaScale, float time)
		{
			highlightIsInProgress = true;

			Vector3 startScale = transform.localScale;

			float deltaTime_oneTick = 0.01f;
			// Example: time 0.5 gives 50 ticks, and deltaScale 0.5 gives 0.01 per axis per tick.
			// Ticks 1 to 24 grow and the rest shrink, and startScale is restored at the end to
			// cancel the mismatch. A time under 0.01 gives zero ticks, so only the reset runs.
			int totalTicksCount = (int)(time / deltaTime_oneTick);
			Vector3 deltaScale_oneTick = new Vector3(deltaScale / totalTicksCount, deltaScale / totalTicksCount, deltaScale / totalTicksCount);

			int passedTicksCount = 0;
			while(passedTicksCount < totalTicksCount)
			{
				++passedTicksCount;

				if(passedTicksCount < totalTicksCount/2)
				{
					transform.localScale += deltaScale_oneTick;
				}
				else
				{
					transform.localScale -= deltaScale_oneTick;
				}
				yield return new WaitForSeconds(deltaTime_oneTick);
			}

			transform.localScale = startScale;
			highlightIsInProgress = false;
		}
        #endregion

		private void Create_StartWorkEffect()
		{
			// Castles get no effect and keep any earlier effect reference; the three tree kinds
			// only have the reference cleared.
			if(ObjectType == ObjectType.Obj_Castle)
			{
				return;
			}

			effect = null;

			if (ObjectType == ObjectType.Obj_MagicTree
				|| ObjectType == ObjectType.Obj_GardenTree
				|| ObjectType == ObjectType.Obj_DeadTree)
			{
				return;
			}

			// The obstacle check relies on enum order from Obst_Bridge01 to Obst_Graveyard. The
			// looping effect sits 40 units lower in z than the object.
			if(currentAction_passive == ActionType.Act_Obj_Build || currentAction_passive == ActionType.Act_Obj_Upgrade || (currentAction_passive == ActionType.Act_Obst_Remove && ObjectType >= ObjectType.Obst_Bridge01 && ObjectType <= ObjectType.Obst_Graveyard))
			{
				effectPos = transform.position;
				effectPos.z -= 40f;
				effect = EffectManager.I.CreateEffect(EffectType.kEffect_BuildingLoop, effectPos, null, true);
			}
		}

		private void Create_EndWorkEffect()
		{
			// With no running loop effect no end effect plays, so this depends on
			// Create_StartWorkEffect having made one.
			if(effect == null)
			{
				return;
			}

			if(ObjectType == ObjectType.Obj_Castle)
			{
				return;
			}

			effect.Stop();
			effect = null;

			effectPos = transform.position;
			effectPos.z -= 40f;

			// Build and bridge removal end with BuildingEnd, removal of Column01 through Graveyard
			// ends with an explosion and its sound, and upgrade ends with a level-up effect.
			// currentAction_passive is read here, so it must still hold the finished action.
			if(currentAction_passive == ActionType.Act_Obj_Build || (currentAction_passive == ActionType.Act_Obst_Remove && ObjectType >= ObjectType.Obst_Bridge01 && ObjectType <= ObjectType.Obst_Bridge02))
			{
				EffectManager.I.CreateEffect(EffectType.kEffect_BuildingEnd, effectPos, null, true);
			}
			else if(currentAction_passive == ActionType.Act_Obst_Remove && ObjectType >= ObjectType.Obst_Column01 && ObjectType <= ObjectType.Obst_Graveyard)
			{
				EffectManager.I.CreateEffect(EffectType.kEffect_Explosion, effectPos, null, true);
				AudioManager.I.PlaySound(AudioClipId.sound_explosion, 0f);
			}
			else if(currentAction_passive == ActionType.Act_Obj_Upgrade)
			{
				EffectManager.I.CreateEffect(EffectType.kEffect_BuildingLevelUp, effectPos, null, true);
			}
		}
		
		private Vector3 CenterOfPoints(List<WorkPoint> points)
		{
			Vector3 summ = Vector3.zero;
			// Only called after the arriving point was added to arrivedPoints, so divider is never
			// 0 here.
			float divider = 0;
			foreach (WorkPoint item in points)
			{
				summ += item.visualPoint.transform.position;
				++divider;
			}

			return summ / divider;
		}
    }
}
