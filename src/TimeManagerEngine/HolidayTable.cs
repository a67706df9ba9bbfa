/*
 * Holiday table building that, on Restore, takes one of two lit sprite versions, rebuilds its
 * collider and sets isRestore.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class HolidayTable : BaseBuilding
    {
        #region Variables

        [HideInInspector]
        public bool isRestore;

        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            SpriteObject.ForceCreateCollider();
        }

        /// <summary>
        /// Unity's integer Random.Range excludes the upper bound, so the sprite is version 1 or 2.
        /// </summary>
        public void Restore()
        {
            // Give equal probability for each version

            SpriteObject.SetSprite(objectsAtlas, "holiday_table_"+Random.Range(1, 3)+"_on");
            SpriteObject.ForceCreateCollider();
            
            isRestore = true;
        }
        #endregion

    }
}
