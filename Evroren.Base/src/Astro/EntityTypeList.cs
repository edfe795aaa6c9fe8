using System;
using System.Collections.Generic;
using Evroren.Base.Common;
using Evroren.Base.IO;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// Common base of the editable type lists (ElementTypeList, RelationshipTypeList).
	/// </summary>
	public abstract class EntityTypeList
	{
		/// <summary>
		/// The view type told about changes; may be null.
		/// </summary>
		public Evroren.Base.Gui.HoroscopeViewType Owner { get; set; }

		/// <summary>
		/// The types carrying an allowed attribute, in registration order.
		/// </summary>
		public abstract IEnumerable<IEntityType> AllowedTypes { get; }

		/// <summary>
		/// Display name of the type's ElementCategory or RelationType.
		/// </summary>
		public abstract string GetCategoryName(IEntityType type);

		public abstract bool Contains(IEntityType type);

		/// <summary>
		/// Appends the type.
		/// </summary>
		public abstract void Add(IEntityType type);

		/// <summary>
		/// Removes the type.
		/// </summary>
		public abstract void Remove(IEntityType type);

		protected void OnChanged()
		{
			if (Owner != null)
				Owner.OnDataChanged();
		}
	}

	/// <summary>
	/// The shared logic of the type lists: an ordered list of types of one registry, an
	/// attribute filter for the offered types, and saving as one "Type" child element per entry
	/// with the type's full name in the attribute "Name".
	/// </summary>
	public abstract class EntityTypeList<T> : EntityTypeList, ITaggedCustomSaver where T : EntityType<T>
	{
		private readonly List<T> types = new List<T>();
		private readonly List<Type> allowedAttrs = new List<Type>();

		/// <summary>
		/// Whether a type may appear more than once.
		/// </summary>
		public bool EnableDuplicates { get; set; }

		/// <summary>
		/// The entries in list order.
		/// </summary>
		public IEnumerable<T> Types
		{
			get { return types.AsReadOnly(); }
		}

		public int TypeCount
		{
			get { return types.Count; }
		}

		/// <summary>
		/// The entry at the index.
		/// </summary>
		public T GetType(int index)
		{
			return types[index];
		}

		/// <summary>
		/// Offers only types whose class carries the attribute (inherited ones included).
		/// </summary>
		public void AllowTypesWithAttr(Type attr)
		{
			allowedAttrs.Add(attr);
		}

		/// <summary>
		/// Appends the type with that full name; an unknown name is ignored.
		/// </summary>
		public void AddType(string fullName)
		{
			T type = EntityType<T>.GetType(fullName);
			if (type != null && Append(type))
				OnChanged();
		}

		/// <summary>
		/// Removes the type with that full name.
		/// </summary>
		public void RemoveType(string fullName)
		{
			T type = EntityType<T>.GetType(fullName);
			if (type != null && types.RemoveAll(t => t == type) > 0)
				OnChanged();
		}

		/// <summary>
		/// Appends every allowed type of the category, in registration order; an unknown
		/// category adds nothing.
		/// </summary>
		public void AddCategory(string category)
		{
			bool changed = false;
			foreach (T type in EntityType<T>.Types)
				if (CategoryName(type) == category && IsAllowed(type))
					changed |= Append(type);
			if (changed)
				OnChanged();
		}

		public bool ContainsType(T type)
		{
			return types.Contains(type);
		}

		public override IEnumerable<IEntityType> AllowedTypes
		{
			get
			{
				foreach (T type in EntityType<T>.Types)
					if (IsAllowed(type))
						yield return type;
			}
		}

		public override bool Contains(IEntityType type)
		{
			return types.Contains(type as T);
		}

		public override void Add(IEntityType type)
		{
			T t = type as T;
			if (t != null && Append(t))
				OnChanged();
		}

		public override void Remove(IEntityType type)
		{
			T t = type as T;
			if (t != null && types.RemoveAll(x => x == t) > 0)
				OnChanged();
		}

		/// <summary>
		/// The (internal) name of the type's category.
		/// </summary>
		protected abstract string CategoryName(T type);

		private bool IsAllowed(T type)
		{
			if (allowedAttrs.Count == 0)
				return true;
			foreach (Type attr in allowedAttrs)
				if (Attribute.IsDefined(type.GetType(), attr, true))
					return true;
			return false;
		}

		private bool Append(T type)
		{
			if (!EnableDuplicates && types.Contains(type))
				return false;
			types.Add(type);
			return true;
		}

		public void Save(TaggedWriter wri, string group)
		{
			foreach (T type in types)
			{
				wri.Descend("Type");
				wri.AddAttribute("Name", type.FullName);
				wri.Ascend();
			}
		}

		/// <summary>
		/// Replaces the contents with the saved entries; unknown names are skipped.
		/// </summary>
		public void Load(TaggedReader rdr, string group)
		{
			types.Clear();
			for (string tag = rdr.Descend(); tag != null; tag = rdr.Descend())
			{
				if (tag == "Type" && rdr.NextAttribute("Name"))
				{
					T type = EntityType<T>.GetType(rdr.Read<string>());
					if (type != null)
						Append(type);
				}
				rdr.Ascend();
			}
			OnChanged();
		}
	}

	/// <summary>
	/// An ordered list of element types.
	/// </summary>
	public class ElementTypeList : EntityTypeList<ElementType>
	{
		public override string GetCategoryName(IEntityType type)
		{
			ElementType t = type as ElementType;
			return t != null ? t.Category.DisplayName : null;
		}

		protected override string CategoryName(ElementType type)
		{
			return type.Category.Name;
		}
	}

	/// <summary>
	/// An ordered list of relationship types.
	/// </summary>
	public class RelationshipTypeList : EntityTypeList<RelationshipType>
	{
		public override string GetCategoryName(IEntityType type)
		{
			RelationshipType t = type as RelationshipType;
			return t != null ? t.Category.DisplayName : null;
		}

		protected override string CategoryName(RelationshipType type)
		{
			return type.Category.Name;
		}
	}
}
