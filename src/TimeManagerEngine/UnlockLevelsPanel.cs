/*
 * A window that unlocks levels either by purchase or through a rewarded video. Showing it disables
 * Buy behind a loading animation until OnProductsDataResult succeeds, and turns Play on one frame
 * later. Video and ad callbacks only set state/changed flag pairs; Update applies each pending
 * change once and clears its flag. While a video plays, the audio manager's object is switched
 * off. Finishing a video unlocks the highest available level, while a purchase unlocks the first
 * 49. Hiding the window saves player data and refreshes the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class UnlockLevelsPanel : wqWindowCustomClip
    {
		[Header("Panel Labels")]
		public tk2dTextMesh 	unlockLevelsLabel;
		public tk2dTextMesh		noAdvertisementLabel;
		public tk2dTextMesh		noInternetLabel;
		
		[Header("Panel Buttons")]
		public tk2dSpriteButton 	m_BuyButton;
		public tk2dSpriteAnimator 	m_BuyAnim;
		public tk2dTextMesh			m_BuyLabel;
		public tk2dSpriteButton 	m_PlayButton;
		public tk2dSpriteAnimator 	m_PlayAnim;
		public tk2dSprite			m_PlayIcon;

		[Header("Loading Animation")]
		public tk2dSprite m_ShadowBack;
		public tk2dSprite m_SpriteAnim;

		public Color m_DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		private bool m_PlayButtonActive = true;
		
		/// <summary>
		/// Each changed flag says its paired state flag must be applied on the next Update, which
		/// clears the changed flag afterwards.
		/// </summary>
		private bool m_PlayButtonStatechanged;
		private bool m_ShowNoAdText;
		private bool m_VideoShown;
		private bool m_VideoStateChanged;
		
		void Update()
		{
			if (m_VideoStateChanged)
			{
				
				if (m_VideoShown)
				{
					// Deactivating the audio manager's object silences game audio while the video
					// is on screen.
					AudioManager.I.gameObject.SetActive(false);
				}
				else
				{
					AudioManager.I.gameObject.SetActive(true);
				}
				
				m_VideoStateChanged = false;
				
			}
			
			if (m_PlayButtonStatechanged)
			{
				// The active branch restores the icon and button but does not reset the three
				// labels. Those stay on the no-advertisement text until the window is shown again.
				if (m_PlayButtonActive)
				{
					m_PlayAnim.Stop();
                    m_PlayAnim.gameObject.SetActive(false);
					
					m_PlayIcon.gameObject.SetActive(true);
				
					m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				}
				else
				{
					m_PlayIcon.gameObject.SetActive(false);
					m_PlayAnim.gameObject.SetActive(true);
						
					// No video is available, so the Play icon is swapped for the animation
					// starting at frame 5. Play is disabled and the no-advertisement label is
					// shown.
					m_PlayAnim.SetFrame(5);
					m_PlayAnim.Play();
					m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
					unlockLevelsLabel.gameObject.SetActive(false);
					noAdvertisementLabel.gameObject.SetActive(true);
					noInternetLabel.gameObject.SetActive(false);
				}
				
				m_PlayButtonStatechanged = false;
			}
		}

		protected override void OnStartShow()
		{
			// IsLoaded sets Play active after one frame. A failed-to-load callback arriving before
			// then is overwritten.
			StartCoroutine(IsLoaded());
			m_PlayIcon.gameObject.SetActive(true);
			m_BuyLabel.gameObject.SetActive(false);
			m_BuyAnim.gameObject.SetActive(true);
			m_PlayAnim.gameObject.SetActive(false);

			m_BuyAnim.SetFrame(3);
			m_BuyAnim.Play();
			m_PlayButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			
			unlockLevelsLabel.gameObject.SetActive(true);
			noAdvertisementLabel.gameObject.SetActive(false);
			noInternetLabel.gameObject.SetActive(false);
			
			// Runs the base show step only after all widgets are in their initial state.
			base.OnStartShow();
		}
		protected override void OnStartHide()
		{
			// Saves player and profile data, then refreshes the map through MetaMapManager.I,
			// which must exist in the scene.
			Player.I.Save();
			PlayerProfile.I.Save();
			MetaMapManager.I.UpdateButtons();
			base.OnStartHide();
		}

		private IEnumerator IsLoaded()
		{
			yield return null;
			m_PlayButtonActive = true;
			m_PlayButtonStatechanged = true;
		}
		
		/// <summary>
		/// Only the success flag is used: success shows the Buy label and enables the button, and
		/// failure returns to the disabled loading animation.
		/// </summary>
		public void OnProductsDataResult(bool _result, HashSet<string> _products)
		{
			if (_result)
			{
				m_BuyAnim.Stop();
				m_BuyAnim.gameObject.SetActive(false);
				m_BuyLabel.gameObject.SetActive(true);
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
			else
			{
				m_BuyLabel.gameObject.SetActive(false);
				m_BuyAnim.gameObject.SetActive(true);
				m_BuyAnim.SetFrame(3);
				m_BuyAnim.Play();
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
		}
		
		/// <summary>
		/// Only puts Play into its disabled, animated state on the next Update.
		/// </summary>
		public void OnButtonVideo_Clicked()
		{
			m_PlayButtonActive = false;
			m_PlayButtonStatechanged = true;
		}
		public void OnButtonBuy_Clicked()
		{

			StartCoroutine(ShowLoading());

		}
		public void OnButtonClose_Clicked()
		{
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}

		public void OnGameBought(bool _result)
		{
			if (_result)
			{
				// Same 49-level unlock as the map screen; this method saves nothing itself.
				for (int i = 0; i < 49; i++)
					Player.I.levelUnlock[i] = 1;
				Player.I.isGameBought = true;
				wqSingleWindowManager.Instance.wndManager.HideWnd(this);
			}
			else
			{
			}
			// StopAllCoroutines also ends ShowLoading and a pending IsLoaded before the overlay
			// fades out.
			StopAllCoroutines();
			StartCoroutine(HideLoading());
		}
		
		public void OnVideoWatched()
		{
			// Levels are 1-based while levelUnlock is 0-based. For example, MaxAvailableLevel 12
			// sets levelUnlock[11], and values above 49 unlock nothing.
			if (Player.I.MaxAvailableLevel <= 49)
				Player.I.levelUnlock[Player.I.MaxAvailableLevel - 1] = 1;
			Player.I.CurrentLevel = Player.I.MaxAvailableLevel;
			
			MapLevelButton[] maps = GameObject.FindObjectsOfType<MapLevelButton>();
			if (maps != null && maps.Length > 0) 
			{
				for (int i = 0;i < maps.Length; i++)
				{
					// Only the map button for the new current level is refreshed.
					if (Player.I.CurrentLevel == maps [i].levelNum)
						maps [i].HandleOnMapButtonUpdate ();
				}
				
			}
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}
		

		private IEnumerator ShowLoading()
		{
			float col = 0;
			m_ShadowBack.gameObject.SetActive(true);
			m_SpriteAnim.gameObject.SetActive(true);
			while (col < 1f)
			{
				m_ShadowBack.alpha = col/2;
				m_SpriteAnim.alpha = col;
				col = Mathf.Min(1, col + 2 * Time.deltaTime);
				yield return 0;
			}
		}

		private IEnumerator HideLoading()
		{
			float col = 1;
			while (col > 0)
			{
				m_ShadowBack.alpha = col/2;
				m_SpriteAnim.alpha = col;
				col = Mathf.Max(0, col - 1.5f * Time.deltaTime);
				yield return 0;
			}
			m_ShadowBack.gameObject.SetActive(false);
			m_SpriteAnim.gameObject.SetActive(false);
		}

        /// <summary>
        /// A loaded video enables Play on the next Update.
        /// </summary>
        public void onRewardedVideoLoaded()
        {

            m_PlayButtonActive = true;
            m_PlayButtonStatechanged = true;
        }

        //Occurs once the rewarded video has been attempted to load, but failed
        public void onRewardedVideoFailedToLoad()
        {

            m_PlayButtonActive = false;
            m_PlayButtonStatechanged = true;
        }



        //Occurs when the video is shown to the user
        public void onRewardedVideoShown()
        {



            m_VideoShown = true;
            m_VideoStateChanged = true;
        }

        //Occurs when the video finishes playing
        public void onRewardedVideoFinished(int amount, string name)
        {


            // Restores audio on the next Update and then grants the reward; amount and name are
            // not used.
            m_VideoShown = false;
            m_VideoStateChanged = true;

            
            OnVideoWatched();
        }

        //Occurs when the rewarded video has been closed
        public void onRewardedVideoClosed()
        {

            // Restores audio but grants nothing. Only onRewardedVideoFinished calls
            // OnVideoWatched.
            m_VideoShown = false;
            m_VideoStateChanged = true;
        }

    }
}
