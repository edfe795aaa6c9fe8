namespace Evroren.Base.Gui
{
	/// <summary>
	/// How a view draws. Screen painting passes one value, which the chart items test under the
	/// names None, ForScreen, On, Normal and Overall, so these share 0; the printing modes differ.
	/// </summary>
	public enum HoroscopeViewDrawMode
	{
		None = 0,
		ForScreen = 0,
		On = 0,
		Normal = 0,
		Overall = 0,
		/// <summary>Printing: pens and fills prepared for paper.</summary>
		ForPaper = 1,
		/// <summary>Printing in black only.</summary>
		BlackAndWhite = 2,
	}
}
