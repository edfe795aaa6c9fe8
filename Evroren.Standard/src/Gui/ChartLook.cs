/*
 * Builds four named chart layouts, each an ordered list of drawing items placed at radii with
 * their own pens and brushes. They are exposed as static instances once Initialize has run. Each
 * layout registers itself with the Look options group in its constructor. Every change through the
 * BackBrush or Radius setters or the item methods calls Options.Look.OnDataChanged. A name-to-ring
 * lookup over the items is built lazily and dropped whenever the list changes or AfterLoad runs,
 * so ring names used by elements such as SweAxis resolve against the current items.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evroren.Base;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Base.IO;
using Evroren.Base.Astro;
using Evroren.Base.Mat;
using Color = System.Drawing.Color;
using MatColor = Evroren.Base.Mat.Color;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;

namespace Evroren.Standard.Gui {
	public class ChartLook : ITaggedAfterLoad {

		/// <summary>
		/// All four static looks stay null until Initialize runs, and their getters never create
		/// them.
		/// </summary>
		static ChartLook normal;
		public static ChartLook Normal { get { return normal; } }

		static ChartLook relationRinged;
		public static ChartLook RelationRinged { get { return relationRinged; } }

		static ChartLook collatedA;
		public static ChartLook CollatedA { get { return collatedA; } }

		static ChartLook collatedB;
		public static ChartLook CollatedB { get { return collatedB; } }

		string name;
		public string Name { get { return name; } }

		/// <summary>
		/// Initialize writes this field directly rather than through the setter, so the initial
		/// brushes raise no change notification.
		/// </summary>
		Brush backBrush;
		[Options("Look")]
		public Brush BackBrush {
			get { return backBrush; }
			set { backBrush = value; Options.Look.OnDataChanged(); }
		}

		/// <summary>
		/// Initialize never assigns this field, so Radius is 0 for all four built-in looks.
		/// </summary>
		float radius;
		[Options("Look")]
		public float Radius {
			get { return radius; }
			set { radius = value; Options.Look.OnDataChanged(); }
		}

		/// <summary>
		/// Items keep the order of the Add and Insert calls. GetSymbolRing indexes the
		/// ChartSymbolRing entries of this list.
		/// </summary>
		List<ChartItem> items = new List<ChartItem>();
		[Options("Look")]
		public IEnumerable<ChartItem> Items {
			get { return items; }
		}

		/// <summary>
		/// This must run before the static properties are read. Calling it again builds new looks,
		/// and each constructor call registers with Options.Look again.
		/// </summary>
		internal static void Initialize() {

			normal = new ChartLook("Normal");
			// The gradient rectangle is 2 by 2 units, the diameter of a circle of radius 1.00,
			// which is the zodiac's outer radius here.
			normal.backBrush = new LinearGradientBrush(new RectangleF(0, 0, 2, 2),
				MatColor.FromRgb(0x00A0B0C5), MatColor.FromRgb(0x005E6F8D), LinearGradientMode.Vertical);

			// The meter spans 0.87 to 0.90, exactly the band between the Planets ring's outer edge
			// and the zodiac's inner edge.
			ChartMeter chartMeter = new ChartMeter();
			chartMeter.InnerRadius = 0.87f;
			chartMeter.OuterRadius = 0.90f;
			chartMeter.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartMeter.OuterEdgePen = new Pen(MatColor.FromRgb(0x00BBC8CF), 0.004f);
			chartMeter.SmallTickLength = 0.01f;
			chartMeter.MediumTickLength = 0.02f;
			chartMeter.SmallTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.MediumTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.LargeTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			normal.items.Add(chartMeter);

			// The zodiac is the outermost band, from 0.90 to 1.00, with sign symbols centred at
			// 0.971.
			ChartZodiac chartZodiac;
			chartZodiac = new ChartZodiac();
			chartZodiac.InnerRadius = 0.90f;
			chartZodiac.OuterRadius = 1.00f;
			chartZodiac.SeparatorPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			chartZodiac.SymbolCenterRadius = 0.971f;
			chartZodiac.SymbolScale = 0.005f;
			chartZodiac.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			normal.items.Add(chartZodiac);

			ChartFilledCircle filledCircle;
			filledCircle = new ChartFilledCircle();
			filledCircle.Radius = 0.75f;
			filledCircle.Brush = new SolidBrush(MatColor.FromRgb(0x00C2CBD9));
			normal.items.Add(filledCircle);

			// The Planets ring spans 0.70 to 0.87, and its symbols sit at 0.785, the midpoint
			// (0.70 + 0.87) / 2. SweAxis adds axis symbols to this ring by the name "Planets".
			ChartSymbolRing chartSymbolRing;
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "Planets";
			chartSymbolRing.InnerRadius = 0.70f;
			chartSymbolRing.OuterRadius = 0.87f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DCE0E6));
			chartSymbolRing.InnerEdgePen = new Pen(Color.Empty, 0.001f);
			chartSymbolRing.SymbolCenterRadius = 0.785f;
			chartSymbolRing.SymbolScale = 0.0055f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00000000));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			chartSymbolRing.PointerWidth = 0.005f;
			chartSymbolRing.InnerPointer = true;
			chartSymbolRing.OuterPointer = true;
			normal.items.Add(chartSymbolRing);

			// Inner and outer radius are both 0.6, so the ring has no width, and its text sits
			// just outside at 0.63. SweAxis fills it with degree-within-sign text when the view
			// shows positions.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "PlanetPositions";
			chartSymbolRing.InnerRadius = chartSymbolRing.OuterRadius = 0.6f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00C2CBD9));
			chartSymbolRing.SymbolCenterRadius = 0.63f;
			chartSymbolRing.SymbolScale = 0.003f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00000000));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			normal.items.Add(chartSymbolRing);

			// This ring also has zero width, at 0.45, with text at 0.50. SweAxis puts the degree
			// text of non-opposite, non-symbol axes here.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "HousePositions";
			chartSymbolRing.InnerRadius = chartSymbolRing.OuterRadius = 0.45f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00C2CBD9));
			chartSymbolRing.SymbolCenterRadius = 0.50f;
			chartSymbolRing.SymbolScale = 0.003f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x003F5967));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			normal.items.Add(chartSymbolRing);

			// The house number band spans 0.15 to 0.225, with symbols at its midpoint 0.1875.
			ChartHouses chartHouses;
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.15f;
			chartHouses.OuterRadius = 0.225f;
			chartHouses.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			chartHouses.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartHouses.OuterEdgePen = new Pen(Color.Empty, 0.001f);
			chartHouses.SymbolCenterRadius = 0.1875f;
			chartHouses.SymbolScale = 0.003f;
			chartHouses.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x008EA1BA));
			normal.items.Add(chartHouses);

			// This second ChartHouses sets only a separator pen. It spans from the house band's
			// inner edge (0.15) to the Planets ring's outer edge (0.87).
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.15f;
			chartHouses.OuterRadius = 0.87f;
			chartHouses.SeparatorPen = new Pen(MatColor.FromRgb(0x00FFFFFF), 0.004f);
			normal.items.Add(chartHouses);

			// One Pen object serves as both InnerEdgePen and AxisPen. The axes start at the house
			// band's inner radius and end inside the zodiac band at 0.96.
			ChartAxises chartAxises;
			chartAxises = new ChartAxises();
			chartAxises.InnerRadius = 0.15f;
			chartAxises.OuterRadius = 0.96f;
			chartAxises.InnerEdgePen = chartAxises.AxisPen = new Pen(MatColor.FromRgb(0x003F5967), 0.010f);
			chartAxises.ArrowLength = 0.04f;
			chartAxises.ArrowWidth = 0.03f;
			chartAxises.ArrowConcaveness = 0.3f;
			normal.items.Add(chartAxises);

			// Each flush item carries the name of a ring added earlier. The Planets flush comes
			// before ChartRelations, and the two position flushes come after it.
			ChartSymbolRingFlush chartSymbolRingFlush;
			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "Planets";
			normal.items.Add(chartSymbolRingFlush);

			// The relation lines end at 0.69, 0.01 inside the Planets ring's inner edge of 0.70.
			// The same gap holds in RelationRinged (0.61 and 0.62) and CollatedA (0.53 and 0.54).
			ChartRelations chartRelations;
			chartRelations = new ChartRelations();
			chartRelations.OuterRadius = 0.69f;
			chartRelations.LineWidth = 0.002f;
			normal.items.Add(chartRelations);

			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "PlanetPositions";
			normal.items.Add(chartSymbolRingFlush);

			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "HousePositions";
			normal.items.Add(chartSymbolRingFlush);

			// This look adds a "Relations" ring just inside the zodiac and moves the Planets ring
			// inward. It has no PlanetPositions or HousePositions ring, so GetSymbolRing returns
			// null for those names here.
			relationRinged = new ChartLook("RelationRinged");
			relationRinged.backBrush = new LinearGradientBrush(new RectangleF(0, 0, 2, 2),
				MatColor.FromRgb(0x00A0B0C5), MatColor.FromRgb(0x005E6F8D), LinearGradientMode.Vertical);

			// The Relations ring spans 0.795 to 0.90, and its inner edge meets the meter's outer
			// edge. It places symbols at two radii, 0.84 and 0.88, with scales 0.0015 and 0.0025.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "Relations";
			chartSymbolRing.InnerRadius = 0.795f;
			chartSymbolRing.OuterRadius = 0.90f;
			chartSymbolRing.SymbolCenterRadius = 0.84f;
			chartSymbolRing.SymbolScale = 0.0015f;
			chartSymbolRing.OuterSymbolCenterRadius = 0.88f;
			chartSymbolRing.OuterSymbolScale = 0.0025f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.Empty, 0.002f);
			chartSymbolRing.PointerWidth = 0.002f;
			chartSymbolRing.InnerPointer = true;
			relationRinged.items.Add(chartSymbolRing);

			// The meter fills 0.77 to 0.795, between the Planets ring's outer edge and the
			// Relations ring's inner edge.
			chartMeter = new ChartMeter();
			chartMeter.InnerRadius = 0.77f;
			chartMeter.OuterRadius = 0.795f;
			chartMeter.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartMeter.OuterEdgePen = new Pen(MatColor.FromRgb(0x00BBC8CF), 0.004f);
			chartMeter.SmallTickLength = 0.009f;
			chartMeter.MediumTickLength = 0.017f;
			chartMeter.SmallTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.MediumTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.LargeTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			relationRinged.items.Add(chartMeter);

			// The zodiac starts at 0.91, leaving 0.01 above the Relations ring, and draws its own
			// inner edge.
			chartZodiac = new ChartZodiac();
			chartZodiac.InnerRadius = 0.91f;
			chartZodiac.OuterRadius = 1.00f;
			chartZodiac.InnerEdgePen = new Pen(MatColor.FromRgb(0x00BBC8CF), 0.004f);
			chartZodiac.SeparatorPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			chartZodiac.SymbolCenterRadius = 0.971f;
			chartZodiac.SymbolScale = 0.005f;
			chartZodiac.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			relationRinged.items.Add(chartZodiac);

			filledCircle = new ChartFilledCircle();
			filledCircle.Radius = 0.65f;
			filledCircle.Brush = new SolidBrush(MatColor.FromRgb(0x00C2CBD9));
			relationRinged.items.Add(filledCircle);
			
			// The Planets ring spans 0.62 to 0.77, with symbols at the midpoint 0.695.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "Planets";
			chartSymbolRing.InnerRadius = 0.62f;
			chartSymbolRing.OuterRadius = 0.77f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DCE0E6));
			chartSymbolRing.InnerEdgePen = new Pen(Color.Empty, 0.001f);
			chartSymbolRing.SymbolCenterRadius = 0.695f;
			chartSymbolRing.SymbolScale = 0.0049f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00000000));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			chartSymbolRing.PointerWidth = 0.005f;
			chartSymbolRing.InnerPointer = true;
			chartSymbolRing.OuterPointer = true;
			relationRinged.items.Add(chartSymbolRing);

			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.15f;
			chartHouses.OuterRadius = 0.225f;
			chartHouses.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			chartHouses.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartHouses.OuterEdgePen = new Pen(Color.Empty, 0.001f);
			chartHouses.SymbolCenterRadius = 0.1875f;
			chartHouses.SymbolScale = 0.003f;
			chartHouses.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x008EA1BA));
			relationRinged.items.Add(chartHouses);

			// The separators run from 0.15 to 0.77, ending at the Planets ring's outer edge.
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.15f;
			chartHouses.OuterRadius = 0.77f;
			chartHouses.SeparatorPen = new Pen(MatColor.FromRgb(0x00FFFFFF), 0.004f);
			relationRinged.items.Add(chartHouses);

			chartAxises = new ChartAxises();
			chartAxises.InnerRadius = 0.15f;
			chartAxises.OuterRadius = 0.97f;
			chartAxises.InnerEdgePen = chartAxises.AxisPen = new Pen(MatColor.FromRgb(0x003F5967), 0.010f);
			chartAxises.ArrowLength = 0.04f;
			chartAxises.ArrowWidth = 0.03f;
			chartAxises.ArrowConcaveness = 0.3f;
			relationRinged.items.Add(chartAxises);

			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "Planets";
			relationRinged.items.Add(chartSymbolRingFlush);

			// The Relations flush sits before ChartRelations, alongside the Planets flush.
			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "Relations";
			relationRinged.items.Add(chartSymbolRingFlush);

			chartRelations = new ChartRelations();
			chartRelations.OuterRadius = 0.61f;
			chartRelations.LineWidth = 0.002f;
			relationRinged.items.Add(chartRelations);


			// Every radius in this look stays at or below 0.775, the zodiac's outer edge.
			collatedA = new ChartLook("CollatedA");
			collatedA.backBrush = new LinearGradientBrush(new RectangleF(0, 0, 2, 2),
				MatColor.FromRgb(0x00A0B0C5), MatColor.FromRgb(0x005E6F8D), LinearGradientMode.Vertical);

			// The meter spans 0.67 to 0.695, between the Planets ring's outer edge and the
			// zodiac's inner edge.
			chartMeter = new ChartMeter();
			chartMeter.InnerRadius = 0.67f;
			chartMeter.OuterRadius = 0.695f;
			chartMeter.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartMeter.OuterEdgePen = new Pen(MatColor.FromRgb(0x00BBC8CF), 0.004f);
			chartMeter.SmallTickLength = 0.009f;
			chartMeter.MediumTickLength = 0.017f;
			chartMeter.SmallTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.MediumTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.LargeTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			collatedA.items.Add(chartMeter);

			// Symbols sit at 0.735, the midpoint of 0.695 and 0.775. An outer edge pen closes the
			// band.
			chartZodiac = new ChartZodiac();
			chartZodiac.InnerRadius = 0.695f;
			chartZodiac.OuterRadius = 0.775f;
			chartZodiac.OuterEdgePen = new Pen(MatColor.FromRgb(0x00BBC8CF), 0.004f);
			chartZodiac.SeparatorPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			chartZodiac.SymbolCenterRadius = 0.735f;
			chartZodiac.SymbolScale = 0.0035f;
			chartZodiac.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			collatedA.items.Add(chartZodiac);

			filledCircle = new ChartFilledCircle();
			filledCircle.Radius = 0.55f;
			filledCircle.Brush = new SolidBrush(MatColor.FromRgb(0x00C2CBD9));
			collatedA.items.Add(filledCircle);
			
			// The Planets ring spans 0.54 to 0.67, with symbols at the midpoint 0.605. The filled
			// circle at 0.55 reaches 0.01 into the ring.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "Planets";
			chartSymbolRing.InnerRadius = 0.54f;
			chartSymbolRing.OuterRadius = 0.67f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DCE0E6));
			chartSymbolRing.InnerEdgePen = new Pen(Color.Empty, 0.001f);
			chartSymbolRing.SymbolCenterRadius = 0.605f;
			chartSymbolRing.SymbolScale = 0.0043f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00000000));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			chartSymbolRing.PointerWidth = 0.004f;
			chartSymbolRing.InnerPointer = true;
			chartSymbolRing.OuterPointer = true;
			collatedA.items.Add(chartSymbolRing);

			// The house band spans 0.13 to 0.2, with symbols at the midpoint 0.165.
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.13f;
			chartHouses.OuterRadius = 0.2f;
			chartHouses.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DAE0E8));
			chartHouses.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartHouses.OuterEdgePen = new Pen(Color.Empty, 0.001f);
			chartHouses.SymbolCenterRadius = 0.165f;
			chartHouses.SymbolScale = 0.0028f;
			chartHouses.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x008EA1BA));
			collatedA.items.Add(chartHouses);

			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.13f;
			chartHouses.OuterRadius = 0.67f;
			chartHouses.SeparatorPen = new Pen(MatColor.FromRgb(0x00FFFFFF), 0.004f);
			collatedA.items.Add(chartHouses);

			// The axes end at 0.72, inside the zodiac band of 0.695 to 0.775.
			chartAxises = new ChartAxises();
			chartAxises.InnerRadius = 0.13f;
			chartAxises.OuterRadius = 0.72f;
			chartAxises.InnerEdgePen = chartAxises.AxisPen = new Pen(MatColor.FromRgb(0x003F5967), 0.010f);
			chartAxises.ArrowLength = 0.04f;
			chartAxises.ArrowWidth = 0.03f;
			chartAxises.ArrowConcaveness = 0.3f;
			collatedA.items.Add(chartAxises);

			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "Planets";
			collatedA.items.Add(chartSymbolRingFlush);

			chartRelations = new ChartRelations();
			chartRelations.OuterRadius = 0.53f;
			chartRelations.LineWidth = 0.002f;
			collatedA.items.Add(chartRelations);


			// This look assigns no background brush, so BackBrush returns null. Its radii run from
			// 0.76 to 1.02, beyond CollatedA's outermost radius of 0.775.
			collatedB = new ChartLook("CollatedB");

			// The meter starts at 0.775, exactly CollatedA's zodiac outer edge. It is the only
			// meter here with InverseTicks, and it has no outer edge pen.
			chartMeter = new ChartMeter();
			chartMeter.InnerRadius = 0.775f;
			chartMeter.OuterRadius = 0.80f;
			chartMeter.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartMeter.InverseTicks = true;
			chartMeter.SmallTickLength = 0.009f;
			chartMeter.MediumTickLength = 0.017f;
			chartMeter.SmallTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.MediumTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.005f);
			chartMeter.LargeTickPen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.009f);
			collatedB.items.Add(chartMeter);
			
			// The Planets ring spans 0.80 to 0.93, but its symbols sit at 0.87 rather than the
			// 0.865 midpoint. Only the inner pointer is enabled.
			chartSymbolRing = new ChartSymbolRing();
			chartSymbolRing.Name = "Planets";
			chartSymbolRing.InnerRadius = 0.8f;
			chartSymbolRing.OuterRadius = 0.93f;
			chartSymbolRing.FillBrush = new SolidBrush(MatColor.FromRgb(0x00DCE0E6));
			chartSymbolRing.SymbolCenterRadius = 0.87f;
			chartSymbolRing.SymbolScale = 0.0043f;
			chartSymbolRing.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00000000));
			chartSymbolRing.SymbolOutlinePen = new Pen(Color.White, 0.004f);
			chartSymbolRing.PointerWidth = 0.004f;
			chartSymbolRing.InnerPointer = true;
			collatedB.items.Add(chartSymbolRing);

			// The house band spans 0.93 to 1.00 at the outside, with symbols at the midpoint
			// 0.965.
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.93f;
			chartHouses.OuterRadius = 1.00f;
			chartHouses.InnerEdgePen = new Pen(Color.Empty, 0.004f);
			chartHouses.OuterEdgePen = new Pen(MatColor.FromRgb(0x00DAE0E8), 0.001f);
			chartHouses.SymbolCenterRadius = 0.965f;
			chartHouses.SymbolScale = 0.003f;
			chartHouses.SymbolBrush = new SolidBrush(MatColor.FromRgb(0x00DCE0E6));
			collatedB.items.Add(chartHouses);

			// The separators span 0.8 to 1.00, crossing both the Planets ring and the house band.
			chartHouses = new ChartHouses();
			chartHouses.InnerRadius = 0.8f;
			chartHouses.OuterRadius = 1.00f;
			chartHouses.SeparatorPen = new Pen(MatColor.FromRgb(0x00FFFFFF), 0.004f);
			collatedB.items.Add(chartHouses);

			// Only AxisPen is set, and the axes reach 1.02, beyond the house band's outer edge.
			chartAxises = new ChartAxises();
			chartAxises.InnerRadius = 0.76f;
			chartAxises.OuterRadius = 1.02f;
			chartAxises.AxisPen = new Pen(MatColor.FromRgb(0x003F5967), 0.010f);
			chartAxises.ArrowLength = 0.04f;
			chartAxises.ArrowWidth = 0.03f;
			chartAxises.ArrowConcaveness = 0.3f;
			collatedB.items.Add(chartAxises);

			chartSymbolRingFlush = new ChartSymbolRingFlush();
			chartSymbolRingFlush.Name = "Planets";
			collatedB.items.Add(chartSymbolRingFlush);

		}

		/// <summary>
		/// Only Initialize creates looks. Each one registers under "Chart/" plus its name, for
		/// example "Chart/Normal".
		/// </summary>
		private ChartLook(string pname) {
			this.name = pname;
			Options.Look.AddObject("Chart/"+name, this);
		}

		/// <summary>
		/// Each item mutator drops the ring cache before notifying, so the next GetSymbolRing
		/// rebuilds it from the new list.
		/// </summary>
		public void ClearItems() {
			items.Clear();
			symbolRings = null;
			Options.Look.OnDataChanged();
		}

		public void AddItem(ChartItem item) {
			items.Add(item);
			symbolRings = null;
			Options.Look.OnDataChanged();
		}

		public void InsertItem(int index, ChartItem item) {
			items.Insert(index, item);
			symbolRings = null;
			Options.Look.OnDataChanged();
		}

		/// <summary>
		/// This is null whenever the item list may have changed, and the next GetSymbolRing call
		/// rebuilds it.
		/// </summary>
		Dictionary<string, ChartSymbolRing> symbolRings;
		/// <summary>
		/// Unknown names return null; in Normal, "Relations" gives null. Dictionary.Add throws if
		/// two ChartSymbolRing items share a name or a name is null.
		/// </summary>
		public ChartSymbolRing GetSymbolRing(string name) {
			if (symbolRings == null) {
				symbolRings = new Dictionary<string, ChartSymbolRing>();
				foreach (ChartItem item in items) {
					if (item is ChartSymbolRing)
						symbolRings.Add(((ChartSymbolRing)item).Name, (ChartSymbolRing)item);
				}
			}
			ChartSymbolRing res;
			return symbolRings.TryGetValue(name, out res) ? res : null;
		}

		/// <summary>
		/// This drops the cache so rings loaded into the item list are indexed afresh, then
		/// notifies Options.Look.
		/// </summary>
		void ITaggedAfterLoad.AfterLoad() {
			symbolRings = null;
			Options.Look.OnDataChanged();
		}

	}

}
