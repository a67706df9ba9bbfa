/*
 * Drives an enemy that walks an enemy path, picks up resources it touches and is chased off by
 * firemen. Start puts it on the first path point and starts RunToNextPoint, whose legs chain
 * through StartRunToNextPoint until the passes are used up and it runs to spawn. GremlinCollider
 * calls TakeResource, which pauses the walk for the PickUp animation. The PickUpResource event
 * then hides the resource on the gremlin and resumes the walk. A fireman calls PrepareForFireman
 * when setting off and FiremanReached on arrival, and both stop the walk. The fireman's honk later
 * calls RunToSpawnPoint, which hands any carried resource back to the player before the gremlin
 * leaves and deinitialises.
 */
using UnityEngine;
using System.Collections;
using TimeManagerEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class Gremlin : BaseMoveableObject
    {
        private const string kRunAnimationName = "Run";
        private const string kIdleAnimationName = "Idle";

        private const string kPickUpAnimationName = "PickUp";
        private const string kReturnToSpawnAnimationName = "ReturnToSpawn";
        
        /// <summary>
        /// Turnarounds allowed before the gremlin heads to spawn; RunToNextPoint counts one at each
        /// end of the path.
        /// </summary>
        private const int kPassCount = 1;

        public EnemyManager.EnemyInfo info;
        public GremlinCollider aCollider;
        public int curPathPointInd = 0;
        int pathDeltaInd = 1;
        /// <summary>
        /// Working copy of the path. One-shot points are removed from it, while info.path.points
        /// stays whole for RunToSpawnPoint.
        /// </summary>
        List<EnemyManager.EnemyPathPoint> pathPoints;

        public tk2dBaseSprite m_ResourceIcon;

        private int m_CurrentPassCount;
        private AudioSource m_GremlinAudio;

        protected override void Start()
        {
            m_GremlinAudio = GetComponent<AudioSource>();
            HandleOnSoundsVolumeChanged();
            m_ResourceIcon.gameObject.SetActive(false);
            base.Start();

            pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);
            curPathPointInd = 0;
            // There is no empty check here, so the path must hold at least one point.
            Vector3 pos = pathPoints[0].point.PointPosition;
            pos.z = BaseMoveableObject.WorkersLayer.z;
            this.SetPosition(pos);
            StartRunToNextPoint();

            AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;

            // The fake work point is reparented to the model at local (0, 0, 4), so it moves with
            // the gremlin.
            fakeWorkPoint.visualPoint.parent = modelTransfrom;
            fakeWorkPoint.visualPoint.localPosition = new Vector3(0, 0, 4);
        }

        private void OnEnable()
        {
            uiItem.OnClick += HandleOnClick;
            Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
        }

        private void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
            Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;
        }

        private void OnDestroy()
        {
            // Removes any pending demolish action for this gremlin and the time-scale subscription
            // made in Start, each only if its manager is still initialised.
            if (ActionsQueueManager.Inited)
            {
                ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, this);
            }
            if (AppTimer.Inited)
            {
                AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;
            }
        }

        public void HandleOnSoundsVolumeChanged()
        {
            m_GremlinAudio.volume = Player.I.SoundVolume / 100f;
        }

        private void HandleOnClick()
        {
            GameLogicManager.I.SelectObject(this);
        }

        protected override void OnPathPointChanged()
        {
            base.OnPathPointChanged();
        }
        IEnumerator coroutine_RunToNextPoint = null;
        void StartRunToNextPoint()
        {
            // Once a fireman is involved, no new leg starts. This also stops the arrival callback
            // of a leg in progress from chaining another leg.
            if (isWaitingForFireman) return;
            if (coroutine_RunToNextPoint != null) StopCoroutine(coroutine_RunToNextPoint);
            coroutine_RunToNextPoint = RunToNextPoint();
            StartCoroutine(coroutine_RunToNextPoint);
        }

        IEnumerator RunToNextPoint()
        {
            // A single-point path plays Run in place and never finishes. Delays also play Run
            // rather than idle.
            if (pathPoints.Count == 1)
            {
                PlayAnimation(ActionType.Act_None, kRunAnimationName);
                yield break;
            }

            if (pathPoints[curPathPointInd].delay != 0)
            {
                PlayAnimation(ActionType.Act_None, kRunAnimationName);
                yield return new WaitForSeconds(pathPoints[curPathPointInd].delay);
            }

            while (isRunPaused) yield return new WaitForFixedUpdate();

            // Checked again after the waits, because a fireman may have claimed the gremlin while
            // it was delayed or paused.
            if (isWaitingForFireman) yield break;

            PathPoint curPoint = pathPoints[curPathPointInd].point;
            if (pathPoints[curPathPointInd].isOneShot)
            {
                pathPoints.RemoveAt(curPathPointInd);
            }
            else
            {
                curPathPointInd += pathDeltaInd;
            }

            // A closed loop resets the index to 1 without counting a pass. Otherwise, at either
            // end the direction flips and the index steps back two (for example 3 to 1), and the
            // second pass triggers the run to spawn.
            if (curPathPointInd == pathPoints.Count && pathPoints[pathPoints.Count - 1].point == pathPoints[0].point) curPathPointInd = 1;

            if ((curPathPointInd == pathPoints.Count && pathDeltaInd == 1) || (curPathPointInd == -1 && pathDeltaInd == -1))
            {
                pathDeltaInd *= -1;
                curPathPointInd += pathDeltaInd * 2;

                m_CurrentPassCount++;

                if (m_CurrentPassCount > kPassCount)
                {
                    if (coroutine_RunToNextPoint != null) StopCoroutine(coroutine_RunToNextPoint);
                    RunToSpawnPoint();
                    yield break;
                }
            }

            PathPoint nextPoint = pathPoints[curPathPointInd].point;
            ObjectPathPoint = curPoint;
            curPath = GetPathToPoint(nextPoint);
            StartRunToObject(StartRunToNextPoint, curPath);      
        }
        bool isWaitingForFireman;

        /// <summary>
        /// Called when a fireman sets off; it freezes the gremlin in idle. A pick-up still waiting
        /// for its animation event is abandoned, and the resource's collider is re-enabled so it
        /// can be collected again.
        /// </summary>
        public void PrepareForFireman()
        {
            isWaitingForFireman = true;
            if (coroutine_RunToNextPoint != null) StopCoroutine(coroutine_RunToNextPoint);
            PlayAnimation(ActionType.Act_None, kIdleAnimationName);
            this.isRunPaused = true;
            if (IsHaveResource && m_IsResourcePickUp)
            {
                this.m_CurrentResource.GetComponent<Collider>().enabled = true;
                m_CurrentResource = null;
            }
        }

        /// <summary>
        /// Called when the fireman arrives. Besides stopping the walk, it disables the pick-up
        /// collider and the clickable UI collider, then lets the fireman start honking.
        /// </summary>
        public void FiremanReached(Fireman fireman)
        {
            isWaitingForFireman = true;
            if (coroutine_RunToNextPoint != null) StopCoroutine(coroutine_RunToNextPoint);
            this.isRunPaused = true;
            
            PlayAnimation(ActionType.Act_None, kIdleAnimationName);
            fireman.OnGremlinReached(this);
            aCollider.enabled = false;
            uiItem.GetComponent<Collider>().enabled = false;
            LookAt(fireman.transform.position);
        }
			
        public void RunToSpawnPoint()
        {
            // Only a gremlin a fireman dealt with gives its loot back. One leaving after its
            // passes keeps the resource, and DeInit then destroys it.
            if (isWaitingForFireman)
            {
                DropResource();
            }
            this.isRunPaused = false;
            aCollider.gameObject.SetActive(false);
            uiItem.gameObject.SetActive(false);
            // Heads for the first point of the full path and deinitialises 0.1 seconds after
            // arriving.
            curPath = GetPathToPoint(info.path.points[0].point);
            StartRunToObject(() => { this.DeInit(true, 0.1f); }, curPath);
            animator.Play(kReturnToSpawnAnimationName);
        }

        private void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null) return;
            // Same pause handling as the chest: the layer-0 state and time are saved at zero scale
            // and replayed on resume, with -1 meaning nothing saved.
            if (Mathf.Approximately(val, 0f))
            {
                this.prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                this.prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                animator.Play(kIdleAnimationName);
            }
            else if (this.prevAnimNameHash != -1)
            {
                animator.Play(prevAnimNameHash, 0, prevAnimTime);
                this.prevAnimNameHash = -1;
                this.prevAnimTime = 0;
            }
        }

        protected float prevAnimTime = 0;
        protected int prevAnimNameHash = -1;

        public override bool DeInit(bool destroy, float destroyDelay)
        {
            // The carried resource is destroyed before the base teardown, and EnemyManager is told
            // whether a fireman was involved.
            DestroyResource();
            bool res = base.DeInit(destroy, destroyDelay);
            EnemyManager.I.HandleEnemyDestroyed(this, isWaitingForFireman);
            return res;
        }

        #region Resource

        public bool IsHaveResource { get { return m_CurrentResource != null; } }

        /// <summary>
        /// m_IsCanTakeResource becomes false for good after DropResource, so no further resource
        /// can be taken.
        /// </summary>
        public bool IsCanTakeResource { get { return !IsHaveResource && m_IsCanTakeResource; } }

        private bool m_IsCanTakeResource = true;

        public void TakeResource(Obstacle _resource)
        {
            if (!IsCanTakeResource)
            {
                return;
            }

            // The walk pauses while PickUp plays. The resource's collider is disabled so nothing
            // else claims it, and m_IsResourcePickUp marks the pick-up as pending until the
            // animation event.
            this.isRunPaused = true;
            PlayAnimation(ActionType.Act_None, kPickUpAnimationName);
            HandleOnSoundsVolumeChanged();
            m_GremlinAudio.Play();

            m_CurrentResource = _resource;
            m_CurrentResource.GetComponent<Collider>().enabled = false;
            m_IsResourcePickUp = true;
        }

        private Obstacle m_CurrentResource;
        private bool m_IsResourcePickUp;

        public void PickUpResource()
        {
            if (m_CurrentResource == null)
            {
                return;
            }

            // The resource object is kept but hidden as a child of the gremlin, and the icon shows
            // the resource's current sprite.
            m_CurrentResource.gameObject.SetActive(false);
            m_CurrentResource.gameObject.transform.parent = this.gameObject.transform;
            m_CurrentResource.gameObject.transform.localPosition = Vector3.zero;

            m_ResourceIcon.gameObject.SetActive(true);
            m_ResourceIcon.SetSprite(m_CurrentResource.spriteObject.CurrentSprite.name);

            this.isRunPaused = false;
            m_IsResourcePickUp = false;
        }

        private void DropResource()
        {
            // A pick-up that is still pending gives nothing, and with no resource there is nothing
            // to give.
            if (this.m_IsResourcePickUp)
            {
                return;
            }

            if (!IsHaveResource)
            {
                return;
            }

            ResourcesAmount resources = new ResourcesAmount();

            // Resources made by an altar pay the altar reward for their type; others pay the
            // product reward of the object that created them.
            if (m_CurrentResource.creator == ObjectType.Obj_Altar)
            {
                resources.AddResources(ObjectsDataManager.I.GetAltarReward(m_CurrentResource.ObjectType));
            }
            else
            {
                resources.AddResources(ObjectsDataManager.I.GetReward(m_CurrentResource.creator, ActionType.Act_Res_Product));
            }

            m_IsCanTakeResource = false;
            m_ResourceIcon.gameObject.SetActive(false);

            Player.I.AddResources(resources, this.transform.position);
            DestroyResource();
        }

        private void DestroyResource()
        {
            if (!IsHaveResource)
            {
                return;
            }

            m_CurrentResource.DeInit(true, 0f);
            m_CurrentResource = null;
        }

        #endregion
    }
}
