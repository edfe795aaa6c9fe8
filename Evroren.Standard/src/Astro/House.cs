/*
 * Holds the globally active house system, which by default is the first HouseSystem constructed,
 * and saves and loads it as the "active" attribute by name. Concrete house systems compute house
 * cusps and a point's house position from RAMC, geographic latitude and obliquity.
 */
using System.Windows.Forms;
using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.IO;
using Evroren.Base.Mat;
using Evroren.Base.Sys;

namespace Evroren.Standard.Astro
{
	public class HouseSystemGlobals : ITaggedCustomSaver
	{
		static private HouseSystemGlobals instance=new HouseSystemGlobals();
		public static HouseSystemGlobals Instance{ get{ return instance; } }

		public HouseSystem ActiveSystem
		{
			get{ return activeSystem; }
			set
			{
				// The setter notifies the Calculation options, but Load assigns the field
				// directly, so loading raises no change notification.
				activeSystem=value;
                Options.Calculation.OnDataChanged();
			}
		}
		private HouseSystem activeSystem=null;

		public void 	Save(TaggedWriter wri, string group)
		{
			// The active system's Name is read unconditionally, so Save needs a system to have
			// been set.
			wri.AddAttribute("active", activeSystem.Name);
		}
		public void 	Load(TaggedReader rdr, string group)
		{
			while(true)
			{
				string tag=rdr.NextAttribute();
				if(tag==null) break;
				switch(tag)
				{
				case "active":
					activeSystem=HouseSystem.GetType(rdr.Read<string>());
					break;
				}
			}
		}
	}

	public abstract class HouseSystem : EntityType<HouseSystem>
	{
		protected HouseSystem(string pname, string pdispname) : base(pname, pname, pdispname)
		{
			// Only the first constructed system becomes active; later ones leave the choice
			// unchanged.
			if(HouseSystemGlobals.Instance.ActiveSystem==null) HouseSystemGlobals.Instance.ActiveSystem=this;
			if(TypeCount==1)
			{
                Options.Calculation.AddObject("HouseSystem/globals", HouseSystemGlobals.Instance);
			}
		}

		public abstract double[] Houses(double ramc, double geolat, double obliquity);
		public abstract double HousePosition(double ramc, double geolat, double obliquity, double ecllong, double ecllat);
	}
}
