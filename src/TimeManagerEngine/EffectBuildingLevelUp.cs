/*
 * Plays a single particle system and, once it has stopped, waits two more seconds before calling
 * Stop so the effect reports finished.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectBuildingLevelUp : EffectBase
    {
        public ParticleSystem particleSys;

        public override void Play()
        {
            base.Play();

            particleSys.Play();

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;

            while (!isFinish)
            {
                isFinish = true;

                // Checked once per frame; the loop ends on the first frame the particle system is
                // no longer playing.
                if (particleSys.isPlaying)
                {
                    isFinish = false;
                }

                yield return 0;
            }

            yield return new WaitForSeconds(2);

            Stop();
        }
    }
}
