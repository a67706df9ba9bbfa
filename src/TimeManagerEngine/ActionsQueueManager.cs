/*
 * Queues player-ordered actions on map objects, charges their cost up front, and each frame sends
 * workers from houses until every waiting action is fully staffed. An action stays in actionsQueue
 * until enough workers are sent and enters actionsInProgress with its first worker, so a partly
 * staffed action is in both lists. WorkerArrived and WorkerFinishedWork remove the checkmark and
 * retire the action.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
	public class ActionsQueueManager : wqLocalSingletonBehaviour<ActionsQueueManager>
	{
		public GameObject prefab_checkmark;
		public GameObject prefab_circle;

		/// <summary>
		/// Limits only the waiting list; actions that are fully staffed do not count toward it.
		/// </summary>
		public const int MaxActionsInQueue = 10;

		public List<Action> actionsQueue = new List<Action>(); // список действий, в котором действия ожидают своей очереди
		public List<Action> actionsInProgress = new List<Action>(); // список действий, в котором действия уже в процессе выполнения

		/// <summary>
		/// Ignored when the target already has a waiting or running action, or when 10 actions are
		/// waiting. The checkmark is parented to the target with a per-type offset. The
		/// ResetWorkers form of the cost is charged here, and RemoveAction refunds that same form,
		/// so the two must stay matched.
		/// </summary>
		public void AddAction(ActionType actType, BaseObject target)
		{
			if (actionsQueue.Any(a => a.target == target) || actionsInProgress.Any(a => a.target == target) || actionsQueue.Count >= ActionsQueueManager.MaxActionsInQueue)
				return;

			Action act = new Action();
			act.cost = GameLogicManager.I.GetResourcesAmountForAction(actType, target);
			act.reward = GameLogicManager.I.GetReward(actType, target);

			if (target.IsHall)
				act.reward = new ResourcesAmount();

			act.target = target;
			act.action = actType;
			act.gui_checkmark = GameObject.Instantiate(prefab_checkmark);
			act.gui_checkmark.transform.parent = target.transform;

			if (target.IsGremlin)
				act.gui_checkmark.transform.localPosition = new Vector3(0, -24, 42);
			else
			if (target.IsSleepyhead)
				act.gui_checkmark.transform.localPosition = new Vector3(0, 70, -150);
			else
			if (target.IsCastle)
				act.gui_checkmark.transform.localPosition = new Vector3(0, 128, -300);
			else
			if (target.IsQuarry)
				act.gui_checkmark.transform.localPosition = new Vector3(80, -35, -10);
			else
				act.gui_checkmark.transform.localPosition = new Vector3(0, 0, -10);

			Player.I.DecreaseResources(new ResourcesAmount(act.cost).ResetWorkers(), target.IsHall ? null : target as BaseMapObject);

			if (target is BaseMapObject)
				(target as BaseMapObject).currentAction_passive = actType;

			actionsQueue.Add(act);
		}

		/// <summary>
		/// Cancels only an action that no worker has left for yet. Once an action is in
		/// actionsInProgress it is kept, even while it still waits for more workers.
		/// </summary>
		public void RemoveAction(ActionType actType, BaseObject target)
		{
			var action = actionsQueue.FirstOrDefault((a) => a.action == actType && a.target == target);
			var runningAction = actionsInProgress.FirstOrDefault((a) => a.action == actType && a.target == target);

			if (action != null && runningAction == null)
			{
				actionsQueue.Remove(action);
				Player.Instance.AddResources(new ResourcesAmount(action.cost).ResetWorkers());
				if (action.gui_checkmark != null)
					GameObject.Destroy(action.gui_checkmark);

				action.target.currentAction_passive = ActionType.Act_None;

				if (action.target is BaseMapObject)
					(action.target as BaseMapObject).neededWorkers = 0;
			}
		}

		private void Update()
		{
			if (actionsQueue.Count == 0)
				return;

			// Built once per frame from the player's resources. The loop stops once it reports no
			// workers, and actions it cannot cover are skipped for this frame.
			ResourcesAmount fakeResourses = new ResourcesAmount(Player.I.ResourcesHave);

			for (int i = 0; i < actionsQueue.Count && fakeResourses.haveWorkers; i++) // по очереди проходим по действиям и и вычисляем, каким лучше всего отправить людей
			{
				Action curAction = actionsQueue[i];

				if (!fakeResourses.IsEnoughWorkers(curAction.cost))
					continue;

				if (curAction.target is BaseMapObject)
					(curAction.target as BaseMapObject).neededWorkers = curAction.cost.worker + curAction.cost.fireman + curAction.cost.wizard + curAction.cost.humorist;

				Dictionary<House, PathInfo> housesWithPathes = new Dictionary<House, PathInfo>();

				var pathes = ObjectsManager.I.GetPathesToPerformAction(curAction.target, curAction.cost.WorkersTypes); //получаем расстояния от действий до домиков

				// The path map is inverted into house→path, so a house that appears twice would
				// make Add throw.
				pathes.Do(a => housesWithPathes.Add(a.Value, a.Key));

				List<House> sortedHouses = housesWithPathes.Keys.SortBy((a, b) => housesWithPathes[a].length < housesWithPathes[b].length).ToList(); // sort by length

				foreach (var h in sortedHouses)
				{
					// Each house sends workers of its own type until it runs dry or that type's
					// count reaches the cost. The counts persist in the action, so a later frame
					// resumes where staffing stopped. E.g. for a cost of 2 workers, a first house
					// with 1 free sends 1 and the next sorted house sends 1.
					while (h.haveFreeWorkers && curAction.usedWorkesCountByType[h.workerType] < curAction.cost[h.workerType])
					{
						if (h.workerType == ResourceType.Res_Humorist)
							AudioManager.I.PlaySound(AudioClipId.sound_humorist_start_walk);

						curAction.usedWorkers.Add(h.SendWorker(curAction.target, curAction.action));
						curAction.usedWorkesCountByType[h.workerType]++;


						// The first worker sent moves the action into progress and adds the circle
						// under the checkmark. The circle is pushed to z 1 for castles, gremlins
						// and sleepyheads.
						if (actionsInProgress.FirstOrDefault((a) => a == curAction) == null)
						{
							actionsInProgress.Add(curAction);

							curAction.gui_circle = GameObject.Instantiate(prefab_circle);
							curAction.gui_circle.transform.parent = curAction.gui_checkmark.transform;
							curAction.gui_circle.transform.localPosition = new Vector3(0, 0, 0.5f);

							if (curAction.target is Castle || curAction.target is Gremlin || curAction.target.ObjectType == ObjectType.Obst_Slepyhead)
								curAction.gui_circle.transform.localPosition = new Vector3(0, 0, 1f);
						}
					}

					if (curAction.usedWorkesCountByType.IsEnoughWorkers(curAction.cost)) // всё, отправлено достаточно людей, удаляем и переходим к следующему действию
					{
						actionsQueue.Remove(curAction);
						// i-- offsets the removal so the next action is not skipped, and break
						// leaves the house loop.
						i--;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The action retires only when its last worker finishes. That clears the target's passive
		/// action and destroys the checkmark, which takes the child circle with it.
		/// </summary>
		public void WorkerFinishedWork(Unit worker, ActionType actType, BaseObject target)
		{
			var action = actionsInProgress.FirstOrDefault((a) => a.action == actType && a.target == target);

			if (action == null)
				return;

			action.usedWorkers.Remove(worker);

			if (action.usedWorkers.Count == 0)
			{
				if (target is BaseMapObject)
					(target as BaseMapObject).currentAction_passive = ActionType.Act_None;

				actionsInProgress.Remove(action);
				if (action.gui_checkmark != null)
					GameObject.Destroy(action.gui_checkmark);
			}
		}

		/// <summary>
		/// Map objects lose the checkmark only when all their workers have arrived; other targets
		/// lose it on the first arrival.
		/// </summary>
		public void WorkerArrived(Unit worker, ActionType actType, BaseObject target)
		{
			var action = actionsInProgress.FirstOrDefault((a) => a.action == actType && a.target == target);

			if (action == null)
				return;

			if (action.gui_checkmark != null)
			{
				if (target is BaseMapObject)
				{
					if ((target as BaseMapObject).IsAllWorkersArrived)
						GameObject.Destroy(action.gui_checkmark);
				}
				else
					GameObject.Destroy(action.gui_checkmark);
			}

		}

		[System.Serializable]
		public class Action
		{
			public ResourcesAmount cost;
			public ResourcesAmount reward;
			public BaseObject target;
			public ActionType action;
			public GameObject gui_checkmark;
			public GameObject gui_circle;

			public List<Unit> usedWorkers = new List<Unit>();
			public ResourcesAmount usedWorkesCountByType = new ResourcesAmount();
		}
	}
}
