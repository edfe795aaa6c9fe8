/*
 * Draws the symbols collected in a named symbol ring of the view's look, then empties that ring.
 * Draw makes two passes over the ring's elements. The first measures each symbol and turns it into
 * an arranged item with a center and a half-width, which Arrange.ArrangeItems spreads apart. The
 * second draws each symbol, its optional outer symbol, and pointer lines from the moved symbol
 * back to the element's own angle.
 */
using System;
using System.Drawing;
using Evroren.Base.Mat;
using ArrangedItem = Evroren.Base.Mat.Arrange.ArrangedItem;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using Color = System.Drawing.Color;

namespace Evroren.Standard.Gui
{
	//
	// ChartSymbolRingFlush class
	//

	[Options("Look")]
	public class ChartSymbolRingFlush: ChartItem
	{
        /*
         * Name
         */

		public string Name;


		/// <summary>
		/// Expects the ring's Elements to be filled before each call; since the list is cleared at
		/// the end, a second call without refilling draws nothing.
		/// </summary>
		public override void Draw(ChartView view)
        {
            /*
             * Symbol ring
             */

            ChartSymbolRing sring = view.Look.GetSymbolRing(Name);
            // Nothing is drawn if the ring name is unknown, the ring has no symbol brush, or it
            // holds no elements.
            if (sring == null)
                return;

            if (sring.SymbolBrush == null)
                return;

            if (sring.Elements.Count == 0)
                return;

            /*
             * Arranged items
             */

            ArrangedItem[] arrangeditems = new ArrangedItem[sring.Elements.Count];
            // pointerlengs keeps, per element, the gap between the symbol center and the start of
            // its pointer, so the drawing pass can offset its lines by the same amount.
            float[] pointerlengs = new float[sring.Elements.Count];
            int i = 0;

            foreach (ChartSymbolRingElement selem in sring.Elements)
            {
                ArrangedItem arritem = arrangeditems[i] = new ArrangedItem();

                // Max extend of symbol
                SizeF symsize1 = DisplayFont.MeasureString(view.Graphics, selem.Symbol, sring.SymbolScale * selem.SymbolScale);
                float symangle1 = selem.Angle + sring.SymbolCenterAngleOffset;

                // Linear views store the center as angle / 180, so 90 degrees gives 0.5; the
                // pointer gap is 0.6 of the symbol height and the radius is 0.6 of half its width.
                if (view.Type.Linear)
                {
                    // Horizontal   
                    arritem.Center= symangle1 / 180;
                    pointerlengs[i] = 0.6f * symsize1.Height;
                    arritem.Radius = 0.6f * symsize1.Width / 2;
                }
                else
                {
                    arritem.Center = symangle1;
                    // Circular views use half the symbol's diagonal as the gap, and as radius the
                    // angle that 0.9 of that gap subtends at the symbol radius; a gap of 10 at
                    // radius 100 gives atan2(9, 100), about 5.1 degrees.
                    pointerlengs[i] = 0.5f * (float)Math.Sqrt(symsize1.Width * symsize1.Width + symsize1.Height * symsize1.Height);
                    arritem.Radius = (float)Base.Mat.Angle.RadToDeg(Math.Atan2(0.9f * pointerlengs[i], sring.SymbolCenterRadius));
                }

                // Optional outer symbol
                if (selem.OuterSymbol != null)
                {
                    // The outer symbol only widens the radius when it is bigger, so spacing fits
                    // the larger of the two symbols.
                    SizeF symsize2 = DisplayFont.MeasureString(view.Graphics, selem.OuterSymbol, sring.OuterSymbolScale * selem.SymbolScale);

                    if (view.Type.Linear)
                    {
                        // Horizontal
                        arritem.Radius = Math.Max(arritem.Radius, 0.6f* symsize2.Width / 2);
                    }
                    else
                    {
                        float pointerleng2 = 0.5f * (float)Math.Sqrt(symsize2.Width * symsize2.Width + symsize2.Height * symsize2.Height);
                        arritem.Radius = Math.Max(arritem.Radius, (float)Base.Mat.Angle.RadToDeg(Math.Atan2(0.9f * pointerleng2, sring.OuterSymbolCenterRadius)));
                    } 
                }

                i++;
            }

            Evroren.Base.Mat.Arrange.ArrangeItems(arrangeditems, !view.Type.Linear);

            // Draw
            bool color = (view.DrawMode == HoroscopeViewDrawMode.ForScreen);
            bool bnw = (view.DrawMode == HoroscopeViewDrawMode.BlackAndWhite);

            i = 0;

            foreach (ChartSymbolRingElement selem in sring.Elements)
            {
                ArrangedItem arritem = arrangeditems[i];

                // Brushes and pens
                Brush symbbrush;

                // Black-and-white mode always uses black; screen mode falls back to the ring's
                // brush, and any other mode to black, when the element has no brush of its own.
                if (bnw)
                    symbbrush = Brushes.Black;
                else if (color)
                    symbbrush = (selem.SymbolBrush != null ? selem.SymbolBrush : sring.SymbolBrush);
                else
                    symbbrush = (selem.SymbolBrush != null ? selem.SymbolBrush : Brushes.Black);

                Pen outlinepen = null;

                // On screen, an outline is drawn only if the ring pen is not fully transparent,
                // using the fill brush when there is one; other modes outline in white at the
                // pen's width.
                if (sring.SymbolOutlinePen != null)
                {
                    if (color)
                    {
                        if (sring.SymbolOutlinePen.Color.A > 0)
                        {
                            if (sring.FillBrush != null)
                                outlinepen = new Pen(sring.FillBrush, sring.SymbolOutlinePen.Width);
                            else
                                outlinepen = sring.SymbolOutlinePen;
                        }
                    }
                    else
                        outlinepen = new Pen(Color.White, sring.SymbolOutlinePen.Width);
                }

                // Symbol center angle
                float symcenterangle = arritem.Center;

                // Undoes the 1/180 scaling, so drawing gets degrees again.
                if (view.Type.Linear)
                    symcenterangle *= 180;

                // Symbol
                view.DrawSymbol(selem.Symbol, symbbrush, symcenterangle, sring.SymbolCenterRadius, sring.SymbolScale * selem.SymbolScale, outlinepen);

                // Optional outer symbol
                if (selem.OuterSymbol != null)
                    view.DrawSymbol(selem.OuterSymbol, symbbrush, symcenterangle, sring.OuterSymbolCenterRadius, sring.OuterSymbolScale * selem.SymbolScale, outlinepen);

                // Only an outline pen made above is disposed, not the ring's own.
                if (outlinepen != null && outlinepen != sring.SymbolOutlinePen)
                    outlinepen.Dispose();

                // Pointer
                bool innerpointer = (sring.InnerPointer && (selem.InnerPointer || !sring.OuterPointer));
                // A side gets a pointer when the ring enables it and either the element asks for
                // it or the ring has no pointer on the other side.
                bool outerpointer = (sring.OuterPointer && (selem.OuterPointer || !sring.InnerPointer));

                if (innerpointer || outerpointer)
                {
                    // Pointers use the symbol brush's color and run from the edge of the symbol
                    // gap at the arranged angle to the ring's inner or outer radius at the
                    // element's own angle.
                    Pen pen = new Pen(Evroren.Base.Mat.Brush.Color(symbbrush), sring.PointerWidth);

                    if (innerpointer)
                        view.DrawLine(pen, symcenterangle, sring.SymbolCenterRadius - pointerlengs[i], selem.Angle, sring.InnerRadius);

                    if (outerpointer)
                        view.DrawLine(pen, symcenterangle, sring.SymbolCenterRadius + pointerlengs[i], selem.Angle, sring.OuterRadius);

                    pen.Dispose();
                }

                i++;
            }

            // Reset
            sring.Elements.Clear();
		}
	}
}
