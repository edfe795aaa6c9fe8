namespace Evroren.Base.Gui
{
	/// <summary>
	/// Owner-drawn list box of the browsers. AllowDrag says whether items may be dragged out of the
	/// list; the browsers turn it off, and nothing here starts a drag.
	/// </summary>
	public class ListBoxControlEx : DevExpress.XtraEditors.ListBoxControl
	{
		public bool AllowDrag { get; set; }
	}
}
