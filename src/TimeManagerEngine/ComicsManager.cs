/*
 * Runs the comic intro scene. Start fades in from black, and each Next press slides the panel
 * strip by one panel spacing. Next on the last panel hides all windows, fades to black, sets the
 * scene to go to, and loads the "Loader" scene. isAnimate drops Next presses while a slide is
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class ComicsManager : wqLocalSingletonBehaviour<ComicsManager>
    {
        [SerializeField]
        private wqWindowManager windowManager;
        [SerializeField]
        private Animation bottomPanelAnim;
        [SerializeField]
        private tk2dSprite shadowScene;
        [SerializeField]
        private GameObject panelsHolder;
        [SerializeField]
        private GameObject[] panels;
        [SerializeField]
        private tk2dTextMesh lastTextMesh;

        /// <summary>
        /// Index of the panel now in view; it starts at 0 and goes up once per slide.
        /// </summary>
        private int currIndex;
        private bool isAnimate;
        private Vector3 currPos = Vector3.zero;
        private Vector3 nextPos = Vector3.zero;
        /// <summary>
        /// Slide step per panel, taken from the gap between the first two panels. With one panel it
        /// stays zero.
        /// </summary>
        private Vector3 offPos = Vector3.zero;

        private void Start()
        {
            if (panels.Length > 1)
            {
                // With panels at x = 0 and x = 1600, this gives -1600, so each slide moves the
                // strip 1600 units to the left.
                offPos.x = panels[0].transform.localPosition.x - panels[1].transform.localPosition.x;
            }
            AudioManager.I.PlayMusic(AudioClipId.music_comics);
            StartCoroutine(FadeIn());
        }

        public void OnButton_Next()
        {
            if (isAnimate)
            {
                return;
            }
            if (currIndex >= panels.Length - 1)
            {
                windowManager.HideAll(true);
                StartCoroutine(FadeOut(0));
            }
            else
            {
                StartCoroutine(IE_Scroll());
            }
        }

        private IEnumerator IE_Scroll()
        {
            isAnimate = true;
            currIndex++;
            currPos = panelsHolder.transform.localPosition;
            nextPos = currPos + offPos;
            while (currPos.x != nextPos.x)
            {
                // Moves left at 1600 units per second of GUI time; Mathf.Max stops exactly on the
                // target, so the exact-match loop test above can end.
                currPos.x -= 1600f * AppTimer.I.guiDTime;
                currPos.x = Mathf.Max(currPos.x, nextPos.x);
                panelsHolder.transform.localPosition = currPos;
                yield return 0;
            }
            isAnimate = false;
        }

        private IEnumerator FadeIn()
        {
            Color col = new Color(0f, 0f, 0f, 1f);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_show");
            // Alpha falls by 1.5 per second, so the fade lasts about two thirds of a second.
            while (col.a > 0f)
            {
                shadowScene.color = col;
                col.a = Mathf.Max(0f, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }
            shadowScene.gameObject.SetActive(false);
            // Only when no player is selected does the scene open NewPlayerPanel after the fade.
            if (string.IsNullOrEmpty(Player.Instance.SelectedId))
            {
                windowManager.ShowWnd("NewPlayerPanel");
            }
        }

        private IEnumerator FadeOut(int mode)
        {
            Color col = new Color(0f, 0f, 0f, 0f);
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_hide");
            // Alpha rises by 2 per second, about half a second, before the scene change.
            while (col.a < 1f)
            {
                shadowScene.color = col;
                col.a = Mathf.Min(1f, col.a + 2f * Time.deltaTime);
                yield return 0;
            }
            // MetaMap is the next scene when the highest open level is 1 or the current level is
            // 49; otherwise Game_temp.
            if (Player.I.MaxAvailableLevel == 1)
            {
                Player.I.NextScene = "MetaMap";
            }
            else if (Player.I.CurrentLevel == 49)
            {
                Player.I.NextScene = "MetaMap";
            }
            else
            {
                Player.I.NextScene = "Game_temp";
            }
            Application.LoadLevel("Loader");
        }
    }
}
