/*
 * Registers the database plugin with the host: it creates the place database and then the
 * horoscope, time zone and place browsers, and sets up the horoscope browser with ascendant, sun
 * and moon, each shown by longitude.
 */
using System.Resources;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;
using Evroren.Database.Data;
using Evroren.Database.Gui;


namespace Evroren.Database {
	class Plugin : IPlugin {
		/// <summary>
		/// Looks up a string in the project resources using the culture set in Resources.Culture.
		/// </summary>
		public static string GetResourceString(string name) {
			return Properties.Resources.ResourceManager.GetString(name, Properties.Resources.Culture);
		}

		/// <summary>
		/// Fixed order value reported to the plugin host.
		/// </summary>
		int IPlugin.OrderIndex () {
			return 3;
		}

		void IPlugin.Register() {
			// The place database is created before any browser.
			PlaceDatabase.Initialize();
			HoroscopeBrowser.Initialize();
			// The browser pairs elements and columns by index, so each AddType is followed by its
			// column.
			HoroscopeBrowser.Instance.Elements.AddType("Axis/Ascendant");
			HoroscopeBrowser.Instance.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeBrowser.Instance.Elements.AddType("Planet/Sun");
			HoroscopeBrowser.Instance.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeBrowser.Instance.Elements.AddType("Planet/Moon");
			HoroscopeBrowser.Instance.Columns.AddValue(PositionsViewColumn.Longitude);
			TimeZoneBrowser.Initialize();
			PlaceBrowser.Initialize();
		}
	}
}
