/*
 * Moves a clickable chest along an enemy path and removes it once it has been clicked enough times
 * or has finished its route. Start copies the path points, puts the chest on the first one and
 * starts RunToNextPoint. That coroutine walks one leg at a time and passes StartRunToNextPoint as
 * the arrival callback, so each leg schedules the next. Clicks make the chest blink, and from the
 * dead click count on they set the Dead trigger; the animation then calls OnDead through
 * ChestAnimationEvents, which grants resources and deinitialises the chest. Update keeps the
 * chest's AudioSource looping at the player's sound volume.
 */
using UnityEngine;
using System.Collections;
using TimeManagerEngine;
using System.Collections.Generic;
using System;

namespace TimeManagerEngine
{
    public class Chest : BaseMoveableObject
    {
        [SerializeField]
        [Header("Chest Fields")]
        private uint m_DeadClickCount = 3;

        private const string kDeadTriggerName = "Dead";
        private const string kBlinkBoolName = "Blink";
        /// <summary>
        /// RunToNextPoint adds one pass at each end of the path and sends the chest to spawn once
        /// the count goes above this.
        /// </summary>
        private const int kPassCount = 1;

        private int m_ClickCount;
        private Coroutine m_CurrentBlinkRoutine;

        public EnemyManager.EnemyInfo info;
        public int curPathPointInd = 0;
        int pathDeltaInd = 1;
        /// <summary>
        /// Working copy of the path. One-shot points are removed from it, while info.path.points
        /// stays whole for RunToSpawnPoint.
        /// </summary>
        List<EnemyManager.EnemyPathPoint> pathPoints;

        private int m_CurrentPassCount;
        private AudioSource m_ChestSource;

        protected override void Start()
        {
            m_ChestSource = GetComponent<AudioSource>();
            
            base.Start();

            pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);
            curPathPointInd = 0;
            if (pathPoints.Count > 0)
            {
                Vector3 pos = pathPoints[0].point.PointPosition;
                // Only x and y come from the path point; depth is forced to the workers layer.
                pos.z = BaseMoveableObject.WorkersLayer.z;
                this.SetPosition(pos);
            }
            StartRunToNextPoint();
        }

        private void Update()
        {
            // Restarting whenever playback stops makes the clip loop, and the volume is refreshed
            // before each restart.
            if (m_ChestSource.isPlaying)
            {
                return;
            }
            HandleOnSoundsVolumeChanged();
            m_ChestSource.Play();
            
        }

        private void OnEnable()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_chest_laugh);
            uiItem.OnClick += HandleOnClick;
            Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
            AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
        }

        private void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
            Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;

            AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;

            if (EnemyManager.Inited)
            {
                EnemyManager.I.HandleEnemyDestroyed(this, false);
            }
        }

        public void HandleOnSoundsVolumeChanged()
        {
            m_ChestSource.volume = Player.I.SoundVolume / 100f;
        }

        public void HandleOnTimeScale(float scale)
        {
            if (scale == 0f)
            {
                m_ChestSource.Pause();
            }
            else
            {
                m_ChestSource.UnPause();
            }
        }

        IEnumerator coroutine_RunToNextPoint = null;
        void StartRunToNextPoint()
        {
            // Stops any earlier walk so that only one RunToNextPoint runs at a time.
            if (coroutine_RunToNextPoint != null) StopCoroutine(coroutine_RunToNextPoint);
            coroutine_RunToNextPoint = RunToNextPoint();
            StartCoroutine(coroutine_RunToNextPoint);
        }

        protected override void OnPathPointChanged()
        {
            base.OnPathPointChanged();
        }

        IEnumerator RunToNextPoint()
        {
            // With no points nothing moves. With one point the chest plays its idle action and
            // stays put.
            if (pathPoints.Count <= 0)
            {
                yield break;
            }
            if (pathPoints.Count == 1)
            {
                PlayAnimation(ActionType.Act_None);
                yield break;
            }

            if (pathPoints[curPathPointInd].delay != 0)
            {
                PlayAnimation(ActionType.Act_None);
                yield return new WaitForSeconds(pathPoints[curPathPointInd].delay);
            }

            while (isRunPaused) yield return new WaitForFixedUpdate();

            // Trace with points A, B, C: the legs go A to B and B to C. The index then reaches 3,
            // turns round to 1 (pass 1) and the chest goes to B, then A. At index -1 the pass
            // count becomes 2, which exceeds kPassCount, so the chest runs to spawn.
            PathPoint curPoint = pathPoints[curPathPointInd].point;
            if (pathPoints[curPathPointInd].isOneShot)
            {
                pathPoints.RemoveAt(curPathPointInd);
            }
            else
            {
                curPathPointInd += pathDeltaInd;
            }

            // A path whose last point equals its first counts as a closed loop. The index jumps to
            // 1 instead of turning round, so the turnaround below never fires and no pass is
            // counted.
            if (curPathPointInd == pathPoints.Count && pathPoints[pathPoints.Count - 1].point == pathPoints[0].point) curPathPointInd = 1;

            if ((curPathPointInd == pathPoints.Count && pathDeltaInd == 1) || (curPathPointInd == -1 && pathDeltaInd == -1))
            {
                pathDeltaInd *= -1;
                // Adding twice the new direction steps back past the end point just visited, for
                // example from 3 to 1 on a three-point path.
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

        public void RunToSpawnPoint()
        {
            isRunPaused = false;
            uiItem.gameObject.SetActive(false);
            // Uses the first point of the unmodified path, even if that point was one-shot and has
            // been removed from the working list. On arrival the chest deinitialises after 0.1
            // seconds.
            curPath = GetPathToPoint(info.path.points[0].point);
            StartRunToObject(() => { this.DeInit(true, 0.1f); }, curPath);
        }

        private void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null) return;
            // At zero scale the current layer-0 state and normalized time are saved and idle is
            // shown. On resume the saved state is replayed from that time, and -1 is restored as
            // the "nothing saved" marker.
            if (Mathf.Approximately(val, 0f))
            {
                this.prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                this.prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                animator.Play("idle");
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
        private void HandleOnClick()
        {
            m_ClickCount++;

            if (m_CurrentBlinkRoutine != null)
            {
                StopCoroutine(m_CurrentBlinkRoutine);
            }
            m_CurrentBlinkRoutine = StartCoroutine(BlinkRoutine());

            // With the default of 3, clicks 1 and 2 play the click sound and click 3 sets Dead;
            // every later click sets it again.
            if (m_ClickCount > (m_DeadClickCount - 1))
            {
                animator.SetTrigger(kDeadTriggerName);
            }
            else
            {
                AudioManager.I.PlaySound(AudioClipId.sound_chest_click);
            }
        }

        /// <summary>
        /// Holds Blink true for exactly one frame. HandleOnClick stops any running blink first, so
        /// a new click restarts it.
        /// </summary>
        private IEnumerator BlinkRoutine()
        {
            animator.SetBool(kBlinkBoolName, true);
            yield return null;
            animator.SetBool(kBlinkBoolName, false);
        }

        public void OnDead()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_chest_die);
            ResourcesAmount resources = new ResourcesAmount();

            // Random.Range on integers excludes the upper bound, so each resource amount is 3 to
            // 6.
            resources.food = UnityEngine.Random.Range(3, 7);
            resources.gem = UnityEngine.Random.Range(3, 7);
            resources.stone = UnityEngine.Random.Range(3, 7);
            resources.wood = UnityEngine.Random.Range(3, 7);

            Player.I.AddResources(resources, this.gameObject.transform.position);
            DeInit(true, 0);
        }
    }
}
