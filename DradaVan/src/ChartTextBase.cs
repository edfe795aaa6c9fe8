/*
 * Draws a text item: nothing is drawn without a brush or when the subclass returns null text;
 * otherwise Prefix plus the text is drawn at the BeginDraw point with Scale, content alignment and
 * the optional outline pen.
 */
using System.Drawing;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;

namespace DradaVan
{
	/* Chart text */

    [Options("Look")]
    public abstract class ChartTextBase : ChartMediaItem
	{
		/* Public Fields */

		public float Scale;
		public Brush Brush;
		public Pen OutlinePen;
		public string Prefix;

		/* Protected Methods */

		protected abstract string GetText(ChartView view);

		/* Public Methods */

		public override void Draw(ChartView view)
		{
			if (Brush == null)
				return;

			string text = GetText(view);
			if (text == null)
				return;

			float posx, posy;
			BeginDraw(view, out posx, out posy);

			// A null Prefix concatenates as empty, so only the text is drawn.
			DisplayFont.DrawString(view.Graphics, Prefix + text, Brush, posx, posy,
				Scale, ContentHAlign, ContentVAlign, OutlinePen);

			EndDraw(view);
		}
    }
}
