using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Database.Gui;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using Evroren.SweIntf;
using Xunit;
using Angle = Evroren.Standard.Gui.Angle;
using Element = Evroren.Base.Astro.Element;
using StdElement = Evroren.Standard.Astro.Element;

namespace Evroren.Tests
{
	/// <summary>The horoscope browser over a folder of .hrs files, its folder button and its save-file dialog.</summary>
	public class HoroscopeBrowserTests
	{
		// A .hrs file as Birth.Load reads it: root EvrorenHoroscope, one Birth with its parts as elements.
		static void WriteHrs(string dir, string file, string name, string date, string time, string lon, string lat)
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, file), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<EvrorenHoroscope>\n"
				+ "\t<Birth Name=\"" + name + "\">\n\t\t<Date " + date + " />\n\t\t<Time " + time + " />\n"
				+ "\t\t<TimeDesc Kind=\"UniversalTime\" />\n\t\t<Location>\n\t\t\t<Longitude " + lon + " />\n"
				+ "\t\t\t<Latitude " + lat + " />\n\t\t</Location>\n\t</Birth>\n</EvrorenHoroscope>\n");
		}

		static void Later(Action action)
		{
			Timer timer = new Timer { Interval = 700 };
			timer.Tick += delegate { timer.Stop(); action(); };
			timer.Start();
		}

		static IEnumerable<Control> All(Control c)
		{
			return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
		}

		static Form TopDialog() { return Application.OpenForms.Cast<Form>().Last(); }
		static void Press(Form form, string text) { All(form).OfType<Button>().First(b => b.Text == text).PerformClick(); }

		// The table's rows, each the texts of its cells from left to right.
		static List<string[]> Rows(HoroscopeBrowser hb)
		{
			Table table = All(hb).OfType<Table>().Single();
			return table.Items.GroupBy(i => i.CellRect.Y).OrderBy(g => g.Key).Select(g => g.OrderBy(i => i.CellRect.X).Select(i => i.Text).ToArray()).ToList();
		}

		// The folder dialog's tree, opened down to path from "My Computer".
		static TreeNode Node(TreeNodeCollection nodes, string path)
		{
			foreach (TreeNode n in nodes)
			{
				string tag = n.Tag as string;
				if (tag == path)
					return n;
				if (tag == "MyComputer://" || tag == "/" || (tag != null && path.StartsWith(tag + "/")))
				{
					n.Expand();
					return Node(n.Nodes, path);
				}
			}
			return null;
		}

		static string Lon(double jd, int body)
		{
			double[] x = new double[6];
			Swe.swe_calc(jd + Swe.swe_deltat(jd), body, 256, x);
			return Angle.ToEclLongitudeSymbolString(x[0]);
		}

		[Fact]
		public void BrowserListsTheFolderSkipsBadFilesAndItsButtonPicksAnotherFolder()
		{
			TestProgram.Start();
			HoroscopeBrowser hb = HoroscopeBrowser.Instance;
			Assert.Equal(Config.DefaultHoroscopeDirectory, hb.BrowseDirectory);
			string dir = Path.Combine(TestProgram.UserFolder, "charts"), more = Path.Combine(TestProgram.UserFolder, "more");
			WriteHrs(dir, "j2000.hrs", "J2000 Budapest", "Year=\"2000\" Month=\"1\" Day=\"1\"", "Hour=\"12\" Minute=\"0\"",
				"Degree=\"19\" Minute=\"2\" Negative=\"false\"", "Degree=\"47\" Minute=\"30\" Negative=\"false\"");
			WriteHrs(dir, "apollo11.hrs", "Apollo 11 landing", "Year=\"1969\" Month=\"7\" Day=\"20\"", "Hour=\"20\" Minute=\"17\" Second=\"40\"",
				"Degree=\"95\" Minute=\"22\" Negative=\"true\"", "Degree=\"29\" Minute=\"46\" Negative=\"false\"");
			File.WriteAllText(Path.Combine(dir, "broken.hrs"), "not a horoscope");
			File.WriteAllText(Path.Combine(dir, "other.hrs"), "<?xml version=\"1.0\"?><Other><Birth Name=\"x\"/></Other>");
			WriteHrs(more, "b.hrs", "Second folder", "Year=\"2000\" Month=\"1\" Day=\"1\"", "Hour=\"0\" Minute=\"0\"",
				"Degree=\"0\" Negative=\"false\"", "Degree=\"0\" Negative=\"false\"");
			// The same chart name in the only .hor file of the folder: first of its pattern too.
			WriteHrs(more, "b.hor", "Second folder", "Year=\"2001\" Month=\"1\" Day=\"1\"", "Hour=\"0\" Minute=\"0\"",
				"Degree=\"0\" Negative=\"false\"", "Degree=\"0\" Negative=\"false\"");

			hb.BrowseDirectory = dir;
			List<string[]> rows = null, moreRows = null;
			Later(delegate
			{
				rows = Rows(hb);
				Later(delegate
				{
					TreeView tree = All(TopDialog()).OfType<TreeView>().Single();
					tree.SelectedNode = Node(tree.Nodes[0].Nodes, more);
					Press(TopDialog(), "OK");
				});
				All(hb).OfType<ButtonEdit>().Single().Controls.OfType<Button>().Single().PerformClick();
				moreRows = Rows(hb);
				hb.DialogResult = DialogResult.Cancel;
			});
			Assert.Equal(DialogResult.Cancel, hb.ShowDialog());

			// A header row (the symbols of Ascendant, Sun, Moon), then one row per file that loads, sorted by name.
			Assert.Equal(3, rows.Count);
			Assert.Equal(3, rows[0].Length);
			Assert.Equal(new[] { "@1Apollo 11 landing", "@1J2000 Budapest" }, rows.Skip(1).Select(r => r[0]));
			Assert.Equal("@2" + new DateTime(2000, 1, 1).ToString("d") + " 12:00", rows[2][1]);
			// Sun and Moon as libswe gives them; published J2000: Sun 280.37° (10°22' Capricorn), Moon 223.3° (13° Scorpio).
			double apollo = 2440422.5 + (20 + 17 / 60.0 + 40 / 3600.0) / 24;
			Assert.Equal(new[] { Lon(apollo, 0), Lon(apollo, 1) }, rows[1].Skip(3));
			Assert.Equal(new[] { Lon(2451545.0, 0), Lon(2451545.0, 1) }, rows[2].Skip(3));
			Assert.StartsWith("@2%10" + StdElement.SignTypes[10].Symbol + "@222'", rows[2][3]);
			Assert.StartsWith("@2%13" + StdElement.SignTypes[8].Symbol, rows[2][4]);

			// The folder button picked the other folder and the table was built again for it.
			Assert.Equal(more, hb.BrowseDirectory);
			Assert.Equal(new[] { "@1Second folder", "@1Second folder" }, moreRows.Skip(1).Select(r => r[0]));
		}

		[Fact]
		public void SaveFileDialogReturnsThePathAndFormatChosenOrKeepsThemOnCancel()
		{
			TestProgram.Start();
			string dir = Path.Combine(TestProgram.UserFolder, "save");
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, "chart.hrs");
			bool old = true;
			Later(() => Press(TopDialog(), "Save"));
			Assert.Equal(DialogResult.OK, HoroscopeBrowser.Instance.ShowSaveFileDialog(ref path, ref old));
			Assert.Equal(Path.Combine(dir, "chart.hor"), path);
			Assert.True(old);

			path = Path.Combine(dir, "chart.hrs");
			old = false;
			Later(() => Press(TopDialog(), "Cancel"));
			Assert.Equal(DialogResult.Cancel, HoroscopeBrowser.Instance.ShowSaveFileDialog(ref path, ref old));
			Assert.Equal(Path.Combine(dir, "chart.hrs"), path);
			Assert.False(old);
		}

		[Fact]
		public void PositionCellIsDarkWhereLibsweFindsNoKochHouse()
		{
			// The browser fills its cells like the positions tables. libswe has no Koch house for Pallas at J2000
			// (latitude -48°, outside the Koch-defined zone) and gives 0.
			Horoscope horo = TestProgram.MakeHoroscope(2000, 1, 1, 12, 0, "Budapest, HU");
			HouseSystem saved = HouseSystemGlobals.Instance.ActiveSystem;
			try
			{
				HouseSystemGlobals.Instance.ActiveSystem = HouseSystem.GetType("Koch");
				Element pallas = horo.GetElement(ElementType.GetType("Asteroid/Pallas"));
				Assert.Equal(0, ((IHousePosition)pallas).HousePosition);
				TableItem item = new TableItem();
				PositionsView.FillTableItem(item, 0, 0, PositionsViewColumn.House, pallas, true);
				Assert.Same(HoroscopeTableViewGlobals.Instance.DarkItemBrush, item.BackBrush);
			}
			finally { HouseSystemGlobals.Instance.ActiveSystem = saved; }
		}
	}
}
