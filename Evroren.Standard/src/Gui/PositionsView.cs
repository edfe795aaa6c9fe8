/*
 * Builds a text table of element positions for one horoscope, or for two shown in paired rows.
 * PositionsViewType holds the display settings kept in the options: which element types and
 * columns to show, and flags for names, category separators and dignity colors. BuildTable reads
 * them to lay out a header row, optional category rows, and for each element a symbol cell, an
 * optional name cell and one cell per column, the last filled by FillTableItem. Cells are linked
 * through AutoHighlightItems so that a header, a category or an element row also lists its related
 * cells.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Evroren.Base.Mat;
using Evroren.Base.Gui;
using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Sys;
using Brush = System.Drawing.Brush;
using IDignity = Evroren.Standard.Astro.IDignity;
using ISpeed = Evroren.Standard.Astro.ISpeed;
using IGeocentric = Evroren.Standard.Astro.IGeocentric;
using IHousePosition = Evroren.Standard.Astro.IHousePosition;
using IHeliocentric = Evroren.Standard.Astro.IHeliocentric;
using IDiameter = Evroren.Standard.Astro.IDiameter;
using IMagnitude = Evroren.Standard.Astro.IMagnitude;

namespace Evroren.Standard.Gui
{
	//
	// PositionsViewAttribute class
	//

	// Put on elements that can be displayed in the positions view
	public class PositionsViewAttribute: Attribute
	{
	}

	//
	// PositionsViewType class
	//

	public class PositionsViewType: HoroscopeTableViewType
	{
		// Flags
		private bool elementNames = true;
		private bool categorySeparators = true;
		private bool useDignityColors = true;

		// Element types
		private ElementTypeList elements = new ElementTypeList();

        // Columns
        private ValueList<PositionsViewColumn> columns = new ValueList<PositionsViewColumn>();

		[Options("Display")]
		public bool ElementNames
		{
			get { return this.elementNames; }

			// Setting a flag calls OnDataChanged on the display options; CategorySeparators and
			// UseDignityColors follow the same pattern.
			set
			{
				this.elementNames = value;
				Options.Display.OnDataChanged();
			}
		}

		[Options("Display")]
		public bool CategorySeparators
		{
			get { return this.categorySeparators; }

			set
			{
				this.categorySeparators = value;
				Options.Display.OnDataChanged();
			}
		}

		[Options("Display")]
		public bool UseDignityColors
		{
			get { return this.useDignityColors; }

			set
			{
				this.useDignityColors = value;
				Options.Display.OnDataChanged();
			}
		}

		[Options("Display")]
		public ElementTypeList Elements
		{
			// Elements and Columns have no setters; callers edit the returned lists in place.
			get { return this.elements; }
		}

        [Options("Display")]
        public ValueList<PositionsViewColumn> Columns
        {
            get { return this.columns; }
        }

		// Constructor
		public PositionsViewType(string guid, string pdispname, Image picon): base(guid, pdispname, picon)
		{
			// The owners of these list are this
			this.elements.Owner = this.columns.Owner = this;

			// We allow any type with a certain attribute
			this.elements.AllowTypesWithAttr(typeof(PositionsViewAttribute));

			// Add to options for persistence
			Options.Display.AddObject("PositionsView/" + Name, this);
		}

		// Create instance
		public override Base.Gui.HoroscopeView CreateInstance()
		{
			// This creates an instance of this
			return new PositionsView(this);
		}
	}

	//
	// PositionsView class
	//

	public class PositionsView: HoroscopeTableView
	{
		// Public type
		public new PositionsViewType Type
		{
			// Requires the view to be built with a PositionsViewType, as
			// PositionsViewType.CreateInstance does.
			get { return (PositionsViewType)base.Type; }
		}

		// Element names are fixed width
		private const int elemSymbolWidth = 3;
		/// <summary>
		/// Widths count table cells: the symbol takes 3 and the name 11, so data columns start at
		/// cell 3, or at 14 with names shown.
		/// </summary>
		private const int elemNameWidth = 11;

		// Strings
		private static PositionsViewStrings strings;

		// Column infos
		public static readonly int[] ColumnWidths = { 10, 3, 9, 9, 9, 9, 7, 20, 9, 8, 9 };

		// Constructor
		static PositionsView()
        {
			// Retrieve column names from resources
			int n = Enum.GetValues(typeof(PositionsViewColumn)).Length;
			strings.Columns = new string[n];

			// One title is loaded per PositionsViewColumn value from resources Positions_00,
			// Positions_01 and onward; both this array and ColumnWidths are indexed by the
			// column's integer value, so those values must run from 0 upward.
			for (int i = 0; i < n; i++)
				strings.Columns[i] = Plugin.GetResourceString(string.Format("Positions_{0:00}", i));
        }

		// Constructor
		public PositionsView(HoroscopeViewType type): base(type)
		{
		}

		// Build table incrementially
		protected override void BuildTable()
		{
            // Empty and setup table
			this.Table.Clear();

            // With no horoscope the table stays empty but is still sized to fit.
            if (this.Horoscope == null)
            {
                this.Table.AutoSizeToUsed();
				return;
            }

            int row = 0;
            // group numbers the rows for the table; symbol and name cells add 0x10000 to it, so
            // their group differs from that of the data cells in the same row.
            int group = 0;

			// Head line
			TableItem item;

			// leftst is the first data column: 3 without names, 14 with them.
			int leftst = elemSymbolWidth;

			if (Type.ElementNames)
				leftst += elemNameWidth;

            List<TableItem> titems = new List<TableItem>();

			int pos = leftst;

            // Header cells are laid left to right with each column's width from ColumnWidths; each
            // highlights itself and later collects the data cells below it.
            foreach (PositionsViewColumn col in Type.Columns.Values)
			{
                item = new TableItem();
                item.Group = group;
				item.CellRect = new Rectangle(pos, row, ColumnWidths[(int)col], 1);
				item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;
				item.Text = strings.Columns[(int)col];
                this.Table.AddItem(item);
                titems.Add(item);

				item.AutoHighlightItems = new List<TableItem>();
				item.AutoHighlightItems.Add(item);

				pos += ColumnWidths[(int)col];
			}
			
			// totalwidth spans only the data columns and sets the width of the category bar.
			int totalwidth = pos - leftst;

			row++;
			group++;

			// Elements
			ElementCategory curcat = null;
			TableItem catitem = null;
			TableItem catbaritem = null;

			foreach (ElementType eltype in Type.Elements.Types)
            {
                List<TableItem> elitems = new List<TableItem>();

                // Each element type gives one row, or two when a second horoscope is present: ha 0
                // reads Horoscope, ha 1 reads HoroscopeB, and the loop stops after the first pass
                // when HoroscopeB is null.
                for (int ha = 0; ha <= 1; ha++)
                {
                    Element elem = (ha == 0 ? Horoscope : HoroscopeB).GetElement(eltype);

                    // A category row starts whenever the category changes between consecutive
                    // elements, so a category shows as one block only if the type list keeps its
                    // types together.
                    if (elem.Category != curcat)
                    {
                        curcat = elem.Category;

                        group++;

                        // With separators on, the category name cell covers the symbol and name
                        // columns and the bar spans the data columns; the bar lists the name cell,
                        // and both later collect every cell of the category's elements.
                        if (Type.CategorySeparators)
                        {
                            if (Type.ElementNames)
                            {
                                item = new TableItem();
                                item.Group = group | 0x10000;
								item.CellRect = new Rectangle(0, row, leftst, 1);
                                item.BackBrush = HoroscopeTableViewGlobals.Instance.MediumItemBrush;
                                item.Text = curcat.DisplayName;
                                this.Table.AddItem(item);
                                catitem = item;

                                item.AutoHighlightItems = new List<TableItem>();
                                item.AutoHighlightItems.Add(item);
                            }

                            item = new TableItem();
                            item.Group = group;
							item.CellRect = new Rectangle(leftst, row, totalwidth, 1);
                            item.BackBrush = HoroscopeTableViewGlobals.Instance.MediumItemBrush;
                            this.Table.AddItem(item);
                            catbaritem = item;

                            item.AutoHighlightItems = new List<TableItem>();

                            if (catitem != null)
                                item.AutoHighlightItems.Add(catitem);

                            row++;
                            group++;
                        }
                    }

                    // Dignity brush
                    Brush dignbrush = null;

                    // Dignity coloring needs the flag on, an IDignity element and a non-null
                    // dignity, and it sets only the text brush.
                    if (Type.UseDignityColors && elem is IDignity && ((IDignity)elem).Dignity != null)
                        dignbrush = ((IDignity)elem).Dignity.Brush;

                    // Symbol and name cells are made only on the first pass and span two rows when
                    // HoroscopeB exists, so the second horoscope's row shares them.
                    if (ha == 0)
                    {
                        // Symbol
                        item = new TableItem();
                        item.Group = group | 0x10000;
                        item.CellRect = new Rectangle(0, row, elemSymbolWidth, (HoroscopeB != null ? 2 : 1));

						if (elem.Type.Symbol != null)
						{
							item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;

							if (dignbrush != null)
							{
								item.TextBrush = dignbrush;
								item.TextBlackable = false;
							}

                            item.Text = elem.Type.Symbol;

                            // A negative longitude speed appends an extra marker string to the
                            // symbol text.
                            if (elem is ISpeed && ((ISpeed)elem).LongitudeSpeed < 0)
                                item.Text += "~$@B^-4R$";
                        }
                        else
						    item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

                        this.Table.AddItem(item);
                        elitems.Add(item);

                        if (catitem != null)
                            catitem.AutoHighlightItems.Add(item);

                        if (catbaritem != null)
                            catbaritem.AutoHighlightItems.Add(item);

                        // Name, optional
                        if (Type.ElementNames)
                        {
                            item = new TableItem();
                            item.Group = group | 0x10000;
                            item.CellRect = new Rectangle(elemSymbolWidth, row, elemNameWidth, (HoroscopeB != null ? 2 : 1));
                            item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;

                            if (dignbrush != null)
                            {
                                item.TextBrush = dignbrush;
                                item.TextBlackable = false;
                            }

                            item.Text = elem.Type.DisplayName;
                            item.HAlignment = StringAlignment.Near;

                            this.Table.AddItem(item);
                            elitems.Add(item);

                            if (catitem != null)
                                catitem.AutoHighlightItems.Add(item);

                            if (catbaritem != null)
                                catbaritem.AutoHighlightItems.Add(item);
                        }
                    }

                    int colindex = 0;

                    // pos restarts at leftst for each row, so data cells line up under their
                    // headers.
                    pos = leftst;

                    foreach (PositionsViewColumn col in Type.Columns.Values)
                    {
                        item = new TableItem();
                        item.Group = group;
                        FillTableItem(item, pos, row, col, elem, Type.UseDignityColors);

                        this.Table.AddItem(item);
                        elitems.Add(item);

                        // colindex counts the columns in the same order as the header loop, so
                        // titems[colindex] is the header above this cell.
                        titems[colindex].AutoHighlightItems.Add(item);

                        if (catitem != null)
                            catitem.AutoHighlightItems.Add(item);

                        if (catbaritem != null)
                            catbaritem.AutoHighlightItems.Add(item);

                        // Each data cell starts its own list with its header; the step after the
                        // rows then adds all of the element's cells.
                        item.AutoHighlightItems = new List<TableItem>();
                        item.AutoHighlightItems.Add(titems[colindex]);

                        pos += ColumnWidths[(int)col];
                        colindex++;
                    }

                    row++;

                    if (HoroscopeB == null)
                        break;
                }

				// After both rows, each cell of the element lists all of them: cells without a
				// list share elitems itself, the others append it; a data cell thus ends with its
				// header plus every cell of the element.
				foreach (TableItem elitem in elitems)
				{
					if (elitem.AutoHighlightItems == null)
						elitem.AutoHighlightItems = elitems;
					else
						elitem.AutoHighlightItems.AddRange(elitems);
				}
            }

			// Finally make sure that table size fits contents
			this.Table.AutoSizeToUsed();
		}

		/// <summary>
		/// Sets the cell rectangle, then the text and background for one column; elements without
		/// IGeocentric get only a dark cell.
		/// </summary>
		static public void FillTableItem(TableItem item, int pos, int row, PositionsViewColumn col, Element elem, bool usedigncolors)
		{
			item.CellRect = new Rectangle(pos, row, ColumnWidths[(int)col], 1);

			if (!(elem is IGeocentric))
			{
				item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;
				return;
			}

			IGeocentric geoelem = (IGeocentric)elem;

			// Fill item with content according to column
			item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;

			// dignitiy brush
			Brush dignbrush = null;

			if (usedigncolors && elem is IDignity && ((IDignity)elem).Dignity != null)
				dignbrush = ((IDignity)elem).Dignity.Brush;

			// A dark background marks a missing or zero value; an unhandled column keeps the light
			// background with no text.
			switch (col)
			{
                default:
                    return;

                case PositionsViewColumn.Longitude:
				{
					if (dignbrush != null)
					{
						item.TextBrush = dignbrush;
						item.TextBlackable = false;
					}

					item.Text = Angle.ToEclLongitudeSymbolString(geoelem.Longitude);
					
					break;
				}

                case PositionsViewColumn.House:
				{
					// HousePosition is truncated to pick the house symbol, so 4.7 shows house 4;
					// values below 1 give a dark cell.
					if (elem is IHousePosition && ((IHousePosition)elem).HousePosition >= 1)
						item.Text = Evroren.Standard.Astro.Element.HouseTypes[(int)((IHousePosition)elem).HousePosition].Symbol;
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.Latitude:
				{
					// A latitude of exactly 0 shows as a dark cell, the same as a missing value.
					if (geoelem.Latitude != 0)
						item.Text = Angle.ToLatitudeSymbolString(geoelem.Latitude);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.RightAscension:
				{
					item.Text = Angle.ToTimeSymbolString(geoelem.RightAscension);
					break;
                }

                case PositionsViewColumn.Declination:
				{
					item.Text = Angle.ToLatitudeSymbolString(geoelem.Declination);
					break;
                }

                case PositionsViewColumn.Speed:
				{
					if (elem is ISpeed)
						item.Text = Angle.ToSpeedSymbolString(((ISpeed)elem).LongitudeSpeed);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.Distance:
				{
					if (elem is IHeliocentric)
						item.Text = Scalar.ToSymbolString(((IHeliocentric)elem).Distance, false, 2, 4);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.HelioCoords:
				{
					if (elem is IHeliocentric && ((IHeliocentric)elem).HelioPosition != Base.Mat.Vector3.Null)
						item.Text = Vector3.ToSymbolString(((IHeliocentric)elem).HelioPosition, true, 2, 4);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.AppDiameter:
				{
					if (elem is IDiameter && ((IDiameter)elem).AppDiameter > 0)
						item.Text = Angle.ToDiameterSymbolString(((IDiameter)elem).AppDiameter);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.AppMagnitude:
				{
					if (elem is IMagnitude && ((IMagnitude)elem).AppMagnitude != 0)
						item.Text = Scalar.ToSymbolString(((IMagnitude)elem).AppMagnitude, true, 2, 3);
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }

                case PositionsViewColumn.Phase:
				{
					if (elem is IDiameter && ((IDiameter)elem).Phase != 0)
					{
						// PhaseQuarter is rounded and wrapped to 0 to 3, so 3.6 gives 4 % 4 = 0;
						// the result picks one of four consecutive characters starting at 'y'.
						int quarter = ((int)(((IDiameter)elem).PhaseQuarter + 0.5)) % 4;
                        item.Text = string.Format(Config.NumberFormat, "@A{0}@2 %{1:000.00}%%", (char)('y' + quarter), ((IDiameter)elem).Phase);
					}
					else
						item.BackBrush = HoroscopeTableViewGlobals.Instance.DarkItemBrush;

					break;
                }
			}
		}

		// Make table
		protected override void FillTable()
		{
			// Filling always rebuilds the whole table, since BuildTable first clears it.
			this.BuildTable();
		}
	}
}
