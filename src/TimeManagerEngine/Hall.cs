/*
 * Market building that decodes a trade offer from its two info codes, shows both resource icons
 * and amounts, and colours each amount by whether the player holds enough. Its lights flicker
 * independently through toggles that reschedule themselves.
 */
using System;

namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections.Generic;

    public class Hall : BaseBuilding
    {
        #region Variables

		public tk2dTextMesh lbl_title;

		public GameIconView icon_from;
		public tk2dTextMesh lbl_from;
		public GameIconView icon_to;
		public tk2dTextMesh lbl_to;

		public ResourcesAmount res_from;
		public ResourcesAmount res_to;
		public ResourceType type_from;
		public ResourceType type_to;
		
		public GameObject tradePanel;
		public Color enoughColor;
		public Color notEnoughColor;
		
		public List<GameObject> lights;

		private const float MinTimeToToggleLight = 5.0f;
		private const float MaxTimeToToggleLight = 15.0f;
        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
	        // Each light starts on or off at random.
	        lights.ForEach(a => ToggleLight(a, UnityEngine.Random.value < 0.5f));
	        
			// Each code packs the type times 1000 plus the amount: 2015 gives type 2 and amount
			// 15, so amounts above 999 cannot be expressed.
			type_from = (ResourceType)(AdditionalInfo_1 / 1000);
			int amountFrom = AdditionalInfo_1 % 1000;
			
			type_to = (ResourceType)(AdditionalInfo_2 / 1000);
			int amountTo = AdditionalInfo_2 % 1000;
			
			lbl_title.text = LocalizationManager.GetLocalizedString("game_hnt_market");
			lbl_title.Commit();
			
			icon_from.SetIcon(type_from);
			lbl_from.text = amountFrom.ToString();
			lbl_from.Commit();
			
			res_from = new ResourcesAmount();
			res_from[type_from] = amountFrom;
			
			icon_to.SetIcon(type_to);
			lbl_to.text = amountTo.ToString();
			lbl_to.Commit();
			
			res_to = new ResourcesAmount();
			res_to[type_to] = amountTo;
        }

	    private void ToggleLight(GameObject light, bool isEnabled)
	    {
		    if (light == null)
		    {
			    return;
		    }
		    
		    light.SetActive(isEnabled);
		    // Reschedules itself with the opposite state after a random 5 to 15 wait, so each
		    // light keeps toggling; a null entry ends its chain.
		    Schedule.Action(() => ToggleLight(light, !isEnabled), UnityEngine.Random.Range(MinTimeToToggleLight, MaxTimeToToggleLight));
	    }

		public void ShowInfoPanel()
		{
			// Compares the player's stock of each type with the offer amount; an equal amount
			// counts as enough.
			if (Player.I.ResourcesHave[type_from] >= res_from[type_from])
			{
				lbl_from.color = enoughColor;
			}
			else
			{
				lbl_from.color = notEnoughColor;
			}
			
			if (Player.I.ResourcesHave[type_to] >= res_to[type_to])
			{
				lbl_to.color = enoughColor;
			}
			else
			{
				lbl_to.color = notEnoughColor;				
			}

			tradePanel.SetActive(true);
		}
		
		public void HideInfoPanel()
		{
			tradePanel.SetActive(false);
		}
        #endregion

    }
}
