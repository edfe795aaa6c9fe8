using System;
using Evroren.Base.Astro;
using Evroren.Standard.Astro;
using Evroren.SweIntf;
using Xunit;

namespace Evroren.Tests
{
	public class ScreenSaverTests
	{
		static double Longitude(Horoscope horo, string type)
		{
			return ((IGeocentric)horo.GetElement(ElementType.GetType(type))).Longitude;
		}

		[Fact]
		public void ChartOfAMinuteHasTheSunMoonAndAscendantOfLibswe()
		{
			// J2000.0 (2000-01-01 12:00 UT) at Budapest, 19.05 E, 47.50 N.
			Horoscope horo = TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU");
			double jd = 2451545.0, et = jd + Swe.swe_deltat(jd);
			double[] xx = new double[6];
			Swe.swe_calc(et, 0, 256, xx);
			Assert.Equal(xx[0], Longitude(horo, "Planet/Sun"), 6);
			Assert.InRange(xx[0], 280.36, 280.38);        // published apparent Sun longitude
			Swe.swe_calc(et, 1, 256, xx);
			Assert.Equal(xx[0], Longitude(horo, "Planet/Moon"), 6);

			// Ascendant from the sidereal time by the textbook formula, independent of the program.
			double ramc = (280.46061837 + horo.Birth.Location.Longitude.Degrees) * Math.PI / 180;
			double eps = 23.4393 * Math.PI / 180, lat = horo.Birth.Location.Latitude.Degrees * Math.PI / 180;
			double asc = Math.Atan2(Math.Cos(ramc), -(Math.Sin(ramc) * Math.Cos(eps) + Math.Tan(lat) * Math.Sin(eps))) * 180 / Math.PI;
			asc = (asc + 360) % 360;
			Assert.InRange(Longitude(horo, "Axis/Ascendant"), asc - 0.05, asc + 0.05);

			// The minute changes: the chart is computed again.
			double moon = Longitude(horo, "Planet/Moon");
			horo.Birth.Time.Hour = 13;
			Assert.InRange(Longitude(horo, "Planet/Moon") - moon, 0.4, 0.7);
		}
	}
}
