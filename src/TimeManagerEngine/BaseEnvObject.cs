/*
 * Shows one environment decoration whose sprite follows from its environment type; Init stores the
 * type, then either hides the renderer for the empty type or sets the sprite from the atlas and
 * shows it.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseEnvObject : MonoBehaviour
    {
        public tk2dSpriteCollectionData objectsEnvAtlas;
        public tk2dBaseSprite spriteEnvObject;

        int objectID;
        EnvironmentType objectType;
        public int ObjectID
        {
            get
            {
                return objectID;
            }
            set
            {
                objectID = value;
            }
        }
        public EnvironmentType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public void Init(EnvironmentType objType)
        {
            objectType = objType;

            if (objType == EnvironmentType.Env_Empty)
            {
                this.GetComponent<Renderer>().enabled = false;
                return;
            }

            spriteEnvObject.SetSprite(objectsEnvAtlas, GetSpriteName(objType));
            this.GetComponent<Renderer>().enabled = true;
        }

        string GetSpriteName(EnvironmentType objType)
        {
            // The sprite name is the enum member name with every 'Env_' removed, e.g.
            // Env_place_big becomes 'place_big', so atlas sprite names must match that form.
            return objType.ToString().Replace("Env_", string.Empty);
        }
    }
}
