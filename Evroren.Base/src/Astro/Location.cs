using System;

namespace Evroren.Base.Astro
{
	/// <summary>
	/// A geographic position. Its angles are changed in place; assigning one copies its value.
	/// </summary>
	public class Location
	{
		private readonly Longitude longitude = new Longitude();
		private readonly Latitude latitude = new Latitude();

		internal event Action Changed;

		public Location()
		{
			longitude.Changed += OnChanged;
			latitude.Changed += OnChanged;
		}

		/// <summary>
		/// East-positive longitude.
		/// </summary>
		public Longitude Longitude
		{
			get { return longitude; }
			set { value.CopyTo(longitude); }
		}

		/// <summary>
		/// North-positive latitude.
		/// </summary>
		public Latitude Latitude
		{
			get { return latitude; }
			set { value.CopyTo(latitude); }
		}

		internal void CopyTo(Location target)
		{
			longitude.CopyTo(target.longitude);
			latitude.CopyTo(target.latitude);
		}

		public override string ToString()
		{
			return latitude.ToString() + " " + longitude.ToString();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed();
		}
	}
}
