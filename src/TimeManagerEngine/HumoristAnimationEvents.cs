/*
 * Provides StunObject and StunAnimFinished as animation event targets for a Humorist; both have
 * empty bodies.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class HumoristAnimationEvents : MonoBehaviour
    {
        public Humorist target;

        public void StunObject()
        {
        }

        public void StunAnimFinished()
        {
        }
    }
}
