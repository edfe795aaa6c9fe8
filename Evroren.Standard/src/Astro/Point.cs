/*
 * Point types hold calculation options shared by all their instances: an orb factor and two
 * scores. Instances compute their positions lazily. Validate fills ecliptic longitude and latitude
 * plus right ascension and declination, while the house position is computed on demand and has its
 * own validity flag, which Invalidate clears. House cusp points read their longitude from the
 * horoscope's house calculation and convert it to equatorial coordinates.
 */
using System;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.IO;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;

namespace Evroren.Standard.Astro
{
	[ChartViewAttribute]
	[ChartViewRelations]
	[  RelationsViewAttribute, PositionsViewAttribute  ]
	internal abstract class CelestialPointType : ElementType
	{
		protected CelestialPointType(ElementCategory cat, string name)
			: base(cat, name)
		{
			// Every point type is registered as a Calculation options object under "Element/" plus
			// its full name.
			Options.Calculation.AddObject("Element/" + FullName, this);
		}
		[Options("Calculation")]
		public double OrbFactor
		{
			get { return orbFactor; }
			set{ orbFactor=value; Options.Calculation.OnDataChanged(); }
		}
		[Options("Calculation")]
		public int Score1
		{
			get { return score1; }
			set{ score1=value; Options.Calculation.OnDataChanged(); }
		}
		[Options("Calculation")]
		public int Score2
		{
			get { return score2; }
			set{ score2=value; Options.Calculation.OnDataChanged(); }
		}
		protected double orbFactor=1.0;
		protected int score1=0;
		protected int score2=0;
	}

	internal class SweHouseType : CelestialPointType, IHouseType
	{
		private int index;
		public int Index { get{ return index; } }
		
		public SweHouseType(ElementCategory cat, string name, int pindex)
			: base(cat, name)
		{
			// The resource string holds "display name;symbol", so it needs at least two parts
			// separated by ';'.
			string[] resstr = Plugin.GetResourceString(string.Format("House_{0}", pindex)).Split(';');
			displayName = resstr[0];
			Symbol = resstr[1];
			index = pindex;
			// House cusps get an orb factor of 0.05 instead of the default 1.0, which keeps the
			// aspect orbs around cusps very narrow.
			orbFactor = 0.05;

			// Registers this type in the shared house type table at its house index.
			Element.houseTypes[pindex]=this;
		}
		public override Base.Astro.Element CreateInstance(Horoscope horo)
		{
			return new SweHouse(this, horo);
		}
	}

	internal abstract class CelestialPoint : Element, IGeocentric, IScore, IAspectable
	{
		public new CelestialPointType Type{ get{ return (CelestialPointType)base.Type; } }

		public double Longitude
		{
			get
			{
				Validate();
				return longitude;
			}
		}
		public int Sign
		{
			// Each sign spans 30 degrees. For example, longitude 45.5 gives 1 + 45/30 = 2, and
			// 359.9 gives 12, for longitudes from 0 up to but not including 360.
			get{ return 1+((int)Longitude)/30; }
		}
		public double Latitude
		{
			get
			{
				Validate();
				return latitude;
			}
		}
		public double RightAscension
		{
			get
			{
				Validate();
				return rightAscension;
			}
		}
		public double Declination
		{
			get
			{
				Validate();
				return declination;
			}
		}
		public double HousePosition
		{
			get
			{
				ValidateHousePosition();
				return housePosition;
			}
		}
		public int Score1
		{
			get
			{
                return Type.Score1;
			}
		}
		public int Score2
		{
			get
			{
                return Type.Score2;
			}
		}
		public double OrbFactor
		{
			get
			{
                return Type.OrbFactor;
			}
		}

		protected CelestialPoint(ElementType ptype, Horoscope horo)
			: base(ptype, horo)
		{
		}
		public override void Invalidate ()
		{
			base.Invalidate ();
			// The house position depends on the chart data too, so it is invalidated together with
			// the other positions.
			housePositionValid=false;
		}
		private void ValidateHousePosition()
		{
			if(housePositionValid) return;

			// Reading Longitude and Latitude validates the point first. The result then depends on
			// the active house system and on the horoscope's RAMC, birth latitude and obliquity at
			// the moment of this call.
			housePosition=HouseSystemGlobals.Instance.ActiveSystem.HousePosition(GetHouseCalc(Horoscope).RAMC, Horoscope.Birth.Location.Latitude.Degrees, GetBaseCalc(Horoscope).Obliquity, Longitude, Latitude);
			housePositionValid=true;
		}

		protected double longitude;
		protected double latitude;
		protected double rightAscension;
		protected double declination;
		private double housePosition;
		private bool housePositionValid;
	}

	internal class SweHouse : CelestialPoint
	{
		public new SweHouseType Type{ get{ return (SweHouseType)base.Type; } }

		public SweHouse(ElementType ptype, Horoscope horo)
			: base(ptype, horo)
		{
		}
		public override void Validate()
		{
			if(Valid) return;

			// The longitude is taken from the cusp array at this house's index. Latitude is not
			// assigned here and keeps its field value.
			longitude=GetHouseCalc(Horoscope).Houses[Type.Index];

			pos[0]=longitude;
			pos[1]=latitude;
			// swe_cotrans with a negative obliquity turns ecliptic longitude and latitude into
			// right ascension and declination in place.
			SweIntf.Swe.swe_cotrans(pos, pos, - GetBaseCalc(Horoscope).Obliquity);
			rightAscension=pos[0];
			declination=pos[1];

			// The base Validate is called only after all position fields have been filled.
			base.Validate();
		}
		/// <summary>
		/// One static buffer is shared by every SweHouse instance; Validate reads the results back
		/// right after the transform.
		/// </summary>
		static private double[] pos=new double[3];
	}
}
