using System.Drawing;
using Evroren.Base.Gui;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	[Options("Look")]
	public class ChartFilledCircle : ChartItem
	{
		public float Radius;
		public Brush Brush;

		public override void Draw(ChartView view)
		{
			// Filled circles are drawn only on screen and never otherwise.
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);

			if (forscreen && Brush != null)
				view.FillCircle(Brush, Radius);
		}
	}
}
