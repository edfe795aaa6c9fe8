using System;
using Evroren.Base.Common;
using Evroren.Base.IO;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// The data of a birth (or any moment): date, time, time description, location and place.
	/// Its parts are changed in place; assigning a part copies its values.
	/// </summary>
	public class Birth
	{
		private readonly Date date = new Date();
		private readonly Time time = new Time();
		private readonly TimeDesc timeDesc = new TimeDesc();
		private readonly Location location = new Location();
		private IPlace place;
		private string placeName;

		/// <summary>
		/// Raised when the date, time, time description, location or place changed.
		/// </summary>
		public event DataChangedHandler DataChanged;

		/// <summary>
		/// The place database that place names and zone codes are resolved through; set once
		/// the database has loaded.
		/// </summary>
		public static IPlaceDatabase PlaceDatabase { get; set; }

		public Birth()
		{
			date.Changed += OnDataChanged;
			time.Changed += OnDataChanged;
			location.Changed += OnDataChanged;
			timeDesc.DataChanged += delegate(object sender) { OnDataChanged(); };
		}

		/// <summary>
		/// The chart name.
		/// </summary>
		public string Name { get; set; }

		public Date Date
		{
			get { return date; }
			set { value.CopyTo(date); }
		}

		public Time Time
		{
			get { return time; }
			set { value.CopyTo(time); }
		}

		public TimeDesc TimeDesc
		{
			get { return timeDesc; }
			set { value.CopyTo(timeDesc); }
		}

		public Location Location
		{
			get { return location; }
			set { value.CopyTo(location); }
		}

		/// <summary>
		/// The chosen place of the place database, or null.
		/// </summary>
		[TaggedDontSave]
		public IPlace Place
		{
			get { return place; }
			set { if (place != value) { place = value; OnDataChanged(); } }
		}

		/// <summary>
		/// The place as "Place, country code". Setting it resolves the place through the place
		/// database and sets the place and the location; a name that is not found is kept as it is.
		/// </summary>
		public string PlaceName
		{
			get { return place != null ? place.CodeName : placeName; }
			set
			{
				placeName = value;
				IPlace p = (value != null && PlaceDatabase != null) ? PlaceDatabase.GetPlace(value) : null;
				if (p != null)
					p.SetBirth(this);
				else
					Place = null;
			}
		}

		/// <summary>
		/// The place as display text.
		/// </summary>
		public string PlaceDisplayName
		{
			get { return place != null ? place.DisplayName : (placeName ?? ""); }
		}

		/// <summary>
		/// The Julian day in universal time of Date and Time, given in the time kind of TimeDesc.
		/// </summary>
		public double JulianDay
		{
			get
			{
				double offset;
				switch (timeDesc.Kind)
				{
					case TimeKind.UniversalTime:
						offset = 0;
						break;
					case TimeKind.LocalMeanTime:
						offset = location.Longitude.Degrees / 15;
						break;
					default:
						offset = timeDesc.ZoneOffset;
						break;
				}
				return date.JulianDay + (time.Hours - offset) / 24;
			}
		}

		public string ToLongDateAndTimeString()
		{
			return date.ToLongString() + " " + time.ToString() + " " + timeDesc.ToLongString();
		}

		public string ToDateAndTimeString()
		{
			return date.ToString() + " " + string.Format("{0:00}:{1:00}", time.Hour, time.Minute);
		}

		public string ToLocationString()
		{
			string text = PlaceDisplayName;
			if (text.Length == 0)
				return location.ToString();
			return text + " (" + location.ToString() + ")";
		}

		/// <summary>
		/// Copies all data into the target's own parts.
		/// </summary>
		public void CopyTo(Birth target)
		{
			target.Name = Name;
			date.CopyTo(target.date);
			time.CopyTo(target.time);
			timeDesc.CopyTo(target.timeDesc);
			location.CopyTo(target.location);
			target.placeName = placeName;
			target.Place = place;
		}

		/// <summary>
		/// Reads a horoscope file: root "EvrorenHoroscope" holding a "Birth" element.
		/// </summary>
		public static Birth Load(string path, out bool writeNew)
		{
			Birth birth = new Birth();
			TaggedReader reader = new XmlTaggedReader(path);
			try
			{
				if (reader.Descend() != "EvrorenHoroscope")
					throw new Exception(string.Format("file is not a horoscope file: {0}", path));
				if (reader.Descend() != "Birth")
					throw new Exception(string.Format("horoscope file holds no birth: {0}", path));
				reader.Load(birth);
				reader.Ascend();
			}
			finally
			{
				reader.Close();
			}
			writeNew = false;
			return birth;
		}

		private void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this);
		}
	}
}
