/*
 * A building that shows the broken port sprite after Init and switches to the port sprite on
 * Restore, rebuilding the collider each time and setting isRestore.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Wharf : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            spriteObject.SetSprite(objectsAtlas, "port_broken");
            spriteObject.ForceCreateCollider();
        }
        
        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "port");
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
