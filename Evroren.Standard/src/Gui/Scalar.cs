/*
 * Formats a number as symbol markup. It prints the absolute value padded to the given integer and
 * fraction digits, optionally preceded by a sign marker, and uses Config.NumberFormat for the
 * culture.
 */
using System;
using System.Windows.Forms;
using Evroren.Base.Gui;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
public class Scalar
{
	public static string ToSymbolString(Double val, bool signed, int intdigits, int fracdigits)
	{
		string numformat = "@2";
		if (signed)
			numformat += "{1}";
		// With signed, intdigits 2 and fracdigits 1 the format becomes @2{1}%{0:00.0}. A value of
		// -3.2 then prints its sign marker followed by 03.2.
		numformat += "%{0:" + "".PadLeft(intdigits, '0') + "." + "".PadLeft(fracdigits, '0') + "}";

        return string.Format(Config.NumberFormat, numformat,
            Math.Abs(val), val == 0 ? "~+~" : (val > 0 ? "+" : "~+$-$"));
	}
}
}
