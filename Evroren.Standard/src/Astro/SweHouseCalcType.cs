using Evroren.SweIntf;

namespace Evroren.Standard.Astro
{
  /// <summary>
  /// The <c>HouseCalc</c> element using SWE.
  /// </summary>
  class SweHouseCalcType : Base.Astro.ElementType
  {
    /// <summary>
    /// Creates a new SWE-based house cusp element type.
    /// </summary>
    public SweHouseCalcType(Base.Astro.ElementCategory cat)
      : base(cat, "HouseCalc")
    {
      Element.houseCalcType = this;
    }
    /// <summary>
    /// Cresates an instance of the type.
    /// </summary>
    public override Base.Astro.Element CreateInstance(Base.Astro.Horoscope horo)
    {
      return new SweHouseCalc(this, horo);
    }
  }

  /// <summary>
  /// The <c>HouseCalc</c> element using SWE.
  /// </summary>
  class SweHouseCalc : Base.Astro.Element, IHouseCalc
  {
    /// <summary>
    /// Creates a new SWE-based HouseCalc element.
    /// </summary>
    public SweHouseCalc(Base.Astro.ElementType ptype, Base.Astro.Horoscope horo)
      : base(ptype, horo)
    {
    }
    /// <summary>
    /// Validates the element.
    /// </summary>
    public override void Validate()
    {
      if (Valid)
        return;

      // Sidereal time in hours times 15 gives degrees, plus east longitude gives the local RAMC,
      // kept in the range 0 to 360.
      ramc = Swe.swe_degnorm(Swe.swe_sidtime0(Element.GetBaseCalc(Horoscope).JulianDay, Element.GetBaseCalc(Horoscope).Obliquity, Element.GetBaseCalc(Horoscope).NutationLong) * 15 + Horoscope.Birth.Location.Longitude.Degrees);
      // 'E' selects equal houses only to fill the axes array (Asc at 0, MC at 1); the cusps come
      // from the active house system below.
      Swe.swe_houses_armc(ramc, Horoscope.Birth.Location.Latitude.Degrees, Element.GetBaseCalc(Horoscope).Obliquity, 'E', pos, sweAxises);
      houses = HouseSystemGlobals.Instance.ActiveSystem.Houses(ramc, Horoscope.Birth.Location.Latitude.Degrees, Element.GetBaseCalc(Horoscope).Obliquity);

			// Marked valid only after all three results are set, so a throw above means the next
			// access tries again.
			base.Validate();
    }
		/// <summary>
		/// The right ascention of the meridian.
		/// </summary>
		public double RAMC { get { Validate(); return ramc; } }
		/// <summary>
		/// The ascendant.
		/// </summary>
		public double Asc { get { return SweAxises[0]; } }
		/// <summary>
		/// The culmination.
		/// </summary>
		public double MC { get { return SweAxises[1]; } }
		/// <summary>
		/// As returned by <see cref="Swe.swe_houses_armc"/>.
		/// </summary>
		public double[] SweAxises { get { Validate(); return sweAxises; } }
		/// <summary>
		/// The cusps. Simulated for non-house-systems.
		/// </summary>
		public double[] Houses { get { Validate(); return houses; } }

		double ramc;
		double[] sweAxises = new double[10];
		double[] houses;

		double[] pos = new double[13];
  }
}
