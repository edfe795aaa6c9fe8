/*
 * Tests the place database singleton and its two browsers: lookups of places, countries and time
 * zones by code and name, conversion of XML sources into .dat files that Load reads back,
 * filtering in the zone and place browser dialogs, and taking the zone and the current instant
 * from the operating system. Several tests swap the static instance and data directory by
 * reflection and restore them in finally blocks, because every other test reads the same singleton
 * through Db. The browser tests drive modal dialogs from a WinForms timer that fires inside
 * ShowDialog's message loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DradaVan;
using Evroren.Base.Astro;
using Evroren.Database.Data;
using Evroren.Database.Gui;
using Xunit;
using TimeZone = Evroren.Database.Data.TimeZone;

namespace Evroren.Tests
{
	public class PlaceDatabaseTests
	{
		/// <summary>
		/// Every access first runs TestProgram.Start, so a test may use Db as its first statement;
		/// the instance returned is whatever the static field holds, which SetDb can replace.
		/// </summary>
		static PlaceDatabase Db { get { TestProgram.Start(); return PlaceDatabase.Instance; } }

		static TimeDesc Desc(TimeKind kind, int delta)
		{
			// Packs an offset written as signed hhmm: 530 gives east, hour 5, minute 30; -400
			// gives ZoneWest true, hour 4, minute 0.
			return new TimeDesc { Kind = kind, ZoneWest = delta < 0, ZoneHour = Math.Abs(delta) / 100, ZoneMinute = Math.Abs(delta) % 100 };
		}

		[Fact]
		public void DefaultPlaceZonesAndCountriesAreFound()
		{
			// The default place name is read from the application's non-public resource property,
			// so the test follows whatever place the program starts with.
			string def = (string)typeof(MainForm).Assembly.GetType("DradaVan.Properties.Resources")
				.GetProperty("DefaultPlace", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			Place place = Db.GetPlace(def);
			// Coordinates are kept as degrees times 100 plus minutes: 1902 is 19°02' and 4730 is
			// 47°30', which SetBirth turns into the decimal degrees asserted below.
			Assert.Equal(1902, place.Longitude);
			Assert.Equal(4730, place.Latitude);
			Assert.Equal("CET", place.TimeZone.Code);
			Birth birth = new Birth();
			place.SetBirth(birth);
			Assert.Equal(19 + 2 / 60.0, birth.Location.Longitude.Degrees, 9);
			Assert.Equal(47.5, birth.Location.Latitude.Degrees, 9);
			// Places are keyed as "Name, CountryCode"; a bare name, or a country given by its full
			// name, is not found.
			Assert.Same(place, Db.GetPlace("Budapest, HU"));
			Assert.Equal("Budapest, HU", birth.PlaceName);
			Assert.Null(Db.GetPlace("Budapest"));
			Assert.Null(Db.GetPlace("Nowhere, Hungary"));

			Country hu = Db.GetCountry("HU");
			// A country resolves to the same object by its code, its English name or its display
			// name.
			Assert.Same(hu, Db.GetCountry("Hungary"));
			Assert.Same(hu, Db.GetCountry(hu.DisplayName));
			Assert.Equal(4604, Db.GetPlace("Pécs, HU").Latitude);

			// Summer members share the group of their base zone, first member standing for it.
			TimeZone cest = Db.GetTimeZone("CEST");
			Assert.Same(Db.GetTimeZone("CET").Group, cest.Group);
			Assert.Equal("CET", cest.Group.Code);
			Assert.Equal(TimeZoneType.Summer, cest.Type);
			// An unknown zone code gives null rather than throwing.
			Assert.Null(Db.GetTimeZone("XYZ"));

			// The zone of a time description: universal, local mean and zone times.
			Assert.Equal("UTC", Db.GetTimeZone(Desc(TimeKind.UniversalTime, 0), TimeZoneType.Base).Code);
			Assert.Equal("LMT", Db.GetTimeZone(Desc(TimeKind.LocalMeanTime, 0), TimeZoneType.Base).Code);
			// For zone time the offset and the requested type choose the zone: +1:00 base is CET,
			// +2:00 summer is CEST, -4:00 summer is EDT and +5:30 base is IST.
			Assert.Equal("CET", Db.GetTimeZone(Desc(TimeKind.ZoneTime, 100), TimeZoneType.Base).Code);
			Assert.Equal("CEST", Db.GetTimeZone(Desc(TimeKind.ZoneTime, 200), TimeZoneType.Summer).Code);
			Assert.Equal("EDT", Db.GetTimeZone(Desc(TimeKind.ZoneTime, -400), TimeZoneType.Summer).Code);
			Assert.Equal("IST", Db.GetTimeZone(Desc(TimeKind.ZoneTime, 530), TimeZoneType.Base).Code);
		}

		/// <summary>
		/// Replaces the static singleton and its data directory by reflection; each test that calls
		/// it puts the real pair back in finally, since the other tests share them.
		/// </summary>
		static void SetDb(PlaceDatabase db, string dir)
		{
			typeof(PlaceDatabase).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, db);
			typeof(PlaceDatabase).GetField("dataDirectory", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, dir);
		}

		[Fact]
		public void ConvertWritesADatabaseThatLoadReadsBack()
		{
			PlaceDatabase real = Db;
			// The real directory is kept so the finally block can restore it together with the
			// real instance.
			string realDir = (string)typeof(PlaceDatabase).GetField("dataDirectory", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			string src = Path.Combine(TestProgram.UserFolder, "convert-src"), dst = Path.Combine(TestProgram.UserFolder, "convert-dst");
			Directory.CreateDirectory(src);
			Directory.CreateDirectory(dst);
			// The original source: a '$' code starts a group, GMT text is west-positive.
			File.WriteAllText(Path.Combine(src, "_TimeZones.xml"), "<VFPData>"
				+ "<Zones><Tzone>$CET</Tzone><Descripcion>Central European Time  (MEZ)</Descripcion><GMT>-01:00</GMT></Zones>"
				+ "<Zones><Tzone>CET/S</Tzone><Descripcion>Central European Summer Time</Descripcion><GMT>-02:00</GMT></Zones>"
				+ "<Zones><Tzone>$EST</Tzone><Descripcion>Eastern Standard Time</Descripcion><GMT>+05:00</GMT></Zones></VFPData>");
			string countries = "<VFPData><Count_n><Cod_Pais>HU</Cod_Pais><Pais_EN>Hungary</Pais_EN><Pais_HU>Magyarország</Pais_HU><Tzone>CET</Tzone></Count_n>"
				+ "<Count_n><Cod_Pais>USNY</Cod_Pais><Pais_EN>New York</Pais_EN><Pais_HU>New York</Pais_HU><Tzone>{0}</Tzone></Count_n></VFPData>";
			File.WriteAllText(Path.Combine(src, "_Countries.xml"), string.Format(countries, "EST"));
			// The destination already holds a place file for USNY, plus a HU.dat whose root is a
			// country element, used below to provoke the place-file error.
			File.WriteAllText(Path.Combine(dst, "USNY.dat"), "<EvrorenPlaces version=\"5.0\"><Place Name=\"New York City\" Longitude=\"-7400\" Latitude=\"4043\" TimeZone=\"EST\" /></EvrorenPlaces>");
			File.WriteAllText(Path.Combine(dst, "HU.dat"), "<EvrorenCountries version=\"5.0\" />");
			try
			{
				// One fresh instance pointed at dst converts src, then a second fresh instance
				// loads the written files, so the checks cover what was persisted and not state
				// left in memory.
				SetDb(new PlaceDatabase(), dst);
				PlaceDatabase.Instance.Convert(src);
				SetDb(new PlaceDatabase(), dst);
				PlaceDatabase db = PlaceDatabase.Instance;
				db.Load();
				TimeZone summer = db.GetTimeZone("CET/S");
				// The GMT text is west-positive, so "-02:00" becomes a delta of +200 and "+05:00"
				// for EST becomes -500; the parenthesised part of the CET description is dropped
				// from the name.
				Assert.Equal(200, summer.Delta);
				Assert.Equal(TimeZoneType.Summer, summer.Type);
				// CET/S has no "$", so it joins the group opened by the $CET entry before it.
				Assert.Same(db.GetTimeZone("CET").Group, summer.Group);
				Assert.Equal("Central European Time", db.GetTimeZone("CET").Name);
				Assert.Equal(-500, db.GetTimeZone("EST").Delta);
				// The converted country is found by the name "USA, New York" while its code stays
				// USNY.
				Country ny = db.GetCountry("USA, New York");
				Assert.Equal("USNY", ny.Code);
				Place nyc = db.GetPlace("New York City, USNY");
				Assert.Equal(-7400, nyc.Longitude);
				Assert.Same(db.GetTimeZone("EST"), nyc.TimeZone);
				// The display name follows the configured language: English under en-US, otherwise
				// the Pais_HU text.
				Assert.Equal(Evroren.Base.Sys.Config.Language == "en-US" ? "Hungary" : "Magyarország", db.GetCountry("HU").DisplayName);

				// Errors: not a place file, an unknown zone, not a country file.
				Exception e = Assert.ThrowsAny<Exception>(() => db.GetPlace("Budapest, HU"));
				// HU.dat was written with a country root, so reading Budapest from it fails.
				Assert.Contains("not a Evroren place database file", e.Message);
				// Rewriting the countries source with zone XYZ makes Convert fail on a zone it
				// does not know.
				File.WriteAllText(Path.Combine(src, "_Countries.xml"), string.Format(countries, "XYZ"));
				e = Assert.ThrowsAny<Exception>(() => db.Convert(src));
				Assert.Contains("unknown time zone: XYZ", e.Message);
				// Copying a place file over _countries.dat makes a fresh Load fail on the country
				// file's root element.
				File.Copy(Path.Combine(dst, "USNY.dat"), Path.Combine(dst, "_countries.dat"), true);
				e = Assert.ThrowsAny<Exception>(() => new PlaceDatabase().Load());
				Assert.Contains("not a Evroren country database file", e.Message);
			}
			finally { SetDb(real, realDir); }
			// Once restored, the real database answers as it did before the test.
			Assert.Equal("CET", Db.GetPlace("Budapest, HU").TimeZone.Code);
		}

		// Shows a modal browser; once its message loop runs, acts on it as the user would.
		static DialogResult Drive(Form form, Func<DialogResult> show, Action act)
		{
			Exception error = null;
			// A WinForms timer ticks on the thread's message loop, so the tick can only run once
			// show() has entered the modal loop.
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					// Stopping first makes the action run once, even if it pumps messages or takes
					// longer than the interval.
					timer.Stop();
					// An exception from act would otherwise surface inside the message loop; it is
					// kept and the form closed, so show() returns and the error is rethrown on the
					// test's own call path.
					try { act(); }
					catch (Exception x) { error = x; form.Close(); }
				};
				timer.Start();
				DialogResult result = show();
				if (error != null)
					throw error;
				return result;
			}
		}

		/// <summary>
		/// Looks a control up by name among the form's direct children; a missing name gives null
		/// and a wrong type throws InvalidCastException.
		/// </summary>
		static T Get<T>(Form form, string name) where T : Control { return (T)form.Controls[name]; }

		/// <summary>
		/// PerformClick raises Click as a user click would, so the dialog sets its result through
		/// its own handler.
		/// </summary>
		static void Click(Form form, string name) { Get<Button>(form, name).PerformClick(); }

		[Fact]
		public void TimeZoneBrowserFiltersPicksAndCancelRestores()
		{
			TimeDesc desc = new TimeDesc();
			// The description starts at CET so the later checks can see what OK changes and what
			// Cancel puts back.
			Db.GetTimeZone("CET").SetTimeDesc(desc);
			TimeZoneBrowser form = TimeZoneBrowser.Instance;
			ListBox list = null;
			int shown = 0;
			string best = null;
			DialogResult r = Drive(form, () => Birth.PlaceDatabase.ShowTimeZoneBrowser(desc), () =>
			{
				list = Get<ListBox>(form, "lbZones");
				Get<TextBox>(form, "eZones").Text = "summer";   // whole groups that have a summer member
				// Typing into the filter updates the list at once, and the description already
				// follows the current selection while the dialog is open.
				shown = list.Items.Count;
				best = desc.Zone.Code;                          // earliest match: "Moscow Summer Time"
				Get<TextBox>(form, "eZones").Text = "ind";
				Click(form, "bOK");
			});
			Assert.Equal(DialogResult.OK, r);
			// Twelve rows survived the "summer" filter, and "ind" leaves IST selected on OK,
			// written into desc as an east offset of 5 h 30 min.
			Assert.Equal(12, shown);
			Assert.Equal("MSD", best);
			Assert.Equal("IST", desc.Zone.Code);
			Assert.Equal(TimeKind.ZoneTime, desc.Kind);
			Assert.Equal(5.5, desc.ZoneHour + desc.ZoneMinute / 60.0);
			Assert.False(desc.ZoneWest);

			int picked = 0;
			r = Drive(form, () => Birth.PlaceDatabase.ShowTimeZoneBrowser(desc), () =>
			{
				Get<TextBox>(form, "eZones").Text = "pacific";
				// Selecting PDT changes desc while the dialog is open, so picked reads -7; Cancel
				// then restores IST with its 30 minutes.
				list.SelectedItem = Db.GetTimeZone("PDT");
				picked = desc.ZoneWest ? -desc.ZoneHour : desc.ZoneHour;
				Click(form, "bCancel");
			});
			Assert.Equal(DialogResult.Cancel, r);
			Assert.Equal(-7, picked);
			Assert.Equal("IST", desc.Zone.Code);
			Assert.Equal(30, desc.ZoneMinute);
		}

		[Fact]
		public void PlaceBrowserFiltersPicksAndCancelRestores()
		{
			Birth birth = new Birth();
			Db.GetPlace("Budapest, HU").SetBirth(birth);
			Db.GetTimeZone("CET").SetTimeDesc(birth.TimeDesc);
			PlaceBrowser form = PlaceBrowser.Instance;
			// The flag is saved and forced on so the browser also lists zones; finally restores it
			// because the form is a shared instance.
			bool zones = form.TimeZoneSelectionEnabled;
			form.TimeZoneSelectionEnabled = true;
			try
			{
				int places = 0;
				string first = null;
				DialogResult r = Drive(form, () => Birth.PlaceDatabase.ShowPlaceBrowser(birth), () =>
				{
					Get<TextBox>(form, "eCountries").Text = "kingdom";
					Get<TextBox>(form, "ePlaces").Text = "l";
					places = Get<ListBox>(form, "lbPlaces").Items.Count;
					// first captures the birth while the dialog is still open: the earliest of
					// five places matching "l" among countries matching "kingdom".
					first = birth.PlaceName;
					Get<TextBox>(form, "ePlaces").Text = "lo";
					Click(form, "bOK");
				});
				Assert.Equal(DialogResult.OK, r);
				Assert.Equal(5, places);
				Assert.Equal("Liverpool, GB", first);
				Assert.Equal("London, GB", birth.PlaceName);
				// OK leaves London's coordinates, -8/60 and 51.5 degrees, in the birth.
				Assert.Equal(-8 / 60.0, birth.Location.Longitude.Degrees, 9);
				Assert.Equal(51.5, birth.Location.Latitude.Degrees, 9);
				Assert.Equal("GMT", birth.TimeDesc.Zone.Code);   // the base zone of the place's group

				string picked = null;
				int left = -1;
				r = Drive(form, () => Birth.PlaceDatabase.ShowPlaceBrowser(birth), () =>
				{
					Get<TextBox>(form, "eCountries").Text = "japan";
					Get<TextBox>(form, "ePlaces").Text = "tok";
					picked = birth.PlaceName + " " + birth.TimeDesc.Zone.Code + " " + birth.TimeDesc.ZoneHour;
					// A country filter that matches nothing leaves no places or zones of the last country.
					Get<TextBox>(form, "eCountries").Text = "zz";
					left = Get<ListBox>(form, "lbPlaces").Items.Count + Get<ListBox>(form, "lbTimeZones").Items.Count;
					Click(form, "bCancel");
				});
				Assert.Equal(DialogResult.Cancel, r);
				// Tokyo with JST at 9 hours was applied live, yet Cancel returns the birth to
				// London and GMT.
				Assert.Equal("Tokyo, JP JST 9", picked);
				Assert.Equal(0, left);
				Assert.Equal("London, GB", birth.PlaceName);
				Assert.Equal(51.5, birth.Location.Latitude.Degrees, 9);
				Assert.Equal("GMT", birth.TimeDesc.Zone.Code);

				// A birth without a named zone (as a UT chart loads) takes the place and no zone.
				Birth bare = new Birth();
				// A birth whose time description has no zone still takes the place on OK but keeps
				// no zone.
				r = Drive(form, () => Birth.PlaceDatabase.ShowPlaceBrowser(bare), () =>
				{
					Get<TextBox>(form, "eCountries").Text = "japan";
					Get<TextBox>(form, "ePlaces").Text = "tok";
					Click(form, "bOK");
				});
				Assert.Equal("Tokyo, JP", bare.PlaceName);
				Assert.Null(bare.TimeDesc.Zone);
			}
			finally { form.TimeZoneSelectionEnabled = zones; }
		}

		static void SetSystemZone(string tz)
		{
			// TZ selects the zone the runtime reports as local; a null value removes the variable,
			// which restores the state when TZ was unset before.
			Environment.SetEnvironmentVariable("TZ", tz);
			// Clearing the cache makes TimeZoneInfo read the local zone again.
			TimeZoneInfo.ClearCachedData();
			// Mono caches System.TimeZone.CurrentTimeZone apart from TimeZoneInfo.
			typeof(System.TimeZone).GetField("currentTimeZone", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}

		[Theory]
		[InlineData("Europe/Budapest", 1, "CET", "CEST")]
		[InlineData("America/New_York", -5, "EST", "EDT")]
		[InlineData("Australia/Sydney", 10, "AEST", "AEDT")]
		public void SystemTimeZoneGivesItsZoneAndTheTrueInstant(string tz, int standard, string baseCode, string summerCode)
		{
			// The shared main form's zone setting and time description are saved first and put
			// back in finally, since later tests read them.
			MainForm main = ScreenFormTests.MainForm();
			string oldTz = Environment.GetEnvironmentVariable("TZ");
			bool old = main.UseSystemTimeZone;
			TimeDesc saved = new TimeDesc();
			main.Birth.TimeDesc.CopyTo(saved);
			try
			{
				SetSystemZone(tz);
				// jd0 is the tick count at 1858-11-17, the Modified Julian Date epoch, so
				// 2400000.5 plus the days since it is the Julian day; the lambda first drops the
				// seconds, so 12:00:45 counts as 12:00:00.
				double jd0 = new DateTime(1858, 11, 17).Ticks;
				Func<DateTime, double> julian = t => 2400000.5 + (t.Ticks - t.Ticks % TimeSpan.TicksPerMinute - jd0) / TimeSpan.TicksPerDay;
				DateTime before = DateTime.UtcNow;
				main.UseSystemTimeZone = true;
				DateTime after = DateTime.UtcNow;
				TimeDesc desc = main.Birth.TimeDesc;
				// The expected code depends on whether the local clock is in daylight saving now,
				// so each case passes in either season: Budapest expects CET at +1 or CEST at +2.
				bool summer = DateTime.Now.IsDaylightSavingTime();
				Assert.Equal(summer ? summerCode : baseCode, desc.Zone.Code);
				Assert.Equal(standard + (summer ? 1 : 0), desc.ZoneWest ? -desc.ZoneHour : desc.ZoneHour);
				// The chart's instant is the UT minute of now.
				Assert.InRange(main.Birth.JulianDay, julian(before) - 1e-6, julian(after) + 1e-6);

				// A custom zone: the clock time is taken at its offset.
				before = DateTime.Now;
				main.UseSystemTimeZone = false;
				after = DateTime.Now;
				Db.GetTimeZone("IST").SetTimeDesc(desc);
				// With IST set, the local clock reading is taken as IST time, so the chart's UT is
				// 5.5 hours earlier; adding 5.5/24 of a day brings it back to the local minute.
				Assert.InRange(main.Birth.JulianDay + 5.5 / 24, julian(before) - 1e-6, julian(after) + 1e-6);
			}
			finally
			{
				SetSystemZone(oldTz);
				main.UseSystemTimeZone = old;
				main.Birth.TimeDesc = saved;
			}
		}
	}
}
