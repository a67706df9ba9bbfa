/*
 * Single-button message window whose title, body and OK callback come from the static
 * GUIPanelsParams. The text is written each time it starts to show. OK runs the callback if set,
 * or else closes the panel through the main menu's window manager.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class MessagePanel : wqWindowCustomClip
    {
        [SerializeField]
        private tk2dTextMesh textTitle;
        [SerializeField]
        private tk2dTextMesh textBody;

        protected override void OnStartShow()
        {
            textTitle.text = GUIPanelsParams.messageTitle;
            textTitle.Commit();
            textBody.text = GUIPanelsParams.messageBody;
            textBody.Commit();
            base.OnStartShow();
        }

        public void OnButtonClick_Ok()
        {
            // When a callback is set, the panel does not close itself here.
            if (GUIPanelsParams.OnMessageOk != null)
            {
                GUIPanelsParams.OnMessageOk();
            }
            else
            {
                MainMenuManager.Instance.windowManager.HideWnd(this);
            }
        }
    }
}
