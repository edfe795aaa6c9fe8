using System;
using Evroren.Base.Mat;
using Evroren.Base.Astro;
using Evroren.Base.Sys;


namespace Evroren.Standard.Astro
{
	//
	// InSignType class
	//

	public class InSignType: RelationshipType
	{
		// Sign
		private int sign;
		public int Sign
        {
            get { return sign; }
        }

		/// <summary>
		/// Registers itself in InSign.InSignTypes under its sign number, so one instance of each
		/// sign must be built before DetermineInSign is used.
		/// </summary>
		public InSignType(RelationType reltype, int psign): base(reltype, Element.SignTypes[psign].Name)
		{
            // Sign
            sign = psign;

            // Display name
            displayName = Element.SignTypes[psign].DisplayName;

            // Symbol
            Symbol = Element.SignTypes[psign].Symbol;

            // Store type in array in InSign class
            InSign.InSignTypes[psign] = this;
		}

        /// <summary>
        /// Both elements must be of the same type and give a longitude; the B elements are not
        /// used.
        /// </summary>
        public override bool IsExactionPassed(Evroren.Base.Astro.Element elemA0, Evroren.Base.Astro.Element elemA1, Evroren.Base.Astro.Element elemB0, Evroren.Base.Astro.Element elemB1)
        {
            // Check types of elements
            if (elemA0.Type != elemA1.Type)
                return false;

            // Only geocentric elements are allowed
            if (!(elemA0 is IGeocentric))
                return false;

            // Test
            return this.IsExactionPassed(((IGeocentric)elemA0).Longitude, ((IGeocentric)elemA1).Longitude);
        }

        /// <summary>
        /// Longitudes are taken as degrees from 0 up to below 360, in signs of 30 degrees numbered
        /// 1 to 12; for example 45 gives sign 2.
        /// </summary>
        public bool IsExactionPassed(double long0, double long1)
        {
            // Check wether element passed ingress of this sign
            int old_sign = 1 + (int)(long0 / 30);
            int new_sign = 1 + (int)(long1 / 30);

            // True only when the step enters this sign from another sign; staying in it or leaving
            // it gives false.
            return (old_sign != this.sign && new_sign == this.sign);
        }
    }

	//
	// InSign class
	//

	public class InSign: Relationship
	{
		// Array of relationship types
		public static InSignType[] InSignTypes = new InSignType[13];

		// Relationship type
		internal static RelationType inSignRelationType;
		

		// Type identifier
		public static RelationType InSignRelationType
		{
			get { return inSignRelationType; }
		}

        // Get instance from element
        public static InSign GetInSign(Evroren.Base.Astro.Element elem)
        {
            return (InSign)elem.Horoscope.GetRelation(inSignRelationType).GetRelationship(elem, null);
        }

        // Determine and insert instance of InSign
        public static InSign DetermineInSign(Evroren.Base.Astro.Element elem, Relation owner)
        {
 			// No longitude available? Bomb out!
			if (!(elem is IGeocentric))
                return null;

			// Relation linking to longitude
			InSign inSign = InSign.DetermineInSign(((IGeocentric)elem).Longitude, owner);
            // DetermineInSign(double) returns an instance with no element, so the element is set
            // here.
            inSign.ElementA = elem;

            return inSign;
        }

        // Determine and insert instance of InSign
        public static InSign DetermineInSign(double lng, Relation owner)
        {
            // The index runs from 1 to 12 for longitudes from 0 up to below 360; 360 or more would
            // go past the end of the array, and a negative value below -30 would throw.
            return new InSign(InSignTypes[1 + (int)(lng / 30)], owner);
        }

        // Type of instance
        public new InSignType Type
        {
            get { return (InSignType)base.Type; }
        }

		// Constructor
		internal InSign(RelationshipType ptype, Evroren.Base.Astro.Relation rel): base(ptype, rel)
		{
		}
	}
}
