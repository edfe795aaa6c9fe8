/*
 * Defines the parallel and contraparallel relationship kinds. Each instance registers itself in
 * the shared parallel-aspect type list and in the calculation and look options, and it carries an
 * orb and a drawing colour. It decides whether two elements crossed into an exact declination
 * match between two sampled moments.
 */
using Evroren.Base.Astro;
using Evroren.Base.Mat;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;

namespace Evroren.Standard.Astro
{
    [RelationsView]
    public class ParallelAspectType : RelationshipType
    {
        private bool contra;

        private double orb;

        private SolidBrush brush;

        public bool Contra => contra;

        [Options("Calculation")]
        public double Orb
        {
            get
            {
                return orb;
            }
            set
            {
                orb = value;
                Options.Calculation.OnDataChanged();
            }
        }

        [Options("Look")]
        public Color Color
        {
            get
            {
                return brush.Color;
            }
            set
            {
                brush.Color = value;
                Options.Look.OnDataChanged();
            }
        } 

        public Brush Brush => brush;

        /// <summary>
        /// The base name is Contraparallel or Parallel. The matching resource text is split on ';'
        /// into a display name and a symbol, so it must hold at least two parts or the indexing
        /// throws.
        /// </summary>
        internal ParallelAspectType(RelationType reltype, bool pcontra, Color col)
            : base(reltype, pcontra ? "Contraparallel" : "Parallel")
        {
            contra = pcontra;
            orb = 0.5;
            brush = new SolidBrush(col);
            string[] resstr = Plugin.GetResourceString($"ParallelAspect_{base.Name}").Split(';');
            displayName = resstr[0];
            Symbol = resstr[1];
            ParallelAspect.parallelAspectTypes.Add(this);
            Options.Calculation.AddObject("ParallelAspect/" + base.Name, this);
            Options.Look.AddObject("ParallelAspect/" + base.Name, this);
        }

        /// <summary>
        /// A0/A1 must share a type, and so must B0/B1. A0 and B0 must both be geocentric. A
        /// same-category pair needs an intra-relatable category. Only then does the test run on the
        /// four declinations.
        /// </summary>
        public override bool IsExactionPassed(Base.Astro.Element elemA0, Base.Astro.Element elemA1, Base.Astro.Element elemB0, Base.Astro.Element elemB1)
        {
            if (elemA0.Type != elemA1.Type)
            {
                return false;
            }
            if (elemB0.Type != elemB1.Type)
            {
                return false;
            }
            if (elemA0.Category == elemB0.Category && !elemA0.Category.IntraRelatable)
            {
                return false;
            }
            if (!(elemA0 is IGeocentric))
            {
                return false;
            }
            if (!(elemB0 is IGeocentric))
            {
                return false;
            }
            return IsExactionPassed(((IGeocentric)elemA0).Declination, ((IGeocentric)elemA1).Declination, ((IGeocentric)elemB0).Declination, ((IGeocentric)elemB1).Declination);
        }

        public bool IsExactionPassed(double declA0, double declA1, double declB0, double declB1)
        {
            // For contra the A declination is mirrored: B at 9.8 against A at -10 gives dif0 = 9.8
            // - 10 = -0.2.
            double dif0 = declB0 - (contra ? (0.0 - declA0) : declA0);
            double dif1 = declB1 - (contra ? (0.0 - declA1) : declA1);
            // A sign change means the gap crossed zero, so dif0 -0.2 and dif1 0.1 give true. A gap
            // of exactly 0 at one end also counts, since Math.Sign(0) is 0.
            return Math.Sign(dif0) != Math.Sign(dif1);
        }
    }
}
