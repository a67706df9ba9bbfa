/*
 * Shows short-lived hint panels above a map object when an action can't run: no way, no well, or
 * not enough resources. Each Show method first calls HideAll, then records the object, fills the
 * panel if needed, and hands off to ShowPanel. ShowPanel moves the shared container and starts a
 * two-second countdown. Update runs that countdown on game time and hides everything when it runs
 * out. Listeners are told when the no-way or missing-resources panel appears.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TimeManagerEngine
{
    [ExecuteInEditMode]
    public class ActionPanelsManager : wqLocalSingletonBehaviour<ActionPanelsManager>
    {
        public event System.Action noWayPanelShowed_event;
        public event System.Action<ResourcesAmount> noResourcesPanelShowed_event;
        
        public GameObject panelsContainer;
        public GameObject noWayPanel;
        public GameObject noWellPanel;
        public GameObject workPanel;
        public NoResourcesPanel[] noResourcesPanels;

        /// <summary>
        /// Seconds of game time a panel stays up, copied into currTimeToHide by each ShowPanel
        /// call.
        /// </summary>
        private float timeToHide = 2f;
        private float currTimeToHide;
        private bool isAllHidden = true;
        private Vector3 pos = Vector3.zero;
        private Vector3 panelOffset = new Vector3(0f, 100f, 0f);
        /// <summary>
        /// Object whose panel is open; HideAll sets it back to null.
        /// </summary>
        private BaseObject currObj;
        private List<int> neededResources = new List<int>();
        /// <summary>
        /// Loop counter shared by the methods below as a field.
        /// </summary>
        private int i;

        public Vector3 PanelOffset
        {
            get
            {
                return panelOffset;
            }
        }

        /// <summary>
        /// Compares by reference, so it is false only for the object whose panel is open right now;
        /// after HideAll it is true for any non-null object.
        /// </summary>
        public bool IsCanShowInfo(BaseMapObject obj)
        {
            return currObj != obj;
        }

        private void Update()
        {
            if (!isAllHidden)
            {
                // Uses game delta time, so the countdown follows the game clock and not real time.
                currTimeToHide -= AppTimer.Instance.gameDTime;
                if (currTimeToHide <= 0f)
                {
                    HideAll();
                    // Stops the countdown until the next ShowPanel call.
                    isAllHidden = true;
                }
            }
        }

        public void ShowPanel_NoWell(BaseObject obj)
        {
            HideAll();
            currObj = obj;
            ShowPanel(obj, noWellPanel);
        }

        public void ShowPanel_NoWay(BaseObject obj)
        {
            HideAll();
            currObj = obj;
            ShowPanel(obj, noWayPanel);
            if (noWayPanelShowed_event != null)
            {
                noWayPanelShowed_event();
            }
        }

        public void ShowPanel_NotEnoughResources(BaseObject obj, ResourcesAmount resNeed)
        {
            HideAll();
            currObj = obj;
            neededResources.Clear();
            // Collects every resource index where the player has less than resNeed asks for.
            for (i = 0; i < (int)ResourceType.ResourcesCount; i++)
            {
                if (Player.Instance.ResourcesHave[i] < resNeed[i])
                {
                    // Card resources are inserted at the front, so they come first, in reverse
                    // index order; others keep ascending order. For example, if Card2, Card4 and
                    // one other resource are short, the list is Card4, Card2, other.
                    if (i == (int)ResourceType.Card1 || i == (int)ResourceType.Card2 || i == (int)ResourceType.Card3 || i == (int)ResourceType.Card4)
                    {
                        neededResources.Insert(0, i);
                    }
                    else
                    {
                        neededResources.Add(i);
                    }
                }
            }
            // The panel is picked by shortfall count: index 0 has one slot, index 1 has two, and
            // so on, so the array needs an entry for every possible count.
            NoResourcesPanel panel = noResourcesPanels[neededResources.Count - 1];
            for (i = 0; i < neededResources.Count; i++)
            {
                panel.icon[i].SetIcon((ResourceType)neededResources[i]);
                // Shows the shortfall, not the full cost: with 5 needed and 2 owned, the text
                // reads "3".
                panel.textValue[i].text = (resNeed[neededResources[i]] - Player.Instance.ResourcesHave[neededResources[i]]).ToString();
                panel.textValue[i].Commit();
            }
            if (noResourcesPanelShowed_event != null)
            {
                // Listeners get the full requirement, and they get it before the panel becomes
                // active.
                noResourcesPanelShowed_event(resNeed);
            }
            ShowPanel(obj, panel.gameObject);
        }

        public void ShowPanel(BaseObject obj, GameObject wnd)
        {
            pos = obj.transform.position;
            pos += panelOffset;
            // Keeps the container's own z so only x and y follow the object; the 100-unit offset
            // lifts it above the object.
            pos.z = panelsContainer.transform.position.z;
            panelsContainer.transform.position = pos;
            wnd.SetActive(true);
            // Arms Update's countdown, so the panel hides itself after timeToHide.
            isAllHidden = false;
            currTimeToHide = timeToHide;
        }

        /// <summary>
        /// workPanel is not touched here, so it stays as it is.
        /// </summary>
        public void HideAll()
        {
            currObj = null;

            noWayPanel.SetActive(false);
            noWellPanel.SetActive(false);

            foreach (NoResourcesPanel p in noResourcesPanels)
            {
                p.gameObject.SetActive(false);
            }
        }
    }
}
