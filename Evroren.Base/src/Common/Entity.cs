namespace Evroren.Base.Common
{
	/// <summary>
	/// An instance of a registered entity type.
	/// </summary>
	public abstract class Entity<TType, TInstance>
		where TType : class
		where TInstance : Entity<TType, TInstance>
	{
		private readonly TType type;

		protected Entity(TType type)
		{
			this.type = type;
		}

		public TType Type
		{
			get { return type; }
		}
	}
}
