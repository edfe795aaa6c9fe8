/*
 * Defines aspect types, grouped by a root angle and a multiplier, and aspects between two
 * elements. An aspect is found by comparing the two longitudes' distance with each type's angle,
 * within an orb scaled by both elements' orb factors and a global factor. Constructing an
 * AspectType puts it in its group's slot, in the global list that DetermineAspect searches, and in
 * the Calculation and Look options. Aspect types also tell whether a pair moved through exactness
 * between two moments and place markers on the chart's relations ring. Aspects draw themselves as
 * lines whose dash pattern or opacity follows their strength.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base.Astro;
using Evroren.Base.IO;
using Evroren.Standard.Gui;
using Evroren.Base.Mat;
using Evroren.Base.Sys;
using Evroren.Base.Common;
using Evroren.Base.Gui;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;

namespace Evroren.Standard.Astro
{
	// An aspect group holds the aspect types whose angles are multiples of its root angle.
	public class AspectGroup
	{
		/// <summary>
		/// Valid multipliers run from 0 to 30, so each group's Types array has 31 slots.
		/// </summary>
		public const int MaxMultiplier=30;
    	public static IEnumerable<AspectGroup> Groups
    	{
    		get{ return groups; }
    	}
		public double RootAngle
		{
			get{ return rootAngle; }
		}
		public AspectType[] Types=new AspectType[MaxMultiplier+1];
		
		public AspectGroup(double prootang)
		{
			rootAngle=prootang;
			// Every constructed group is added to the static list, and nothing here removes it.
			groups.Add(this);
		}
		public override string ToString()
		{
			return rootAngle.ToString();
		}

		private double rootAngle;
		
		static private List<AspectGroup> groups=new List<AspectGroup>();
	}

	[ChartViewRelations]
	[  RelationsViewAttribute  ]
	public class AspectType : RelationshipType, IChartRelationRingType
	{
		public AspectGroup Group{ get{ return group; } }
		public int Multiplier{ get{ return multiplier; } }
		public double Angle{ get{ return angle; } }
		[Options("Calculation")]
		public double Orb
		{
			get { return orb; }
			set
			{
				orb=value;
				Options.Calculation.OnDataChanged();
			}
		}
		[Options("Look")]
		public Color Color
		{
			get { return brush.Color; }
			set
			{
				brush.Color=value;
				Options.Look.OnDataChanged();
			}
		}
		public Brush Brush{ get{ return brush; } }

		public AspectType(RelationType reltype, AspectGroup pgroup, int pmul, double porb, string name, string dispname, string symbol, Color col)
			: base(reltype, name)
		{
			if(pmul<0 || AspectGroup.MaxMultiplier<pmul) throw new Exception(string.Format("{0}: invalid aspect multiplier: {1}", name, pmul));
			// Each group slot can be filled only once; a second type with the same multiplier in a
			// group throws.
			if(pgroup.Types[pmul]!=null) throw new Exception(string.Format("{0}: multiplier {1} already defined for group {2}", name, pmul, pgroup.RootAngle));
			group=pgroup;
			multiplier=pmul;
			pgroup.Types[pmul]=this;
			// The aspect angle is the multiplier times the root angle; for example, root 30 with
			// multiplier 4 gives 120.
			angle=pmul*pgroup.RootAngle;
			orb=porb;
			brush=new SolidBrush(col);
			// Without an explicit display name, the "Aspect_" resource is read as "display
			// name;symbol". An explicit symbol argument then overrides the resource symbol.
			if(dispname==null)
			{
				string resstr=Plugin.GetResourceString(String.Format("Aspect_{0}", name));
				if(resstr!=null)
				{
					string[] splitstr=resstr.Split(';');
					displayName=splitstr[0];
					if(splitstr.Length>1)
					{
						Symbol=splitstr[1];
					}
				}
			}
			else displayName=dispname;
			if(symbol!=null) Symbol=symbol;
			// If no symbol was found, the fallback is "@B" followed by up to the first three
			// characters of the name.
			if(Symbol==null) Symbol=@"@B"+name.Substring(0, Math.Min(name.Length, 3));
			// Construction order becomes search order in DetermineAspect, where the first type
			// within its orb wins.
			Aspect.aspectTypes.Add(this);
			Options.Calculation.AddObject("Aspect/"+Name, this);
			Options.Look.AddObject("Aspect/"+Name, this);
		}
		public override bool IsExactionPassed(Base.Astro.Element elemA0, Base.Astro.Element elemA1, Base.Astro.Element elemB0, Base.Astro.Element elemB1)
		{
			// Both moments must concern the same element types, and same-category pairs must be
			// allowed to relate.
			if(elemA0.Type!=elemA1.Type) return false;
			if(elemB0.Type!=elemB1.Type) return false;
			if(elemA0.Category==elemB0.Category && !elemA0.Category.IntraRelatable) return false;
			if(!(elemA0 is IGeocentric)) return false;
			if(!(elemB0 is IGeocentric)) return false;
			return IsExactionPassed(((IGeocentric)elemA0).Longitude, ((IGeocentric)elemA1).Longitude, ((IGeocentric)elemB0).Longitude, ((IGeocentric)elemB1).Longitude);
		}
		public bool IsExactionPassed(double longA0, double longA1, double longB0, double longB1)
		{
			// For angle 0 the signed difference is used. A sign flip counts only if the first
			// difference is within 90 degrees, so a flip on the far side of the circle is not
			// taken as a conjunction.
			if(angle==0)
			{
				double dif0=Evroren.Base.Mat.Angle.Sub(longA0, longB0);
				if(Math.Abs(dif0)>90) return false;
				double dif1=Evroren.Base.Mat.Angle.Sub(longA1, longB1);
				return Math.Sign(dif0)!=Math.Sign(dif1);
			}
			else if(angle==180)
			{
				double dif0=Evroren.Base.Mat.Angle.Sub(longA0, longB0);
				// For 180 the first difference must be at least 90 degrees, so only a flip near
				// opposition counts.
				if(Math.Abs(dif0)<90) return false;
				double dif1=Evroren.Base.Mat.Angle.Sub(longA1, longB1);
				return Math.Sign(dif0)!=Math.Sign(dif1);
			}
			else
			{
				// For other angles the distance minus the angle crossing zero means the angle was
				// passed. For example, with angle 90, distances of 88 and then 91 give -2 and +1,
				// which differ in sign, so the result is true.
				double dif0=Evroren.Base.Mat.Angle.Distance(longA0, longB0)-angle;
				double dif1=Evroren.Base.Mat.Angle.Distance(longA1, longB1)-angle;
				return Math.Sign(dif0)!=Math.Sign(dif1);
			}
		}

		void IChartRelationRingType.Add(ChartView view, Base.Astro.Element elem)
		{
			// Elements without a geocentric longitude get no ring marker.
			if((elem as IGeocentric)==null) return;
			ChartSymbolRingElement be=new ChartSymbolRingElement();
			be.Element=elem;
			be.Angle=(float)Evroren.Base.Mat.Angle.Add(((IGeocentric)elem).Longitude, angle);
			be.Symbol=Symbol;
			be.OuterSymbol=elem.Type.Symbol;
			be.SymbolScale=1f;
			be.InnerPointer=true;
			view.AddSymbolRingElement("Relations", be);
			// A nonzero angle other than 180 is marked on both sides of the element, at plus and
			// minus the angle; for 0 and 180 the two sides coincide.
			if(angle!=0 && angle!=180)
			{
				be=new ChartSymbolRingElement();
				be.Element=elem;
				be.Angle=(float)Evroren.Base.Mat.Angle.Add(((IGeocentric)elem).Longitude, -angle);
				be.Symbol=Symbol;
				be.OuterSymbol=elem.Type.Symbol;
				be.SymbolScale=1f;
				be.InnerPointer=true;
				view.AddSymbolRingElement("Relations", be);
			}
		}

		private AspectGroup group;
		private int multiplier;
		private double angle;
		private double orb;
		private SolidBrush brush;
	}

	public class Aspect : Relationship, IChartRelation
	{
		static internal RelationType aspectRelationType;
		private double angle;
		private double strength;

		public static RelationType AspectRelationType{ get{ return aspectRelationType; } }
		public static IEnumerable<AspectType> AspectTypes
		{
			get{ return aspectTypes; }
		}
		public static Aspect GetAspect(Base.Astro.Element elemA, Base.Astro.Element elemB)
		{
			return (Aspect)(elemA.Horoscope.GetRelation(aspectRelationType).GetRelationship(elemA, elemB));
		}
		public static Aspect DetermineAspect(Base.Astro.Element elemA, Base.Astro.Element elemB, double globorbfact, Relation owner)
		{
			// Both elements must be geocentric and aspectable, and same-category pairs must be
			// allowed to relate; otherwise there is no aspect.
			if(!(elemA is IGeocentric) || !(elemA is IAspectable)) return null;
			if(!(elemB is IGeocentric) || !(elemB is IAspectable)) return null;
			if(elemA.Category==elemB.Category && !elemA.Category.IntraRelatable) return null;
			Aspect ans=DetermineAspect(((IGeocentric)elemA).Longitude, ((IAspectable)elemA).OrbFactor, ((IGeocentric)elemB).Longitude, ((IAspectable)elemB).OrbFactor, globorbfact, owner);
			if(ans!=null)
			{
				ans.ElementA=elemA;
				ans.ElementB=elemB;
			}
			return ans;
		}
		public static Aspect DetermineAspect(double longA, double orbfactA, double longB, double orbfactB, double globorbfact, Relation owner)
		{
			double dist=Evroren.Base.Mat.Angle.Distance(longA, longB);
			// For example, with orb factors 1 and 1, a global factor of 1 and a type orb of 8, the
			// allowed orb is 2 × 8 = 16. A distance of 95 against 90 then differs by 5 and matches
			// with strength 1 − 5/16 = 0.6875.
			double oa=globorbfact*(orbfactA+orbfactB);
			foreach(AspectType atype in aspectTypes)
			{
				double ao=oa*atype.Orb;
				double adif=Math.Abs(dist-atype.Angle);
				if(adif<=ao)
				{
					Aspect ans=new Aspect(atype, owner);
					ans.angle=dist;
					// Strength is 1 at exactness and falls linearly to 0 at the edge of the orb.
					ans.strength=1-adif/ao;
					return ans;
				}
			}
			return null;
		}

		static internal List<AspectType> aspectTypes=new List<AspectType>();
		/// <summary>
		/// GDI+ dash patterns are measured in multiples of the pen width.
		/// </summary>
		private static float[] dashPattern=new float[]{20, 10};
		private static float[] dotPattern=new float[]{3, 5};

		internal Aspect(RelationshipType ptype, Relation rel)
			: base(ptype, rel)
		{
		}

		public new AspectType Type{ get{ return (AspectType)base.Type; } }
		public double Angle{ get{ return angle; } }
		public override double Strength { get { return strength; } }
		public override Brush Brush { get { return Type.Brush; } }

		void IChartRelation.Draw(ChartView view, ChartRelations chrels)
		{
			bool forpaper=view.DrawMode==HoroscopeViewDrawMode.ForPaper;
			System.Drawing.Pen pen;
			if(chrels.DashLine)
			{
				// Dashed lines are black when drawn for paper and take the type's colour on
				// screen.
				pen=new System.Drawing.Pen(forpaper ? Color.Black : Type.Color, chrels.LineWidth);
				pen.DashCap=System.Drawing.Drawing2D.DashCap.Round;
				// Strength below 0.25 draws dotted, below 0.75 dashed, and otherwise solid.
				if(strength<0.25)
					pen.DashPattern=dotPattern;
				else if(strength<0.75)
					pen.DashPattern=dashPattern;
			}
			else
			{
				// Without dashes, strength scales the alpha; for example, alpha 255 at strength
				// 0.5 gives 127.
				pen=new System.Drawing.Pen(Color.FromArgb((int)(strength*Type.Color.A), Type.Color.R, Type.Color.G, Type.Color.B), chrels.LineWidth);
			}
			System.Drawing.Pen made=pen;
			pen=Evroren.Base.Mat.Pen.Prepare(pen, forpaper);
			// Pen.Prepare may give a copy or null instead; the pen made above is then disposed here.
			if(pen!=made) made.Dispose();
			if(pen==null) return;
			// Both elements are cast to IGeocentric, which DetermineAspect requires before it
			// creates an aspect.
			view.DrawLine(pen, (float)((IGeocentric)ElementA).Longitude, chrels.OuterRadius,
				(float)((IGeocentric)ElementB).Longitude, chrels.OuterRadius);
			pen.Dispose();
		}
	}
}
