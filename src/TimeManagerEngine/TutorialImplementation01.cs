/*
 * Runs the first tutorial, whose steps advance from tk2d button callbacks, from the worker
 * returning home and from the no-way panel. Start polls once per frame until a House exists and
 * then caches its first worker, and the handlers rely on that cache. Each subscription is tracked
 * by a flag so OnDestroy detaches only what is still attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class TutorialImplementation01 : TutorialImplementation
    {
        private int resourcesPicked;
        private House cachedHouse;
        private Worker cachedWorker;
        private bool cachedWorkerEventAssociated;
        private bool noWayPanelEventAssociated;
        private int returnedToHomeCount;

        protected override void Awake()
        {
            base.Awake();
            cachedWorkerEventAssociated = false;
            noWayPanelEventAssociated = false;
            resourcesPicked = 0;
            returnedToHomeCount = 0;
        }

        private IEnumerator Start()
        {
            cachedHouse = null;
            while (cachedHouse == null)
            {
                yield return null;
                cachedHouse = FindObjectOfType<House>();
            }
            cachedWorker = cachedHouse.workers[0] as Worker;
        }

        private void OnResourceButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            resourcesPicked++;

            // The second resource click hides the step without advancing. The next step then comes
            // from the worker returning home.
            if (resourcesPicked == 2)
            {
                HideCurrent();
            }

            if (!cachedWorkerEventAssociated)
            {
                cachedWorker.unitReturnedHome_event += HandleWorkerReturnedHome;
                cachedWorkerEventAssociated = true;
            }
        }

        private void OnRepairFarm_Clicked(tk2dUIItem item)
        {
            ObjButton_Clicked(item);
            Next();
        }

        private void OnDestroy()
        {
            if (cachedWorkerEventAssociated && cachedWorker != null)
            {
                cachedWorker.unitReturnedHome_event -= HandleWorkerReturnedHome;
            }

            if (noWayPanelEventAssociated && ActionPanelsManager.Inited)
            {
                ActionPanelsManager.I.noWayPanelShowed_event -= NoWayPanelShowedHandler;
            }
        }

        private void HandleWorkerReturnedHome()
        {
            returnedToHomeCount++;

            // The first return home is ignored. The second and later returns detach this handler
            // and advance.
            if (returnedToHomeCount == 1)
            {
                return;

            }
            else
            {
                cachedWorkerEventAssociated = false;
                cachedWorker.unitReturnedHome_event -= HandleWorkerReturnedHome;
                Next();
            }
        }

        private void OnRemoveObstacle_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            // With fewer than three recorded returns, the step is hidden and the handler listens
            // again so the next return advances. Otherwise the tutorial advances now.
            if (returnedToHomeCount < 3)
            {
                HideCurrent();

                cachedWorker.unitReturnedHome_event += HandleWorkerReturnedHome;
                cachedWorkerEventAssociated = true;
            }
            else
            {
                Next();
            }
        }

        private void NoWayPanelShowedHandler()
        {
            // Advances only while exactly one worker is at home, then stops listening so later
            // panels are ignored.
            if (cachedHouse.workersAtHomeCount == 1)
            {
                Next();

                ActionPanelsManager.I.noWayPanelShowed_event -= NoWayPanelShowedHandler;

                noWayPanelEventAssociated = false;
            }
        }

        private void OnFarmOk_Clicked()
        {
            HideCurrent();

            ActionPanelsManager.I.noWayPanelShowed_event += NoWayPanelShowedHandler;

            noWayPanelEventAssociated = true;

            // Unblocks the UI so the player can act freely until the no-way panel appears.
            GameGUIManager.I.UIBlockerSetActive(false);
        }
    }
}
