// The MainMenu scene: MainMenuManager with its bottom panel of buttons, the welcome label, the
// logo, the copyright, the publisher button, and the window manager with the profile, mode,
// settings, credits, extras, trophies, message and confirm windows.
using System;
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the main menu scene from code: after the shared globals and the camera it makes a
		/// root object with a MainMenuManager and puts every visible piece under that root. The
		/// bottom panel's six buttons, the labels, the logo and the publisher button come first.
		/// One Kit.Set call then hands selected objects to the manager's fields by name.
		/// MenuWindows builds nine windows that share one show clip and one hide clip, wraps them
		/// in a window manager and stores it on the menu manager last. The settings, credits, mode
		/// and achievements builders here are also called by MetaMap's MapWindows.
		/// </summary>
		static void MainMenu()
		{
			// Only this scene calls Globals; Loader and MetaMap start with Camera alone.
			Globals();
			Camera();
			GameObject root = Kit.Obj("MainMenu");
			MainMenuManager menu = root.AddComponent<MainMenuManager>();
			// The shadow sprite starts hidden and is passed to the manager as shadowScene below
			// while still inactive.
			tk2dSprite shadowScene = Kit.Sprite(root.transform, "ShadowScene", "shadow");
			shadowScene.gameObject.SetActive(false);

			// The panel sits 450 units below the centre, and its buttons run along x from -500 to
			// 500 in steps of 200: Play, Profiles, Settings, Trophies, Extras, Exit.
			GameObject bottom = Kit.Obj("BottomPanel", root.transform, 0f, -450f);
			Animation bottomAnim = Kit.Anim(bottom, "bottom_panel_show", "bottom_panel_hide");
			Kit.Button(bottom.transform, "Play", menu, "MoveToMap", "menu_btn_play", -500f);
			// The Profiles, Trophies and Exit buttons keep their objects because the manager
			// receives them below; Play, Settings and Extras are only wired to their handlers.
			GameObject profiles = Kit.Button(bottom.transform, "Profiles", menu, "OpenPlayerPanel", "menu_btn_profiles", -300f).gameObject;
			Kit.Button(bottom.transform, "Settings", menu, "OpenSettingsPanel", "menu_btn_settings", -100f);
			GameObject trophies = Kit.Button(bottom.transform, "Trophies", menu, "OpenAchievementsPanel", "menu_btn_trophies", 100f).gameObject;
			Kit.Button(bottom.transform, "Extras", menu, "OpenExtrasPanel", "menu_btn_extras", 300f);
			GameObject exit = Kit.Button(bottom.transform, "Exit", menu, "OnButtonQuit_Click", "menu_btn_exit", 500f).gameObject;

			// Empty text and no text key; the WelcomeLabel component added next gets this label as
			// its "label" field.
			tk2dTextMesh welcome = Kit.Label(root.transform, "WelcomeLabel", "", null, -700f, 450f);
			Kit.Add<WelcomeLabel>(welcome.gameObject, "label", welcome);
			GameObject gameName = Kit.Label(root.transform, "GameName", "", "title_txt_game_name", 0f, 300f).gameObject;
			GameObject logo = Kit.Obj("Logo", root.transform, 0f, 150f);
			// The logo has no sprite of its own; LogoLoader receives the renderer added here.
			Kit.Add<LogoLoader>(logo, "logoRender", logo.AddComponent<MeshRenderer>());
			tk2dTextMesh copyright = Kit.Label(root.transform, "Copyright", "", null, 0f, -520f);
			Kit.Add<CopyrightText>(copyright.gameObject, "copyrightText", copyright);

			// This button is put together by hand rather than through Kit.Button: a renderer, a
			// box collider and a tk2dUIItem, with MPCbutton given the renderer's material, the
			// transform and the collider.
			GameObject publisher = Kit.Obj("PublisherButton", root.transform, 700f, 450f);
			MeshRenderer publisherRenderer = publisher.AddComponent<MeshRenderer>();
			BoxCollider publisherCollider = publisher.AddComponent<BoxCollider>();
			publisher.AddComponent<tk2dUIItem>();
			Kit.Add<MPCbutton>(publisher, "buttonMaterial", publisherRenderer.material, "buttonTransform", publisher.transform, "buttonCollider", publisherCollider);

			// Kit.Set takes alternating field names and values; here it fills the manager's panel
			// animation, shadow, three bottom buttons, welcome label and game name.
			Kit.Set(menu, "bottomPanelAnim", bottomAnim, "shadowScene", shadowScene, "exitButton", exit, "trophyButton", trophies,
				"welcomeLabel", welcome.gameObject, "profilesButton", profiles, "gameNameText", gameName);
			// MenuWindows is given the menu manager because the extras window's Music and Art
			// buttons call the manager's handlers.
			menu.windowManager = MenuWindows(root.transform, menu);
		}

		static wqWindowManager MenuWindows(Transform parent, MainMenuManager menu)
		{
			wqCustomClip show, hide;
			// Kit.Windows returns the parent object for all windows plus one show and one hide
			// clip, which every window below shares.
			GameObject gui = Kit.Windows(parent, out show, out hide);

			PlayersPanel players = PlayersWindow(gui.transform, show, hide);
			NewPlayerPanel newPlayer = NewPlayerWindow(gui.transform, show, hide);
			ModePanel mode = ModeWindow(gui.transform, show, hide);
			SettingsPanel settings = SettingsWindow(gui.transform, show, hide);
			CreditsPanel credits = CreditsWindow(gui.transform, show, hide);
			// Extras is built inline: its Cancel button calls the panel itself, while Music and
			// Art call OpenExtrasMusicScene and OpenExtrasArtScene on the menu manager, and all
			// three are stored on the panel by field name.
			ExtrasPanel extras = Kit.Window<ExtrasPanel>(gui.transform, "ExtrasPanel", show, hide);
			Kit.Set(extras, "cancelButton", Kit.Button(extras.transform, "Cancel", extras, "OnButtonCancel_Clicked", "common_btn_cancel", 0f, -200f),
				"extrasMusicButton", Kit.Button(extras.transform, "Music", menu, "OpenExtrasMusicScene", "extras_btn_music", -150f),
				"extrasArtButton", Kit.Button(extras.transform, "Art", menu, "OpenExtrasArtScene", "extras_btn_art", 150f));
			AchievementsPanel achievements = AchievementsWindow(gui.transform, show, hide);
			MessagePanel message = MessageWindow(gui.transform, show, hide);
			ConfirmPanel confirm = ConfirmWindow(gui.transform, show, hide);

			// The manager receives all nine panels in this order; no button built in this file is
			// wired to open the message or confirm window.
			wqWindowManager manager = Kit.WindowManager(gui, players, newPlayer, mode, settings, credits, extras, achievements, message, confirm);
			return manager;
		}

		static PlayersPanel PlayersWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			PlayersPanel players = Kit.Window<PlayersPanel>(parent, "PlayersPanel", show, hide);
			players.playersElements = new List<tk2dTextMesh>();
			players.elementsBorders = new List<GameObject>();
			// Six profile slots stacked downward 60 units apart: i = 0 sits at y 200 and i = 5 at
			// y -100. All share the handler OnPlayerElement_Clicked, and index i of
			// playersElements and elementsBorders refers to the same slot.
			for (int i = 0; i < 6; i++)
			{
				tk2dUIItem item = Kit.Item(players.transform, "Player" + (i + 1), players, "OnPlayerElement_Clicked", 0f, 200f - 60f * i);
				// The text mesh is added to the clickable item itself, while the border is a child
				// sprite.
				players.playersElements.Add(item.gameObject.AddComponent<tk2dTextMesh>());
				players.elementsBorders.Add(Kit.Sprite(item.transform, "border", "player_border").gameObject);
			}
			// New and Delete are stored on the panel; OK below is only wired to its handler.
			Kit.Set(players, "buttonNew", Kit.Button(players.transform, "New", players, "OnButtonCreate_Clicked", "profiles_btn_new", -200f, -200f),
				"buttonDelete", Kit.Button(players.transform, "Delete", players, "OnButtonDelete_Clicked", "profiles_btn_delete", 0f, -200f));
			Kit.Button(players.transform, "OK", players, "OnButtonOk_Clicked", "common_btn_ok", 200f, -200f);
			return players;
		}

		static NewPlayerPanel NewPlayerWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			NewPlayerPanel newPlayer = Kit.Window<NewPlayerPanel>(parent, "NewPlayerPanel", show, hide);
			// The name field is a plain object given a box collider, a tk2dUIItem and then a
			// tk2dUITextInput whose inputLabel is a child label named "text".
			GameObject input = Kit.Obj("NameInput", newPlayer.transform, 0f, 50f);
			input.AddComponent<BoxCollider>();
			input.AddComponent<tk2dUIItem>();
			tk2dUITextInput nameInput = input.AddComponent<tk2dUITextInput>();
			nameInput.inputLabel = Kit.Label(input.transform, "text");
			Kit.Set(newPlayer, "nameInput", nameInput,
				"cancelButton", Kit.Button(newPlayer.transform, "Cancel", newPlayer, "OnButtonCancel_Clicked", "common_btn_cancel", -150f, -150f));
			Kit.Button(newPlayer.transform, "OK", newPlayer, "OnButtonOk_Clicked", "common_btn_ok", 150f, -150f);
			return newPlayer;
		}

		static ModePanel ModeWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			ModePanel mode = Kit.Window<ModePanel>(parent, "ModePanel", show, hide);
			// Both toggles call the same OnMode_Toggle handler, one at x -150 and one at x 150.
			mode.normalMode = Kit.Toggle(mode.transform, "Normal", mode, "OnMode_Toggle", "mode_btn_normal", -150f);
			mode.relaxMode = Kit.Toggle(mode.transform, "Relaxed", mode, "OnMode_Toggle", "mode_btn_relaxed", 150f);
			Kit.Button(mode.transform, "OK", mode, "OnButtonOk_Clicked", "common_btn_ok", 0f, -200f);
			return mode;
		}

		/// <summary>The settings window; MainMenu, MetaMap and the level each hold one.</summary>
		static SettingsPanel SettingsWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			SettingsPanel settings = Kit.Window<SettingsPanel>(parent, "SettingsPanel", show, hide);
			// Sound and Music get no text key; their sliders sit to the right at the same heights,
			// 100 and 0.
			settings.soundButton = Kit.Button(settings.transform, "Sound", settings, "OnButtonSound_Clicked", null, -300f, 100f);
			settings.musicButton = Kit.Button(settings.transform, "Music", settings, "OnButtonMusic_Clicked", null, -300f, 0f);
			settings.soundSlider = Kit.Scrollbar(settings.transform, "SoundSlider", settings, "OnSliderSound_ValueChanged", 0f, 100f);
			settings.musicSlider = Kit.Scrollbar(settings.transform, "MusicSlider", settings, "OnSliderMusic_ValueChanged", 0f, 0f);
			settings.fullScreenToggle = Kit.Toggle(settings.transform, "Fullscreen", settings, "OnToggleFullscreen_Toggle", "settings_btn_fullscreen", -150f, -100f);
			settings.systemCursorToggle = Kit.Toggle(settings.transform, "SystemCursor", settings, "OnToggleSystemCursor_Changed", "settings_btn_cursor", 150f, -100f);
			// The credits event is created here with no listener, and this builder adds none.
			settings.m_ShowCreditsEvent = new UnityEngine.Events.UnityEvent();
			// Four bottom buttons 200 units apart, from x 300 down to -300: OK, Decline (showing
			// the cancel text), Credits and Mode.
			Kit.Button(settings.transform, "OK", settings, "OnButtonOk_Clicked", "common_btn_ok", 300f, -200f);
			Kit.Button(settings.transform, "Decline", settings, "OnButtonDecline_Clicked", "common_btn_cancel", 100f, -200f);
			Kit.Button(settings.transform, "Credits", settings, "OnButtonCredits_Clicked", "settings_btn_credits", -100f, -200f);
			Kit.Button(settings.transform, "Mode", settings, "OnButtonMode_Clicked", "settings_btn_mode", -300f, -200f);
			return settings;
		}

		/// <summary>The credits window, which the settings window's credits event opens.</summary>
		static CreditsPanel CreditsWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			CreditsPanel credits = Kit.Window<CreditsPanel>(parent, "CreditsPanel", show, hide);
			// The body text comes from a text key; the label is not stored on the panel.
			Kit.Label(credits.transform, "Text", "", "credits_txt_body");
			Kit.Button(credits.transform, "OK", credits, "OnButtonOk_Clicked", "common_btn_ok", 0f, -200f);
			return credits;
		}

		static AchievementsPanel AchievementsWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			AchievementsPanel achievements = Kit.Window<AchievementsPanel>(parent, "AchievementsPanel", show, hide);
			Kit.Button(achievements.transform, "OK", achievements, "OnButtonOk_Clicked", "common_btn_ok", 0f, -300f);
			// The loop runs up to AllTrophies inclusive, casting each index to AchievementType,
			// and lays the trophies out nine per row, 150 units apart: i = 10 gives column 1 and
			// row 1, so x = -450 and y = 50.
			for (int i = 0; i < (int)AchievementType.AllTrophies + 1; i++)
				Kit.Trophy(achievements.transform, "Trophy" + (i + 1), (AchievementType)i, -600f + 150f * (i % 9), 200f - 150f * (i / 9));
			// The description object holds a panel sprite whose title and body labels sit 30 units
			// above and below its centre; AchievementDescription gets both labels and the panel.
			GameObject description = Kit.Obj("AchievementDescription", achievements.transform);
			GameObject panel = Kit.Sprite(description.transform, "panel", "description_panel").gameObject;
			Kit.Add<AchievementDescription>(description, "titleLabel", Kit.Label(panel.transform, "title", "", null, 0f, 30f),
				"bodyLabel", Kit.Label(panel.transform, "body", "", null, 0f, -30f), "panel", panel);
			return achievements;
		}

		static MessagePanel MessageWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			MessagePanel message = Kit.Window<MessagePanel>(parent, "MessagePanel", show, hide);
			// Title at y 100, body at the label's default position; both are stored on the panel
			// by field name.
			Kit.Set(message, "textTitle", Kit.Label(message.transform, "Title", "", null, 0f, 100f), "textBody", Kit.Label(message.transform, "Body"));
			Kit.Button(message.transform, "OK", message, "OnButtonClick_Ok", "common_btn_ok", 0f, -150f);
			return message;
		}

		static ConfirmPanel ConfirmWindow(Transform parent, wqCustomClip show, wqCustomClip hide)
		{
			ConfirmPanel confirm = Kit.Window<ConfirmPanel>(parent, "ConfirmPanel", show, hide);
			// Same layout as the message window, with Yes at x -150 and No at x 150.
			Kit.Set(confirm, "textTitle", Kit.Label(confirm.transform, "Title", "", null, 0f, 100f), "textBody", Kit.Label(confirm.transform, "Body"));
			Kit.Button(confirm.transform, "Yes", confirm, "OnButtonClick_Yes", "common_btn_yes", -150f, -150f);
			Kit.Button(confirm.transform, "No", confirm, "OnButtonClick_No", "common_btn_no", 150f, -150f);
			return confirm;
		}
	}
}
