/*
 * Tutorial step that waits for a hall's work to finish: the hall button click finds the Hall
 * behind the button, subscribes to its work-finished event, and that handler unsubscribes and
 * advances.
 */
namespace TimeManagerEngine
{
	public class TutorialImplementation10 : TutorialImplementation
	{
		
		private Hall cachedHall = null;

		private bool workFinishedEventAssociated = false;

		private void Start()
		{
			workFinishedEventAssociated = false;
		}


		private void OnDisable()
		{
			// Removes the handler only while a subscription is live.
			if (cachedHall != null && workFinishedEventAssociated)
			{
				workFinishedEventAssociated = false;
				cachedHall.workFinished_event -= WorkFinished_handler;;
			}
		}

		private void OnHallBtn_clicked (tk2dUIItem btn)
		{

			UnityEngine.RaycastHit[] hits;
			// The ray runs 1000 units along the button's forward axis, and the loop keeps the
			// first hit carrying a Hall.
			hits = UnityEngine.Physics.RaycastAll (btn.transform.position, btn.transform.forward, 1000f);
			for (int i = 0; i < hits.Length; i++)
			{
				cachedHall = hits[i].collider.GetComponent<Hall> ();
				if (cachedHall != null)
				{
					break;
				}
			}

			ObjButton_Clicked (btn);

			HideCurrent ();
			workFinishedEventAssociated = true;
			cachedHall.workFinished_event += WorkFinished_handler;
			GameGUIManager.I.UIBlockerSetActive(false);
		}
		private void WorkFinished_handler ()
		{
			
			workFinishedEventAssociated = false;
			cachedHall.workFinished_event -= WorkFinished_handler;;
			Next ();
		}

	}
}
