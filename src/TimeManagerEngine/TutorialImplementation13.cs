/*
 * Chest tutorial step. In mode 1 of the selected profile it sets the step index to 0 and waits for
 * a chest at once; otherwise it sets the index to -1 and defers to the base launch. A created
 * chest blocks the UI, shows the tip, pins the arrow above the chest and advances after two
 * seconds. Chest destruction also advances, and clicking the tip moves the arrow back under it and
 * advances.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
	public class TutorialImplementation13 : TutorialImplementation
	{
		private bool chestCreatedHandlerCalled = false;
		[SerializeField]
		private Transform arrow = null;
		[SerializeField]
		private Transform tip = null;
		
		/// <summary>
		/// Subscriptions made here are undone in OnDisable, and the creation handler also removes
		/// itself on the first chest.
		/// </summary>
		private void WaitChest ()
		{
			HideCurrent ();
			chestCreatedHandlerCalled = false;
			EnemyManager.I.chestCreated_event += ChestCreated_handler;
			EnemyManager.I.chestDestoyed += Next;
		}
		private void OnDisable ()
		{
			if (!chestCreatedHandlerCalled && EnemyManager.Inited)
				EnemyManager.I.chestCreated_event -= ChestCreated_handler;
			if (EnemyManager.Inited)
				EnemyManager.I.chestDestoyed -= Next;
		}
		
		public override void Launch ()
		{
			// The selected profile's currentMode chooses the path, so mode 1 gives index 0 and
			// immediate chest waiting.
			if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentMode == 1) {
				curTutorialIndex = 0;
				WaitChest();
			} else {
				curTutorialIndex = -1;
				base.Launch ();
			}
		}
		
		
		protected override void HideCurrent ()
		{
			base.HideCurrent();
			GameGUIManager.I.UIBlockerSetActive(false);
		}
		
		private void ChestCreated_handler (Chest chest)
		{
			chestCreatedHandlerCalled = true;
			GameGUIManager.I.UIBlockerSetActive(true);
			EnemyManager.I.chestCreated_event -= ChestCreated_handler;
			arrow.gameObject.SetActive (true);
			tip.gameObject.SetActive (true);
			arrow.parent = chest.transform;
			arrow.localPosition = new Vector3 (0f, 200f, 90f);
			StartCoroutine (Waiter ());
		}
		
		private IEnumerator Waiter ()
		{
			yield return new WaitForSeconds (2f);
			Next ();
		}
		
		private void OnTip_clicked (tk2dUIItem btn)
		{
			arrow.parent = tip.transform;
			ObjButton_Clicked(btn);
			Next();
		}
	}
}
