using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Mat;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui {

	/// <summary>String-building type for angle.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>

	internal struct AngleStrings {
		public string SymbolFormat;
		public string SignedSymbolFormat;
		public string EclLongitudeSymbolFormat;
		public string LatitudeSymbolFormat;
		public string SpeedSymbolFormat;
		public string SmallSpeedSymbolFormat;
		public string DiameterSymbolFormat;
		public string SmallDiameterSymbolFormat;
		public string SecondsSymbolFormat;
		public string TimeSymbolFormat;
		public string ChartSymbolFormat;
	}

	/// <summary>Column types for the local/sidereal time of a
	/// <c>BaseCalcView</c>.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public enum BaseCalcViewColumn {
		/// <summary>
		/// The order of these values is expected to match the column headings in
		/// BaseCalcViewStrings.Columns.
		/// </summary>
		Name, Type, Time, Location, RAMC, Obliquity, Nutation, Ayanamsa }

	/// <summary>String-building type for a <c>BaseCalcView</c>.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>

	internal struct BaseCalcViewStrings {
		/// <summary>
		/// One heading per BaseCalcViewColumn value, in enum order.
		/// </summary>
		public string[] Columns;
	}

	/// <summary>Item that can be graphically drawn onto a <c>ChartView</c>.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public interface IChartElement {

		/// <summary>Add the item to the chart view.</summary>
		void Add(ChartView view);
	}

	/// <summary>Item that can be graphically drawn into a relation of
	/// two <c>ChartView</c> objects.</summary>
	/// <remarks>3.3.9/10.5.0</remarks>

	public interface IChartRelation {

		/// <summary>Draw the item into two horoscope view objects.</summary>
		void Draw(ChartView view, ChartRelations chrels);
	}

	/// <summary>Item that can be graphically drawn into a <c>ChartView</c>
	/// that has a ring type of that item.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public interface IChartRelationRingType {
		void Add(ChartView view, Element elem);
	}

	/// <summary>Mode for collating charts into a relation display.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>

	public enum ChartViewCollationMode {
		/// <summary>
		/// Three single horoscopes, or A and B shown together in one relation display.
		/// </summary>
		HoroscopeA, HoroscopeB, HoroscopeC, ABCollated }

	/// <summary>Column types for the position of a <c>PositionsView</c>.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public enum PositionsViewColumn { Longitude, House, Latitude, RightAscension,
		/// <summary>
		/// These values name the columns of a positions table; the headings are held in
		/// PositionsViewStrings.Columns.
		/// </summary>
		Declination, Speed, Distance, HelioCoords, AppDiameter, AppMagnitude,
		Phase }

	/// <summary>String-building type for a <c>PositionsView</c>.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>

	internal struct PositionsViewStrings {
		/// <summary>
		/// One heading per PositionsViewColumn value, in enum order.
		/// </summary>
		public string[] Columns;
	}

	/// <summary>String-building type for a <c>ScoresView</c>.</summary>
	/// <remarks>3.7.4/10.5.0</remarks>

	internal struct ScoresViewStrings {
		/// <summary>
		/// Labels for sign and house groupings that a scores table counts by quadruplicity and
		/// element.
		/// </summary>
		public string[] SignQuads;
		public string[] SignElems;
		public string[] HouseQuads;
		public string[] HouseElems;
	}


	/// <summary>String-building type for time.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>

	internal struct TimeStrings {
		/// <summary>
		/// Full and short format strings used when writing time values.
		/// </summary>
		public string SymbolFormat;
		public string ShortSymbolFormat;
	}
}
