/*
 * Yes/No dialog whose title, body and callbacks come from the static GUIPanelsParams. The caller
 * sets these before the window opens. The text is written each time the window starts to show. A
 * button runs its callback if one is set; otherwise it closes the panel through the main menu's
 * window manager.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TimeManagerEngine
{
    public class ConfirmPanel : wqWindowCustomClip
    {
        [SerializeField]
        private tk2dTextMesh textTitle;
        [SerializeField]
        private tk2dTextMesh textBody;

        /// <summary>
        /// Text is set before base.OnStartShow so the window opens with the current strings.
        /// </summary>
        protected override void OnStartShow()
        {
            textTitle.text = GUIPanelsParams.confirmTitle;
            textTitle.Commit();
            textBody.text = GUIPanelsParams.confirmBody;
            textBody.Commit();
            base.OnStartShow();
        }

        public void OnButtonClick_Yes()
        {
            // When a callback is set, the panel does not close itself here.
            if (GUIPanelsParams.OnConfirmYes != null)
            {
                GUIPanelsParams.OnConfirmYes();
            }
            else
            {
                MainMenuManager.Instance.windowManager.HideWnd(this);
            }
        }

        public void OnButtonClick_No()
        {
            if (GUIPanelsParams.OnConfirmNo != null)
            {
                GUIPanelsParams.OnConfirmNo();
            }
            else
            {
                MainMenuManager.Instance.windowManager.HideWnd(this);
            }
        }
    }
}
