// The tutorials of the first levels, as TutorialsManager's descriptions: one prefab a level, whose
// direct children are its steps in order. A step shows a panel with its text and an OK button, or
// buttons that lie over the map objects the player is to click (at their path points), each with
// an arrow; the tutorial passes such a click on to the object under the pointer.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static TutorialsManager.ImplementationPrefabDescription[] TutorialPrefabs()
		{
			return new[] { Tutorial(3, Tutorial03()), Tutorial(4, Tutorial04()), Tutorial(9, Tutorial09()) };
		}

		static TutorialsManager.ImplementationPrefabDescription Tutorial(int level, TutorialImplementation prefab)
		{
			return new TutorialsManager.ImplementationPrefabDescription { targetLevel = level, targetPrefab = prefab.gameObject };
		}

		/// <summary>The next step: a panel with the text, and an OK button sending the method when one is given.</summary>
		static Transform Step(TutorialImplementation tutorial, string text, string ok = null)
		{
			GameObject step = Kit.Obj("Step" + (tutorial.transform.childCount + 1), tutorial.transform);
			Kit.Label(Kit.Sprite(step.transform, "Panel", "tutorial_panel", 0f, 420f).transform, "Text", text);
			if (ok != null)
				Kit.Button(step.transform, "OK", tutorial, ok, "common_btn_ok", 0f, 360f);
			return step.transform;
		}

		/// <summary>A button with an arrow over the map object at (x, y), sending its click to the method.</summary>
		static tk2dUIItem Over(Transform step, string name, TutorialImplementation tutorial, string method, float x, float y)
		{
			tk2dUIItem item = Kit.Item(step, name, tutorial, method, x, y);
			Kit.Sprite(item.transform, "Arrow", "tutorial_arrow", 0f, 80f);
			return item;
		}

		static TutorialImplementation Tutorial03()
		{
			TutorialLevel3 tutorial = Kit.Prefab("Tutorial03").AddComponent<TutorialLevel3>();
			Step(tutorial, "The clock runs: finish the goals before it takes your stars.", "Next");
			Step(tutorial, "Your goals are at the bottom: remove the stones, then build the house.", "Next");
			return tutorial;
		}

		static TutorialImplementation Tutorial04()
		{
			TutorialImplementation03 tutorial = Kit.Prefab("Tutorial04").AddComponent<TutorialImplementation03>();
			Step(tutorial, "Each click adds a task to your workers' queue.", "Next").gameObject.AddComponent<PanelTutorialLevel4>();
			Over(Step(tutorial, "Gather the far food."), "Food", tutorial, "OnActionQueueButton_Clicked", 1000f, 0f);
			Over(Step(tutorial, "Your worker is busy: this food waits in the queue."), "Food", tutorial, "OnActionQueueButton_Clicked", 400f, -250f);
			Over(Step(tutorial, "Click a queued task again to take it off the queue."), "Food", tutorial, "OnActionDequeuButton_Clicked", 400f, -250f);
			Step(tutorial, "Its cost comes back. Now gather it when you like.", "Next");
			return tutorial;
		}

		static TutorialImplementation Tutorial09()
		{
			TutorialImplementation09 tutorial = Kit.Prefab("Tutorial09").AddComponent<TutorialImplementation09>();
			Transform queue = Step(tutorial, "Queue three tasks: food, wood and stone.");
			Over(queue, "Food", tutorial, "OnActionQueueButton_Clicked", 1000f, 0f);
			Over(queue, "Wood", tutorial, "OnActionQueueButton_Clicked", 400f, 250f);
			Over(queue, "Stone", tutorial, "OnActionQueueButton_Clicked", 400f, -250f);
			Over(Step(tutorial, "The stone waits last in the queue: click it to take it off."), "Stone", tutorial, "OnActionDequeuButton_Clicked", 400f, -250f);
			Step(tutorial, "Queue it again when your worker is free.", "Next");
			return tutorial;
		}
	}
}
