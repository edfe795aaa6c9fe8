/*
 * CreateBasic builds a custom element for a horoscope, with the same element type as the source.
 * It picks the most specific class whose interfaces the source also implements. CustomGeocentric
 * holds coordinates that callers set. CustomHousePosition and CustomPlanet fill their extra values
 * lazily in Validate, which runs when their getters are read and returns early once Valid is set.
 */
using Evroren.Base.Astro;

namespace Evroren.Standard.Astro {
	public class CustomElement {
		// Construction
		public static Evroren.Base.Astro.Element CreateBasic(Evroren.Base.Astro.Element srcelem, Horoscope horo) {
			// most basic implementation
			if (srcelem is IGeocentric) {
				if (srcelem is IHousePosition) {
					// Dignity is only tested for elements that have a house position, so an
					// IDignity element without IHousePosition becomes a CustomGeocentric.
					if (srcelem is IDignity) {
						return new CustomPlanet (srcelem.Type, horo);
					} else {
						return new CustomHousePosition (srcelem.Type, horo);
					}
				} else {
					return new CustomGeocentric (srcelem.Type, horo);
				}
			}
			// Elements that are not geocentric get no coordinate fields.
			return new CustomNullElement (srcelem.Type, horo);
		}
	}

	/// <summary>Custom element without a position.</summary>
	public class CustomNullElement : Evroren.Base.Astro.Element {
		public CustomNullElement (ElementType ptype, Horoscope horo) : base(ptype, horo) {}
	}

	/// <summary>Custom geocentric position.</summary>
	/// <remarks>3.3.7/10.5.0</remarks>
	
	public class CustomGeocentric : Evroren.Base.Astro.Element, IGeocentric {
		// Variables

		/// <summary>Ecliptical longitude.</summary>
		public double Longitude;
		/// <summary>Ecliptical latitude.</summary>
		public double Latitude;

		/// <summary>Right Ascension.</summary>
		public double RightAscension;
		/// <summary>Declination.</summary>
		public double Declination;

		double IGeocentric.Longitude {
			get { return Longitude; } }
		/// <summary>
		/// The cast happens before the integer division, so 95.5° gives 95 / 30 = 3, plus 1 = sign
		/// 4. This expects a longitude in [0, 360) to yield 1 to 12.
		/// </summary>
		public int Sign { get { return 1 + (int)Longitude / 30; } }
		double IGeocentric.Latitude {
			get { return Latitude; } }
		double IGeocentric.RightAscension {
			get { return RightAscension; } }
		double IGeocentric.Declination {
			get { return Declination; } }

		public CustomGeocentric (ElementType ptype, Horoscope horo) : base(ptype, horo) {}
	}

	/// <summary>Custom item with house position.</summary>
	/// <remarks>3.3.8/10.5.0</remarks>
	
	public class CustomHousePosition : CustomGeocentric, IHousePosition {
		// Variables

		/// <summary>Position in houses.</summary>
		private double housePosition;

		public double HousePosition { get {
			Validate(); return housePosition; } }
		
		public CustomHousePosition(ElementType ptype, Horoscope horo) :
			base(ptype, horo) {}

		public override void Validate() {
			if (Valid) { return; }
			// Longitude and Latitude are read here, so they must be set before HousePosition or
			// Dignity is first read.
			housePosition = HouseSystemGlobals.Instance.ActiveSystem.HousePosition (Element.GetHouseCalc(Horoscope).RAMC,
				Horoscope.Birth.Location.Latitude.Degrees, Element.GetBaseCalc(Horoscope).Obliquity, Longitude, Latitude);
			base.Validate();
		}
	}

	/// <summary>Custom Planet.</summary>
	/// <remarks>3.3.8/10.5.0</remarks>
	
	public class CustomPlanet : CustomHousePosition, IDignity {
		// Variables

		/// <summary>Dignity of the planet.</summary>
		private Dignity dignity;

		public Dignity Dignity { get {
			Validate(); return dignity; } }

		public CustomPlanet(ElementType ptype, Horoscope horo) : base(ptype, horo) {}

		public override void Validate() {
			if (Valid) { return; }
			// The house position is computed first; the dignity then depends only on Type and
			// Sign.
			base.Validate();
			dignity = DignityGlobals.Instance.GetDignity (Type, Sign);
		}
	}
}
