// Stands for DevExpress.XtraTab.XtraTabControl and XtraTabPage: a small stand-in over WinForms TabControl and TabPage.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
	}

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		XtraTabPage pendingPage;

		/// <summary>The shown page. A page set before it is added is selected once it is added.</summary>
		public XtraTabPage SelectedTabPage
		{
			get { return SelectedTab as XtraTabPage; }
			set
			{
				pendingPage = null;
				if (value != null && !TabPages.Contains(value))
					pendingPage = value;
				else
					SelectedTab = value;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (pendingPage != null && e.Control == pendingPage)
			{
				pendingPage = null;
				SelectedTab = (TabPage)e.Control;
			}
		}

		// Nothing is deferred while the designer initializes the tabs.
		public void BeginInit() { }
		public void EndInit() { }
	}
}
