/*
 * Tutorial whose launch sets the step index to 0 in profile mode 1, or to -1 otherwise, before
 * advancing.
 */
namespace TimeManagerEngine
{
	public class TutorialLevel3: TutorialImplementation
	{
		public override void Launch ()
		{
			if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentMode == 1) {
				curTutorialIndex = 0;
			} else {
				curTutorialIndex = -1;
			}
			Next();
		}
	}
}
