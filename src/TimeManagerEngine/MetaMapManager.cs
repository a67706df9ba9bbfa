/*
 * Controls the level map screen. On enable it hides the purchase buttons and points the current
 * level at the highest available level; on start it fades in from black and starts the menu music.
 * Buy and restore clicks only start a loading overlay. The result callbacks enable the buttons,
 * unlock and save levels, and then fade the overlay out. Leaving the map fades to black, records
 * the next scene and loads the "Loader" scene. UpdateButtons raises OnMapButtonUpdate so listeners
 * refresh after level data changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// A singleton through its base class; the unlock panel reaches it as MetaMapManager.I to
    /// refresh the map.
    /// </summary>
    public class MetaMapManager : wqLocalSingletonBehaviour<MetaMapManager>
    {
		public wqWindowManager windowManager;
        [SerializeField]
        private Animation bottomPanelAnim;
        [SerializeField]
        private tk2dSprite shadowScene;
		[SerializeField]
		private GameObject trophyButton;

        public GameObject selectEffect;
		

		
		[Header("Panel Buttons")]
		public tk2dSpriteButton m_BuyButton;
		public tk2dTextMesh		m_BuyButtonLabel;
		public tk2dSpriteButton m_RestoreButton;
		public tk2dTextMesh		m_RestoreButtonLabel;

		[Header("Loading Animation")]
		public tk2dSprite m_ShadowBack;
		public tk2dSprite m_SpriteAnim;

		/// <summary>
		/// Label tint used by ActivateButton(false): mid grey at full alpha.
		/// </summary>
		public Color m_DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        public delegate void LevelsDataChanged();
        /// <summary>
        /// Raised with no arguments by UpdateButtons, and only when at least one handler is
        /// attached.
        /// </summary>
        public event LevelsDataChanged OnMapButtonUpdate;
		
		void OnEnable()
		{
			m_BuyButton.gameObject.SetActive(false);
			m_RestoreButton.gameObject.SetActive(false);
			// Each time the map is enabled, the current level resets to the newest available
			// level. That is the level FadeOut reports to analytics.
			Player.I.CurrentLevel = Player.I.MaxAvailableLevel;
            if (!ProjectSettings.I.isTrophiesEnabled)
            {
                trophyButton.SetActive(false);
            }
            Debug.Log(Player.I.MaxAvailableLevel);
            // Whenever the map is enabled with the highest available level at 14 or above, the
            // demo panel opens over it.
            if (Player.I.MaxAvailableLevel >= 14)
            {
                windowManager.ShowWnd("DemoPanel", true);
            }
		}

        void Start()
        {
			StartCoroutine(FadeIn());
			AudioManager.I.PlayMusic(AudioClipId.music_main_menu);
        }
		
		public void GetProductData(bool _connected)
		{
		}
		
		/// <summary>
		/// Only the success flag matters; the product set is ignored.
		/// </summary>
		public void OnGetProductsData(bool _result, HashSet<string> _products)
		{
			if (_result)
			{
				ActivateButton(true);
			}
			else
			{
				ActivateButton(false);
			}
		}
		public void ActivateButton(bool _activate)
		{
			if (_activate)
			{
				// Commit applies the new colour to the text mesh; without it the label keeps its
				// old colour.
				m_BuyButtonLabel.color = Color.white;
				m_BuyButtonLabel.Commit();
				m_RestoreButtonLabel.color = Color.white;
				m_RestoreButtonLabel.Commit();
				
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				
			}
			else
			{
				m_BuyButtonLabel.color = m_DisabledColor;
				m_BuyButtonLabel.Commit();
				m_RestoreButtonLabel.color = m_DisabledColor;
				m_RestoreButtonLabel.Commit();
				
				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
		}
		
		/// <summary>
		/// Only starts the overlay; it is hidden again when OnGameBought or OnRestorePurchases
		/// runs.
		/// </summary>
		public void OnButtonBuy_Clicked()
		{
			StartCoroutine(ShowLoading());

		}

		public void OnGameBought(bool _result)
		{
			if (_result)
			{
				// Marks the first 49 entries of levelUnlock as unlocked, so the array must hold at
				// least 49 entries.
				for (int i = 0; i < 49; i++)
				Player.I.levelUnlock[i] = 1;
				UpdateButtons();
				Player.I.Save();
				Player.I.isGameBought = true;
				PlayerProfile.I.Save();
				m_BuyButton.gameObject.SetActive(false);
				m_RestoreButton.gameObject.SetActive(false);
			}
			else
			{
				Debug.Log("Game wasn't bought!");
			}
			// Stops every coroutine on this object, including a ShowLoading still fading in, so it
			// cannot fight HideLoading. FadeIn or FadeOut would also stop if they are running.
			StopAllCoroutines();
			StartCoroutine(HideLoading());
		}
		
		public void OnButtonRestore_Clicked()
		{
			StartCoroutine(ShowLoading());
		}
		
		public void OnRestorePurchases(bool _result, HashSet<string> _products)
		{
			if (_result)
			{
				foreach (string _p in _products)
				{
					// Each matching product calls OnGameBought(true), which starts its own
					// HideLoading. The lines after this loop stop that coroutine and start a fresh
					// one.
					if (_p == "BuyFullGame")
					{OnGameBought(true);
					}
				}
			}
			else
			{
			}
			StopAllCoroutines();
			StartCoroutine(HideLoading());
		}

		public void OpenAchievementsPanel()
        {
			windowManager.ShowWnd("AchievementsPanel", true);
		}
        public void OpenSettingsPanel()
        {
			windowManager.ShowWnd("SettingsPanel", true);
        }

        public void MoveToMainMenu()
        {
			windowManager.HideAll();

            // Mode 0 leads to "MainMenu"; any other mode leads to "Game_temp".
            StartCoroutine(FadeOut(0));
        }

        public void MoveToGame()
        {
			windowManager.HideAll();

            StartCoroutine(FadeOut(1));
        }
		
        public void UpdateButtons()
        {
            if (!selectEffect.gameObject.activeSelf)
            {
                selectEffect.gameObject.SetActive(true);
            }
            if (OnMapButtonUpdate != null)
            {
                OnMapButtonUpdate();
            }
        }

        void Update()
        {

            // The key below has effect only when cheats are enabled in the project settings.
            if (!ProjectSettings.I.isCheatEnabled)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.O))
            {
                Player.Instance.MaxAvailableLevel = Player.MAX_LEVEL;

                // Every level index below 48 gets MAX_STARS and the rest get 1. For example, with
                // 50 entries, indices 48 and 49 get one star.
                for (int i = 0; i < Player.Instance.levelStars.Length; i++)
                {
                    if (i < 48)
                    {
                        Player.Instance.levelStars[i] = Player.MAX_STARS;
                    }
                    else
                    {
                        Player.Instance.levelStars[i] = 1;
                    }
                }
                UpdateButtons();
            }
        }


        /// <summary>
        /// Starts fully black and waits 0.1 s. It then lowers alpha by 1.5 per second, so the fade
        /// takes about 0.67 s, and finally deactivates the shadow.
        /// </summary>
        private IEnumerator FadeIn()
        {
            Color col = new Color(0, 0, 0, 1);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_show");

            yield return new WaitForSeconds(0.1f);
            while (col.a > 0)
            {
                shadowScene.color = col;
                // The colour is applied before it is lowered, so the last frame still shows a
                // small alpha. The shadow is then switched off.
                col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }

            shadowScene.gameObject.SetActive(false);
        }

		
        /// <summary>
        /// Raises alpha by 2 per second, about 0.5 s to full black. It then picks the scene for the
        /// loader, sends an analytics event with the current level number appended, and loads
        /// "Loader".
        /// </summary>
        private IEnumerator FadeOut(int mode)
        {
            Color col = new Color(0, 0, 0, 0);
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_hide");

            while (col.a < 1)
            {
                shadowScene.color = col;
                col.a = Mathf.Min(1, col.a + 2 * Time.deltaTime);
                yield return 0;
            }

            if (mode == 0)
            {
                Player.I.NextScene = "MainMenu";
            }
            else
            {
                Player.I.NextScene = "Game_temp";
            }
			
			AnalyticsEvents.SendEvent(AnalyticsEvents.m_PlayingOnLevel + Player.I.CurrentLevel.ToString());
            Application.LoadLevel("Loader");
        }

		/// <summary>
		/// Fades the overlay in at 2 per second, about 0.5 s; the backing shadow always sits at
		/// half the spinner's alpha.
		/// </summary>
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
		
		/// <summary>
		/// Fades out at 1.5 per second, about 0.67 s, then deactivates both sprites so they stop
		/// drawing.
		/// </summary>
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
	}
}
