namespace CodeStage.AdvancedFPSCounter.Labels
{
	/// <summary>
	/// Distinguish various in-game text label anchor points.
	/// </summary>
	public enum LabelAnchor : byte
	{
		/// <summary>
		/// Upper left corner of the screen.
		/// </summary>
		UpperLeft = 0, 

		/// <summary>
		/// Upper right corner of the screen.
		/// </summary>
		UpperRight = 1, 

		/// <summary>
		/// Lower left corner of the screen.
		/// </summary>
		LowerLeft = 2, 

		/// <summary>
		/// Lower right corner of the screen.
		/// </summary>
		LowerRight = 3,

		/// <summary>
		/// Upper center of the screen.
		/// </summary>
		UpperCenter = 4,

		/// <summary>
		/// Lower center of the screen.
		/// </summary>
		LowerCenter = 5
	}
}
