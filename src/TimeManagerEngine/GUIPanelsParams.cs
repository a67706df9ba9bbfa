/*
 * Global slots for the confirm and message panels' titles, bodies and button callbacks; each
 * assignment replaces the last one, and the strings start empty rather than null.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public static class GUIPanelsParams
	{
		public delegate void PanelButtonClick();

		public static PanelButtonClick OnConfirmYes;
		public static PanelButtonClick OnConfirmNo;
		public static PanelButtonClick OnMessageOk;
		public static string confirmTitle = string.Empty;
		public static string confirmBody = string.Empty;
		public static string messageTitle = string.Empty;
		public static string messageBody = string.Empty;
}

} // namespace TimeManagerEngine
