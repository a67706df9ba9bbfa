/*
 * Runs the main menu scene: it fades the scene in from black, opens menu windows through the
 * window manager, and fades out to leave for the map. After the fade-in, a missing selected
 * profile is created automatically on mobile or requested through NewPlayerPanel elsewhere.
 * Quitting goes through ConfirmPanel, which gets its texts and callbacks from static
 * GUIPanelsParams fields set just before the switch. Leaving sets Player.NextScene and then loads
 * the Loader scene.
 */
using UnityEngine;

namespace TimeManagerEngine
{
  /// <summary>
  /// Main menu manager.
  /// </summary>
  public class MainMenuManager : wqLocalSingletonBehaviour<MainMenuManager>
    {
    #region Public Fields
		public wqWindowManager windowManager;
		#endregion


		#region Serialized Fields
		[SerializeField] Animation bottomPanelAnim;

		[SerializeField] tk2dSprite shadowScene;
		
		[SerializeField] GameObject exitButton;
		[SerializeField] GameObject trophyButton;
		[SerializeField] GameObject welcomeLabel;
		[SerializeField] GameObject profilesButton;
		[SerializeField] GameObject gameNameText;
		#endregion


		#region Private Methods
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			// Mobile builds hide the exit, welcome and profile controls; there the profile is
			// created in FadeIn instead of chosen by the user.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				exitButton.SetActive(false);
				welcomeLabel.SetActive(false);
				profilesButton.SetActive(false);
			}

			StartCoroutine(FadeIn());

			AudioManager.I.PlayMusic(AudioClipId.music_main_menu);

			if (!ProjectSettings.I.isTrophiesEnabled)
			{
				trophyButton.SetActive(false);
			}

			if (gameNameText)
			{
				gameNameText.SetActive(ProjectSettings.I.showLocalizedGameName);
			}
		}


		/// <summary>
		/// Opens the player panel.
		/// </summary>
		public void OpenPlayerPanel()
		{
			windowManager.ShowWnd("PlayersPanel");
		}


		/// <summary>
		/// Opens the extras panel.
		/// </summary>
		public void OpenExtrasPanel()
		{
			windowManager.ShowWnd("ExtrasPanel");
		}

		public void OpenExtrasArtScene()
		{
			Application.LoadLevel("ExtrasArt");
		}

		public void OpenExtrasMusicScene()
		{
			Application.LoadLevel("ExtrasMusic");
		}

		/// <summary>
		/// Opens the achievements panel.
		/// </summary>
		public void OpenAchievementsPanel()
		{
			windowManager.ShowWnd("AchievementsPanel");
		}


		/// <summary>
		/// Opens the settings panel.
		/// </summary>
		public void OpenSettingsPanel()
		{
			windowManager.ShowWnd("SettingsPanel");
		}


		/// <summary>
		/// Moves to map.
		/// </summary>
		public void MoveToMap()
		{
			windowManager.HideAll();

			StartCoroutine(FadeOut(0));
		}


		/// <summary>
		/// Raises the button quit click event.
		/// </summary>
		public void OnButtonQuit_Click()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("title_txt_exit_header");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("title_dlg_exit_confirm");

			// Texts and callbacks go into the static GUIPanelsParams before switching to
			// ConfirmPanel, replacing any set by earlier dialogs.
			GUIPanelsParams.OnConfirmYes = OnQuitConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnQuitConfirmNo_Clicked;

			windowManager.ChangeWndTo("ConfirmPanel");
		}			


		/// <summary>
		/// Raises the quit confirm yes event.
		/// </summary>
		void OnQuitConfirmYes_Clicked()
		{
			windowManager.HideWnd("ConfirmPanel");

			Player.Instance.Save();
			Application.Quit();
		}


		/// <summary>
		/// Raises the quit confirm no event.
		/// </summary>
		void OnQuitConfirmNo_Clicked()
		{
			windowManager.HideWnd("ConfirmPanel");
		}


		/// <summary>
		/// Fades in.
		/// </summary>
		/// <returns>The in.</returns>
		System.Collections.IEnumerator FadeIn()
		{
			Color col = new Color(0, 0, 0, 1);
			
			shadowScene.color = col;
			shadowScene.gameObject.SetActive(true);

			bottomPanelAnim.Play("bottom_panel_show");
			
			// Alpha drops 1.5 per second, so the overlay fades from 1 to 0 in about 0.67 s,
			// advancing one step per frame.
			while (col.a > 0)
			{
				shadowScene.color = col;
				
				col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
				yield return 0;
			}
			
			shadowScene.gameObject.SetActive(false);

			// Runs only after the fade, so the new-player window or the automatic "Player" profile
			// comes once the scene is visible.
			if (string.IsNullOrEmpty(Player.Instance.SelectedId))
			{
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Player.I.AddPlayer("Player");
				}
				else
				{
					windowManager.ShowWnd("NewPlayerPanel");
				}
			}
		}


		/// <summary>
		/// Fades out.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="mode">Mode.</param>
		System.Collections.IEnumerator FadeOut(int mode)
		{
			Color col = new Color(0, 0, 0, 0);
			shadowScene.gameObject.SetActive(true);

			bottomPanelAnim.Play("bottom_panel_hide");
			
			// Alpha rises 2 per second, reaching full black in about 0.5 s before the scene
			// changes.
			while (col.a < 1)
			{
				shadowScene.color = col;
				
				col.a = Mathf.Min(1, col.a + 2 * Time.deltaTime);
				yield return 0;
			}

			// On a first visit (highest unlocked level 1, first comic flag 0) the comic is chosen
			// once; the flag is set and saved so later exits go to MetaMap.
			if (Player.I.MaxAvailableLevel == 1 && Player.I.comicsShowed[0] == 0)
			{
				Player.I.NextScene = "Comics_upd01";
				Player.I.comicsShowed[0] = 1;
				Player.I.Save();
			}
			else
			{
				Player.I.NextScene = "MetaMap";
			}
			Application.LoadLevel("Loader");
		}
		#endregion
	}
}
