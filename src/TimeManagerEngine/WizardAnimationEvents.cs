/*
 * Receives animation events on the wizard's model and forwards them to the wizard, playing the
 * cast sound when the effect spawns.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class WizardAnimationEvents : MonoBehaviour {
		
	    public Wizard target;
        public void SpawnCastEffect()
        {
            this.target.SpawnCastEffect();
            AudioManager.I.PlaySound(AudioClipId.sound_druid_cast);
        }

        public void CastEffectEnded()
        {
            this.target.CastEffectEnded();
        }
	}
}
