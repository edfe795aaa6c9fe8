// Stands for DevExpress.LookAndFeel.UserLookAndFeel: a small stand-in over WinForms.
// It only carries the skin name that forms copy from one another; WinForms draws no skins.
namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		public string SkinName { get; set; }

		public void Assign(UserLookAndFeel source)
		{
			if (source == null)
				return;
			SkinName = source.SkinName;
		}
	}
}
