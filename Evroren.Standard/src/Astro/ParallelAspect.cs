/*
 * Detects parallel and contra-parallel aspects between two elements from their declinations, and
 * wraps a match as a Relationship with a strength. The element overload drops elements that are
 * not IGeocentric and same-category pairs whose category is not IntraRelatable. It then delegates
 * to the declination overload and fills in both elements. Aspect types come from the shared static
 * list parallelAspectTypes, which is filled outside this class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base;
using Evroren.Base.Astro;
using Evroren.Base.Mat;
using Evroren.Base.IO;
using Brush = System.Drawing.Brush;


namespace Evroren.Standard.Astro {
	public class ParallelAspect : Relationship {

		internal static RelationType parallelAspectRelationType;
		public static RelationType ParallelAspectRelationType {
			get { return parallelAspectRelationType; }
		}

		public static IEnumerable<ParallelAspectType> ParallelAspectTypes {
			get { return parallelAspectTypes; }
		}
		internal static List<ParallelAspectType> parallelAspectTypes = new List<ParallelAspectType>();

		public static ParallelAspect GetParallelAspect(Base.Astro.Element elemA, Base.Astro.Element elemB) {
			// The cast throws if the stored relationship is not a ParallelAspect, while a null
			// result passes through unchanged.
			return (ParallelAspect)elemA.Horoscope.GetRelation(parallelAspectRelationType).GetRelationship(elemA, elemB);
		}

		public static ParallelAspect DetermineParallelAspect(Base.Astro.Element elemA, Base.Astro.Element elemB, double globorbfact, Relation owner) {
			if (!(elemA is IGeocentric))
				return null;
			if (!(elemB is IGeocentric))
				return null;
			if (elemA.Category == elemB.Category && !elemA.Category.IntraRelatable)
				return null;
			ParallelAspect rel = DetermineParallelAspect(((IGeocentric)elemA).Declination, ((IGeocentric)elemB).Declination, globorbfact, owner);
			if (rel != null) {
				rel.ElementA = elemA;
				rel.ElementB = elemB;
			}
			return rel;
		}

		public static ParallelAspect DetermineParallelAspect(double declA, double declB, double globorbfact, Relation owner) {
			// This compares distances from the equator, so declinations 12.3 and -11.8 give dist
			// 0.5 and contra true. Math.Sign(0) is 0, so a declination of exactly zero counts as
			// contra against any nonzero one.
			double dist = Math.Abs(Math.Abs(declA) - Math.Abs(declB));
			bool contra = !(Math.Sign(declA) == Math.Sign(declB));
			// The first type in list order whose Contra matches and whose scaled orb covers dist
			// wins, and later types are not tried.
			foreach (ParallelAspectType type in Evroren.Standard.Astro.ParallelAspect.parallelAspectTypes) {
				if (type.Contra == contra) {
					double orb = globorbfact * type.Orb;
					if (dist <= orb) {
						ParallelAspect rel = new ParallelAspect(type, owner);
						// Strength falls linearly from 1 at an exact match to 0 at the orb edge,
						// so dist 0.5 with orb 2.0 gives 0.75.
						rel.strength = 1.0 - dist / orb;
						return rel;
					}
				}
			}
			return null;
		}

		new public ParallelAspectType Type {
			get { return (ParallelAspectType)base.Type; }
		}

		double strength;
		public override double Strength { get { return strength; } }

		public override Brush Brush { get { return Type.Brush; } }

		internal ParallelAspect(RelationshipType ptype, Relation rel)
			: base(ptype, rel) {
		}

	}

}
