/*
 * Cable car station that pairs with another station and, once restored, runs a cabin between them
 * to carry units. Stations pair through a static waiting list keyed only on AdditionalInfo_1, in
 * whichever order they initialise. Restore, called on one station, draws the rope to its partner,
 * marks both restored and starts the cabin coroutine on that station alone. Units entering a
 * station are hidden, paused and queued, and the cabin releases a queue when it reaches the far
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
#pragma warning disable 0618
{
    public class Cableway : BaseBuilding
    {
        #region Variables
        
        [HideInInspector]
        public bool isActivated;
        
        public GameObject Cabin;
        public LineRenderer Rope;
        public Transform LeftStationRopeStart;
        public Transform RightStationRopeFinish;
        public Transform CabinLeftStation;
        public Transform CabinRightStation;
        
        /// <summary>
        /// Units bound for the partner station; filled through the partner's
        /// HandleMoveableObjectEnteredOtherPortal and emptied by CabinMovement.
        /// </summary>
        private List<BaseMoveableObject> unitsWaiting = new List<BaseMoveableObject>();
        
        #endregion
        
        #region Implementation of ISerialization
        
        private bool toRight = true;

        private Cableway otherPortal;
        /// <summary>
        /// Shared by every Cableway: stations still waiting for a partner, or null when none wait.
        /// </summary>
        private static List<Cableway> portalsHaventOtherPortal = null;

        [SerializeField]
        public float speed = 5.0f;
        private Vector3 dir = Vector3.zero;
        
        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            
            isActivated = AdditionalInfo_1 != 1;
            SpriteObject.ForceCreateCollider();
            
            // AdditionalInfo_2 of 1 shows a wrecked station whose cabin and mesh collider are
            // destroyed.
            if (AdditionalInfo_2 == 1)
            {
                SpriteObject.SetSprite("station_destroy_2");
                Destroy(Cabin);
                Destroy(gameObject.GetComponent<MeshCollider>());
            }
            
            if (otherPortal == null)
            {
                FindOtherPortal();
            }
        }

        private void FindOtherPortal()
        {
            if (portalsHaventOtherPortal != null)
            {
                // Example: stations A and B both have AdditionalInfo_1 = 4; A finds no match and
                // is queued, then B takes A, links both ways and removes A from the list.
                if ((otherPortal = portalsHaventOtherPortal.FirstOrDefault(x => x.AdditionalInfo_1.Equals(AdditionalInfo_1))) != null)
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
                portalsHaventOtherPortal = new List<Cableway>();
            }

            portalsHaventOtherPortal.Add(this);
        }
        
        public void Restore()
        {
            sparkleParticles.Play();
            SpriteObject.SetSprite(objectsAtlas, "station_1");
            // This station gets station_1 and its partner station_2, and the rope runs from this
            // station's left anchor to the partner's right one, so the station Restore runs on is
            // the left end.
            otherPortal.SpriteObject.SetSprite(objectsAtlas, "station_2");

            Rope.SetPosition(0, LeftStationRopeStart.position);
            Rope.SetPosition(1, otherPortal.RightStationRopeFinish.position);
            
            Rope.enabled = true;
            Cabin.GetComponent<tk2dSprite>().SetSprite("cable_railway");
            Cabin.transform.position = CabinLeftStation.position;
            
            StartCoroutine(CabinMovement());
            
            SpriteObject.ForceCreateCollider();
            
            isRestore = true;
            otherPortal.isRestore = true;
        }

        public ParticleSystem sparkleParticles;
        [HideInInspector]
        public bool isRestore;
        /// <summary>
        /// Queues the unit on the partner, whose cabin trip delivers it to this station; ignored
        /// until Restore has set isRestore.
        /// </summary>
        public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
        {
            if (!isRestore)
            {
                return;
            }
            obj.SetPause(true);
            obj.SetVisibleCharacterModel(false);
            otherPortal.unitsWaiting.Add(obj);
            AudioManager.I.PlaySound(AudioClipId.sound_portal);
        }
        
        private void Teleport(BaseMoveableObject obj)
        {
            // Only x and y jump to the partner; the unit keeps its own z.
            obj.transform.position = new Vector3(otherPortal.transform.position.x, otherPortal.transform.position.y, obj.transform.position.z);
            obj.ContinueRunAnimation();
            obj.SetPause(false);
            obj.SetVisibleCharacterModel(true);
        }
        
        private IEnumerator CabinMovement()
        {
            while (true)
            {
                if (toRight)
                {
                    dir = (otherPortal.CabinRightStation.position-Cabin.transform.position).normalized;
                    // Steps a fixed distance per frame: speed 5 at gameTimeScale 1 moves 5 units
                    // each frame, and arrival means coming within 10 units.
                    Cabin.transform.position += dir * speed * AppTimer.I.gameTimeScale * 1;
                    if (Vector3.Distance(Cabin.transform.position, otherPortal.CabinRightStation.position) < 10f)
                    {
                        toRight = false;
                        
                        // These units were headed to the partner, so Teleport drops each one at
                        // the partner station.
                        foreach (var unit in unitsWaiting)
                        {
                            Teleport(unit);
                        }
                        
                        unitsWaiting.Clear();                        
                    }
                }
                else
                {
                    dir = (CabinLeftStation.position-Cabin.transform.position).normalized;
                    Cabin.transform.position += dir * speed * AppTimer.I.gameTimeScale * 1;
                    if (Vector3.Distance(Cabin.transform.position, CabinLeftStation.position) < 10f)
                    {
                        toRight = true;
                        // Back at the left end, the partner's Teleport places the partner's queued
                        // units at this station.
                        foreach (var unit in otherPortal.unitsWaiting)
                        {
                            otherPortal.Teleport(unit);
                        }
                        
                        otherPortal.unitsWaiting.Clear();                        
                    }
                    
                }
                
                yield return null;
            }

        }

        #endregion
    }
}
