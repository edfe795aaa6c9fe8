using System;
using Evroren.Base.IO;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A time of day, changed in place.
	/// </summary>
	public class Time
	{
		public class Texts
		{
			public string AM = "AM";
			public string PM = "PM";
		}

		/// <summary>
		/// The AM/PM markers.
		/// </summary>
		public static readonly Texts Strings = new Texts();

		private int hour;
		private int minute;
		private double second;

		internal event Action Changed;

		/// <summary>
		/// Hour, 0-23.
		/// </summary>
		public int Hour
		{
			get { return hour; }
			set { if (hour != value) { hour = value; OnChanged(); } }
		}

		public int Minute
		{
			get { return minute; }
			set { if (minute != value) { minute = value; OnChanged(); } }
		}

		/// <summary>
		/// Seconds, fractional.
		/// </summary>
		public double Second
		{
			get { return second; }
			set { if (second != value) { second = value; OnChanged(); } }
		}

		/// <summary>
		/// Decimal hours; setting splits the value into Hour, Minute and Second.
		/// </summary>
		[TaggedDontSave]
		public double Hours
		{
			get { return hour + minute / 60.0 + second / 3600.0; }
			set
			{
				double h = value;
				hour = (int)Math.Floor(h);
				h = (h - hour) * 60;
				minute = (int)Math.Floor(h);
				second = (h - minute) * 60;
				OnChanged();
			}
		}

		/// <summary>
		/// Hour on the 12-hour clock, 1-12.
		/// </summary>
		public int Hour12
		{
			get
			{
				int h = hour % 12;
				return h == 0 ? 12 : h;
			}
		}

		/// <summary>
		/// True from noon on.
		/// </summary>
		public bool PM
		{
			get { return hour >= 12; }
		}

		internal void CopyTo(Time target)
		{
			target.hour = hour;
			target.minute = minute;
			target.second = second;
			target.OnChanged();
		}

		public override string ToString()
		{
			return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, (int)second);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed();
		}
	}
}
