using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Evroren.Base.Common
{
	/// <summary>
	/// Base of a registry of types: every instance registers itself in a static list per T, in
	/// construction order, and can be looked up by its full name or its index.
	/// </summary>
	public abstract class EntityType<T> : IEntityType where T : EntityType<T>
	{
		private static readonly List<T> types = new List<T>();
		private static readonly ReadOnlyCollection<T> typesView = types.AsReadOnly();
		private static readonly Dictionary<string, T> typesByName = new Dictionary<string, T>();

		private readonly string name;
		private readonly string fullName;
		private readonly int typeIndex;
		protected string displayName;

		/// <summary>
		/// Registers the type. A null display name falls back to the name.
		/// </summary>
		protected EntityType(string name, string fullName, string displayName)
		{
			this.name = name;
			this.fullName = fullName;
			this.displayName = displayName;
			typeIndex = types.Count;
			types.Add((T)this);
			typesByName[fullName] = (T)this;
		}

		public string Name
		{
			get { return name; }
		}

		public string FullName
		{
			get { return fullName; }
		}

		public string DisplayName
		{
			get { return displayName ?? name; }
		}

		public int TypeIndex
		{
			get { return typeIndex; }
		}

		public static int TypeCount
		{
			get { return types.Count; }
		}

		public static IEnumerable<T> Types
		{
			get { return typesView; }
		}

		/// <summary>
		/// The type registered under the full name, or null.
		/// </summary>
		public static T GetType(string fullName)
		{
			T type;
			if (fullName != null && typesByName.TryGetValue(fullName, out type))
				return type;
			return null;
		}

		/// <summary>
		/// The type with the given TypeIndex.
		/// </summary>
		public static T GetType(int index)
		{
			return types[index];
		}

		public override string ToString()
		{
			return FullName;
		}
	}
}
