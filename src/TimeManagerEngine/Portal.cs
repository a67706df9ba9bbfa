/*
 * Two-way teleport building. Portals sharing both AdditionalInfo_1 and AdditionalInfo_2 pair
 * through a static waiting list, and activating either one activates the pair. An active portal
 * places units arriving from its partner at its own work point, with effects at both ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    using UnityEngine;

    public class Portal : BaseBuilding
    {
        #region Variables
        
        [HideInInspector]
        public bool isActivated;

        private Portal otherPortal;
        private static List<Portal> portalsHaventOtherPortal = null;

        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            // A value of 1 starts the portal inactive.
            isActivated = AdditionalInfo_1 != 1;
            
            SpriteObject.ForceCreateCollider();
            
            if (otherPortal == null)
            {
                FindOtherPortal();
            }
        }

        private void FindOtherPortal()
        {
            if (portalsHaventOtherPortal != null)
            {
                // Both codes must match, so portals with (3, 1) and (3, 2) never pair. The first
                // portal of a pair waits in the list; the second links both and removes it, and an
                // emptied list goes back to null.
                if ((otherPortal = portalsHaventOtherPortal.FirstOrDefault(x => x.AdditionalInfo_1.Equals(AdditionalInfo_1) && x.AdditionalInfo_2.Equals(AdditionalInfo_2))) != null)
                {
                    otherPortal.otherPortal = this;
                    portalsHaventOtherPortal.Remove(otherPortal);

                    if (portalsHaventOtherPortal.Count == 0)
                    {
                        portalsHaventOtherPortal = null;
                    }

                    return;
                }
            }

            if (portalsHaventOtherPortal == null)
            {
                portalsHaventOtherPortal = new List<Portal>();
            }

            portalsHaventOtherPortal.Add(this);
        }

        public void Activate()
        {
            if (isActivated)
            {
                return;
            }
            
            Activate(true);
        }
        
        public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
        {
            if (!isActivated)
            {
                return;
            }
            // Moves the unit to this portal's fakeWorkPoint visual point and keeps its z, so this
            // method is called on the exit portal.
            obj.transform.position = new Vector3(fakeWorkPoint.visualPoint.position.x, fakeWorkPoint.visualPoint.position.y, obj.transform.position.z);
            CreateUnitTeleportedEffect();
            otherPortal.CreateUnitTeleportedEffect();
            AudioManager.I.PlaySound(AudioClipId.sound_portal);
        }

        private void CreateUnitTeleportedEffect()
        {
            effectPos = transform.position;
            effectPos.z -= 20;

            // The teleport flash reuses the farm grow effect.
            effect = EffectManager.I.CreateEffect(EffectType.kEffect_FarmGrow, effectPos);
        }

        private void Activate(bool activateOtherPortal)
        {
            isActivated = true;
            // Strips "_disabled" from the current sprite name to get the active sprite.
            SpriteObject.SetSprite(objectsAtlas, SpriteObject.CurrentSprite.name.Replace("_disabled", ""));
            SpriteObject.ForceCreateCollider();
            
            if (activateOtherPortal)
            {
                // The false argument stops the partner from calling back, so activation runs once
                // per portal.
                otherPortal.Activate(false);
            }
        }
        #endregion
    }
}
