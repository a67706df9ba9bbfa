/*
 * Credits window whose OK button switches back to the settings window.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class CreditsPanel : wqWindowCustomClip
    {
        public void OnButtonOk_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("SettingsPanel");
        }
    }
}
