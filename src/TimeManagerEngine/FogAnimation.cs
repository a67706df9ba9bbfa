/*
 * Drives a tk2d sprite's alpha and scale from two shared fog clips, moving each clip's sample time
 * back and forth between 0 and the clip's end. OnEnable fetches the clips and resets both time
 * vectors, and then each Update samples both clips at their current times and advances those
 * times.
 */
namespace TimeManagerEngine {
	using UnityEngine;

	public class FogAnimation : MonoBehaviour {
		public tk2dBaseSprite sprite;

		[SerializeField]
		[Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
		private Vector3 alphaTimeInfo;

		[SerializeField]
		[Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
		private Vector3 scaleTimeInfo;

		private wqCustomClip clip_alpha;
		private wqCustomClip clip_scale;

		void OnEnable() {
			clip_alpha = ObjectsManager.I.clip_fog_alpha;
			clip_scale = ObjectsManager.I.clip_fog_scale;
			ResetTimeInfo(ref alphaTimeInfo);
			ResetTimeInfo(ref scaleTimeInfo);

			if (sprite == null) {
				sprite = GetComponent<tk2dBaseSprite>();
				if (sprite == null) {
					enabled = false;
					return;
				}
			}
		}

		void OnDisable() {

		}

		void Update() {
			if (clip_alpha != null) {
				sprite.alpha = clip_alpha.GetAlphaValue(alphaTimeInfo.x);
				IncCurTime(ref alphaTimeInfo, clip_alpha);
			}
			if (clip_scale != null) {
				sprite.scale = clip_scale.GetScale(scaleTimeInfo.x);
				IncCurTime(ref scaleTimeInfo, clip_scale);
			}
		}

		/// <summary>
		/// Ping-pongs the time: below 0 it restarts forward from 0, and at the clip's end it clamps
		/// to MaxAnimTime and reverses. With z = 2 and a 0.02 s frame, x moves 0.04 per frame.
		/// </summary>
		private void IncCurTime(ref Vector3 timeInfo, wqCustomClip clip) {
			if (timeInfo.x < 0) {
				timeInfo.x = 0;
				timeInfo.y = 1;;
			}
			if (clip.IsAnimFinished(timeInfo.x)) {
				timeInfo.x = clip.MaxAnimTime;
				timeInfo.y = -1;
			}
			timeInfo.x += Time.deltaTime * timeInfo.z * timeInfo.y;
		}

		private void ResetTimeInfo(ref Vector3 timeInfo) {
			timeInfo.x = 0;
			timeInfo.y = 1;
			if (Mathf.Approximately(timeInfo.z, 0)) {
				timeInfo.z = 1;
			}
		}
	}
}
