using System.Drawing;
using System.Drawing.Drawing2D;
using Evroren.Base.Sys;
using Evroren.Base.Astro;

namespace Evroren.Standard.Gui
{
	/// <summary>
	/// Degree ticks.
	/// </summary>
	[Options("Look")]
	public class ChartMeter : ChartRing
	{
		/// <summary>
		/// Whether ticks should be drawn on the inner or outer side.
		/// </summary>
		public bool InverseTicks = false;
		/// <summary>
		/// The length of small ticks. Not necessarily extending to <see cref="ChartRing.InnerRadius"/>.
		/// </summary>
		public float SmallTickLength;
		/// <summary>
		/// The length of medium ticks. Not necessarily extending to <see cref="ChartRing.InnerRadius"/>.
		/// </summary>
		public float MediumTickLength;
		/// <summary>
		/// The pen to use for small ticks, every degree. May be <c>null</c> for invisible.
		/// </summary>
		public Pen SmallTickPen;
		/// <summary>
		/// The pen to use for medium ticks, every 5 degrees. May be <c>null</c> for invisible.
		/// </summary>
		public Pen MediumTickPen;
		/// <summary>
		/// The pen to use for large ticks, every 10 degrees. May be <c>null</c> for invisible.
		/// </summary>
		public Pen LargeTickPen;

		/// <summary>
		/// Draws the ticks ring.
		/// </summary>
		public override void Draw(ChartView view)
		{
			base.Draw(view);

			float fulltickradlength = OuterRadius - InnerRadius;

			// Only when painting on screen are the pens used as given; other draw modes get pens
			// changed by Prepare.
			bool forscreen = view.DrawMode == Base.Gui.HoroscopeViewDrawMode.ForScreen;
			Pen psmall = Evroren.Base.Mat.Pen.Prepare(SmallTickPen, !forscreen), pmedium = Evroren.Base.Mat.Pen.Prepare(MediumTickPen, !forscreen), plarge = Evroren.Base.Mat.Pen.Prepare(LargeTickPen, !forscreen);

			// One pass over all 360 degrees; a multiple of 10 is a large tick first, then a
			// multiple of 5 is medium.
			for (int i = 0; i < 360; i++)
			{
				Pen pactualpen;
				float factualticklength;

				if (i % 10 == 0)
				{
					// A null pen hides that tick class without moving it down to a smaller class.
					if (LargeTickPen == null)
						continue;

					pactualpen = plarge;
					// Large ticks always span the full ring width, whatever the medium and small
					// lengths are.
					factualticklength = fulltickradlength;
				}
				else if (i % 5 == 0)
				{
					if (MediumTickPen == null)
						continue;

					pactualpen = pmedium;
					factualticklength = MediumTickLength;
				}
				else
				{
					if (SmallTickPen == null)
						continue;

					pactualpen = psmall;
					factualticklength = SmallTickLength;
				}

				if (pactualpen != null)
					if (InverseTicks)
						view.DrawRadialLine(pactualpen, i, OuterRadius, OuterRadius - factualticklength);
					else
						view.DrawRadialLine(pactualpen, i, InnerRadius, InnerRadius + factualticklength);
			}
		}
	}
}
