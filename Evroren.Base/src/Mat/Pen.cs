using System.Drawing.Drawing2D;

namespace Evroren.Base.Mat
{
	/// <summary>
	/// Pen helpers.
	/// </summary>
	public static class Pen
	{
		/// <summary>
		/// The pen to draw with. For the screen (<c>forPaper</c> false) the pen itself; for paper
		/// or black and white a black copy of it (same width, dashes and caps). A pen that is
		/// invisible (fully transparent colour) stays invisible on paper: null is returned, and
		/// the caller then skips the line. Null gives null.
		/// </summary>
		public static System.Drawing.Pen Prepare(System.Drawing.Pen pen, bool forPaper)
		{
			if (pen == null || !forPaper)
				return pen;
			if (pen.PenType == PenType.SolidColor && pen.Color.A == 0)
				return null;
			System.Drawing.Pen black = (System.Drawing.Pen)pen.Clone();
			black.Color = System.Drawing.Color.Black;
			return black;
		}
	}
}
