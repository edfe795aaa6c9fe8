/*
 * Defines zodiac sign element types, each reading its display name and symbol from a resource and
 * registering itself in Element.signTypes by index; CreateInstance produces the matching Sign
 * element.
 */
using System;
using Evroren.Standard.Gui;
using Evroren.Base.Astro;

namespace Evroren.Standard.Astro {
    [ChartViewAttribute]
	class SignType : ElementType, ISignType {

		int index;
		public int Index { get { return index; } }

		public SignType(ElementCategory cat, string name, int pindex)
            : base(cat, name) {
            // Index 3 reads "Sign_03". The text must hold at least two ';'-separated parts, and a
            // second type with the same index overwrites the registry slot.
            string[] parsedresourcestring = Plugin.GetResourceString("Sign_" + pindex.ToString("00")).Split(';');
            this.displayName = parsedresourcestring[0];
            this.Symbol = parsedresourcestring[1];
            this.index = pindex;
            Element.signTypes[pindex] = this;
		}

		public override Base.Astro.Element CreateInstance(Horoscope horo) {
			return new Sign(this, horo);
		}

	}

	class Sign : Element {

		new public SignType Type {
			get { return (SignType)base.Type; }
		}

		public Sign(ElementType ptype, Horoscope horo) : base(ptype, horo) {
		}

	}

}
