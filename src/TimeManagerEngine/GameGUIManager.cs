/*
 * Drives the in-game interface around a level: the screen fade at start and exit, the show and
 * hide animations of the bottom, resources and timer panels, the pause, finish and confirm
 * windows, and the end-of-level sequence. Start hooks FinishLevel to the task manager's completion
 * event and begins the fade-in, which ends by opening StartPanel. FinishLevel records stars and
 * progress, freezes game time, blocks input and starts a coroutine that waits for the effect
 * manager before playing the finish effect and opening FinishPanel. The three Move methods hide
 * all windows and share IE_FadeOut, whose mode picks the next scene: 0 for the game, 1 for the
 * map, any other value for the main menu.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine {
    // class for in-game GUI
    public class GameGUIManager : wqLocalSingletonBehaviour<GameGUIManager> {
        /// <summary>
        /// Opens, hides and switches the named windows (StartPanel, PausePanel, FinishPanel,
        /// StartMessage, ConfirmPanel); IE_ShowingGamePanels reaches it through
        /// GameGUIManager.Instance.
        /// </summary>
        public wqWindowManager windowManager;

        [SerializeField]
        private Animation bottomPanelAnim;
        [SerializeField]
        private Animation resourcesPanelAnim;
        [SerializeField]
        private Animation timerPanelAnim;
        [SerializeField]
        private tk2dSprite shadowScene;
        /// <summary>
        /// Turned on while the game panels animate in and when a level finishes; no code in this
        /// class turns it off after a finish.
        /// </summary>
        [SerializeField]
        private GameObject uiBlocker;

        [SerializeField]
        private GameObject changeTutorialEnabledButton;
        [SerializeField]
        private tk2dTextMesh changeTutorialEnabledLabel;
        [SerializeField]
        private tk2dSpriteButton pause;

        /// <summary>
        /// Subscribes before the fade starts so completion at any later point reaches FinishLevel,
        /// which removes this handler itself.
        /// </summary>
        private void Start() {
            TaskManager.Instance.event_tasksCompleted += this.FinishLevel;
            StartCoroutine(this.IE_FadeIn());
        }

        /// <summary>
        /// Refreshes the button at once so it matches the current setting, then follows later
        /// changes; OnDisable removes the handler so a disabled object gets no updates.
        /// </summary>
        private void OnEnable() {
            this.UpdateChangeTutorialButton();
            Player.I.event_tutorial_enabled_changed += this.UpdateChangeTutorialButton;
        }

        private void OnDisable() {
            Player.I.event_tutorial_enabled_changed -= this.UpdateChangeTutorialButton;
        }

        /// <summary>
        /// The label offers the opposite of the current setting (disable while enabled), and the
        /// button is visible only when the tutorial manager has an implementation for the current
        /// level.
        /// </summary>
        private void UpdateChangeTutorialButton() {
            this.changeTutorialEnabledLabel.text = Player.I.TutorialEnabled ?
                LocalizationManager.GetLocalizedString("game_btn_disable_tutorial") :
                LocalizationManager.GetLocalizedString("game_btn_enable_tutorial");
            this.changeTutorialEnabledButton.SetActive(
                TutorialsManager.I.HasImplementationForLevel(Player.I.CurrentLevel)
            );
        }

        // open pause panel
        public void OpenPausePanel() {
            this.windowManager.ShowWnd("PausePanel", true, false, true);
            // Freezes game time while the pause window is open; nothing in this class sets
            // gameTimeScale back above zero.
            AppTimer.Instance.gameTimeScale = 0;
        }

        // open finish panel
        public void OpenFinishPanel() {
            this.windowManager.ShowWnd("FinishPanel", true, false, true);
            AppTimer.Instance.gameTimeScale = 0;
        }
        
        // movt to game
        public void MoveToGame(bool isRestart = true) {
            this.windowManager.HideAll(true);
            StartCoroutine(this.IE_FadeOut(0, isRestart));
        }

        // move to map
        public void MoveToMetaMap() {
            this.windowManager.HideAll(true);
            StartCoroutine(this.IE_FadeOut(1));
        }

        // move to menu
        public void MoveToMainMenu() {
            this.windowManager.HideAll(true);
            StartCoroutine(this.IE_FadeOut(2));
        }

        // show game panels when start
        public void ShowGamePanel() {
            StartCoroutine(this.IE_ShowingGamePanels());
        }

        public void FinishLevel()
        {
            // Removing the handler first means later completion events cannot record the result a
            // second time.
            TaskManager.Instance.event_tasksCompleted -= this.FinishLevel;
            // levelStars is indexed from zero while levels count from one; the stored value only
            // grows, e.g. a best of 3 with 2 stars earned now stays 3.
            Player.Instance.levelStars[Player.Instance.CurrentLevel - 1] = Mathf.Max(
                Player.Instance.levelStars[Player.Instance.CurrentLevel - 1],
                Player.Instance.currStarsAmount
            );
            // Set from the current level, e.g. finishing level 5 stores 6.
            Player.Instance.MaxAvailableLevel = Player.Instance.CurrentLevel + 1;
            Player.Instance.Save();

            AudioManager.I.PlaySound(AudioClipId.sound_mission_completed, 3f);

            // 2. Make all effects
            AppTimer.Instance.gameTimeScale = 0;
            // From here the pause button and tutorial toggle stay disabled and input stays
            // blocked; the only window opened afterwards is FinishPanel from IE_FinishLevel.
            this.UIBlockerSetActive(true);
            this.pause.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
            this.changeTutorialEnabledButton.SetActive(false);
            StartCoroutine(this.IE_FinishLevel());
        }

        /// <summary>
        /// Plays the three show animations, then waits 0.9 seconds with the blocker on before
        /// opening StartMessage and releasing the blocker.
        /// </summary>
        private IEnumerator IE_ShowingGamePanels() {
            this.bottomPanelAnim.Play("bottom_panel_show");
            this.resourcesPanelAnim.Play("resource_panel_show");
            this.timerPanelAnim.Play("timer_panel_show");
            this.UIBlockerSetActive(true);
            yield return new WaitForSeconds(0.9f);
            GameGUIManager.Instance.windowManager.ShowWnd("StartMessage", true, false, false);
            this.UIBlockerSetActive(false);
        }

        public void UIBlockerSetActive(bool val) {
            this.uiBlocker.gameObject.SetActive(val);
        }

        private IEnumerator IE_FinishLevel() {
            // Polls every 0.1 seconds until the effect manager allows finishing, then plays the
            // finish effect and waits frame by frame until it stops before opening FinishPanel.
            while (!EffectManager.I.CanFinishLevel()) {
                yield return new WaitForSeconds(0.1f);
            }
            var eff = EffectManager.I.CreateEffect(EffectType.kEffect_LevelFinish, true);
            AudioManager.I.PlaySound(AudioClipId.sound_firework, 1f);

            while (eff.IsPlaying) {
                yield return 0;
            }

            this.OpenFinishPanel();
        }

        // fade screen in
        private IEnumerator IE_FadeIn() {
            // Starts fully black and lowers alpha by 1.5 per second, so the fade takes about 0.67
            // seconds; Mathf.Max stops it at exactly 0, which ends the loop.
            Color col = new Color(0, 0, 0, 1f);
            this.shadowScene.color = col;
            this.shadowScene.gameObject.SetActive(true);
            while (col.a > 0) {
                this.shadowScene.color = col;
                col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }
            // The shadow is deactivated once transparent so it no longer covers the scene, and
            // only then does StartPanel open.
            this.shadowScene.gameObject.SetActive(false);
            this.windowManager.ShowWnd("StartPanel", true, false, true);
        }

        // fade scren out
        // used by all from pause, finish and main menu to move to some level
        private IEnumerator IE_FadeOut(int mode, bool isRestart = true) {

            // Read once before the fade, so the comics checks below use the level as it was when
            // the fade began.
            var currLevel = Player.I.CurrentLevel;

            // Alpha rises by 2 per second, so the screen is black after about 0.5 seconds while
            // the hide animations play.
            Color col = new Color(0, 0, 0, 0);
            this.shadowScene.gameObject.SetActive(true);
            this.bottomPanelAnim.Play("bottom_panel_hide");
            this.resourcesPanelAnim.Play("resource_panel_hide");
            this.timerPanelAnim.Play("timer_panel_hide");
            while (col.a < 1f) {
                this.shadowScene.color = col;
                col.a = Mathf.Min(1, col.a + 2 * Time.deltaTime);
                yield return 0;
            }

            // if we click Restart, restat scene, else load scene for needed level
            if (mode == 0) {
                if (isRestart) {
                    // A restart reloads the current scene directly, skipping the Loader scene and
                    // the save below.
                    Application.LoadLevel(Application.loadedLevel);
                    yield break;
                }

                // Each comics scene is picked at most once: its comicsShowed entry is checked for
                // 0 and set to 1, and the Save below persists that. Checks run in order and the
                // first match wins; with no match the next scene is MetaMap.
                if (!isRestart && Player.I.comicsShowed[1] == 0 && currLevel == 10)
                {
                    Player.I.NextScene = "Comics_upd06_lvl10";
                    Player.I.comicsShowed[1] = 1;
                }
                else if (!isRestart && Player.I.comicsShowed[2] == 0 && currLevel == 13)
                {
                    Player.I.NextScene = "Comics_upd02";
                    Player.I.comicsShowed[2] = 1;
                }
                else if (!isRestart && Player.I.comicsShowed[3] == 0 && currLevel == 25)
                {
                    Player.I.NextScene = "Comics_upd03";
                    Player.I.comicsShowed[3] = 1;
                }
                else if (!isRestart && Player.I.comicsShowed[4] == 0 && currLevel == 37)
                {
                    Player.I.NextScene = "Comics_upd04";
                    Player.I.comicsShowed[4] = 1;
                }
                else if (!isRestart && Player.I.comicsShowed[5] == 0 && currLevel == 48) {
                    Player.I.NextScene = "Comics_upd07_lvl48";
                    Player.I.comicsShowed[5] = 1;
                }
                else if (!isRestart && Player.I.comicsShowed[6] == 0 && currLevel == 49)
                {
                    Player.I.NextScene = "Comics_upd05";
                    Player.I.comicsShowed[6] = 1;
                }                
                else {
                    Player.I.NextScene = "MetaMap";
                }
                // Only mode 0 saves here; modes 1 and 2 set NextScene without calling Save.
                Player.I.Save();
            }
            else if (mode == 1) {
                Player.I.NextScene = "MetaMap";
            }
            else {
                Player.I.NextScene = "MainMenu";
            }

            // Every non-restart path loads the scene named Loader after NextScene has been stored
            // on the player.
            Application.LoadLevel("Loader");
        }

        private void OnChangeTutorialEnabledButton_clicked() {
            // Callbacks are stored on GUIPanelsParams before ConfirmPanel is shown; Yes flips
            // TutorialEnabled and both answers close ConfirmPanel.
            GUIPanelsParams.OnConfirmYes = () => {
                Player.I.TutorialEnabled = !Player.I.TutorialEnabled;
                this.windowManager.HideWnd("ConfirmPanel", true, false);
            };

            GUIPanelsParams.OnConfirmNo = () => {
                this.windowManager.HideWnd("ConfirmPanel", true, false);
            };

            // The question text matches the current state: while enabled it asks to disable,
            // otherwise to enable.
            if (Player.I.TutorialEnabled) {
                GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("tutorial_txt_disable_tutorial");
                GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("tutorial_dlg_disable_tutorial");
            }
            else {
                GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("tutorial_txt_enable_tutorial");
                GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("tutorial_dlg_enable_tutorial");
            }

            this.windowManager.ChangeWndTo("ConfirmPanel", true, true, true);
        }
    }
}
