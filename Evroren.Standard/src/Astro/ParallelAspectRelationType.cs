namespace Evroren.Standard.Astro
{
  /// <summary>
  /// The <c>ParallelAspect</c> standard element relationship type. It determines the parallel aspect between two elements if any.
  /// </summary>
  class ParallelAspectRelationType : Base.Astro.RelationType
  {
    /// <summary>
    /// Creates a new ParallelAspect relation type.
    /// </summary>
    public ParallelAspectRelationType()
      : base("ParallelAspect")
    {
      displayName = Properties.Resources.Relation_ParallelAspect;
      // The type keeps a static reference so ParallelAspect can use it; making a second instance
      // would replace it.
      ParallelAspect.parallelAspectRelationType = this;
    }
    /// <summary>
    /// Creates an instance of the type.
    /// </summary>
    public override Base.Astro.Relation CreateInstance(Base.Astro.Horoscope horo)
    {
      return new ParallelAspectRelation(this, horo);
    }
  }

  /// <summary>
  /// The <c>ParallelAspect</c> standard element relationship type.
  /// </summary>
  class ParallelAspectRelation : Base.Astro.Relation
  {
    /// <summary>
    /// Creates a new ParallelAspect relation instance.
    /// </summary>
    public ParallelAspectRelation(Base.Astro.RelationType ptype, Base.Astro.Horoscope horo)
      : base(ptype, horo)
    {
    }
    /// <summary>
    /// Determines whether elemA forms a parallel aspect with elemB.
    /// </summary>
    protected override Base.Astro.Relationship DetermineRelationship(Base.Astro.Element elemA, Base.Astro.Element elemB)
    {
      // The argument 1 is passed the same way as in the plain aspect relation.
      return Evroren.Standard.Astro.ParallelAspect.DetermineParallelAspect(elemA, elemB, 1, this);
    }
  }
}
