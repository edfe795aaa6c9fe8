using System;
using Evroren.Base.IO;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// An angle kept as sign, whole degrees, minutes and seconds. Setting Degrees splits the
	/// value into the parts; setting a part leaves the others as they are, so the parts may be
	/// filled one by one in any order.
	/// </summary>
	public class Angle
	{
		private bool negative;
		private int degree;
		private int minute;
		private double second;

		/// <summary>
		/// Raised by Location/Birth owners to follow changes.
		/// </summary>
		internal event Action Changed;

		/// <summary>
		/// Signed decimal degrees.
		/// </summary>
		[TaggedDontSave]
		public double Degrees
		{
			get
			{
				double d = degree + minute / 60.0 + second / 3600.0;
				return negative ? -d : d;
			}
			set
			{
				negative = value < 0;
				double d = Math.Abs(value);
				degree = (int)d;
				d = (d - degree) * 60;
				minute = (int)d;
				second = (d - minute) * 60;
				OnChanged();
			}
		}

		/// <summary>
		/// Whole degrees of the absolute value.
		/// </summary>
		public int Degree
		{
			get { return degree; }
			set { if (degree != value) { degree = value; OnChanged(); } }
		}

		/// <summary>
		/// Arc minutes of the absolute value.
		/// </summary>
		public int Minute
		{
			get { return minute; }
			set { if (minute != value) { minute = value; OnChanged(); } }
		}

		/// <summary>
		/// Arc seconds of the absolute value, fractional.
		/// </summary>
		public double Second
		{
			get { return second; }
			set { if (second != value) { second = value; OnChanged(); } }
		}

		/// <summary>
		/// True for a negative angle (south, west).
		/// </summary>
		public bool Negative
		{
			get { return negative; }
			set { if (negative != value) { negative = value; OnChanged(); } }
		}

		internal void CopyTo(Angle target)
		{
			target.negative = negative;
			target.degree = degree;
			target.minute = minute;
			target.second = second;
			target.OnChanged();
		}

		/// <summary>
		/// "D°M'S\"" followed by the given direction letter.
		/// </summary>
		internal string Format(string positive, string negativeText)
		{
			return string.Format("{0}°{1:00}'{2:00}\"{3}", degree, minute, (int)second, negative ? negativeText : positive);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed();
		}
	}

	/// <summary>
	/// Geographic latitude, north positive.
	/// </summary>
	public class Latitude : Angle
	{
		public class Texts
		{
			public string North = "N";
			public string South = "S";
		}

		/// <summary>
		/// The north/south markers.
		/// </summary>
		public static readonly Texts Strings = new Texts();

		public override string ToString()
		{
			return Format(Strings.North, Strings.South);
		}
	}

	/// <summary>
	/// Geographic longitude, east positive.
	/// </summary>
	public class Longitude : Angle
	{
		public class Texts
		{
			public string East = "E";
			public string West = "W";
		}

		/// <summary>
		/// The east/west markers.
		/// </summary>
		public static readonly Texts Strings = new Texts();

		public override string ToString()
		{
			return Format(Strings.East, Strings.West);
		}
	}
}
