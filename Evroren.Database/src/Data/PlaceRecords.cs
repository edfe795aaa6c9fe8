/*
 * Defines the record types of a place database: time zones, groups of time zones, countries and
 * places, all saved and loaded through tagged XML files. TimeZone and Place store offsets and
 * coordinates as packed integers and unpack them into TimeDesc and Location objects. A Country
 * loads its places only on first access, from a file named after its code in
 * PlaceDatabase.dataDirectory, and SavePlaces writes them back there. Time zone references are
 * saved as the zone code and resolved through PlaceDatabase.Instance.GetTimeZone on load, while a
 * zone's Group is saved as group code plus order and rebuilt through AddTimeZoneToGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Evroren.Base.IO;
using Evroren.Base.Astro;
using Evroren.Base.Sys;


namespace Evroren.Database.Data {
	/// <summary>
	/// A time zone record whose Group property is written and read as custom text, so loading a
	/// zone also registers it with its group.
	/// </summary>
	[TaggedSave]
	public class TimeZone : ITimeZone, ITaggedCustomPropertyStringizer {
		public string Code;                             //- time zone code
		public string Name;                             //- time zone name
		public int Delta;                               //- delta to UTC as hours*100+minutes, negative west, <-9000: mean solar time
		public TimeZoneGroup Group;                     //- time zone group
		[TaggedDontSave] public int GroupOrder;         //- time zone group sortorder
		public TimeZoneType Type;                       //- time zone type
		string ITimeZone.Code { get { return Code; } }
		string ITimeZone.Name { get { return Name; } }

		public void SetTimeDesc (TimeDesc desc) {
			desc.Zone = this;
			// Mean solar time zones set only Zone and Kind LocalMeanTime and leave the offset
			// fields as they were.
			desc.Kind = Delta < -9000 ? TimeKind.LocalMeanTime : TimeKind.ZoneTime;
			if (desc.Kind == TimeKind.ZoneTime) {
				// Unpacks Delta by sign, hundreds and remainder: Delta -530 gives ZoneWest true,
				// ZoneHour 5, ZoneMinute 30, and Delta 100 gives east, 1 hour, 0 minutes.
				desc.ZoneWest = Delta < 0;
				desc.ZoneHour = Math.Abs (Delta) / 100;
				desc.ZoneMinute = Math.Abs (Delta) % 100;
			}
		}

		bool ITaggedCustomPropertyStringizer.IsPropertyHandled (string propname) {
			return propname == "Group";
		}

		string ITaggedCustomPropertyStringizer.ToString (string propname) {
			// Group.Code is the code of the group's first member, so each member is saved with
			// that shared code followed by its own order.
			return Group.Code + "," + GroupOrder.ToString();
		}

		/// <summary>
		/// The value must split into exactly two comma-separated parts, and Int32.Parse throws if
		/// the order part is not an integer; the result of AddTimeZoneToGroup is handed back as the
		/// Group value.
		/// </summary>
		object ITaggedCustomPropertyStringizer.FromString (string propname, string value) {
			string[] values = value.Split(',');
			if (values.Length != 2)
				throw new Exception("invalid time zone group value: " + value);
			return PlaceDatabase.Instance.AddTimeZoneToGroup (this,
				values[0], Int32.Parse(values[1]));
		}

		public override string ToString() {
			return Code + ": " + Name;
		}
	}

	/// <summary>
	/// A set of time zones keyed by group order; Code, Name, Delta and ToString all read the member
	/// with the lowest order, so they need at least one member.
	/// </summary>
	public class TimeZoneGroup {
		public SortedList<int, TimeZone> Members = new SortedList<int, TimeZone>();    //- all members sorted by group order
		public string Code { get { return Members.Values[0].Code; } }                  //- time zone code
		public string Name { get { return Members.Values[0].Name; } }                  //- time zone name
		public int Delta { get { return Members.Values[0].Delta; } }                   //- delta to UTC as hours*100+minutes, negative west, <-9000: mean solar time
		public override string ToString() { return Members.Values[0].ToString(); }
	}

	[TaggedSave]
	public class Country : ITaggedCustomPropertyStringizer {
		public string Code;                             //- country code
		public string Name;                             //- country name
 		[TaggedDontSave] public string DisplayName;     //- country name for display: may contain parenthesis-surrounded nickname
		public TimeZone TimeZone;                       //- time zone

		/// <summary>
		/// Reading this property loads the country's place file the first time, so it can throw on
		/// a missing or invalid file.
		/// </summary>
		public IEnumerable<Place> Places {              //- all places in this country
			get {
				ValidatePlaces();
				return placesByName.Values;
			}
		}

		/// <summary>
		/// Returns null when no place has exactly this name.
		/// </summary>
		public Place GetPlace (string name) {           //- get one place by name
			ValidatePlaces();
			Place place;
			if (placesByName.TryGetValue(name, out place))
				return place;
			return null;
		}

		bool ITaggedCustomPropertyStringizer.IsPropertyHandled (string propname) {
			return propname == "TimeZone";
		}

		string ITaggedCustomPropertyStringizer.ToString (string propname) {
			return TimeZone.Code;
		}

		/// <summary>
		/// A code that PlaceDatabase does not know stops the load with an exception instead of
		/// leaving the time zone empty.
		/// </summary>
		object ITaggedCustomPropertyStringizer.FromString (string propname, string value) {
			TimeZone zone = PlaceDatabase.Instance.GetTimeZone (value);
			if (zone == null)
				throw new Exception ("unknown time zone: " + value);
			return zone;
		}

		/// <summary>
		/// Stays null until ValidatePlaces runs; the null test is what marks the places as not yet
		/// loaded.
		/// </summary>
		internal SortedDictionary<string, Place> placesByName;

		/// <summary>
		/// Overwrites the country's file with every loaded place in name order under a version 5.0
		/// root; placesByName must already be loaded.
		/// </summary>
		public void SavePlaces() {
			TaggedWriter writer = new XmlTaggedWriter (PlaceDatabase.dataDirectory
				+ "\\" + Code + ".dat");
			writer.Descend ("EvrorenPlaces");
			writer.AddAttribute ("version", "5.0");
			foreach (Place place in placesByName.Values) {
				writer.Descend ("Place");
				writer.Save (place);
				writer.Ascend();
			}
			writer.Close();
		}

		/// <summary>
		/// Loads places once: it reads Place children until the next tag is not Place, and throws
		/// if the root tag is wrong.
		/// </summary>
		public void ValidatePlaces() {
			if (placesByName != null)
				return;
			placesByName = new SortedDictionary<string,Place>();
			string filename = PlaceDatabase.dataDirectory + "\\" + Code + ".dat";
			TaggedReader reader = new XmlTaggedReader (filename);
			if (reader.Descend() != "EvrorenPlaces")
				throw new Exception (string.Format ("file is not a Evroren place database file: {0}", filename));
			while (reader.Descend() == "Place") {
				Place place = new Place();
				reader.Load (place);
				// Country is not saved with the place, so the back reference is set here after
				// each load.
				place.Country = this;
				// Place names are the key, so a file with two places of the same name makes Add
				// throw and stops the load.
				placesByName.Add (place.Name, place);
				reader.Ascend();
			}
			reader.Close();
		}

		public override string ToString() {
			return Code + ": " + Name;
		}
	}

	[TaggedSave]
	public class Place : IPlace, ITaggedCustomPropertyStringizer {
		[TaggedDontSave] public Country Country;        //- country
		public string Name;                             //- place name
		/// <summary>
		/// Packed like Delta: Longitude -1230 unpacks in SetLocation to Negative true, 12 degrees,
		/// 30 minutes.
		/// </summary>
		public int Longitude;                           //- longitude as degrees*100+minutes, east positive
		public int Latitude;                            //- latitude as degrees*100+minutes, north positive
		public TimeZone TimeZone;                       //- time zone

		public string CodeName { get { return Name + ", " + Country.Code; } }
		public string FullName { get { return Name + ", " + Country.Name; } }
		public string DisplayName { get { return Name + ", " + Country.DisplayName; } }

		public void SetLocation (Location loc) {
			loc.Longitude.Negative = Longitude < 0;
			loc.Longitude.Degree = Math.Abs(Longitude) / 100;
			loc.Longitude.Minute = Math.Abs(Longitude) % 100;
			// Seconds are set to zero because the stored values carry only whole minutes.
			loc.Longitude.Second = 0.0;
			loc.Latitude.Negative = Latitude < 0;
			loc.Latitude.Degree = Math.Abs(Latitude) / 100;
			loc.Latitude.Minute = Math.Abs(Latitude) % 100;
			loc.Latitude.Second = 0.0;
		}

		/// <summary>
		/// Sets both the place reference and the coordinates, so the birth record's location
		/// matches this place.
		/// </summary>
		public void SetBirth (Birth birth) {
			birth.Place = this;
			SetLocation (birth.Location);
		}

		bool ITaggedCustomPropertyStringizer.IsPropertyHandled (string propname) {
			return propname == "TimeZone";
		}

		string ITaggedCustomPropertyStringizer.ToString (string propname) {
			return TimeZone.Code;
		}

		object ITaggedCustomPropertyStringizer.FromString (string propname, string value) {
			TimeZone zone = PlaceDatabase.Instance.GetTimeZone (value);
			if (zone == null)
				throw new Exception ("unknown time zone: " + value);
			return zone;
		}

		public override string ToString() {
			return FullName;
		}
	}
}
