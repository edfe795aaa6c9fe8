/*
 * Builds a triangular relations grid. Each row belongs to one configured element, and its cells
 * pair it with earlier elements to show the first enabled relationship found. RelationsViewType
 * holds the display options and the element and relationship filters, and registers itself with
 * Options.Display. RelationsView rebuilds the whole table from those options whenever FillTable
 * runs.
 */
using System;
using System.Drawing;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Mat;
using Evroren.Base.Sys;

namespace Evroren.Standard.Gui
{
	public class RelationsViewAttribute : Attribute
	{
	}

	public class RelationsViewType : HoroscopeTableViewType
	{
		/// <summary>
		/// Each option setter calls Options.Display.OnDataChanged, so views that depend on these
		/// settings are told to refresh.
		/// </summary>
		private bool flipHorizontal;
		[Options("Display")]
		public bool FlipHorizontal { get { return flipHorizontal; } set { flipHorizontal = value; Options.Display.OnDataChanged(); } }

		private bool useDignityColors = true;
		[Options("Display")]
		public bool UseDignityColors { get { return useDignityColors; } set { useDignityColors = value; Options.Display.OnDataChanged(); } }

		private bool useAspectColors = true;
		[Options("Display")]
		public bool UseAspectColors { get { return useAspectColors; } set { useAspectColors = value; Options.Display.OnDataChanged(); } }

		private ElementTypeList elements = new ElementTypeList();
		[Options("Display")]
		public ElementTypeList Elements { get { return elements; } }

		private RelationshipTypeList relationships = new RelationshipTypeList();
		[Options("Display")]
		public RelationshipTypeList Relationships { get { return relationships; } }

		public RelationsViewType(string guid, string pdispname, Image picon) : base(guid, pdispname, picon)
		{
			// Both lists report to this view type as owner. Only element and relationship types
			// carrying RelationsViewAttribute may be added to them.
			elements.Owner = relationships.Owner = this;
			elements.AllowTypesWithAttr(typeof(RelationsViewAttribute));
			relationships.AllowTypesWithAttr(typeof(RelationsViewAttribute));
			// Registered under "RelationsView/" plus the type's Name, e.g. "RelationsView/Aspects"
			// for a type named Aspects.
			Options.Display.AddObject("RelationsView/" + Name, this);
		}

		public override Evroren.Base.Gui.HoroscopeView CreateInstance()
		{
			return new RelationsView(this);
		}
	}

	public class RelationsView : HoroscopeTableView
	{
		public new RelationsViewType Type { get { return (RelationsViewType)base.Type; } }

		private const int elemSymbolWidth = 3;
		private const int elemNameWidth = 11;
		/// <summary>
		/// Widths count table cells. Each relation column and each row-header symbol takes 3 cells.
		/// </summary>
		private const int columnWidth = 3;

		public RelationsView(HoroscopeViewType type) : base(type)
		{
		}

