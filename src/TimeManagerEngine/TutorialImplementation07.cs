/*
 * Runs the seventh tutorial. It sets the movement-speed boost's cooldown to 0.1 on Awake, advances
 * on tutorial button clicks, and advances once when the movement-speed coefficient first differs
 * from 1.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class TutorialImplementation07 : TutorialImplementation
    {
        private bool firstStep = true;

        protected override void Awake()
        {
            base.Awake();

            BoostsManager.I.boosts[BoostsManager.BoostType.MovementSpeed].RemainingCooldownTime = 0.1f;
        }

        private void OnTutorialButton_Clicked(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);

            Next();
        }

        private void Update()
        {
            // Polled every frame, and firstStep makes this branch fire only once.
            if (firstStep && BoostsManager.I.MovementSpeedCoeff != 1)
            {
                HideCurrent();

                Next();

                firstStep = false;
            }
        }
    }
}
