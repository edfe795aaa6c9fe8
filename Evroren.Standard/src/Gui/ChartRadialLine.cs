/*
 * Chart item that draws a line along one Angle from Radius0 out to Radius1. The pen is prepared
 * with a non-screen flag, and nothing is drawn when that yields null.
 */
using System.Drawing;
using Evroren.Base.Gui;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	[Options("Look")]
	public class ChartRadialLine : ChartItem
	{
		public float Angle;
		public float Radius0;
		public float Radius1;
		public Pen Pen;

		public override void Draw(ChartView view)
		{
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
			Pen pen = Evroren.Base.Mat.Pen.Prepare(Pen, !forscreen);

			if (pen != null)
				view.DrawRadialLine(pen, Angle, Radius0, Radius1);
		}
	}
}
