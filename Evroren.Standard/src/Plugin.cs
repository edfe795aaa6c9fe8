/*
 * Registers the plugin's catalogue at start-up: house systems, dignity kinds, element categories
 * and types, fixed stars read from the ephemeris, relationship types, display fonts,
 * planet-to-sign dignity rules, view types and a print page. Most entries come from constructor
 * calls whose results are thrown away, so each call has an effect only through its constructor.
 * Later steps refer to earlier entries by text names such as "Planet/Sun" or "Aspect/Trine".
 * Static fields such as Aspect.AspectRelationType are read right after the constructor that
 * precedes them, so the order of steps inside Register matters. GetResourceString is a separate
 * helper for looking up localized text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.SweIntf;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using HoroscopeView = Evroren.Standard.Gui.HoroscopeView;

namespace Evroren.Standard {
	/// <summary>
	/// IPlugin is implemented explicitly, so OrderIndex and Register can be called only through an
	/// IPlugin reference, not through a Plugin variable.
	/// </summary>
	internal class Plugin : IPlugin {

		/// <summary>
		/// Looks up a localized string by resource name, using the generated Resources class and
		/// its Culture setting. ResourceManager.GetString returns null when no resource has that
		/// name, and a null Culture makes it use the current UI culture.
		/// </summary>
		public static string GetResourceString(string name) {
			return Evroren.Standard.Properties.Resources.ResourceManager.GetString(name, Evroren.Standard.Properties.Resources.Culture);
		}

		/// <summary>
		/// Always returns the fixed value 1; the result depends on no state.
		/// </summary>
		int Evroren.Base.Sys.IPlugin.OrderIndex() {
			return 1;
		}

		/// <summary>
		/// Runs every registration step in one pass, with no branch that stops early. Nothing here
		/// checks for an earlier registration, so a second call would run every constructor again.
		/// </summary>
		void Evroren.Base.Sys.IPlugin.Register() {
			// House-systems ...
			new SweHouseSystem("Evroren", 'P');
			// Fourteen house systems are made, each pairing a name with a distinct
			// single-character code; none is kept in a variable.
			new SweHouseSystem("Regiomontanus", 'R');
			new SweHouseSystem("Campanus", 'C');
			new SweHouseSystem("Polich-Page", 'T');
			new SweHouseSystem("Koch", 'K');
			new SweHouseSystem("Porphyry", 'O');
			new SweHouseSystem("Alcabitius", 'B');
			new SweHouseSystem("Morinus", 'M');
			new SweHouseSystem("Krusinski", 'U');
			new SweHouseSystem("Horizon", 'H');
			new SweHouseSystem("Meridian", 'X');
			new SweHouseSystem("Equal", 'E');
			new SweHouseSystem("WholeSign", 'W');
			new SweHouseSystem("Vehlow", 'V');
			// Dignities ...
			new Dignity("Dignity", Evroren.Standard.Properties.Resources.Dignity_Dignity, Evroren.Base.Mat.Color.FromRgb(0xA600));
			// Five dignity kinds are made, each with an internal name, a localized label and a
			// colour given as a packed RGB integer. The internal names Dignity, Detriment,
			// Exaltation, Fall and Power reappear as the middle part of every SetDignity string
			// further down.
			new Dignity("Detriment", Evroren.Standard.Properties.Resources.Dignity_Detriment, Evroren.Base.Mat.Color.FromRgb(0xFF0000));
			new Dignity("Exaltation", Evroren.Standard.Properties.Resources.Dignity_Exaltation, Evroren.Base.Mat.Color.FromRgb(0xD8A000));
			new Dignity("Fall", Evroren.Standard.Properties.Resources.Dignity_Fall, Evroren.Base.Mat.Color.FromRgb(0x800080));
			new Dignity("Power", Evroren.Standard.Properties.Resources.Dignity_Power, Evroren.Base.Mat.Color.FromRgb(0x6000));
			// Setup element-types ...
			ElementCategory auxiliaryCategory = new ElementCategory("Auxiliary");
			new SweBaseCalcType(auxiliaryCategory);
			ElementCategory elementCategory;
			// Signs are numbered 1 to 12 from Aries to Pisces. The InSign loop further down uses
			// the same 1..12 range, and the SetDignity strings name the signs with these exact
			// spellings.
			elementCategory = new ElementCategory("Sign", Evroren.Standard.Properties.Resources.ElementCategory_Sign);
			new SignType(elementCategory, "Aries", 1);
			new SignType(elementCategory, "Taurus", 2);
			new SignType(elementCategory, "Gemini", 3);
			new SignType(elementCategory, "Cancer", 4);
			new SignType(elementCategory, "Leo", 5);
			new SignType(elementCategory, "Virgo", 6);
			new SignType(elementCategory, "Libra", 7);
			new SignType(elementCategory, "Scorpio", 8);
			new SignType(elementCategory, "Sagittarius", 9);
			new SignType(elementCategory, "Capricorn", 10);
			new SignType(elementCategory, "Aquarius", 11);
			new SignType(elementCategory, "Pisces", 12);
			// Goes into the Auxiliary category held in auxiliaryCategory, not into the Sign
			// category that elementCategory still points to at this line.
			new SweHouseCalcType(auxiliaryCategory);
			elementCategory = new ElementCategory("Axis", Evroren.Standard.Properties.Resources.ElementCategory_Axis);
			// IntraRelatable is set to false only on the Axis and House categories, each time
			// right after the category is created and before its types are added.
			elementCategory.IntraRelatable = false;
			Evroren.Standard.Astro.SweAxisType axisType;
			// Ascendant and MediumCoeli go into MainAxisTypes, and their opposites go into
			// MainAxisOppositeTypes in matching order: Ascendant before MediumCoeli, Descendant
			// before ImumCoeli. Each opposite shares its partner's number (0 or 1) and differs
			// only in that its first boolean is true.
			axisType = new SweAxisType(elementCategory, "Ascendant", 0, false, 2, 2, false);
			Evroren.Standard.Astro.Element.MainAxisTypes.Add(axisType);
			axisType = new SweAxisType(elementCategory, "MediumCoeli", 1, false, 1, 0, false);
			Evroren.Standard.Astro.Element.MainAxisTypes.Add(axisType);
			axisType = new SweAxisType(elementCategory, "Descendant", 0, true, 0, 0, false);
			Evroren.Standard.Astro.Element.MainAxisOppositeTypes.Add(axisType);
			axisType = new SweAxisType(elementCategory, "ImumCoeli", 1, true, 0, 0, false);
			Evroren.Standard.Astro.Element.MainAxisOppositeTypes.Add(axisType);
			// The remaining four axes end with true and are added to neither main list.
			// Coascendant and PolarAscendant are later removed again from both chart views.
			new SweAxisType(elementCategory, "Vertex", 3, false, 0, 0, true);
			new SweAxisType(elementCategory, "EastPoint", 4, false, 0, 0, true);
			new SweAxisType(elementCategory, "Coascendant", 6, false, 0, 0, true);
			new SweAxisType(elementCategory, "PolarAscendant", 7, false, 0, 0, true);
			elementCategory = new ElementCategory("House", Evroren.Standard.Properties.Resources.ElementCategory_House);
			elementCategory.IntraRelatable = false;
			// House names use Roman numerals for I, IV, VII and X and digits for the rest. Later
			// lookups must use them as written: "House/I" and "House/X" match a name here, but
			// "House/1" or "House/10" match none.
			new SweHouseType(elementCategory, "I", 1);
			new SweHouseType(elementCategory, "2", 2);
			new SweHouseType(elementCategory, "3", 3);
			new SweHouseType(elementCategory, "IV", 4);
			new SweHouseType(elementCategory, "5", 5);
			new SweHouseType(elementCategory, "6", 6);
			new SweHouseType(elementCategory, "VII", 7);
			new SweHouseType(elementCategory, "8", 8);
			new SweHouseType(elementCategory, "9", 9);
			new SweHouseType(elementCategory, "X", 10);
			new SweHouseType(elementCategory, "11", 11);
			new SweHouseType(elementCategory, "12", 12);
			elementCategory = new ElementCategory("Planet", Evroren.Standard.Properties.Resources.ElementCategory_Planet);
			// Sun and Moon get the same trailing values apart from their numbers, and every planet
			// from Jupiter on shares 1 and 0 in the last two integers.
			new SwePlanetType(elementCategory, "Sun", 0, false, 1.0, 2, 2);
			new SwePlanetType(elementCategory, "Moon", 1, false, 1.0, 2, 2);
			new SwePlanetType(elementCategory, "Mercury", 2, false, 0.7, 2, 2);
			new SwePlanetType(elementCategory, "Venus", 3, false, 0.7, 1, 1);
			new SwePlanetType(elementCategory, "Mars", 4, false, 0.7, 1, 1);
			new SwePlanetType(elementCategory, "Jupiter", 5, false, 0.8, 1, 0);
			new SwePlanetType(elementCategory, "Saturn", 6, false, 0.8, 1, 0);
			new SwePlanetType(elementCategory, "Uranus", 7, false, 0.6, 1, 0);
			new SwePlanetType(elementCategory, "Neptune", 8, false, 0.6, 1, 0);
			new SwePlanetType(elementCategory, "Pluto", 9, false, 0.6, 1, 0);
			elementCategory = new ElementCategory("Node", Evroren.Standard.Properties.Resources.ElementCategory_Node);
			// Node and DescNode are both given number 11 and differ only by the boolean, the same
			// pattern as the axis opposites. Lilith and Priapus also sit in the Node category;
			// Priapus is removed from both chart views, while Lilith is listed by name in the
			// aspects, parallel-aspects, glahn and graphs views.
			new SwePlanetType(elementCategory, "Node", 11, false, 0.1, 1, 0);
			new SwePlanetType(elementCategory, "DescNode", 11, true, 0.1, 1, 0);
			new SwePlanetType(elementCategory, "Lilith", 12, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Priapus", 22, false, 0.1, 0, 0);
			elementCategory = new ElementCategory("Asteroid", Evroren.Standard.Properties.Resources.ElementCategory_Asteroid);
			// All asteroid and fictitious types use 0.1, 0, 0 and differ only by name and number.
			// The fictitious numbers run consecutively from 40 to 58, one for each of the 19
			// names. Both categories are listed in AsteroidsViewType.
			new SwePlanetType(elementCategory, "Chiron", 15, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Pholus", 16, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Ceres", 17, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Pallas", 18, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Juno", 19, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Vesta", 20, false, 0.1, 0, 0);
			elementCategory = new ElementCategory("Fictitious", Evroren.Standard.Properties.Resources.ElementCategory_Fictitious);
			new SwePlanetType(elementCategory, "Cupido", 40, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Hades", 41, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Zeus", 42, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Kronos", 43, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Apollon", 44, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Admetos", 45, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Vulkanus", 46, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Poseidon", 47, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Isis", 48, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Nibiru", 49, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Harrington", 50, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Leverrier", 51, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Adams", 52, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Lowell", 53, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Pickering", 54, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Vulcan", 55, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Selena", 56, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Proserpina", 57, false, 0.1, 0, 0);
			new SwePlanetType(elementCategory, "Waldemath", 58, false, 0.1, 0, 0);
			// Setup fixed-star element-types ...
			double JD = new Date().JulianDay;
			// JD is computed once, so every star is queried for the same Julian day. The star's
			// number is passed as text; the call writes a name back into starname and coordinates
			// into result_xx, and that array is reused on every pass.
			double[] result_xx = new double[6];
			// fixstarnumbers maps each kept name to the number it was found under. Being a
			// SortedDictionary, it yields names in the default string order when the types are
			// created below.
			SortedDictionary<string, int> fixstarnumbers = new SortedDictionary<string, int>();
			// duplicates is keyed by result_xx[0], the first returned coordinate. A star whose
			// first coordinate exactly equals, as a double, that of a star already kept is skipped
			// even under a new name, so of two entries at the same position only the lower number
			// survives.
			Dictionary<double, int> duplicates = new Dictionary<double, int>();
			int star = 1;
			while (true) {
				string starname = Convert.ToString(star);
				// Any nonzero return ends the scan. This is the loop's only exit, and star has no
				// upper bound other than that.
				if (0 != Swe.swe_fixstar(ref starname, JD, 0, result_xx)) {
					break;
				}
				// Only the trimmed text before the first comma is kept, so a returned "Name , abc"
				// becomes "Name". An empty result is skipped, but the counter still advances, so
				// each stored number is always the one that was queried.
				starname = starname.Split(',')[0].Trim();
				if (starname.Length > 0) {
					// Both checks must pass before either dictionary is updated, so the two maps
					// always hold the same stars. Example: star 5 "Alpha" at 10.0 is kept; star 8
					// "Alpha" at 20.0 is dropped for its name; star 9 "Beta" at 10.0 is dropped
					// for its coordinate.
					if (!fixstarnumbers.ContainsKey(starname) && !duplicates.ContainsKey(result_xx[0])) {
						fixstarnumbers.Add(starname, star);
						duplicates.Add(result_xx[0], star);
					}
				}
				++star;
			}
			// The FixedStar category is created only if at least one star was kept. Its types are
			// then created in sorted name order, each carrying the star number it was found under.
			if (fixstarnumbers.Count > 0) {
				elementCategory = new ElementCategory("FixedStar", Evroren.Standard.Properties.Resources.ElementCategory_FixedStar);
				foreach (KeyValuePair<string, int> keyValuePair in fixstarnumbers) {
					new SweFixedStarType(elementCategory, keyValuePair.Key, keyValuePair.Value);
				}
			}
			// Setup aspect relationship-types ...
			new AspectRelationType();
			// Every AspectType below reads Aspect.AspectRelationType, which happens only after the
			// AspectRelationType constructor above has run. The same order, constructor first and
			// then static field, is followed for ParallelAspect, InSign and MotionDir.
			AspectGroup aspectGroup;
			// Each aspect is tied to a group through its aspectGroup argument, and the local is
			// reassigned before Quintile. The integer after the group is not unique across groups:
			// Semisextile and Biquintile both use 2 and differ by group. Views below refer to
			// these aspects by the names given here.
			aspectGroup = new AspectGroup(15.0);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 0, 5.0, "Conjunction", null, null, Color.Blue);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 4, 3.0, "Sextile", null, null, Color.Green);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 6, 4.0, "Square", null, null, Color.Maroon);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 8, 4.0, "Trine", null, null, Color.Green);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 12, 5.0, "Opposition", null, null, Color.Maroon);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 10, 1.75, "Quincunx", null, null, Color.Maroon);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 3, 1.75, "Semisquare", null, null, Color.Maroon);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 9, 1.75, "Sesquiquadrate", null, null, Color.Maroon);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 2, 1.75, "Semisextile", null, null, Color.Maroon);
			aspectGroup = new AspectGroup(72.0);
			new AspectType(Aspect.AspectRelationType, aspectGroup, 1, 1.75, "Quintile", null, null, Evroren.Base.Mat.Color.FromRgb(0x80FF));
			new AspectType(Aspect.AspectRelationType, aspectGroup, 2, 1.75, "Biquintile", null, null, Evroren.Base.Mat.Color.FromRgb(0x80FF));
			// Setup parallel-aspect relationship-types ...
			new ParallelAspectRelationType();
			// The two parallel-aspect types differ only by the boolean and share black as their
			// colour. ParallelAspectsViewType later adds their whole category under the name
			// ParallelAspect.
			new ParallelAspectType(ParallelAspect.ParallelAspectRelationType, false, Color.Black);
			new ParallelAspectType(ParallelAspect.ParallelAspectRelationType, true, Color.Black);
			// Setup mundane relationship-types ...
			new InSignRelationType();
			// Creates one InSign type per sign number from 1 to 12, matching the numbers the
			// SignType constructors were given above.
			for (int sign = 1; sign <= 12; ++sign) {
				new InSignType(InSign.InSignRelationType, sign);
			}
			// Setup miscellaneous relationship-types ...
			new MotionDirRelationType();
			// Creates one motion-direction type for each boolean value, after
			// MotionDirRelationType, as with the other relation kinds.
			new MotionDirType(MotionDir.MotionDirRelationType, false);
			new MotionDirType(MotionDir.MotionDirRelationType, true);
			// Setup fonts ...
			new DisplayFont('A', "Evroren Symbols", FontStyle.Regular, 1.0f, new PointF(0.0f, -0.05f));
			// Fonts are keyed by a single character, 'A' and 'B'. Only 'A' is given an offset,
			// shifting it -0.05 on the second axis.
			new DisplayFont('B', "Arial Narrow", FontStyle.Regular, 1.0f, new PointF(0.0f, 0.0f));
			// Setup dignities ...
			DignityGlobals.Instance.SetDignity("Planet/Sun,Dignity,Sign/Leo");
			DignityGlobals.Instance.SetDignity("Planet/Sun,Detriment,Sign/Aquarius");
			DignityGlobals.Instance.SetDignity("Planet/Sun,Exaltation,Sign/Aries");
			DignityGlobals.Instance.SetDignity("Planet/Sun,Fall,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Sun,Power,Sign/Sagittarius");
			DignityGlobals.Instance.SetDignity("Planet/Moon,Dignity,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Moon,Detriment,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Moon,Exaltation,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Moon,Fall,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Moon,Power,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Dignity,Sign/Gemini");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Dignity,Sign/Virgo");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Detriment,Sign/Sagittarius");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Detriment,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Power,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Power,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Power,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Mercury,Power,Sign/Aquarius");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Dignity,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Dignity,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Detriment,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Detriment,Sign/Aries");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Exaltation,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Fall,Sign/Virgo");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Power,Sign/Gemini");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Power,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Venus,Power,Sign/Aquarius");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Dignity,Sign/Aries");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Dignity,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Detriment,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Detriment,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Exaltation,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Fall,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Power,Sign/Leo");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Power,Sign/Sagittarius");
			DignityGlobals.Instance.SetDignity("Planet/Mars,Power,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Dignity,Sign/Sagittarius");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Dignity,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Detriment,Sign/Gemini");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Detriment,Sign/Virgo");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Exaltation,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Fall,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Power,Sign/Aries");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Power,Sign/Leo");
			DignityGlobals.Instance.SetDignity("Planet/Jupiter,Power,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Dignity,Sign/Capricorn");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Dignity,Sign/Aquarius");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Detriment,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Detriment,Sign/Leo");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Exaltation,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Fall,Sign/Aries");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Power,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Power,Sign/Gemini");
			DignityGlobals.Instance.SetDignity("Planet/Saturn,Power,Sign/Virgo");
			DignityGlobals.Instance.SetDignity("Planet/Uranus,Dignity,Sign/Aquarius");
			DignityGlobals.Instance.SetDignity("Planet/Uranus,Detriment,Sign/Leo");
			DignityGlobals.Instance.SetDignity("Planet/Uranus,Power,Sign/Gemini");
			DignityGlobals.Instance.SetDignity("Planet/Uranus,Power,Sign/Libra");
			DignityGlobals.Instance.SetDignity("Planet/Neptune,Dignity,Sign/Pisces");
			DignityGlobals.Instance.SetDignity("Planet/Neptune,Detriment,Sign/Virgo");
			DignityGlobals.Instance.SetDignity("Planet/Neptune,Power,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Neptune,Power,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Pluto,Dignity,Sign/Scorpio");
			DignityGlobals.Instance.SetDignity("Planet/Pluto,Detriment,Sign/Taurus");
			DignityGlobals.Instance.SetDignity("Planet/Pluto,Power,Sign/Cancer");
			DignityGlobals.Instance.SetDignity("Planet/Pluto,Power,Sign/Pisces");
            // Setup main views ...
			ChartLook.Initialize();
			// ChartLook.Initialize runs just before this, ahead of every view type. The main chart
			// view type is kept in a static field of HoroscopeView, and the print page at the end
			// of this method reads it from there. Each view type here gets its own distinct id
			// string.
			HoroscopeView.ChartViewType = new ChartViewType("7F1E5E79-9C0B-418f-A3FE-5AF9A76B7040", Properties.Resources.View_Chart, Evroren.Standard.Properties.Resources.Icon_Chart);
			HoroscopeView.ChartViewType.CollationMode = ChartViewCollationMode.ABCollated;
			HoroscopeView.ChartViewType.Elements.AddCategory("Sign");
			HoroscopeView.ChartViewType.Elements.AddCategory("House");
			HoroscopeView.ChartViewType.Elements.AddCategory("Axis");
			// The removals come after the AddCategory that brought the Axis types in, leaving the
			// other six axes. Node/Priapus is removed the same way, after Node is added.
			HoroscopeView.ChartViewType.Elements.RemoveType("Axis/Coascendant");
			HoroscopeView.ChartViewType.Elements.RemoveType("Axis/PolarAscendant");
			HoroscopeView.ChartViewType.Elements.AddCategory("Planet");
			HoroscopeView.ChartViewType.Elements.AddCategory("Node");
			HoroscopeView.ChartViewType.Elements.RemoveType("Node/Priapus");
			// The related elements are a narrower set than the displayed ones: only Ascendant,
			// MediumCoeli, the planets and Node/Node. They are related through just the five
			// aspects listed next, so Lilith and the minor aspects are left out.
			HoroscopeView.ChartViewType.RelatedElements.AddType("Axis/Ascendant");
			HoroscopeView.ChartViewType.RelatedElements.AddType("Axis/MediumCoeli");
			HoroscopeView.ChartViewType.RelatedElements.AddCategory("Planet");
			HoroscopeView.ChartViewType.RelatedElements.AddType("Node/Node");
			HoroscopeView.ChartViewType.Relationships.AddType("Aspect/Conjunction");
			HoroscopeView.ChartViewType.Relationships.AddType("Aspect/Sextile");
			HoroscopeView.ChartViewType.Relationships.AddType("Aspect/Square");
			HoroscopeView.ChartViewType.Relationships.AddType("Aspect/Trine");
			HoroscopeView.ChartViewType.Relationships.AddType("Aspect/Opposition");
			// The Ring lists repeat the related elements without Node/Node and the aspects without
			// Conjunction. The synastry view below sets no Ring lists.
			HoroscopeView.ChartViewType.RingRelatedElements.AddType("Axis/Ascendant");
			HoroscopeView.ChartViewType.RingRelatedElements.AddType("Axis/MediumCoeli");
			HoroscopeView.ChartViewType.RingRelatedElements.AddCategory("Planet");
			HoroscopeView.ChartViewType.RingRelationships.AddType("Aspect/Sextile");
			HoroscopeView.ChartViewType.RingRelationships.AddType("Aspect/Square");
			HoroscopeView.ChartViewType.RingRelationships.AddType("Aspect/Trine");
			HoroscopeView.ChartViewType.RingRelationships.AddType("Aspect/Opposition");
			// This view is given four columns; the progressions view further down uses the same
			// type with a different column set that also includes RAMC.
			HoroscopeView.BaseCalcViewType = new BaseCalcViewType("9433B7BC-8E46-4c71-B1DD-324DCC1AE7B6", Evroren.Standard.Properties.Resources.View_BaseCalc, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.BaseCalcViewType.Columns.AddValue(BaseCalcViewColumn.RAMC);
			HoroscopeView.BaseCalcViewType.Columns.AddValue(BaseCalcViewColumn.Obliquity);
			HoroscopeView.BaseCalcViewType.Columns.AddValue(BaseCalcViewColumn.Nutation);
			HoroscopeView.BaseCalcViewType.Columns.AddValue(BaseCalcViewColumn.Ayanamsa);
			// The positions views differ only in the categories and columns added to them. Houses
			// lists Axis and House with longitude and declination. Planets and Asteroids get the
			// same nine columns, while FixedStars gets four, with AppMagnitude before Declination.
			HoroscopeView.HousesViewType = new PositionsViewType("E77FF4D3-D84A-4960-9BEE-A9104360AC06", Evroren.Standard.Properties.Resources.View_Houses, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.HousesViewType.Elements.AddCategory("Axis");
			HoroscopeView.HousesViewType.Elements.AddCategory("House");
			HoroscopeView.HousesViewType.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeView.HousesViewType.Columns.AddValue(PositionsViewColumn.Declination);
			HoroscopeView.PlanetsViewType = new PositionsViewType("70AFF776-57C4-4ccc-90AB-7B5A1D09F2BA", Evroren.Standard.Properties.Resources.View_Planets, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.PlanetsViewType.Elements.AddCategory("Planet");
			HoroscopeView.PlanetsViewType.Elements.AddCategory("Node");
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.House);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.Declination);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.Speed);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.Distance);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.AppDiameter);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.AppMagnitude);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.Phase);
			HoroscopeView.PlanetsViewType.Columns.AddValue(PositionsViewColumn.HelioCoords);
			HoroscopeView.AsteroidsViewType = new PositionsViewType("29C03387-E0B4-44d0-842B-0F2DCFFE6533", Evroren.Standard.Properties.Resources.View_Asteroids, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.AsteroidsViewType.Elements.AddCategory("Asteroid");
			HoroscopeView.AsteroidsViewType.Elements.AddCategory("Fictitious");
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.House);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.Declination);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.Speed);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.Distance);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.AppDiameter);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.AppMagnitude);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.Phase);
			HoroscopeView.AsteroidsViewType.Columns.AddValue(PositionsViewColumn.HelioCoords);
			HoroscopeView.FixedStarsViewType = new PositionsViewType("0FE1718D-70BF-40e1-AA5F-49483A9A3A44", Evroren.Standard.Properties.Resources.View_FixedStars, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.FixedStarsViewType.Elements.AddCategory("FixedStar");
			HoroscopeView.FixedStarsViewType.Columns.AddValue(PositionsViewColumn.Longitude);
			HoroscopeView.FixedStarsViewType.Columns.AddValue(PositionsViewColumn.House);
			HoroscopeView.FixedStarsViewType.Columns.AddValue(PositionsViewColumn.AppMagnitude);
			HoroscopeView.FixedStarsViewType.Columns.AddValue(PositionsViewColumn.Declination);
			HoroscopeView.SignScoresViewType = new ScoresViewType("D4689CAC-FDB1-4eb5-923A-CCBCEB25BE38", Evroren.Standard.Properties.Resources.View_SignScores, Evroren.Standard.Properties.Resources.Icon_Table);
			// Sign and house scores use the same ScoresViewType; setting Houses to true on this
			// one is the only difference made between them in this method.
			HoroscopeView.HouseScoresViewType = new ScoresViewType("CFC381B1-C9D7-4a6c-9E99-2874D08F4AD6", Evroren.Standard.Properties.Resources.View_HouseScores, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.HouseScoresViewType.Houses = true;
			// The aspects view takes all planets plus a chosen list of nodes, axes and six houses
			// (I, 2, 3, X, 11, 12). It relates them through the whole Aspect category instead of
			// the five aspects the chart uses. The glahn and graphs views below list the same
			// elements.
			HoroscopeView.AspectsViewType = new RelationsViewType("9DA5BCB1-A875-4392-8977-C8ACD3BA3BF9", Evroren.Standard.Properties.Resources.View_Aspects, Evroren.Standard.Properties.Resources.Icon_Table);
			HoroscopeView.AspectsViewType.Elements.AddCategory("Planet");
			HoroscopeView.AspectsViewType.Elements.AddType("Node/Node");
			HoroscopeView.AspectsViewType.Elements.AddType("Node/Lilith");
			HoroscopeView.AspectsViewType.Elements.AddType("Axis/Ascendant");
			HoroscopeView.AspectsViewType.Elements.AddType("Axis/MediumCoeli");
			HoroscopeView.AspectsViewType.Elements.AddType("House/I");
			HoroscopeView.AspectsViewType.Elements.AddType("House/2");
			HoroscopeView.AspectsViewType.Elements.AddType("House/3");
			HoroscopeView.AspectsViewType.Elements.AddType("House/X");
			HoroscopeView.AspectsViewType.Elements.AddType("House/11");
			HoroscopeView.AspectsViewType.Elements.AddType("House/12");
			HoroscopeView.AspectsViewType.Relationships.AddCategory("Aspect");
			HoroscopeView.ParallelAspectsViewType = new RelationsViewType("188676EE-F832-4d6f-AF32-78934F3CDCD3", Evroren.Standard.Properties.Resources.View_ParallelAspects, Evroren.Standard.Properties.Resources.Icon_Table);
			// Only the planets, Node/Node and Node/Lilith are listed here, a subset of the aspects
			// view's elements.
			HoroscopeView.ParallelAspectsViewType.Elements.AddCategory("Planet");
			HoroscopeView.ParallelAspectsViewType.Elements.AddType("Node/Node");
			HoroscopeView.ParallelAspectsViewType.Elements.AddType("Node/Lilith");
			HoroscopeView.ParallelAspectsViewType.Relationships.AddCategory("ParallelAspect");
			// progressionsView, glahnView, graphsView and synastryView are locals, unlike the view
			// types stored on HoroscopeView. They go out of scope when Register returns, so any
			// lasting effect comes from their constructors.
			BaseCalcViewType progressionsView = new BaseCalcViewType("8A493A29-31F3-4d81-9549-22373A5BA186", Evroren.Standard.Properties.Resources.View_Progressions, Evroren.Standard.Properties.Resources.Icon_Table);
			progressionsView.Columns.AddValue(BaseCalcViewColumn.Name);
			progressionsView.Columns.AddValue(BaseCalcViewColumn.Type);
			progressionsView.Columns.AddValue(BaseCalcViewColumn.Time);
			progressionsView.Columns.AddValue(BaseCalcViewColumn.Location);
			progressionsView.Columns.AddValue(BaseCalcViewColumn.RAMC);
			PositionsViewType glahnView = new PositionsViewType("3F5C208E-87C8-4839-8F25-AA203BD2881D", Evroren.Standard.Properties.Resources.View_Glahn, Evroren.Standard.Properties.Resources.Icon_Table);
			// The chained assignment sets both ElementNames and CategorySeparators to false; no
			// other view in this method changes them.
			glahnView.ElementNames = glahnView.CategorySeparators = false;
			glahnView.Columns.AddValue(PositionsViewColumn.Longitude);
			glahnView.Elements.AddCategory("Planet");
			glahnView.Elements.AddType("Node/Node");
			glahnView.Elements.AddType("Node/Lilith");
			glahnView.Elements.AddType("Axis/Ascendant");
			glahnView.Elements.AddType("Axis/MediumCoeli");
			glahnView.Elements.AddType("House/I");
			glahnView.Elements.AddType("House/2");
			glahnView.Elements.AddType("House/3");
			glahnView.Elements.AddType("House/X");
			glahnView.Elements.AddType("House/11");
			glahnView.Elements.AddType("House/12");
			RelationsViewType graphsView = new RelationsViewType("F0235A91-A0FE-4d8b-A085-84803AAC807E", Evroren.Standard.Properties.Resources.View_Graphs, Evroren.Standard.Properties.Resources.Icon_Table);
			graphsView.Elements.AddCategory("Planet");
			graphsView.Elements.AddType("Node/Node");
			graphsView.Elements.AddType("Node/Lilith");
			graphsView.Elements.AddType("Axis/Ascendant");
			graphsView.Elements.AddType("Axis/MediumCoeli");
			graphsView.Elements.AddType("House/I");
			graphsView.Elements.AddType("House/2");
			graphsView.Elements.AddType("House/3");
			graphsView.Elements.AddType("House/X");
			graphsView.Elements.AddType("House/11");
			graphsView.Elements.AddType("House/12");
			graphsView.Relationships.AddCategory("Aspect");
			// Synastry repeats the chart's element, related-element and relationship lists
			// exactly, but collates with HoroscopeB instead of ABCollated and sets no Ring lists.
			// Each list is filled separately, so a change to the main chart's lists does not carry
			// over here.
			ChartViewType synastryView = new ChartViewType("04AED06F-053E-42a9-9E56-DCEA0034F4AE", Evroren.Standard.Properties.Resources.View_Synastry, Evroren.Standard.Properties.Resources.Icon_Chart);
			synastryView.CollationMode = ChartViewCollationMode.HoroscopeB;
			synastryView.Elements.AddCategory("Sign");
			synastryView.Elements.AddCategory("House");
			synastryView.Elements.AddCategory("Axis");
			synastryView.Elements.RemoveType("Axis/Coascendant");
			synastryView.Elements.RemoveType("Axis/PolarAscendant");
			synastryView.Elements.AddCategory("Planet");
			synastryView.Elements.AddCategory("Node");
			synastryView.Elements.RemoveType("Node/Priapus");
			synastryView.RelatedElements.AddType("Axis/Ascendant");
			synastryView.RelatedElements.AddType("Axis/MediumCoeli");
			synastryView.RelatedElements.AddCategory("Planet");
			synastryView.RelatedElements.AddType("Node/Node");
			synastryView.Relationships.AddType("Aspect/Conjunction");
			synastryView.Relationships.AddType("Aspect/Sextile");
			synastryView.Relationships.AddType("Aspect/Square");
			synastryView.Relationships.AddType("Aspect/Trine");
			synastryView.Relationships.AddType("Aspect/Opposition");
			// Setup print pages ...
			PrintPage printPage;
			// The single item points at HoroscopeView.ChartViewType, so this page must be built
			// after that field is set. The item is fully configured before it is added to Items,
			// and the chained assignment sets both scales to 95.
			printPage = new PrintPage("Chart", Evroren.Standard.Properties.Resources.PrintPage_Chart);
			{
				PrintPageItem printPageItem = new PrintPageItem();
				printPageItem.ViewType = HoroscopeView.ChartViewType;
				printPageItem.OffsetX = 105;
				printPageItem.OffsetY = 110;
				printPageItem.ScaleX = printPageItem.ScaleY = 95;
				printPage.Items.Add(printPageItem);
			}
		}
	}
}
