/*
 * Turns a tap on a map object into a queued action, and answers cost, reward and reachability
 * questions for other components. Assigning SelectedObject raises event_selectedObjectChanged,
 * which this component handles itself in OnSelectedObjectChanged. That handler picks an action
 * with GetAvailableAction, prices it with GetResourcesAmountForAction, checks resources and paths,
 * then adds or cancels the entry in ActionsQueueManager. The selectedObject field is shared state:
 * PathExists, GetResourcesAmountForAction and CheckIfActionCanBeDone fall back to it when no
 * object is passed. The other public methods relay creation, destruction and level-start
 * notifications to subscribers.
 */
using UnityEngine;
using System;
using System.Linq;
using TimeManagerEngine;

namespace TimeManagerEngine {
	public class GameLogicManager : wqLocalSingletonBehaviour<GameLogicManager> {
		
		public event Action<BaseObject> event_selectedObjectChanged;
		public event Action<BaseObject> event_afterObjectCreated;
		public event Action<BaseObject> event_beforeObjectDestroyed;
		public event Action<int> event_levelStarted;

		private BaseObject selectedObject;
		public BaseObject SelectedObject {
			get { return selectedObject; }
			// Every assignment raises the event, including null and a repeat of the same object,
			// so selecting an object twice runs the handler twice; that is what lets a second tap
			// cancel a queued action.
			private set {
				selectedObject = value;
				if(event_selectedObjectChanged != null) {
					event_selectedObjectChanged(value);
				}
			}
		}
		


		void OnEnable() {
			event_selectedObjectChanged += OnSelectedObjectChanged;
		}
		
		void OnDisable() {
			event_selectedObjectChanged -= OnSelectedObjectChanged;
		}

		/// <summary>
		/// These subscriptions are made in Start rather than OnEnable, so Player.I and
		/// TaskManager.I must already resolve by the time Start runs.
		/// </summary>
		void Start() {
			Player.I.event_resourcesAmountChanged += OnPlayerResourcesAmountChanged;
			TaskManager.I.event_tasksCompleted += HandleTasksCompleted;
		}

		public void OnLevelStart() {
			// Clears the field directly rather than through the setter, so no selection event
			// fires and nothing is queued or cancelled; HandleTasksCompleted resets it the same
			// way.
			selectedObject = null;

			if(event_levelStarted != null) {
				event_levelStarted(Player.I.CurrentLevel);
			}
			
			AudioManager.I.PlayGameMusic();
		}

		void HandleTasksCompleted() {
			selectedObject = null;
		}

		public override void OnDestroy() {
			Player.I.event_resourcesAmountChanged -= OnPlayerResourcesAmountChanged;
			// Detaching again after OnDisable is harmless: removing a delegate that is not
			// attached leaves the event unchanged.
			event_selectedObjectChanged -= OnSelectedObjectChanged;
			base.OnDestroy();
		}

		void OnPlayerResourcesAmountChanged(ResourcesAmount obj) {
		}
		


