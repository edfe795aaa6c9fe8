using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A control showing <see cref="TableItem"/>s laid out on an integer grid of cells. The used
	/// area starts at the smallest used column and row, which is drawn at the origin.
	/// </summary>
	public class Table : Control
	{
		readonly List<TableItem> items = new List<TableItem>();
		Rectangle used;
		bool layoutValid;
		// the item starting at each used grid cell's top-left, for the group gaps
		TableItem[,] grid;
		TableItem hover;

		public Table()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw, true);
			HoroscopeTableViewGlobals.Instance.SetupTableDefaults(this);
		}

		/// <summary>The size of one grid cell in pixels.</summary>
		internal Size CellSize { get; set; } = new Size(8, 18);
		/// <summary>The DisplayFont scale of the item texts (times each item's TextScale).</summary>
		internal float FontScale { get; set; } = 1f;
		/// <summary>The space left between cells of one group, in pixels.</summary>
		internal int CellGap { get; set; } = 1;
		/// <summary>The space left between cells of different groups, in pixels.</summary>
		internal int GroupGap { get; set; } = 3;
		/// <summary>Laid over the highlighted cells.</summary>
		internal Brush HighlightBrush { get; set; }

		/// <summary>The items, in the order added.</summary>
		public IList<TableItem> Items { get { return items.AsReadOnly(); } }

		/// <summary>The size of the used cells in pixels.</summary>
		Size UsedSize
		{
			get
			{
				Prepare();
				return new Size(used.Width * CellSize.Width, used.Height * CellSize.Height);
			}
		}

		public void Clear()
		{
			items.Clear();
			hover = null;
			layoutValid = false;
			Invalidate();
		}

		public void AddItem(TableItem item)
		{
			items.Add(item);
			layoutValid = false;
			Invalidate();
		}

		/// <summary>Sizes the control to the used cells (to nothing when there are none).</summary>
		public void AutoSizeToUsed()
		{
			Size = UsedSize;
		}

		/// <summary>Draws the table at the origin of <paramref name="g"/>, in its pixels.</summary>
		public void Draw(Graphics g)
		{
			Draw(g, HoroscopeViewDrawMode.ForScreen);
		}

		/// <summary>
		/// Draws the table at the origin of <paramref name="g"/>, in its pixels. Printing modes
		/// draw blackable texts black.
		/// </summary>
		public void Draw(Graphics g, HoroscopeViewDrawMode mode)
		{
			Prepare();
			// The gaps between cells show the table's colour, also when drawn over another view.
			using (SolidBrush back = new SolidBrush(BackColor))
				foreach (TableItem item in items)
				{
					Rectangle c = item.CellRect;
					g.FillRectangle(back, (c.Left - used.Left) * CellSize.Width, (c.Top - used.Top) * CellSize.Height,
						c.Width * CellSize.Width, c.Height * CellSize.Height);
				}
			List<TableItem> lit = hover != null ? hover.AutoHighlightItems : null;
			foreach (TableItem item in items)
			{
				RectangleF r = GetPixelRect(item);
				if (r.Width <= 0 || r.Height <= 0)
					continue;
				if (item.BackBrush != null)
					g.FillRectangle(item.BackBrush, r);
				if (lit != null && HighlightBrush != null && lit.Contains(item))
					g.FillRectangle(HighlightBrush, r);
				if (string.IsNullOrEmpty(item.Text))
					continue;

				Brush brush = item.TextBrush;
				if (brush == null || (mode != HoroscopeViewDrawMode.ForScreen && item.TextBlackable))
					brush = Brushes.Black;
				float pad = 0.25f * CellSize.Width;
				float x = item.HAlignment == StringAlignment.Near ? r.Left + pad
					: item.HAlignment == StringAlignment.Far ? r.Right - pad : r.Left + r.Width / 2;
				GraphicsState state = g.Save();
				g.IntersectClip(r);
				DisplayFont.DrawString(g, item.Text, brush, x, r.Top + r.Height / 2, FontScale * item.TextScale,
					item.HAlignment, StringAlignment.Center, null);
				g.Restore(state);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Draw(e.Graphics);
			base.OnPaint(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			SetHover(ItemAt(e.Location));
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetHover(null);
		}

		void SetHover(TableItem item)
		{
			if (item == hover)
				return;
			bool redraw = (hover != null && hover.AutoHighlightItems != null) || (item != null && item.AutoHighlightItems != null);
			hover = item;
			if (redraw)
				Invalidate();
		}

		TableItem ItemAt(Point p)
		{
			Prepare();
			for (int i = items.Count - 1; i >= 0; i--)
				if (GetPixelRect(items[i]).Contains(p))
					return items[i];
			return null;
		}

		/// <summary>The item's rectangle in pixels, less the gaps to its right and lower neighbours.</summary>
		RectangleF GetPixelRect(TableItem item)
		{
			Rectangle c = item.CellRect;
			int right = Gap(item, c.Right, c.Top), bottom = Gap(item, c.Left, c.Bottom);
			return new RectangleF((c.Left - used.Left) * CellSize.Width, (c.Top - used.Top) * CellSize.Height,
				c.Width * CellSize.Width - right, c.Height * CellSize.Height - bottom);
		}

		int Gap(TableItem item, int col, int row)
		{
			col -= used.Left;
			row -= used.Top;
			if (grid == null || col < 0 || row < 0 || col >= grid.GetLength(0) || row >= grid.GetLength(1))
				return CellGap;
			TableItem other = grid[col, row];
			return other != null && other.Group != item.Group ? GroupGap : CellGap;
		}

		/// <summary>Finds the used area and which item covers each grid cell.</summary>
		void Prepare()
		{
			if (layoutValid)
				return;
			layoutValid = true;
			used = Rectangle.Empty;
			grid = null;
			if (items.Count == 0)
				return;
			int x0 = int.MaxValue, y0 = int.MaxValue, x1 = int.MinValue, y1 = int.MinValue;
			foreach (TableItem item in items)
			{
				Rectangle c = item.CellRect;
				x0 = Math.Min(x0, c.Left);
				y0 = Math.Min(y0, c.Top);
				x1 = Math.Max(x1, c.Right);
				y1 = Math.Max(y1, c.Bottom);
			}
			used = Rectangle.FromLTRB(x0, y0, x1, y1);
			if ((long)used.Width * used.Height > 4000000)
				return;
			grid = new TableItem[used.Width, used.Height];
			foreach (TableItem item in items)
			{
				Rectangle c = item.CellRect;
				for (int x = Math.Max(c.Left, x0); x < c.Right; x++)
					for (int y = Math.Max(c.Top, y0); y < c.Bottom; y++)
						grid[x - x0, y - y0] = item;
			}
		}
	}
}
