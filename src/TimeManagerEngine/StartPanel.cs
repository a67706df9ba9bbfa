/*
 * On every enable, fills the level start window with the level title, the level intro text, a
 * world picture chosen by level number, and the non-empty tasks with their target amounts. OK
 * hides the window and shows the game panel.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class StartPanel : wqWindowCustomClip
	{
		public tk2dTextMesh textTitle;
		public tk2dTextMesh startLevelText;
		public tk2dSpriteCollectionData startPicturesAtlas;
		public tk2dBaseSprite startPictureSprite;
		public tk2dTextMesh[] tasks;
		
		private int i;
			
		void OnEnable()
		{
			textTitle.text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header"), Player.Instance.CurrentLevel);
			textTitle.Commit();
			
			// The key pads the level number to two digits, so level 7 looks up start_txt_level07.
			startLevelText.text = LocalizationManager.GetLocalizedString("start_txt_level" + Player.Instance.CurrentLevel.ToString("00"));
			startLevelText.Commit();

			string strAtlasSprName;
			// Levels up to 13 use the first world picture, 14 to 25 the second, 26 to 37 the
			// third, and any higher level the fourth; level 20, for example, gets sp_world02.
			if (Player.I.CurrentLevel <= 13)
				strAtlasSprName = "sp_world01";
			else if (Player.I.CurrentLevel <= 25)
				strAtlasSprName = "sp_world02";
			else if (Player.I.CurrentLevel <= 37)
				strAtlasSprName = "sp_world03";
			else
				strAtlasSprName = "sp_world04";

			startPictureSprite.SetSprite(startPicturesAtlas, strAtlasSprName);

			
			for (i = 0; i < TaskManager.Instance.taskType.Length; ++i)
			{
                tasks[i].transform.parent.gameObject.SetActive(false);

				if (TaskManager.Instance.taskType[i] != GameConsts.Task.Empty)
				{
					tasks[i].text = "^c620F" + LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) + 
                        "^c00DF (" + TaskManager.Instance.taskAmount[i] + ")";
					tasks[i].Commit();

                    tasks[i].transform.parent.gameObject.SetActive(true);
				}
			}
		}


		public void OnButtonOk_Click()
		{
			GameGUIManager.Instance.windowManager.HideWnd(this, true); // true means hide with animation
			GameGUIManager.Instance.ShowGamePanel();
		}
	}
}
