/*
 * One part of a stone circle whose sprite name is built from additionalInfo_2: for example, 3
 * gives stonehenge_part_3_broken and, after Restore, stonehenge_part_3_norm. The collider is
 * rebuilt after each sprite change, and Restore also plays the sparkle particles.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Stoneheadge : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;

        public ParticleSystem sparkleParticles;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            spriteObject.SetSprite(objectsAtlas, "stonehenge_part_" + additionalInfo_2.ToString()+ "_broken");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            sparkleParticles.Play();
            spriteObject.SetSprite(objectsAtlas, "stonehenge_part_" + additionalInfo_2.ToString() + "_norm");
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
