/*
 * Holiday decoration building. Restore switches to the lit sprite, rebuilds its collider, sets
 * isRestore and turns on every object in the lights array.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class HolidayScene : BaseBuilding
    {
        #region Variables
        
        [HideInInspector]
        public bool isRestore;

        [SerializeField]
        private GameObject[] lights;
        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            SpriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            SpriteObject.SetSprite(objectsAtlas, "holiday_scene_on");
            SpriteObject.ForceCreateCollider();

            isRestore = true;

           foreach (GameObject light in lights)
           {
               light.SetActive(true);
           }
                       
        }
        #endregion

    }
}
