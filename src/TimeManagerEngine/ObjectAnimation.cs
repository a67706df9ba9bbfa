/*
 * Plays a building's animation as a chain of cycle parts. Each part waits out its delay, runs its
 * tk2d and legacy animations, and keeps its objects enabled until all of its animations stop.
 * BuildingAnimation subscribes to each part's events in Play, starts the first part, and on each
 * finish starts the next, wrapping round and counting full cycles until repeatCount is reached.
 * Because the parts are plain serializable objects, BuildingAnimation's Update drives their
 * polling. Stop delays StopImmediately, which resets the parts, unsubscribes and raises
 * event_finished.
 */
namespace TimeManagerEngine {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class BuildingAnimation : MonoBehaviour {
		public List<UnityEngine.Object> objectsToEnable;
		public List<UnityEngine.Object> objectsToDisable;
		public List<UnityEngine.Object> objectsToEnableAfterRepeat;

		public List<BuildingAnimationCyclePart> cycleParts;

		/// <summary>
		/// A value of -1 repeats the cycle without end; any other value is the number of full
		/// cycles before Stop.
		/// </summary>
		public int repeatCount;

		public float delayBeforeStop;

		public event Action<BuildingAnimation> event_finished;

		[ContextMenu("Play")]
		public void Play() {
			ToggleObjects(objectsToEnable, true);
			ToggleObjects(objectsToDisable, false);
			playedCount = 0;
			cycleParts.ForEach(a => {
				a.event_finished += CyclePartFinished;
				a.event_animEvent += EnableProduction;
			});
			if (cycleParts.Count > 0) {
				cycleParts[0].Play();
			}
		}

		public void Stop() {
			Schedule.Action(StopImmediately, delayBeforeStop, true);
		}

		public void StopImmediately() {
			ToggleObjects(objectsToEnable, false);
			ToggleObjects(objectsToDisable, true);
			ToggleObjects(objectsToEnableAfterRepeat, false);
			cycleParts.ForEach(a => {
				a.Stop();
				a.event_finished -= CyclePartFinished;
				a.event_animEvent -= EnableProduction;
			});
			if (event_finished != null) {
				event_finished(this);
			}
		}

		private int playedCount;

		/// <summary>
		/// After the last part, the next entry of objectsToEnableAfterRepeat is enabled and
		/// playedCount grows. With two parts A and B and repeatCount 2, the order is A, B, A, B,
		/// then Stop.
		/// </summary>
		private void CyclePartFinished(BuildingAnimationCyclePart part) {
			int curPartIndex = cycleParts.IndexOf(part);
			int nextPartIndex = curPartIndex + 1;
			if (curPartIndex == cycleParts.Count - 1) {
				if (playedCount < objectsToEnableAfterRepeat.Count) {
					ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
				}
				playedCount++;
				if (repeatCount != -1 && playedCount == repeatCount) {
					Stop();
					return;
				} else {
					nextPartIndex = 0;
				}
			}
			var nextPart = cycleParts[nextPartIndex];
			nextPart.Play();
		}

		/// <summary>
		/// Enables the same entry that CyclePartFinished would enable at the end of this cycle, so
		/// it can appear earlier, on an animation event. With playedCount 0 that is entry 0.
		/// </summary>
		public void EnableProduction(BuildingAnimationCyclePart part) {
			if (playedCount < objectsToEnableAfterRepeat.Count) {
				ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
			}
		}

		private void ToggleObjects(List<UnityEngine.Object> objects, bool isEnabled) {
			objects.ForEach(a => {
				ToggleObject(a, isEnabled);
			});
		}

		public static void ToggleObject(UnityEngine.Object obj, bool isEnabled) {
			if (obj == null) {
				return;
			}
			// Anything that is not a GameObject, ParticleSystem or Renderer is cast to Behaviour,
			// so it must be one.
			if (obj is GameObject) {
				(obj as GameObject).SetActive(isEnabled);
			} else if (obj is ParticleSystem) {
				if (isEnabled) {
					(obj as ParticleSystem).Play();
				} else {
					(obj as ParticleSystem).Stop();
				}
			} else if (obj is Renderer) {
				(obj as Renderer).enabled = isEnabled;
			} else {
				(obj as Behaviour).enabled = isEnabled;
			}
		}

