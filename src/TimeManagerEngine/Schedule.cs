/*
 * Static shortcuts to the scene's ScheduleHelper. Action runs an action once after a delay in
 * seconds, of real time by default or of game time (AppTimer) when useAppTimer is true.
 * RemoveAction drops the pending runs of an action.
 */
using System;

namespace TimeManagerEngine
{
	public static class Schedule
	{
		public static void Action(Action action, float delay, bool useAppTimer = false)
		{
			ScheduleHelper.I.ScheduleAction(action, delay, useAppTimer);
		}

		public static void RemoveAction(Action action)
		{
			ScheduleHelper.I.RemoveAction(action);
		}
	}
}
