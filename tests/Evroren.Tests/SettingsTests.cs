/*
 * Tests saving and loading of the screen saver's config and option presets, the theme switch and
 * the chart items the Midnight theme brings, where theme items draw on a canvas, the settings
 * dialog's OK and Cancel, and the tagged XML reader and writer. Most tests change the shared
 * MainForm or the global Options and, in finally, put back the quit mode, place, system zone
 * setting and Standard look, saving that config so later tests start from the same state.
 * SaverProbe gives the reflection saver members whose null and absent values can be told apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DradaVan;
using Evroren.Base.Astro;
using Evroren.Base.IO;
using Evroren.Base.Sys;
using Evroren.Database.Data;
using Evroren.Standard.Gui;
using Xunit;

namespace Evroren.Tests
{
	/// <summary>Saved by the plain reflection saver: public fields and read/write properties.</summary>
	public class SaverProbe
	{
		/// <summary>
		/// name starts as "kept" and NameSets counts setter calls, so a load that skips an absent
		/// Name shows; NameSets is internal and so is not a saved member.
		/// </summary>
		string name = "kept";
		internal int NameSets;
		public string Name { get { return name; } set { name = value; NameSets++; } }
		public float X;
		/// <summary>
		/// Pen and Brush start non-null, so a saved null and an absent attribute lead to different
		/// results.
		/// </summary>
		public Pen Pen = new Pen(Color.Red, 2);
		public Brush Brush = new SolidBrush(Color.Red);
	}

	public class SettingsTests
	{
		const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

		static object Call(object obj, string method, params object[] args)
		{
			// Invokes a non-public instance method by name, for item methods the tests cannot
			// reach directly.
			return obj.GetType().GetMethod(method, Hidden).Invoke(obj, args);
		}

		static void Restore(MainForm main, QuitMode mode, string place)
		{
			// Sets back the system zone, place, quit mode and Standard look, then saves the config
			// preset so the file on disk matches as well.
			main.UseSystemTimeZone = true;
			main.HoroPlaceName = place;
			main.QuitMode = mode;
			Options.Look.ActivePreset = "Standard";
			Config.Instance.Save(MainForm.ConfigPreset);
		}

		[Fact]
		public void ConfigSavedAndLoadedBackGivesTheSamePlaceZoneAndQuitMode()
		{
			MainForm main = ScreenFormTests.MainForm();
			QuitMode oldMode = main.QuitMode;
			string oldPlace = main.HoroPlaceName;
			try
			{
				main.UseSystemTimeZone = false;
				main.HoroPlaceName = "Auckland, NZ";
				main.HoroTimeDesc.Zone = Birth.PlaceDatabase.GetTimeZone("NZST");
				main.QuitMode = QuitMode.EscOnly;
				// The place name also sets the location, so lon and lat hold Auckland's
				// coordinates before the save.
				double lon = main.HoroLocation.Longitude.Degrees, lat = main.HoroLocation.Latitude.Degrees;
				Config.Instance.Save(MainForm.ConfigPreset);

				main.HoroPlaceName = "Kobe, JP";
				main.QuitMode = QuitMode.AnyKey;
				main.UseSystemTimeZone = true;
				main.HoroTimeDesc.Zone = Birth.PlaceDatabase.GetTimeZone("JST");
				// Load undoes everything changed after the save, including the zone and the
				// location that follows from the place.
				Config.Instance.Load(MainForm.ConfigPreset);

				Assert.Equal("Auckland, NZ", main.HoroPlaceName);
				Assert.False(main.UseSystemTimeZone);
				Assert.Equal("NZST", main.HoroTimeDesc.Zone.Code);
				Assert.Equal(QuitMode.EscOnly, main.QuitMode);
				Assert.Equal(lon, main.HoroLocation.Longitude.Degrees, 6);
				Assert.Equal(lat, main.HoroLocation.Latitude.Degrees, 6);
			}
			finally { Restore(main, oldMode, oldPlace); }
		}

		[Fact]
		public void F5SwitchesToTheNextThemeAtOnceAndTheConfigKeepsIt()
		{
			MainForm main = ScreenFormTests.MainForm();
			// Exactly two presets exist, so the switch below steps from Standard to Midnight and
			// then wraps back.
			Assert.Equal(new[] { "Midnight", "Standard" }, Options.Look.GetAvailablePresets());
			Options.Look.ActivePreset = "Standard";
			int redraws = 0;
			// Counts DataChanged events of the chart view type, which open chart views redraw on.
			Evroren.Base.Common.DataChangedHandler count = s => redraws++;
			HoroscopeView.ChartViewType.DataChanged += count;
			try
			{
				main.SwitchToNextTheme();
				Assert.Equal("Midnight", Options.Look.ActivePreset);
				Assert.True(redraws > 0);   // open chart views redraw
				// The Midnight back brush is a linear gradient; its first colour is compared with
				// alpha masked off.
				Assert.Equal(0x26304F, ((LinearGradientBrush)ChartLook.Normal.BackBrush).LinearColors[0].ToArgb() & 0xFFFFFF);

				Options.Look.ActivePreset = "Standard";       // not saved
				// The switch saved the config, so setting Standard without saving and then loading
				// the preset brings Midnight back.
				Config.Instance.Load(MainForm.ConfigPreset);  // as a restart does
				Assert.Equal("Midnight", Options.Look.ActivePreset);
				main.SwitchToNextTheme();
				Assert.Equal("Standard", Options.Look.ActivePreset);
			}
			finally
			{
				HoroscopeView.ChartViewType.DataChanged -= count;
				Restore(main, main.QuitMode, main.HoroPlaceName);
			}
		}

		[Fact]
		public void MidnightThemeBringsTheDradaVanItemsAndStandardRemovesThem()
		{
			ScreenFormTests.MainForm();
			try
			{
				Options.Look.ActivePreset = "Midnight";
				List<ChartItem> items = ChartLook.Normal.Items.ToList();
				ChartText[] texts = items.OfType<ChartText>().ToArray();
				Assert.Equal(new[] { "ProductDisplayName", "the sky of this minute" }, texts.Select(t => t.Text).ToArray());
				// ChartText holds the raw text, while GetText(null) resolves ProductDisplayName to
				// the product name shown on screen.
				Assert.Equal(new object[] { "Astral Screen", "the sky of this minute" }, texts.Select(t => Call(t, "GetText", new object[] { null })).ToArray());
				Assert.Equal(new[] { ChartBirthComponent.DateLong, ChartBirthComponent.TimeShort, ChartBirthComponent.Place, ChartBirthComponent.Location, ChartBirthComponent.TimeDesc },
					items.OfType<ChartBirthData>().Select(b => b.Component).ToArray());
				Assert.Equal(ChartHoroscopeComponent.RAMC, items.OfType<ChartHoroscopeData>().Single().Component);
				ChartImage image = items.OfType<ChartImage>().Single();
				// GetImage(null) returns the item's image, here 64 by 64.
				Assert.Equal(new Size(64, 64), ((Image)Call(image, "GetImage", new object[] { null })).Size);
				Assert.Equal(new[] { "PositionsView", "RelationsView" }, items.OfType<ChartEmbeddedView>().Select(v => v.ViewType.Split('/')[0]));

				Options.Look.ActivePreset = "Standard";
				// Switching to Standard removes every item whose type comes from the screen
				// saver's assembly, while the zodiac stays.
				Assert.DoesNotContain(ChartLook.Normal.Items, i => i.GetType().Assembly == typeof(MainForm).Assembly);
				Assert.Contains(ChartLook.Normal.Items, i => i is ChartZodiac);
			}
			finally { Options.Look.ActivePreset = "Standard"; }
		}

		/// <summary>The bounds of the pixels of exactly this colour.</summary>
		static Rectangle Box(Bitmap bmp, int rgb)
		{
			// Starts from inverted bounds; r stays -1 when no pixel matches, which returns Empty.
			// Right and bottom are exclusive: one pixel at (3,5) gives left 3, top 5, right 4,
			// bottom 6.
			int l = int.MaxValue, t = int.MaxValue, r = -1, b = -1;
			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					if ((bmp.GetPixel(x, y).ToArgb() & 0xFFFFFF) == rgb)
					{
						l = Math.Min(l, x); t = Math.Min(t, y); r = Math.Max(r, x + 1); b = Math.Max(b, y + 1);
					}
			return r < 0 ? Rectangle.Empty : Rectangle.FromLTRB(l, t, r, b);
		}

		static T Place<T>(T item, bool pixels, float x, float y, StringAlignment h, StringAlignment v) where T : ChartMediaItem
		{
			// Sets the unit, the offsets and both alignments; content alignment always equals
			// position alignment here.
			item.InPixels = pixels;
			item.PositionX = x;
			item.PositionY = y;
			item.PositionHAlign = item.ContentHAlign = h;
			item.PositionVAlign = item.ContentVAlign = v;
			return item;
		}

		[Fact]
		public void ThemeItemsDrawWhereTheirPositionAndAlignmentsPutThem()
		{
			ScreenFormTests.MainForm();
			const StringAlignment Near = StringAlignment.Near, Far = StringAlignment.Far;
			// A 20 px orange image is written into the look's images folder, where ChartImage
			// finds it by file name, and deleted in finally.
			string png = Path.Combine(Options.Look.PresetDirectory, "images", "settings-test.png");
			using (Bitmap orange = new Bitmap(20, 20))
			{
				using (Graphics g = Graphics.FromImage(orange))
					g.Clear(Color.FromArgb(0xFF, 0x80, 0x00));
				orange.Save(png);
			}
			try
			{
				Options.Look.ActivePreset = "Standard";
				// Pixels from the canvas's top-left and top-right corners; chart units (radius
				// 0.97 * 150 = 145.5 px about the centre 200,150) at the bottom right and left.
				ChartText text = Place(new ChartText { Text = "Wide text", Scale = 3, Brush = new SolidBrush(Color.Magenta) }, true, 4, 4, Near, Near);
				// Each item draws in its own pure colour, so Box can find its pixels apart from
				// the others.
				ChartHoroscopeData ramc = Place(new ChartHoroscopeData { Component = ChartHoroscopeComponent.RAMC, Prefix = "RAMC ", Scale = 2, Brush = new SolidBrush(Color.Cyan) }, true, 4, 4, Far, Near);
				ChartBirthData place = Place(new ChartBirthData { Component = ChartBirthComponent.Place, Scale = 0.015f, Brush = new SolidBrush(Color.Lime) }, false, 0.05f, 0.05f, Far, Far);
				ChartImage image = Place(new ChartImage { Image = "settings-test.png", ScaleX = 0.01f, ScaleY = 0.01f }, false, 0.05f, 0.05f, Near, Far);
				foreach (ChartItem item in new ChartItem[] { text, ramc, place, image })
					ChartLook.Normal.AddItem(item);

				ChartView view = (ChartView)HoroscopeView.ChartViewType.CreateInstance();
				view.Canvas.Size = new Size(400, 300);
				view.Horoscope = TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU");
				using (Bitmap bmp = new Bitmap(400, 300))
				{
					view.Canvas.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 300));
					// Image example: the bottom-left chart corner is at 200 - 145.5 = 54.5 and 150
					// + 145.5 = 295.5 px, and 0.05 units is 7.3 px inward, giving left about 61.8
					// and bottom about 288.2; the place text ends near 345.5 - 7.3 = 338.2.
					Rectangle t = Box(bmp, 0xFF00FF), r = Box(bmp, 0x00FFFF), p = Box(bmp, 0x00FF00), i = Box(bmp, 0xFF8000);
					Assert.InRange(t.Left, 4, 8);
					Assert.InRange(t.Top, 4, 20);
					Assert.InRange(t.Right, 100, 200);
					Assert.InRange(r.Right, 380, 396);
					Assert.InRange(r.Top, 4, 20);
					Assert.InRange(r.Left, 200, 380);
					Assert.InRange(p.Right, 325, 339);
					Assert.InRange(p.Bottom, 270, 289);
					Assert.InRange(p.Left, 40, 260);   // "Budapest, Hungary" ends there
					Assert.InRange(i.Left, 61, 63);
					Assert.InRange(i.Bottom, 287, 289);
					Assert.InRange(i.Width, 28, 30);   // 20 px * 0.01 chart units * 145.5
				}
			}
			finally
			{
				Options.Look.ActivePreset = "Standard";
				File.Delete(png);
			}
		}

		/// <summary>Closes the settings dialog from the message loop ShowDialog runs.</summary>
		static void Answer(DialogResult result)
		{
			// The timer polls every 300 ms until a ConfigForm is open, then disposes itself and
			// sets DialogResult, which ends the modal ShowDialog.
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				Form form = Application.OpenForms.OfType<ConfigForm>().FirstOrDefault();
				if (form == null)
					return;
				timer.Dispose();
				form.DialogResult = result;
			};
			timer.Start();
		}

		[Fact]
		public void SettingsOkSavesOptionsAndConfigAndCancelReloadsTheConfig()
		{
			MainForm main = ScreenFormTests.MainForm();
			QuitMode oldMode = main.QuitMode;
			try
			{
				main.QuitMode = QuitMode.AnyKey;
				// The point is taken two seconds early; option files written by OK must be newer
				// than it.
				DateTime before = DateTime.Now.AddSeconds(-2);
				Answer(DialogResult.OK);
				main.ShowConfigForm(true);
				foreach (Options group in new[] { Options.Calculation, Options.Display })
					Assert.True(File.GetLastWriteTime(Path.Combine(group.PresetDirectory, group.ActivePreset + ".xml")) > before);

				main.QuitMode = QuitMode.EscOnly;   // changed, then Cancel after F9
				Answer(DialogResult.Cancel);
				// Cancel reloads the config that OK saved, so the unsaved EscOnly gives way to
				// AnyKey.
				main.ShowConfigForm(true);
				Assert.Equal(QuitMode.AnyKey, main.QuitMode);
			}
			finally { Restore(main, oldMode, main.HoroPlaceName); }
		}

		[Fact]
		public void CalculationOptionsSaveWhenNoDignityIsSetOrLookedUp()
		{
			TestProgram.Start();
			Options calc = Options.Calculation;
			string old = calc.ActivePreset, all = Path.Combine(calc.PresetDirectory, "settings-test-all.xml");
			string none = Path.Combine(calc.PresetDirectory, "settings-test-none.xml");
			// This first save still holds the dignities currently set.
			calc.Save("settings-test-all");
			try
			{
				Evroren.Standard.Astro.DignityGlobals.Instance.ClearDignities();   // as a load that held no dignities leaves it
				calc.Save("settings-test-none");
				Assert.DoesNotContain("<dignity>", File.ReadAllText(none));
				Assert.Contains("<dignity>", File.ReadAllText(all));
			}
			finally
			{
				// Activating the "all" preset loads its dignities back before the old preset is
				// reactivated and the test files are deleted.
				calc.ActivePreset = "settings-test-all";
				calc.ActivePreset = old;
				File.Delete(all);
				File.Delete(none);
			}
		}

		[Fact]
		public void TaggedReaderRejectsMissingFilesAndForeignCountryFiles()
		{
			TestProgram.Start();
			// The reader's constructor opens the file at once, so a missing path fails there.
			Assert.Throws<FileNotFoundException>(() => new XmlTaggedReader(Path.Combine(TestProgram.UserFolder, "missing.xml")));

			string dir = Path.Combine(TestProgram.UserFolder, "badplaces");
			Directory.CreateDirectory(dir);
			// A _countries.dat with a place root makes Load fail with the country-file message.
			File.WriteAllText(Path.Combine(dir, "_countries.dat"), "<EvrorenPlaces version=\"5.0\" />");
			FieldInfo data = typeof(PlaceDatabase).GetField("dataDirectory", BindingFlags.Static | BindingFlags.NonPublic);
			object old = data.GetValue(null);
			data.SetValue(null, dir);
			try
			{
				Exception e = Assert.Throws<Exception>(() => new PlaceDatabase().Load());
				Assert.StartsWith("file is not a Evroren country database file", e.Message);
			}
			finally { data.SetValue(null, old); }
		}

		[Fact]
		public void SaverKeepsNullPensAndBrushesAndLeavesAbsentMembersAlone()
		{
			// A unique temp file name keeps concurrent runs from colliding.
			string file = Path.Combine(Path.GetTempPath(), "settings-probe-" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				TaggedWriter wri = new XmlTaggedWriter(file);
				wri.Descend("Probe");
				// Pen and Brush saved as null must read back as null over the new probe's non-null
				// defaults.
				wri.Save(new SaverProbe { X = 2.5f, Pen = null, Brush = null });
				wri.Close();
				SaverProbe back = new SaverProbe();
				TaggedReader rdr = new XmlTaggedReader(file);
				Assert.Equal("Probe", rdr.Descend());
				rdr.Load(back);
				rdr.Close();
				Assert.Null(back.Pen);
				Assert.Null(back.Brush);
				Assert.Equal(2.5f, back.X);

				// A file with only X leaves Name, Pen and Brush at their constructed values, and
				// the Name setter is never called.
				File.WriteAllText(file, "<Probe X=\"7\" />");
				back = new SaverProbe();
				rdr = new XmlTaggedReader(file);
				rdr.Descend();
				rdr.Load(back);
				rdr.Close();
				Assert.Equal(7f, back.X);
				Assert.Equal("kept", back.Name);
				Assert.Equal(0, back.NameSets);
				Assert.Equal(Color.Red.ToArgb(), back.Pen.Color.ToArgb());
				Assert.NotNull(back.Brush);
			}
			finally { File.Delete(file); }
		}
	}
}
