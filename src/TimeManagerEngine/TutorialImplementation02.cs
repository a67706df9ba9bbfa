/*
 * Runs the second tutorial, which covers gathering, building on a BuildingArea, waiting for a
 * product and upgrading the house. Steps advance from worker home returns, from the building area
 * finishing, from a ProductionBuilding creating a product once wood reaches 4, and from the house
 * finishing its work. m_IsNeedToWaitForProduct is set when building starts and makes the next
 * counted worker return wait for a product before advancing. Every event subscription has a bool
 * so OnDestroy removes only the live ones.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
    public class TutorialImplementation02 : TutorialImplementation
    {
        /// <summary>
        /// Shared by OnResourceChain_Clicked and OnResourceButton_Clicked, but only the latter
        /// hides steps at certain counts.
        /// </summary>
        private int resourcesPicked;
        /// <summary>
        /// Counts clicks for HandleRes2Clicked alone, independent of resourcesPicked.
        /// </summary>
        private int resourcedPicked2;
        private House cachedHouse;
        private Worker cachedWorker;
        private BuildingArea cachedBuildingArea;
        private ProductionBuilding cachedProductionBuilding;
        private bool cachedWorkerEventAssociated;
        private bool cachedBuildingAreaEventAssociated;
        private bool productCreatedEventAssociated;
        private bool houseWasUpgradedEventAssociated;
        private bool m_IsNeedToWaitForProduct;
        private int returnedToHomeCount;

        protected override void Awake()
        {
            base.Awake();

            cachedWorkerEventAssociated = false;
            resourcesPicked = 0;
            resourcedPicked2 = 0;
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
            cachedBuildingArea = FindObjectOfType<BuildingArea>();
        }

        private void OnDestroy()
        {
            if (cachedWorkerEventAssociated && cachedWorker != null)
            {
                cachedWorker.unitReturnedHome_event -= HandleWorkerReturnedHome;
            }
            if (cachedBuildingArea != null && cachedBuildingAreaEventAssociated)
            {
                cachedBuildingArea.workFinished_event -= HandleBuildingAreaWorkFinished;
            }
            if (cachedProductionBuilding != null && productCreatedEventAssociated)
            {
                cachedProductionBuilding.productCreated_event -= ShowNextWhenFarmCollectedAndWoodProduced;
            }
            if (cachedHouse != null && houseWasUpgradedEventAssociated)
            {
                cachedHouse.workFinished_event -= HandleHouseWasUpgradedEvent;
            }
        }

        private void HandleWorkerReturnedHome()
        {
            returnedToHomeCount++;
            // The fourth and sixth returns keep the handler attached and do nothing. Every other
            // return detaches it and then either waits for a product or advances.
            if (returnedToHomeCount == 4)
            {
                return;
            }

            if (returnedToHomeCount == 6)
            {
                return;
            }

            cachedWorkerEventAssociated = false;
            cachedWorker.unitReturnedHome_event -= HandleWorkerReturnedHome;

            if (m_IsNeedToWaitForProduct)
            {
                WaitForEndProduction();
            }
            else
            {
                Next();
            }
        }

        private void HandleButtonAndHide(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);
            HideCurrent();
        }

        private void OnResourceChain_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            resourcesPicked++;

            if (!cachedWorkerEventAssociated)
            {
                cachedWorker.unitReturnedHome_event += HandleWorkerReturnedHome;
                cachedWorkerEventAssociated = true;
            }
        }

        private void OnResourceButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            resourcesPicked++;
            // Hiding at counts 2, 3, 5 and 7 leaves the step showing for the other clicks, and the
            // step then advances from HandleWorkerReturnedHome.
            if (resourcesPicked == 2 || resourcesPicked == 3 || resourcesPicked == 5 || resourcesPicked == 7)
            {
                HideCurrent();
            }

            if (!cachedWorkerEventAssociated)
            {
                cachedWorker.unitReturnedHome_event += HandleWorkerReturnedHome;

                cachedWorkerEventAssociated = true;
            }
        }

        private void OnBuildingArea_Clicked(tk2dUIItem btn)
        {
            // Casts a ray from the button along its forward axis to find the BuildingArea behind
            // it. If nothing is hit, the area found in Start is kept.
            foreach (var hit in Physics.RaycastAll(new Ray(btn.transform.position, btn.transform.forward)))
            {
                BuildingArea area = hit.transform.GetComponent<BuildingArea>();
                if (area != null)
                {
                    cachedBuildingArea = area;
                    break;
                }
            }

            HandleButtonAndHide(btn);

            cachedBuildingArea.workFinished_event += HandleBuildingAreaWorkFinished;
            cachedBuildingAreaEventAssociated = true;
            // Makes the next worker return wait for a product before advancing.
            m_IsNeedToWaitForProduct = true;
        }

        private void HandleBuildingAreaWorkFinished()
        {
            cachedBuildingArea.workFinished_event -= HandleBuildingAreaWorkFinished;
            cachedBuildingAreaEventAssociated = false;

            cachedProductionBuilding = FindObjectOfType<ProductionBuilding>();

            // Cleared so that the next resource click subscribes the worker handler again.
            cachedWorkerEventAssociated = false;

            cachedProductionBuilding.productCreated_event += ShowNextWhenFarmCollectedAndWoodProduced;

            productCreatedEventAssociated = true;

            Next();
        }

        private void WaitForEndProduction()
        {
            StartCoroutine(WaitForProduct());
        }

        private IEnumerator WaitForProduct()
        {
            var production = FindObjectOfType<ProductionBuilding>();

            // With no production building present, the wait flag is cleared and the tutorial
            // advances at once.
            if (production == null)
            {
                m_IsNeedToWaitForProduct = false;
                Next();
                yield break;
            }

            // Polls once per frame until the building holds a product.
            while (production.product == null)
            {
                yield return null;
            }

            m_IsNeedToWaitForProduct = false;

            Next();
        }

        private void HandleRes2Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            resourcedPicked2++;

            // Only the second click starts the wait. The wait pauses one second, then polls each
            // frame until no worker reports isAtHome as false.
            if (resourcedPicked2 == 2)
            {
                HideCurrent();

                StartCoroutine(WaitAllWorkersArrive());
            }
        }

        private IEnumerator WaitAllWorkersArrive()
        {
            yield return new WaitForSeconds(1);

            while (cachedHouse.workers.FirstOrDefault(x => x.isAtHome == false))
            {
                yield return null;
            }

            Next();
        }

        private void ShowNextWhenFarmCollectedAndWoodProduced()
        {
            StartCoroutine(ShowNextWhenFarmCollectedAndWoodProducedCoroutine());
        }

        private IEnumerator ShowNextWhenFarmCollectedAndWoodProducedCoroutine()
        {
            // Polls each frame until the player has at least 4 wood. It then stops listening for
            // products, advances and waits for the house to finish its upgrade work.
            while (Player.I.ResourcesHave[ResourceType.Res_Wood] < 4)
            {
                yield return null;
            }

            if (!productCreatedEventAssociated)
                yield break;

            cachedProductionBuilding.productCreated_event -= ShowNextWhenFarmCollectedAndWoodProduced;

            productCreatedEventAssociated = false;

            Next();

            cachedHouse.workFinished_event += HandleHouseWasUpgradedEvent;
            houseWasUpgradedEventAssociated = true;
        }

        private void HandleHouseWasUpgradedEvent()
        {
            // Also detaches the worker handler, so returns home no longer advance the tutorial
            // after the upgrade.
            cachedWorker.unitReturnedHome_event -= HandleWorkerReturnedHome;

            cachedWorkerEventAssociated = false;

            cachedHouse.workFinished_event -= HandleHouseWasUpgradedEvent;

            houseWasUpgradedEventAssociated = false;

            Next();
        }
    }
}
