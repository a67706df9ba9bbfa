/*
 * Fish net building shown broken after Init. Restore swaps in the whole net sprite, rebuilds the
 * collider for the new sprite and sets isRestore.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class FishNet : BaseBuilding
    {
        #region Variables

		[HideInInspector]
		public bool isRestore;

        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            
			SpriteObject.SetSprite(objectsAtlas, "fish_net_broken");
            SpriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
			SpriteObject.SetSprite(objectsAtlas, "fish_net");
			SpriteObject.ForceCreateCollider();
			isRestore = true;
		}
        #endregion

    }
}
