using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evroren.Base.Astro;

namespace Evroren.Standard.Gui
{
	/// <summary>
	/// A normal circular chart (or similar).
	/// </summary>
	public class ChartView : Base.Gui.HoroscopeView
	{
		/// <summary>
		/// The horizontal scale of linear charts.
		/// </summary>
		public const float LinearXScale = 2f;
		/// <summary>
		/// The type of the view.
		/// </summary>
		public new ChartViewType Type { get { return (ChartViewType)base.Type; } }
		/// <summary>
		/// The control which displays the view.
		/// </summary>
		public override Control Control { get { return canvas; } }
		/// <summary>
		/// The optional floating scale of the graphics on the screen. Used when the canvas is resized.
		/// </summary>
		public float ScreenScale = 1f;

		#region Construction

		public ChartView(
			Base.Gui.HoroscopeViewType type
			)
			: base(type)
		{
			canvas = new Base.Gui.Canvas();

			// Uses the normal look's back brush for the control colour even when another look is
			// selected later, so the canvas has a sensible colour before the first paint.
			if (ChartLook.Normal.BackBrush != null)
				canvas.BackColor = Base.Mat.Brush.Color(ChartLook.Normal.BackBrush);

			canvas.Paint += new PaintEventHandler(Paint);
		}

		#endregion
		#region Util

		/// <summary>
		/// Must be called when the view's options have changed.
		/// </summary>
		protected override void OnOptionsChanged()
		{
			canvas.Invalidate();
		}

		/// <summary>
		/// Must be called when the view's horoscope has changed.
		/// </summary>
		protected override void OnHoroscopeChanged()
		{
			canvas.Invalidate();
		}

		/// <summary>
		/// Fills a circle with radius <c>rad</c> using <c>brush</c>.
		/// </summary>
		public void FillCircle(
			Brush brush,
			float rad
			)
		{
			if (Type.Linear)
				graphics.FillRectangle(brush, -LinearXScale, 0.5f - rad, 2 * LinearXScale, rad);
			else
				graphics.FillEllipse(brush, -rad, -rad, 2 * rad, 2 * rad);
		}

		/// <summary>
		/// Draws a circle with radius <c>rad</c> using <c>pen</c>.
		/// </summary>
		public void DrawCircle(
			Pen pen,
			float rad
			)
		{
			if (Type.Linear)
				graphics.DrawLine(pen, -LinearXScale, 0.5f - rad, LinearXScale, 0.5f - rad);
			else
				graphics.DrawEllipse(pen, -rad, -rad, 2 * rad, 2 * rad);
		}

		/// <summary>
		/// Fills a ring with inner radius <c>innerrad</c> and outer radius <c>outerrad</c> using <c>brush</c>.
		/// </summary>
		public void FillRing(
			Brush brush,
			float innerrad,
			float outerrad
			)
		{
			if (Type.Linear)
				graphics.FillRectangle(brush, -LinearXScale, 0.5f - outerrad, 2 * LinearXScale, outerrad - innerrad);
			else
			{
				// The ring is the outer ellipse minus the inner one (alternate fill of both), so the
				// middle stays unfilled and the background shows through. A path, not a region:
				// libgdiplus rasterises regions in chart units before the transform.
				GraphicsPath pinnerelli = new GraphicsPath();
				pinnerelli.AddEllipse(-innerrad, -innerrad, 2 * innerrad, 2 * innerrad);
				GraphicsPath pouterelli = new GraphicsPath();
				pouterelli.AddEllipse(-outerrad, -outerrad, 2 * outerrad, 2 * outerrad);
				pouterelli.AddPath(pinnerelli, false);
				graphics.FillPath(brush, pouterelli);
				pinnerelli.Dispose();
				pouterelli.Dispose();
			}
		}

