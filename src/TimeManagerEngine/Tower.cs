/*
 * A building that shows the tower sprite from the start. Restore only activates the signal object
 * and sets isRestore, leaving the sprite and collider unchanged.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Tower : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;

        [SerializeField]
        private GameObject signal;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            spriteObject.SetSprite(objectsAtlas, "tower");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            signal.SetActive(true);
            isRestore = true;
        }
    }
}
