/*
 * Drives the settings dialog, the main form and screen forms directly, reaching private fields and
 * protected handlers by reflection in place of real input. Each test records the shared settings
 * it touches (house system, look preset, quit mode, time-zone choice, registered config objects,
 * static form lists) and puts them back in finally, since they live for the whole test process.
 * Every test starts from the main form that ScreenFormTests.MainForm supplies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DradaVan;
using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using Xunit;

namespace Evroren.Tests
{
	/// <summary>The settings dialog: /c (ConfigForm alone), F9 (over the screens), /d W H (design window).</summary>
	public class ConfigFormTests
	{
		/// <summary>
		/// Private and protected instance members, for reading controls and calling handlers the
		/// forms don't expose.
		/// </summary>
		const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

		static T Get<T>(object obj, string field)
		{
			// A wrong name makes GetField give null and GetValue then throws; a value of another
			// type fails the cast.
			return (T)obj.GetType().GetField(field, Hidden).GetValue(obj);
		}

		static Horoscope MainHoroscope(MainForm main)
		{
			return Get<Horoscope>(main, "horo");
		}

		static double Cusp2(Horoscope horo)
		{
			// The second house cusp's longitude, which moves when the house system changes.
			return ((IGeocentric)horo.GetElement(ElementType.GetType("House/2"))).Longitude;
		}

		static Bitmap Snapshot(Control canvas)
		{
			Bitmap bmp = new Bitmap(canvas.Width, canvas.Height);
			// DrawToBitmap renders the control as it paints, so snapshots can be compared.
			canvas.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
			return bmp;
		}

		static bool Same(Bitmap a, Bitmap b)
		{
			// Every second pixel each way, a quarter of them, is compared; b must be at least as
			// large as a, or GetPixel throws.
			for (int y = 0; y < a.Height; y += 2)
				for (int x = 0; x < a.Width; x += 2)
					if (a.GetPixel(x, y) != b.GetPixel(x, y))
						return false;
			return true;
		}

		/// <summary>The lists show the settings and a choice applies at once.</summary>
		[Fact]
		public void DialogShowsTheSettingsAndAppliesEachChoiceAtOnce()
		{
			MainForm main = ScreenFormTests.MainForm();
			Horoscope horo = MainHoroscope(main);
			// Taken before the form is made so finally can restore them even after a failed
			// assertion.
			HouseSystem oldSystem = HouseSystemGlobals.Instance.ActiveSystem;
			string oldLook = Options.Look.ActivePreset;
			QuitMode oldMode = main.QuitMode;
			bool oldSystemZone = main.UseSystemTimeZone;
			ConfigForm form = new ConfigForm(horo);
			try
			{
				ComboBoxEdit houses = Get<ComboBoxEdit>(form, "cbHouseSystem");
				List<HouseSystem> systems = HouseSystem.Types.ToList();
				Assert.Equal(systems.Select(s => s.DisplayName), houses.Properties.Items.Cast<string>());
				// The selected index must equal TypeIndex, so the items follow HouseSystem.Types
				// order.
				Assert.Equal(oldSystem.TypeIndex, houses.SelectedIndex);
				double cusp = Cusp2(horo);
				// Next system with wrap-around: with 10 systems and 9 selected, 0 is chosen.
				int other = (houses.SelectedIndex + 1) % systems.Count;
				houses.SelectedIndex = other;
				Assert.Same(systems[other], HouseSystemGlobals.Instance.ActiveSystem);
				// With precision 3 the cusps must differ when rounded to three decimals, showing
				// the change reached the horoscope.
				Assert.NotEqual(cusp, Cusp2(horo), 3);

				ComboBoxEdit quit = Get<ComboBoxEdit>(form, "cbQuitMode");
				Assert.Equal(3, quit.Properties.Items.Count);
				// The index is the enum value, so the items follow QuitMode order.
				quit.SelectedIndex = (int)QuitMode.EscOnly;
				Assert.Equal(QuitMode.EscOnly, main.QuitMode);

				ComboBoxEdit themes = Get<ComboBoxEdit>(form, "cbTheme");
				Assert.Equal(Options.Look.GetAvailablePresets(), themes.Properties.Items.Cast<string>());
				// Any preset but the current one, so the change shows; First throws if there is
				// only one preset.
				string theme = Options.Look.GetAvailablePresets().First(p => p != oldLook);
				themes.SelectedItem = theme;
				Assert.Equal(theme, Options.Look.ActivePreset);

				RadioGroup zone = Get<RadioGroup>(form, "rgTimeZone");
				DateTimeControl zoneEditor = Get<DateTimeControl>(form, "eTimeDesc");
				// Per the asserts that follow, index 1 is the explicit zone and 0 the system zone.
				zone.SelectedIndex = 1;
				Assert.False(main.UseSystemTimeZone);
				Assert.True(zoneEditor.Enabled);
				// The zone is changed on the horoscope, and the label must follow without the
				// dialog being touched.
				horo.Birth.TimeDesc.Zone = Birth.PlaceDatabase.GetTimeZone("NZST");   // as the browser sets it
				Assert.Equal(horo.Birth.TimeDesc.ZoneDisplayName, Get<LabelControl>(form, "lTimeZone").Text);
				zone.SelectedIndex = 0;
				Assert.True(main.UseSystemTimeZone);
				Assert.False(zoneEditor.Enabled);
			}
			finally
			{
				form.Dispose();
				HouseSystemGlobals.Instance.ActiveSystem = oldSystem;
				// A null preset comes back as "Standard".
				Options.Look.ActivePreset = oldLook ?? "Standard";
				main.QuitMode = oldMode;
				main.UseSystemTimeZone = oldSystemZone;
			}
		}

		/// <summary>Checking a type in a list editor adds it to the list and the preview draws it.</summary>
		[Fact]
		public void CheckingAndUncheckingAnElementChangesTheListAndThePreview()
		{
			MainForm main = ScreenFormTests.MainForm();
			ConfigForm form = new ConfigForm(TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU"));
			try
			{
				// Shown and pumped so the controls exist and the preview has painted before the
				// first snapshot.
				form.Show();
				Application.DoEvents();
				EntityTypeListEditor editor = Get<EntityTypeListEditor>(form, "chartElements");
				ListBox list = editor.Controls.OfType<ListBox>().Single();
				EntityTypeList types = editor.EntityTypeList;
				// Row is private, so its Type field is read by reflection; null marks a header.
				Func<int, IEntityType> typeAt = i => (IEntityType)list.Items[i].GetType().GetField("Type").GetValue(list.Items[i]);
				// In checked mode every allowed type has a row, so the counts match.
				Assert.Equal(types.AllowedTypes.Count(), Enumerable.Range(0, list.Items.Count).Count(i => typeAt(i) != null));
				// The first type not held yet, so checking it must add it.
				int row = Enumerable.Range(0, list.Items.Count).First(i => typeAt(i) != null && !types.Contains(typeAt(i)));
				IEntityType type = typeAt(row);
				Control canvas = Get<PanelControl>(form, "previewPanel").Controls[0];
				using (Bitmap before = Snapshot(canvas))
				{
					list.SelectedIndex = row;
					// OnKeyDown raises KeyDown, which the editor handles: Space toggles the
					// selected row.
					list.GetType().GetMethod("OnKeyDown", Hidden).Invoke(list, new object[] { new KeyEventArgs(Keys.Space) });
					Assert.True(types.Contains(type));
					using (Bitmap with = Snapshot(canvas))
						Assert.False(Same(before, with));
					list.GetType().GetMethod("OnKeyDown", Hidden).Invoke(list, new object[] { new KeyEventArgs(Keys.Space) });
					Assert.False(types.Contains(type));
					using (Bitmap after = Snapshot(canvas))
						Assert.True(Same(before, after));
				}
			}
			finally { form.Dispose(); }
		}

		/// <summary>F9 hides the screens, shows the dialog over the screens' own chart, then shows them again.</summary>
		[Fact]
		public void F9OpensTheDialogOverHiddenScreensAndShowsThemAgain()
		{
			MainForm main = ScreenFormTests.MainForm();
			// ScreenForm keeps a static list of instances; disposed ones left by other tests are
			// dropped first.
			List<ScreenForm> screens = (List<ScreenForm>)typeof(ScreenForm).GetField("instances", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			screens.RemoveAll(f => f.IsDisposed);
			ScreenForm screen = new ScreenForm(Screen.PrimaryScreen, MainHoroscope(main));
			bool hidden = false, samePreview = false;
			try
			{
				screen.Show();
				Application.DoEvents();
				// The asserts right after the F9 call expect it to return only once the dialog has
				// closed, so this timer, ticking while the dialog runs, does the checks and closes
				// it.
				Timer timer = new Timer { Interval = 300 };
				timer.Tick += (s, e) =>
				{
					ConfigForm dialog = Application.OpenForms.OfType<ConfigForm>().FirstOrDefault();
					// Ticks before the dialog is visible are ignored.
					if (dialog == null || !dialog.Visible)
						return;
					// Disposing stops further ticks.
					timer.Dispose();
					hidden = !screen.Visible;
					ChartView preview = Get<ChartView>(dialog, "chartView"), chart = Get<ChartView>(screen, "chartView");
					samePreview = preview.Horoscope == chart.Horoscope && preview.Type == chart.Type;
					// Setting DialogResult on a modal form closes it.
					dialog.DialogResult = DialogResult.Cancel;
				};
				timer.Start();
				Control canvas = screen.Controls[0];
				canvas.GetType().GetMethod("OnKeyDown", Hidden).Invoke(canvas, new object[] { new KeyEventArgs(Keys.F9) });
				Assert.True(hidden);
				Assert.True(samePreview);
				Assert.True(screen.Visible);
			}
			finally
			{
				screen.Dispose();
				// Taken out of the static list as well.
				screens.Remove(screen);
			}
		}

		/// <summary>/d W H gives one W x H window, not on top, that reloads the config when activated again.</summary>
		[Fact]
		public void DesignModeWindowHasTheSizeIsNotOnTopAndReloadsTheConfigWhenActivatedAgain()
		{
			MainForm main = ScreenFormTests.MainForm();
			FieldInfo instance = typeof(MainForm).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
			// Objects registered with Config; the design MainForm's entries are removed in
			// finally.
			List<KeyValuePair<string, object>> registered = Get<List<KeyValuePair<string, object>>>(Config.Instance, "objects");
			string oldLook = Options.Look.ActivePreset;
			// A second MainForm replaces the static instance, which finally sets back to the
			// first.
			MainForm design = new MainForm(new[] { "/d", "800", "600" });
			ScreenForm screen = null;
			try
			{
				Assert.Equal(AppMode.Design, design.AppMode);
				screen = new ScreenForm(Screen.PrimaryScreen, MainHoroscope(design));
				screen.Show();
				Application.DoEvents();
				Assert.Equal(new Size(800, 600), screen.Size);
				Assert.False(screen.TopMost);

				string saved = Options.Look.GetAvailablePresets().First();
				Options.Look.ActivePreset = saved;
				// The first preset is saved, then changed, so only a reload can bring it back.
				Config.Instance.Save(MainForm.ConfigPreset);
				Options.Look.ActivePreset = Options.Look.GetAvailablePresets().Last();
				MethodInfo activated = typeof(Form).GetMethod("OnActivated", Hidden);
				activated.Invoke(screen, new object[] { EventArgs.Empty });   // the first one comes from showing it
				// The first activation does not reload, so the preset stays changed.
				Assert.NotEqual(saved, Options.Look.ActivePreset);
				activated.Invoke(screen, new object[] { EventArgs.Empty });
				// A later activation reloads the saved config.
				Assert.Equal(saved, Options.Look.ActivePreset);
			}
			finally
			{
				if (screen != null)
				{
					screen.Dispose();
					((List<ScreenForm>)typeof(ScreenForm).GetField("instances", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Remove(screen);
				}
				registered.RemoveAll(p => p.Value == design);
				instance.SetValue(null, main);
				design.Dispose();
				Options.Look.ActivePreset = oldLook ?? "Standard";
				// Saved again so the stored preset holds the restored look for later tests.
				Config.Instance.Save(MainForm.ConfigPreset);
			}
		}
	}
}
