namespace TimeManagerEngine
{
	using UnityEngine;

	/// <summary>
	/// Welcome label.
	/// </summary>
	public class WelcomeLabel : MonoBehaviour
	{
		public tk2dTextMesh label;


		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake()
		{
			Player.Instance.event_selectedIdChanged += UpdateLabel;

			UpdateLabel(Player.Instance.SelectedId);
		}


		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy()
		{
			Player.Instance.event_selectedIdChanged -= UpdateLabel;
		}


		/// <summary>
		/// Updates the label.
		/// </summary>
		/// <param name="id">Identifier.</param>
		void UpdateLabel(string id)
		{
			string text = LocalizationManager.GetLocalizedString("title_txt_hello");
			if (id != null)
			{
				text += id;
			}

			label.text = text;
		}
	}
}
