using System;
using Evroren.Base.Common;
using Evroren.Base.IO;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// The kind of clock time a birth time is given in.
	/// </summary>
	public enum TimeKind
	{
		/// <summary>Universal time: no offset.</summary>
		UniversalTime = 0,
		/// <summary>Local mean time: offset by the longitude (15 degrees per hour).</summary>
		LocalMeanTime = 1,
		/// <summary>Clock time at the zone offset given by ZoneWest, ZoneHour and ZoneMinute.</summary>
		ZoneTime = 2,
		// Second names of the same kinds: saved files may hold them, as Mono's Enum.ToString
		// writes these names for the shared values.
		Ut = ZoneTime,
		UT = ZoneTime,
		Local = LocalMeanTime,
	}

	/// <summary>
	/// A named time zone of a place database.
	/// </summary>
	public interface ITimeZone
	{
		string Code { get; }
		string Name { get; }
	}

	/// <summary>
	/// How a birth time relates to universal time: its kind, the zone offset and the named zone.
	/// The zone is saved by its code and resolved through Birth.PlaceDatabase.
	/// </summary>
	public class TimeDesc : ITaggedCustomPropertyStringizer
	{
		private TimeKind kind = TimeKind.UniversalTime;
		private bool zoneWest;
		private int zoneHour;
		private int zoneMinute;
		private ITimeZone zone;

		/// <summary>
		/// Raised when any field changes.
		/// </summary>
		public event DataChangedHandler DataChanged;

		public TimeKind Kind
		{
			get { return kind; }
			set { if (kind != value) { kind = value; OnDataChanged(); } }
		}

		/// <summary>
		/// True when the zone offset is west of Greenwich (negative).
		/// </summary>
		public bool ZoneWest
		{
			get { return zoneWest; }
			set { if (zoneWest != value) { zoneWest = value; OnDataChanged(); } }
		}

		/// <summary>
		/// Hours of the zone offset, positive.
		/// </summary>
		public int ZoneHour
		{
			get { return zoneHour; }
			set { if (zoneHour != value) { zoneHour = value; OnDataChanged(); } }
		}

		/// <summary>
		/// Minutes of the zone offset, positive.
		/// </summary>
		public int ZoneMinute
		{
			get { return zoneMinute; }
			set { if (zoneMinute != value) { zoneMinute = value; OnDataChanged(); } }
		}

		/// <summary>
		/// The named zone, or null.
		/// </summary>
		public ITimeZone Zone
		{
			get { return zone; }
			set { if (zone != value) { zone = value; OnDataChanged(); } }
		}

		/// <summary>
		/// Zone text for a label: the zone's name, or the kind and offset without a zone.
		/// </summary>
		public string ZoneDisplayName
		{
			get { return zone != null ? zone.Name : KindString(); }
		}

		/// <summary>
		/// The zone offset in hours, east positive.
		/// </summary>
		internal double ZoneOffset
		{
			get
			{
				double h = zoneHour + zoneMinute / 60.0;
				return zoneWest ? -h : h;
			}
		}

		/// <summary>
		/// Kind and offset, followed by the zone's code and name when there is one.
		/// </summary>
		public string ToLongString()
		{
			if (zone == null)
				return KindString();
			return KindString() + " (" + zone.Code + ": " + zone.Name + ")";
		}

		public void CopyTo(TimeDesc target)
		{
			target.Kind = kind;
			target.ZoneWest = zoneWest;
			target.ZoneHour = zoneHour;
			target.ZoneMinute = zoneMinute;
			target.Zone = zone;
		}

		private string KindString()
		{
			switch (kind)
			{
				case TimeKind.UniversalTime:
					return "UT";
				case TimeKind.LocalMeanTime:
					return "LMT";
				default:
					return string.Format("UT{0}{1:00}:{2:00}", zoneWest ? "-" : "+", zoneHour, zoneMinute);
			}
		}

		private void OnDataChanged()
		{
			if (DataChanged != null)
				DataChanged(this);
		}

		bool ITaggedCustomPropertyStringizer.IsPropertyHandled(string propname)
		{
			return propname == "Zone";
		}

		string ITaggedCustomPropertyStringizer.ToString(string propname)
		{
			return zone != null ? zone.Code : "";
		}

		object ITaggedCustomPropertyStringizer.FromString(string propname, string value)
		{
			if (string.IsNullOrEmpty(value) || Birth.PlaceDatabase == null)
				return null;
			return Birth.PlaceDatabase.GetTimeZone(value);
		}
	}
}
