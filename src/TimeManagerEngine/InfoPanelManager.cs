/*
 * Chooses and fills the hint panel shown above a clicked map object. ShowInfoPanel switches on the
 * object type and, for the types and states that get a hint, routes to InfoBuild, InfoUpgrade,
 * InfoGiveResources or InfoNotGiveResources, which only pick the title and the need and give
 * labels. All of them end in InfoPanel, which hides any open panel, moves the container above the
 * object, refills the shared resNeed and resGive amounts from the game logic and object data, and
 * shows the panel whose index matches the number of needed resources. HideInfoPanel closes
 * whichever panel is open.
 */
using UnityEngine;

namespace TimeManagerEngine {
	public class InfoPanelManager : wqLocalSingletonBehaviour<InfoPanelManager> {

        public Transform panelsContainer;
		/// <summary>
		/// Indexed by needed-resource count minus one: panels[0] for zero or one needed resource,
		/// panels[1] for two, and so on.
		/// </summary>
		public InfoPanel[] panels;
		/// <summary>
		/// Remembered so HideInfoPanel and the next InfoPanel call can close the open panel.
		/// </summary>
		private InfoPanel currShowedPanel = null;

		private ActionType objAction; // action for object before we click
		private int i, counter;

		private Vector3 pos = Vector3.zero;
		/// <summary>
		/// Places the panel container 100 units above the object's position.
		/// </summary>
		private Vector3 panelOffset = new Vector3(0f, 100f, 0f);
		/// <summary>
		/// Reused for every hint and handed to the shown panel, which keeps the references;
		/// InfoPanel hides the previous panel before clearing them.
		/// </summary>
		private ResourcesAmount resNeed = new ResourcesAmount();
		private ResourcesAmount resGive = new ResourcesAmount();
	
