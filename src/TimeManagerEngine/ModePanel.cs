/*
 * Two toggles act as a radio pair for Player.CurrentMode, with normal as mode 0 and relax as mode
 * 1. The toggles are synced from the player's mode on show and after each toggle.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ModePanel : wqWindowCustomClip
    {
        public tk2dUIToggleButton normalMode;
        public tk2dUIToggleButton relaxMode;
        
        public void OnMode_Toggle(tk2dUIToggleButton toggle)
        {
            // Both are on only when the toggle just turned on was the one that was off; the mode
            // follows that toggle.
            if (normalMode.IsOn && relaxMode.IsOn)
            {
                Player.Instance.CurrentMode = toggle == normalMode ? 0 : 1;
            }

            // Re-syncing from the mode means turning off the active toggle has no lasting effect:
            // it is switched back on.
            normalMode.IsOn = Player.Instance.CurrentMode == GameConsts.PlayMode.Classic ? true : false;
            relaxMode.IsOn = Player.Instance.CurrentMode == 1 ? true : false;
        }

        protected override void OnStartShow()
        {
            normalMode.IsOn = Player.Instance.CurrentMode == GameConsts.PlayMode.Classic ? true : false;
            relaxMode.IsOn = Player.Instance.CurrentMode == 1 ? true : false;

            base.OnStartShow();
        }

        public void OnButtonOk_Clicked()
        {   
            MainMenuManager.Instance.windowManager.ChangeWndTo("SettingsPanel");
        }
    }
}
