/*
 * Animation event receiver: DeadEvent forwards to the assigned Chest's OnDead, which rewards the
 * player and removes the chest.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ChestAnimationEvents : MonoBehaviour
    {
        [SerializeField]
        private Chest m_Target;

        private void DeadEvent()
        {
            m_Target.OnDead();
        }
    }
}
