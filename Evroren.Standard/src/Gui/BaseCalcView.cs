/*
 * Shows a horoscope's base calculation data as a two-row table: a header row of localized column
 * titles above a row of values. BaseCalcViewType holds the configured column list, registers
 * itself in the display options and creates BaseCalcView instances. The static constructor loads
 * one title string per column enum value before any view exists. BuildTable walks the configured
 * columns in order, adding a header cell and a value cell per column that share a group number and
 * x position, so columns sit side by side from left to right.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Sys;
using Evroren.Base.Gui;

//		Plugin.cs
//			BaseCalcViewColumn
//			BaseCalcViewType
//				<= HoroscopeTableViewType
//			BaseCalcView
//				<= HoroscopeTableView

namespace Evroren.Standard.Gui {
///
/// Type definition for BaseCalcView
///
public class BaseCalcViewType : HoroscopeTableViewType {

	[OptionsAttribute("Display")]
	public ValueList<BaseCalcViewColumn> Columns { 
		get { return columns; }
	}
	private ValueList<BaseCalcViewColumn> columns = new ValueList<BaseCalcViewColumn>();

	public BaseCalcViewType(string guid, string pdispname, Image picon) :
			base(guid, pdispname, picon) {

		columns.Owner = this;

		// Registers this type under a key built from its name, so a type named "X" is stored as
		// "BaseCalcView/X".
		Options.Display.AddObject("BaseCalcView/" + Name, this);
	}

	public override Base.Gui.HoroscopeView CreateInstance() {
		return new BaseCalcView(this);
	}
} // class BaseCalcViewType

///
/// View instance definition for BaseCalcView
///
public class BaseCalcView : HoroscopeTableView {

private static BaseCalcViewStrings strings;

public new BaseCalcViewType Type {
	get { return (BaseCalcViewType) base.Type; }
}

/// <summary>
/// Indexed by the integer value of BaseCalcViewColumn; each entry is both a cell's width and the x
/// step to the next column.
/// </summary>
private static int[]			columnWidths = { 20,  8, 34,  30,  8,  8, 14,  8 };

///
/// Read language strings from plugin's resources
///
static BaseCalcView() {

	// One resource string per enum value, with keys padded to two digits, so index 3 reads
	// "BaseCalc_03".
	int columnCount = Enum.GetValues(typeof(BaseCalcViewColumn)).Length;

	strings.Columns = new string[columnCount];
	for (int i = 0; i < columnCount; i++)
		strings.Columns[i] = Plugin.GetResourceString(string.Format("BaseCalc_{0:00}", i));
}

///
/// Initialize BaseCalcView
///
public BaseCalcView(HoroscopeViewType type) : base(type) { }

///
/// Build table
///
protected override void BuildTable() {
	Table.Clear();

	// With no horoscope the table stays empty but is still resized, so stale cells are not shown.
	if (Horoscope == null) {
		Table.AutoSizeToUsed();
		return;
	}

	// build table header
	TableItem item;

	// base for cell group and x-coordinate
	int group = 0;
	int baseX = 0;
		
	// For example, a column of width 20 followed by one of width 8 puts the second column's cells
	// at x 20, in group 1.
	foreach (BaseCalcViewColumn column in Type.Columns.Values) {

		// header
		item = new TableItem();

		item.Group   = group;
		item.CellRect = new Rectangle(baseX, 0, columnWidths[(int) column], 1);
		item.BackBrush = HoroscopeTableViewGlobals.Instance.MediumItemBrush;

		item.Text = strings.Columns[(int) column];
		
		// left align it if we got text
		if (column < BaseCalcViewColumn.RAMC) item.HAlignment = StringAlignment.Near;

		Table.AddItem(item);
		
		// item
		item = new TableItem();

		item.Group   = group;
		item.CellRect = new Rectangle(baseX, 1, columnWidths[(int) column], 1);
		item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;

		// fill item
		switch (column) {

		case BaseCalcViewColumn.Name:
			item.Text = "@3" + Horoscope.Birth.Name;
			item.HAlignment = StringAlignment.Near;
			break;

		// The Type column gets alignment only and no text.
		case BaseCalcViewColumn.Type:
			item.HAlignment = StringAlignment.Near;
			break;

		case BaseCalcViewColumn.Time:
			item.Text = "@2" + Horoscope.Birth.ToLongDateAndTimeString();
			item.HAlignment = StringAlignment.Near;
			break;

		case BaseCalcViewColumn.Location:
			item.Text = "@2" + Horoscope.Birth.ToLocationString();
			item.HAlignment = StringAlignment.Near;
			break;

		case BaseCalcViewColumn.RAMC:
			item.Text = Angle.ToTimeSymbolString(Astro.Element.GetHouseCalc(Horoscope).RAMC);
			break;

		case BaseCalcViewColumn.Obliquity:
			item.Text = Angle.ToSymbolString(Astro.Element.GetBaseCalc(Horoscope).Obliquity);
			break;

		case BaseCalcViewColumn.Nutation:
			// Both nutation components, in longitude and in obliquity, share one cell and are
			// shown in seconds.
			item.Text = string.Format("@2L {0}  O {1}",
				Angle.ToSecondsSymbolString(Astro.Element.GetBaseCalc(Horoscope).NutationLong),
				Angle.ToSecondsSymbolString(Astro.Element.GetBaseCalc(Horoscope).NutationObl)
			);
			break;

		case BaseCalcViewColumn.Ayanamsa:
			item.Text = Angle.ToSymbolString(Astro.Element.GetBaseCalc(Horoscope).Ayanamsa);
			break;
		}
		Table.AddItem(item);

		// increase base x-coordinate
		baseX += columnWidths[(int) column];
		group++;
	}
	
	// Sizing waits until all cells are added, so it covers the full width of every column.
	Table.AutoSizeToUsed();
}

///
/// Fill table of BaseCalcView
///
protected override void FillTable() {
	// Filling rebuilds the whole table, because every value is read from the current horoscope.
	BuildTable();
}
} // class BaseCalcView

} // namespace Evroren.Standard.Gui
