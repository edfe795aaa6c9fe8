// Stands for DevExpress.XtraEditors.SimpleButton and LabelControl: a small stand-in over WinForms Button and Label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
	}

	public class LabelControl : Label
	{
		public LabelControl()
		{
			AutoSize = true;
		}
	}
}
