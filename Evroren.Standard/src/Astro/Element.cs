using System;
using System.Collections.Generic;
using Evroren.Base.Mat;
using Evroren.Base.Astro;
using Evroren.Base.Sys;

namespace Evroren.Standard.Astro
{
	//
	// Element class
	//

	public abstract class Element : Evroren.Base.Astro.Element
	{
		protected Element(ElementType type, Horoscope horo) : base(type, horo) { }

		// Array sign types
		internal static ElementType[] signTypes = new ElementType[13];

        // Array house types
        internal static ElementType[] houseTypes = new ElementType[13];

		// Element type for BaseCalc "element"
		internal static ElementType baseCalcType;

		// Element type for HouseCalc "element"
		internal static ElementType houseCalcType;

        // Main axis element types
        public static List<ElementType> MainAxisTypes = new List<ElementType>();
        public static List<ElementType> MainAxisOppositeTypes = new List<ElementType>();

		// Types access
		public static ElementType[] SignTypes
        {
            // Sign and house arrays have 13 slots so the sign or house number can be used as the
            // index directly.
            get { return signTypes; }
        }

        public static ElementType[] HouseTypes
        {
            get { return houseTypes; }
        }

		// Type identifier for BaseCalc "element"
		public static ElementType BaseCalcType
        {
            get { return baseCalcType; }
        }

		// Type identifier for HouseCalc "element"
		public static ElementType HouseCalcType
        {
			get { return houseCalcType; }
		}

		// Base and House element acces
		public static IBaseCalc GetBaseCalc(Horoscope horo)
		{
			// The cast throws if the element found for this type does not implement IBaseCalc.
			return (IBaseCalc)horo.GetElement(BaseCalcType);
		}

		public static IHouseCalc GetHouseCalc(Horoscope horo)
		{
			return (IHouseCalc)horo.GetElement(HouseCalcType);
		}
	}
}
