/*
 * Specializes Unit for a spell-casting unit whose work length is set by its cast animation.
 * AnimateWork forces the open-ended work loop, animation events call SpawnCastEffect and then
 * CastEffectEnded, and CastEffectEnded ends that loop. Every completed job sends the wizard home.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class Wizard : Unit
	{
	    public ParticleSystem effect_cast;
	    public AnimationClip castClip;
	
	    protected override void OnWorkComplete()
	    {
	        this.needToReturnHomeAfterWork = true;
	        this.isFree = true;
	
	        base.OnWorkComplete();
	    }

        protected override IEnumerator AnimateWork(float duration, System.Action callback)
        {
            this.objectToWorkHaveAnimation = true;
            
            return base.AnimateWork(duration, callback);
        }

        public void SpawnCastEffect()
        {
            // Each cast spawns its own particle copy at the target, moved 10 units toward negative
            // z, and destroys it after 4 seconds.
            var cast = GameObject.Instantiate(this.effect_cast.gameObject).GetComponent<ParticleSystem>();
            cast.transform.position = this.target.transform.position + new Vector3 (0, 0, -10);

	        cast.gameObject.SetActive (true);
            cast.Clear();
            cast.Play();
            GameObject.Destroy(cast.gameObject, 4);

            {
                // Sleepyhead and Troll targets play their death animation 1 second after the cast.
                var sleep = this.target as Sleepyhead;
                if (sleep != null)
                {
                    Schedule.Action(() => { (this.target as Sleepyhead).PlayDeathAnim(); }, 1f, true);
                }
            }

            {
                var troll = this.target as Troll;
                if (troll != null)
                {
                    Schedule.Action(() => { (this.target as Troll).PlayDeathAnim(); }, 1f, true);
                }
            }
        }

        public void CastEffectEnded()
        {
            this.needToStopWork = true;
        }

        /// <summary>
        /// Stretches the cast clip to fit the boosted action time. Example: a 2 second clip, a 4
        /// second action and a work speed coefficient of 2 give 4 / 2 = 2 seconds, so the speed is
        /// 2 / 2 = 1.
        /// </summary>
        public override float GetAnimationSpeed(int animNameHash)
        {
            if (animNameHash == Animator.StringToHash("Base Layer.druidCast"))
            {
                float actionTime = ObjectsDataManager.I.GetActionTime(this.target.ObjectType, this.currentAction);
                actionTime /= BoostsManager.I.WorkSpeedCoeff;

                return this.castClip.length / actionTime;
            }
            else
            {
                return base.GetAnimationSpeed(animNameHash);
            }
        }

	    protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
	    {
	        string curAnimName = null;
		
            // Building, upgrading and obstacle removal all use the cast animation; other actions
            // fall back to the base choice.
            if (action == ActionType.Act_Obj_Build ||
                action == ActionType.Act_Obj_Upgrade ||
                action == ActionType.Act_Obst_Remove)
            {
                curAnimName = "druidCast";
            }
	        
	        if (string.IsNullOrEmpty(curAnimName))
	        {
	            curAnimName = base.GetAnimationNameAndEnableObjects(action, animName);
	        }
		
	        return curAnimName;
	    }
	    
	    protected override void CallSoundAccordingToAction(ActionType action)
	    {	
	    }
	}
}
