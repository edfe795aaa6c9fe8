/*
 * Chart item that draws a straight line between two points, each given as angle and radius. The
 * pen is prepared for non-screen output when needed, and a null pen skips drawing.
 */
using System.Drawing;
using Evroren.Base.Gui;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	[Options("Look")]
	public class ChartLine : ChartItem
	{
		public float Angle0;
		public float Radius0;
		public float Angle1;
		public float Radius1;
		public Pen Pen;

		public override void Draw(ChartView view)
		{
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
			Pen pen = Evroren.Base.Mat.Pen.Prepare(Pen, !forscreen);

			if (pen != null)
				view.DrawLine(pen, Angle0, Radius0, Angle1, Radius1);
		}
	}
}
