/*
 * Base for chart items placed by position and alignment. Subclasses call BeginDraw to get the
 * anchor point and, in pixel mode, switch to the canvas transform, draw, then call EndDraw to
 * restore ChartTransform; the calls must be paired.
 */
using System.Drawing;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;

namespace DradaVan
{
    [Options("Look")]
    public abstract class ChartMediaItem : ChartItem
	{
		/* Public Fields */

		public bool InPixels;
		public float PositionX;
		public float PositionY;
		public StringAlignment PositionHAlign;
		public StringAlignment PositionVAlign;
		public StringAlignment ContentHAlign;
		public StringAlignment ContentVAlign;

		/* Public Methods */

		public override void Draw(ChartView view)
		{
		}

		/* Protected Methods */

		protected void BeginDraw(ChartView view, out float posx, out float posy)
		{
			posx = PositionX;
			posy = PositionY;

			// Pixel positions are offsets from the canvas rectangle: Near adds to the left or top,
			// Far measures inward from the right or bottom, Center keeps the raw value; e.g.
			// canvas right 800 with PositionX 20 and Far gives 780.
			if (InPixels)
			{
				view.Graphics.Transform = view.CanvasTransform;
				switch (PositionHAlign)
				{
					case StringAlignment.Near:
						posx += view.CanvasRectangle.X;
						break;
					case StringAlignment.Far:
						posx = view.CanvasRectangle.Right - posx;
						break;
				}
				switch (PositionVAlign)
				{
					case StringAlignment.Near:
						posy += view.CanvasRectangle.Y;
						break;
					case StringAlignment.Far:
						posy = view.CanvasRectangle.Bottom - posy;
						break;
				}
			}
			else
			{
				// Chart positions are measured from edges at -1 and 1: PositionX 0.1 gives -0.9
				// with Near and 0.9 with Far.
				switch (PositionHAlign)
				{
					case StringAlignment.Near:
						posx -= 1f;
						break;
					case StringAlignment.Far:
						posx = 1f - posx;
						break;
				}
				switch (PositionVAlign)
				{
					case StringAlignment.Near:
						posy -= 1f;
						break;
					case StringAlignment.Far:
						posy = 1f - posy;
						break;
				}
			}
		}

      	protected void EndDraw(ChartView view)
		{
			// Reset unconditionally, so any translation or scaling a subclass added is also
			// undone.
			view.Graphics.Transform = view.ChartTransform;
		}
    }
}
