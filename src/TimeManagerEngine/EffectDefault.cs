/*
 * Starts every assigned particle system and animation together and finishes only when none of them
 * is still playing, checked once per frame by a coroutine that then calls Stop.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectDefault : EffectBase
    {
        public ParticleSystem[] particleSystems;
        public Animation[] animations;

        public override void Play()
        {
            base.Play();

            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Play();
            }

            foreach (Animation anim in animations)
            {
                anim.Play();
            }

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;

            while (!isFinish)
            {
                isFinish = true;

                // One busy element keeps the effect alive, so the break skips the rest of that
                // array; empty arrays count as finished, so with nothing assigned Stop runs after
                // a single frame.
                foreach (ParticleSystem ps in particleSystems)
                {
                    if (ps.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }

                foreach (Animation anim in animations)
                {
                    if (anim.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }

                yield return 0;
            }

            Stop();
        }
    }
}
