// Stands for DevExpress.XtraEditors.PanelControl, GroupControl and XtraScrollableControl:
// a small stand-in over WinForms Panel, GroupBox and ScrollableControl.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
	public class PanelControl : Panel, ISupportInitialize
	{
		BorderStyles borderStyle;

		public PanelControl()
		{
			base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		public new BorderStyles BorderStyle
		{
			get { return borderStyle; }
			set
			{
				borderStyle = value;
				base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
			}
		}

		// Nothing is deferred while the designer initializes the panel.
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		// Nothing is deferred while the designer initializes the group.
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class XtraScrollableControl : ScrollableControl
	{
		public XtraScrollableControl()
		{
			AutoScroll = true;
		}
	}
}
