/*
 * Drives a unit whose work is a timed routine. It hides its model on reaching the work object and
 * plays Work for a time set by its house level, counting down on the work panel. It then runs the
 * callback, and shows the model again when heading home.
 */
using UnityEngine;
using System.Collections;
using TimeManagerEngine;
using System;

namespace TimeManagerEngine
{
    public class Humorist : Unit
    {

        protected override IEnumerator AnimateWork(float duration, Action callback)
        {
            PlayAnimation(ActionType.Act_None, "idle");
            // Elapsed time is summed from the game delta each frame, so the wait follows game
            // time, and the remaining seconds go to the panel every frame.
            float currentTime = 0;
            float maxTime = SpeedUpTime;
            PlayAnimation(currentAction, "Work");
            CallSoundAccordingToAction(currentAction);
            
            while (currentTime < maxTime)
            {
                currentTime += AppTimer.I.gameDTime;
                
                if (currWorkPanel != null)
                {
                    currWorkPanel.UpdateTimer(TimeSpan.FromSeconds(maxTime - currentTime));
                }
                
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Work length by house level: level 1 gives 20 seconds, 2 gives 30 and 3 gives 40; no
        /// house or any other level gives 20.
        /// </summary>
        private float SpeedUpTime
        {
            get
            {
                if (objectHouse == null)
                {
                    return 20;
                }
                if (objectHouse.level == 1) return 20;
                else if (objectHouse.level == 2) return 30;
                else if (objectHouse.level == 3) return 40;
                else return 20;
            }
        }

        protected override void OnWorkObjectReached()
        {
            SetVisibleCharacterModel(false);
            base.OnWorkObjectReached();
        }

        protected override void RunToHouse()
        {
            SetVisibleCharacterModel(true);
            base.RunToHouse();
        }
    }
}
