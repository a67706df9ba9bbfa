/*
 * Runs three timed boosts, each with a work period and a cooldown, counted down by game time in
 * Update. LoadData rebuilds the set and marks which boosts the level makes available. UseBoost
 * starts a ready boost, notifies listeners and plays its sound. While MovementSpeed or WorkSpeed
 * is working, the matching coefficient returns 2 instead of 1, and worker animations are refreshed
 * whenever one of those two starts or ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TimeManagerEngine
{	
	public class BoostsManager : wqLocalSingletonBehaviour<BoostsManager>
	{
        public enum BoostType
        {
            None = 0,
            FreezeTime,
            MovementSpeed,
            WorkSpeed
        }

        /// <summary>
        /// Work durations, in the same units as AppTimer.gameDTime, which Update subtracts each
        /// frame.
        /// </summary>
        public static readonly Dictionary<BoostsManager.BoostType, float> BoostWorkTime = new Dictionary<BoostType, float>()
        {
            { BoostType.FreezeTime, 20f },
            { BoostType.MovementSpeed, 30f },
            { BoostType.WorkSpeed, 30f }
        };

        public static readonly Dictionary<BoostsManager.BoostType, float> BoostCooldownTime = new Dictionary<BoostType, float>()
        {
            { BoostType.FreezeTime, 120f },
            { BoostType.MovementSpeed, 30f },
            { BoostType.WorkSpeed, 40f }
        };

        public event Action<BoostType> event_boostUsed;

        [Serializable]
        public class Boost
        {
            public readonly BoostType type;
            public bool isAvailable;

            private float remainingCooldownTime;
            public float remainingWorkTime;

            public Boost(BoostType boostType)
            {
                type = boostType;
                // A new boost starts with its full cooldown, so FreezeTime can first be used 120
                // time units after InitBoosts.
                RemainingCooldownTime = BoostCooldownTime[type];
                remainingWorkTime = 0f;
            }

            public bool isReadyToUse 
            {
                // Ready means available, cooldown run out and not already working.
                get { return isAvailable && RemainingCooldownTime <= 0f && !isWorking; }
            }

            public bool isWorking
            {
                get { return isAvailable && remainingWorkTime > 0f; }
            }

            public float RemainingCooldownTime
            {
                get { return remainingCooldownTime; }
                set { remainingCooldownTime = value; }
            }
        }

        /// <summary>
        /// Keyed by type and null until InitBoosts or LoadData runs. UseBoost and the coefficient
        /// getters index it directly, so one of those must run first.
        /// </summary>
        public Dictionary<BoostType, Boost> boosts;

        public float MovementSpeedCoeff
        {
            get
            {   if (boosts[BoostsManager.BoostType.MovementSpeed].isWorking)
                {
                    return 2f;
                }
                return 1f;
            }
        }

        public float WorkSpeedCoeff
        {
            get
            {
                if (boosts[BoostsManager.BoostType.WorkSpeed].isWorking)
                {
                    return 2f;
                }
                return 1f;
            }
        }

        public void InitBoosts()
        {
            boosts = new Dictionary<BoostType, Boost>();

            boosts.Add(BoostType.FreezeTime, new Boost(BoostType.FreezeTime));
            boosts.Add(BoostType.MovementSpeed, new Boost(BoostType.MovementSpeed));
            boosts.Add(BoostType.WorkSpeed, new Boost(BoostType.WorkSpeed));
        }

        public void LoadData(List<int> availableBoosts)
        {
            InitBoosts();
            // Availability comes from integer enum values: a list of [1, 3] enables FreezeTime and
            // WorkSpeed and leaves MovementSpeed unavailable.
            boosts.Values.Do(a => a.isAvailable = availableBoosts.Contains((int)a.type));
        }

        // Return false if boost was not used
        public bool UseBoost(BoostType boostType)
        {
            Boost boost = boosts[boostType];

            if (!boost.isAvailable || !boost.isReadyToUse)
            {
                return false;
            }

            boost.remainingWorkTime = BoostWorkTime[boostType];
            // This cooldown is overwritten when the work period ends; see Update.
            boost.RemainingCooldownTime = BoostCooldownTime[boostType];

            // Only the two speed boosts change unit animation, so FreezeTime skips the refresh.
            if (boost.type == BoostType.MovementSpeed || boost.type == BoostType.WorkSpeed)
            {
                UpdateUnitsSpeed();
            }
            if (event_boostUsed != null)
            {
                event_boostUsed(boostType);
            }

            switch (boostType)
            {
                case BoostType.MovementSpeed:
                    AudioManager.I.PlaySound(AudioClipId.sound_bonus_speed);
                break;

                case BoostType.WorkSpeed:
                    AudioManager.I.PlaySound(AudioClipId.sound_bonus_work);
                break;

                case BoostType.FreezeTime:
                    AudioManager.I.PlaySound(AudioClipId.sound_bonus_freeze);
                break;
            }
            return true;
        }

		void Update()
		{
            if (boosts == null)
            {
                return;
            }
            foreach (Boost boost in boosts.Values.Where(a => a.isWorking))
            {
                boost.remainingWorkTime -= AppTimer.I.gameDTime;
                // Clamping at zero makes isWorking turn false, which lets the block below run when
                // the work period ends.
                boost.remainingWorkTime = Mathf.Max(0, boost.remainingWorkTime);

                if (!boost.isWorking)
                {
                    // Cooldown restarts in full once work ends, discarding whatever the loop below
                    // subtracted during work, since a working boost is never ready. WorkSpeed is
                    // therefore reusable 30 + 40 = 70 units after use.
                    boost.RemainingCooldownTime = BoostCooldownTime[boost.type];
                    if (boost.type == BoostType.MovementSpeed || boost.type == BoostType.WorkSpeed)
                    {
                        UpdateUnitsSpeed();
                    }
                }
            }

            // Every available boost that is not ready loses cooldown time here, including working
            // ones.
            foreach (Boost boost in boosts.Values.Where(a => a.isAvailable && !a.isReadyToUse))
            {
                boost.RemainingCooldownTime -= AppTimer.I.gameDTime;
                boost.RemainingCooldownTime = Mathf.Max(0, boost.RemainingCooldownTime);
            }
		}


        private void UpdateUnitsSpeed()
        {
            // Covers every worker of every house. The speed effect is switched by MovementSpeed
            // alone, even when the refresh came from WorkSpeed.
            foreach (Unit unit in ObjectsManager.I.housesList.SelectMany(a => a.workers))
            {
                unit.animator.speed = unit.GetAnimationSpeed(unit.animator.GetCurrentAnimatorStateInfo(0));
                unit.effect_speedBoost.SetActive(boosts[BoostType.MovementSpeed].isWorking);
            }
        }
	}
}
