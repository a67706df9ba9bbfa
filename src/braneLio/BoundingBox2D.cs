/*
 * Builds a fixed rectangle from the object's position and the serialized size when it wakes, and
 * draws that size as a cyan wire box while selected in the editor.
 */
using UnityEngine;

namespace braneLio
{
    public class BoundingBox2D : MonoBehaviour
    {
        #region Fields

        [SerializeField, HideInInspector]
        private Bounds m_BoundingBox;

        [SerializeField]
        private Vector2 m_Size;
        [SerializeField]
        private tk2dCamera mainCamera;

        [SerializeField]
        private UnityEngine.Transform backgroundTransform;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        public Bounds BoundingBox
        {
            get { return m_BoundingBox; }
        }

        #endregion

        #region Methods

        void Awake()
        {
            // Built once, so moving the object later leaves BoundingBox where it was, while the
            // gizmo follows the current position; the Vector2 size gets a z of zero.
            m_BoundingBox = new Bounds(gameObject.transform.position, m_Size);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(gameObject.transform.position, m_Size);
        }

        #endregion

    }
}
