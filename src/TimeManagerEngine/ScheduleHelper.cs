/*
 * Runs queued actions from Update, either once a deadline passes or once a condition holds before
 * a deadline. Each ScheduleAction call turns a relative timeout into an absolute deadline on one
 * of two clocks and wraps the action in a plan. Update first drops the actions marked by
 * RemoveAction, then walks the list, discarding broken plans and invoking ready ones. Each plan
 * runs at most once and is removed later in the same pass in which it runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
public class ScheduleHelper : wqLocalSingletonBehaviour<ScheduleHelper>
{
    /// <summary>
    /// A base plan is ready until it is invoked and broken once it has been invoked, so its action
    /// runs at most once.
    /// </summary>
    private abstract class AbstractPlan
    {
        private bool beenInvoked;

        protected AbstractPlan(Action action)
        {
            TargetAction = action;
        }

        public Action TargetAction { get; private set; }
        public virtual bool IsReady
        {
            get { return !beenInvoked; }
        }
        public virtual bool IsBroken
        {
            get { return beenInvoked; }
        }
        /// <summary>
        /// Marks the plan as invoked even when the action is null, so IsBroken becomes true and
        /// Update drops the plan.
        /// </summary>
        public void Invoke()
        {
            if (TargetAction != null)
                TargetAction();
            beenInvoked = true;
        }
    }

    /// <summary>
    /// Its IsBroken is the base one, so a time plan never expires without running.
    /// </summary>
    private class TimePlan : AbstractPlan
    {
        private readonly float mTimeout;
        private readonly bool mUseAppTimer;

        public TimePlan(Action action, float timeout, bool useAppTimer)
            : base(action)
        {
            mTimeout = timeout;
            mUseAppTimer = useAppTimer;
        }
        public override bool IsReady
        {
            get
            {
                if (base.IsReady)
                {
                    // This clock must match the one ScheduleAction used to build the deadline.
                    // Example: realtime 10.0 plus a timeout of 2.5 gives 12.5, so the plan is
                    // ready from the first Update where the clock reads 12.5 or more.
                    if(mUseAppTimer)
                        return AppTimer.I.gameTime >= mTimeout;
                    else
                        return Time.realtimeSinceStartup >= mTimeout;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Fires on the first Update where the condition returns true. Once the chosen clock passes the
    /// deadline, the plan is broken and is removed without running.
    /// </summary>
    private class ConditionPlan : AbstractPlan
    {
        private readonly float mTimeout;
        private readonly Func<bool> mCondition;
        private readonly bool mUseAppTimer;

        public ConditionPlan(Action action, Func<bool> condition, float timeout, bool useAppTimer)
            : base(action)
        {
            mTimeout = timeout;
            mCondition = condition;
            mUseAppTimer = useAppTimer;
        }
        public override bool IsReady
        {
            get { return base.IsReady && mCondition(); }
        }
        public override bool IsBroken
        {
            get
            {
                return base.IsBroken
                       || mUseAppTimer && AppTimer.I.gameTime > mTimeout
                        || !mUseAppTimer && Time.realtimeSinceStartup > mTimeout;
            }
        }
    }

    readonly List<AbstractPlan> mTaskList = new List<AbstractPlan>(2);
    /// <summary>
    /// Holds the actions queued by RemoveAction. Update clears it at the start of each pass, after
    /// their plans are removed.
    /// </summary>
    readonly List<Action> mActToDelete = new List<Action>();

    private void Update()
    {
        // remove marked option
        foreach (Action act in mActToDelete)
        {
            Action a = act;
            // Matches on method and target rather than on delegate identity, so every plan built
            // from the same method on the same object is removed.
            mTaskList.RemoveAll(
               delegate(AbstractPlan p) { return p.TargetAction.Method == a.Method && p.TargetAction.Target == a.Target; });
        }
        mActToDelete.Clear();

        if (mTaskList.Count > 0)
        {
            for (int i = 0; i < mTaskList.Count; i++)
            {
                // Broken is checked before ready, so a condition plan whose deadline has passed is
                // dropped even if its condition now returns true.
                if (mTaskList[i].IsBroken)
                {
                    mTaskList.RemoveAt(i);
                    i--;
                    continue;
                }
                if (!mTaskList[i].IsReady)
                    continue;
                mTaskList[i].Invoke();
                // Stepping back revisits this index. The plan now reports broken and is removed on
                // that revisit, within the same Update.
                i--;
            }
        }
    }

    /// <summary>
    /// Change timer to appTimer
    /// </summary>
    public void ScheduleAction(Action act, float timeout, bool useAppTimer)
    {
        // Converts the relative timeout into an absolute deadline on the chosen clock.
        // Time.realtimeSinceStartup is not scaled by Time.timeScale.
        if(useAppTimer)
            timeout = AppTimer.I.gameTime + timeout;       
        else
            timeout = Time.realtimeSinceStartup + timeout;       
        mTaskList.Add(new TimePlan(act, timeout, useAppTimer));
    }

    /// <summary>
    /// Change timer to appTimer
    /// </summary>
    public void ScheduleAction(Action act, Func<bool> condition, float timeout, bool useAppTimer)
    {
        if(useAppTimer)
            timeout = AppTimer.I.gameTime + timeout;       
        else
            timeout = Time.realtimeSinceStartup + timeout;
        mTaskList.Add(new ConditionPlan(act, condition, timeout, useAppTimer));
    }

    /// <summary>
    /// Removal is deferred, so the list does not change during the current pass. The plans stay
    /// until the start of the next Update.
    /// </summary>
    public void RemoveAction(Action act)
    {
        mActToDelete.Add(act);
    }

    /// <summary>
    /// Removes matching plans at once, using the same method-and-target match as Update.
    /// </summary>
    public void RemoveActionNow(Action act)
    {
        mTaskList.RemoveAll(
           delegate(AbstractPlan p) { return p.TargetAction.Method == act.Method && p.TargetAction.Target == act.Target; });
    }

    /// <summary>
    /// Unlike the removal methods, this compares whole delegates with ==.
    /// </summary>
    public bool HaveAction(Action action)
    {
        return mTaskList.Any(task => task.TargetAction == action);
    }

    /// <summary>
    /// Drops every plan. Actions already queued in mActToDelete stay queued.
    /// </summary>
    public void ClearTaskList()
    {
        mTaskList.Clear();
    }
}
}
