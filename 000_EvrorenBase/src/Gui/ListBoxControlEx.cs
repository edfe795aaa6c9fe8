using System.Drawing;
using System.Windows.Forms;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// Owner-drawn list box of the browsers. With AllowDrag set, dragging the selected item with
	/// the left mouse button starts a drag-and-drop of that item.
	/// </summary>
	public class ListBoxControlEx : DevExpress.XtraEditors.ListBoxControl
	{
		Rectangle dragBox = Rectangle.Empty;

		public bool AllowDrag { get; set; }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Size ds = SystemInformation.DragSize;
			dragBox = (AllowDrag && e.Button == MouseButtons.Left)
				? new Rectangle(e.X - ds.Width / 2, e.Y - ds.Height / 2, ds.Width, ds.Height)
				: Rectangle.Empty;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragBox.IsEmpty || (e.Button & MouseButtons.Left) == 0 || dragBox.Contains(e.X, e.Y))
				return;
			dragBox = Rectangle.Empty;
			if (SelectedItem != null)
				DoDragDrop(SelectedItem, DragDropEffects.Copy | DragDropEffects.Move);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragBox = Rectangle.Empty;
		}
	}
}
