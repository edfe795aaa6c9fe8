/*
 * Defines chart axis points whose ecliptic longitude comes from the horoscope's SweHouseCalc axis
 * array, optionally flipped to the opposite point. Validate also converts that longitude into
 * right ascension and declination, and only then runs the base validation. The axis is drawn into
 * named symbol rings of a ChartView, and those names match rings defined in ChartLook.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Evroren.Base.Astro;
using Evroren.SweIntf;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using Angle = Evroren.Standard.Gui.Angle;

namespace Evroren.Standard.Astro {
	class SweAxisType : CelestialPointType {
		public int SweIndex;
		public bool Opposite;
		public bool DrawAsSymbol;

		public SweAxisType(ElementCategory cat, string name, int sweindex, bool opposite, int pscore1, int pscore2, bool drawassym)
            : base(cat, name) {
            // The "Axis_" resource must hold display name and symbol separated by ';'.
            string[] parsedresourcestring = Plugin.GetResourceString("Axis_" + name).Split(';');
            this.displayName = parsedresourcestring[0];
            this.Symbol = parsedresourcestring[1];
            this.SweIndex = sweindex;
            this.Opposite = opposite;
            this.DrawAsSymbol = drawassym;
            orbFactor = 0.1;
            score1 = pscore1;
            score2 = pscore2;
        }

		public override Base.Astro.Element CreateInstance(Horoscope horo) {
			return new SweAxis(this, horo);
		}

	}

	class SweAxis : CelestialPoint, IChartElement {

		new public SweAxisType Type {
			get { return (SweAxisType)base.Type; }
		}

		public SweAxis(ElementType ptype, Evroren.Base.Astro.Horoscope horo)
			: base(ptype, horo) {
		}

		/// <summary>
		/// This buffer is static, so every SweAxis reuses the same three slots.
		/// </summary>
		static double[] pos = new double[3];
		public override void Validate() {
			if (Valid)
				return;
			// When Opposite is set, one table entry yields a second axis point on the other side
			// of the circle.
			longitude = ((SweHouseCalc)GetHouseCalc(this.Horoscope)).SweAxises[this.Type.SweIndex];
			if (this.Type.Opposite)
				longitude = Evroren.Base.Mat.Angle.Opposite(longitude);

			pos[0] = longitude;
			pos[1] = 0.0;
			// The latitude is passed as zero. Passing the negated obliquity to swe_cotrans turns
			// ecliptic coordinates into equatorial ones, returning right ascension and declination
			// in the first two slots.
			Swe.swe_cotrans(pos, pos, - GetBaseCalc(this.Horoscope).Obliquity);
			rightAscension = pos[0];
			declination = pos[1];
			base.Validate();
		}
			
		/// <summary>
		/// Symbol axes go into the "Planets" ring, plus their degree within the sign in
		/// "PlanetPositions" when positions are shown. For example, longitude 125.4 gives 5.4.
		/// Other axes add only degree text to "HousePositions", and only for the non-opposite one.
		/// </summary>
		void IChartElement.Add(ChartView view) {
			if (Type.DrawAsSymbol) {
				ChartSymbolRingElement elem;
				elem = new ChartSymbolRingElement();
				elem.Element = this;
				elem.Angle = (float)Longitude;
				elem.Symbol = Type.Symbol;
				elem.SymbolBrush = null;
				elem.SymbolScale = 0.92f;
				elem.InnerPointer = true;
				elem.OuterPointer = true;
				view.AddSymbolRingElement("Planets", elem);
				if (view.Type.Positions) {
					elem = new ChartSymbolRingElement();
					elem.Element = this;
					elem.Angle = (float)Longitude;
					elem.Symbol = Angle.ToChartSymbolString(Longitude % 30.0);
					elem.SymbolScale = 1.0f;
					view.AddSymbolRingElement("PlanetPositions", elem);
				}
			} else if (view.Type.Positions && !Type.Opposite) {
				ChartSymbolRingElement elem = new ChartSymbolRingElement();
				elem.Element = this;
				elem.Angle = (float)Longitude;
				elem.Symbol = Angle.ToChartSymbolString(Longitude % 30.0);
				elem.SymbolScale = 1.0f;
				view.AddSymbolRingElement("HousePositions", elem);
			}
		}

	}

}
