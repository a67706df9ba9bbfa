using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Achievements panel.
	/// </summary>
	public class AchievementsPanel : wqWindowCustomClip
	{
		#region Methods
		/// <summary>
		/// Raises the start show event.
		/// </summary>
		protected override void OnStartShow()
		{
			base.OnStartShow ();

			AchievementDescription.Instance.Hide();
		}


		/// <summary>
		/// Raises the button ok clicked event.
		/// </summary>
		public void OnButtonOk_Clicked()
		{
			AchievementDescription.Instance.Hide();
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}
		#endregion
	}
}
