/*
 * Shows a localized title and body for an achievement element in a popup placed above or below
 * that element. Show fills both labels, moves this object and activates the panel; Hide only
 * deactivates the panel.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class AchievementDescription : wqLocalSingletonBehaviour<AchievementDescription>
	{
		public tk2dTextMesh titleLabel;
		public tk2dTextMesh bodyLabel;
		public GameObject panel;
		private Vector3 targetPos = Vector3.zero;
		private string strTitle = string.Empty;
		private string strBody = string.Empty;
		private const float ACHIEVEMENT_DESCRIPTION_Y_OFFSET = 180f;

		public void Show(AchievementElement targetObj, float offsetDirection)
		{
			GameConsts.GetTrophieStrings(targetObj.type, out strTitle, out strBody);
			titleLabel.text = LocalizationManager.GetLocalizedString(strTitle);
			titleLabel.Commit();
			bodyLabel.text = LocalizationManager.GetLocalizedString(strBody);
			bodyLabel.Commit();

			targetPos = targetObj.transform.position;
			targetPos.z = this.transform.position.z;
			// An offsetDirection of 1 puts the panel 180 units above the element's y, and -1 puts
			// it 180 units below.
			targetPos.y += offsetDirection * ACHIEVEMENT_DESCRIPTION_Y_OFFSET;
			this.transform.position = targetPos;
			panel.SetActive(true);
		}
		
		public void Hide()
		{
			panel.SetActive(false);
		}
	}
}
