/*
 * Building plot map object that, on Init, turns the numeric AdditionalInfo_1 into the building
 * type it offers and the matching icon sprite. Codes 0 to 7 each select one building, and code 7
 * also hides the plot's own sprite and its "place" child. Any other code leaves objToBuild and the
 * icon as they were before Init.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class BuildingArea : BaseMapObject
    {
        #region Variables

        public tk2dBaseSprite icon;
		/// <summary>
		/// Building type offered on this plot; set only by the code mapping in Init.
		/// </summary>
		public ObjectType objToBuild;
        
        #endregion

        #region Implementation of ISerialization
        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            // Example: AdditionalInfo_1 = 3 selects Obj_Mine01 with the symbol_cristall_1 icon.
            if (AdditionalInfo_1 == 0)
            {
                objToBuild = ObjectType.Obj_Quarry01;
                icon.SetSprite("symbol_stone_1");   
            }
            else if (AdditionalInfo_1 == 1)
            {
                objToBuild = ObjectType.Obj_Mill01;
                icon.SetSprite("symbol_eat_1");               
            }
            else if (AdditionalInfo_1 == 2)
            {
                objToBuild = ObjectType.Obj_House01;
                icon.SetSprite("symbol_builder_1");                
            }
            else if (AdditionalInfo_1 == 3)
            {
                objToBuild = ObjectType.Obj_Mine01;
                icon.SetSprite("symbol_cristall_1");                
            }
            else if (AdditionalInfo_1 == 4)
            {
                objToBuild = ObjectType.Obj_WizardHouse01;
                icon.SetSprite("symbol_mage_1");                                
            }
            else if (AdditionalInfo_1 == 5)
            {
                objToBuild = ObjectType.Obj_FiremanHouse01;
                icon.SetSprite("symbol_firefighter_1");                                
            }
            else if (AdditionalInfo_1 == 6)
            {
                objToBuild = ObjectType.Obj_Sawmill01;
                icon.SetSprite("symbol_wood_1");                                                
            }
            else if (AdditionalInfo_1 == 7)
            {
                objToBuild = ObjectType.Obj_HumoristHouse01;
                icon.SetSprite("symbol_humorist_1");
                // The humorist plot shows no base sprite, and the child lookup is checked so a
                // prefab without a "place" child is simply skipped.
                SpriteObject.GetComponent<Renderer>().enabled              = false;
                Transform      placeTransform = this.gameObject.transform.Find("place");
                if (placeTransform)
                {
                    placeTransform.gameObject.SetActive(false);
                }                
            }
        }

        #endregion

    }
}
