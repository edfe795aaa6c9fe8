// Stands for DevExpress.XtraEditors.XtraForm: a small stand-in over WinForms, a plain Form
// with a LookAndFeel that other forms' settings can be assigned to.
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form
	{
		readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

		public UserLookAndFeel LookAndFeel
		{
			get { return lookAndFeel; }
		}
	}
}