		/// <summary>
		/// Draws a line from point <c>ang0,rad0</c> to point <c>ang1,rad1</c> using <c>pen</c>.
		/// </summary>
		public void DrawLine(
			Pen pen,
			float ang0,
			float rad0,
			float ang1,
			float rad1
			)
		{
			if (Type.Linear)
			{
				// Maps an angle to x in [-2, 2]: 180° of signed angle is 2 units. The 15° shift
				// moves the strip's left edge by half a sign.
				float x0 = LinearXScale * (float)Base.Mat.Angle.NormalizeSigned(rotation + ang0 - 15) / 180f;
				float x1 = LinearXScale * (float)Base.Mat.Angle.NormalizeSigned(rotation + ang1 - 15) / 180f;
				rad0 = 0.5f - rad0; rad1 = 0.5f - rad1;
				// Two points at the same height would give a flat line lying on the ring, so it is
				// bowed into a curve whose depth is 10% of the x distance.
				if (rad0 == rad1)
				{
					float sep = 0.1f * Math.Abs(x1 - x0);

					graphics.DrawBezier(
						pen,
						new PointF(x0, rad0),
						new PointF(Base.Mat.Common.Lerp(x0, x1, 0.4f), rad0 + sep),
						new PointF(Base.Mat.Common.Lerp(x0, x1, 0.6f), rad1 + sep),
						new PointF(x1, rad1)
						);
				}
				else
					graphics.DrawLine(pen, x0, rad0, x1, rad1);
			}
			else
			{
				double rota0 = Base.Mat.Angle.DegToRad(rotation + ang0);
				// With x = -r·cos and y = r·sin, angle 0 after rotation lies at the left, and angles
				// grow going down the left side.
				float cos0 = (float)Math.Cos(rota0);
				float sin0 = (float)Math.Sin(rota0);
				double rota1 = Base.Mat.Angle.DegToRad(rotation + ang1);
				float cos1 = (float)Math.Cos(rota1);
				float sin1 = (float)Math.Sin(rota1);

				graphics.DrawLine(
					pen,
					-rad0 * cos0,
					rad0 * sin0,
					-rad1 * cos1,
					rad1 * sin1
					);
			}
		}

		/// <summary>
		/// Draws a radial line from point <c>ang,rad0</c> to point <c>ang,rad1</c> using <c>pen</c>.
		/// </summary>
		public void DrawRadialLine(
			Pen pen,
			float ang,
			float rad0,
			float rad1
			)
		{
			if (Type.Linear)
			{
				float x0 = LinearXScale * (float)Base.Mat.Angle.NormalizeSigned(rotation + ang - 15) / 180f;
				graphics.DrawLine(pen, x0, 0.5f - rad0, x0, 0.5f - rad1);
			}
			else
			{
				double rota = Base.Mat.Angle.DegToRad(rotation + ang);
				float cos = (float)Math.Cos(rota);
				float sin = (float)Math.Sin(rota);

				graphics.DrawLine(
					pen,
					-rad0 * cos,
					rad0 * sin,
					-rad1 * cos,
					rad1 * sin
					);
			}
		}

		/// <summary>
		/// Fills a normally closed polygon with points located at <c>angs[i],rads[i]</c> using <c>brush</c>.
		/// </summary>
		public void FillPolygon(
			Brush brush,
			float[] angs,
			float[] rads
			)
		{
			PointF[] polypoints = new PointF[angs.Length];

			for (int i = 0; i < angs.Length; i++)
			{
				if (Type.Linear)
				{
					polypoints[i].X = LinearXScale * (float)Base.Mat.Angle.NormalizeSigned(rotation + angs[i] - 15) / 180f;
					polypoints[i].Y = 0.5f - rads[i];
				}
				else
				{
					double rota = Base.Mat.Angle.DegToRad(rotation + angs[i]);
					float cos = (float)Math.Cos(rota);
					float sin = (float)Math.Sin(rota);

					polypoints[i].X = -rads[i] * cos;
					polypoints[i].Y = rads[i] * sin;
				}
			}

			graphics.FillPolygon(brush, polypoints);
		}

