/*
 * Tutorial step that advances after three queue-button clicks, and immediately after each
 * dequeue-button click.
 */
namespace TimeManagerEngine
{

	public class TutorialImplementation09 : TutorialImplementation
	{

		private int resourcesPicked = 0;

		public void OnActionQueueButton_Clicked (tk2dUIItem btn)
		{
			ObjButton_Clicked (btn);
			resourcesPicked++;
			// Exact match, so only the third click advances.
			if (resourcesPicked == 3)
			{
				Next();
			}
		}

		public void OnActionDequeuButton_Clicked (tk2dUIItem btn)
		{
			ObjButton_Clicked (btn);
			Next ();
		}
	}
}
