/*
 * Borderless form that hosts a ChartView filling one screen, or a forced size centred. All
 * instances are kept in a static list so F9 can hide and show them together. Mouse and key
 * handlers close the application depending on AppMode and QuitMode, and in Design mode a later
 * activation reloads the config preset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Gui;
using Evroren.Standard.Gui;

namespace DradaVan
{
	public class ScreenForm : Form
	{
		/* Private Fields */

		private ChartView chartView;
		/// <summary>
		/// Each ScreenForm adds itself here in its constructor.
		/// </summary>
		private static List<ScreenForm> instances = new List<ScreenForm>();
		private Point mousePos;
		private IContainer components = null;
		private bool ignore_ScreenForm_Activated = true;

		/* Public Methods */

		public ScreenForm(Screen screen, Evroren.Base.Astro.Horoscope horo)
		{
			instances.Add(this);
			InitializeComponent();
			Text = Application.ProductName;
			if (MainForm.Instance.ForceWidth > 0 && MainForm.Instance.ForceHeight > 0)
			{
				StartPosition = FormStartPosition.CenterScreen;
				Width = MainForm.Instance.ForceWidth;
				Height = MainForm.Instance.ForceHeight;
			}
			else
				Bounds = screen.Bounds;
			TopMost = MainForm.Instance.AppMode == AppMode.Normal;

			/* Create chart view */

			chartView = (ChartView)Evroren.Standard.Gui.HoroscopeView.ChartViewType.CreateInstance();
			chartView.Canvas.Dock = DockStyle.Fill;
			chartView.Canvas.Parent = this;
			// Example: landscape height 768 gives ScreenScale 0.8, 1200 gives about 1.14, heights
			// 960 to 1050 leave it unset; portrait uses width / 1050.
			if (Width >= Height)
			{
				if (Height < 960)
					chartView.ScreenScale = Height / 960.0f;
				else if (Height > 1050)
					chartView.ScreenScale = Height / 1050.0f;
			}
			else
				chartView.ScreenScale = Width / 1050.0f;
			
			chartView.Canvas.AntialiasDelay = 0;
			chartView.Canvas.MouseMove += new MouseEventHandler(chartView_MouseMove);
			// MouseDown shares the handler so a click, with Clicks above zero, also exits.
			chartView.Canvas.MouseDown += new MouseEventHandler(chartView_MouseMove);
			chartView.Canvas.KeyDown += new KeyEventHandler(chartView_KeyDown);

			chartView.Type.Positions = true;
			chartView.Horoscope = horo;
		}

		/* Protected Methods */

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/* Private Methods */

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ScreenForm));
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(606, 391);
			FormBorderStyle = FormBorderStyle.None;
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "ScreenForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Activated += new EventHandler(ScreenForm_Activated);
			ResumeLayout(false);
		}

		private void chartView_MouseMove(object sender, MouseEventArgs e)
		{
			if (MainForm.Instance.AppMode != AppMode.Normal || MainForm.Instance.QuitMode != QuitMode.AnyKeyOrMouse)
				return;
			// The first event only records the position; a later move or click exits. A point at
			// (0,0) counts as empty too.
			if (!mousePos.IsEmpty)
				if (mousePos != new Point(e.X, e.Y) || e.Clicks > 0)
					Application.Exit();
			mousePos = new Point(e.X, e.Y);
		}

		private void chartView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Escape:
					Application.Exit();
					break;
				case Keys.F5:
					MainForm.Instance.SwitchToNextTheme();
					break;
				// Forms and cursor are hidden around the config form; the cursor is hidden again
				// only when the mode is Normal.
				case Keys.F9:
					foreach (ScreenForm form in instances)
						form.Hide();
					Cursor.Show();

					MainForm.Instance.ShowConfigForm(true);

					if (MainForm.Instance.AppMode == AppMode.Normal)
						Cursor.Hide();
					foreach (ScreenForm form in instances)
						form.Show();
					break;
				default:
					// Escape exits in every mode, but other keys exit only in Normal mode when
					// QuitMode is not EscOnly.
					if (MainForm.Instance.AppMode == AppMode.Normal &&
						MainForm.Instance.QuitMode != QuitMode.EscOnly)
						Application.Exit();
					break;
			}
		}

		private void ScreenForm_Activated(object sender, EventArgs e)
		{
			if (MainForm.Instance.AppMode != AppMode.Design)
				return;
			
			// The first Activated event is skipped; each later one in Design mode reloads
			// ConfigPreset.
			if (ignore_ScreenForm_Activated)
			{
				ignore_ScreenForm_Activated = false;
				return;
			}
			Evroren.Base.Sys.Config.Instance.Load(MainForm.ConfigPreset);
		}
    }
}
