using System;
using TimeManagerEngine;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TimeManagerEngine
{
	/// <summary>
	/// Extras panel.
	/// </summary>
	public class ExtrasPanel : wqWindowCustomClip
	{
		#region Serialized Fields
		[SerializeField] tk2dSpriteButton cancelButton;

		[SerializeField] tk2dSpriteButton extrasMusicButton;
		[SerializeField] tk2dSpriteButton extrasArtButton;
		#endregion
		

		#region Methods

		/// <summary>
		/// Raises the start show event.
		/// </summary>
		protected override void OnStartShow()
		{
			base.OnStartShow();
		}


		/// <summary>
		/// Raises the button cancel clicked event.
		/// </summary>
		public void OnButtonCancel_Clicked()
		{
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}
		#endregion
	}
}
