/*
 * Wraps one Swiss Ephemeris house system, chosen by its letter code. Houses returns cusps for a
 * given RAMC, geographic latitude and obliquity. HousePosition gives a body's house position from
 * its ecliptic longitude and latitude.
 */
using System;
using Evroren.Base;
using Evroren.Base.Astro;
using Evroren.SweIntf;

namespace Evroren.Standard.Astro
{
	internal class SweHouseSystem : HouseSystem
	{
		public int SweLetter;

		public SweHouseSystem(string name, int sweletter) : base(name, null)
		{
			string str = Plugin.GetResourceString(String.Format("HouseSystem_{0}", name));
			if (str != null)
				displayName = str;

			SweLetter = sweletter;
		}

		public override double[] Houses(double ramc, double geolat, double obliquity)
		{
			// Thirteen slots because the Swiss Ephemeris writes cusps 1 to 12 starting at index 1.
			double[] cusps = new double[13];
			// The angles that the Swiss Ephemeris returns alongside the cusps land in the static
			// pos buffer and are not returned.
			Swe.swe_houses_armc(ramc, geolat, obliquity, SweLetter, cusps, pos);
			return cusps;
		}

		public override double HousePosition(double ramc, double geolat, double obliquity,
												double ecllong, double ecllat)
		{
			pos[0] = ecllong;
			pos[1] = ecllat;
			return Swe.swe_house_pos(ramc, geolat, obliquity, SweLetter, pos);
		}

		/// <summary>
		/// Shared by both methods and all instances; HousePosition fills only the first two slots.
		/// </summary>
		private static double[] pos = new double[10];
	}
}
