/*
 * Forwards the PickUp animation's event to the assigned Gremlin, which completes the resource
 * pick-up.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class GremlinAnimationEvents : MonoBehaviour
    {
        public Gremlin m_TargetUnit;

        public void PickUpResource()
        {
            m_TargetUnit.PickUpResource();
        }
    }
}
