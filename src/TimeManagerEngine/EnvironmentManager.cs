/*
 * Builds and clears the level's environment decorations: LoadData instantiates one BaseEnvObject
 * per level entry under this object and records it, and ClearAll destroys all recorded ones and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class EnvironmentManager : wqLocalSingletonBehaviour<EnvironmentManager>
    {
        public GameObject baseEnvObjectPrefab;

        GameObject tempGameObj;
        BaseEnvObject tempEnvObj;

        Vector3 tempPos = Vector3.zero;

        List<BaseEnvObject> objectsList = new List<BaseEnvObject>();

        public void ClearAll()
        {
            foreach (BaseEnvObject obj in objectsList)
            {
                // DestroyImmediate removes the objects within this call rather than at frame end,
                // so none remain when a following LoadData runs.
                Object.DestroyImmediate(obj.gameObject);
            }
            objectsList.Clear();
        }

        public void LoadData(List<LDEnvObject> env_objects)
        {
            foreach (LDEnvObject obj in env_objects)
            {
                tempPos.x = obj.pos_x;
                tempPos.y = obj.pos_y;
                // Depth rises by 0.0001 per unit of y, so decorations are ordered in depth by
                // height, e.g. y 500 adds 0.05 to this object's z.
                tempPos.z = this.transform.position.z + (tempPos.y * 0.0001f);

                if (obj.type == (int)EnvironmentType.Env_place_big || obj.type == (int)EnvironmentType.Env_place_small)
                {
                    // Place markers instead sit one full unit past this object's z, whatever their
                    // y.
                    tempPos.z = this.transform.position.z + 1;
                }

                tempGameObj = Instantiate(baseEnvObjectPrefab, tempPos, Quaternion.identity) as GameObject;
                tempGameObj.transform.parent = this.transform;

                tempEnvObj = tempGameObj.GetComponent<BaseEnvObject>();
                tempEnvObj.ObjectID = obj.id;
                tempEnvObj.Init((EnvironmentType)obj.type);

                objectsList.Add(tempEnvObj);
            }
        }
    }
}
