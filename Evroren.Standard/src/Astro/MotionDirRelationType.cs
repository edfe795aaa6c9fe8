namespace Evroren.Standard.Astro
{
  /// <summary>
  /// The <c>MotionDir</c> standard element relationship type. It determines the direction of motion of an element if it is a planet and retrograde.
  /// </summary>
  class MotionDirRelationType : Base.Astro.RelationType
  {
    /// <summary>
    /// Creates a new MotionDir relation type.
    /// </summary>
    public MotionDirRelationType()
      : base("MotionDir")
    {
      // Unary: only elemA is checked, so elemB is ignored in DetermineRelationship.
      Unary = true;
      displayName = Properties.Resources.Relation_MotionDir;
      // Kept as a static reference for MotionDir; the last instance made wins.
      MotionDir.motionDirRelationType = this;
    }
    /// <summary>
    /// Creates an instance of the type.
    /// </summary>
    public override Base.Astro.Relation CreateInstance(Base.Astro.Horoscope horo)
    {
      return new MotionDirRelation(this, horo);
    }
  }

  /// <summary>
  /// The <c>MotionDir</c> standard element relationship type.
  /// </summary>
  class MotionDirRelation : Base.Astro.Relation
  {
    /// <summary>
    /// Creates a new MotionDir relation instance.
    /// </summary>
    public MotionDirRelation(Base.Astro.RelationType ptype, Base.Astro.Horoscope horo) : base(ptype, horo)
    {
    }
    /// <summary>
    /// Determines the direction of motion of elemA.
    /// </summary>
    protected override Base.Astro.Relationship DetermineRelationship(Base.Astro.Element elemA, Base.Astro.Element elemB)
    {
      return Evroren.Standard.Astro.MotionDir.DetermineMotionDir(elemA, this);
    }
  }
}
