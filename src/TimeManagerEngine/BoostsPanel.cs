/*
 * In its Start coroutine, waits a frame at a time until BoostsManager has a non-empty boost list.
 * It then sets each boost item's visibility once. FreezeTime is hidden when the selected profile's
 * currentMode is 1. Every other item shows only if its boost is available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class BoostsPanel : MonoBehaviour
    {
        [SerializeField]
        private List<UIBoostItem> boostItems;
        
        private IEnumerator Start()
        {
            // Waiting avoids reading boost data before it has been filled in.
            while(BoostsManager.I.boosts == null || BoostsManager.I.boosts.Count == 0)
            {
                yield return null;
            }
            foreach(UIBoostItem boostItem in boostItems)
            {
                if(boostItem.boost.type == BoostsManager.BoostType.FreezeTime && PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentMode == 1)
                {
                    boostItem.gameObject.SetActive(false);
                }
                else
                {
                    boostItem.gameObject.SetActive(boostItem.boost.isAvailable);
                }
            }
        }
    }
}
