using System;
using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Sys;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A plain borderless start-up window with the product name and the current status message.
	/// Instance creates and shows it on first use; End closes it.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		private static SplashScreen instance;
		private readonly Label product = new Label();
		private readonly Label status = new Label();

		/// <summary>The splash screen, created and shown on first access.</summary>
		public static SplashScreen Instance
		{
			get
			{
				if (instance == null || instance.IsDisposed)
				{
					instance = new SplashScreen();
					instance.Show();
					instance.Refresh();
				}
				return instance;
			}
		}

		/// <summary>Closes and disposes the splash screen if it was created.</summary>
		public static void End()
		{
			SplashScreen s = instance;
			instance = null;
			if (s != null && !s.IsDisposed)
			{
				s.Close();
				s.Dispose();
			}
		}

		/// <summary>Shows a status message on the splash screen, if it is open.</summary>
		public static void ShowStatus(string message)
		{
			if (instance == null || instance.IsDisposed)
				return;
			instance.status.Text = message ?? "";
			instance.Refresh();
		}

		private SplashScreen()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			TopMost = true;
			ClientSize = new Size(380, 130);
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
			Padding = new Padding(12);
			product.Dock = DockStyle.Fill;
			product.TextAlign = ContentAlignment.MiddleCenter;
			product.Font = new Font(Font.FontFamily, 16F, FontStyle.Bold);
			product.Text = Application.ProductName;
			status.Dock = DockStyle.Bottom;
			status.Height = Font.Height + 8;
			status.TextAlign = ContentAlignment.MiddleCenter;
			status.AutoEllipsis = true;
			status.Text = Status.Instance.Message ?? "";
			Controls.Add(product);
			Controls.Add(status);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				product.Font.Dispose();
			base.Dispose(disposing);
		}
	}
}
