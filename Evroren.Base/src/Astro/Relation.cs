using System;
using System.Collections.Generic;
using Evroren.Base.Common;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A registered kind of relation between elements, e.g. "Aspect". Each horoscope holds one
	/// instance of it, made by CreateInstance.
	/// </summary>
	public abstract class RelationType : EntityType<RelationType>
	{
		protected RelationType(string name) : base(name, name, null)
		{
		}

		/// <summary>
		/// True when the relation concerns one element; it is asked with a null second element.
		/// </summary>
		public bool Unary { get; protected set; }

		/// <summary>
		/// Makes the type's relation of a horoscope.
		/// </summary>
		public abstract Relation CreateInstance(Horoscope horo);
	}

	/// <summary>
	/// A registered type of relationship, full name "Relation/Name", e.g. "Aspect/Trine".
	/// </summary>
	public abstract class RelationshipType : EntityType<RelationshipType>
	{
		private readonly RelationType category;

		protected RelationshipType(RelationType relType, string name) : base(name, relType.Name + "/" + name, null)
		{
			category = relType;
		}

		/// <summary>
		/// The relation type this relationship type belongs to.
		/// </summary>
		public RelationType Category
		{
			get { return category; }
		}

		/// <summary>
		/// Symbol markup; null when the type has none.
		/// </summary>
		public string Symbol { get; set; }

		/// <summary>
		/// Whether the exact relationship was passed between the samples a0/b0 and a1/b1.
		/// </summary>
		public abstract bool IsExactionPassed(Element a0, Element a1, Element b0, Element b1);
	}

	/// <summary>
	/// A relation of one horoscope: finds and caches the relationships of element pairs.
	/// </summary>
	public abstract class Relation
	{
		private readonly RelationType type;
		private readonly Horoscope horoscope;
		private readonly Dictionary<Tuple<Element, Element>, Relationship> cache = new Dictionary<Tuple<Element, Element>, Relationship>();
		private int cacheGeneration;

		protected Relation(RelationType type, Horoscope horo)
		{
			this.type = type;
			horoscope = horo;
			cacheGeneration = Horoscope.Generation;
		}

		public RelationType Type
		{
			get { return type; }
		}

		public Horoscope Horoscope
		{
			get { return horoscope; }
		}

		/// <summary>
		/// Computes the relationship of a and b, or null; b is null for unary relations.
		/// </summary>
		protected abstract Relationship DetermineRelationship(Element a, Element b);

		/// <summary>
		/// The relationship of a and b (may be null), cached until any horoscope changes: the
		/// elements may belong to two horoscopes.
		/// </summary>
		public Relationship GetRelationship(Element a, Element b)
		{
			if (cacheGeneration != Horoscope.Generation)
			{
				cache.Clear();
				cacheGeneration = Horoscope.Generation;
			}
			Tuple<Element, Element> key = Tuple.Create(a, b);
			Relationship rel;
			if (!cache.TryGetValue(key, out rel))
			{
				rel = DetermineRelationship(a, b);
				cache.Add(key, rel);
			}
			return rel;
		}
	}

	/// <summary>
	/// A relationship found between two elements (or of one element).
	/// </summary>
	public class Relationship
	{
		private readonly RelationshipType type;

		protected Relationship(RelationshipType type, Relation owner)
		{
			this.type = type;
		}

		public Element ElementA { get; set; }

		public Element ElementB { get; set; }

		public RelationshipType Type
		{
			get { return type; }
		}

		/// <summary>
		/// 0..1, where 1 is exact.
		/// </summary>
		public virtual double Strength
		{
			get { return 1.0; }
		}

		/// <summary>
		/// Colour of the relationship; null for the default.
		/// </summary>
		public virtual System.Drawing.Brush Brush
		{
			get { return null; }
		}
	}
}
