namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Available FPS Counter operation modes.
	/// </summary>
	public enum OperationMode : byte
	{
		/// <summary>
		/// Runtime extremely simplified mode. Displays plain FPS value without any 
		/// appearance settings, announcers or UI anchors.
		/// </summary>
		Disabled = 0,

		/// <summary>
		/// Behind the scenes mode with minimum overhead. Displays plain FPS value without any 
		/// appearance settings, announcers or UI anchors.
		/// </summary>
		Background = 1,

		/// <summary>
		/// Normal mode, available only in the editor. Makes full use of all the plugin features,
		/// displays performance, warnings, memory data and more.
		/// </summary>
		Normal = 2
	}
}
