/*
 * Serializable, read-only record that ties an AudioClipId to its clip and a volume multiplier,
 * filled in through the inspector.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	
	[Serializable]
	public class AudioClipEntity {
		
		#region Variablse
		
		[SerializeField]
		private AudioClipId id;
		
		[SerializeField]
		private AudioClip targetAudioClip;
		
		/// <summary>
		/// AudioManager multiplies this by the player's 0–100 setting over 100; e.g. 0.5 at setting
		/// 80 plays at 0.5 × 0.8 = 0.4.
		/// </summary>
		[SerializeField]
		private float volume = 1f;
		
		#endregion
		
		
		#region Properties

		public AudioClipId Id {
			get { return this.id; }
		}
		
		public AudioClip TargetAudioClip {
			get { return this.targetAudioClip; }
		}
		
		public float Volume {
			get { return this.volume; }
		}
		
		#endregion
	
}

}
