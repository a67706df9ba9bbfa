using UnityEngine;
using System.Collections.Generic;
using TimeManagerEngine;


namespace TimeManagerEngine
{
	/// <summary>
	/// Players panel.
	/// </summary>
	public class PlayersPanel : wqWindowCustomClip
	{
		#region Public Fields
		public List<tk2dTextMesh> playersElements;
		public List<GameObject> elementsBorders;
		#endregion


		#region Serialized Fields
		[SerializeField] tk2dSpriteButton buttonNew;
		[SerializeField] tk2dSpriteButton buttonDelete;
		#endregion

		Dictionary<tk2dUIItem, tk2dTextMesh> cachedPlayerLabels;

		#region Private Methods
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			cachedPlayerLabels = new Dictionary<tk2dUIItem, tk2dTextMesh>();

			foreach (tk2dTextMesh label in playersElements)
			{
				cachedPlayerLabels.Add(label.GetComponent<tk2dUIItem>(), label);
			}
		}


		/// <summary>
		/// Raises the start show event.
		/// </summary>
		protected override void OnStartShow()
		{
			base.OnStartShow();

			UpdateList();
			UpdateButtons();
		}


		/// <summary>
		/// Updates the list.
		/// </summary>
		void UpdateList()
		{
			int i = 0;

			for (i = 0; i < playersElements.Count; i++)
			{
				playersElements[i].gameObject.SetActive(false);
			}

			i = 0;

			foreach (string id in Player.Instance.Ids)
			{
				if (i < Player.Instance.Ids.Count)
				{
					playersElements[i].gameObject.SetActive(true);
					playersElements[i].text = id;
					elementsBorders[i].SetActive(playersElements[i].text.Equals(Player.Instance.SelectedId));
				}
				else
				{
					playersElements[i].gameObject.SetActive(false);
				}
				i++;
			}
		}


		/// <summary>
		/// Updates the buttons.
		/// </summary>
		void UpdateButtons()
		{
			if (Player.Instance.Ids.Count >= Player.MAX_IDS)
			{
				buttonNew.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
			else
			{
				buttonNew.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
			
			if (Player.Instance.Ids.Count <= 1)
			{
				buttonDelete.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}
			else
			{
				buttonDelete.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
		}


		/// <summary>
		/// Raises the player element clicked event.
		/// </summary>
		/// <param name="item">Item.</param>
		public void OnPlayerElement_Clicked(tk2dUIItem item)
		{
			if (Player.Instance.SelectedId.Equals(cachedPlayerLabels[item].text))
			{
				return;
			}

			Player.I.SelectPlayer(cachedPlayerLabels[item].text);
			
			UpdateList();
		}


		/// <summary>
		/// Raises the button ok clicked event.
		/// </summary>
		public void OnButtonOk_Clicked()
		{
			Player.Instance.Save();
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}


		/// <summary>
		/// Raises the button create clicked event.
		/// </summary>
		public void OnButtonCreate_Clicked()
		{
			wqSingleWindowManager.Instance.wndManager.ChangeWndTo("NewPlayerPanel");
		}


		/// <summary>
		/// Raises the button delete clicked event.
		/// </summary>
		public void OnButtonDelete_Clicked()
		{
			if (Player.Instance.Ids.Count == 1)
			{
				return;
			}

			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("profiles_txt_header_delete_player");
			GUIPanelsParams.confirmBody = string.Format(LocalizationManager.GetLocalizedString("profiles_dlg_delete_confirm"), Player.Instance.SelectedId);

			GUIPanelsParams.OnConfirmYes = OnDeleteConfirm_Yes;
			GUIPanelsParams.OnConfirmNo = OnDeleteConfirm_No;

			wqSingleWindowManager.Instance.wndManager.ChangeWndTo("ConfirmPanel");
		}
		
		
		/// <summary>
		/// Raises the delete confirm yes event.
		/// </summary>
		public void OnDeleteConfirm_Yes()
		{
			wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PlayersPanel");
			Player.I.DeletePlayer();

			UpdateList();
			UpdateButtons();
		}


		/// <summary>
		/// Raises the delete confirm no event.
		/// </summary>
		public void OnDeleteConfirm_No()
		{
			wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PlayersPanel");
		}
		#endregion
	}
}
