/*
 * Per-scene manager that picks and drives the tutorial for the current level. On the first
 * level-started event it unsubscribes, and if tutorials are enabled it instantiates the prefab
 * whose targetLevel matches the player's current level and parents it at local z -10. It then
 * waits for the game time scale to return to 1 before launching it. Turning the tutorial setting
 * on reloads the scene, and turning it off hides the instance and releases the UI blocker.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class TutorialsManager : wqLocalSingletonBehaviour<TutorialsManager>
	{
		[Serializable]
		public class ImplementationPrefabDescription
		{
			public int targetLevel;
			public GameObject targetPrefab;
			public GameObject targePrefabWithTopBanner;
		}

		public bool NeedToLaunchTutorial { get { return needToLaunchTutorial; } set { needToLaunchTutorial = value; } }
		private TutorialImplementation implementation;

		private bool needToLaunchTutorial;

		private bool gameTimeEventAssociated = false;
		
		[SerializeField]
		private ImplementationPrefabDescription[] implementationsPrefabsDescriptions;


		private void Awake()
		{
			base.Awake();
			NeedToLaunchTutorial = false;
			GameLogicManager.I.event_levelStarted += LevelStarted_handler;
		}
		
		private void OnEnable()
		{
			Player.I.event_tutorial_enabled_changed += TutorialEnabledChanged_handler;
		}

		private void LevelStarted_handler (int targetLevel)
		{
			GameLogicManager.I.event_levelStarted -= LevelStarted_handler;
			if (!Player.I.TutorialEnabled)
				return;

			// Matches against Player.I.CurrentLevel, not the targetLevel argument. The first entry
			// with that level wins, and null means the level has no tutorial.
			ImplementationPrefabDescription implementationDescription = Array.Find<ImplementationPrefabDescription>(this.implementationsPrefabsDescriptions, x => x.targetLevel.Equals(Player.I.CurrentLevel));

			if (implementationDescription != null)
			{
				implementation = Instantiate(implementationDescription.targetPrefab).GetComponent<TutorialImplementation>();
				implementation.transform.parent = transform;
				implementation.transform.localPosition = new Vector3(0f, 0f, -10f);

				// Records the subscription so OnDisable removes it only when it was added.
				gameTimeEventAssociated = true;
				AppTimer.I.event_GameTimeScaleChanged += GameTimeScaled_handler;
			}
		}

		private void TutorialEnabledChanged_handler ()
		{
			if (Player.I.TutorialEnabled)
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
			else
			{
				if (implementation != null)
					implementation.gameObject.SetActive(false);
				GameGUIManager.I.UIBlockerSetActive(false);
			}
		}


		private void OnDisable()
		{
			Player.I.event_tutorial_enabled_changed -= TutorialEnabledChanged_handler;
			if (gameTimeEventAssociated)
			{
				gameTimeEventAssociated = false;
				AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
			}
		}

		
		private void GameTimeScaled_handler (float val)
		{
			// Exact float comparison, so only a scale of exactly 1 launches, and the handler then
			// detaches so the launch happens once.
			if (val.Equals (1f))
			{
				AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
				LaunchImplementation ();
			}
		}


		private void LaunchImplementation ()
		{

			if (!Player.I.TutorialEnabled)
				return;

			implementation.Launch ();
		}

		public bool HasImplementationForLevel(int level)
		{
			return (Array.Find<ImplementationPrefabDescription> (this.implementationsPrefabsDescriptions, x => x.targetLevel.Equals (level)) != null);
		}
	}
}
