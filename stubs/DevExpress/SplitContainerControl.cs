// Stands for DevExpress.XtraEditors.SplitContainerControl (with SplitGroupPanel, SplitFixedPanel):
// a small stand-in over WinForms, two panels side by side (Horizontal) or stacked, with a draggable
// splitter. SplitterPosition is the size of the fixed panel (Panel1 when FixedPanel is None).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public enum SplitFixedPanel
	{
		None,
		Panel1,
		Panel2
	}

	public class SplitGroupPanel : PanelControl
	{
	}

	public class SplitContainerControl : Control, ISupportInitialize
	{
		const int splitterSize = 5;
		bool horizontal = true;
		SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
		int splitterPosition = 100;
		bool dragging;

		public SplitContainerControl()
		{
			Panel1 = new SplitGroupPanel();
			Panel2 = new SplitGroupPanel();
			Controls.Add(Panel1);
			Controls.Add(Panel2);
			// The split cursor belongs to the splitter strip only; the panels keep the arrow.
			Panel1.Cursor = Panel2.Cursor = Cursors.Default;
			Cursor = Cursors.VSplit;
		}

		public SplitGroupPanel Panel1 { get; }
		public SplitGroupPanel Panel2 { get; }

		/// <summary>True: Panel1 left of Panel2; false: Panel1 above Panel2.</summary>
		public bool Horizontal
		{
			get { return horizontal; }
			set { horizontal = value; Cursor = value ? Cursors.VSplit : Cursors.HSplit; PerformLayout(); }
		}

		public SplitFixedPanel FixedPanel
		{
			get { return fixedPanel; }
			set { fixedPanel = value; PerformLayout(); }
		}

		public int SplitterPosition
		{
			get { return splitterPosition; }
			set { splitterPosition = Math.Max(0, value); PerformLayout(); }
		}

		int Extent
		{
			get { return horizontal ? ClientSize.Width : ClientSize.Height; }
		}

		/// <summary>Size of Panel1 along the split direction.</summary>
		int FirstSize
		{
			get
			{
				int first = fixedPanel == SplitFixedPanel.Panel2 ? Extent - splitterSize - splitterPosition : splitterPosition;
				return Math.Max(0, Math.Min(first, Extent - splitterSize));
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int first = FirstSize, second = Math.Max(0, Extent - first - splitterSize);
			Size cs = ClientSize;
			if (horizontal)
			{
				Panel1.SetBounds(0, 0, first, cs.Height);
				Panel2.SetBounds(first + splitterSize, 0, second, cs.Height);
			}
			else
			{
				Panel1.SetBounds(0, 0, cs.Width, first);
				Panel2.SetBounds(0, first + splitterSize, cs.Width, second);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragging = e.Button == MouseButtons.Left;
			Capture = dragging;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!dragging)
				return;
			int first = Math.Max(0, Math.Min((horizontal ? e.X : e.Y) - splitterSize / 2, Extent - splitterSize));
			SplitterPosition = fixedPanel == SplitFixedPanel.Panel2 ? Extent - splitterSize - first : first;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragging = false;
			Capture = false;
		}

		// Nothing is deferred while the designer initializes the container.
		public void BeginInit() { }
		public void EndInit() { }
	}
}