		protected override void BuildTable()
		{
			Table.Clear();

			// With no horoscope, the table is left empty but still resized.
			if (Horoscope == null)
			{
				Table.AutoSizeToUsed();
				return;
			}

			// Marks which relations to query, indexed by the category TypeIndex of every chosen
			// relationship type, so each cell only asks relations that can yield an allowed type.
			bool[] relations = new bool[Evroren.Base.Astro.RelationType.TypeCount];
			foreach (RelationshipType reltype in Type.Relationships.Types)
			{
				relations[reltype.Category.TypeIndex] = true;
			}

			int row = 0;
			int cat = 0;
			ElementCategory curcat = null;
			for (int i = 0; i < Type.Elements.TypeCount; i++)
			{
				Element elem = Horoscope.GetElement(Type.Elements.GetType(i));
				// cat rises by one each time the category changes along the list, starting at 1.
				// Elements of one category must therefore be adjacent to share a group number.
				if (elem.Category != curcat)
				{
					cat += 1;
					curcat = elem.Category;
				}
				System.Drawing.Brush dignbrush = null;
				if (Type.UseDignityColors && elem is Standard.Astro.IDignity && ((Standard.Astro.IDignity)elem).Dignity != null)
					dignbrush = ((Standard.Astro.IDignity)elem).Dignity.Brush;

				// The normal layout starts at column 0 and moves right. The flipped layout starts
				// at column 300 and moves left by the same steps.
				int curcol = Type.FlipHorizontal ? 300 : 0;

				//header
				if (i > 0)
				{
					// The first row gets no header and no cells. Its element is labelled only by
					// the column header that the second row places above it.
					TableItem tabitem = new TableItem();
					// Cell groups put the row category in the low byte and the column category in
					// the next byte, e.g. cat 2 with cat2 1 gives 0x102. Row headers set bit 16
					// and column headers set bit 17 instead.
					tabitem.Group = cat | 0x10000;
					tabitem.CellRect = new Rectangle(curcol, row, elemSymbolWidth, 1);
					// An element type without a symbol gets a dark, empty header cell.
					if (elem.Type.Symbol != null)
					{
						tabitem.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;
						if (dignbrush != null)
						{
							tabitem.TextBrush = dignbrush;
							tabitem.TextBlackable = false;
						}
						tabitem.Text = elem.Type.Symbol;
					}
					else
					{
						tabitem.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;
					}
					Table.AddItem(tabitem);

				}
				// Relation cells begin one column width past the header, on the side the layout
				// flows toward.
				if (Type.FlipHorizontal)
					curcol -= columnWidth;
				else
					curcol += columnWidth;

				int cat2 = 0;
				ElementCategory curcat2 = null;

				// Only earlier elements are paired, so each pair appears once, below the diagonal.
				for (int j = 0; j < i; j++)
				{
					Element elem2 = Horoscope.GetElement(Type.Elements.GetType(j));
					// Skipped elements neither get a cell nor advance curcol, so the remaining
					// cells in the row close up.
					if (!elem2.Category.IntraRelatable) continue;

					if (elem2.Category != curcat2)
					{
						cat2 += 1;
						curcat2 = elem2.Category;
					}

					Relationship reln = null;
					// Relations are tried in index order. The first relationship whose type is
					// also in the chosen list wins, so when several match, the lowest relation
					// index is shown.
					for (int k = 0; k < relations.Length; k++)
					{
						if (relations[k])
						{
							Relationship tmp = Horoscope.GetRelation(k).GetRelationship(elem, elem2);
							if (tmp != null && tmp.Type != null && Type.Relationships.ContainsType(tmp.Type))
							{
								reln = tmp;
								break;
							}
						}
					}

					TableItem tabitem = new TableItem();
					tabitem.Group = cat | (cat2 << 8);
					tabitem.CellRect = new Rectangle(curcol, row, columnWidth, 1);
					if (reln != null && reln.Type.Symbol != null)
					{
						// The background blends from the dark brush at strength 0 to the light
						// brush at strength 1, e.g. 0.5 gives the midpoint.
						tabitem.BackBrush = Evroren.Base.Mat.Brush.Lerp(HoroscopeTableViewGlobals.Instance.DarkItemBrush, HoroscopeTableViewGlobals.Instance.LightItemBrush, (float)reln.Strength);
						if (Type.UseAspectColors)
						{
							tabitem.TextBrush = reln.Brush;
							tabitem.TextBlackable = false;
						}
						tabitem.TextScale = 0.8f;
						tabitem.Text = reln.Type.Symbol;
					}
					else
					{
						tabitem.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;
					}
					Table.AddItem(tabitem);

					// Row 2 is used here as an example. On the last cell of row i, the column
					// header for element i-1 is placed one row up, so element 0's label sits in
					// row 0 above the first cell of row 1.
					if (j == i - 1)
					{
						System.Drawing.Brush dignbrush2 = null;
						if (Type.UseDignityColors && elem2 is Standard.Astro.IDignity && ((Standard.Astro.IDignity)elem2).Dignity != null)
							dignbrush2 = ((Standard.Astro.IDignity)elem2).Dignity.Brush;

						tabitem = new TableItem();
						tabitem.Group = cat | 0x20000;
						tabitem.CellRect = new Rectangle(curcol, row - 1, columnWidth, 1);
						if (elem2.Type.Symbol != null)
						{
							tabitem.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;
							if (dignbrush2 != null)
							{
								tabitem.TextBrush = dignbrush2;
								tabitem.TextBlackable = false;
							}
							tabitem.Text = elem2.Type.Symbol;
						}
						else
						{
							tabitem.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;
						}
						Table.AddItem(tabitem);
					}

					if (Type.FlipHorizontal)
						curcol -= columnWidth;
					else
						curcol += columnWidth;
				}
				row += 1;
			}
			Table.AutoSizeToUsed();
		}

		/// <summary>
		/// Filling always rebuilds the table from scratch, so any option or horoscope change
		/// redraws every cell.
		/// </summary>
		protected override void FillTable()
		{
			BuildTable();
		}
	}
}
