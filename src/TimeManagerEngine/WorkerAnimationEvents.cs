/*
 * Receives animation events on the worker's model and plays the matching sound for each one; the
 * hammer and axe events also spawn their hit effect through the worker.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class WorkerAnimationEvents : MonoBehaviour {
		
	    public Worker target;
        public void Spawn_PickEffect()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_worker_mine);
        }

        public void Spawn_HummerEffect()
        {
            this.target.Spawn_HummerEffect();
            AudioManager.I.PlaySound(AudioClipId.sound_worker_build);
        }

        public void Spawn_AxeEffect()
        {
            this.target.Spawn_AxeEffect();
            AudioManager.I.PlaySound(AudioClipId.sound_worker_cut);
        }

        public void Spawn_TakeEffect()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_farming_resources);
        }

	}
}
