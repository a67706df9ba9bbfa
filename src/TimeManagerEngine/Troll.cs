/*
 * A troll map object placed on the workers' layer 50 units lower in z than its path point, facing
 * left when additionalInfo_2 is 0 and right when it is 1. Each time a tk2d clip finishes,
 * PlayNextClip plays the next one. PlayDeathAnim disables collision and the UI item, hides the
 * renderer behind a butterflies effect after 0.1 s and removes the object with a 2.1 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Troll : BaseMapObject
    {
        readonly Vector3 spriteOffset = new Vector3(0, 0, -50);
        public tk2dSpriteAnimator animator;
        private int yawn_time = 0;
        [SerializeField]
        private MeshRenderer render;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            transform.position = objectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer + spriteOffset;

            if(additionalInfo_2 == 0)
            {
                animator.Play("Troll_stand_left");
            }
            else if(additionalInfo_2 == 1)
            {
                animator.Play("Troll_stand_right");
            }
            
            // DeInit removes this handler again.
            animator.AnimationCompleted += PlayNextClip;
        }

        private void PlayNextClip(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
        {
            if (additionalInfo_2 == 0)
            {
                // Other additionalInfo_2 values start no clip, here or in Init.
                string animationName = yawn_time == 5 ? "Troll_yawn_left" : "Troll_stand_left";
                animator.Play(animationName);
            }
            else if (additionalInfo_2 == 1)
            {
                string animationName = yawn_time == 5 ? "Troll_yawn_right" : "Troll_stand_right";
                animator.Play(animationName);
            }

            // The counter starts at 0 and goes up by one per completed clip until it reaches 5,
            // when a yawn plays and it resets to 0. Clip completions 1 to 5 replay the stand clip,
            // and the sixth yawns.
            yawn_time = yawn_time == 5 ? 0 : yawn_time += 1;
        }


        public void PlayDeathAnim()
        {
            GetComponent<Collider>().enabled = false;
            uiItem.enabled = false;
            float death_delay = 2.1f;
            StartCoroutine(DeathEffect(0.1f));
            // DeInit runs at once and unsubscribes the clip handler; the 2.1 s delay is longer
            // than the 0.1 s before the effect coroutine hides the renderer.
            DeInit(true, death_delay);
        }
        
        public override bool DeInit(bool destroy, float destroyDelay)
        {
            animator.AnimationCompleted -= PlayNextClip;
            
            return base.DeInit(destroy, destroyDelay);
        }

        IEnumerator DeathEffect(float delay)
        {
            yield return new WaitForSeconds(delay);
            EffectManager.I.CreateEffect(EffectType.kEffect_Butterflies, transform.position, null, true);
            render.enabled = false;
        }

    }
}
