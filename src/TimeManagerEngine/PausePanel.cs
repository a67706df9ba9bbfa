/*
 * Handles the pause window's buttons. Continue closes the window and restores game time. Restart,
 * Map and Menu each store a localized prompt and yes/no callbacks in GUIPanelsParams, then switch
 * to ConfirmPanel. The matching yes handler carries out the action, while No switches back to
 * PausePanel, so the params must be set before ChangeWndTo is called.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class PausePanel : wqWindowCustomClip
	{
		public void OnButtonContinue_Click()
		{
			wqSingleWindowManager.Instance.wndManager.HideWnd(this, true); // true means hide with animation
			// Sets the game time scale back to 1 so game time runs at normal speed again.
			AppTimer.Instance.gameTimeScale = 1f;
		}
		
		public void OnButtonRestart_Click()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_restart");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_restart");
			// The confirm window learns what Yes and No should do here through these shared fields
			// rather than through arguments, so each button overwrites both callbacks.
			GUIPanelsParams.OnConfirmYes = OnRestartConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		public void OnButtonSettings_Clicked()
		{
			GameGUIManager.Instance.windowManager.ChangeWndTo("SettingsPanel");
		}
		
		public void OnButtonMap_Clicked()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_map");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_map");
			GUIPanelsParams.OnConfirmYes = OnMapConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		public void OnButtonMenu_Clicked()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_menu");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_menu");
			GUIPanelsParams.OnConfirmYes = OnMenupConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		public void OnRestartConfirmYes_Clicked()
		{
			// The event name is the restart prefix followed by the current level number, and it is
			// sent before RestartLevel runs.
			AnalyticsEvents.SendEvent(AnalyticsEvents.m_RestartLevel + Player.I.CurrentLevel);
			LevelDataManager.Instance.RestartLevel();
			GameGUIManager.Instance.windowManager.HideWnd(this, true);
			GameGUIManager.Instance.MoveToGame(true);
		}
		
		public void OnMapConfirmYes_Clicked()
		{
			GameGUIManager.Instance.windowManager.HideWnd(this, true);
			GameGUIManager.Instance.MoveToMetaMap();
		}
		
		public void OnMenupConfirmYes_Clicked()
		{
			GameGUIManager.Instance.windowManager.HideWnd(this, true);
			GameGUIManager.Instance.MoveToMainMenu();
		}
		
		public void OnConfirmNo_Clicked()
		{
			GameGUIManager.Instance.windowManager.ChangeWndTo("PausePanel");
		}
	}
}
