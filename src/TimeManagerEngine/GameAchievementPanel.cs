/*
 * Pops up an achievement badge during play. Show plays a sound, sets the icon and starts a
 * coroutine. The badge plays its show animation and stays for two seconds, longer while the
 * description panel is open. It then plays the hide animation and pauses briefly. IsAnimate stays
 * true through all of this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class GameAchievementPanel : MonoBehaviour
    {
        public AchievementElement trophieIcon;
        public Animation anim;

        private bool isAnimate;

        public bool IsAnimate
        {
            get
            {
                return isAnimate;
            }
        }

        public void Show(AchievementType type)
        {
            AudioManager.I.PlaySound(AudioClipId.sound_achievement_earn);
            trophieIcon.Init(type);
            StartCoroutine(IE_Showing());
        }

        private IEnumerator IE_Showing()
        {
            isAnimate = true;
            anim.Play("game_achievement_show");
            while (anim.isPlaying)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(2f);
            // The badge is not hidden while the description panel is open.
            while (AchievementDescription.I.panel.activeSelf)
            {
                yield return 0;
            }

            anim.Play("game_achievement_hide");
            while (anim.isPlaying)
            {
                yield return 0;
            }

            yield return new WaitForSeconds(.5f);
            // Cleared only after the extra half second, so callers checking IsAnimate wait for
            // that too.
            isAnimate = false;
        }
    }
}
