namespace DradaVan.Properties
{
	/// <summary>
	/// Strongly typed access to Properties/Resources.resx, for the names the program reads.
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources()
		{
		}

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
					resourceMan = new global::System.Resources.ResourceManager("DradaVan.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		/// <summary>"Place, Country" given to PlaceDatabase.GetPlace on the first run.</summary>
		internal static string DefaultPlace
		{
			get { return ResourceManager.GetString("DefaultPlace", resourceCulture); }
		}

		internal static string HelpUrl
		{
			get { return ResourceManager.GetString("HelpUrl", resourceCulture); }
		}

		internal static string ProductDisplayName
		{
			get { return ResourceManager.GetString("ProductDisplayName", resourceCulture); }
		}

		internal static string Status_LoadingConfiguration
		{
			get { return ResourceManager.GetString("Status_LoadingConfiguration", resourceCulture); }
		}
	}
}
