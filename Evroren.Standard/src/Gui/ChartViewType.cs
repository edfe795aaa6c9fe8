using System.Drawing;

namespace Evroren.Standard.Gui
{
	/// <summary>
	/// A type of <see cref="ChartView"/>.
	/// </summary>
	public class ChartViewType : Base.Gui.HoroscopeViewType
	{
		#region Construction

		Base.Astro.ElementTypeList elements = new Base.Astro.ElementTypeList();
		bool relations = true;
		Base.Astro.ElementTypeList relatedElements = new Base.Astro.ElementTypeList();
		Base.Astro.RelationshipTypeList relationships = new Base.Astro.RelationshipTypeList();
		Base.Astro.ElementTypeList ringRelatedElements = new Base.Astro.ElementTypeList();
		Base.Astro.RelationshipTypeList ringRelationships = new Base.Astro.RelationshipTypeList();

		/// <summary>
		/// Creates a new chart view type, modeled upon a "normal" chart with some element based upon an image.
		/// </summary>
		public ChartViewType(
			string guid,
			string pdispname,
			Image picon
			)
			: base(guid, pdispname, picon)
		{
			// Only these three lists get this view type as owner; the two ring lists are left
			// without one.
			elements.Owner = relatedElements.Owner = relationships.Owner = this;
			// Each list only offers element or relationship types that carry the given attribute,
			// so the display options show just the matching choices.
			elements.AllowTypesWithAttr(typeof(ChartViewAttribute));
			relatedElements.AllowTypesWithAttr(typeof(ChartViewRelationsAttribute));
			relationships.AllowTypesWithAttr(typeof(ChartViewRelationsAttribute));

			// Registers this type under "ChartView/" plus its name, so the display options can
			// find it; the name must be unique among chart view types.
			Base.Sys.Options.Display.AddObject("ChartView/" + Name, this);
		}

		#endregion
		#region Util

		/// <summary>
		/// Creates the instance of the type.
		/// </summary>
		public override Base.Gui.HoroscopeView CreateInstance()
		{
			// Every view shares this type, so a change to its options shows in all views made from
			// it.
			return new ChartView(this);
		}

		#endregion
		#region Opts


		/// <summary>
		/// The mode for collation.
		/// </summary>
		public ChartViewCollationMode CollationMode
		{
			get { return collationMode; }
			// Setting any option calls OnDataChanged, which is how open views learn they must
			// redraw.
			set { collationMode = value; Base.Sys.Options.Display.OnDataChanged(); }
		}

		ChartViewCollationMode collationMode;

		/// <summary>
		/// Whether to draw a "normal" circular chart or a linear one.
		/// </summary>
		[Base.Sys.Options("Display")]
		public bool Linear
		{
			get { return linear; }
			set { linear = value; Base.Sys.Options.Display.OnDataChanged(); }
		}

		bool linear;

		/// <summary>
		/// Determines which elements to display in the chart.
		/// </summary>
		[Base.Sys.Options("Display")]
		public Base.Astro.ElementTypeList Elements
		{
			get { return elements; }
		}

		/// <summary>
		/// Whether to display positions of displayed elements.
		/// </summary>
		[Base.Sys.Options("Display")]
		public bool Positions
		{
			get { return positions; }
			set { positions = value; Base.Sys.Options.Display.OnDataChanged(); }
		}

		bool positions;

		/// <summary>
		/// Whether to display lines between related elements. Is <c>true</c> by default.
		/// </summary>
		[Base.Sys.Options("Display")]
		public bool Relations
		{
			// Defaults to true because the field is set where it is declared.
			get { return relations; }
			set { relations = value; Base.Sys.Options.Display.OnDataChanged(); }
		}

		/// <summary>
		/// If relations are displayed, determines which elements to display relations to.
		/// </summary>
		[Base.Sys.Options("Display")]
		public Base.Astro.ElementTypeList RelatedElements
		{
			get { return relatedElements; }
		}

		/// <summary>
		/// If relations are displayed, determines which relationships to display.
		/// </summary>
		[Base.Sys.Options("Display")]
		public Base.Astro.RelationshipTypeList Relationships
		{
			get { return relationships; }
		}

		/// <summary>
		/// Whether to display a ring displaying relationships.
		/// </summary>
		[Base.Sys.Options("Display")]
		public bool RelationRing
		{
			get { return relationRing; }
			set { relationRing = value; Base.Sys.Options.Display.OnDataChanged(); }
		}

		bool relationRing;

		/// <summary>
		/// The elements to search for aspects between in the ring.
		/// </summary>
		[Base.Sys.Options("Display")]
		public Base.Astro.ElementTypeList RingRelatedElements
		{
			get { return ringRelatedElements; }
		}

		/// <summary>
		/// The relationships to display in the ring.
		/// </summary>
		[Base.Sys.Options("Display")]
		public Base.Astro.RelationshipTypeList RingRelationships
		{
			get { return ringRelationships; }
		}

		#endregion
	}
}
