// Stands for DevExpress.XtraEditors.ListBoxControl (with ListBoxDrawItemEventHandler/Args): a small stand-in
// over the WinForms ListBox, owner-drawn. Each item's background (selection) is drawn here; its interior is
// drawn by the DrawItemInterior handlers, or as the item's text when none sets Handled.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors
{
	public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

	public class ListBoxDrawItemEventArgs : EventArgs
	{
		public ListBoxDrawItemEventArgs(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
		{
			Cache = cache;
			Appearance = appearance;
			Bounds = bounds;
			Item = item;
			Index = index;
			State = state;
		}

		public GraphicsCache Cache { get; }
		public AppearanceObject Appearance { get; }
		public Rectangle Bounds { get; }
		public object Item { get; }
		public int Index { get; }
		public DrawItemState State { get; }
		public bool Handled { get; set; }
	}

	public class ListBoxControl : ListBox, ISupportInitialize
	{
		public ListBoxControl()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			IntegralHeight = false;
			ItemHeight = Font.Height + 3;
		}

		public event ListBoxDrawItemEventHandler DrawItemInterior;

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			ItemHeight = Font.Height + 3;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
				return;
			bool selected = (e.State & DrawItemState.Selected) != 0;
			using (GraphicsCache cache = new GraphicsCache(e.Graphics))
			{
				e.Graphics.FillRectangle(cache.GetSolidBrush(selected ? SystemColors.Highlight : BackColor), e.Bounds);
				AppearanceObject appearance = new AppearanceObject();
				appearance.Font = Font;
				appearance.ForeColor = !Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : ForeColor;
				object item = Items[e.Index];
				ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(cache, appearance, e.Bounds, item, e.Index, e.State);
				DrawItemInterior?.Invoke(this, args);
				if (!args.Handled)
				{
					Rectangle r = e.Bounds;
					r.X += 2;
					cache.DrawString(GetItemText(item), appearance.Font, appearance.GetForeBrush(cache), r, appearance.GetStringFormat());
				}
				if ((e.State & DrawItemState.Focus) != 0)
					e.DrawFocusRectangle();
			}
		}

		// Nothing is deferred while the designer initializes the list.
		public void BeginInit() { }
		public void EndInit() { }
	}
}
