/*
 * Adds the in-sign relation to the relation framework. Building the type marks it unary and
 * registers it in InSign. Each horoscope gets an InSignRelation from CreateInstance, which passes
 * only the first element to InSign.DetermineInSign.
 */
using Evroren.Base;
using Evroren.Base.Astro;
using Evroren.Standard.Properties;

namespace Evroren.Standard.Astro
{
	internal class InSignRelationType : RelationType
	{
		public InSignRelationType() : base("InSign")
		{
			Unary = true;
			displayName = Resources.Relation_InSign;

			InSign.inSignRelationType = this;
		}

		public override Relation CreateInstance(Horoscope horo)
		{
			return new InSignRelation(this, horo);
		}
	}

	internal class InSignRelation : Relation
	{
		public InSignRelation(RelationType ptype, Horoscope horo) : base(ptype, horo)
		{
		}

		protected override Relationship DetermineRelationship(Evroren.Base.Astro.Element elemA, Evroren.Base.Astro.Element elemB)
		{
			return InSign.DetermineInSign(elemA, this);
		}
	}
}
