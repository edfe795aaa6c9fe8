using System.Collections.Generic;
using System.Drawing;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// One cell of a <see cref="Table"/>: a rectangle of grid cells with a background and a
	/// marked-up text (see <see cref="DisplayFont"/>).
	/// </summary>
	public class TableItem
	{
		/// <summary>
		/// Cells of one group form a block; a wider gap separates neighbours of different groups.
		/// </summary>
		public int Group { get; set; }
		/// <summary>Column, row, width in columns and height in rows.</summary>
		public Rectangle CellRect { get; set; }
		public Brush BackBrush { get; set; }
		/// <summary>The text colour; null is black.</summary>
		public Brush TextBrush { get; set; }
		/// <summary>False keeps TextBrush where printing would draw the text black.</summary>
		public bool TextBlackable { get; set; } = true;
		/// <summary>Marked-up text, or null.</summary>
		public string Text { get; set; }
		public StringAlignment HAlignment { get; set; } = StringAlignment.Center;
		/// <summary>Text size relative to the table's.</summary>
		public float TextScale { get; set; } = 1f;
		/// <summary>The cells highlighted while the mouse is over this one, or null.</summary>
		public List<TableItem> AutoHighlightItems { get; set; }
	}
}
