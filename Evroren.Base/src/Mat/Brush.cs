using System.Drawing;
using System.Drawing.Drawing2D;

namespace Evroren.Base.Mat
{
	/// <summary>
	/// Brush helpers.
	/// </summary>
	public static class Brush
	{
		/// <summary>
		/// The colour of a brush: a solid brush's colour, the middle of a linear gradient, black
		/// for any other brush.
		/// </summary>
		public static System.Drawing.Color Color(System.Drawing.Brush brush)
		{
			SolidBrush solid = brush as SolidBrush;
			if (solid != null)
				return solid.Color;
			LinearGradientBrush linear = brush as LinearGradientBrush;
			if (linear != null)
			{
				System.Drawing.Color[] colors = linear.LinearColors;
				return LerpColor(colors[0], colors[1], 0.5f);
			}
			return System.Drawing.Color.Black;
		}

		/// <summary>
		/// A solid brush whose colour is blended from that of <c>a</c> (t=0) to that of <c>b</c> (t=1).
		/// </summary>
		public static SolidBrush Lerp(System.Drawing.Brush a, System.Drawing.Brush b, float t)
		{
			return new SolidBrush(LerpColor(Color(a), Color(b), t));
		}

		static System.Drawing.Color LerpColor(System.Drawing.Color a, System.Drawing.Color b, float t)
		{
			return System.Drawing.Color.FromArgb(LerpByte(a.A, b.A, t), LerpByte(a.R, b.R, t), LerpByte(a.G, b.G, t), LerpByte(a.B, b.B, t));
		}

		static int LerpByte(int a, int b, float t)
		{
			int v = (int)System.Math.Round(a + (b - a) * t);
			return v < 0 ? 0 : (v > 255 ? 255 : v);
		}

		/// <summary>
		/// Refits a linear gradient brush, defined on its own rectangle, to <c>rect</c>: the
		/// gradient then spans <c>fraction</c> of the rectangle's width and height around its
		/// centre (1 = exactly the rectangle). Other brushes come back as they are. The last
		/// result is kept and returned again while brush, rectangle and fraction stay the same.
		/// </summary>
		public static System.Drawing.Brush SetGradientRectangle(System.Drawing.Brush brush, RectangleF rect, float fraction)
		{
			LinearGradientBrush linear = brush as LinearGradientBrush;
			if (linear == null)
				return brush;
			if (linear == lastSource && rect == lastRect && fraction == lastFraction)
				return lastResult;

			RectangleF src = linear.Rectangle;
			float w = rect.Width * fraction, h = rect.Height * fraction;
			float x = rect.X + 0.5f * (rect.Width - w), y = rect.Y + 0.5f * (rect.Height - h);
			PointF[] pts;
			using (Matrix m = new Matrix())
			{
				// The brush's transform (which holds its gradient angle) followed by the map of its
				// rectangle onto the target; matrix calls apply to points in reverse order.
				m.Translate(x, y);
				m.Scale(src.Width != 0 ? w / src.Width : 1f, src.Height != 0 ? h / src.Height : 1f);
				m.Translate(-src.X, -src.Y);
				using (Matrix t = linear.Transform)
					m.Multiply(t);
				// In brush space the colour runs from the left to the right edge of the rectangle.
				pts = new PointF[] { new PointF(src.Left, src.Top), new PointF(src.Right, src.Top), new PointF(src.Left, src.Bottom) };
				m.TransformPoints(pts);
			}
			// The mapped left edge is a line of equal colour; the gradient runs along its normal
			// from the start point to the line through the mapped end point.
			float dx = pts[2].X - pts[0].X, dy = pts[2].Y - pts[0].Y;
			float nx = -dy, ny = dx, nn = nx * nx + ny * ny;
			float k = nn > 0 ? ((pts[1].X - pts[0].X) * nx + (pts[1].Y - pts[0].Y) * ny) / nn : 0;
			PointF end = nn > 0 ? new PointF(pts[0].X + k * nx, pts[0].Y + k * ny) : pts[1];
			if (end == pts[0])
				end = new PointF(end.X + 1, end.Y);
			System.Drawing.Color[] colors = linear.LinearColors;
			// Built over the target rectangle with the gradient's angle: a brush from two points on a
			// vertical line has a zero-width rectangle, which libgdiplus cannot fill with.
			float angle = (float)(System.Math.Atan2(end.Y - pts[0].Y, end.X - pts[0].X) * 180 / System.Math.PI);
			LinearGradientBrush fitted = new LinearGradientBrush(new RectangleF(x, y, w, h), colors[0], colors[1], angle);
			fitted.WrapMode = linear.WrapMode;
			fitted.GammaCorrection = linear.GammaCorrection;
			lastSource = linear; lastRect = rect; lastFraction = fraction; lastResult = fitted;
			return fitted;
		}

		static LinearGradientBrush lastSource;
		static RectangleF lastRect;
		static float lastFraction;
		static System.Drawing.Brush lastResult;
	}
}