		/// <summary>
		/// Draws the symbol <c>symbol</c> (with outline <c>outlinepen</c>) using <c>brush</c> at point <c>ang,rad</c>.
		/// </summary>
		public void DrawSymbol(
			string symbol,
			Brush brush,
			float ang,
			float rad,
			float scale,
			Pen outlinepen
			)
		{
			if (Type.Linear)
			{
				float x = LinearXScale * (float)Base.Mat.Angle.NormalizeSigned(rotation + ang - 15) / 180f;
				Base.Gui.DisplayFont.DrawString(graphics, symbol, brush, x, 0.5f - rad, scale, StringAlignment.Center, StringAlignment.Center, outlinepen);
			}
			else
			{
				double rota = Base.Mat.Angle.DegToRad(rotation + ang);
				float cos = (float)Math.Cos(rota);
				float sin = (float)Math.Sin(rota);

				Base.Gui.DisplayFont.DrawString(graphics, symbol, brush, -rad * cos, rad * sin, scale, StringAlignment.Center, StringAlignment.Center, outlinepen);
			}
		}

		/// <summary>
		/// Adds <c>relem</c> to the ring in the currently selected look with name <c>ringname</c>.
		/// </summary>
		public void AddSymbolRingElement(
			string ringname,
			ChartSymbolRingElement relem
			)
		{
			ChartSymbolRing ring = look.GetSymbolRing(ringname);

			if (ring != null)
				ring.Elements.Add(relem);
		}

		/// <summary>
		/// Selects the current look based upon type and options.
		/// </summary>
		void SelectLook()
		{
			if (Type.CollationMode == ChartViewCollationMode.ABCollated && HoroscopeB != null)
				look = ChartLook.CollatedA;
			else
			{
				if (Type.RelationRing)
					look = ChartLook.RelationRinged;
				else
					look = ChartLook.Normal;
			}
		}

		#endregion
		#region View

		void Paint(object sender, PaintEventArgs e)
		{
			SelectLook();

			if (look.BackBrush != null)
			{
				// The gradient is fitted to the whole control before the transforms are set, so it
				// fills the canvas in pixels.
				RectangleF prect = new RectangleF(0, 0, canvas.Width, canvas.Height);
				e.Graphics.FillRectangle(Evroren.Base.Mat.Brush.SetGradientRectangle(look.BackBrush, prect, 1f), prect);
			}

			float px = 0.5f * canvas.Width, py = 0.5f * canvas.Height;
			e.Graphics.TranslateTransform(px, py);
			e.Graphics.ScaleTransform(ScreenScale, ScreenScale);
			// canvasTransform holds only centring and ScreenScale; chartTransform below adds the
			// chart radius.
			canvasTransform = e.Graphics.Transform;

			canvasRectangle = new RectangleF(-px / ScreenScale, -py / ScreenScale, canvas.Width / ScreenScale, canvas.Height / ScreenScale);

			float rad;
			if (look.Radius > 0)
				rad = look.Radius;
			else
				rad = 0.97f * Math.Min(px, Type.Linear ? 2 * py : py);

			// Skips a chart too small to draw, which also avoids a zero scale matrix.
			if (rad < 0.01f)
				return;

			if (Type.Linear)
				rad /= 2;

			e.Graphics.ScaleTransform(rad, rad);
			chartTransform = e.Graphics.Transform;

			InternalDraw(e.Graphics, Base.Gui.HoroscopeViewDrawMode.ForScreen);
		}

		/// <summary>
		/// Draws the chart view.
		/// </summary>
		public override void Draw(Graphics pgraphics, RectangleF cliprect, Base.Gui.HoroscopeViewDrawMode drawmode)
		{
			SelectLook();

			// When drawing elsewhere the caller's transform is used as-is, so the caller must
			// already have scaled chart units.
			canvasTransform = chartTransform = pgraphics.Transform;

			InternalDraw(pgraphics, drawmode);
		}
		#endregion
		#region Data

