using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Database.Data;
using Evroren.Database.Gui;
using Evroren.Standard.Gui;
using View = Evroren.Base.Gui.HoroscopeView;

namespace PluginHost
{
	/// <summary>
	/// A short example that does the host application's part for the plugin features the screen
	/// saver does not use: the horoscope browser, the place database conversion and the chart views
	/// of two horoscopes.
	/// </summary>
	static class Program
	{
		/* Methods */

		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 2 || (args[0] == "chart" && args.Length < 3))
			{
				Console.Error.WriteLine("usage: PluginHost browse DIR | convert SRCDIR | chart A.hrs B.hrs [synastry]");
				return 2;
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The framework is started as MainForm does, with the screen saver's config.
			Config.InitializeLanguage();
			Config.Initialize("Astral Screen");
			Config.Instance.Load("Astral Screen");
			switch (args[0])
			{
				case "browse":
					Browse(args[1]);
					return 0;
				case "convert":
					Convert(args[1]);
					return 0;
				case "chart":
					Chart(args[1], args[2], args.Length > 3 && args[3] == "synastry");
					return 0;
			}
			Console.Error.WriteLine("unknown command: " + args[0]);
			return 2;
		}

		static void Browse(string dir)
		{
			HoroscopeBrowser.Instance.BrowseDirectory = dir;
			if (HoroscopeBrowser.Instance.ShowDialog() != DialogResult.OK)
				return;
			string path = null;
			bool oldformat = false;
			if (HoroscopeBrowser.Instance.ShowSaveFileDialog(ref path, ref oldformat) == DialogResult.OK)
				Console.WriteLine("save as {0} ({1} format)", path, oldformat ? "old .hor" : ".hrs");
		}

		static void Convert(string srcdir)
		{
			// Convert overwrites the database files in the data folder; they are then loaded back
			// into the emptied database.
			PlaceDatabase.Instance.Convert(srcdir);
			PlaceDatabase.Instance.Clear();
			PlaceDatabase.Instance.Load();
			Console.WriteLine("{0} time zones, {1} countries",
				PlaceDatabase.Instance.TimeZoneGroups.Sum(g => g.Members.Count), PlaceDatabase.Instance.Countries.Count());
		}

		static void Chart(string fileA, string fileB, bool synastry)
		{
			bool writeNew;
			Horoscope a = new Horoscope(), b = new Horoscope();
			a.Birth = Birth.Load(fileA, out writeNew);
			b.Birth = Birth.Load(fileB, out writeNew);
			HoroscopeViewType type = synastry
				? HoroscopeViewType.Types.OfType<ChartViewType>().Single(t => t.CollationMode == ChartViewCollationMode.HoroscopeB)
				: Evroren.Standard.Gui.HoroscopeView.ChartViewType;
			Form form = new Form { Text = type.DisplayName + ": " + a.Birth.Name + " / " + b.Birth.Name, ClientSize = new Size(960, 960) };
			View view = type.CreateInstance();
			view.Control.Dock = DockStyle.Fill;
			view.Control.Parent = form;
			view.Horoscope = a;
			view.HoroscopeB = b;
			Application.Run(form);
		}
	}
}
