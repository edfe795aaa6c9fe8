/*
 * Computes a fixed star's ecliptic and equatorial coordinates for a horoscope, on demand. Validate
 * queries the Swiss Ephemeris at the ephemeris time from the horoscope's base calculation element.
 * It then rotates the result by the negative obliquity to get right ascension and declination.
 */
using System;
using Evroren.Base;
using Evroren.Base.Astro;
using Evroren.SweIntf;

namespace Evroren.Standard.Astro
{
	internal class SweFixedStar : CelestialPoint, IHousePosition, IMagnitude
	{
		public new SweFixedStarType Type { get { return (SweFixedStarType)base.Type; } }

		public double AppMagnitude { get { return Type.AppMagnitude; } }

		public SweFixedStar(ElementType ptype, Horoscope horo) : base(ptype, horo)
		{
		}

		public override void Validate()
		{
			if (Valid)
				return;

			Swe.swe_fixstar(Type.SweIndexName, Element.GetBaseCalc(Horoscope).EphemerisTime, 0, pos);
			longitude = pos[0];
			latitude = pos[1];
			// The rotation converts longitude and latitude into right ascension and declination in
			// place. It must come after pos[0] and pos[1] are read, because it overwrites them.
			Swe.swe_cotrans(pos, pos, -Element.GetBaseCalc(Horoscope).Obliquity);
			rightAscension = pos[0];
			declination = pos[1];

			base.Validate();
		}

		private static double[] pos = new double[6];
	}
}