		void Update() {
			cycleParts
				.Where(a => a.isPlaying)
				.Do(a => a.Update());
		}

	}

	[Serializable]
	public class BuildingAnimationCyclePart {

		[Serializable]
		public class ObjectEnabledByTrigger {
			public string name;
			public int info_int;
			public UnityEngine.Object obj;
		}

		public float delay;
		public List<tk2dSpriteAnimator> anims;
		public List<Animation> legacyAnims;
		public List<AnimationClip> legacyAnims_clips;
		public List<UnityEngine.Object> objectsToEnable;
		public List<ObjectEnabledByTrigger> objectsToEnableByTriggers;

		public event Action<BuildingAnimationCyclePart> event_finished;
		public event Action<BuildingAnimationCyclePart> event_animEvent;

		private bool isStarted;
		private bool isClipFinished;
		private bool isAnimsFinished;
		public bool isPlaying {
			get;
			private set;
		}

		public void Play() {
			isPlaying = true;
			// isPlaying is set at once but isStarted only after the delay, so Update does not
			// treat a waiting part as finished.
			Schedule.Action(PlayImmediately, delay, true);
		}

		public void Stop() {
			objectsToEnable.ForEach(a => {
				BuildingAnimation.ToggleObject(a, false);
			});
			Reset();
		}

		private void PlayImmediately() {
			isStarted = true;
			anims.ForEach(a => {
				a.AnimationCompleted += HandleAnimationFinished;
				a.AnimationEventTriggered += HandleAnimationEvent;
				a.Play();
				// Set after Play because Play chooses CurrentClip; Once lets Playing turn false so
				// the part can finish.
				a.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			});
			for (int legacyAnimIndex = 0; legacyAnimIndex < legacyAnims.Count; legacyAnimIndex++) {
				Animation legacyAnim = legacyAnims[legacyAnimIndex];
				// A clip is paired with its Animation by list position and used only if that
				// Animation holds a clip of that name; otherwise the default clip plays.
				AnimationClip clipToPlay = legacyAnims_clips.Count > legacyAnimIndex ? legacyAnims_clips[legacyAnimIndex] : null;
				if (clipToPlay != null && legacyAnim.GetClip(clipToPlay.name) != null) {
					legacyAnim.Play(clipToPlay.name);
				} else {
					legacyAnim.Play();
				}
			}
			objectsToEnable.ForEach(a => {
				BuildingAnimation.ToggleObject(a, true);
			});
		}

		private void HandleAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		}

		private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int curFrame) {
			// A frame with no event info raises event_animEvent. A named frame restarts the
			// matching particle system from its start, and other object types are ignored.
			var frame = clip.frames[curFrame];
			string infoTilte = frame.eventInfo;
			if (string.IsNullOrEmpty(infoTilte)) {
				if (event_animEvent != null) {
					event_animEvent(this);
				}
			} else {
				var objEnabledByTrigger = objectsToEnableByTriggers.FirstOrDefault(a => a.name == infoTilte);
				if (objEnabledByTrigger != null && objEnabledByTrigger.obj is ParticleSystem) {
					var ps = objEnabledByTrigger.obj as ParticleSystem;
					ps.Stop();
					ps.Play();
				}
			}
		}

		private void Finish() {
			// Stop resets the flags before event_finished, so when the same part is next, its new
			// Play is not undone by the reset.
			Stop();
			if (event_finished != null) {
				event_finished(this);
			}
		}

		public void Update() {
			if (!isPlaying || !isStarted) {
				return;
			}
			// Empty animation lists count as finished, so a part with no animations finishes on
			// its first Update after starting.
			bool clipFinished = !anims.Any(a => a.Playing);
			if (clipFinished) {
				bool legacyAnimFinished = !legacyAnims.Any(a => a.isPlaying);
				if (legacyAnimFinished) {
					Finish();
				}
			}
		}

		public void Reset() {
			isPlaying = false;
			isStarted = false;
			anims.ForEach(a => {
				// Removing the handlers keeps the next PlayImmediately from adding them twice.
				a.AnimationCompleted -= HandleAnimationFinished;
				a.AnimationEventTriggered -= HandleAnimationEvent;
			});
		}
	}
}
