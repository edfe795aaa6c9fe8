/*
 * Fills one ephemeris body of a horoscope lazily through Swiss Ephemeris calls at the horoscope's
 * ephemeris time. Validate runs three calculations into one static buffer and copies out the
 * longitude/latitude, right ascension/declination and heliocentric values. It mirrors them for
 * Opposite types before base validation and the dignity lookup. Diameter, magnitude and phase sit
 * in a separate cache, and Invalidate clears both caches. The chart hook draws the symbol, plus a
 * retrograde marker and an optional position ring.
 */
using Evroren.Base.Astro;
using Evroren.Base.Mat;
using Evroren.SweIntf;
using Evroren.Standard.Gui;
using Vector3 = Evroren.Base.Mat.Vector3;
using System;

namespace Evroren.Standard.Astro
{
    internal class SwePlanet : CelestialPoint, IHeliocentric, IHousePosition, IDignity, ISpeed, IDiameter, IMagnitude, IChartElement
    {
        /// <summary>
        /// Scratch buffer shared by every instance; each call overwrites it, so values are copied
        /// out right after each call.
        /// </summary>
        private static double[] pos = new double[20];

        private Vector3 helioPosition;

        private double distance;

        private Dignity dignity;

        private double longitudeSpeed;

        public double appDiameter;

        public double appMagnitude;

        public double phase;

        public double phaseQuarter;

        private bool phenoValid;

        public new SwePlanetType Type => (SwePlanetType)base.Type;

        public Vector3 HelioPosition
        {
            get
            {
                Validate();
                return helioPosition;
            }
        }

        public double Distance
        {
            get
            {
                Validate();
                return distance;
            }
        }

        public Dignity Dignity
        {
            get
            {
                Validate();
                return dignity;
            }
        }

        public double LongitudeSpeed
        {
            get
            {
                Validate();
                return longitudeSpeed;
            }
        }

        public double AppDiameter
        {
            get
            {
                ValidatePheno();
                return appDiameter;
            }
        }

        public double AppMagnitude
        {
            get
            {
                ValidatePheno();
                return appMagnitude;
            }
        }

        public double Phase
        {
            get
            {
                ValidatePheno();
                return phase;
            }
        }

        public double PhaseQuarter
        {
            get
            {
                ValidatePheno();
                return phaseQuarter;
            }
        }

        public SwePlanet(ElementType ptype, Horoscope horo)
            : base(ptype, horo)
        {
        }

        public override void Invalidate()
        {
            base.Invalidate();
            // Phenomena belong to the same moment, so they are recomputed along with the
            // positions.
            phenoValid = false;
        }

        public override void Validate()
        {
            // Positions are computed once until Invalidate resets the base valid flag.
            if (base.Valid)
            {
                return;
            }
            Swe.swe_calc(Element.GetBaseCalc(base.Horoscope).EphemerisTime, Type.SweIndex, 256, pos);
            longitude = pos[0];
            latitude = pos[1];
            distance = pos[2];
            longitudeSpeed = pos[3];
            Swe.swe_calc(Element.GetBaseCalc(base.Horoscope).EphemerisTime, Type.SweIndex, 2048, pos);
            rightAscension = pos[0];
            declination = pos[1];
            Swe.swe_calc(Element.GetBaseCalc(base.Horoscope).EphemerisTime, Type.SweIndex, 4104, pos);
            helioPosition.X = pos[0];
            helioPosition.Y = pos[1];
            helioPosition.Z = pos[2];
            // Opposite types move the point across the circle: longitude and right ascension go
            // through Angle.Opposite, and latitude and declination are negated, so declination 12
            // becomes -12.
            if (Type.Opposite)
            {
                longitude = Evroren.Base.Mat.Angle.Opposite(longitude);
                latitude = 0.0 - latitude;
                rightAscension = Evroren.Base.Mat.Angle.Opposite(rightAscension);
                declination = 0.0 - declination;
            }
            // The dignity lookup comes after base.Validate and reads base.Sign with the planet
            // type.
            base.Validate();
            dignity = DignityGlobals.Instance.GetDignity(Type, base.Sign);
        }

        private void ValidatePheno()
        {
            if (!phenoValid)
            {
                // A non-zero return leaves the previous phenomena values in place, yet the cache
                // is still marked valid below.
                if (Swe.swe_pheno(Element.GetBaseCalc(base.Horoscope).EphemerisTime, Type.SweIndex, 0, pos) == 0)
                {
                    appDiameter = pos[3];
                    appMagnitude = pos[4];
                    // When pos[0] is NaN, phase and quarter are both set to 0 instead of being
                    // read.
                    if (double.IsNaN(pos[0]))
                    {
                        phaseQuarter = (phase = 0.0);
                    }
                    else
                    {
                        // pos[1] is scaled by 100, so 0.37 becomes 37.
                        phase = 100.0 * pos[1];
                        phaseQuarter = pos[5];
                    }
                }
                phenoValid = true;
            }
        }

        void IChartElement.Add(ChartView view)
        {
            ChartSymbolRingElement symbolElem = new ChartSymbolRingElement();
            symbolElem.Element = this;
            symbolElem.Angle = (float)base.Longitude;
            symbolElem.Symbol = Type.Symbol;
            if (longitudeSpeed < 0.0)
            {
                symbolElem.Symbol += "~$@B^-6R$";
            }
            // The Dignity getter validates; with no dignity the brush stays null.
            symbolElem.SymbolBrush = ((Dignity != null) ? Dignity.Brush : null);
            symbolElem.SymbolScale = Type.SymbolScale;
            symbolElem.InnerPointer = true;
            symbolElem.OuterPointer = true;
            view.AddSymbolRingElement("Planets", symbolElem);
            // The position ring is added only when the view type enables Positions.
            if (view.Type.Positions)
            {
                ChartSymbolRingElement positionElem = new ChartSymbolRingElement();
                positionElem.Element = this;
                positionElem.Angle = (float)base.Longitude;
                // Takes the position within the sign: longitude 95.5 gives 95.5 % 30 = 5.5.
                positionElem.Symbol = Evroren.Standard.Gui.Angle.ToChartSymbolString(base.Longitude % 30.0);
                positionElem.SymbolScale = 1f;
                view.AddSymbolRingElement("PlanetPositions", positionElem);
            }
        }
    }
}
