/*
 * Runs the third tutorial. Clicking the action-queue button advances and, the first time only,
 * waits for a Worker to appear plus 0.1 seconds, then freezes game time. Clicking the dequeue
 * button advances and restores the time scale to 1.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class TutorialImplementation03 : TutorialImplementation
    {
        private bool m_IsNeedToRunWaiter = true;

        public void OnActionQueueButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            Next();

            if (m_IsNeedToRunWaiter)
            {
                StartCoroutine(Waiter());
            }
        }

        public void OnActionDequeuButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            Next();
            AppTimer.I.gameTimeScale = 1;
        }

        private IEnumerator Waiter()
        {
            while (FindObjectOfType<Worker>() == null)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.1f);

            m_IsNeedToRunWaiter = false;

            AppTimer.I.gameTimeScale = 0;
        }

        private void OnDisable()
        {
            // Restores game time so that disabling the tutorial does not leave the game time scale
            // at 0.
            AppTimer.I.gameTimeScale = 1;
        }
    }
}
