/*
 * Classifies an element's motion as direct or retrograde from the sign of its longitude speed.
 * Each MotionDirType stores itself in MotionDir.MotionDirTypes when built: slot 0 for direct, slot
 * 1 for retrograde. DetermineMotionDir picks a slot by speed, so both types must be constructed
 * before any lookup. GetMotionDir reads the relationship from the horoscope's relation for the
 * static motionDirRelationType.
 */
using System;
using Evroren.Base;
using Evroren.Base.Astro;

namespace Evroren.Standard.Astro
{
	public class MotionDirType : RelationshipType
	{
		private bool retrograde;
		public bool Retrograde { get { return retrograde; } }

		public MotionDirType(RelationType reltype, bool retr) : base(reltype, retr ? "Retrograde" : "Direct")
		{
			retrograde = retr;
			// The resource string holds a display name and a symbol separated by a semicolon.
			string[] resstr = Plugin.GetResourceString(
				String.Format("MotionDir_{0}", Name)).Split(';');
			displayName = resstr[0];
			Symbol = resstr[1];
            MotionDir.MotionDirTypes[retr?1:0] = this;
		}

        public override bool IsExactionPassed(Evroren.Base.Astro.Element elemA0, Evroren.Base.Astro.Element elemA1, Evroren.Base.Astro.Element elemB0, Evroren.Base.Astro.Element elemB1)
		{
			// Only two samples of the same element type that both carry a speed can pass a
			// station; anything else reports false.
			if (elemA0.Type != elemA1.Type)
				return false;

			if (!(elemA0 is ISpeed))
				return false;

			return IsExactionPassed(((ISpeed)elemA0).LongitudeSpeed, ((ISpeed)elemA1).LongitudeSpeed);
		}

		/// <summary>
		/// Detects a change of direction between two samples. Retrograde is passed when speed goes
		/// from zero or positive to negative, e.g. 0.02 then -0.01. Direct is passed when speed
		/// goes from negative to zero or positive.
		/// </summary>
		public bool IsExactionPassed(double speed0, double speed1)
		{
			if (retrograde)
				return speed0 >= 0 && speed1 < 0;
			else
				return speed0 < 0 && speed1 >= 0;
		}
	}

	public class MotionDir : Relationship
	{
		internal static RelationType motionDirRelationType;
		public static RelationType MotionDirRelationType { get { return motionDirRelationType; } }

        public static MotionDir GetMotionDir(Evroren.Base.Astro.Element elem)
        {
			return (MotionDir)elem.Horoscope.GetRelation(motionDirRelationType).GetRelationship(elem, null);
        }

        public static MotionDir DetermineMotionDir(Evroren.Base.Astro.Element elem, Relation owner)
        {
            // Elements without a speed have no motion direction, so callers get null rather than a
            // relationship.
            if (!(elem is ISpeed))
                return null;

            MotionDir reln = DetermineMotionDir(((ISpeed)elem).LongitudeSpeed, owner);
            reln.ElementA = elem;
            return reln;
        }

		public static MotionDir DetermineMotionDir(double speed, Relation owner)
		{
			// Zero speed counts as direct; only a strictly negative speed selects the retrograde
			// type at index 1.
			return new MotionDir(MotionDirTypes[speed < 0 ? 1 : 0], owner);
		}

		public static MotionDirType[] MotionDirTypes = new MotionDirType[2];

		public new MotionDirType Type { get { return (MotionDirType)base.Type; } }

		internal MotionDir(RelationshipType ptype, Relation rel) : base(ptype, rel)
		{
		}
	}
}
