using Evroren.Base.Astro;
using Evroren.Base.Mat;

namespace Evroren.Standard.Astro {

	/// <summary>Astronomical element that can be included into an aspect.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public interface IAspectable {

		/// <summary>Factor applied to calculated <c>OrbBase</c>.</summary>
		double OrbFactor { get; }
	}

	/// <summary>Element with base calculation.</summary>
	/// <remarks>3.9.7/10.5.0</remarks>
	public interface IBaseCalc {

		/// <summary>Julian day at the moment of the <c>Horoscope</c>.</summary>
		double JulianDay { get; }
		/// <summary>Ephemeris time at the moment of the <c>Horoscope</c>.</summary>
		double EphemerisTime { get; }
		/// <summary>Obliquity for every <c>Horoscope</c>.</summary>
		double Obliquity { get; }
		/// <summary>Longitude part of nutation.</summary>
		double NutationLong { get; }
		/// <summary>Obliquity part of nutation.</summary>
		double NutationObl { get; }
		/// <summary>Ayanamsa for every <c>Horoscope</c>.</summary>
		double Ayanamsa { get; }
	}

	/// <summary>Astronomical element that has apparent diameter.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface IDiameter {

		/// <summary>Apparent diameter, in degrees of arc.</summary>
		double AppDiameter { get; }
		/// <summary>Phase.</summary>
		double Phase { get; }
		/// <summary>Phase quarter.</summary>
		double PhaseQuarter { get; }
	}

	/// <summary>Element that has a dignity.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface IDignity {

		/// <summary>Dignity of a zodiacal sign.</summary>
		Dignity Dignity { get; }
	}

	/// <summary>Element with geocentric position.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface IGeocentric {

		/// <summary>Ecliptical longitude.</summary>
		double Longitude { get; }
		/// <summary>Index of zodiacal sign the element is in.</summary>
		int Sign { get; }
		/// <summary>Ecliptical latitude.</summary>
		double Latitude { get; }

		/// <summary>Right Ascension.</summary>
		double RightAscension { get; }
		/// <summary>Declination.</summary>
		double Declination { get; }
	}

	/// <summary>Element with heliocentric position.</summary>
	/// <remarks>3.6.2/10.5.0</remarks>

	public interface IHeliocentric {
		/// <summary>Cartesian coordinates of heliocentric position, in AU,
		/// right-handed, on ecliptic of J2000.0.</summary>
		Vector3 HelioPosition { get; }

		/// <summary>Distance from baseline location, in AU. Use 0 for geocentric
		/// position.</summary>
		double Distance { get; }
	}

	/// <summary>Element with axes data.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public interface IHouseCalc  {

		/// <summary>Right ascension of midheaven in degrees of arc.</summary>
		double RAMC { get; }
		/// <summary>Ascendant in degrees of arc.</summary>
		double Asc { get; }
		/// <summary>MidHeaven or Meridian in degrees of arc.</summary>
		double MC { get; }
		/// <summary>Angles of the 12 houses in degrees of arc.</summary>
		double[] Houses { get; }
	}

	/// <summary>Item with house position.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface IHousePosition {

		/// <summary>Position in houses.</summary>
		double HousePosition { get; }
	}

	/// <summary>Element which houses can occupy.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface IHouseType {

		/// <summary>Index of house type.</summary>
		int Index { get; }
	}

	/// <summary>Astronomical element that has apparent magnitude.</summary>
	/// <remarks>3.5.5/10.5.0</remarks>

	public interface IMagnitude {

		/// <summary>Apparent magnitude.</summary>
		/// <remarks>3.9.7/10.5.0</remarks>
		double AppMagnitude { get; }
	}

	/// <summary>Mundane house score.</summary>
	/// <remarks>3.7.4/10.5.0</remarks>

	public interface IScore {

		/// <summary>Score according to the active <c>DetailMode</c>.</summary>
		int Score1 { get; }
		/// <summary>Score according to the other <c>DetailMode</c>.</summary>
		int Score2 { get; }
	}

	/// <summary>Element which zodiacal signs can have.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface ISignType {

		/// <summary>Index of zodiacal sign.</summary>
		int Index { get; }
	}

	/// <summary>Astronomical element that has speed.</summary>
	/// <remarks>3.3.3/10.5.0</remarks>

	public interface ISpeed {

		/// <summary>Speed in ecliptical longitude.</summary>
		double LongitudeSpeed { get; }
	}
}
