namespace Evroren.Base.Mat
{
	/// <summary>
	/// Colour helpers.
	/// </summary>
	public static class Color
	{
		/// <summary>
		/// An opaque colour from 0xRRGGBB; the top byte is ignored, so 0x00000000 is opaque black.
		/// </summary>
		public static System.Drawing.Color FromRgb(uint rgb)
		{
			return System.Drawing.Color.FromArgb(255, (int)((rgb >> 16) & 0xFF), (int)((rgb >> 8) & 0xFF), (int)(rgb & 0xFF));
		}
	}
}
