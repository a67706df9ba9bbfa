// The comics scenes. The intro comic (Comics_upd01): ComicsManager scrolls its strip of panels on
// the Next button, then leads to the map, and asks for a new player when there is none. The comics
// between chapters: ComicsController opens one panel animator after another on the Next button
// (each panel with AnimatorEvents, whose end of closing hides it), then changes scene.
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
	public static partial class Scenes
	{
		const int ComicsPanels = 3;

		static void IntroComics()
		{
			Camera();
			GameObject root = Kit.Obj("Comics_upd01");
			ComicsManager comics = root.AddComponent<ComicsManager>();
			tk2dSprite shadowScene = Kit.Sprite(root.transform, "ShadowScene", "shadow");
			shadowScene.gameObject.SetActive(false);

			GameObject holder = Kit.Obj("Panels", root.transform);
			GameObject[] panels = new GameObject[ComicsPanels];
			for (int i = 0; i < ComicsPanels; i++)
				panels[i] = Kit.Sprite(holder.transform, "Panel" + (i + 1), "comics_upd01_" + (i + 1), 1600f * i, 0f, "comics").gameObject;

			GameObject bottom = Kit.Obj("BottomPanel", root.transform, 0f, -450f);
			Animation bottomAnim = Kit.Anim(bottom, "bottom_panel_show", "bottom_panel_hide");
			Kit.Button(bottom.transform, "Next", comics, "OnButton_Next", null, 700f);

			wqCustomClip show, hide;
			GameObject gui = Kit.Windows(root.transform, out show, out hide);
			wqWindowManager manager = Kit.WindowManager(gui, NewPlayerWindow(gui.transform, show, hide));

			Kit.Set(comics, "windowManager", manager, "bottomPanelAnim", bottomAnim, "shadowScene", shadowScene, "panelsHolder", holder, "panels", panels);
		}

		static void Comics(string name)
		{
			Camera();
			GameObject root = Kit.Obj(name);
			ComicsController comics = root.AddComponent<ComicsController>();
			Animator[] animators = new Animator[ComicsPanels];
			for (int i = 0; i < ComicsPanels; i++)
			{
				GameObject panel = Kit.Sprite(root.transform, "Panel" + (i + 1), name.ToLowerInvariant() + "_" + (i + 1), -600f + 600f * i, 0f, "comics").gameObject;
				animators[i] = panel.AddComponent<Animator>();
				// IsOpened set plays the opening, cleared the closing; each calls the panel's events at its end.
				AnimationClip open = new AnimationClip("open", 0.5f), close = new AnimationClip("close", 0.5f);
				open.AddEvent(new AnimationEvent(0.5f, "PanelEndOpenEvent"));
				close.AddEvent(new AnimationEvent(0.5f, "PanelEndCloseEvent"));
				animators[i].runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { open, close } };
				animators[i].runtimeAnimatorController.transitions.Add(new KeyValuePair<string, string>("IsOpened", "open"));
				animators[i].runtimeAnimatorController.transitions.Add(new KeyValuePair<string, string>("!IsOpened", "close"));
				UnityEvent endClose = new UnityEvent();
				endClose.AddPersistentListener(panel, "SetActive", false);
				Kit.Add<AnimatorEvents>(panel, "m_OnStartOpen", new UnityEvent(), "m_OnEndOpen", new UnityEvent(), "m_OnStartClose", new UnityEvent(), "m_OnEndClose", endClose);
				panel.SetActive(i == 0);
			}
			animators[0].SetBool("IsOpened", true);
			UnityEvent finished = new UnityEvent();
			finished.AddPersistentListener(comics, "ChangeScene");
			Kit.Set(comics, "m_ComicsObjects", animators, "m_OnComicsFinished", finished);

			tk2dUIItem next = Kit.Button(root.transform, "Next", comics, "ChangeComics", null, 700f, -450f).GetComponent<tk2dUIItem>();
			Object.DestroyImmediate(next.GetComponent<ButtonSound>());
			next.SendMessageOnDownMethodName = "OnButtonClick";
		}
	}
}
