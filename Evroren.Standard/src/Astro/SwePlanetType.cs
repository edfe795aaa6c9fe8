/*
 * Defines a celestial point type that takes its display name and symbol from a plugin resource,
 * stores an index, an opposite flag, an orb factor and two scores, and creates SwePlanet instances
 * for a horoscope.
 */
using System;
using Evroren.Base.Mat;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.SweIntf;

namespace Evroren.Standard.Astro
{
	//
	// SwePlanetType class
	//

	internal class SwePlanetType: CelestialPointType
	{
		public int SweIndex;
		public bool Opposite;
        public float SymbolScale;
		
		// Constructor
        public SwePlanetType(ElementCategory cat, string name, int sweindex, bool opposite, double orbfact, int pscore1, int pscore2): base(cat, name)
		{
            // Display name
            string resstr = Plugin.GetResourceString(string.Format("Planet_{0}", name));

            if (resstr != null)
            {
                // The resource is read as the display name, then the symbol, split at ';'.
                string[] vals = resstr.Split(';');

                this.displayName = vals[0];
                this.Symbol = vals[1];
            }
            else
                this.Symbol = "@B" + name.Substring(0, 3);

            // Symbols containing the @A marker keep full size; all others draw at 0.8.
            this.SymbolScale = (this.Symbol.Contains("@A") ? 1.0f : 0.8f);

            // Rest
            this.SweIndex = sweindex;
			this.Opposite = opposite;
			this.orbFactor = orbfact;
            this.score1 = pscore1;
            this.score2 = pscore2;
		}

		public override Evroren.Base.Astro.Element CreateInstance(Horoscope horo)
		{
			return new SwePlanet(this, horo);
		}
	}
}