		/// <summary>
		/// The canvas which contains this view.
		/// </summary>
		public Base.Gui.Canvas Canvas { get { return canvas; } }
		/// <summary>
		/// The current graphics context.
		/// </summary>
		public Graphics Graphics { get { return graphics; } }
		/// <summary>
		/// The current draw mode.
		/// </summary>
		public Base.Gui.HoroscopeViewDrawMode DrawMode { get { return drawMode; } }
		/// <summary>
		/// The transform from canvas to screen coordinates. Includes translation and scaling.
		/// </summary>
		public Matrix CanvasTransform { get { return canvasTransform; } }
		/// <summary>
		/// The canvas's rectangle.
		/// </summary>
		public RectangleF CanvasRectangle { get { return canvasRectangle; } }
		/// <summary>
		/// The transform from chart to canvas coordinates. Includes translation and scaling.
		/// </summary>
		public Matrix ChartTransform { get { return chartTransform; } }
		/// <summary>
		/// The horoscope currently being drawn.
		/// </summary>
		public Horoscope CurHoroscope { get { return curHoroscope; } }
		/// <summary>
		/// The selected look for chart drawing.
		/// </summary>
		public ChartLook Look { get { return look; } }
		/// <summary>
		/// Gets the rotation of the current chart, i.e. what's at the chart's left.
		/// </summary>
		public float Rotation { get { return rotation; } }

		#endregion
		#region Impl

		/// <summary>
		/// Counterpart to Paint, called by Draw.
		/// </summary>
		void InternalDraw(Graphics pgraphics, Base.Gui.HoroscopeViewDrawMode drawmode)
		{
			graphics = pgraphics;
			drawMode = drawmode;

			// HoroscopeC and HoroscopeB modes draw only that horoscope; every other mode starts
			// with the main one.
			curHoroscope = Type.CollationMode == ChartViewCollationMode.HoroscopeC ? HoroscopeC : Type.CollationMode == ChartViewCollationMode.HoroscopeB ? HoroscopeB : Horoscope;

			if (curHoroscope == null)
				return;

			// The Asc sits at the chart's left, so its longitude is used negated as rotation. Both
			// collated charts keep this rotation.
			rotation = -(float)(Standard.Astro.Element.GetHouseCalc(curHoroscope).Asc);

			DrawCurHoroscope();

			if (Type.CollationMode == ChartViewCollationMode.ABCollated && HoroscopeB != null)
			{
				// The second chart is drawn with the same rotation but the CollatedB look, so both
				// line up on one Asc.
				look = ChartLook.CollatedB;
				curHoroscope = HoroscopeB;
				DrawCurHoroscope();
			}

			// These are only valid while drawing; clearing them keeps a later helper call from
			// using a stale Graphics.
			curHoroscope = null;
			look = null;
			graphics = null;
		}
		/// <summary>
		/// Draws curHoroscope using look.
		/// </summary>
		void DrawCurHoroscope()
		{
			if (curHoroscope == null)
				return;

			// Elements first add their items to the look's rings; the items are then drawn after
			// this loop.
			foreach (ElementType ptype in Type.Elements.Types)
			{
				Element elem = curHoroscope.GetElement(ptype);

				if (elem is IChartElement)
					((IChartElement)elem).Add(this);
			}

			if (Type.RelationRing)
			{
				foreach (ElementType atype in Type.RingRelatedElements.Types)
				{
					Element elemA = curHoroscope.GetElement(atype);

					foreach (RelationshipType rstype in Type.RingRelationships.Types)
						if (rstype is IChartRelationRingType)
							((IChartRelationRingType)rstype).Add(this, elemA);
				}
			}

			// The look's item lists gain entries each time, so the collated pass draws only what
			// CollatedB gathered.
			foreach (ChartItem item in look.Items)
				item.Draw(this);
		}

		Base.Gui.Canvas canvas;
		Graphics graphics;
		Base.Gui.HoroscopeViewDrawMode drawMode;
		Matrix canvasTransform;
		RectangleF canvasRectangle;
		Matrix chartTransform;
		Horoscope curHoroscope;
		ChartLook look;
		float rotation;

		#endregion
	}
}
