namespace CodeStage.AdvancedFPSCounter
{
	/// <summary>
	/// Represents current performance level: Normal, Warning or Critical.
	/// </summary>	
	public enum FPSLevel : byte
	{
		/// <summary>
		/// Normal performance level: current FPS is higher than FPSCounter.effectiveWarningFPS.
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Warning performance level: current FPS is lower than FPSCounter.effectiveWarningFPS and higher or equals than FPSCounter.effectiveCriticalFPS.
		/// </summary>
		Warning = 1,

		/// <summary>
		/// Critical performance level: current FPS is lower than FPSCounter.effectiveCriticalFPS.
		/// </summary>
		Critical = 2
	}
}
