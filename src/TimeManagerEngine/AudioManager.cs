/*
 * Plays one-shot sounds through a pool of reusable AudioSource components and drives looping music
 * on one dedicated source, all on this GameObject. DoAwake fills the id lookup that every play
 * call reads. PlayMusic and PlayExtrasMusic keep their loop in musicCoroutine, while the level
 * playlist is started and stopped by name. The gameMusicPlayingNow flag tells either side that the
 * other is running.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
	public class AudioManager : wqGlobalSingletonBehaviour<AudioManager>
	{
		private const int MIN_MUSIC_CLIPS_IN_ROW = 1;

		private const int MAX_MUSIC_CLIPS_IN_ROW = 1;

		private const int SILENCE_TIME_SECONDS = 0;

		/// <summary>
		/// Because this is negative, both fade loops test 0 &lt;= -0.001, which is false on entry,
		/// so volume jumps straight to the end value and the music waits come out as clip length +
		/// 0.002 s.
		/// </summary>
		private const float FADE_TIME_SECONDS = -0.001f;

		[SerializeField]
		List<AudioClipEntity> soundAudioClipEntities;
			
			[SerializeField]
			List<AudioClipEntity> musicAudioClipEntities;
				
				[SerializeField] List<AudioClipId> gameMusicIds;

		List<AudioSource> freeSoundSources = new List<AudioSource>();

		AudioSource musicSource = null;

		Dictionary<AudioClipId, AudioClipEntity> cachedAudioClipEntities;

		AudioClipEntity currentPlayingMusicClip;

		bool gameMusicPlayingNow = false;

		Coroutine musicCoroutine;

		/// <summary>
		/// E.g. MusicVolume 50 and entity volume 0.8 give 0.5 × 0.8 = 0.4; before any music has
		/// been chosen it does nothing.
		/// </summary>
		public void UpdateMusic()
		{
			if (currentPlayingMusicClip != null)
			{
				musicSource.volume = (Player.Instance.MusicVolume / 100.0f) * currentPlayingMusicClip.Volume; ;
			}
		}

		public override void DoAwake()
		{
			base.DoAwake();
			Player.I.event_music_volume_changed += UpdateMusic;

			this.gameObject.AddComponent<AudioListener>();

			this.musicSource = this.CreateNewAudioSource();

			// Sounds and music share one dictionary, so an id repeated across both lists makes Add
			// throw.
			this.cachedAudioClipEntities = new Dictionary<AudioClipId, AudioClipEntity>();
			if (this.soundAudioClipEntities != null) {
				foreach (AudioClipEntity ace in this.soundAudioClipEntities) {
					this.cachedAudioClipEntities.Add(ace.Id, ace);
				}
			}

			if (this.musicAudioClipEntities != null) {
				foreach (AudioClipEntity ace in this.musicAudioClipEntities) {
					this.cachedAudioClipEntities.Add(ace.Id, ace);
				}
			}
		}
		
		#region Methods
		
		private AudioSource CreateNewAudioSource() {
			AudioSource newAudioSource = this.gameObject.AddComponent<AudioSource>();
			newAudioSource.loop = false;

			return newAudioSource;
		}
		
		/// <summary>
		/// A non-zero delay re-enters through PlaySoundDelayed with delay 0. Otherwise a pooled
		/// source is taken, the pool grows by one when it is empty, and the source is returned
		/// after the clip's length.
		/// </summary>
		public void PlaySound(AudioClipId soundId, float delay = 0) {
			if (!delay.Equals(0))
			{
				this.StartCoroutine(this.PlaySoundDelayed(soundId, delay));
				return;
			}
			if (this.freeSoundSources.Count == 0) {
				this.freeSoundSources.Add(this.CreateNewAudioSource());
			}

			AudioSource curSoundAudioSource = this.freeSoundSources[0];
			this.freeSoundSources.Remove(curSoundAudioSource);

			if (!this.cachedAudioClipEntities.ContainsKey(soundId)) {
				this.freeSoundSources.Add(curSoundAudioSource);
				return;
			}

			curSoundAudioSource.clip = this.cachedAudioClipEntities[soundId].TargetAudioClip;
			curSoundAudioSource.volume = cachedAudioClipEntities[soundId].Volume * (Player.Instance.SoundVolume / 100.0f);
			curSoundAudioSource.Play();
			this.StartCoroutine(this.MakeSoundAudioSourceFree(curSoundAudioSource, this.cachedAudioClipEntities[soundId].TargetAudioClip.length));
		}
		
		IEnumerator MakeSoundAudioSourceFree(AudioSource source, float delay) {
			yield return new WaitForSeconds(delay);

			source.Stop();
			this.freeSoundSources.Add(source);
		}
		
		IEnumerator PlaySoundDelayed(AudioClipId soundId, float delay)
		{
			yield return new WaitForSeconds(delay);
			
			this.PlaySound(soundId, 0);
		}
		/// <summary>
		/// A reference match with the cached entity makes a repeat request for the current track a
		/// no-op, and an uncached id throws KeyNotFoundException here.
		/// </summary>
		public void PlayMusic(AudioClipId musicId)
		{
			if (this.currentPlayingMusicClip == this.cachedAudioClipEntities[musicId])
				return;
			
			if (this.musicCoroutine != null)
				this.StopCoroutine(musicCoroutine);
			
			this.musicCoroutine = this.StartCoroutine(this.PlayingMusic(musicId));
		}
		
	/// <summary>
	/// Skips PlayMusic's same-track check, so the requested track restarts even if it is already
	/// playing.
	/// </summary>
	public void PlayExtrasMusic(AudioClipId musicId)
		{
			if (this.musicCoroutine != null)
				this.StopCoroutine(musicCoroutine);
			
			this.musicCoroutine = this.StartCoroutine(this.PlayingMusic(musicId));
		}

		/// <summary>
		/// Stops the playlist by name and lowers the current track to zero. It then loops the clip
		/// forever: start silent, raise with MusicFadeOut, wait out the clip, lower with
		/// MusicFadeIn.
		/// </summary>
		IEnumerator PlayingMusic(AudioClipId musicId)
		{
			if (gameMusicPlayingNow)
			{
				StopCoroutine("PlayingGameMusic");
				gameMusicPlayingNow = false;
			}
			if (this.currentPlayingMusicClip != null)
				yield return this.StartCoroutine(this.MusicFadeIn());
			
			while (true)
			{
				if (this.cachedAudioClipEntities.ContainsKey(musicId))
				{
					this.currentPlayingMusicClip = this.cachedAudioClipEntities[musicId];
					
					this.musicSource.clip = this.currentPlayingMusicClip.TargetAudioClip;
					this.musicSource.volume = 0f;
					this.musicSource.Play();
				}
				
				yield return this.StartCoroutine(this.MusicFadeOut());
				
				yield return new WaitForSeconds(this.currentPlayingMusicClip.TargetAudioClip.length - AudioManager.FADE_TIME_SECONDS + 0.001f);
				
				yield return this.StartCoroutine(this.MusicFadeIn());


			}
		}

		public void PlayGameMusic()
		{
			// Started by name so PlayingMusic can stop it with StopCoroutine(string).
			StartCoroutine("PlayingGameMusic");
		}

		IEnumerator PlayingGameMusic()
		{
			// A second call while the playlist runs ends at once. Any PlayMusic loop is stopped
			// and faded to zero first.
			if (gameMusicPlayingNow)
				yield break;
			if (musicCoroutine != null)
			{
				this.StopCoroutine(musicCoroutine);
				yield return this.StartCoroutine(this.MusicFadeIn());
				musicCoroutine = null;
			}
	
			gameMusicPlayingNow = true;
			while (true)
			{
				List<AudioClipId> goingPlayMusicClips = new List<AudioClipId>();

				int music_count = 0;
				// The list is one track repeated 1000 times; e.g. level 20 fails <= 13 and passes
				// <= 25, so music_01 is used. The level is read again only after all 1000 plays.
				if (Player.I.CurrentLevel <= 13)
				{
					while (music_count < 1000)
					{
						goingPlayMusicClips.Add(AudioClipId.music_comics);
						music_count++;
					}
				}
				else if (Player.I.CurrentLevel <= 25)
				{
					while (music_count < 1000)
					{
						goingPlayMusicClips.Add(AudioClipId.music_01);
						music_count++;
					}
				}
				else if (Player.I.CurrentLevel <= 37)
				{
					while (music_count < 1000)
					{
						goingPlayMusicClips.Add(AudioClipId.music_02);
						music_count++;
					}
				}
				else
				{
					while (music_count < 1000)
					{
						goingPlayMusicClips.Add(AudioClipId.music_03);
						music_count++;
					}
				}
				Debug.Log("Clips count "+ goingPlayMusicClips.Count);
				foreach (AudioClipId musicClip in goingPlayMusicClips)
				{
					Debug.Log("Play music "+musicClip);
					currentPlayingMusicClip = this.cachedAudioClipEntities[musicClip];

					musicSource.clip = currentPlayingMusicClip.TargetAudioClip;
					musicSource.volume = 0f;
					musicSource.Play();

					yield return this.StartCoroutine(this.MusicFadeOut());

					yield return new WaitForSeconds(this.currentPlayingMusicClip.TargetAudioClip.length - AudioManager.FADE_TIME_SECONDS + 0.001f);

					yield return this.StartCoroutine(this.MusicFadeIn());

				}
				yield return new WaitForSeconds(0f);
			}
		}
		
		/// <summary>
		/// Lowers volume to zero despite its name: MoveTowards(target, 0, delta) gives target −
		/// delta, with delta growing with elapsedTime. The target is recomputed each frame so that
		/// volume changes are followed.
		/// </summary>
		IEnumerator MusicFadeIn() {
			var elapsedTime = 0f;
			
			while (elapsedTime <= FADE_TIME_SECONDS)
			{
				float cachedVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
				float delta = (elapsedTime / FADE_TIME_SECONDS) * cachedVolume;
				
				musicSource.volume = Mathf.MoveTowards(cachedVolume, 0f, delta);
				
				elapsedTime += Time.deltaTime;
				
				yield return null;
			}	
			
			this.musicSource.volume = 0f;
		}
		
		/// <summary>
		/// Raises volume from its value on entry to the entity-scaled target and ends by setting
		/// that target exactly.
		/// </summary>
		IEnumerator MusicFadeOut()
		{
			float elapsedTime = 0.0f;
			
			float cachedVolume = this.musicSource.volume;
			
			while (elapsedTime <= FADE_TIME_SECONDS)
			{
				float targetVolume = currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
				
				float delta = (elapsedTime / FADE_TIME_SECONDS) * Mathf.Abs(cachedVolume - targetVolume);
				
				this.musicSource.volume = Mathf.MoveTowards(cachedVolume, targetVolume, delta);
				
				elapsedTime += Time.deltaTime;
				
				yield return null;
			}	
			
			this.musicSource.volume = this.currentPlayingMusicClip.Volume * (Player.Instance.MusicVolume / 100.0f);
		}
       
        /// <summary>
        /// Maps an extras index to a position in musicAudioClipEntities: 0→2, 1→3, 2→4, 3→1, 4→0.
        /// Any other index throws.
        /// </summary>
        public void PlayExtrasMusicByID(int id)
        {
            int[] id_index = { 2, 3,  4, 1, 0 };
            PlayExtrasMusic(musicAudioClipEntities[id_index[id]].Id);
        }
        /// <summary>
        /// Changes only the entity used for volume math, not musicSource.clip, so UpdateMusic
        /// scales by this entity's volume from then on.
        /// </summary>
        public void SetCurAudioExtras(int id)
        {
            currentPlayingMusicClip = this.musicAudioClipEntities[id];
        }
        		
		#endregion

	}
}
