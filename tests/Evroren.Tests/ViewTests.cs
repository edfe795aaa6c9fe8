/*
 * Tests the horoscope views. Each test builds a horoscope from fixed birth data, creates views
 * from their view types, and either reads table cells by grid position or renders the control to a
 * bitmap and compares its bytes. Several tests change shared global settings: the active house
 * system, view-type options and the normal chart look. They restore these in finally blocks so
 * that later tests see the defaults.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using DradaVan;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using Xunit;
using Angle = Evroren.Standard.Gui.Angle;
using Element = Evroren.Base.Astro.Element;
using StdElement = Evroren.Standard.Astro.Element;
using Views = Evroren.Standard.Gui.HoroscopeView;
using View = Evroren.Base.Gui.HoroscopeView;

namespace Evroren.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// Each test gets a new horoscope, so changing its time in one test cannot affect another.
		/// The name set here is checked later by the progressions table.
		/// </summary>
		static Horoscope Birth()
		{
			Horoscope horo = TestProgram.MakeHoroscope(1990, 6, 15, 8, 30, "Budapest, HU");
			horo.Birth.Name = "Test A";
			return horo;
		}

		/// <summary>
		/// Assigning the horoscope fills the table. The cast throws if the type does not create a
		/// table view.
		/// </summary>
		static Table Build(HoroscopeViewType type, Horoscope horo)
		{
			View view = type.CreateInstance();
			view.Horoscope = horo;
			return ((HoroscopeTableView)view).Table;
		}

		/// <summary>The texts of a table row, left to right.</summary>
		static List<string> Row(Table table, int y)
		{
			// Only items that exist are returned, ordered by X. Callers index into the result by
			// position, so a row with fewer cells makes those indexes fail.
			return table.Items.Where(i => i.CellRect.Y == y).OrderBy(i => i.CellRect.X).Select(i => i.Text).ToList();
		}

		/// <summary>
		/// The control is resized before drawing so the capture covers the full requested area. The
		/// caller owns the returned bitmap.
		/// </summary>
		static Bitmap Shot(View view, int w, int h)
		{
			view.Control.Size = new Size(w, h);
			Bitmap bmp = new Bitmap(w, h);
			view.Control.DrawToBitmap(bmp, new Rectangle(0, 0, w, h));
			return bmp;
		}

		/// <summary>
		/// Locking as 32bpp ARGB gives four bytes per pixel in B, G, R, A order. The row stride may
		/// include padding, so arrays are only comparable between bitmaps of the same size. This
		/// method disposes the bitmap.
		/// </summary>
		static byte[] Pixels(Bitmap bmp)
		{
			BitmapData data = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] bytes = new byte[data.Stride * bmp.Height];
			Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
			bmp.UnlockBits(data);
			bmp.Dispose();
			return bytes;
		}

		/// <summary>
		/// The cast throws if the light brush is not a solid brush. This colour is what tests
		/// search for to prove a cell was painted.
		/// </summary>
		static Color Light { get { return ((SolidBrush)HoroscopeTableViewGlobals.Instance.LightItemBrush).Color; } }

		[Fact]
		public void PlanetsTableHasARowPerPlanetWithLongitudeAndRetrogradeMark_AndFollowsChanges()
		{
			// Each element's row is found through its name cell. Column 2 must hold the longitude,
			// and column 0 the symbol, with a suffix only when the longitude speed is negative.
			Horoscope horo = Birth();
			PositionsViewType type = Views.PlanetsViewType;
			Table table = Build(type, horo);
			bool retro = false, direct = false;
			foreach (ElementType eltype in type.Elements.Types)
			{
				Element elem = horo.GetElement(eltype);
				TableItem name = table.Items.Single(i => i.Text == eltype.DisplayName);
				List<string> row = Row(table, name.CellRect.Y);
				Assert.Equal(Angle.ToEclLongitudeSymbolString(((IGeocentric)elem).Longitude), row[2]);
				bool r = ((ISpeed)elem).LongitudeSpeed < 0;
				Assert.Equal(eltype.Symbol + (r ? "~$@B^-4R$" : ""), row[0]);
				retro |= r;
				direct |= !r;
			}
			Assert.True(retro && direct);   // Saturn to Pluto retrograde, the Sun direct
			// A longitude that rounds up to 360° is shown as 0° Aries.
			Assert.Equal(Angle.ToEclLongitudeSymbolString(0), Angle.ToEclLongitudeSymbolString(359.99999));

			// A new time refills the table; an option rebuilds it.
			ElementType sun = ElementType.GetType("Planet/Sun");
			// Row 2 is taken to be the Sun's row. Its longitude is saved so the test can show the
			// same table refills after the hour changes, without calling Build again.
			string before = Row(table, 2)[2];
			horo.Birth.Time.Hour = 20;
			Assert.Equal(sun.DisplayName, Row(table, 2)[1]);
			Assert.Equal(Angle.ToEclLongitudeSymbolString(((IGeocentric)horo.GetElement(sun)).Longitude), Row(table, 2)[2]);
			Assert.NotEqual(before, Row(table, 2)[2]);
			try
			{
				// The option belongs to the shared view type, so it is restored even if the
				// assertion fails.
				type.ElementNames = false;
				Assert.DoesNotContain(table.Items, i => i.Text == sun.DisplayName);
			}
			finally { type.ElementNames = true; }
			Assert.Contains(table.Items, i => i.Text == sun.DisplayName);
		}

		[Fact]
		public void HouseCellIsDarkWhereTheHouseSystemGivesNoPosition()
		{
			Horoscope horo = Birth();
			// The active house system is global, so the current one is saved and put back
			// afterwards.
			HouseSystem saved = HouseSystemGlobals.Instance.ActiveSystem;
			try
			{
				// libswe's Koch house_pos fails (0) for Lilith at this birth
				HouseSystemGlobals.Instance.ActiveSystem = HouseSystem.Types.Single(h => h.Name == "Koch");
				ElementType lilith = ElementType.GetType("Node/Lilith");
				// A house position of 0 means the system gave no house for this element.
				Assert.Equal(0, ((IHousePosition)horo.GetElement(lilith)).HousePosition);
				Table table = Build(Views.PlanetsViewType, horo);
				TableItem name = table.Items.Single(i => i.Text == lilith.DisplayName);
				// The fourth cell of Lilith's row, in X order, is the house cell. It must have no
				// text and must use the dark brush.
				TableItem house = table.Items.Where(i => i.CellRect.Y == name.CellRect.Y).OrderBy(i => i.CellRect.X).ElementAt(3);
				Assert.Null(house.Text);
				Assert.Same(HoroscopeTableViewGlobals.Instance.DarkItemBrush, house.BackBrush);
			}
			finally { HouseSystemGlobals.Instance.ActiveSystem = saved; }
		}

		[Fact]
		public void EveryTableViewIsEmptyWithoutHoroscopeAndDrawsWithOne()
		{
			Horoscope horo = Birth();
			// Exactly twelve table view types must be registered. Every one must have no items and
			// zero size without a horoscope, and again after the horoscope is removed.
			List<HoroscopeTableViewType> types = HoroscopeViewType.Types.OfType<HoroscopeTableViewType>().ToList();
			Assert.Equal(12, types.Count);
			foreach (HoroscopeTableViewType type in types)
			{
				HoroscopeTableView view = (HoroscopeTableView)type.CreateInstance();
				Assert.Empty(view.Table.Items);
				Assert.Equal(Size.Empty, view.Control.Size);

				view.Horoscope = horo;
				Size size = view.Control.Size;
				Assert.True(size.Width > 0 && size.Height > 0, type.DisplayName);
				// The bitmap is capped at 400 pixels on each side. The draw rectangle keeps the
				// full size, so anything beyond the cap is clipped.
				Bitmap bmp = new Bitmap(System.Math.Min(size.Width, 400), System.Math.Min(size.Height, 400));
				using (Graphics g = Graphics.FromImage(bmp))
					view.Draw(g, new RectangleF(PointF.Empty, size), HoroscopeViewDrawMode.ForScreen);
				byte[] px = Pixels(bmp);
				// The pixel must match the light colour byte for byte and be fully opaque.
				Assert.True(Enumerable.Range(0, px.Length / 4).Any(k => px[4 * k] == Light.B && px[4 * k + 1] == Light.G
					&& px[4 * k + 2] == Light.R && px[4 * k + 3] == 255), type.DisplayName + " drew no cell");

				view.Horoscope = null;
				Assert.Empty(view.Table.Items);
				Assert.Equal(Size.Empty, view.Control.Size);
			}
		}

		[Fact]
		public void AspectsTableHoldsTheAspectThatDetermineAspectFinds()
		{
			Horoscope horo = Birth();
			RelationsViewType type = Views.AspectsViewType;
			Table table = Build(type, horo);
			// TakeWhile stops at the first element that is not a planet, so this relies on planets
			// coming first in the view's order.
			List<Element> planets = type.Elements.Types.Select(t => horo.GetElement(t)).TakeWhile(e => e.Type.FullName.StartsWith("Planet/")).ToList();
			int found = 0;
			for (int i = 1; i < planets.Count; i++)
				for (int j = 0; j < i; j++)
				{
					// row i, the j-th column after the row's symbol, 3 cells wide
					TableItem cell = table.Items.Single(c => c.CellRect == new Rectangle(3 + 3 * j, i, 3, 1));
					Aspect aspect = Aspect.DetermineAspect(planets[i], planets[j], 1, null);
					Assert.Equal(aspect == null ? null : aspect.Type.Symbol, cell.Text);
					found += aspect == null ? 0 : 1;
				}
			// At least five aspects must appear, so the check cannot pass on a table of empty
			// cells.
			Assert.InRange(found, 5, 45);
		}

		[Fact]
		public void ScoresTablesAddUpTheElementsScores()
		{
			Horoscope horo = Birth();
			foreach (ScoresViewType type in new[] { Views.SignScoresViewType, Views.HouseScoresViewType })
			{
				// fire, earth, air, water: signs (houses) 1 5 9, 2 6 10, 3 7 11, 4 8 12
				int[] sums = new int[10];
				foreach (ElementType eltype in ElementType.Types)
				{
					Element elem = horo.GetElement(eltype);
					IScore score = elem as IScore;
					// The place is the house position cut to an integer for house tables and the
					// sign otherwise. It is 0 for elements without a score or place, and the range
					// check below skips those.
					int place = score == null ? 0 : type.Houses ? (elem is IHousePosition ? (int)((IHousePosition)elem).HousePosition : 0)
						: (elem is IGeocentric ? ((IGeocentric)elem).Sign : 0);
					if (place < 1 || place > 12)
						continue;
					sums[2 * ((place - 1) % 4)] += score.Score1;
					sums[2 * ((place - 1) % 4) + 1] += score.Score2;
					sums[8] += score.Score1;
					sums[9] += score.Score2;
				}
				Assert.True(sums[8] > 0, type.DisplayName);
				// The last row: its name, then Score1 and Score2 of each element, then the totals.
				List<string> row = Row(Build(type, horo), 4).Where(t => t != null).Skip(1).ToList();
				Assert.Equal(sums.Select(n => "@2" + n), row);
			}
		}

		[Fact]
		public void BaseCalcTablesShowRamcObliquityAndTheBirth()
		{
			Horoscope horo = Birth();
			// The first two cells of row 1 hold RAMC as a time and the obliquity as an angle.
			List<string> values = Row(Build(Views.BaseCalcViewType, horo), 1);
			Assert.Equal(Angle.ToTimeSymbolString(StdElement.GetHouseCalc(horo).RAMC), values[0]);
			Assert.Equal(Angle.ToSymbolString(StdElement.GetBaseCalc(horo).Obliquity), values[1]);
			Assert.Contains("23°26'", values[1]);   // the obliquity of 1990

			// The progressions view, reached by its full name as theme items name it.
			values = Row(Build(HoroscopeViewType.GetType("BaseCalcView/8A493A29-31F3-4d81-9549-22373A5BA186"), horo), 1);
			// The cells are the name, an empty cell, the date and time, and the location. RAMC
			// then moves to index 4.
			Assert.Equal(new[] { "@3Test A", null, "@2" + horo.Birth.ToLongDateAndTimeString(), "@2" + horo.Birth.ToLocationString() }, values.Take(4));
			Assert.Equal(Angle.ToTimeSymbolString(StdElement.GetHouseCalc(horo).RAMC), values[4]);
		}

		[Fact]
		public void ChartWheelDrawsInEveryForm()
		{
			Horoscope a = Birth(), b = TestProgram.MakeHoroscope(1985, 3, 1, 20, 0, "London, GB");
			ChartViewType type = Views.ChartViewType;
			View view = type.CreateInstance();
			// The five shots must all differ from each other: blank, horoscope A, linear, relation
			// ring, and collated with B. Each option is switched off before the next one is turned
			// on, so each shot shows one form.
			byte[] blank = Pixels(Shot(view, 240, 240));
			view.Horoscope = a;
			List<byte[]> forms = new List<byte[]> { blank, Pixels(Shot(view, 240, 240)) };
			try
			{
				type.Linear = true;
				forms.Add(Pixels(Shot(view, 240, 240)));
				type.Linear = false;
				type.RelationRing = true;
				forms.Add(Pixels(Shot(view, 240, 240)));
				type.RelationRing = false;
				view.HoroscopeB = b;     // AB-collated
				forms.Add(Pixels(Shot(view, 240, 240)));
			}
			finally { type.Linear = type.RelationRing = false; }
			for (int i = 0; i < forms.Count; i++)
				for (int j = 0; j < i; j++)
					Assert.False(forms[i].SequenceEqual(forms[j]), "forms " + j + " and " + i + " look the same");

			// The synastry type draws the second horoscope alone.
			View synastry = HoroscopeViewType.Types.OfType<ChartViewType>().Single(t => t.CollationMode == ChartViewCollationMode.HoroscopeB).CreateInstance();
			synastry.Horoscope = a;
			Assert.True(Pixels(Shot(synastry, 240, 240)).SequenceEqual(blank), "synastry without B");
			synastry.HoroscopeB = b;
			byte[] withB = Pixels(Shot(synastry, 240, 240));
			Assert.False(withB.SequenceEqual(blank), "synastry with B");
			synastry.Horoscope = b;
			Assert.True(Pixels(Shot(synastry, 240, 240)).SequenceEqual(withB), "synastry draws A");
		}

		[Fact]
		public void EmbeddedViewsDrawTheirTablesInsideTheChart()
		{
			ChartLook look = ChartLook.Normal;
			// The normal look is shared, so its items are copied to be restored afterwards.
			List<ChartItem> saved = look.Items.ToList();
			View view = Views.ChartViewType.CreateInstance();
			view.Horoscope = Birth();
			// This pixel is sampled before anything is embedded, so a later light match shows the
			// embedded table drew it.
			Color bare = Shot(view, 800, 800).GetPixel(114, 2);
			try
			{
				foreach (HoroscopeViewType type in new HoroscopeViewType[] { Views.PlanetsViewType, Views.AspectsViewType })
					look.AddItem(new ChartEmbeddedView { ViewType = type.FullName, Scale = 1, InPixels = true,
						PositionY = type == Views.PlanetsViewType ? 0 : 320 });
				using (Bitmap bmp = Shot(view, 800, 800))
				{
					// the planets table's Longitude header cell, the aspects table's Sun column head
					Assert.Equal(Light.ToArgb(), bmp.GetPixel(114, 2).ToArgb());
					Assert.Equal(Light.ToArgb(), bmp.GetPixel(26, 322).ToArgb());
				}
				Assert.NotEqual(Light.ToArgb(), bare.ToArgb());
			}
			finally
			{
				// Clearing the items and adding the saved ones back restores the look's original
				// contents and order.
				look.ClearItems();
				foreach (ChartItem item in saved)
					look.AddItem(item);
			}
		}
	}
}
