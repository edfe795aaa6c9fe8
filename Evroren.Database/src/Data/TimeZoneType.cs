namespace Evroren.Database.Data
{
  /// <summary>
  /// time zone types
  /// </summary>
  public enum TimeZoneType
  {
    /// <summary>
    /// normal time
    /// </summary>
    Base,
    /// <summary>
    /// summer (daylight saving) time
    /// </summary>
    Summer,
    /// <summary>
    /// double summer time
    /// </summary>
    DoubleSummer,
    /// <summary>
    /// war time
    /// </summary>
    War
  }
}
