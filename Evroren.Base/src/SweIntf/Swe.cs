/*
 * Calls the native Swiss Ephemeris functions through P/Invoke. Each public method forwards to a
 * private extern bound to the C entry point of the same name with the Cdecl convention, and builds
 * any error or star-name buffer itself. The static constructor sets the ephemeris folder, and
 * since a static constructor runs before any static member is used, every call sees that path.
 * Error text the library writes is discarded, so callers see only return values and the arrays and
 * references it fills.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Evroren.SweIntf
{
	/// <summary>
	/// The Swiss Ephemeris C library (libswe.so.2). The wrappers have the library's names and
	/// arguments without the trailing error buffer. The ephemeris folder is set once, before the
	/// first call.
	/// </summary>
	public static class Swe
	{
		const string Lib = "libswe.so.2";
		/// <summary>
		/// Fixed folder of the ephemeris data files; nothing here checks that it exists.
		/// </summary>
		const string EphePath = "/usr/share/libswe/ephe";
		// AS_MAXCH: size of the error buffer the library writes into.
		const int ErrorSize = 256;
		// 2 * SE_MAX_STNAME + 1: the star name buffer, which the library overwrites with
		// "traditional name,nomenclature".
		const int StarSize = 2 * 256 + 1;

		static Swe()
		{
			// A static constructor runs once, before the first use of any member, so no wrapper
			// reaches the library before the path is set.
			set_ephe_path(EphePath);
		}

		public static int swe_calc(double tjd_et, int ipl, int iflag, double[] xx)
		{
			// Each call gets a buffer of its own, so concurrent calls never share one.
			return calc(tjd_et, ipl, iflag, xx, new StringBuilder(ErrorSize));
		}

		/// <summary>
		/// Looks a star up by name or by its sequence number in the catalogue; <c>star</c> comes
		/// back as the catalogue's full name of the star found.
		/// </summary>
		public static int swe_fixstar(ref string star, double tjd_et, int iflag, double[] xx)
		{
			// The builder's capacity is the buffer size the library sees, so it must hold the
			// longest name written back; the passed name is its starting text.
			StringBuilder name = new StringBuilder(star, StarSize);
			int ret = fixstar(name, tjd_et, iflag, xx, new StringBuilder(ErrorSize));
			// The caller gets the catalogue's name in place of what it passed.
			star = name.ToString();
			return ret;
		}

		/// <summary>
		/// Same lookup, with the found name dropped.
		/// </summary>
		public static int swe_fixstar(string star, double tjd_et, int iflag, double[] xx)
		{
			return fixstar(new StringBuilder(star, StarSize), tjd_et, iflag, xx, new StringBuilder(ErrorSize));
		}

		/// <summary>
		/// mag is passed by reference and filled in by the library.
		/// </summary>
		public static int swe_fixstar_mag(string star, ref double mag)
		{
			return fixstar_mag(new StringBuilder(star, StarSize), ref mag, new StringBuilder(ErrorSize));
		}

		public static void swe_cotrans(double[] xpo, double[] xpn, double eps)
		{
			cotrans(xpo, xpn, eps);
		}

		public static double swe_deltat(double tjd)
		{
			return deltat(tjd);
		}

		public static double swe_get_ayanamsa(double tjd_et)
		{
			return get_ayanamsa(tjd_et);
		}

		public static double swe_sidtime0(double tjd_ut, double eps, double nut)
		{
			return sidtime0(tjd_ut, eps, nut);
		}

		public static double swe_degnorm(double x)
		{
			return degnorm(x);
		}

		public static int swe_houses_armc(double armc, double geolat, double eps, int hsys, double[] cusps, double[] ascmc)
		{
			return houses_armc(armc, geolat, eps, hsys, cusps, ascmc);
		}

		public static double swe_house_pos(double armc, double geolat, double eps, int hsys, double[] xpin)
		{
			return house_pos(armc, geolat, eps, hsys, xpin, new StringBuilder(ErrorSize));
		}

		public static int swe_pheno(double tjd_et, int ipl, int iflag, double[] attr)
		{
			return pheno(tjd_et, ipl, iflag, attr, new StringBuilder(ErrorSize));
		}

		/// <summary>
		/// CharSet.Ansi passes the path as a single-byte C string.
		/// </summary>
		[DllImport(Lib, EntryPoint = "swe_set_ephe_path", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern void set_ephe_path(string path);

		/// <summary>
		/// [In, Out] makes the values the library writes into xx visible to the caller after the
		/// call.
		/// </summary>
		[DllImport(Lib, EntryPoint = "swe_calc", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int calc(double tjd, int ipl, int iflag, [In, Out] double[] xx, StringBuilder serr);

		[DllImport(Lib, EntryPoint = "swe_fixstar", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int fixstar(StringBuilder star, double tjd, int iflag, [In, Out] double[] xx, StringBuilder serr);

		[DllImport(Lib, EntryPoint = "swe_fixstar_mag", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int fixstar_mag(StringBuilder star, ref double mag, StringBuilder serr);

		/// <summary>
		/// No CharSet here, as no strings are passed.
		/// </summary>
		[DllImport(Lib, EntryPoint = "swe_cotrans", CallingConvention = CallingConvention.Cdecl)]
		static extern void cotrans([In, Out] double[] xpo, [In, Out] double[] xpn, double eps);

		[DllImport(Lib, EntryPoint = "swe_deltat", CallingConvention = CallingConvention.Cdecl)]
		static extern double deltat(double tjd);

		[DllImport(Lib, EntryPoint = "swe_get_ayanamsa", CallingConvention = CallingConvention.Cdecl)]
		static extern double get_ayanamsa(double tjd_et);

		[DllImport(Lib, EntryPoint = "swe_sidtime0", CallingConvention = CallingConvention.Cdecl)]
		static extern double sidtime0(double tjd_ut, double eps, double nut);

		[DllImport(Lib, EntryPoint = "swe_degnorm", CallingConvention = CallingConvention.Cdecl)]
		static extern double degnorm(double x);

		[DllImport(Lib, EntryPoint = "swe_houses_armc", CallingConvention = CallingConvention.Cdecl)]
		static extern int houses_armc(double armc, double geolat, double eps, int hsys, [In, Out] double[] cusps, [In, Out] double[] ascmc);

		[DllImport(Lib, EntryPoint = "swe_house_pos", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern double house_pos(double armc, double geolat, double eps, int hsys, [In, Out] double[] xpin, StringBuilder serr);

		[DllImport(Lib, EntryPoint = "swe_pheno", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		static extern int pheno(double tjd, int ipl, int iflag, [In, Out] double[] attr, StringBuilder serr);
	}
}
