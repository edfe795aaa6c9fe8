namespace Evroren.Base.Common
{
	/// <summary>
	/// Change notification of a data object. The sender may be null.
	/// </summary>
	public delegate void DataChangedHandler(object sender);
}
