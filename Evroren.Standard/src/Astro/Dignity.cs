/*
 * Keeps one global table that gives each element type and each zodiac sign index (1 to 12) at most
 * one Dignity. The table is filled from "element,dignity,sign" text definitions and written back
 * in that same form through the tagged saver interface. The table is a jagged array that is
 * created and widened lazily, so element types registered later still get a row. Each Dignity type
 * owns a brush whose colour is a Look option, and the first Dignity constructed registers the
 * global table with the Calculation options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.IO;
using Evroren.Base.Sys;
using Evroren.Base.Mat;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;

namespace Evroren.Standard.Astro
{
	public class DignityGlobals : ITaggedCustomSaver
	{
		/// <summary>
		/// A single shared instance; Dignity's constructor registers it with the options under
		/// "Dignity/globals".
		/// </summary>
		static private DignityGlobals instance=new DignityGlobals();
		public static DignityGlobals Instance{ get{ return instance; } }

		/// <summary>
		/// The outer index is ElementType.TypeIndex. A row stays null until a dignity is set for
		/// that element, and within a row the sign index is used directly.
		/// </summary>
		private Dignity[][] dignities;

		public void 	ClearDignities()
		{
			dignities=null;
		}
		public void 	SetDignity(ElementType elem, Dignity dig, int sign)
		{
			Dignity[] digs=ValidateDignities(elem, true);
			// A second dignity for the same element and sign throws instead of overwriting, so a
			// load holding such a duplicate stops with an exception.
			if(digs[sign]!=null) throw new Exception(string.Format("{0} already has {1} in {2}", elem.FullName, digs[sign].ToString(), Element.SignTypes[sign].FullName));
			digs[sign]=dig;
            Options.Calculation.OnDataChanged();
		}
		public void 	SetDignity(string def)
		{
			string[] defs=def.Split(',');
			// A definition must have exactly three comma-separated names: element, dignity and
			// sign. A name that cannot be resolved makes the entry be skipped silently rather than
			// rejected.
			if(defs.Length!=3) throw new Exception(string.Format("invalid dignity definition: {0}", def));
			ElementType elemtype=ElementType.GetType(defs[0]);
			if(elemtype==null) return;
			Dignity dignity=Dignity.GetType(defs[1]);
			if(dignity==null) return;
			ElementType signtype=ElementType.GetType(defs[2]);
			if(signtype==null) return;
			// The sign name must resolve to an ISignType, because only that supplies the numeric
			// sign index.
			if(!(signtype is ISignType)) return;
			
			SetDignity(elemtype, dignity, ((ISignType)signtype).Index);
		}
		public Dignity 	GetDignity(ElementType elem, int sign)
		{
			Dignity[] digs=ValidateDignities(elem, false);
			// A null row means no dignity was ever set for this element, so every sign reads as
			// null.
			if(digs==null) return null;
			else return digs[sign];
		}
		private Dignity[] 	ValidateDignities(ElementType elem, bool createrow)
		{
			if(dignities==null)
			{
				dignities=new Dignity[ElementType.TypeCount][];
			}
			else if(dignities.Length!=ElementType.TypeCount)
			{
				// Array.Resize keeps the existing rows, so dignities set before more element types
				// were registered survive.
				Array.Resize(ref dignities, ElementType.TypeCount);
			}
			
			if(createrow && dignities[elem.TypeIndex]==null)
			{
				// There are 13 slots so that sign indexes 1 to 12 fit without an offset; Save
				// never reads slot 0.
				dignities[elem.TypeIndex]=new Dignity[13];
			}

			return dignities[elem.TypeIndex];
		}

		public void 	Save(TaggedWriter wri, string group)
		{
			foreach(ElementType elem in ElementType.Types)
			{
				// The table may not exist yet (cleared by a load that held no dignities), so it is
				// validated as GetDignity does.
				Dignity[] digs=ValidateDignities(elem, false);
				if(digs==null) continue;
				for(int sign=1; sign<=12; sign++)
				{
					if(digs[sign]==null) continue;
					wri.Write("dignity", string.Format("{0},{1},{2}", elem.FullName, digs[sign].FullName, Element.SignTypes[sign].FullName));
				}
			}
		}
		public void 	Load(TaggedReader rdr, string group)
		{
			// Load replaces the table rather than merging into it; otherwise entries already
			// present would make SetDignity throw as duplicates.
			ClearDignities();
			while(true)
			{
				string tag=rdr.Descend();
				if(tag==null) break;
				switch(tag)
				{
				case "dignity":
					SetDignity(rdr.Read<string>());
					break;
				}
				// Ascend is called after every Descend, including for unknown tags, which keeps
				// the reader's nesting balanced.
				rdr.Ascend();
			}
		}
	}

	public class Dignity : EntityType<Dignity>
	{
		private SolidBrush brush;
		
		public Dignity(string pname, string pdispname, Color col) : base(pname, pname, pdispname)
		{
            brush = new SolidBrush(col);
            // TypeCount is 1 only while the first Dignity is being constructed, so the shared
            // table is registered exactly once.
            if (TypeCount == 1)
            {
                Options.Calculation.AddObject("Dignity/globals", DignityGlobals.Instance);
            }
            Options.Look.AddObject("Dignity/" + pname, this);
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

	}
}
