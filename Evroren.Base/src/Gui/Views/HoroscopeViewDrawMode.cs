namespace Evroren.Base.Gui
{
	/// <summary>
	/// How a view draws: on screen, or for printing.
	/// </summary>
	public enum HoroscopeViewDrawMode
	{
		/// <summary>Screen painting: fills, colours and pens as the look sets them.</summary>
		ForScreen = 0,
		/// <summary>Printing: pens and fills prepared for paper.</summary>
		ForPaper = 1,
		/// <summary>Printing in black only.</summary>
		BlackAndWhite = 2,
	}
}
