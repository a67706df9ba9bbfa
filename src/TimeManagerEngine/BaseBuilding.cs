/*
 * Sets a building's maxLevel and starting level from its object type. Halls and farms cap at level
 * 1; houses, the four production kinds and the fireman, wizard and humorist houses cap at 3; all
 * other types cap at 0.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseBuilding : BaseMapObject
    {
        [Header("BaseBuilding Fields")]
        [HideInInspector]
        public int level;
        [HideInInspector]
        public int maxLevel;

        #region Init
        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            maxLevel = 0;
            if(IsHall || IsFarm)
            {
                maxLevel = 1;
            }
            else if(IsHouse || IsProductionBuilding || IsFiremanHouse || IsWizardHouse || IsHumoristHouse)
            {
                maxLevel = 3;
            }

            // Level comes from a 01, 02 or 03 tag in the type name, checked in that order. Farms
            // and halls are always level 1, and untagged types keep their current level.
            if(objType.ToString().Contains("01") || IsFarm || IsHall)
            {
                level = 1;
            }
            else if(objType.ToString().Contains("02"))
            {
                level = 2;
            }
            else if(objType.ToString().Contains("03"))
            {
                level = 3;
            }
        }
        #endregion
    }
}
