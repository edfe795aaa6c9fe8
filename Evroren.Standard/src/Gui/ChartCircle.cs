/*
 * Chart item that draws an unfilled circle of Radius. The pen is prepared with a flag for
 * non-screen output, and a null result draws nothing.
 */
using System.Drawing;
using Evroren.Base.Gui;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	[Options("Look")]
	public class ChartCircle : ChartItem
	{
		public float Radius;
		public Pen Pen;

		public override void Draw(ChartView view)
		{
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
			Pen pen = Evroren.Base.Mat.Pen.Prepare(Pen, !forscreen);

			if (pen != null)
				view.DrawCircle(pen, Radius);
		}
	}
}
