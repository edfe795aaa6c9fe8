// Stands for DevExpress.Skins.SkinManager: a small stand-in over WinForms.
// Forms keep the system's window frames; the call only records that skinned frames were asked for.
namespace DevExpress.Skins
{
	public static class SkinManager
	{
		public static bool AllowFormSkins { get; private set; }

		public static void EnableFormSkins()
		{
			AllowFormSkins = true;
		}
	}
}
