namespace Evroren.Standard.Astro
{
  /// <summary>
  /// The <c>Aspect</c> standard element relationship type. It determines the aspect between two elements if any.
  /// </summary>
  class AspectRelationType : Base.Astro.RelationType
  {
    /// <summary>
    /// Creates a new Aspect relation type.
    /// </summary>
    public AspectRelationType()
      : base("Aspect")
    {
      displayName = Properties.Resources.Relation_Aspect;
      // The static reference lets Aspect reach this type; building another instance replaces it.
      Aspect.aspectRelationType = this;
    }
    /// <summary>
    /// Creates an instance of the type.
    /// </summary>
    public override Base.Astro.Relation CreateInstance(Base.Astro.Horoscope horo)
    {
      return new AspectRelation(this, horo);
    }
  }

  /// <summary>
  /// The <c>Aspect</c> standard element relationship type.
  /// </summary>
  class AspectRelation : Base.Astro.Relation
  {
    /// <summary>
    /// Creates a new Aspect relation instance.
    /// </summary>
    public AspectRelation(Base.Astro.RelationType ptype, Base.Astro.Horoscope horo) : base(ptype, horo)
    {
    }
    /// <summary>
    /// Determines whether elemA forms an aspect with elemB.
    /// </summary>
    protected override Base.Astro.Relationship DetermineRelationship(Base.Astro.Element elemA, Base.Astro.Element elemB)
    {
      // elemA and elemB are passed in order, so the Aspect helper decides whether order matters.
      return Evroren.Standard.Astro.Aspect.DetermineAspect(elemA, elemB, 1, this);
    }
  }
}
