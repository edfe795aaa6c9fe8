using System;
using System.IO;
using System.Linq;
using Evroren.Base.Astro;
using Evroren.Standard.Astro;
using Evroren.SweIntf;
using Xunit;
using Element = Evroren.Base.Astro.Element;
using SE = Evroren.Standard.Astro.Element;

namespace Evroren.Tests;

/// <summary>Each element category and relation type, against libswe and published values.</summary>
public class CalculationTests
{
	const double D = Math.PI / 180;
	// J2000.0 (2000-01-01 12:00 UT) at Budapest, 19°02' E 47°30' N.
	static Horoscope J2000() { return TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU"); }
	static Element El(Horoscope h, string type) { return h.GetElement(ElementType.GetType(type)); }
	static T E<T>(Horoscope h, string type) { return (T)(object)El(h, type); }
	static T F<T>(object o, string field) { return (T)o.GetType().GetField(field).GetValue(o); }
	static double Opp(double lon, bool opp) { return opp ? (lon + 180) % 360 : lon; }
	static void Same(double lib, double program) { Assert.Equal(lib, program, 9); }

	[Fact]
	public void BaseValuesHousesAndAxesMatchLibsweAndPublishedValues()
	{
		Horoscope horo = J2000();
		IBaseCalc bc = SE.GetBaseCalc(horo);
		IHouseCalc hc = SE.GetHouseCalc(horo);
		double[] x = new double[6];
		Swe.swe_calc(bc.EphemerisTime, -1, 0, x);
		Same(2451545.0, bc.JulianDay);
		Assert.InRange((bc.EphemerisTime - bc.JulianDay) * 86400, 63.7, 63.9); // IERS: delta T 2000.0 = 63.8 s
		Same(x[0], bc.Obliquity);
		Assert.InRange(bc.Obliquity, 23.4375, 23.4379); // true obliquity 23°26'15.6"
		Same(x[2], bc.NutationLong);
		Same(x[3], bc.NutationObl);
		Assert.InRange(bc.NutationLong * 3600, -14.3, -13.5); // published -13.9" (obliquity: -5.8")
		Same(Swe.swe_get_ayanamsa(bc.EphemerisTime), bc.Ayanamsa);
		Assert.InRange(bc.Ayanamsa, 24.73, 24.75); // Fagan-Bradley: 24°02'31.36" at 1950 + 50 years of precession
		// RAMC = GMST(J2000) 280.46061837° + nutation x cos eps + longitude; tan MC = tan RAMC / cos eps.
		double lat = horo.Birth.Location.Latitude.Degrees, r = hc.RAMC * D, e = bc.Obliquity * D;
		double ramc = 280.46061837 + bc.NutationLong * Math.Cos(e) + horo.Birth.Location.Longitude.Degrees;
		Assert.InRange(hc.RAMC, ramc - 0.0005, ramc + 0.0005);
		Assert.Equal((Math.Atan2(Math.Sin(r), Math.Cos(r) * Math.Cos(e)) / D + 360) % 360, hc.MC, 6);

		// Cusps in each registered house system, made active in HouseSystemGlobals.
		HouseSystem saved = HouseSystemGlobals.Instance.ActiveSystem;
		try
		{
			foreach (HouseSystem hs in HouseSystem.Types)
			{
				HouseSystemGlobals.Instance.ActiveSystem = hs;
				double[] cusps = new double[13], ascmc = new double[10];
				Swe.swe_houses_armc(hc.RAMC, lat, bc.Obliquity, F<int>(hs, "SweLetter"), cusps, ascmc);
				for (int i = 1; i <= 12; i++)
					Same(cusps[i], E<IGeocentric>(horo, SE.HouseTypes[i].FullName).Longitude);
			}
		}
		finally { HouseSystemGlobals.Instance.ActiveSystem = saved; }

		// Axes and their opposites; declinations by the textbook formula.
		double[] c = new double[13], ax = new double[10];
		Swe.swe_houses_armc(hc.RAMC, lat, bc.Obliquity, 'P', c, ax);
		foreach (ElementType t in ElementType.Types.Where(t => t.Category.Name == "Axis"))
		{
			IGeocentric g = E<IGeocentric>(horo, t.FullName);
			Same(Opp(ax[F<int>(t, "SweIndex")], F<bool>(t, "Opposite")), g.Longitude);
			Assert.Equal(Math.Asin(Math.Sin(e) * Math.Sin(g.Longitude * D)) / D, g.Declination, 6);
		}
	}

	[Fact]
	public void BodiesMatchLibsweAndAPublishedEphemeris()
	{
		Horoscope horo = J2000();
		IBaseCalc bc = SE.GetBaseCalc(horo);
		double et = bc.EphemerisTime, ramc = SE.GetHouseCalc(horo).RAMC;
		double[] x = new double[6], eq = new double[6], hel = new double[6], ph = new double[20];
		string[] cats = { "Planet", "Node", "Asteroid", "Fictitious" };
		Assert.All(cats, cat => Assert.Contains(ElementType.Types, t => t.Category.Name == cat));
		foreach (ElementType t in ElementType.Types.Where(t => cats.Contains(t.Category.Name)))
		{
			int ipl = F<int>(t, "SweIndex");
			bool opp = F<bool>(t, "Opposite");
			Swe.swe_calc(et, ipl, 256, x);
			Swe.swe_calc(et, ipl, 2048, eq);
			Swe.swe_calc(et, ipl, 4104, hel);
			Element el = El(horo, t.FullName);
			IGeocentric g = (IGeocentric)el;
			Same(Opp(x[0], opp), g.Longitude);
			Same(opp ? -x[1] : x[1], g.Latitude);
			Same(Opp(eq[0], opp), g.RightAscension);
			Same(opp ? -eq[1] : eq[1], g.Declination);
			Same(x[2], ((IHeliocentric)el).Distance);
			Same(hel[0], ((IHeliocentric)el).HelioPosition.X);
			Same(x[3], ((ISpeed)el).LongitudeSpeed);
			Same(Swe.swe_house_pos(ramc, 47.5, bc.Obliquity, 'P', new[] { g.Longitude, g.Latitude, 0 }), ((IHousePosition)el).HousePosition);
			if (Swe.swe_pheno(et, ipl, 0, ph) == 0 && !double.IsNaN(ph[0]))
			{
				Same(ph[3], ((IDiameter)el).AppDiameter);
				Same(ph[4], ((IMagnitude)el).AppMagnitude);
				Same(100 * ph[1], ((IDiameter)el).Phase);
			}
		}
		// Published: the Moon 23 % lit (waning crescent).
		Assert.InRange(E<IDiameter>(horo, "Planet/Moon").Phase, 21, 25);
		// Dignities from the rules: Moon in Scorpio, Sun in Capricorn.
		Assert.Equal("Fall", E<IDignity>(horo, "Planet/Moon").Dignity.Name);
		Assert.Null(E<IDignity>(horo, "Planet/Sun").Dignity);

		// Meeus ex. 33.a/41.a, Venus 1992-12-20 0h TD (23:59 UT): 313.08102°, -2.08474°, 0.910947 AU, lit 0.647;
		// magnitude -4.24 (Mallama & Hilton 2018).
		Element v = El(TestProgram.MakeHoroscope(1992, 12, 19, 23, 59, "Budapest, HU"), "Planet/Venus");
		Assert.InRange(((IGeocentric)v).Longitude, 313.080, 313.082);
		Assert.InRange(((IGeocentric)v).Latitude, -2.0855, -2.0840);
		Assert.InRange(((IHeliocentric)v).Distance, 0.91090, 0.91100);
		Assert.InRange(((IDiameter)v).Phase, 64.2, 65.2);
		Assert.InRange(((IMagnitude)v).AppMagnitude, -4.30, -4.18);
	}

	[Fact]
	public void FixedStarsComeFromTheCatalogueUntilItEnds()
	{
		Horoscope horo = J2000();
		double et = SE.GetBaseCalc(horo).EphemerisTime;
		double[] x = new double[6];
		ElementType[] stars = ElementType.Types.Where(t => t.Category.Name == "FixedStar").ToArray();
		Assert.True(stars.Length > 400);
		foreach (ElementType t in stars)
		{
			Assert.Equal(0, Swe.swe_fixstar(F<string>(t, "SweIndexName"), et, 0, x));
			Same(x[0], E<IGeocentric>(horo, t.FullName).Longitude);
		}
		// Published (Hipparcos J2000, within 0.01°): Regulus 29°50' Leo, RA 10h08m22.3s, Dec +11°58'02", V 1.40.
		IGeocentric reg = E<IGeocentric>(horo, "FixedStar/Regulus");
		Assert.InRange(reg.Longitude, 149.82, 149.84);
		Assert.InRange(reg.RightAscension, 152.083, 152.103);
		Assert.InRange(reg.Declination, 11.957, 11.977);
		Assert.Equal(1.40, ((IMagnitude)reg).AppMagnitude, 2);
		// The scan ends where the catalogue ends: its last entry is registered, the next number fails.
		int entries = File.ReadLines("/usr/share/libswe/ephe/sefstars.txt").Count(l => l.Trim() != "" && l[0] != '#');
		Assert.NotEqual(0, Swe.swe_fixstar((entries + 1).ToString(), et, 0, x));
		Assert.Equal(entries, stars.Max(t => int.Parse(F<string>(t, "SweIndexName"))));
		// Rohini (entry 2) repeats Aldebaran (entry 1): only the first is kept.
		Assert.Equal("1", F<string>(ElementType.GetType("FixedStar/Aldebaran"), "SweIndexName"));
		Assert.Null(ElementType.GetType("FixedStar/Rohini"));
	}

	[Fact]
	public void RelationsFollowTheRulesAndAreComputedAgainAfterAChange()
	{
		Horoscope horo = J2000();
		Element sun = El(horo, "Planet/Sun"), saturn = El(horo, "Planet/Saturn");
		Assert.All(RelationType.Types, rt => Assert.Same(horo.GetRelation(rt), horo.GetRelation(rt.TypeIndex)));
		Relation asp = horo.GetRelation(Aspect.AspectRelationType);
		// Sun 280.369°, Saturn 40.396°: a trine 0.027° off, in an orb of (1.0 + 0.8) x 4°.
		Aspect trine = (Aspect)asp.GetRelationship(sun, saturn);
		Assert.Equal("Aspect/Trine", trine.Type.FullName);
		double off = Math.Abs(Base.Mat.Angle.Distance(((IGeocentric)sun).Longitude, ((IGeocentric)saturn).Longitude) - 120);
		Same(1 - off / 7.2, trine.Strength);
		// Sun-Mercury 8.48°: conjunction inside its orb (1.0 + 0.7) x 5°; gone with a smaller orb.
		Assert.Equal("Aspect/Conjunction", asp.GetRelationship(sun, El(horo, "Planet/Mercury")).Type.FullName);
		AspectType conj = Aspect.AspectTypes.First(a => a.Name == "Conjunction");
		bool changed = false;
		horo.Changed += s => changed = true;
		try
		{
			conj.Orb = 4.9;
			Assert.True(changed);
			Assert.Null(asp.GetRelationship(sun, El(horo, "Planet/Mercury")));
		}
		finally { conj.Orb = 5.0; }
		// Houses are not IntraRelatable: cusps 2 and 8 (exactly contraparallel) get none.
		Assert.Null(ParallelAspect.GetParallelAspect(El(horo, "House/2"), El(horo, "House/8")));
		// Sun -23.03°, 2nd cusp +22.97°: contraparallel within 0.5°.
		ParallelAspect par = ParallelAspect.GetParallelAspect(sun, El(horo, "House/2"));
		Assert.True(par.Type.Contra);
		Same(1 - Math.Abs(Math.Abs(((IGeocentric)sun).Declination) - E<IGeocentric>(horo, "House/2").Declination) / 0.5, par.Strength);
		// Unary relations. Published: Saturn direct on 2000-01-12; the Sun in Aquarius on 2000-01-20.
		Assert.Equal("Capricorn", InSign.GetInSign(sun).Type.Name);
		Assert.True(MotionDir.GetMotionDir(saturn).Type.Retrograde);
		Assert.Null(MotionDir.GetMotionDir(El(horo, "Axis/Ascendant")));
		horo.Birth.Date.Month = 2;
		Assert.False(MotionDir.GetMotionDir(saturn).Type.Retrograde);
		Assert.Equal("Aquarius", InSign.GetInSign(sun).Type.Name);
	}

	[Fact]
	public void RuleBranchesAndErrorPaths()
	{
		// Aspects outside and inside their orb (8.5°); parallels likewise (0.5°).
		Assert.Null(Aspect.DetermineAspect(0, 1.0, 8.6, 0.7, 1, null));
		Same(1 - 8.4 / 8.5, Aspect.DetermineAspect(0, 1.0, 8.4, 0.7, 1, null).Strength);
		Assert.Null(ParallelAspect.DetermineParallelAspect(20, 19.4, 1, null));
		Assert.True(ParallelAspect.DetermineParallelAspect(20, -19.8, 1, null).Type.Contra);
		// IsExactionPassed of each rule.
		Func<double, AspectType> at = ang => Aspect.AspectTypes.First(a => a.Angle == ang);
		AspectType conj = at(0), opp = at(180), trine = at(120);
		Assert.True(conj.IsExactionPassed(10, 10, 9, 11));
		Assert.False(conj.IsExactionPassed(0, 0, 179, 181));
		Assert.True(opp.IsExactionPassed(0, 0, 179, 181));
		Assert.True(trine.IsExactionPassed(0, 0, 118, 121));
		Assert.False(trine.IsExactionPassed(0, 0, 118, 119));
		Assert.All(ParallelAspect.ParallelAspectTypes, p => Assert.True(p.IsExactionPassed(10, 10, p.Contra ? -9.9 : 9.9, p.Contra ? -10.1 : 10.1)));
		Assert.True(InSign.InSignTypes[1].IsExactionPassed(359.5, 0.5));
		Assert.True(MotionDir.MotionDirTypes[1].IsExactionPassed(0.1, -0.2));
		// Element forms: different elements never pass; the Sun entering Aquarius does.
		Horoscope a = J2000(), b = TestProgram.MakeHoroscope(2000, 1, 21, 12, 0, "Budapest, HU");
		Assert.False(trine.IsExactionPassed(El(a, "Planet/Sun"), El(a, "Planet/Moon"), El(a, "Planet/Saturn"), El(b, "Planet/Saturn")));
		Assert.True(InSign.InSignTypes[11].IsExactionPassed(El(a, "Planet/Sun"), El(b, "Planet/Sun"), null, null));

		// Dignity rules: a wrong field count throws, an unknown name is dropped, a second dignity in a sign throws.
		Assert.Throws<Exception>(() => DignityGlobals.Instance.SetDignity("Planet/Sun,Dignity"));
		DignityGlobals.Instance.SetDignity("Planet/Vulcan,Dignity,Sign/Leo");
		Assert.Throws<Exception>(() => DignityGlobals.Instance.SetDignity("Planet/Sun,Fall,Sign/Leo"));

		// CustomElement.CreateBasic: the most specific custom form.
		Assert.IsType<CustomHousePosition>(CustomElement.CreateBasic(El(a, "FixedStar/Regulus"), a));
		Assert.IsType<CustomGeocentric>(CustomElement.CreateBasic(El(a, "Axis/Ascendant"), a));
		Assert.IsType<CustomNullElement>(CustomElement.CreateBasic(El(a, "Sign/Leo"), a));
		CustomPlanet cp = Assert.IsType<CustomPlanet>(CustomElement.CreateBasic(El(a, "Planet/Sun"), a));
		cp.Longitude = 130;
		Assert.Equal("Dignity", cp.Dignity.Name); // Sun in Leo
		// Mars is in detriment opposite its domiciles: in Libra (Aries), not in Virgo.
		Func<double, Dignity> mars = lon =>
		{
			CustomPlanet p = (CustomPlanet)CustomElement.CreateBasic(El(a, "Planet/Mars"), a);
			p.Longitude = lon;
			return p.Dignity;
		};
		Assert.Equal("Detriment", mars(190).Name);
		Assert.Null(mars(160));
		Same(Swe.swe_house_pos(SE.GetHouseCalc(a).RAMC, 47.5, SE.GetBaseCalc(a).Obliquity, 'P', new[] { 130.0, 0, 0 }), cp.HousePosition);
	}
}
