using System;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A double-buffered drawing surface that takes the keyboard focus. Its Paint handlers get an
	/// antialiased Graphics; with an AntialiasDelay the repaints right after a change are plain
	/// and the antialiased one follows when the changes pause.
	/// </summary>
	public class Canvas : Control
	{
		readonly Timer timer = new Timer();
		float antialiasDelay;
		bool fast;
		bool smoothRepaint;

		public Canvas()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			TabStop = true;
			timer.Tick += TimerTick;
		}

		/// <summary>
		/// Tenths of a second without changes before an antialiased repaint follows the plain
		/// ones; 0 paints antialiased at once.
		/// </summary>
		public float AntialiasDelay
		{
			get { return antialiasDelay; }
			set
			{
				antialiasDelay = Math.Max(0f, value);
				if (antialiasDelay == 0)
				{
					timer.Stop();
					fast = false;
				}
			}
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			if (smoothRepaint || antialiasDelay <= 0)
				return;
			fast = true;
			timer.Stop();
			timer.Interval = Math.Max(1, (int)(antialiasDelay * 100));
			timer.Start();
		}

		void TimerTick(object sender, EventArgs e)
		{
			timer.Stop();
			fast = false;
			smoothRepaint = true;
			try { Invalidate(); }
			finally { smoothRepaint = false; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			bool smooth = !fast;
			e.Graphics.SmoothingMode = smooth ? SmoothingMode.AntiAlias : SmoothingMode.None;
			e.Graphics.TextRenderingHint = smooth ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixel;
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
