/*
 * Runs a tutorial as a sequence of steps, where each step is one direct child of this object.
 * Launch starts at the first child. Subclasses call Next when the player has done what a step
 * asks; Next zooms the camera out if a step is showing, hides that step and shows the following
 * child until none remain. ObjButton_Clicked lets a tutorial button pass its click on to whatever
 * game item lies under the pointer.
 */
using DG.Tweening;
using braneLio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation : MonoBehaviour
    {
        /// <summary>
        /// -1 means no step is shown yet; otherwise this is the index of the visible child in
        /// tutorials.
        /// </summary>
        protected int curTutorialIndex;
        private List<GameObject> tutorials;
        private PinchToZoomCamera2DTK pinchCamera;
        private TimerPanel m_TimerPanel;

        protected virtual void Awake()
        {
            pinchCamera = FindObjectOfType<PinchToZoomCamera2DTK>();
            tutorials = new List<GameObject>();

            // Children are hidden here and kept in hierarchy order, so that order defines the step
            // order.
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
                tutorials.Add(child.gameObject);
            }
        }

        private void Main()
        {
            m_TimerPanel = FindObjectOfType<TimerPanel>();
        }

        private void OnDisable()
        {
            if (m_TimerPanel != null)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }

        public virtual void Launch()
        {
            curTutorialIndex = -1;
            Next();
        }

        protected virtual void HideCurrent()
        {
            if (curTutorialIndex != -1 && curTutorialIndex < tutorials.Count)
            {
                tutorials[curTutorialIndex].SetActive(false);
            }

            if (m_TimerPanel != null)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }

        protected void Next()
        {
            // The first step, with the index still at -1, is shown at once. Later steps wait for
            // the 0.27 full zoom-out to finish before switching.
            if (pinchCamera != null && curTutorialIndex != -1)
            {
                pinchCamera.FullZoomOut(0.27f, () => NextStep());
            }
            else
            {
                NextStep();
            }
        }

        private void NextStep()
        {
            HideCurrent();

            curTutorialIndex++;

            // Once the index passes the last child, for example index 3 with three children,
            // nothing is shown and the UI blocker is turned off, which ends the tutorial.
            if (gameObject.activeSelf && tutorials.Count > curTutorialIndex)
            {
                GameGUIManager.I.UIBlockerSetActive(true);

                tutorials[curTutorialIndex].SetActive(true);

                if (m_TimerPanel != null)
                {
                    m_TimerPanel.PauseTimer = true;
                }
            }
            else
            {
                GameGUIManager.I.UIBlockerSetActive(false);
            }
        }

        protected void ObjButton_Clicked(tk2dUIItem button)
        {
            // The overlay button is deactivated first so the raycast below reaches the game items
            // behind it. Each of those items then gets a simulated click.
            button.gameObject.SetActive(false);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit[] hits = Physics.RaycastAll(ray);

            foreach (var hit in hits)
            {
                tk2dUIItem item = hit.transform.GetComponent<tk2dUIItem>();

                if (item != null)
                {
                    item.SimulateClick();
                }
            }
        }
    }
}
