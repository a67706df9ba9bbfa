/*
 * Plays the finish-level particle systems, waits frame by frame until none of them is playing,
 * then holds three more seconds before calling Stop.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectFinishLevel : EffectBase
    {
        public ParticleSystem[] particleSystems;

        public override void Play()
        {
            base.Play();

            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Play();
            }

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;

            while (!isFinish)
            {
                isFinish = true;

                foreach (ParticleSystem ps in particleSystems)
                {
                    if (ps.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }

                yield return 0;
            }

            // The extra three seconds keep IsPlaying true after the particles end, so the effect
            // manager keeps the object alive for that time.
            yield return new WaitForSeconds(3);

            Stop();
        }
    }
}
