/*
 * Formats a vector's X, Y and Z with shared digit settings, separated by a no-break space plus two
 * spaces.
 */
using Evroren.Base.Mat;

namespace Evroren.Standard.Gui {
	public class Vector3 {

		public static string ToSymbolString(Evroren.Base.Mat.Vector3 val, bool signed, int intdigits, int fracdigits) {
			return string.Format("{0}\xa0  {1}\xa0  {2}",
				Scalar.ToSymbolString(val.X, signed, intdigits, fracdigits),
				Scalar.ToSymbolString(val.Y, signed, intdigits, fracdigits),
				Scalar.ToSymbolString(val.Z, signed, intdigits, fracdigits));
		}

	}

}
