/*
 * Checks the screen saver's chart against the Swiss Ephemeris wrapper and a textbook ascendant,
 * then drives the full-screen form: its colours under the Standard look and how mouse and key
 * input close it under each quit mode. ScreenFormTests keeps one MainForm for the whole test run,
 * built after TestProgram.Start, and the other test classes reach it through MainForm().
 */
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
			// Looks the element up by its "Kind/Name" type string and reads its geocentric
			// longitude; an element that is not IGeocentric throws on the cast.
			return ((IGeocentric)horo.GetElement(ElementType.GetType(type))).Longitude;
		}

		[Fact]
		public void ChartOfAMinuteHasTheSunMoonAndAscendantOfLibswe()
		{
			// J2000.0 (2000-01-01 12:00 UT) at Budapest, 19.05 E, 47.50 N.
			Horoscope horo = TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU");
			// et adds delta T to the J2000 UT day; the results for bodies 0 and 1 are then
			// compared with the chart's Sun and Moon to six decimals.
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
			// One hour later the Moon, at about half a degree per hour, must have moved 0.4 to 0.7
			// degrees, which shows the chart was recomputed.
			horo.Birth.Time.Hour = 13;
			Assert.InRange(Longitude(horo, "Planet/Moon") - moon, 0.4, 0.7);
		}
	}
}

namespace Evroren.Tests
{
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using DradaVan;

	public class ScreenFormTests
	{
		/// <summary>
		/// Built once and reused by every test in the run.
		/// </summary>
		static MainForm mainForm;

		/// <summary>The screen saver's main form, built as Program.Main builds it (no argument).</summary>
		internal static MainForm MainForm()
		{
			TestProgram.Start();
			if (mainForm == null)
				mainForm = new MainForm(new string[0]);
			return mainForm;
		}

		static ScreenForm ShowScreen(out Control canvas)
		{
			ScreenForm form = new ScreenForm(Screen.PrimaryScreen, TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU"));
			form.Show();
			// DoEvents lets the shown form handle its pending messages before its first child, the
			// canvas, is used.
			Application.DoEvents();
			canvas = form.Controls[0];
			return form;
		}

		static void Raise(Control canvas, string method, EventArgs e)
		{
			// Calls the non-public handler matched by the exact argument type, as real input would
			// reach the canvas.
			canvas.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(canvas, new object[] { e });
		}

		static int Count(Bitmap bmp, int rgb)
		{
			int n = 0;
			// Every second pixel in each direction is sampled, so a count is about a quarter of
			// the matching area; alpha is masked off before comparing.
			for (int y = 0; y < bmp.Height; y += 2)
				for (int x = 0; x < bmp.Width; x += 2)
					if ((bmp.GetPixel(x, y).ToArgb() & 0xFFFFFF) == rgb)
						n++;
			return n;
		}

		[Fact]
		public void ScreenShowsTheChartInTheLookColours()
		{
			MainForm();
			Evroren.Base.Sys.Options.Look.ActivePreset = "Standard";
			Control canvas;
			ScreenForm form = ShowScreen(out canvas);
			try
			{
				Assert.True(form.TopMost);
				Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);
				using (Bitmap bmp = new Bitmap(canvas.Width, canvas.Height))
				{
					canvas.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
					Assert.True(Count(bmp, 0xC2CBD9) > 1000);    // the inner disc
					Assert.True(Count(bmp, 0xDCE0E6) > 1000);    // the planets ring fill
					Color top = bmp.GetPixel(bmp.Width / 2, 0);  // the back gradient starts at A0B0C5
					Assert.InRange(top.B, 0xC0, 0xC6);
				}
			}
			finally { form.Dispose(); }
		}

		[Theory]
		[InlineData(QuitMode.AnyKeyOrMouse, true, true)]
		[InlineData(QuitMode.AnyKey, false, true)]
		[InlineData(QuitMode.EscOnly, false, false)]
		public void InputQuitsByQuitMode(QuitMode mode, bool mouseQuits, bool keyQuits)
		{
			MainForm().QuitMode = mode;
			Control canvas;
			ScreenForm form = ShowScreen(out canvas);
			// Two moves at different positions; only the mode that quits on the mouse may have
			// hidden the form by now.
			Raise(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
			Raise(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 30, 10, 0));
			Assert.Equal(mouseQuits, !form.Visible);
			// A key is tried only if the form survived the mouse, and Escape must close it in
			// every mode.
			if (form.Visible)
			{
				Raise(canvas, "OnKeyDown", new KeyEventArgs(Keys.A));
				Assert.Equal(keyQuits, !form.Visible);
			}
			if (form.Visible)
			{
				Raise(canvas, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				Assert.False(form.Visible);
			}
			form.Dispose();
		}
	}
}
