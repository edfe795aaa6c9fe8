/*
 * Draws concentric chart rings. The fill is drawn only on screen, and each edge circle uses a pen
 * adapted by Pen.Prepare for paper or screen output and is skipped when that returns null. Symbol
 * rings add layout settings and a per-chart list of placed element entries, which is left out of
 * saving. Their Draw renders only the ring itself.
 */
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base.Sys;
using Evroren.Base.IO;
using Evroren.Base.Gui;
using Evroren.Base.Astro;

namespace Evroren.Standard.Gui
{
	[Options("Look")]
	public class ChartRing : ChartItem
	{
		public float InnerRadius;
		public float OuterRadius;
		public Brush FillBrush;
		public Pen InnerEdgePen;
		public Pen OuterEdgePen;

		public override void Draw(ChartView view)
		{
			bool forscreen=view.DrawMode==HoroscopeViewDrawMode.ForScreen;
			// The fill band is drawn only in screen mode, never for paper.
			if(forscreen && FillBrush!=null)
			{
				view.FillRing(FillBrush, InnerRadius, OuterRadius);
			}
			// Pen.Prepare receives the paper flag; a null result means this edge is not drawn.
			Pen pen=Evroren.Base.Mat.Pen.Prepare(InnerEdgePen, !forscreen);
			if(pen!=null)
			{
				view.DrawCircle(pen, InnerRadius);
			}
			pen=Evroren.Base.Mat.Pen.Prepare(OuterEdgePen, !forscreen);
			if(pen!=null)
			{
				view.DrawCircle(pen, OuterRadius);
			}
		}
	}

	public class ChartSymbolRingElement
	{
		public Element Element;
		public float Angle;
		public string Symbol;
		public string OuterSymbol;
		public Brush SymbolBrush;
		public float SymbolScale;
		public bool InnerPointer;
		public bool OuterPointer;
	}

	[Options("Look")]
	public class ChartSymbolRing : ChartRing
	{
		public string Name;
		public float SymbolCenterRadius;
		public float SymbolCenterAngleOffset;
		public float SymbolScale;
		public float OuterSymbolCenterRadius;
		public float OuterSymbolScale;
		public Brush SymbolBrush;
		public Pen SymbolOutlinePen;
		public float PointerWidth;
		public bool InnerPointer;
		public bool OuterPointer;

		public override void Draw(ChartView view)
		{
			// Only the ring band and its edges are drawn here; the Elements list is not drawn by
			// this method.
			base.Draw(view);
		}

		/// <summary>
		/// Marked so that tagged saving skips it; the entries belong to a single chart rather than
		/// to the saved look settings.
		/// </summary>
		[TaggedDontSave]
		public List<ChartSymbolRingElement> Elements=new List<ChartSymbolRingElement>();
	}
}
