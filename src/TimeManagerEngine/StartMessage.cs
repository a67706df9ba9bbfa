/*
 * Closes the start message on OK, through the window manager when it holds windows and otherwise
 * by deactivating itself; that branch and OnStartHide both restore game time scale 1.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class StartMessage : wqWindowCustomClip
	{

		public void OnButtonOk_Click()
		{
			if (!GameGUIManager.I.windowManager.isContainersEmpty())
			{
				GameGUIManager.Instance.windowManager.HideWnd(this, true);
			}
			else
			{
				this.gameObject.SetActive(false);
				AppTimer.Instance.gameTimeScale = 1f;
			}
		}
		
		protected override void OnStartHide()
		{
			base.OnStartHide();
			AppTimer.Instance.gameTimeScale = 1f;
		}
	}
}
