/*
 * Level-complete window. When it starts to show, it picks the button set by star count. It fills
 * and lines up the earned-trophy slots and saves level data. Once fully shown, it sends a stars
 * analytics event and reveals the stars one by one. Continue and Restart close the window and hand
 * off to the game GUI and level manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class FinishPanel : wqWindowCustomClip
    {
        public GameObject buttonGroupNormal;
        public GameObject buttonGroupExpert;
        public GameObject trophiesGroup;
        public GameObject[] stars;
        public AchievementElement[] trophies;

        private int i;
        private int counter;
        private float trophiesOffsetX = 160f;
        private Vector3 pos = Vector3.zero;

        protected override void OnStartShow()
        {
            base.OnStartShow();

            // Only one of the two groups is ever active: the expert group at full stars, the
            // normal group below that.
            buttonGroupNormal.SetActive(Player.Instance.currStarsAmount < Player.MAX_STARS);
            buttonGroupExpert.SetActive(Player.Instance.currStarsAmount >= Player.MAX_STARS);

            // Slot spacing comes from the first trophy's distance from the group's origin; the 160
            // default is replaced here.
            trophiesOffsetX = Mathf.Abs(trophies[0].transform.localPosition.x);

            counter = 0;
            for (i = 0; i < trophies.Length; i++)
            {
                // Only the first trophies.Length earned achievements get slots; slots past the
                // earned count are hidden.
                if (i < AchievementManager.I.earnedList.Count)
                {
                    trophies[i].Init(AchievementManager.I.earnedList[i]);
                    trophies[i].gameObject.SetActive(true);
                    counter++;
                }
                else
                {
                    trophies[i].gameObject.SetActive(false);
                }
            }

            pos = trophiesGroup.transform.localPosition;
            // The group is shifted right by the slot spacing for one trophy and half of it for
            // two. With a spacing of 160, that is 160 or 80; three or more leave it where it is.
            if (counter == 1)
            {
                pos.x += trophiesOffsetX;
            }
            else if (counter == 2)
            {
                pos.x += trophiesOffsetX / 2f;
            }
            trophiesGroup.transform.localPosition = pos;
            Player.I.SaveLevelData();
        }

        protected override void OnFinishShow()
        {
            base.OnFinishShow();

            AnalyticsEvents.SendEvent(AnalyticsEvents.m_LevelStars + Player.I.CurrentLevel + " - " + Player.I.currStarsAmount);

            StartCoroutine(IE_ShowStars());
        }

        public void OnButtonContinue_Click()
        {
            GameGUIManager.Instance.windowManager.HideWnd(this);
            GameGUIManager.Instance.MoveToGame(false);
            LevelDataManager.Instance.NextLevel();
        }

        public void OnButtonRestart_Click()
        {
            AnalyticsEvents.SendEvent(AnalyticsEvents.m_RestartLevel + Player.I.CurrentLevel);

            GameGUIManager.Instance.windowManager.HideWnd(this);
            GameGUIManager.Instance.MoveToGame(true);
            LevelDataManager.Instance.RestartLevel();
        }

        private IEnumerator IE_ShowStars()
        {
            // Shows one star every 0.2 seconds; stars needs at least currStarsAmount entries.
            for (i = 0; i < Player.Instance.currStarsAmount; i++)
            {
                yield return new WaitForSeconds(0.2f);
                stars[i].SetActive(true);
            }
        }
    }
}