		/// <summary>
		/// Works in a fixed order: pick the default action, cancel it if the same action is already
		/// queued, otherwise re-check availability, then require enough resources, then a path,
		/// then a water column for sprouting garden trees, and only then play a walk sound and
		/// enqueue. A null object, or one whose uiItem is disabled, only clears path highlighting.
		/// </summary>
		void OnSelectedObjectChanged(BaseObject obj) {
			if(obj != null && obj.uiItem.enabled) {
				ActionType defaultAction = GetAvailableAction(obj, true);
				
				if(obj.IsProductionBuilding) {
					if(defaultAction != ActionType.Act_Obj_Upgrade) {
						defaultAction = ActionType.Act_Obj_SpeedUpProduction;
					}
				}
				
				// Matches on both action and target, so a second tap on the same object removes
				// its queued action instead of adding a duplicate.
				bool hasSimilarAction = ActionsQueueManager.I.actionsQueue.Any(a => a.action == defaultAction && a.target == obj);
				
				if(hasSimilarAction) {
					ActionsQueueManager.I.RemoveAction(defaultAction, obj);
					return;
				}
				
				
				// Asking again with ignoreCurrentAction false gives Act_None when the object
				// already has a passive action, so nothing more is queued on a busy object;
				// speed-up skips this check and is offered even then.
				if(defaultAction != ActionType.Act_Obj_SpeedUpProduction) {
					defaultAction = GetAvailableAction(obj, false);
				}
				
				if(defaultAction != ActionType.Act_None) {
					ResourcesAmount costOfAction = GetResourcesAmountForAction(defaultAction, obj);

					// Cost is checked before the path, so an object that is both unaffordable and
					// unreachable shows the resources panel, not the no-way panel.
					if(!Player.I.ResourcesHave.IsEnoughResources(costOfAction, false)) {
						AudioManager.I.PlaySound(AudioClipId.sound_no_enough_resources);
						ActionPanelsManager.I.ShowPanel_NotEnoughResources(obj, costOfAction);
					} else if(!PathExists(defaultAction, obj)) {
						ActionPanelsManager.I.ShowPanel_NoWay(obj);
						PathesUtility.I.HighlightPathesForObject(obj);
					} else if(obj.IsGardenTree) {
						(obj as GardenTree).treeNum = 1;
						if((obj as GardenTree).state == GardenTree.State.sprout){
								// A sprouting tree needs at least one water column that is not
								// destroyed and can be reached by a party of one fireman; without
								// one the no-well panel opens and nothing is queued.
								var waterCollumns = ObjectsManager.I.waterColumnsList.Where(a => !a.isDestroyed).ToList();
								if(waterCollumns.Count == 0 || waterCollumns.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount{fireman = 1})) == null) {
									ActionPanelsManager.I.ShowPanel_NoWell(obj);
									return;
								}
						}
						
						CallAudioClipAccordingToObject(obj);
						ActionsQueueManager.I.AddAction(defaultAction, obj);
					} else {
						CallAudioClipAccordingToObject(obj);
						ActionsQueueManager.I.AddAction(defaultAction, obj);
					}
				}
			} else {
				PathesUtility.I.HighlightPathesForObject(null);
			}
		}
		
		
		/// <summary>
		/// The sound follows the first non-zero party member of the cost, checked worker, then
		/// fireman, then wizard: worker 1 and fireman 2 plays only the worker sound. For a
		/// production building queued with speed-up, the re-derived action is Act_None, whose cost
		/// is empty, so no sound plays.
		/// </summary>
		void CallAudioClipAccordingToObject(BaseObject obj) {
			var amountOfAction = GetResourcesAmountForAction(GetAvailableAction(obj, true), obj);

			if(amountOfAction.worker != 0) {
				AudioManager.I.PlaySound(AudioClipId.sound_worker_start_walk);
			} else if(amountOfAction.fireman != 0) {
				AudioManager.I.PlaySound(AudioClipId.sound_fireman_start_walk);
			} else if(amountOfAction.wizard != 0) {
				AudioManager.I.PlaySound(AudioClipId.sound_druid_start_walk);
			}
		}
		
		public void SelectObject(BaseObject obj) {
			SelectedObject = obj;
		}
		
		public void ResetSelectedObject() {
			SelectedObject = null;
		}

		public void BeforeObjectDestroyed(BaseMapObject obj) {
			if(event_beforeObjectDestroyed != null) {
				event_beforeObjectDestroyed(obj);
			}
		}

		public void AfterObjectCreated(BaseMapObject obj) {
			if(event_afterObjectCreated != null) {
				event_afterObjectCreated(obj);
			}
		}
		
		/// <summary>
		/// Unlike OnLevelStart, this only raises event_levelStarted with the given number; it
		/// neither clears the selection nor starts music.
		/// </summary>
		public void LevelStarted(int levelNumber) {
			if(event_levelStarted != null) {
				event_levelStarted(levelNumber);
			}
		}
		
		//api methods for helpers
		public bool PathExists(ActionType action, BaseObject objToWork = null) {
			if(objToWork == null) {
				objToWork = selectedObject;
			}
			if(objToWork == null) {
				return false;
			}
			ResourcesAmount workersAmountForAction = GetWorkersAmountForAction(objToWork, action);
			return ObjectsManager.I.PathExists(objToWork, workersAmountForAction);
		}
		
		public ResourcesAmount GetWorkersAmountForAction(BaseObject objToWork, ActionType action) {
			ResourcesAmount workerAmount = GetResourcesAmountForAction(action, objToWork);
			workerAmount.ResetAllButWorkers();
			return workerAmount;
		}
		
		/// <summary>
		/// Rules are checked top to bottom and the first match wins, so a hall's Res_Take is priced
		/// from res_from with worker forced to 1 before the generic Res_Take branch could price it
		/// as an obstacle. Returns null only when neither obj nor selectedObject is set; an action
		/// with no rule gets an empty ResourcesAmount.
		/// </summary>
		public ResourcesAmount GetResourcesAmountForAction(ActionType action, BaseObject obj = null) {
			//returns amount of wanted resources, which should be subtracted from user resources
			if(obj == null) {
				obj = selectedObject;
			}
			if(obj == null) {
				return null;
			}
			
			if(obj.IsHall && action == ActionType.Act_Res_Take) {
				return new ResourcesAmount((obj as Hall).res_from) {worker = 1};
			}

			if(obj.IsProductionBuilding && action == ActionType.Act_Obj_SpeedUpProduction) {
				return ObjectsDataManager.I.GetSpeedUpProductionCost();
			}
			
			if(action == ActionType.Act_Obst_Remove ||
			   action == ActionType.Act_Res_Take) {
				// A waterlily whose additionalInfo_1 equals 1 is priced with the kraken removal
				// cost instead of its type's obstacle cost.
				if(obj.IsWaterlily && obj.additionalInfo_1 == 1) {
					return ObjectsDataManager.I.GetRemoveKrakenCost();
				}
				
				return ObjectsDataManager.I.GetObstRemoveCost(obj.ObjectType);
			} 
			
			if(action == ActionType.Act_Obj_Build) {
				if(obj.IsDeadTree) {
					return ObjectsDataManager.I.GetTreeRestoreCost();
				} else if(obj.IsGardenTree) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsStoneheadge) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsMagicTree) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsWaterColumn) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsBeeHives) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsFishNet) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsTower) {
					return ObjectsDataManager.I.GetSignalTowerBurnCost();
				} else if(obj.IsWharf) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsPortal) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsAltar) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsStatue) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsCableway) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				} else if(obj.IsCastle) {
					return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
				}
				
				// Any object reaching here must be a BuildingArea, since the cost comes from the
				// type it will build rather than from its own type.
				var objTypeToBuild = (obj as BuildingArea).objToBuild;
				return ObjectsDataManager.I.GetBuildingCost(objTypeToBuild);
			}
			
			if(action == ActionType.Act_Obj_Upgrade) {
				if(obj.IsGardenTree) {
					return ObjectsDataManager.I.GetTreeGrowCost();
				}
				
				return ObjectsDataManager.I.GetUpgradeCost(obj.ObjectType, (obj as BaseBuilding).level);
			}
			
			if(obj.IsGremlin && action == ActionType.Act_Obj_Demolish) {
				return ObjectsDataManager.I.GetGremlinKillCost();
			}
			
			if(action == ActionType.Act_Obj_Work) {
				return new ResourcesAmount() {worker = 1};
			}
			
			return new ResourcesAmount();
		}
		
		/// <summary>
		/// Unlike the cost method, obj must not be null here. A gremlin gets an empty reward before
		/// the upgrade rule is reached, and an upgrade not caught earlier also gets an empty reward
		/// rather than a table lookup.
		/// </summary>
		public ResourcesAmount GetReward(ActionType action, BaseObject obj) {
			if(obj.IsHall && action == ActionType.Act_Res_Take) {
				return new ResourcesAmount((obj as Hall).res_to);
			}
			
			if(obj.IsObstacle && action == ActionType.Act_Obst_Remove) {
				return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
			}
			
			if(obj.IsProductionBuilding || obj.IsFarm) {
				if(action == ActionType.Act_Obj_Work) {
					return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
				}
			}
			
			if(action == ActionType.Act_Obj_Build) {
				if(obj.IsHouse) {
					return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
				} else if(obj.ObjectType == ObjectType.Obj_BuildingPlace) {
					var objTypeToBuild = (obj as BuildingArea).objToBuild;
					return ObjectsDataManager.I.GetReward(objTypeToBuild, action);
				}
			}
			
			if(obj.IsGremlin) {
				return new ResourcesAmount();
			}
			
			if(action == ActionType.Act_Obj_Upgrade) {
				var reward = new ResourcesAmount();
				return reward;
			}
			
			return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
		}
		
		
		/// <summary>
		/// The first matching kind decides the action; objects matching no branch, or already
		/// restored, activated or done, get Act_None. With ignoreCurrentAction false, an object
		/// that already has a passive action gets Act_None before its kind is checked.
		/// </summary>
		public ActionType GetAvailableAction(BaseObject obj, bool ignoreCurrentAction = true) {
			ActionType action = ActionType.Act_None;
			if(obj.currentAction_passive != ActionType.Act_None && !ignoreCurrentAction) {
				return action;
			}

			if(obj.IsObstacle) {
				action = ActionType.Act_Obst_Remove;
			} else if(obj.IsResource) {
				action = ActionType.Act_Res_Take;
			} else if(obj.IsBuildingPlace) {
				action = ActionType.Act_Obj_Build;
			} else if(obj.IsProductionBuilding ||
				obj.IsHouse ||
				obj.IsFiremanHouse ||
			          obj.IsWizardHouse ||
			          obj.IsHumoristHouse) {
				// Upgrade needs a level below maxLevel and the enum value one above the object's
				// type present in the level: a level 1 building with maxLevel 3 whose type + 1 is
				// present gets Act_Obj_Upgrade.
				if((obj as BaseBuilding).level < (obj as BaseBuilding).maxLevel &&
				   LevelDataManager.I.IsBuildingPresent(obj.ObjectType + 1)) {
					action = ActionType.Act_Obj_Upgrade;
				}

			} else if(obj.IsFarm) {
				if((obj as Farm).isDestroyed) {
					action = ActionType.Act_Obj_Upgrade;
				} else if((obj as Farm).productionCompleted) {
					action = ActionType.Act_Obj_Work;
				}

			} else if(obj.IsDeadTree) {
				if(!(obj as DeadTree).isRestored) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsGardenTree) {
				var gardenTree = (obj as GardenTree);
				if(gardenTree.state == GardenTree.State.plowedGround) {
					action = ActionType.Act_Obj_Build;
				} else if(gardenTree.state == GardenTree.State.sprout) {
					action = ActionType.Act_Obj_Upgrade;
				}
			} else if(obj.IsStoneheadge) {
				if(!(obj as Stoneheadge).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsMagicTree) {
				if(!(obj as MagicTree).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsBeeHives) {
				if(!(obj as Beehives).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsFishNet) {
				if(!(obj as FishNet).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsTower) {
				if(!(obj as Tower).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsWharf) {
				if(!(obj as Wharf).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsPortal) {
				if(!(obj as Portal).isActivated) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsAltar) {
				if(!(obj as Altar).isRestored) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsStatue) {
				if(!(obj as Statue).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsCableway) {
				if(!(obj as Cableway).isRestore) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsWaterColumn) {
				if((obj as WaterColumn).isDestroyed) {
					action = ActionType.Act_Obj_Build;
				}
			} else if(obj.IsHall) {
				action = ActionType.Act_Res_Take;
			} else if(obj.IsGremlin) {
				action = ActionType.Act_Obj_Demolish;
			} else if(obj.IsCastle && !(obj as Castle).isRestore) {
				action = ActionType.Act_Obj_Build;
			}
			
			return action;
		}
		
		
		/// <summary>
		/// Here garden trees need a reachable water column in any state, not only as sprouts, and
		/// the no-well panel opens as a side effect, also when this runs from highlighting checks.
		/// </summary>
		public bool CheckIfActionCanBeDone(ActionType action, BaseObject obj = null) {
			if(obj == null) {
				obj = selectedObject;
			}
			if(obj == null) {
				return false;
			}
			
			if(obj.IsGardenTree) {
				var waterCollumns = ObjectsManager.I.waterColumnsList.Where(a => !a.isDestroyed).ToList();
				if(waterCollumns.Count == 0 || waterCollumns.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount{fireman = 1})) == null) {
					ActionPanelsManager.I.ShowPanel_NoWell(obj);
					return false;
				}
			}
			
			var costOfAction = GetResourcesAmountForAction(action, obj);
			return Player.I.ResourcesHave.IsEnoughResources(costOfAction, false);
		}
		
	}
}
