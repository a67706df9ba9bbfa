/*
 * A water source for firemen. Its sprite is water_column_ plus additionalInfo_2, with a _destroyed
 * suffix when additionalInfo_1 is 1, and Restore strips that suffix from the current sprite name.
 * The first work point is the water point: GetFreeQueuePoint returns it when free, otherwise the
 * first free point from the third onward, or null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
    public class WaterColumn : BaseMapObject
    {
        public List<Fireman> queue = new List<Fireman>();

        public bool isDestroyed;

        public GameObject bucket;

        public WorkPoint waterPoint
        {
            get
            {
                return workPoints[0];
            }
        }

        public override void Init(ObjectType objType)
        {
            isDestroyed = additionalInfo_1 == 1;

            base.Init(objType);

            spriteObject.SetSprite(objectsAtlas, "water_column_" + additionalInfo_2 + (isDestroyed ? "_destroyed" : String.Empty) );

            if (additionalInfo_2 == 2)
            {
                // Variant 2 moves the bucket to its own local position.
                bucket.transform.localPosition = new Vector3(30.6f, -69, -9);
            }
        }

        public void Restore()
        {
            isDestroyed = false;
            spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_destroyed", String.Empty) );
        }

        public WorkPoint GetFreeQueuePoint()
        {
            if (waterPoint.IsFree)
            {
                return waterPoint;
            }

            return workPoints.Skip(2).FirstOrDefault(a => a.IsFree);
        }
    }

    
}
