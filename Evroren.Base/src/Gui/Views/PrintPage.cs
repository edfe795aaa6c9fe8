using System.Collections.Generic;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A printable page layout: views placed on a page.
	/// </summary>
	public class PrintPage
	{
		public PrintPage(string name, string displayName)
		{
			Name = name;
			DisplayName = displayName;
		}

		public string Name { get; }
		public string DisplayName { get; }
		/// <summary>The views on the page.</summary>
		public List<PrintPageItem> Items { get; } = new List<PrintPageItem>();
	}

	/// <summary>
	/// One view on a print page: its type, where it goes and how it is scaled, in page units.
	/// </summary>
	public class PrintPageItem
	{
		public HoroscopeViewType ViewType { get; set; }
		public float OffsetX { get; set; }
		public float OffsetY { get; set; }
		public float ScaleX { get; set; }
		public float ScaleY { get; set; }
	}
}
