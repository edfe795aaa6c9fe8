namespace Evroren.Standard.Gui
{
	/// <summary>
	/// Angle formatting using standardized formatting.
	/// </summary>
	public class Angle
	{
		/// <summary>
		/// 1/2 minute.
		/// </summary>
		public const double HalfMinute = 1.0 / 120.0;
		/// <summary>
		/// 1/2 second.
		/// </summary>
		public const double HalfSecond = 1.0 / 7200.0;

		#region Construction

		// Cost can be an issue with this class, so it uses static members to avoid repetetive allocs
		// so it's not thread safe and doesn't use shared code either

		static Angle()
		{
			// assigns format
			strings.SymbolFormat = Properties.Resources.Angle_SymbolFormat;
			strings.SignedSymbolFormat = Properties.Resources.Angle_SignedSymbolFormat;
			strings.EclLongitudeSymbolFormat = Properties.Resources.Angle_EclLongitudeSymbolFormat;
			strings.LatitudeSymbolFormat = Properties.Resources.Angle_LatitudeSymbolFormat;
			strings.SpeedSymbolFormat = Properties.Resources.Angle_SpeedSymbolFormat;
			strings.SmallSpeedSymbolFormat = Properties.Resources.Angle_SmallSpeedSymbolFormat;
			strings.DiameterSymbolFormat = Properties.Resources.Angle_DiameterSymbolFormat;
			strings.SmallDiameterSymbolFormat = Properties.Resources.Angle_SmallDiameterSymbolFormat;
			strings.SecondsSymbolFormat = Properties.Resources.Angle_SecondsSymbolFormat;
			strings.TimeSymbolFormat = Properties.Resources.Angle_TimeSymbolFormat;
			strings.ChartSymbolFormat = Properties.Resources.Angle_ChartSymbolFormat;
		}

		#endregion
		#region Data

		static AngleStrings strings;
		static Base.Astro.Angle angle = new Base.Astro.Angle();
		static Base.Astro.Time time = new Base.Astro.Time();

		#endregion
		#region Util

		/// <summary>
		/// Formats <c>degs</c> as "°X.'Y"Z", inexact third digit.
		/// </summary>
		public static string ToSymbolString(double degs)
		{
			// Adds half a second so the whole seconds shown round instead of cutting off, e.g.
			// 10.99999° shows as 11°0'0".
			angle.Degrees = degs + Angle.HalfSecond;
			return string.Format(strings.SymbolFormat, angle.Degree, angle.Minute, (int)angle.Second);
		}

		/// <summary>
		/// Formats <c>degs</c> as "X°Y.'Z"W", following '+' or '-' depending on sign, inexact fourth digit.
		/// </summary>
		public static string ToSignedSymbolString(double degs)
		{
			angle.Degrees = degs + Angle.HalfSecond;
			return string.Format(strings.SignedSymbolFormat, angle.Degree, angle.Minute, (int)angle.Second, angle.Negative ? "-" : "+");
		}

		/// <summary>
		/// Formats <c>degs</c> as "X&amp;Y.'Z"W", where the modulo of 30 is used to show where in the sign a position is geometrically, inexact fourth digit.
		/// </summary>
		public static string ToEclLongitudeSymbolString(double degs)
		{
			angle.Degrees = degs + Angle.HalfSecond;
			// Degree / 30 picks the sign and SignTypes starts at 1; e.g. 45° gives sign 2 at 15°.
			// This needs degrees in the range 0 to 360; a value that rounds up to 360 is 0° Aries.
			return string.Format(strings.EclLongitudeSymbolFormat, angle.Degree % 30, angle.Minute, (int)angle.Second, Standard.Astro.Element.SignTypes[1 + angle.Degree % 360 / 30].Symbol);
		}

		/// <summary>
		/// Formats <c>degs</c> as "X°Y.'Z"W", where W is north or south depending on sign, inexact fourth digit.
		/// </summary>
		public static string ToLatitudeSymbolString(double degs)
		{
			angle.Degrees = degs + Angle.HalfSecond;
			return string.Format(strings.LatitudeSymbolFormat, angle.Degree, angle.Minute, (int)angle.Second, angle.Negative ? Base.Astro.Latitude.Strings.South : Base.Astro.Latitude.Strings.North);
		}

		/// <summary>
		/// Formats <c>degs</c> as "X°Y.'Z"W", where W is R or ~R depending on sign, inexact fourth digit; fractional degrees not shown due to small speed.
		/// </summary>
		public static string ToSpeedSymbolString(double degs)
		{
			angle.Degrees = degs + Angle.HalfSecond;

			// Below one degree the degree part is left out. Negative speed is shown as R, all
			// others as ~R.
			if (angle.Degree == 0)
				return string.Format(strings.SmallSpeedSymbolFormat, angle.Minute, (int)angle.Second, angle.Negative ? "R" : "~R");
			else
				return string.Format(strings.SpeedSymbolFormat, angle.Degree, angle.Minute, (int)angle.Second, angle.Negative ? "R" : "~R");
		}

		/// <summary>
		/// Formats <c>degs</c> as "X°Y.'Z"", exact fourth digit; fractional degrees not shown due to small diameter.
		/// </summary>
		public static string ToDiameterSymbolString(double degs)
		{
			angle.Degrees = degs;
			// Diameters under a minute are shown as seconds with three decimals, without the
			// half-second offset, since the offset would skew them.
			if (angle.Minute == 0)
			{
				int sec = (int)angle.Second;
				int subsec = (int)((angle.Second - sec) * 1000 + 0.5);
				if (subsec == 1000) { sec++; subsec = 0; }

				return string.Format(strings.SmallDiameterSymbolFormat, sec, subsec);
			}
			else
			{
				angle.Degrees = degs + Angle.HalfSecond;
				return string.Format(strings.DiameterSymbolFormat, angle.Minute, (int)angle.Second);
			}
		}

		/// <summary>
		/// Formats <c>degs</c> as "X"Y'Z", where W is + or - depending on sign, exact fourth digit.
		/// </summary>
		public static string ToSecondsSymbolString(double degs)
		{
			degs *= 60 * 60;

			bool neg = degs < 0;
			if (neg)
				degs = -degs;
			int iwhole = (int)degs;
			// Thousandths are rounded by hand, e.g. 1.2346" gives 1 and 235.
			int isubsec = (int)((degs - iwhole) * 1000 + 0.5); //printf's rounding causes problems with three-digit number otherwise
			if (isubsec == 1000) { iwhole++; isubsec = 0; }

			return string.Format(strings.SecondsSymbolFormat, iwhole, isubsec, neg ? "-" : "+");
		}

		/// <summary>
		/// Formats <c>degs</c> as "X:Y.Z", inexact third digit.
		/// </summary>
		public static string ToTimeSymbolString(double degs)
		{
			// Negative angles are wrapped once, so input from -360 up gives hours 0 to 24: 90° is
			// 6:00:00.
			if (degs < 0)
				degs += 360;
			time.Hours = degs / 360 * 24 + Angle.HalfSecond;
			return string.Format(strings.TimeSymbolFormat, time.Hour, time.Minute, (int)time.Second);
		}

		/// <summary>
		/// Formats <c>degs</c> as "X°Y.'", inexact first digit.
		/// </summary>
		public static string ToChartSymbolString(double degs)
		{
			// Half a minute is added because the chart shows whole minutes only.
			angle.Degrees = degs + Angle.HalfMinute;
			return string.Format(strings.ChartSymbolFormat, angle.Degree, angle.Minute);
		}

		#endregion
	}
}
