using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Central monobehaviour to display "you can upgrade this building" information.
    /// </summary>
	public class UpgradeableBuilding : MonoBehaviour
	{
		[SerializeField] private tk2dSprite upgradeableIcon;

		BaseBuilding curBuilding;

		void Start()
		{
			curBuilding = GetComponent<BaseBuilding>();

            // No need to do anything without a building
			if (curBuilding == null)
				return;

			var action = GameLogicManager.I.GetAvailableAction(curBuilding, true);

			// No upgrade action available, don't need icon
			if (action != ActionType.Act_Obj_Upgrade)
			{
				upgradeableIcon.gameObject.SetActive(false);
			}
			else
			{
				upgradeableIcon.gameObject.SetActive(true);

				Player.I.event_resourcesAmountChanged += UpdateIcon;
				UpdateIcon(Player.I.ResourcesHave);
			}
		}

		void UpdateIcon(ResourcesAmount amount)
		{
			var bUpgradePossible = GameLogicManager.I.CheckIfActionCanBeDone(ActionType.Act_Obj_Upgrade, curBuilding);
			upgradeableIcon.SetSprite(bUpgradePossible
					                  ? "building_enough_resources_to_upgrade"
					                  : "building_not_enough_resources_to_upgrade");
		}

		void OnDestroy()
		{
			if (Player.I != null)
			{
				Player.I.event_resourcesAmountChanged -= UpdateIcon;
			}
		}
	}
}
