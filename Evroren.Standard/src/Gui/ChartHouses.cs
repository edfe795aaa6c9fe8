using Evroren.Base.Sys;
using Evroren.Base.Gui;
using Evroren.Base.Mat;
using Evroren.Base.Astro;

namespace Evroren.Standard.Gui {

	/// <summary>Ring drawer for the dividers of the 12 houses.</summary>

	[Options("Look")]
	public class ChartHouses: ChartRing {

		// Pens and Brushes

		/// <summary>Pen for drawing the house separators.</summary>
		public System.Drawing.Pen SeparatorPen;
		/// <summary>Float value for the radius of the house symbols.</summary>
		public float SymbolCenterRadius;
		/// <summary>Float value for the scale of the house symbols.</summary>
		public float SymbolScale;
		/// <summary>Brush for drawing the house symbols.</summary>
		public System.Drawing.Brush SymbolBrush;

		// Graphics

		/// <summary>Draw the ring into a <c>ChartView</c>.</summary>
		/// <remarks>3.5.5/10.5.0</remarks>
		public override void Draw (
			ChartView view
			) {
			// Rings are drawn only for the house elements the chart type includes; a house not
			// included still gets its separator line when it follows an included one.
			base.Draw(view);
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
			System.Drawing.Pen pen = Evroren.Base.Mat.Pen.Prepare(SeparatorPen, !forscreen);

			// Houses run 1 to 12; house 12 takes house 1 as its next, so the last sector closes
			// the circle.
			for (int i = 1; i <= 12; i++) {
				Element curatt = view.CurHoroscope.GetElement(Astro.Element.HouseTypes[i]);
				if (view.Type.Elements.ContainsType(curatt.Type)) {
					// next house
					Element nextatt = view.CurHoroscope.GetElement(
						Astro.Element.HouseTypes[i < 12 ? i + 1 : 1]);

					// line between houses
					float longitude = (float)((Astro.IGeocentric)curatt).Longitude;
					float nextlongitude = (float)((Astro.IGeocentric)nextatt).Longitude;
					if (pen != null) {
						// separator of current house
						view.DrawRadialLine(pen, longitude, InnerRadius, OuterRadius);
						// separator of next house, in case it is not a main attribute
						if (!view.Type.Elements.ContainsType(nextatt.Type)) {
							// Without this line a house missing from the chart type would leave
							// its own start edge undrawn, since only included houses draw their
							// separator.
							view.DrawRadialLine(pen, nextlongitude,
								InnerRadius, OuterRadius);
						}
					}

					// house symbol
					if (SymbolBrush != null) {
						// The symbol sits at the angular midpoint of the house, e.g. cusps 350 and
						// 20 give 5 through Angle.Lerp rather than 185 from a plain average.
						view.DrawSymbol(curatt.Type.Symbol,
							(forscreen ? SymbolBrush : System.Drawing.Brushes.Black),
							(float)Evroren.Base.Mat.Angle.Lerp(longitude, nextlongitude, 0.5), SymbolCenterRadius,
							SymbolScale, null);
					}
				}
			}
		}
	}
}
