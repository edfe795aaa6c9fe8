/*
 * Computes the per-horoscope base quantities that the other ephemeris calculations read: Julian
 * day, ephemeris time, obliquity, nutation and ayanamsa. The type registers itself as
 * Element.baseCalcType on construction. Every getter calls Validate first, so the values are
 * computed from the birth data on first use and reused while the element stays valid.
 */
using Evroren.Base;
using Evroren.Base.Astro;
using Evroren.SweIntf;

namespace Evroren.Standard.Astro
{
	internal class SweBaseCalcType : ElementType
	{
		public SweBaseCalcType(ElementCategory cat) : base(cat, "BaseCalc")
		{
			Element.baseCalcType = this;
		}

		public override Evroren.Base.Astro.Element CreateInstance(Horoscope horo)
		{
			return new SweBaseCalc(this, horo);
		}
	}

	internal class SweBaseCalc : Evroren.Base.Astro.Element, IBaseCalc
	{
		public double JulianDay
		{
			get
			{
				Validate();
				return julianDay;
			}
		}

		public double EphemerisTime
		{
			get
			{
				Validate();
				return ephemerisTime;
			}
		}

		public double Obliquity
		{
			get
			{
				Validate();
				return obliquity;
			}
		}

		public double NutationLong
		{
			get
			{
				Validate();
				return nutationLong;
			}
		}

		public double NutationObl
		{
			get
			{
				Validate();
				return nutationObl;
			}
		}

		public double Ayanamsa
		{
			get
			{
				Validate();
				return ayanamsa;
			}
		}

		public SweBaseCalc(ElementType ptype, Horoscope horo) : base(ptype, horo)
		{
		}

		public override void Validate()
		{
			if (Valid)
				return;

			julianDay = Horoscope.Birth.JulianDay;
			// Ephemeris time is the Julian day plus the delta-T correction for that day, both in
			// days.
			ephemerisTime = julianDay + Swe.swe_deltat(julianDay);
			// Body number -1 asks the Swiss Ephemeris for ecliptic and nutation values: slot 0
			// true obliquity, slot 2 nutation in longitude, slot 3 nutation in obliquity.
			Swe.swe_calc(ephemerisTime, -1, 0, pos);
			obliquity = pos[0];
			nutationLong = pos[2];
			nutationObl = pos[3];
			ayanamsa = Swe.swe_get_ayanamsa(ephemerisTime);

			base.Validate();
		}

		private double julianDay;
		private double ephemerisTime;
		private double obliquity;
		private double nutationLong;
		private double nutationObl;
		private double ayanamsa;

		/// <summary>
		/// One buffer is shared by every instance; the needed slots are copied into fields before
		/// Validate returns.
		/// </summary>
		private static double[] pos = new double[6];
	}
}
