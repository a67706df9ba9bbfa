/*
 * Map obstacle with two special variants chosen by IsFern and IsWaterlily. A fern spawns an
 * animated fern child, angled by AdditionalInfo_1, plus a path blocker. FernOpened plays the fern
 * open, turns off its collider and removes it from its path point, and FernIdle waits 30 units of
 * game time before closing it and adding it back. A waterlily gets a sprite animator and, when
 * AdditionalInfo_1 is 1, a kraken child in place of its own mesh.
 */
namespace TimeManagerEngine
{
    using System.Collections;
    using UnityEngine;

    public class Obstacle : BaseMapObject
    {
        #region Variables

        private const string kIsOpenedBoolName = "IsOpened";
        
        private Animator fernAnimator;
        
        public Renderer renderer_pathBlocker;

        [HideInInspector]
        public ObjectType creator;

        /// <summary>
        /// Reads the animator's IsOpened flag; a non-fern obstacle has no animator and reports
        /// false.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                if (fernAnimator == null)
                {
                    return false;
                }
                return fernAnimator.GetBool(kIsOpenedBoolName);
            }
        }
        #endregion
       
        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            SpriteObject.ForceCreateCollider();
            
            if (IsFern)
            {
                renderer_pathBlocker.gameObject.SetActive(true);

                Transform fern = Instantiate(ObjectsManager.I.prefab_fern).transform;
                fern.parent = transform;
                fern.localPosition = new Vector3(0, 0, 20);
                fern.name = "fern";
                
                // The obstacle's own renderer is hidden so only the fern child is drawn.
                GetComponent<Renderer>().enabled = false;

                // Codes 1 to 3 rotate the fern about z; other codes keep the prefab's rotation.
                if (AdditionalInfo_1 == 1)
                {
                    fern.localEulerAngles = new Vector3(15, 180, 330);
                }
                else if (AdditionalInfo_1 == 2)
                {
                    fern.localEulerAngles = new Vector3(15, 180, 15);
                }
                else if (AdditionalInfo_1 == 3)
                {
                    fern.localEulerAngles = new Vector3(15, 180, 60);
                }

                fernAnimator = fern.gameObject.GetComponent<Animator>();

                Transform particles = fern.FindChild("IdleParticles");
                if (particles)
                {
                    ParticleSystem particleSys = particles.GetComponent<ParticleSystem>();
                    if (particleSys)
                    {
                        // Idle particles get a start rotation per code, in radians as Unity's
                        // ParticleSystem takes it; other codes leave the prefab value.
                        switch (AdditionalInfo_1)
                        {
                            case 1:
                                particleSys.startRotation = -0.5235988f;
                                break;
                            
                            case 2:
                                particleSys.startRotation = 0f;
                                break;
                            
                            case 3:
                                particleSys.startRotation = 0.2617994f;
                                break;
                        }
                    }
                }
            }
            if (IsWaterlily)
            {
                tk2dSpriteAnimator waterlilyAnimator = gameObject.AddComponent<tk2dSpriteAnimator>();
                // The animation library comes from AnimationsLibsManager for this object; with
                // playAutomatically false it waits for an explicit play.
                waterlilyAnimator.Library = AnimationsLibsManager.I.GetSpriteAnimationForObj(this);
                waterlilyAnimator.playAutomatically = false;

                bool isKrakenWaterlily = AdditionalInfo_1        == 1;
                // The kraken variant hides the waterlily mesh and draws the kraken child instead.
                GetComponent<MeshRenderer>().enabled = !isKrakenWaterlily;
                
                if (isKrakenWaterlily)
                {
                    Transform kraken = Instantiate(ObjectsManager.I.prefab_kraken).transform;
                    kraken.parent = transform;
                    kraken.name = "kraken";
                    kraken.localPosition = new Vector3(-8.5f,12.8f,25.3f);
                    kraken.localEulerAngles = new Vector3(315,0,0);
                }
            }
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// fernAnimator is set only in the fern branch of Init, so this expects a fern obstacle.
        /// </summary>
        public void FernOpened()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_fern_opened);
            fernAnimator.SetBool(kIsOpenedBoolName, true);
            GetComponent< MeshCollider >().enabled = false;
            
            if (objectPathPoint != null)
            {
                // Takes the fern out of its path point's object list; FernIdle adds it back on
                // closing.
                objectPathPoint.PointObjects.Remove(this);
            }
            renderer_pathBlocker.gameObject.SetActive(false);
        }
        
        private IEnumerator FernIdle()
        {
            float maxTime = 30;
            float currentTime = 0;
            
            // Adds up AppTimer's game delta, so pauses or time scaling stretch the 30-unit wait.
            while (currentTime < maxTime)
            {
                currentTime += AppTimer.I.gameDTime;
                yield return null;
            }
            
            fernAnimator.SetBool(kIsOpenedBoolName, false);
            GetComponent<MeshCollider>().enabled = true;
            
            if (objectPathPoint != null)
            {
                objectPathPoint.PointObjects.Add(this);
            }
        }

        #endregion
    }
}
