namespace Evroren.Base.Sys
{
	/// <summary>
	/// A plugin assembly's entry point. Config.Initialize creates every implementation found beside
	/// the program, orders them by OrderIndex and calls Register.
	/// </summary>
	public interface IPlugin
	{
		int OrderIndex();
		void Register();
	}
}
