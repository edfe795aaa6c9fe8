using Evroren.Base.Common;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A category of element types, e.g. "Planet" or "House".
	/// </summary>
	public class ElementCategory
	{
		private readonly string name;
		private readonly string displayName;

		/// <summary>
		/// A category without a visible name.
		/// </summary>
		public ElementCategory(string name) : this(name, null)
		{
		}

		public ElementCategory(string name, string displayName)
		{
			this.name = name;
			this.displayName = displayName;
			IntraRelatable = true;
		}

		public string Name
		{
			get { return name; }
		}

		public string DisplayName
		{
			get { return displayName; }
		}

		/// <summary>
		/// Whether elements of this category relate to each other; true by default.
		/// </summary>
		public bool IntraRelatable { get; set; }

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// A registered type of element, full name "Category/Name". Each horoscope holds one
	/// instance of it, made by CreateInstance.
	/// </summary>
	public abstract class ElementType : EntityType<ElementType>
	{
		private readonly ElementCategory category;

		protected ElementType(ElementCategory cat, string name) : base(name, cat.Name + "/" + name, null)
		{
			category = cat;
		}

		public ElementCategory Category
		{
			get { return category; }
		}

		/// <summary>
		/// Symbol markup; null when the type has none.
		/// </summary>
		public string Symbol { get; set; }

		/// <summary>
		/// Makes the type's element of a horoscope.
		/// </summary>
		public abstract Element CreateInstance(Horoscope horo);
	}

	/// <summary>
	/// An element of a horoscope: computed lazily by Validate and dropped by Invalidate.
	/// </summary>
	public abstract class Element : Entity<ElementType, Element>
	{
		private readonly Horoscope horoscope;
		private bool valid;

		protected Element(ElementType type, Horoscope horo) : base(type)
		{
			horoscope = horo;
		}

		public ElementCategory Category
		{
			get { return Type.Category; }
		}

		public Horoscope Horoscope
		{
			get { return horoscope; }
		}

		/// <summary>
		/// True once computed and not invalidated since.
		/// </summary>
		public bool Valid
		{
			get { return valid; }
		}

		/// <summary>
		/// Marks the element computed; overrides compute first, then call this.
		/// </summary>
		public virtual void Validate()
		{
			valid = true;
		}

		/// <summary>
		/// Marks the element to be computed again.
		/// </summary>
		public virtual void Invalidate()
		{
			valid = false;
		}
	}
}
