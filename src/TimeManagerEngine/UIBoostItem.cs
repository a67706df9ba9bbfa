/*
 * Every frame, mirrors one boost's state on its button. An unavailable boost is greyed out and the
 * component disabled. During cooldown, a fill sprite and a moving line show progress. While the
 * boost runs, an active sprite and a bar show the remaining work time. Clicking asks BoostsManager
 * to use the boost.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class UIBoostItem : MonoBehaviour
	{
		public BoostsManager.BoostType boostType;

		public tk2dFilledSprite sprite_foreground;
		public tk2dBaseSprite sprite_background;
		public tk2dBaseSprite sprite_active;
		public tk2dUIProgressBar workTimeProgressBar;

		public tk2dBaseSprite sprite_coolDownLine;
		public float fill_minVal = 0.092f;
		public float fill_maxVal = 0.94f;
		
		public Vector3 coolDownLine_minPos = new Vector3(0f, -69.6f, -0.7f);
		public Vector3 coolDownLine_maxPos = new Vector3(0f, 19f, -0.7f);
		private Vector3 effectSpawnLocalPos = new Vector3(0f, 30f, -5f);


		public BoostsManager.Boost boost
		{
			// This is null until BoostsManager has its boosts table, and Update skips the frame
			// then.
			get { return BoostsManager.I.boosts == null ? null : BoostsManager.I.boosts[boostType]; }
		}
		
		void Update()
		{
			if (boost == null)
				return;

			// Booster is not available;
			if (!boost.isAvailable)
			{
				workTimeProgressBar.gameObject.SetActive(false);
				sprite_active.gameObject.SetActive(false);
				sprite_coolDownLine.gameObject.SetActive(false);
				
				sprite_background.gameObject.SetActive(true);
				sprite_background.color = new Color(0.5f, 0.5f, 0.5f);
				sprite_foreground.gameObject.SetActive(false);

				// Disabling the component stops Update, so the greyed state stays until something
				// re-enables it.
				enabled = false;
				return;
			}

			// Update whether booster is ready to use, playing cool animation at once
			if (sprite_coolDownLine.gameObject.activeSelf && boost.isReadyToUse)
			{
				// The line is active from the last frame only while cooldown ran, so the ready
				// effect and sound fire once, on the first ready frame.
				OnBoostCooldownComplete();
			}

			sprite_active.gameObject.SetActive(boost.isWorking);
			workTimeProgressBar.gameObject.SetActive(boost.isWorking);

			sprite_background.gameObject.SetActive(!boost.isWorking);
			sprite_foreground.gameObject.SetActive(!boost.isWorking);
			sprite_coolDownLine.gameObject.SetActive(!boost.isReadyToUse && !boost.isWorking);

			if (!boost.isReadyToUse && !boost.isWorking)
			{
				// nFillValue rises from 0 to 1 as the cooldown elapses. With default limits and
				// half the cooldown left, the fill is 0.5 * 0.848 + 0.092 = 0.516.
				var nFillValue = 1 - boost.RemainingCooldownTime / BoostsManager.BoostCooldownTime[boostType];
				sprite_foreground.fillValue = (nFillValue) * (fill_maxVal - fill_minVal) + fill_minVal;
				if (Mathf.Approximately(nFillValue, 1))
				{
					sprite_foreground.fillValue = 1f;
				}
				sprite_foreground.Build();

				sprite_coolDownLine.transform.localPosition = 
					(nFillValue) * (coolDownLine_maxPos - coolDownLine_minPos) + coolDownLine_minPos;
			}

			if (boost.isWorking)
			{
				var nProgressValue = (boost.remainingWorkTime / BoostsManager.BoostWorkTime[boostType]);
				workTimeProgressBar.Value = nProgressValue;
			}
		}

		private void OnBoostCooldownComplete()
		{
			EffectManager.I.CreateEffect(EffectType.kEffect_BoostAvailable, transform.position + effectSpawnLocalPos);
			AudioManager.I.PlaySound(AudioClipId.sound_bonus_ready);
		}

		private void OnClick()
		{
			BoostsManager.I.UseBoost(boostType);
		}
	}
}
