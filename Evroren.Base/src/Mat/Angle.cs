using System;

namespace Evroren.Base.Mat
{
	/// <summary>
	/// Angle arithmetic in degrees. Unsigned results lie in [0, 360), signed ones in [-180, 180).
	/// </summary>
	public static class Angle
	{
		/// <summary>
		/// <c>a</c> reduced to [0, 360).
		/// </summary>
		static double Normalize(double a)
		{
			double r = a % 360.0;
			if (r < 0)
				r += 360.0;
			return r >= 360.0 ? 0.0 : r;
		}

		/// <summary>
		/// <c>a</c> reduced to [-180, 180).
		/// </summary>
		public static double NormalizeSigned(double a)
		{
			double r = Normalize(a + 180.0) - 180.0;
			return r >= 180.0 ? -180.0 : r;
		}

		/// <summary>
		/// The signed difference <c>a - b</c> in [-180, 180).
		/// </summary>
		public static double Sub(double a, double b)
		{
			return NormalizeSigned(a - b);
		}

		/// <summary>
		/// The unsigned shortest arc between <c>a</c> and <c>b</c>, in [0, 180].
		/// </summary>
		public static double Distance(double a, double b)
		{
			return Math.Abs(Sub(a, b));
		}

		/// <summary>
		/// <c>a + b</c> in [0, 360); <c>b</c> may be negative.
		/// </summary>
		public static double Add(double a, double b)
		{
			return Normalize(a + b);
		}

		/// <summary>
		/// The opposite direction, <c>a + 180</c> in [0, 360).
		/// </summary>
		public static double Opposite(double a)
		{
			return Normalize(a + 180.0);
		}

		/// <summary>
		/// The point at fraction <c>t</c> of the arc that runs forward (increasing degrees) from
		/// <c>a</c> to <c>b</c>, in [0, 360): Lerp(350, 20, 0.5) is 5.
		/// </summary>
		public static double Lerp(double a, double b, double t)
		{
			return Normalize(a + Normalize(b - a) * t);
		}

		public static double DegToRad(double deg)
		{
			return deg * (Math.PI / 180.0);
		}

		public static double RadToDeg(double rad)
		{
			return rad * (180.0 / Math.PI);
		}
	}
}
