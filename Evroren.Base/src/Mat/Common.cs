namespace Evroren.Base.Mat
{
	/// <summary>
	/// General numeric helpers.
	/// </summary>
	public static class Common
	{
		/// <summary>
		/// Linear interpolation from <c>a</c> (t=0) to <c>b</c> (t=1).
		/// </summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}
	}
}
