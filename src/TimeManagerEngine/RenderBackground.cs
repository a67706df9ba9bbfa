/*
 * Turns its own GameObject off whenever it is enabled, so the object does not stay active.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class RenderBackground : MonoBehaviour
    {
        public tk2dCamera mainCamera;
        public Transform quadTransform;
        public GameObject standaloneBackground;

        void OnEnable()
        {
            gameObject.SetActive(false);
        }
    }
}
