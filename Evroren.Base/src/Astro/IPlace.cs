using System.Windows.Forms;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A place of a place database.
	/// </summary>
	public interface IPlace
	{
		/// <summary>"Place, country code": the form Birth.PlaceName keeps.</summary>
		string CodeName { get; }
		/// <summary>"Place, country name".</summary>
		string FullName { get; }
		/// <summary>"Place, country display name".</summary>
		string DisplayName { get; }
		/// <summary>Writes the place's coordinates into the location.</summary>
		void SetLocation(Location loc);
		/// <summary>Makes the place the birth's place and sets its location.</summary>
		void SetBirth(Birth birth);
	}

	/// <summary>
	/// The place and time-zone database that Birth resolves names and zone codes through.
	/// </summary>
	public interface IPlaceDatabase
	{
		/// <summary>The zone with that code, or null.</summary>
		ITimeZone GetTimeZone(string code);
		/// <summary>The place named "Place, Country" (country by code or name), or null.</summary>
		IPlace GetPlace(string name);
		DialogResult ShowTimeZoneBrowser(TimeDesc timedesc);
		DialogResult ShowPlaceBrowser(Birth pbirth);
	}
}
