/*
 * Hidden form that starts the application and keeps a horoscope's birth data at the current local
 * time. The constructor reads the command-line mode, sets up configuration with this form
 * registered as an options object, and then loads the saved preset. When the form is shown it
 * hides itself. In config mode it opens the configuration dialog and exits; otherwise it opens a
 * ScreenForm on every screen, all sharing the same horoscope. A 5-second timer refreshes the date,
 * time and zone whenever the minute changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Database.Data;
using Evroren.Standard.Gui;
using HoroscopeView = Evroren.Standard.Gui.HoroscopeView;

using DradaVan.Properties;

namespace DradaVan
{
	public class MainForm : Form
	{
		#region Globals
		/// <summary>
		/// Preset name used for every configuration load and save in this form.
		/// </summary>
		public const string ConfigPreset = "Astral Screen";

		private static MainForm instance;
		public static MainForm Instance
		{
			get { return instance; }
		}

		private AppMode appMode;
		public AppMode AppMode
		{
			get { return appMode; }
		}

		private int forceWidth;
		public int ForceWidth
		{
			get { return forceWidth; }
		}

		private int forceHeight;
		public int ForceHeight
		{
			get { return forceHeight; }
		}
		#endregion

		#region Options
		private Horoscope horo;

		public Birth Birth
		{
			get { return horo.Birth; }
		}

		private bool horoPlaceNameLoaded;

		[OptionsAttribute("_Config")]
		public string HoroPlaceName
		{
			get { return horo.Birth.PlaceName; }
			set
			{
				horo.Birth.PlaceName = value;
				// Only this setter raises the flag, so the constructor can tell whether the loaded
				// configuration supplied a place.
				horoPlaceNameLoaded = true;
			}
		}

		[OptionsAttribute("_Config")]
		public bool UseSystemTimeZone
		{
			get { return useSystemTimeZone; }
			set
			{
				useSystemTimeZone = value;
				// Configuration loading can call this setter, which relies on horo having been
				// created beforehand.
				UpdateTime();
			}
		}
		public bool useSystemTimeZone = true;

		[OptionsAttribute("_Config")]
		public TimeDesc HoroTimeDesc
		{
			get { return horo.Birth.TimeDesc; }
		}

		[OptionsAttribute("_Config")]
		public Location HoroLocation
		{
			get { return horo.Birth.Location; }
		}

		[OptionsAttribute("_Config")]
		public QuitMode QuitMode;
		#endregion

		private IContainer components;
		private Timer timer;

		public static string GetResourceString(string name)
		{
			return Resources.ResourceManager.GetString(name, Resources.Culture);
		}

		/// <summary>
		/// Initialize application.
		/// </summary>
		public MainForm(string[] args)
		{
			// instance must be set early for settings to be loadable
			instance = this;
			InitializeComponent();
			Text = Application.ProductName;
			// command line processing
			if (args.Length > 0)
			{
				// Only the first two characters count, case-insensitively, so "/C:123" selects
				// config mode just like "/c"; any other prefix leaves the mode unchanged.
				switch (args[0].Trim().Substring(0, 2).ToLower())
				{
					case "/c":
						appMode = AppMode.Config;
						break;
					case "/d":
						appMode = AppMode.Design;
						if (args.Length >= 3)
						{
							// For "/d 800 600" this yields 800 by 600; a value that fails to parse
							// becomes 0.
							int.TryParse(args[1], out forceWidth);
							int.TryParse(args[2], out forceHeight);
						}
						break;
				}
			}
			// initialize configuration
			SplashScreen.Instance.Show();
			Config.InitializeLanguage();
			Config.Initialize(Resources.ProductDisplayName);
			// Registration must come before the load below so the option-marked members here get
			// their saved values.
			Config.Instance.AddObject("AstralScreen/globals", this);
			// attach table options refresh event
			foreach (HoroscopeViewType type in HoroscopeViewType.Types)
				if (type != HoroscopeView.ChartViewType)
					type.DataChanged += TableOptionsDataChanged;
			// initialize horoscope
			horo = new Horoscope();
			Status.Instance.PushMessage();
			Status.Instance.Message = Resources.Status_LoadingConfiguration;
			Config.Instance.Load(ConfigPreset);
			// On first run no place name was loaded, so the default place from resources fills the
			// birth data.
			if (!horoPlaceNameLoaded) // assign default place on first run
				PlaceDatabase.Instance.GetPlace(Resources.DefaultPlace).SetBirth(horo.Birth);
			Status.Instance.PopMessage();
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			Hide();
			UpdateTime();
			// config mode
			if (appMode == AppMode.Config)
			{
				SplashScreen.Instance.Hide();
				// Passing false skips reloading on cancel because the application exits right
				// after.
				ShowConfigForm(false);
				Application.Exit();
				return;
			}
			// normal or preview mode
			if (appMode == AppMode.Normal)
				Cursor.Hide();
			// create a form for each screen
			foreach (Screen screen in Screen.AllScreens)
				new ScreenForm(screen, horo).Show();
			SplashScreen.End();
		}

		public void ShowConfigForm(bool reloadconfigoncancel)
		{
			if (new ConfigForm(horo).ShowDialog() == DialogResult.OK)
			{
				SaveOptions();
				return;
			}
			// Cancel can restore the saved preset, discarding any edits the dialog made to shared
			// options.
			if (reloadconfigoncancel)
				Config.Instance.Load(ConfigPreset);
		}

		public void SwitchToNextTheme()
		{
			string[] themes = Options.Look.GetAvailablePresets();
			if (themes.Length == 0)
				return;
			int i;
			for (i = 0; i < themes.Length; i++)
				if (themes[i] == Options.Look.ActivePreset)
					break;
			// With themes A, B, C and C active, i goes from 2 to 3 and wraps to 0, giving A; an
			// unknown active preset leaves i at the array length, which also wraps to the first
			// theme.
			if (++i >= themes.Length)
				i = 0;
			Options.Look.ActivePreset = themes[i];
			Config.Instance.Save(ConfigPreset);
		}

		private void SaveOptions()
		{
			Options.Calculation.Save(null);
			Options.Display.Save(null);
			Config.Instance.Save(ConfigPreset);
		}

		private void UpdateTime()
		{
			DateTime now = DateTime.Now;
			TimeSpan utcOffset = System.TimeZone.CurrentTimeZone.GetUtcOffset(now);
			horo.Birth.Date.Year = now.Year;
			horo.Birth.Date.Month = now.Month;
			horo.Birth.Date.Day = now.Day;
			horo.Birth.Time.Hour = now.Hour;
			horo.Birth.Time.Minute = now.Minute;
			if (useSystemTimeZone)
			{
				horo.Birth.TimeDesc.Kind = TimeKind.ZoneTime;
				// An offset of -05:30 gives ZoneWest true, ZoneHour 5 and ZoneMinute 30, since
				// Hours and Minutes carry the sign.
				horo.Birth.TimeDesc.ZoneWest = utcOffset.Ticks < 0;
				horo.Birth.TimeDesc.ZoneHour = Math.Abs(utcOffset.Hours);
				horo.Birth.TimeDesc.ZoneMinute = Math.Abs(utcOffset.Minutes);
				// The zone entry is chosen as summer or base according to whether daylight saving
				// time is in effect now.
				horo.Birth.TimeDesc.Zone = PlaceDatabase.Instance.GetTimeZone(horo.Birth.TimeDesc, now.IsDaylightSavingTime() ? TimeZoneType.Summer : TimeZoneType.Base);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// Polling every 5 seconds means the minute is updated within about 5 seconds of
			// changing.
			if(DateTime.Now.Minute != horo.Birth.Time.Minute)
				UpdateTime();
		}

		private void TableOptionsDataChanged(object sender)
		{
			// A change to any table view type prompts the chart view type to refresh too.
			HoroscopeView.ChartViewType.OnDataChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			timer = new Timer(components);
			SuspendLayout();
			// timer
			timer.Enabled = true;
			timer.Interval = 5000;
			timer.Tick += timer_Tick;
			// MainForm
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			ClientSize = new Size(10, 10);
			FormBorderStyle = FormBorderStyle.None;
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "MainForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Shown += MainForm_Shown;
			ResumeLayout(false);
		}
	}
}