		// show needed panel
		public void ShowInfoPanel(BaseMapObject obj) {

			// Types not listed open no panel, and any panel already open stays open.
			switch (obj.ObjectType) {
				// building new one
				case ObjectType.Obj_BuildingPlace:
					this.InfoBuild(obj);
					break;
				// upgrade stuff level 1 and 2
				case ObjectType.Obj_House01: case ObjectType.Obj_House02: 
				case ObjectType.Obj_WizardHouse01: case ObjectType.Obj_WizardHouse02: 
				case ObjectType.Obj_FiremanHouse01: case ObjectType.Obj_FiremanHouse02: 
				case ObjectType.Obj_Mill01: case ObjectType.Obj_Mill02: 
				case ObjectType.Obj_Sawmill01: case ObjectType.Obj_Sawmill02: 
				case ObjectType.Obj_Quarry01: case ObjectType.Obj_Quarry02: 
				case ObjectType.Obj_Mine01: case ObjectType.Obj_Mine02: 
				case ObjectType.Obj_HumoristHouse01: case ObjectType.Obj_HumoristHouse02:
					this.InfoUpgrade(obj);
					break;
				// create new one because we got max level
				case ObjectType.Obj_House03: 
				case ObjectType.Obj_WizardHouse03: 
				case ObjectType.Obj_FiremanHouse03: 
				case ObjectType.Obj_Mill03: 
				case ObjectType.Obj_Sawmill03: 
				case ObjectType.Obj_Quarry03: 
				case ObjectType.Obj_Mine03: 
				case ObjectType.Obj_HumoristHouse03:
					this.InfoUpgrade(obj);
					break;
				// just give resources
				case ObjectType.Obj_Farm01: case ObjectType.Obj_Farm02:
				case ObjectType.Obj_Farm03: case ObjectType.Obj_Farm04:
                    // A destroyed farm shows the build hint; otherwise it shows what it produces.
                    var farm = obj as Farm;
                    if (farm.isDestroyed) {
                        // want to build a new one
                        this.InfoBuild(obj);
                    } else {
                        this.InfoGiveResources(obj);
                    }
				    break;
				case ObjectType.Obst_Stone01: case ObjectType.Obst_Stone02: case ObjectType.Obst_Stone03:
				case ObjectType.Obst_Wood01: case ObjectType.Obst_Wood02: case ObjectType.Obst_Wood03:
					this.InfoGiveResources(obj);
					break;
				// just show description dont give any
				case ObjectType.Obst_Swamp01: case ObjectType.Obst_Swamp02: case ObjectType.Obst_Swamp03:
				case ObjectType.Obst_Pit01: case ObjectType.Obst_Pit02: case ObjectType.Obst_Pit03:
				case ObjectType.Obst_Bridge01: case ObjectType.Obst_Bridge02: case ObjectType.Obst_Bridge03:
				case ObjectType.Obst_Bridge04: case ObjectType.Obst_Slepyhead: 
					this.InfoNotGiveResources(obj);
					break;

				case ObjectType.Obst_Waterlily:                    
                    this.InfoNotGiveResources(obj);               
				break;

                case ObjectType.Obst_Troll:
					this.InfoNotGiveResources(obj);
				break;

                case ObjectType.Obst_Fern01:
                    this.InfoNotGiveResources(obj);
                break;
				
                // just show resources and value it gives
				case ObjectType.Res_Food: case ObjectType.Res_Wood: case ObjectType.Res_Stone: case ObjectType.Res_Gem:
					this.InfoGiveResources(obj);
					break;

				// Restorable objects get a hint only in their unrestored state (not restored,
				// portal not activated, water column destroyed, garden tree not yet a tree);
				// otherwise nothing opens.
				case ObjectType.Obj_DeadTree:
					if (!(obj as DeadTree).isRestored) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Castle:
					if (!(obj as Castle).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_GardenTree:
					if ((obj as GardenTree).state != GardenTree.State.tree) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Stoneheadge:
					if (!(obj as Stoneheadge).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_WaterColumn:
					if ((obj as WaterColumn).isDestroyed) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_MagicTree:
					if (!(obj as MagicTree).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Behives:
					if (!(obj as Beehives).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_FishNet:
					if (!(obj as FishNet).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Tower:
					if (!(obj as Tower).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Portal:
					if (!(obj as Portal).isActivated) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Cableway:
					if (!(obj as Cableway).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

				case ObjectType.Obj_Wharf:
					if (!(obj as Wharf).isRestore) {
						this.InfoNotGiveResources(obj);
					}
					break;

                case ObjectType.Obj_Altar:
                    if (!(obj as Altar).isRestored) {
                        this.InfoNotGiveResources(obj);
                    }
                    break;

                case ObjectType.Obj_Statue:
                    if (!(obj as Statue).isRestore)
                    {
                        this.InfoNotGiveResources(obj);
                    }
                    break;
                  
			}
		}

		// hide panel
		public void HideInfoPanel() {
			if (this.currShowedPanel != null) {
				this.currShowedPanel.Hide();
				this.currShowedPanel = null;
			}
		}

		// set title name for building something new
		private void InfoBuild(BaseMapObject obj) {

			// Titles follow what the building place will build; a target type not listed opens no
			// panel.
			if (obj.ObjectType == ObjectType.Obj_BuildingPlace) {
				switch ((obj as BuildingArea).objToBuild) {
					case ObjectType.Obj_House01:
						this.InfoPanel(obj, "game_hnt_build_area01", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_WizardHouse01:
						this.InfoPanel(obj, "game_hnt_build_area02", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_FiremanHouse01:
						this.InfoPanel(obj, "game_hnt_build_area03", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_Mill01:
						this.InfoPanel(obj, "game_hnt_build_area04", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_Sawmill01:
						this.InfoPanel(obj, "game_hnt_build_area05", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_Quarry01:
						this.InfoPanel(obj, "game_hnt_build_area06", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_Mine01:
						this.InfoPanel(obj, "game_hnt_build_area07", "game_hnt_build", "game_hnt_give");
						break;
					case ObjectType.Obj_HumoristHouse01:
						this.InfoPanel(obj, "game_hnt_build_area09", "game_hnt_build", "game_hnt_give");
						break;
    				}
			}
			else if (obj.ObjectType == ObjectType.Obj_Farm01 || obj.ObjectType == ObjectType.Obj_Farm02 || obj.ObjectType == ObjectType.Obj_Farm03 || obj.ObjectType == ObjectType.Obj_Farm04) {
				this.InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "game_hnt_give");
			}
		}

		// set needed title for upgrading 
		private void InfoUpgrade(BaseMapObject obj) {
			this.InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_upgrade", "game_hnt_give");
		}

		// set needed title for works
		private void InfoGiveResources(BaseMapObject obj) {
			this.InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_need", "game_hnt_give");
		}

		// set title for something we cant work with
		private void InfoNotGiveResources(BaseMapObject obj) {
            // Two fixed titles replace the type's info title: a waterlily whose additionalInfo_1
            // is 1, and any fern.
            if (obj.IsWaterlily && obj.additionalInfo_1 == 1) {
                this.InfoPanel(obj, "game_hnt_obstacle06", "game_hnt_need", string.Empty);
			}
            else if (obj.IsFern) {
                this.InfoPanel(obj, "game_hnt_obstacle10", "game_hnt_need", string.Empty);
            }
			else {
				this.InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_need", string.Empty);
			}
		}

		// initialize panel
		private void InfoPanel(BaseMapObject obj, string titleLabel, string needlabel, string giveLabel) {
            // Hiding first also unsubscribes the old panel before the shared amounts below are
            // cleared and refilled.
            this.HideInfoPanel();
            this.SetPosition(obj);
			
			// clear amounts
			this.resNeed.Clear();
			this.resGive.Clear();

			// set needed action and try to determine build/upgrade amount
			this.objAction = GameLogicManager.I.GetAvailableAction(obj, true);
			this.resNeed.AddResources(GameLogicManager.I.GetResourcesAmountForAction(this.objAction, obj));

			// various actions
			if (obj.ObjectType == ObjectType.Obj_BuildingPlace) {
				// These four house kinds show their build reward; every other building place
				// target shows its work reward.
				if ((obj as BuildingArea).objToBuild == ObjectType.Obj_House01 || (obj as BuildingArea).objToBuild == ObjectType.Obj_FiremanHouse01 || (obj as BuildingArea).objToBuild == ObjectType.Obj_WizardHouse01 || (obj as BuildingArea).objToBuild == ObjectType.Obj_HumoristHouse01) {
                    this.resGive.AddResources(ObjectsDataManager.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Build));
				}
				else {
                    this.resGive.AddResources(ObjectsDataManager.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Work));
				}
			}			
			else if (obj.ObjectType == ObjectType.Obj_House01 || obj.ObjectType == ObjectType.Obj_House02 || obj.ObjectType == ObjectType.Obj_FiremanHouse01 || obj.ObjectType == ObjectType.Obj_FiremanHouse02 || 
				obj.ObjectType == ObjectType.Obj_WizardHouse01 || obj.ObjectType == ObjectType.Obj_WizardHouse02) {

                // Takes the enum value after the object's type as its upgrade. If that building
                // exists in the level, the upgrade cost stays and its build reward is shown;
                // otherwise the need is cleared and the current type's reward is shown, e.g.
                // Obj_House02 with no such building shows only the House02 build reward.
                if (LevelDataManager.I.IsBuildingPresent(obj.ObjectType + 1)) {
					this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType + 1, ActionType.Act_Obj_Build));
				}
				else {
					this.resNeed.Clear();
					this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
				}

			}
			else if (obj.ObjectType == ObjectType.Obj_House03 || obj.ObjectType == ObjectType.Obj_FiremanHouse03 || obj.ObjectType == ObjectType.Obj_WizardHouse03) {
				// Level 03 houses show no need, only their own build reward.
				this.resNeed.Clear();
				this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
			}
            else if (obj.ObjectType == ObjectType.Obj_Mill01 || obj.ObjectType == ObjectType.Obj_Mill02 || obj.ObjectType == ObjectType.Obj_Sawmill01 || 
                obj.ObjectType == ObjectType.Obj_Sawmill02 || obj.ObjectType == ObjectType.Obj_Quarry01 || obj.ObjectType == ObjectType.Obj_Quarry02 || 
                obj.ObjectType == ObjectType.Obj_Mine01 || obj.ObjectType == ObjectType.Obj_Mine02) {

                // Same rule as for houses, but with the work reward of the production building.
                if (LevelDataManager.I.IsBuildingPresent(obj.ObjectType + 1)) {
                    this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType + 1, ActionType.Act_Obj_Work));
				}
				else {
					this.resNeed.Clear();
                    this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
				}

			}
			else if (obj.ObjectType == ObjectType.Obj_Mill03 || obj.ObjectType == ObjectType.Obj_Sawmill03 || obj.ObjectType == ObjectType.Obj_Quarry03 || obj.ObjectType == ObjectType.Obj_Mine03) {
				this.resNeed.Clear();
                this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
			}
			else if (obj.ObjectType == ObjectType.Obj_Farm01 || obj.ObjectType == ObjectType.Obj_Farm02 || obj.ObjectType == ObjectType.Obj_Farm03 || obj.ObjectType == ObjectType.Obj_Farm04) {
                this.resGive.AddResources(ObjectsDataManager.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
			}
			else if (obj as Obstacle != null && (obj as Obstacle).creator != ObjectType.Obj_Undefined) { // obstacle might be created by something
				if ((obj as Obstacle).creator == ObjectType.Obj_Altar) {
                    this.resGive.AddResources(ObjectsDataManager.I.GetAltarReward(obj.ObjectType));
				}
				else {
					this.objAction = ActionType.Act_Res_Product;
                    this.resGive.AddResources(ObjectsDataManager.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
				}
			}
			else {
				// All other objects get the reward the game logic gives for the available action.
				this.resGive.AddResources(GameLogicManager.I.GetReward(this.objAction, obj));
			}

			this.counter = 0;

			// calculate how many resources will be changed so we can show correct panel
			for (this.i = 0; this.i < (int)ResourceType.kCapacity; this.i++) {
				if (this.resNeed[this.i] > 0) {
					this.counter++;
				}
			}
			this.counter = Mathf.Max(this.counter, 1);
			this.currShowedPanel = this.panels[this.counter - 1];
            this.panels[this.counter - 1].Show(titleLabel, needlabel, giveLabel, this.resNeed, this.resGive);
		}

		// set position near object
		private void SetPosition(BaseMapObject obj) {
            // x and y follow the object plus the offset, while z keeps the container's current
            // value.
            this.pos = obj.transform.position;
            this.pos += this.panelOffset;
            this.pos.z = this.panelsContainer.transform.position.z;
            this.panelsContainer.transform.position = this.pos;
		}
	}
}
