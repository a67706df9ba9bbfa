// The Game_temp scene, where a level is played: the level's managers (config, schedule, logic,
// tasks, enemies, boosts, ground, path graph and highlight, objects with their prefabs, actions
// queue, effects, tutorials, trophies, level data) and the GUI: bottom panel (pause, tutorial
// button, tasks, boosts), resources, timer, action and info panels, the trophy panel and the
// windows StartPanel, StartMessage, PausePanel, SettingsPanel, CreditsPanel, ConfirmPanel and
// FinishPanel. The player clicks map objects at Game/Objects/<type>, e.g. Game/Objects/Res_Food.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void Game()
		{
			Camera().AddComponent<braneLio.PinchToZoomCamera2DTK>();
			GameObject root = Kit.Obj("Game");
			// Start runs in creation order: the config is loaded before the level, and the GUI's
			// panels listen to the tasks before the level loads them.
			Kit.Obj("ObjectsData", root.transform).AddComponent<ObjectsDataManager>();
			Kit.Obj("Schedule", root.transform).AddComponent<ScheduleHelper>();
			Kit.Obj("Logic", root.transform).AddComponent<GameLogicManager>();
			Kit.Obj("Tasks", root.transform).AddComponent<TaskManager>();
			Kit.Obj("Enemies", root.transform).AddComponent<EnemyManager>();
			Kit.Obj("Boosts", root.transform).AddComponent<BoostsManager>();
			Ground(root.transform);
			GameObject paths = Kit.Obj("Paths", root.transform);
			paths.AddComponent<PathGraph>();
			paths.AddComponent<PathesUtility>();
			Kit.Add<PathesHighlighter>(Kit.Obj("PathHighlight", root.transform), "prefab_PathPoint", GameKit.SpritePrefab("PathPoint", "path_point_green"));
			MapObjects(Kit.Obj("Objects", root.transform));
			Kit.Add<ActionsQueueManager>(Kit.Obj("Queue", root.transform), "prefab_checkmark", GameKit.SpritePrefab("Checkmark", "checkmark", "gui"),
				"prefab_circle", GameKit.SpritePrefab("Circle", "circle", "gui"));
			Effects(Kit.Obj("Effects", root.transform));
			Kit.Add<ObjectsHighlighter>(Kit.Obj("Highlighter", root.transform), "highlightingAtlas", Kit.Atlas("highlights"));
			Kit.Add<TutorialsManager>(Kit.Obj("Tutorials", root.transform), "implementationsPrefabsDescriptions", TutorialPrefabs());
			// The GUI and the tutorials lie in front of the UI blocker, and the blocker in front of the map.
			GameObject gui = Kit.Obj("GUI");
			gui.transform.position = new Vector3(0f, 0f, -10f);
			GameAchievementPanel trophy = GameGUI(gui);
			Kit.Add<AchievementManager>(Kit.Obj("Achievements", root.transform), "panel", trophy);
			Kit.Obj("Level", root.transform).AddComponent<LevelDataManager>();
		}

		static void MapObjects(GameObject go)
		{
			ObjectsManager objects = go.AddComponent<ObjectsManager>();
			go.AddComponent<MapObjectNames>();
			objects.prefab_worker = WorkerPrefab();
			objects.prefabs_houses = new List<GameObject>();
			for (int level = 1; level <= 3; level++)
			{
				House house = GameKit.MapObject<House>("House0" + level, "house0" + level, 3);
				house.iconUnit = new tk2dBaseSprite[level];
				for (int i = 0; i < level; i++)
					house.iconUnit[i] = Kit.Sprite(house.transform, "Unit" + (i + 1), "ico_head_builder", -30f + 30f * i, 80f);
				Kit.Add<UpgradeableBuilding>(house.gameObject, "upgradeableIcon", Kit.Sprite(house.transform, "UpgradeIcon", "", 50f, 50f, "objects"));
				house.gameObject.AddComponent<HighlightingObject>();
				objects.prefabs_houses.Add(house.gameObject);
			}
			objects.prefab_obstacle = GameKit.MapObject<Obstacle>("Obstacle", "", 2).gameObject;
			BuildingArea area = GameKit.MapObject<BuildingArea>("BuildingArea", "building_place01", 2);
			area.icon = Kit.Sprite(area.transform, "Icon", "", 0f, 60f, "objects");
			objects.prefab_buildingArea = area.gameObject;
			objects.firemans = new List<Fireman>();
			objects.hallsList = new List<BaseMapObject>();
			UnitPrefabs(objects);
			BuildingPrefabs(objects);
			ObstaclePrefabs(objects);
			RestorePrefabs(objects);
			EnemyPrefabs(objects);
		}

		static GameObject WorkerPrefab()
		{
			GameObject go = Kit.Prefab("Worker");
			Worker worker = go.AddComponent<Worker>();
			GameObject model = Kit.Sprite(go.transform, "Model", "worker", 0f, 0f, "objects").gameObject;
			worker.animator = model.AddComponent<Animator>();
			worker.modelTransfrom = model.transform;
			worker.modelShadow = Kit.Obj("Shadow", go.transform);
			worker.pick = Kit.Sprite(model.transform, "Pick", "pick", 20f, 0f, "objects").gameObject;
			worker.hammer = Kit.Sprite(model.transform, "Hammer", "hammer", 20f, 0f, "objects").gameObject;
			worker.axe = Kit.Sprite(model.transform, "Axe", "axe", 20f, 0f, "objects").gameObject;
			worker.bag = Kit.Sprite(model.transform, "Bag", "bag", -20f, 0f, "objects").gameObject;
			worker.pickEffectTransform = worker.pick.transform;
			worker.hummerEffectTransform = worker.hammer.transform;
			worker.axeEffectTransform = worker.axe.transform;
			worker.ico_res = Kit.Sprite(go.transform, "Resource", "res_food", 0f, 60f, "objects");
			worker.effect_speedBoost = Kit.Obj("SpeedBoost", go.transform);
			worker.effect_speedBoost.AddComponent<TrailRenderer>();
			return go;
		}

		static void Effects(GameObject go)
		{
			EffectItemFly itemFly = GameKit.Effect<EffectItemFly>("EffectItemFly");
			itemFly.starParticles = GameKit.Particles(itemFly.transform, "Stars");
			itemFly.obstacle = GameKit.MapObject<Obstacle>("Item", "", 0);
			itemFly.obstacle.transform.SetParent(itemFly.transform, false);
			itemFly.obstacle.uiItem.enabled = false;
			EffectSeed seed = GameKit.Effect<EffectSeed>("EffectSeed", "seedAtlas", Kit.Atlas("objects"));
			seed.seedSprite = Kit.Sprite(seed.transform, "Seed", "", 0f, 0f, "objects");
			seed.starParticles = GameKit.Particles(seed.transform, "Stars");
			EffectBuildingLevelUp levelUp = GameKit.Effect<EffectBuildingLevelUp>("EffectBuildingLevelUp");
			levelUp.particleSys = GameKit.Particles(levelUp.transform, "Particles");
			Kit.Add<EffectManager>(go, "effectFinishLevel", GameKit.Effect<EffectFinishLevel>("EffectFinishLevel", "particleSystems", new ParticleSystem[0]).gameObject,
				"effectBuildingEnd", DefaultEffect("EffectBuildingEnd", false), "effectBuildingLevelUp", levelUp.gameObject,
				"effectBuildingLoop", DefaultEffect("EffectBuildingLoop", true), "effectStoneDestruction", DefaultEffect("EffectStoneDestruction", false),
				"effectWoodDestruction", DefaultEffect("EffectWoodDestruction", false), "effectWorkSpark", DefaultEffect("EffectWorkSpark", false),
				"effectFallDownResource", ResourceEffect("EffectFallDownResource"), "effectFlyUpResurces", ResourceEffect("EffectFlyUpResources"),
				"effectResourceGroup", GameKit.Effect<EffectResourcesGroup>("EffectResourcesGroup").gameObject, "effectFarmGrow", DefaultEffect("EffectFarmGrow", false),
				"effectItemFly", itemFly.gameObject, "effectSeed", seed.gameObject, "effectCommonMagic", DefaultEffect("EffectCommonMagic", false),
				"effectBoostAvailable", DefaultEffect("EffectBoostAvailable", false), "effectButterflies", DefaultEffect("EffectButterflies", false),
				"effectExplosion", DefaultEffect("EffectExplosion", false));
		}

		/// <summary>Particles that play once, or loop until the effect is stopped.</summary>
		static GameObject DefaultEffect(string name, bool loop)
		{
			EffectDefault effect = GameKit.Effect<EffectDefault>(name, "animations", new Animation[0]);
			ParticleSystem particles = GameKit.Particles(effect.transform, "Particles");
			particles.loop = loop;
			effect.particleSystems = new[] { particles };
			return effect.gameObject;
		}

		/// <summary>A resource icon with its amount, shown for a second.</summary>
		static GameObject ResourceEffect(string name)
		{
			EffectResource effect = GameKit.Effect<EffectResource>(name, "particleSystems", new ParticleSystem[0]);
			effect.icon = GameKit.Icon(effect.transform, "Icon");
			effect.value = Kit.Label(effect.transform, "Value", "", null, 40f);
			effect.animations = new[] { GameKit.Anim(effect.gameObject, "resource_fly", 1f) };
			return effect.gameObject;
		}

		static GameAchievementPanel GameGUI(GameObject gui)
		{
			GameGUIManager manager = gui.AddComponent<GameGUIManager>();
			tk2dSprite shadowScene = Kit.Sprite(gui.transform, "ShadowScene", "shadow");
			shadowScene.gameObject.SetActive(false);
			GameObject blocker = Kit.Obj("UIBlocker", gui.transform, 0f, 0f, false);
			blocker.transform.localPosition = new Vector3(0f, 0f, 5f);
			Kit.Cover(blocker);

			GameObject bottom = Kit.Obj("BottomPanel", gui.transform, 0f, -450f);
			tk2dSpriteButton pause = Kit.Button(bottom.transform, "Pause", manager, "OpenPausePanel", null, 800f);
			tk2dSpriteButton tutorial = Kit.Button(bottom.transform, "Tutorial", manager, "OnChangeTutorialEnabledButton_clicked", null, 600f);
			GameObject boosts = Kit.Obj("Boosts", bottom.transform, -700f);
			Kit.Add<BoostsPanel>(boosts, "boostItems", new List<UIBoostItem> { BoostItem(boosts.transform, BoostsManager.BoostType.FreezeTime, -120f),
				BoostItem(boosts.transform, BoostsManager.BoostType.MovementSpeed, 0f), BoostItem(boosts.transform, BoostsManager.BoostType.WorkSpeed, 120f) });
			TasksPanel tasks = Kit.Obj("Tasks", bottom.transform).AddComponent<TasksPanel>();
			tasks.taskIconsAtlas = Kit.Atlas("gui");
			tasks.tasks = new tk2dTextMesh[6];
			tasks.tasksIcons = new tk2dBaseSprite[6];
			tasks.tasksEndEffect = new ParticleSystem[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject task = Kit.Obj("Task" + (i + 1), tasks.transform);
				tasks.tasksIcons[i] = Kit.Sprite(task.transform, "Icon", "task_icon", -20f);
				tasks.tasks[i] = Kit.Label(task.transform, "Text");
				tasks.tasksEndEffect[i] = GameKit.Particles(task.transform, "Effect", false);
			}

			GameObject resources = Kit.Obj("ResourcesPanel", gui.transform, -600f, 480f);
			Kit.Add<ResourcesHavePanel>(resources, "valueFood", Kit.Label(resources.transform, "Food"), "valueWood", Kit.Label(resources.transform, "Wood", "", null, 100f),
				"valueStone", Kit.Label(resources.transform, "Stone", "", null, 200f), "valueGem", Kit.Label(resources.transform, "Gem", "", null, 300f));

			GameObject timer = Kit.Obj("TimerPanel", gui.transform, 600f, 480f);
			GameObject[] stars = new GameObject[3];
			Animation[] starsAnims = new Animation[3];
			for (int i = 0; i < 3; i++)
			{
				stars[i] = Kit.Sprite(timer.transform, "Star" + (i + 1), "star", 40f * i).gameObject;
				starsAnims[i] = GameKit.Anim(stars[i], "star_blink");
			}
			tk2dUIProgressBar progress = Kit.Obj("Progress", timer.transform, 0f, -40f).AddComponent<tk2dUIProgressBar>();
			Kit.Add<TimerPanel>(timer, "levelNumber", Kit.Label(timer.transform, "Level", "", null, -150f), "timeProgress", progress,
				"timeProgressFiller", Kit.Sprite(progress.transform, "Filler", "timer_filler").gameObject, "hideEffect", GameKit.Particles(timer.transform, "HideEffect", false),
				"stars", stars, "starsAnims", starsAnims);

			ActionPanels(Kit.Obj("ActionPanels", gui.transform));
			InfoPanels(Kit.Obj("InfoPanels", gui.transform));
			GameObject trophy = Kit.Obj("TrophyPanel", gui.transform, 0f, 300f);
			GameAchievementPanel trophyPanel = Kit.Add<GameAchievementPanel>(trophy, "trophieIcon", Kit.Trophy(trophy.transform, "Trophy", AchievementType.Sinker, 0f, 0f),
				"anim", Kit.Anim(trophy, "game_achievement_show", "game_achievement_hide"));
			GameObject description = Kit.Obj("AchievementDescription", gui.transform);
			GameObject panel = Kit.Sprite(description.transform, "panel", "description_panel").gameObject;
			Kit.Add<AchievementDescription>(description, "titleLabel", Kit.Label(panel.transform, "title", "", null, 0f, 30f),
				"bodyLabel", Kit.Label(panel.transform, "body", "", null, 0f, -30f), "panel", panel);
			panel.SetActive(false);

			Kit.Set(manager, "bottomPanelAnim", Kit.Anim(bottom, "bottom_panel_show", "bottom_panel_hide"), "resourcesPanelAnim", Kit.Anim(resources, "resource_panel_show", "resource_panel_hide"),
				"timerPanelAnim", Kit.Anim(timer, "timer_panel_show", "timer_panel_hide"), "shadowScene", shadowScene, "uiBlocker", blocker,
				"changeTutorialEnabledButton", tutorial.gameObject, "changeTutorialEnabledLabel", Kit.Label(tutorial.transform, "caption"), "pause", pause);
			manager.windowManager = GameWindows(gui.transform);
			return trophyPanel;
		}

		/// <summary>A boost button: its icon fills up over the cooldown, then a click uses the boost, whose work time a bar counts down.</summary>
		static UIBoostItem BoostItem(Transform parent, BoostsManager.BoostType type, float x)
		{
			tk2dUIItem item = Kit.Item(parent, type.ToString(), null, null, x);
			UIBoostItem boost = item.gameObject.AddComponent<UIBoostItem>();
			item.sendMessageTarget = item.gameObject;
			item.SendMessageOnClickMethodName = "OnClick";
			string sprite = "boost_" + type.ToString().ToLowerInvariant();
			boost.boostType = type;
			boost.sprite_background = Kit.Sprite(item.transform, "background", sprite + "_bg");
			boost.sprite_foreground = Kit.Obj("foreground", item.transform).AddComponent<tk2dFilledSprite>();
			boost.sprite_foreground.SetSprite(Kit.Atlas("gui"), sprite);
			boost.sprite_active = Kit.Sprite(item.transform, "active", sprite + "_active");
			boost.sprite_coolDownLine = Kit.Sprite(item.transform, "cooldown", "boost_cooldown_line");
			boost.workTimeProgressBar = Kit.Obj("WorkTime", item.transform, 0f, -60f).AddComponent<tk2dUIProgressBar>();
			return boost;
		}

		static void ActionPanels(GameObject go)
		{
			GameObject container = Kit.Obj("Container", go.transform);
			GameObject noWay = Kit.Sprite(container.transform, "NoWay", "panel_no_way").gameObject;
			GameObject noWell = Kit.Sprite(container.transform, "NoWell", "panel_no_well").gameObject;
			noWay.SetActive(false);
			noWell.SetActive(false);
			NoResourcesPanel[] notEnough = new NoResourcesPanel[8];
			for (int i = 0; i < notEnough.Length; i++)
			{
				notEnough[i] = Kit.Sprite(container.transform, "NotEnough" + (i + 1), "panel_no_resources").gameObject.AddComponent<NoResourcesPanel>();
				GameKit.IconRow(notEnough[i].transform, i + 1, out notEnough[i].icon, out notEnough[i].textValue);
				notEnough[i].gameObject.SetActive(false);
			}
			GameObject work = Kit.Prefab("WorkPanel");
			Kit.Add<WorkPanel>(work, "timerLabel", Kit.Label(work.transform, "Timer"));
			Kit.Add<ActionPanelsManager>(go, "panelsContainer", container, "noWayPanel", noWay, "noWellPanel", noWell, "workPanel", work, "noResourcesPanels", notEnough);
		}

		static void InfoPanels(GameObject go)
		{
			GameObject container = Kit.Obj("Container", go.transform);
			InfoPanel[] panels = new InfoPanel[8];
			for (int i = 0; i < panels.Length; i++)
			{
				InfoPanel panel = Kit.Sprite(container.transform, "Info" + (i + 1), "panel_info").gameObject.AddComponent<InfoPanel>();
				panel.textTitle = Kit.Label(panel.transform, "Title");
				panel.needGroup = Kit.Obj("Need", panel.transform);
				panel.textNeed = Kit.Label(panel.needGroup.transform, "Text", "", null, -200f);
				GameKit.IconRow(panel.needGroup.transform, i + 1, out panel.needIcons, out panel.needValues);
				panel.giveGroup = Kit.Obj("Give", panel.transform);
				panel.textGive = Kit.Label(panel.giveGroup.transform, "Text", "", null, -200f);
				panel.giveIcons = GameKit.Icon(panel.giveGroup.transform, "icon");
				panel.giveValues = Kit.Label(panel.giveGroup.transform, "value", "", null, 30f);
				panel.enoughColor = Color.white;
				panel.notEnoughColor = Color.red;
				panel.gameObject.SetActive(false);
				panels[i] = panel;
			}
			Kit.Add<InfoPanelManager>(go, "panelsContainer", container.transform, "panels", panels);
		}

		static wqWindowManager GameWindows(Transform parent)
		{
			wqCustomClip show, hide;
			GameObject gui = Kit.Windows(parent, out show, out hide);

			StartPanel start = Kit.Window<StartPanel>(gui.transform, "StartPanel", show, hide);
			start.textTitle = Kit.Label(start.transform, "Title", "", null, 0f, 250f);
			start.startLevelText = Kit.Label(start.transform, "Text", "", null, 0f, 180f);
			start.startPicturesAtlas = Kit.Atlas("start");
			start.startPictureSprite = Kit.Sprite(start.transform, "Picture", "", 0f, 50f, "start");
			start.tasks = new tk2dTextMesh[6];
			for (int i = 0; i < 6; i++)
				start.tasks[i] = Kit.Label(Kit.Obj("Task" + (i + 1), start.transform, 0f, -50f - 40f * i).transform, "Text");
			Kit.Button(start.transform, "OK", start, "OnButtonOk_Click", "common_btn_ok", 0f, -320f);

			StartMessage message = Kit.Window<StartMessage>(gui.transform, "StartMessage", show, hide);
			Kit.Label(message.transform, "Text", "", "game_txt_start");
			Kit.Button(message.transform, "OK", message, "OnButtonOk_Click", "common_btn_ok", 0f, -150f);

			PausePanel pause = Kit.Window<PausePanel>(gui.transform, "PausePanel", show, hide);
			Kit.Button(pause.transform, "Continue", pause, "OnButtonContinue_Click", "pause_btn_continue", 0f, 200f);
			Kit.Button(pause.transform, "Restart", pause, "OnButtonRestart_Click", "pause_btn_restart", 0f, 100f);
			Kit.Button(pause.transform, "Settings", pause, "OnButtonSettings_Clicked", "menu_btn_settings", 0f, 0f);
			Kit.Button(pause.transform, "Map", pause, "OnButtonMap_Clicked", "pause_btn_map", 0f, -100f);
			Kit.Button(pause.transform, "Menu", pause, "OnButtonMenu_Clicked", "pause_btn_menu", 0f, -200f);

			SettingsPanel settings = SettingsWindow(gui.transform, show, hide);
			CreditsPanel credits = CreditsWindow(gui.transform, show, hide);
			ConfirmPanel confirm = ConfirmWindow(gui.transform, show, hide);

			FinishPanel finish = Kit.Window<FinishPanel>(gui.transform, "FinishPanel", show, hide);
			finish.buttonGroupNormal = Kit.Obj("Normal", finish.transform, 0f, -250f);
			finish.buttonGroupExpert = Kit.Obj("Expert", finish.transform, 0f, -250f);
			foreach (GameObject group in new[] { finish.buttonGroupNormal, finish.buttonGroupExpert })
			{
				Kit.Button(group.transform, "Restart", finish, "OnButtonRestart_Click", "finish_btn_restart", -150f);
				Kit.Button(group.transform, "Continue", finish, "OnButtonContinue_Click", "finish_btn_continue", 150f);
			}
			finish.stars = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				finish.stars[i] = Kit.Sprite(finish.transform, "Star" + (i + 1), "star", -100f + 100f * i, 150f).gameObject;
				finish.stars[i].SetActive(false);
			}
			finish.trophiesGroup = Kit.Obj("Trophies", finish.transform, 0f, -50f);
			finish.trophies = new AchievementElement[3];
			for (int i = 0; i < 3; i++)
				finish.trophies[i] = Kit.Trophy(finish.trophiesGroup.transform, "Trophy" + (i + 1), AchievementType.Sinker, -160f + 160f * i, 0f);

			wqWindowManager manager = Kit.WindowManager(gui, start, message, pause, settings, credits, confirm, finish);
			return manager;
		}
	}
}
