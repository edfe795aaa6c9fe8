/*
 * Bit flags naming the parts a date-time control shows; the combined members are unions of the
 * single bits.
 */
using System;

namespace Evroren.Base.Gui
{
	/// <summary>The parts a DateTimeControl shows.</summary>
	[Flags]
	public enum DateTimeItems
	{
		None = 0,
		Date = 1,
		Time = 2,
		TimeZone = 4,
		Place = 8,
		DateTime = Date | Time,
		DateTimePlace = Date | Time | Place,
		All = Date | Time | TimeZone | Place
	}
}
