using System;
using System.Collections.Generic;
using Evroren.Base.Common;
using Evroren.Base.Sys;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A horoscope: a birth and the elements and relations computed from it. Elements and
	/// relations are made once per type and computed lazily; a change of the birth or of the
	/// calculation options invalidates them and raises Changed.
	/// </summary>
	public class Horoscope
	{
		private Birth birth;
		private readonly Dictionary<ElementType, Element> elements = new Dictionary<ElementType, Element>();
		private readonly List<Relation> relations = new List<Relation>();

		/// <summary>
		/// Raised after the horoscope dropped its computed elements and relations, because its
		/// birth changed or the calculation options changed.
		/// </summary>
		public event DataChangedHandler Changed;

		public Horoscope()
		{
			birth = new Birth();
			birth.DataChanged += BirthDataChanged;
			Track(this);
		}

		public Birth Birth
		{
			get { return birth; }
			set
			{
				if (birth == value)
					return;
				birth.DataChanged -= BirthDataChanged;
				birth = value;
				birth.DataChanged += BirthDataChanged;
				Invalidate();
			}
		}

		/// <summary>
		/// This horoscope's element of the type, made on first use.
		/// </summary>
		public Element GetElement(ElementType type)
		{
			Element elem;
			if (!elements.TryGetValue(type, out elem))
			{
				elem = type.CreateInstance(this);
				elements.Add(type, elem);
			}
			return elem;
		}

		/// <summary>
		/// This horoscope's relation of the type, made on first use.
		/// </summary>
		public Relation GetRelation(RelationType type)
		{
			return GetRelation(type.TypeIndex);
		}

		/// <summary>
		/// This horoscope's relation of the type with that TypeIndex.
		/// </summary>
		public Relation GetRelation(int typeIndex)
		{
			while (relations.Count <= typeIndex)
				relations.Add(null);
			if (relations[typeIndex] == null)
				relations[typeIndex] = RelationType.GetType(typeIndex).CreateInstance(this);
			return relations[typeIndex];
		}

		/// <summary>
		/// Counts the invalidations of all horoscopes; relations drop their cached relationships
		/// when it moves on.
		/// </summary>
		internal static int Generation;

		private void Invalidate()
		{
			Generation++;
			foreach (Element elem in elements.Values)
				elem.Invalidate();
			if (Changed != null)
				Changed(this);
		}

		private void BirthDataChanged(object sender)
		{
			Invalidate();
		}

		// The calculation options are followed through one static subscription and weak
		// references, so that the option group does not keep every horoscope alive.

		private static readonly List<WeakReference> horoscopes = new List<WeakReference>();
		private static bool calculationSubscribed;

		private static void Track(Horoscope horo)
		{
			lock (horoscopes)
			{
				if (!calculationSubscribed && Options.Calculation != null)
				{
					Options.Calculation.DataChanged += CalculationDataChanged;
					calculationSubscribed = true;
				}
				horoscopes.Add(new WeakReference(horo));
			}
		}

		private static void CalculationDataChanged(object sender)
		{
			List<Horoscope> alive = new List<Horoscope>();
			lock (horoscopes)
			{
				horoscopes.RemoveAll(w => !w.IsAlive);
				foreach (WeakReference w in horoscopes)
				{
					Horoscope horo = (Horoscope)w.Target;
					if (horo != null)
						alive.Add(horo);
				}
			}
			foreach (Horoscope horo in alive)
				horo.Invalidate();
		}
	}
}
