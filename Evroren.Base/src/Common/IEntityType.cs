namespace Evroren.Base.Common
{
	/// <summary>
	/// A registered type of entity, e.g. an element type or a relationship type.
	/// </summary>
	public interface IEntityType
	{
		string Name { get; }
		string FullName { get; }
		string DisplayName { get; }
		int TypeIndex { get; }
	}
}
