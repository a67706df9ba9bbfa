// The Loader scene (progress bar, and the background pre-render for a level) and the MetaMap
// scene: the map of the 49 level spots with their flags and stars, the environment animations,
// the clouds, the bottom panel and the map's windows.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the loader and map scenes in code. Loader makes a progress bar for the Loader
		/// component and a back-texture object with its own camera, under which Ground builds the
		/// hex grid and an environment manager with its environment-object prefab. MetaMap creates
		/// the map's windows before its manager, then 49 level spots, four animated environment
		/// objects with four clouds, and a bottom panel whose buttons call the map manager. Fields
		/// are filled either directly or through Kit.Set by name.
		/// </summary>
		static void Loader()
		{
			Camera();
			GameObject root = Kit.Obj("Loader");
			tk2dUIProgressBar bar = Kit.Obj("Progress", root.transform, 0f, -300f).AddComponent<tk2dUIProgressBar>();
			MeshRenderer barRenderer = bar.gameObject.AddComponent<MeshRenderer>();
			// The field names "progress" and "progresRender" receive the bar and its renderer on
			// the Loader component.
			Kit.Add<TimeManagerEngine.Loader>(root, "progress", bar, "progresRender", barRenderer);

			GameObject back = Kit.Obj("BackTexture", root.transform);
			// The back camera is a child of the back-texture object and carries both a Camera and
			// a tk2dCamera, which BackTextureManager receives.
			GameObject backCamera = Kit.Obj("BackCamera", back.transform, 0f, 0f, false);
			Kit.Add<BackTextureManager>(back, "backTextureCamera", backCamera.AddComponent<Camera>(), "backTK2dCamera", backCamera.AddComponent<tk2dCamera>());
			// The level scenery is built under the back-texture object, beside the back camera.
			Ground(back.transform);
		}

		/// <summary>The hex grid and the scenery of a level, which the loader and the level each hold.</summary>
		static void Ground(Transform parent)
		{
			Kit.Obj("HexGrid", parent, 0f, 0f).AddComponent<HexGrid>();
			// The prefab gets a renderer and a sprite; BaseEnvObject gets the sprite and the
			// "environment" atlas, and the EnvironmentManager stores the prefab as
			// baseEnvObjectPrefab.
			GameObject envPrefab = Kit.Prefab("EnvObject");
			envPrefab.AddComponent<MeshRenderer>();
			Kit.Add<BaseEnvObject>(envPrefab, "objectsEnvAtlas", Kit.Atlas("environment"), "spriteEnvObject", envPrefab.AddComponent<tk2dSprite>());
			Kit.Obj("Environment", parent).AddComponent<EnvironmentManager>().baseEnvObjectPrefab = envPrefab;
		}

		static void MetaMap()
		{
			Camera();
			GameObject root = Kit.Obj("MetaMap");
			// The windows wake first: the map's manager shows one as it is enabled.
			wqWindowManager manager = MapWindows(root.transform);
			MetaMapManager map = Kit.Obj("Manager", root.transform).AddComponent<MetaMapManager>();
			map.windowManager = manager;
			tk2dSprite shadowScene = Kit.Sprite(root.transform, "ShadowScene", "shadow");
			shadowScene.gameObject.SetActive(false);

			GameObject levels = Kit.Obj("Levels", root.transform);
			map.selectEffect = Kit.Sprite(root.transform, "SelectEffect", "select_effect").gameObject;
			// Level spots 1 to 49; LevelSpot turns each number into a grid position.
			for (int level = 1; level <= 49; level++)
				LevelSpot(levels.transform, level);
			for (int i = 1; i <= 4; i++)
			{
				// Four environment objects at x -400, 0, 400 and 800, each with clip map_env_i and
				// levelNum i * 12, so 12, 24, 36 and 48.
				GameObject env = Kit.Obj("Environment" + i, root.transform, -800f + 400f * i, 0f);
				// Its one clip is the default one, and loops.
				Animation envAnim = Kit.Anim(env, "map_env_" + i);
				envAnim.clip = envAnim.clips[0];
				envAnim.wrapMode = WrapMode.Loop;
				Kit.Add<MapEnvironmentObject>(env, "levelNum", i * 12, "envObject", Kit.Sprite(env.transform, "object", "map_env_" + i).gameObject,
					"anim", envAnim);
				// All four clouds start at (-1700, 300) and differ only by the index given to
				// SkyCloud.
				GameObject cloud = Kit.Obj("Cloud" + i, root.transform, -1700f, 300f);
				cloud.AddComponent<MeshRenderer>();
				Kit.Add<SkyCloud>(cloud, "cloudAtlas", Kit.Atlas("map"), "cloudSprite", cloud.AddComponent<tk2dSprite>(), "index", i);
			}

			GameObject bottom = Kit.Obj("BottomPanel", root.transform, 0f, -450f);
			Animation bottomAnim = Kit.Anim(bottom, "bottom_panel_show", "bottom_panel_hide");
			Kit.Button(bottom.transform, "Menu", map, "MoveToMainMenu", "map_btn_menu", -400f);
			Kit.Button(bottom.transform, "Settings", map, "OpenSettingsPanel", "menu_btn_settings", -200f);
			GameObject trophies = Kit.Button(bottom.transform, "Trophies", map, "OpenAchievementsPanel", "menu_btn_trophies", 0f).gameObject;
			Kit.Button(bottom.transform, "Play", map, "MoveToGame", "menu_btn_play", 400f);
			// Buy and Restore get no text key on the button; each gets a child label with its key,
			// and both sit 100 units above the other bottom buttons.
			map.m_BuyButton = Kit.Button(bottom.transform, "Buy", map, "OnButtonBuy_Clicked", null, 200f, 100f);
			map.m_BuyButtonLabel = Kit.Label(map.m_BuyButton.transform, "label", "", "map_btn_buy");
			map.m_RestoreButton = Kit.Button(bottom.transform, "Restore", map, "OnButtonRestore_Clicked", null, 400f, 100f);
			map.m_RestoreButtonLabel = Kit.Label(map.m_RestoreButton.transform, "label", "", "map_btn_restore");
			// The loading shadow and the loading animation start hidden; the map manager holds
			// both.
			map.m_ShadowBack = Kit.Sprite(root.transform, "LoadingShadow", "shadow");
			map.m_ShadowBack.gameObject.SetActive(false);
			map.m_SpriteAnim = Kit.Sprite(root.transform, "LoadingAnim", "loading");
			map.m_SpriteAnim.gameObject.SetActive(false);
			// Trophies is the only bottom button kept on the map through Kit.Set.
			Kit.Set(map, "bottomPanelAnim", bottomAnim, "shadowScene", shadowScene, "trophyButton", trophies);

		}

		static wqWindowManager MapWindows(Transform root)
		{
			wqCustomClip show, hide;
			GameObject gui = Kit.Windows(root, out show, out hide);
			SettingsPanel settings = SettingsWindow(gui.transform, show, hide);
			CreditsPanel credits = CreditsWindow(gui.transform, show, hide);
			AchievementsPanel achievements = AchievementsWindow(gui.transform, show, hide);
			// The demo window's OK button calls OnButtonClick_Yes; the unlock window gets no
			// children here.
			DemoPanel demo = Kit.Window<DemoPanel>(gui.transform, "DemoPanel", show, hide);
			Kit.Label(demo.transform, "Text", "", "map_txt_demo");
			Kit.Button(demo.transform, "OK", demo, "OnButtonClick_Yes", "common_btn_ok", 0f, -200f);
			UnlockLevelsPanel unlock = Kit.Window<UnlockLevelsPanel>(gui.transform, "UnlockLevelsPanel", show, hide);
			ModePanel mode = ModeWindow(gui.transform, show, hide);
			// Six panels; settings, credits, achievements and mode come from the same builders the
			// main menu uses.
			wqWindowManager manager = Kit.WindowManager(gui, settings, credits, achievements, demo, unlock, mode);
			return manager;
		}

		static void LevelSpot(Transform parent, int level)
		{
			// The item gets no target or handler. Spots go eight per row, 250 units apart from x
			// -900, with rows 120 units apart from y -300: level 9 gives x -900, y -180, and level
			// 49 gives x -900, y 420.
			tk2dUIItem item = Kit.Item(parent, "Level" + level, null, null, -900f + 250f * ((level - 1) % 8), -300f + 120f * ((level - 1) / 8));
			item.gameObject.AddComponent<MeshRenderer>();
			GameObject flag = Kit.Sprite(item.transform, "Flag", "flag").gameObject;
			GameObject starsGroup = Kit.Obj("Stars", item.transform);
			GameObject[] stars = new GameObject[3];
			// Three stars at x -30, 0 and 30, 40 units up.
			for (int i = 0; i < 3; i++)
				stars[i] = Kit.Sprite(starsGroup.transform, "Star" + (i + 1), "star", -30f + 30f * i, 40f).gameObject;
			// MapLevelButton gets the item's collider and renderer through GetComponent, a new
			// sprite, the map atlas, the flag, the stars group and its three stars, and a road
			// sprite made inline.
			Kit.Add<MapLevelButton>(item.gameObject, "levelNum", level, "btnCollider", item.GetComponent<Collider>(), "btnRenderer", item.GetComponent<Renderer>(),
				"mapButtonAtlas", Kit.Atlas("map"), "buttonSprite", item.gameObject.AddComponent<tk2dSprite>(), "flag", flag, "starsGroup", starsGroup,
				"road", Kit.Sprite(item.transform, "Road", "road").gameObject, "stars", stars);
		}
	}
}
