// The tutorials, as TutorialsManager's descriptions: one prefab a level, whose direct children are
// its steps in order. A step shows a panel with its text and an OK button, or buttons that lie over
// the map objects the player is to click (at their path points), each with an arrow; the tutorial
// passes such a click on to the object under the pointer. Levels 12 and 13 hold the gremlin and
// chest tutorials named for them; the chest tutorial named for no level waits on level 46's chest.
using TimeManagerEngine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static TutorialsManager.ImplementationPrefabDescription[] TutorialPrefabs()
		{
			return new[] { Tutorial(1, Tutorial01()), Tutorial(2, Tutorial02()), Tutorial(3, Tutorial03()), Tutorial(4, Tutorial04()),
				Tutorial(7, Tutorial07()), Tutorial(9, Tutorial09()), Tutorial(10, Tutorial10()),
				Tutorial(12, EnemyTutorial<TutorialImplementation12>("Tutorial12", "Watch out for the gremlin: it steals resources.", "HideCurrent", "The fireman drives it off.", 400f, 250f)),
				Tutorial(13, EnemyTutorial<TutorialImplementation13>("Tutorial13", "A chest may come: open it for resources.", "WaitChest", "Click it twice more to open it.", 400f, -250f)),
				Tutorial(46, ChestTutorial()) };
		}

		static TutorialsManager.ImplementationPrefabDescription Tutorial(int level, TutorialImplementation prefab)
		{
			prefab.transform.position = new Vector3(0f, 0f, -10f);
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

		static TutorialImplementation Tutorial01()
		{
			TutorialImplementation01 tutorial = Kit.Prefab("Tutorial01").AddComponent<TutorialImplementation01>();
			Transform gather = Step(tutorial, "Click the food and the wood: your worker brings them home.");
			Over(gather, "Food", tutorial, "OnResourceButton_Clicked", 0f, -250f);
			Over(gather, "Wood", tutorial, "OnResourceButton_Clicked", 400f, 250f);
			Over(Step(tutorial, "The farm is broken: repair it with the wood."), "Farm", tutorial, "OnRepairFarm_Clicked", 400f, -250f);
			Step(tutorial, "Now gather the food far to the right.", "OnFarmOk_Clicked");
			Over(Step(tutorial, "A wood pile blocks the way: remove it."), "Obstacle", tutorial, "OnRemoveObstacle_Clicked", 700f, 0f);
			Over(Step(tutorial, "The way is open: gather the food."), "Food", tutorial, "OnResourceButton_Clicked", 1000f, 0f);
			return tutorial;
		}

		static TutorialImplementation Tutorial02()
		{
			TutorialImplementation02 tutorial = Kit.Prefab("Tutorial02").AddComponent<TutorialImplementation02>();
			Transform gather = Step(tutorial, "Gather the food and the stone.");
			Over(gather, "Food", tutorial, "OnResourceButton_Clicked", 0f, -250f);
			Over(gather, "Stone", tutorial, "OnResourceButton_Clicked", 400f, 250f);
			Over(Step(tutorial, "Build a sawmill on the building place."), "BuildingPlace", tutorial, "OnBuildingArea_Clicked", 400f, 0f);
			Over(Step(tutorial, "While the sawmill works, gather more stone."), "Stone", tutorial, "OnResourceButton_Clicked", 400f, -250f);
			Over(Step(tutorial, "The sawmill made wood: take it."), "Product", tutorial, "HandleButtonAndHide", 400f, -80f);
			Over(Step(tutorial, "Upgrade your house: it gets a second worker."), "House", tutorial, "HandleButtonAndHide", -400f, 0f);
			Step(tutorial, "Well done!", "Next");
			return tutorial;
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

		static TutorialImplementation Tutorial07()
		{
			TutorialImplementation07 tutorial = Kit.Prefab("Tutorial07").AddComponent<TutorialImplementation07>();
			Over(Step(tutorial, "Gather the far wood."), "Wood", tutorial, "OnTutorialButton_Clicked", 1000f, 0f);
			Over(Step(tutorial, "Use the speed boost: your workers run twice as fast."), "Boost", tutorial, "ObjButton_Clicked", -700f, -450f);
			Step(tutorial, "Boosts fill up again after a while.", "Next");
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

		static TutorialImplementation Tutorial10()
		{
			TutorialImplementation10 tutorial = Kit.Prefab("Tutorial10").AddComponent<TutorialImplementation10>();
			Step(tutorial, "The hall trades one resource for another.", "Next");
			Over(Step(tutorial, "Click the hall to trade your wood for stone."), "Hall", tutorial, "OnHallBtn_clicked", 400f, 250f);
			Step(tutorial, "You traded your wood for stone.", "Next");
			return tutorial;
		}

		/// <summary>
		/// A tutorial that waits for an enemy: the first step's button (sending `then`) lets the player play
		/// on; when the enemy comes, the arrow goes over it and the second step shows the tip, a button over
		/// the point (x, y) where the enemy stands; the third step's OK lets the player play on until the
		/// enemy is gone; the last one ends the tutorial.
		/// </summary>
		static TutorialImplementation EnemyTutorial<T>(string name, string first, string then, string third, float x, float y) where T : TutorialImplementation
		{
			T tutorial = Kit.Prefab(name).AddComponent<T>();
			Step(tutorial, first, then);
			Transform tip = Step(tutorial, "Here it is: click it.");
			Kit.Set(tutorial, "arrow", Kit.Sprite(tip, "Arrow", "tutorial_arrow").transform, "tip", Kit.Item(tip, "Tip", tutorial, "OnTip_clicked", x, y).transform);
			Step(tutorial, third, "HideCurrent");
			Step(tutorial, "Well done!", "Next");
			return tutorial;
		}

		/// <summary>The chest tutorial: its hint shows while it waits, the tip and the arrow only once the chest is there.</summary>
		static TutorialImplementation ChestTutorial()
		{
			ChestTutorial tutorial = Kit.Prefab("ChestTutorial").AddComponent<ChestTutorial>();
			Transform hint = Step(tutorial, "A chest may come: open it for resources.");
			tutorial.arrow = Kit.Sprite(hint, "Arrow", "tutorial_arrow").transform;
			tutorial.tip = Kit.Item(hint, "Tip", tutorial, "OnTip_Clicked", -400f, -250f).transform;
			Step(tutorial, "Click it twice more to open it.", "Next");
			return tutorial;
		}
	}
}
