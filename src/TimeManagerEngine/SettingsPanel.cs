/*
 * Settings window for volume, mute, fullscreen and system cursor, all kept on Player. OnStartShow
 * records the current values and fills the controls. Sliders and toggles then write to Player at
 * once. Decline writes the recorded volume, fullscreen and cursor values back and saves. OK saves
 * as is. Both close the window on MetaMap and MainMenu, and on any other scene switch to
 * PausePanel.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

namespace TimeManagerEngine
{
    public class SettingsPanel : wqWindowCustomClip
    {
        public tk2dSpriteButton soundButton;
        public tk2dSpriteButton musicButton;
        public tk2dUIScrollbar soundSlider;
        public tk2dUIScrollbar musicSlider;
        public tk2dUIToggleButton fullScreenToggle;
        public tk2dUIToggleButton systemCursorToggle;
        public UnityEvent m_ShowCreditsEvent;

        /// <summary>
        /// Values recorded in OnStartShow so Decline can restore them; mute flags are not recorded.
        /// </summary>
        private int soundVolumeCachedValue;
        private int musicVolumeCachedValue;
        private bool fullscreenCachedValue;
        private bool systemCursorCachedValue;

        protected override void OnStartShow()
        {
            base.OnStartShow();
            // On Android and iOS the fullscreen and cursor toggles are hidden and their values are
            // not read.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                fullScreenToggle.gameObject.SetActive(false);
                systemCursorToggle.gameObject.SetActive(false);
            }
            else
            {
                fullscreenCachedValue = Player.Instance.Fullscreen;
                fullScreenToggle.IsOn = fullscreenCachedValue;
                systemCursorCachedValue = Player.Instance.SystemCursor;
                systemCursorToggle.IsOn = systemCursorCachedValue;
            }
            soundVolumeCachedValue = Player.Instance.SoundVolume;
            musicVolumeCachedValue = Player.Instance.MusicVolume;
            UpdateIcons();
            UpdateScrollbars();
        }

        public void OnSliderSound_ValueChanged(tk2dUIScrollbar soundScrollbar)
        {
            // Slider 0..1 becomes an integer 0..100, cut off toward zero: 0.456 gives 45.
            Player.Instance.SoundVolume = (int)(soundScrollbar.Value * 100f);
            UpdateIcons();
        }

        public void OnSliderMusic_ValueChanged(tk2dUIScrollbar musicScrollbar)
        {
            Player.Instance.MusicVolume = (int)(musicScrollbar.Value * 100f);
            UpdateIcons();
        }

        public void OnToggleFullscreen_Toggle(tk2dUIToggleButton fullscreenToggleButton)
        {
            Player.Instance.Fullscreen = fullscreenToggleButton.IsOn;
        }

        public void OnToggleSystemCursor_Changed(tk2dUIToggleButton systemCursorToggleButton)
        {
            Player.Instance.SystemCursor = systemCursorToggleButton.IsOn;
            if(Player.Instance.SystemCursor)
            {
                // A null texture restores the system cursor; otherwise the project's cursor
                // texture is used.
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(ProjectSettings.I.cursorTexture, Vector2.zero, CursorMode.Auto);
            }
        }

        public void OnButtonSound_Clicked()
        {
            // Volumes are not changed; the slider refresh only redraws them from Player.
            Player.Instance.IsMuteSound = !Player.Instance.IsMuteSound;
            UpdateIcons();
            UpdateScrollbars();
        }

        public void OnButtonMusic_Clicked()
        {
            Player.Instance.IsMuteMusic = !Player.Instance.IsMuteMusic;
            UpdateIcons();
            UpdateScrollbars();
        }

        public void OnButtonDecline_Clicked()
        {
            Player.Instance.SoundVolume = soundVolumeCachedValue;
            Player.Instance.MusicVolume = musicVolumeCachedValue;
            Player.Instance.Fullscreen = fullscreenCachedValue;
            // Setting the toggle and then calling its handler puts both Player and the actual
            // cursor back as they were.
            systemCursorToggle.IsOn = systemCursorCachedValue;
            OnToggleSystemCursor_Changed(systemCursorToggle);
            Player.Instance.Save();
            if(Application.loadedLevelName.Equals("MetaMap") || Application.loadedLevelName.Equals("MainMenu"))
            {
                wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            }
            else
            {
                wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PausePanel");
            }
        }

        public void OnButtonOk_Clicked()
        {
            Player.Instance.Save();
            if (Application.loadedLevelName.Equals("MetaMap") || Application.loadedLevelName.Equals("MainMenu"))
            {
                    wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            }
            else
            {
                wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PausePanel");
            }
        }

        public void OnButtonCredits_Clicked()
        {
            m_ShowCreditsEvent.Invoke();
        }

        public void OnButtonMode_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("ModePanel");
        }

        private void UpdateScrollbars()
        {
            // Inverse of the slider handlers: a volume of 45 puts the slider at 0.45.
            soundSlider.Value = Player.Instance.SoundVolume / 100f;
            musicSlider.Value = Player.Instance.MusicVolume / 100f;
        }

        private void UpdateIcons()
        {
            // Button art shows the mute state only, not the volume.
            soundButton.ButtonState = Player.Instance.IsMuteSound ? tk2dSpriteButton.eButtonState.Muted : tk2dSpriteButton.eButtonState.Normal;
            musicButton.ButtonState = Player.Instance.IsMuteMusic ? tk2dSpriteButton.eButtonState.Muted : tk2dSpriteButton.eButtonState.Normal;
        }
    }
}
