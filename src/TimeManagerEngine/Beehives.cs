/*
 * Beehive that starts with the destroyed sprite of its additionalInfo_2 variant. Restore swaps to
 * the intact sprite, marks the hive restored and shows the bees 1.5 seconds later through
 * Schedule.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Beehives : BaseBuilding
    {
		[HideInInspector]
		public bool isRestore;
		public	GameObject	bees;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

			spriteObject.SetSprite(objectsAtlas, "beehive_" + additionalInfo_2 + "_destroy");
        }

		public void Restore()
		{
			spriteObject.SetSprite(objectsAtlas, "beehive_" + additionalInfo_2);
			isRestore = true;
			Schedule.Action(()=>{bees.SetActive(true);}, 1.5f);
		}
    }
}
