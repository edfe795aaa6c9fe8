// The host application stand-in: the plugins' dialogs can run inside a host application that
// offers its window look and its open document. No such host runs in this program, so Instance
// is always null; the class only carries the members the dialogs call.
using DevExpress.LookAndFeel;

namespace Evroren.Base.Sys
{
	public class Evroren
	{
		/// <summary>The running host application; always null here.</summary>
		public static Evroren Instance
		{
			get { return null; }
		}

		public class Controller
		{
			readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();
			public UserLookAndFeel LookAndFeel
			{
				get { return lookAndFeel; }
			}
		}

		public class Document
		{
			public bool Changed { get; set; }
		}

		readonly Controller windowController = new Controller();
		public Controller WindowController
		{
			get { return windowController; }
		}

		public Document SelectedDocument { get; set; }
	}
}
