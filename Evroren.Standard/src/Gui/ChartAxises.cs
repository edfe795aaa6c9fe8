using System.Drawing;

using Evroren.Base.Sys;
using Evroren.Base.Gui;
using Evroren.Base.Mat;
using Evroren.Base.Astro;
using Brush = System.Drawing.Brush;

namespace Evroren.Standard.Gui {

	/// <summary>Ring drawer for the ecliptical axises.</summary>
	/// <remarks>3.6.4/10.5.0</remarks>

	[Options("Look")]
	public class ChartAxises: ChartRing {

		// Variables

		/// <summary>Pen for drawing the ecliptical axises.</summary>
		public System.Drawing.Pen AxisPen;
		/// <summary>Float value for the length of the arrows.</summary>
		public float ArrowLength;
		/// <summary>Float value for the width of the arrows.</summary>
		public float ArrowWidth;
		/// <summary>Float value for the concaveness of the arrows.</summary>
		public float ArrowConcaveness;

		// Graphics

		/// <summary>Draw the ring into a <c>ChartView</c>.</summary>
		/// <remarks>3.6.4/10.5.0</remarks>
		public override void Draw(
			ChartView view
			) {
			base.Draw(view);
			bool forscreen = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
			System.Drawing.Pen pen = Evroren.Base.Mat.Pen.Prepare(AxisPen, !forscreen);
			if (pen == null) { return; }
			// arrowhead
			Brush brush = new SolidBrush(pen.Color);
			// The arrow's back notch lies at r from the tip, so the axis line stops at OuterRadius
			// minus r and does not poke through the arrowhead; concaveness 0 gives r equal to
			// ArrowLength, a flat back.
			float r = (1 - ArrowConcaveness) * ArrowLength;

			// Main axes get a line plus an arrowhead; their opposite points, drawn below, get a
			// plain line only.
			foreach (ElementType atttyp in Astro.Element.MainAxisTypes) {
				if (view.Type.Elements.ContainsType(atttyp)) {
					Element att = view.CurHoroscope.GetElement(atttyp);
					float longitude = (float)((Astro.IGeocentric)att).Longitude;
					view.DrawRadialLine(pen, longitude, InnerRadius, OuterRadius - r);
					// let pointer appear pointy
					PointF[] arrow = { new PointF(0, -OuterRadius),
						new PointF(-0.5f * ArrowWidth, -OuterRadius + ArrowLength),
						new PointF(0, -OuterRadius + r),
						new PointF(0.5f * ArrowWidth, -OuterRadius + ArrowLength) };
					if (view.Type.Linear) {
						// In a linear chart the arrow is moved sideways by the signed angle scaled
						// to 2 per 180 degrees instead of being rotated; e.g. rotation 0 and
						// longitude 105 give a shift of 1.
						float shift = ChartView.LinearXScale * (float)Evroren.Base.Mat.Angle.NormalizeSigned(
							view.Rotation + longitude - 15) / 180;
						for (int i = 0; i < 4; i++) { arrow[i].X += shift; arrow[i].Y += 0.5f; }
					} else {
						// The arrow is built pointing up at angle zero, so the graphics are
						// rotated to the axis longitude for the wheel layout.
						view.Graphics.RotateTransform(-view.Rotation - longitude - 90);
					}
					view.Graphics.FillPolygon(brush, arrow);
					if (!view.Type.Linear) {
						// The rotation must be undone before the next axis, or each later arrow
						// would be rotated on top of the previous one.
						view.Graphics.Transform = view.ChartTransform;
					}
				}
			}

			// lines
			foreach (ElementType atttyp in Astro.Element.MainAxisOppositeTypes) {
				if (view.Type.Elements.ContainsType(atttyp)) {
					Element att = view.CurHoroscope.GetElement(atttyp);
					float longitude = (float)((Astro.IGeocentric)att).Longitude;
					view.DrawRadialLine(pen, longitude, InnerRadius, OuterRadius);
				}
			}
			brush.Dispose();
		}
	}
}
