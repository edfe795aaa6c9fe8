using System;
using System.Drawing;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	/// <summary>
	/// Zodiac signs.
	/// </summary>
  [Options("Look")]
  public class ChartZodiac : ChartRing
  {
    /// <summary>
    /// The separator pen. May be <c>null</c> for invisible.
    /// </summary>
    public Pen SeparatorPen;
    /// <summary>
    /// The center radius of the symbols.
    /// </summary>
    public float SymbolCenterRadius;
    /// <summary>
    /// The scaling factor for symbols.
    /// </summary>
    public float SymbolScale;
    /// <summary>
    /// The symbol brush. May be <c>null</c> for invisible.
    /// </summary>
    public Brush SymbolBrush;

    /// <summary>
    /// Draws the zodiac ring.
    /// </summary>
    public override void Draw(ChartView view)
    {
      base.Draw(view);

			bool isPaint = view.DrawMode == Base.Gui.HoroscopeViewDrawMode.ForScreen;
			// In draw modes other than painting, Prepare may change the separator, and symbols are
			// drawn in black.
			Pen separatorPenLoc = Evroren.Base.Mat.Pen.Prepare(this.SeparatorPen, !isPaint);

      float cur = 0;
      for (int i = 1; i <= 12; i++)
      {
        Base.Astro.ElementType ptype = Standard.Astro.Element.SignTypes[i];

        // Only signs chosen among the displayed elements are drawn, but cur still moves 30° for
        // every sign.
        if (view.Type.Elements.ContainsType(ptype))
        {
          Base.Astro.ElementType ntype = Standard.Astro.Element.SignTypes[i < 12 ? i + 1 : 1];

          if (separatorPenLoc != null)
          {
            view.DrawRadialLine(separatorPenLoc, cur, InnerRadius, OuterRadius);

            // Each sign draws only its start line, so the end line is added only when the next
            // sign will not draw it.
            if (!view.Type.Elements.ContainsType(ntype))
              view.DrawRadialLine(separatorPenLoc, cur + 30, InnerRadius, OuterRadius);
          }

          if (SymbolBrush != null)
            view.DrawSymbol(ptype.Symbol, isPaint ? SymbolBrush : Brushes.Black, cur + 15, SymbolCenterRadius, SymbolScale, null);
        }

        cur += 30;
      }
    }
  }
}
