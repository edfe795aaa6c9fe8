/*
 * Draws an image item: the subclass supplies the image, BeginDraw gives the anchor point, ScaleX
 * and ScaleY size the rectangle, content alignment shifts it, and EndDraw restores the transform.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;

namespace DradaVan
{
    [Options("Look")]
    public abstract class ChartImageBase : ChartMediaItem
	{
		/* Public Fields */

		public float ScaleX;
		public float ScaleY;

		/* Protected Methods */

		protected abstract Image GetImage(ChartView view);

		/* Public Methods */

		public override void Draw(ChartView view)
		{
			Image image = GetImage(view);
			if (image == null)
				return;

			float posx, posy;
			BeginDraw(view, out posx, out posy);

			// Example: a 200-pixel-wide image with ScaleX 0.5 gives width 100; Center moves X left
			// by 50, Far by 100, Near keeps posx as the left edge.
			RectangleF rect = new RectangleF(posx, posy, ScaleX * image.Width, ScaleY * image.Height);
			switch (ContentHAlign)
			{
				case StringAlignment.Center:
					rect.X -= 0.5f * rect.Width;
					break;
				case StringAlignment.Far:
					rect.X -= rect.Width;
					break;
			}
			switch (ContentVAlign)
			{
				case StringAlignment.Center:
					rect.Y -= 0.5f * rect.Height;
					break;
				case StringAlignment.Far:
					rect.Y -= rect.Height;
					break;
			}

			// Nearest-neighbour interpolation scales the image without blending pixels.
			view.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			view.Graphics.DrawImage(image, rect);

			EndDraw(view);
		}
    }
}
