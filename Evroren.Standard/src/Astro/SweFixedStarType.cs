/*
 * Describes one fixed star. It takes its display name from resources when present and gets a
 * generated symbol. It builds a Swiss Ephemeris lookup key from its index and reads the apparent
 * magnitude once, and it uses an orb factor of 0.3. CreateInstance produces the SweFixedStar that
 * computes positions.
 */
using System;
using Evroren.Base;
using Evroren.Base.Astro;

namespace Evroren.Standard.Astro
{
	internal class SweFixedStarType : CelestialPointType
	{
		public string SweIndexName;
		public double AppMagnitude;

		public SweFixedStarType(ElementCategory cat, string name, int sweindex) : base(cat, name)
		{
			string str = Plugin.GetResourceString(String.Format("FixedStar_{0}", name));
			if (str != null)
				displayName = str;

			// The static counter numbers stars in construction order, so the third star built gets
			// the symbol @2003.
			Symbol = String.Format("@2{0:000}", count += 1);
			SweIndexName = sweindex.ToString();
			Evroren.SweIntf.Swe.swe_fixstar_mag(SweIndexName, ref AppMagnitude);
			if (AppMagnitude > 900)
				AppMagnitude = 0;
			orbFactor = 0.3;
		}

		public override Evroren.Base.Astro.Element CreateInstance(Horoscope horo)
		{
			return new SweFixedStar(this, horo);
		}

		private static int count = 0;
	}
}
