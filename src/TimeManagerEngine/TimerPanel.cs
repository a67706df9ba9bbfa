/*
 * In classic mode, runs a level timer that removes stars as three time limits pass and drives a
 * progress bar in three segments; in other modes the panel deactivates itself.
 * endCodtitionAmount03, 02 and 01 are the limits for losing the first, second and third star, and
 * the segment math assumes they rise in that order. Each limit also triggers a star animation 5
 * seconds ahead and a clock sound 10 seconds ahead.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
	public class TimerPanel : wqLocalSingletonBehaviour<TimerPanel>
	{
		public tk2dTextMesh levelNumber;
		public tk2dUIProgressBar timeProgress;
		public GameObject timeProgressFiller;
		public ParticleSystem hideEffect;
		public GameObject[] stars;
		public Animation[] starsAnims;
		private float levelTime;
		private int currIndex;
		private float[] progressValue = new float[]{0.5f, 0.2f, 0f};
		private bool[] isNeedHidding = new bool[]{true, true, true};
		private bool[] isNeedAnimating = new bool[]{true, true, true};
		private bool[] isNeedAlert = new bool[]{true, true, true};
		private Vector3 hideEffectPos = Vector3.zero;
		private const float offLevelTimeToAnim = 5f; // for starts animation
		private const float alertDelaySeconds = 10f;
		public bool PauseTimer = false;
		
		
		void Start()
		{
			Player.Instance.currStarsAmount = 3;
			levelNumber.text = string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), Player.Instance.CurrentLevel);
			levelNumber.Commit();
			
			if (Player.Instance.CurrentMode == GameConsts.PlayMode.Classic)
			{
				StartCoroutine(IE_UpdateTimer());
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
	
		IEnumerator IE_UpdateTimer()
		{
			// The loop ends once currIndex reaches 3, after the last star is lost.
			while(currIndex < 3)
			{
				const float deltaTime = 0.2f;
				yield return new WaitForSeconds(deltaTime);
				
				// Each tick adds 0.2 seconds scaled by the game time scale. A time scale of 0, an
				// active FreezeTime boost, or PauseTimer stops the level clock.
				float curDeltaTime = deltaTime * AppTimer.Instance.gameTimeScale;
				if (BoostsManager.I.boosts[BoostsManager.BoostType.FreezeTime].isWorking)
				{
					curDeltaTime = 0f;
				}

			    if (PauseTimer)
			    {
                    curDeltaTime = 0f;
			    }

				levelTime += curDeltaTime;
				// Because of the else-if chain, at most one star animation starts per tick, once
				// fewer than 5 seconds remain before its limit.
				if (isNeedAnimating[0] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount03 - levelTime)
				{ // for starts animation
					starsAnims[0].Play();
					isNeedAnimating[0] = false;
				}
				else if (isNeedAnimating[1] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount02 - levelTime)
				{ // for starts animation
					starsAnims[1].Play();
					isNeedAnimating[1] = false;
				}
				else if (isNeedAnimating[2] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount01 - levelTime)
				{ // for starts animation
					starsAnims[2].Play();
					isNeedAnimating[2] = false;
				}
				// Alert
				if (isNeedAlert[0] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount03)
				{
					isNeedAlert[0] = false;
					AudioManager.I.PlaySound(AudioClipId.sound_clocking);
				}

				if (isNeedAlert[1] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount02)
				{
					isNeedAlert[1] = false;
					AudioManager.I.PlaySound(AudioClipId.sound_clocking);
				}

				if (isNeedAlert[2] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount01)
				{
					isNeedAlert[2] = false;
					AudioManager.I.PlaySound(AudioClipId.sound_clocking);
				}
				// End Alert
				
				if (isNeedHidding[0] && levelTime >= TaskManager.Instance.endCodtitionAmount03)
				{
					// Losing a star lowers currStarsAmount and moves the bar to its next segment.
					// If two limits pass within one tick, the second is handled on the following
					// tick.
					Player.Instance.currStarsAmount = 2;
					isNeedHidding[0] = false;
					StartCoroutine(IE_HideStar(0));
					currIndex = 1;
				}
				else if (isNeedHidding[1] && levelTime >= TaskManager.Instance.endCodtitionAmount02)
				{
					Player.Instance.currStarsAmount = 1;
					isNeedHidding[1] = false;
					StartCoroutine(IE_HideStar(1));
					currIndex = 2;
				}
				else if (isNeedHidding[2] && levelTime >= TaskManager.Instance.endCodtitionAmount01)
				{
					Player.Instance.currStarsAmount = 0;
					isNeedHidding[2] = false;
					StartCoroutine(IE_HideStar(2));
					currIndex = 3;
				}
				
				// The bar falls from 1 to 0.5 by the first limit, to 0.2 by the second, and to 0
				// by the third. For example, a first limit of 60 and a levelTime of 30 give 1 -
				// 0.5 * 0.5 = 0.75.
				if (currIndex == 0)
				{
					timeProgress.Value = 1f - (1f - progressValue[0]) * (levelTime / TaskManager.Instance.endCodtitionAmount03);
				}
				else if (currIndex == 1)
				{
					// With limits of 60 and 90 and a levelTime of 75, the bar is 0.5 - 0.3 * 15 /
					// 30 = 0.35.
					timeProgress.Value = progressValue[0] - (progressValue[0] - progressValue[1]) * (levelTime - TaskManager.Instance.endCodtitionAmount03) / (TaskManager.Instance.endCodtitionAmount02 - TaskManager.Instance.endCodtitionAmount03);
				}
				else if (currIndex == 2)
				{
					timeProgress.Value = progressValue[1] - (progressValue[1] - progressValue[2]) * (levelTime - TaskManager.Instance.endCodtitionAmount02) / (TaskManager.Instance.endCodtitionAmount01 - TaskManager.Instance.endCodtitionAmount02);
				}
				else if (currIndex == 3)
				{
					timeProgress.Value = 0f;
				}
			}
		}
		
		IEnumerator IE_HideStar(int index)
		{
			// The star vanishes at once, and the hide effect plays at its position and is turned
			// off 0.2 seconds after it stops. For the last star, the filler hides immediately and
			// the whole bar hides after the effect.
			stars[index].SetActive(false);
			hideEffectPos = stars[index].transform.localPosition;
			hideEffectPos.z = hideEffect.transform.localPosition.z;
			hideEffect.transform.localPosition = hideEffectPos;
			hideEffect.gameObject.SetActive(true);
			hideEffect.Play();
			if (index == 2)
			{
				timeProgressFiller.SetActive(false);
			}
			while (hideEffect.isPlaying)
			{
				yield return 0;
			}
			yield return new WaitForSeconds(0.2f);
			hideEffect.gameObject.SetActive(false);
			if (index == 2)
			{
				timeProgress.gameObject.SetActive(false);
			}
		}
	}
}
