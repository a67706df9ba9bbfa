/*
 * Window for entering a new profile name. Each show clears the field, and when no profiles exist
 * yet it disables Cancel so a first profile must be created. OK trims the name and reports an
 * empty or duplicate name through MessagePanel, whose OK returns here. Otherwise it adds the
 * player and moves on to ModePanel.
 */
using UnityEngine;
using TimeManagerEngine;


namespace TimeManagerEngine
{
	/// <summary>
	/// New player panel.
	/// </summary>
	public class NewPlayerPanel : wqWindowCustomClip
	{
		#region Serialized Fields
		[SerializeField] tk2dSpriteButton cancelButton;

		[SerializeField] tk2dUITextInput nameInput;
		#endregion

		#region Methods
		protected override void Awake()
		{
			base.Awake();
			// Placeholder shown while the field is empty, set once from the localized strings.
			nameInput.emptyDisplayText = LocalizationManager.GetLocalizedString("profiles_dlg_type_here");
		}

		/// <summary>
		/// Raises the start show event.
		/// </summary>
		protected override void OnStartShow()
		{
			nameInput.Text = string.Empty;

			// Cancel leads back to PlayersPanel, so it is enabled only when a profile already
			// exists.
			if (Player.Instance.Ids.Count <= 0)
			{
				cancelButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
			else
			{
				cancelButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}

			base.OnStartShow();
		}


		/// <summary>
		/// Raises the button ok clicked event.
		/// </summary>
		public void OnButtonOk_Clicked()
		{
			// Trimming makes a name of only spaces count as empty.
			string name = nameInput.Text.Trim();

			if (!string.IsNullOrEmpty(name))
			{
				if (Player.Instance.Ids.Contains(name))
				{
					GUIPanelsParams.messageTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_error");
					GUIPanelsParams.messageBody = LocalizationManager.GetLocalizedString("profiles_dlg_exist");
					// The message texts and callback pass through static GUIPanelsParams; the
					// return skips adding the player and the switch to ModePanel.
					GUIPanelsParams.OnMessageOk = OnMessageOk_Clicked;

					MainMenuManager.Instance.windowManager.ChangeWndTo("MessagePanel");
					return;
				}

				Player.I.AddPlayer(name);
			}
			else
			{
				GUIPanelsParams.messageTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_error");
				GUIPanelsParams.messageBody = LocalizationManager.GetLocalizedString("profiles_dlg_name_empty");
				GUIPanelsParams.OnMessageOk = OnMessageOk_Clicked;

				MainMenuManager.Instance.windowManager.ChangeWndTo("MessagePanel");
				return;
			}

			MainMenuManager.Instance.windowManager.ChangeWndTo("ModePanel");
		}


		/// <summary>
		/// Raises the button cancel clicked event.
		/// </summary>
		public void OnButtonCancel_Clicked()
		{
			MainMenuManager.Instance.windowManager.ChangeWndTo("PlayersPanel");
		}


		/// <summary>
		/// Raises the message ok clicked event.
		/// </summary>
		public void OnMessageOk_Clicked()
		{
			MainMenuManager.Instance.windowManager.ChangeWndTo("NewPlayerPanel");
		}
		#endregion
	}
}
