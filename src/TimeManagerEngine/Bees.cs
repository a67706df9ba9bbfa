/*
 * Bee swarm map object. Init picks its sprite variant from AdditionalInfo_2 and moves the bees
 * child to the path point. HideBees plays a magic effect and stops the swarm particles.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class Bees : BaseMapObject
    {
        #region Bees
        public GameObject bees;
        public ParticleSystem beesParticles;
        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            SpriteObject.SetSprite(objectsAtlas, "bees_" + AdditionalInfo_2.ToString());
            
            Vector3 pos = ObjectPathPoint.PointPosition;
            // The swarm always sits at z 300, whatever the path point's own z.
            pos.z = 300;
            
            bees.transform.position = pos;
        }
        
        public void HideBees()
        {
            Vector3 effPos = transform.position;
            
            effPos.y -= 60;
            effPos.z -= 10;
            
            EffectManager.I.CreateEffect(EffectType.kEffect_CommonMagic, effPos, null, true);
            beesParticles.Stop();
        }

        #endregion
        #endregion
    }
}
