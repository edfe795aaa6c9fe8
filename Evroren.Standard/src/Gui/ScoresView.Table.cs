/*
 * Fills the scores view's table with sums of the elements' two scores per sign or per house. First
 * each scored element is bucketed by its sign or house number, then cells are emitted: a header
 * row, three quadruplicity rows and a sum row, each placed by column offsets built from the
 * widths. AutoHighlightItems links every header, sign cell and sum so a cell lights up with the
 * ones related to it.
 */
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using IScore = Evroren.Standard.Astro.IScore;
using IGeocentric = Evroren.Standard.Astro.IGeocentric;
using IHousePosition = Evroren.Standard.Astro.IHousePosition;

namespace Evroren.Standard.Gui
{
	public partial class ScoresView
	{
		/// <summary>
		/// Lays the twelve signs (or houses) out as a grid: a row per quadruplicity, a column block
		/// per element. Each block holds the sign's symbol, the symbols of the scored elements in
		/// it and its sums of Score1 and Score2. A last column sums each quadruplicity, a last row
		/// each element.
		/// </summary>
		protected override void BuildTable()
		{
			// Cleared first so every call rebuilds from nothing; with no horoscope the table is
			// left empty but still resized.
			Table.Clear();

			if (Horoscope == null)
			{
				Table.AutoSizeToUsed();
				return;
			}

			// Houses mode reads HousePosition and house names; sign mode reads Sign and sign
			// names.
			bool houses = Type.Houses;
			string[] quads = houses ? strings.HouseQuads : strings.SignQuads;
			string[] elems = houses ? strings.HouseElems : strings.SignElems;

			// Sums and element symbols per sign or house, indexed 1 to 12.
			int[] score1 = new int[13];
			int[] score2 = new int[13];
			string[] members = new string[13];

			foreach (ElementType eltype in ElementType.Types)
			{
				Element elem = Horoscope.GetElement(eltype);
				IScore score = elem as IScore;
				// Unscored elements add nothing, so their positions are not calculated.
				if (score == null || (score.Score1 == 0 && score.Score2 == 0))
					continue;

				int place;
				if (houses)
				{
					if (!(elem is IHousePosition))
						continue;
					// The cast drops the fraction, so a position of 3.7 counts for house 3.
					place = (int)((IHousePosition)elem).HousePosition;
				}
				else
				{
					if (!(elem is IGeocentric))
						continue;
					place = ((IGeocentric)elem).Sign;
				}
				// Anything outside 1 to 12 is skipped, which keeps the arrays in bounds.
				if (place < 1 || place > 12)
					continue;

				score1[place] += score.Score1;
				score2[place] += score.Score2;
				if (elem.Type.Symbol != null)
					members[place] = members[place] == null ? elem.Type.Symbol : members[place] + " " + elem.Type.Symbol;
			}

			HoroscopeTableViewGlobals look = HoroscopeTableViewGlobals.Instance;
			// A block is sign, members and two score columns wide: widths 2, 6 and 3 give 14, and
			// the total column starts at nameWidth + 56.
			int blockWidth = signWidth + dataWidth + 2 * scoreWidth;
			int totalX = nameWidth + 4 * blockWidth;
			// Groups 1 to 4 are the element blocks, 5 the total column, and 0x10000 the name
			// column, apart from the small numbers.
			const int nameGroup = 0x10000, totalGroup = 5;

			// Header row: element names over their blocks.
			TableItem[] elemHeads = new TableItem[5];
			// The top-left corner is an empty cell.
			AddCell(nameGroup, 0, 0, nameWidth, look.MediumItemBrush, null, StringAlignment.Center);
			for (int e = 1; e <= 4; e++)
			{
				// elems and quads are read from index 1 on, so their index 0 is not used here.
				elemHeads[e] = AddCell(e, nameWidth + (e - 1) * blockWidth, 0, blockWidth, look.MediumItemBrush, elems[e], StringAlignment.Center);
				elemHeads[e].AutoHighlightItems = new List<TableItem> { elemHeads[e] };
			}
			TableItem totalHead = AddCell(totalGroup, totalX, 0, 2 * scoreWidth, look.MediumItemBrush, "\u03A3", StringAlignment.Center);
			totalHead.AutoHighlightItems = new List<TableItem> { totalHead };

			// A row per quadruplicity.
			int[] elem1 = new int[5], elem2 = new int[5];
			int all1 = 0, all2 = 0;
			for (int q = 1; q <= 3; q++)
			{
				TableItem quadHead = AddCell(nameGroup, 0, q, nameWidth, look.MediumItemBrush, quads[q], StringAlignment.Near);
				quadHead.AutoHighlightItems = new List<TableItem> { quadHead };
				int quad1 = 0, quad2 = 0;

				for (int e = 1; e <= 4; e++)
				{
					// signsByQE gives the sign or house number shown at this quadruplicity and
					// element; n indexes both the sums and the type arrays.
					int n = signsByQE[q, e];
					ElementType ntype = houses ? Standard.Astro.Element.HouseTypes[n] : Standard.Astro.Element.SignTypes[n];
					int x = nameWidth + (e - 1) * blockWidth;

					List<TableItem> cells = new List<TableItem>();
					cells.Add(AddCell(e, x, q, signWidth, look.LightItemBrush, ntype != null ? ntype.Symbol : null, StringAlignment.Center));
					cells.Add(AddCell(e, x + signWidth, q, dataWidth, look.LightItemBrush, members[n], StringAlignment.Near));
					cells.Add(AddCell(e, x + signWidth + dataWidth, q, scoreWidth, look.LightItemBrush, "@2" + score1[n], StringAlignment.Far));
					cells.Add(AddCell(e, x + signWidth + dataWidth + scoreWidth, q, scoreWidth, look.LightItemBrush, "@2" + score2[n], StringAlignment.Far));

					// A sign's cells light up together with its element and quadruplicity headers.
					List<TableItem> lit = new List<TableItem>(cells);
					// One list is shared by the four cells, so each lights the same set.
					lit.Add(elemHeads[e]);
					lit.Add(quadHead);
					foreach (TableItem cell in cells)
						cell.AutoHighlightItems = lit;
					// A header gathers every cell of its row or block, so lighting it lights them
					// all.
					elemHeads[e].AutoHighlightItems.AddRange(cells);
					quadHead.AutoHighlightItems.AddRange(cells);

					quad1 += score1[n];
					quad2 += score2[n];
					elem1[e] += score1[n];
					elem2[e] += score2[n];
				}

				TableItem t1 = AddCell(totalGroup, totalX, q, scoreWidth, look.MediumItemBrush, "@2" + quad1, StringAlignment.Far);
				TableItem t2 = AddCell(totalGroup, totalX + scoreWidth, q, scoreWidth, look.MediumItemBrush, "@2" + quad2, StringAlignment.Far);
				quadHead.AutoHighlightItems.Add(t1);
				quadHead.AutoHighlightItems.Add(t2);
				totalHead.AutoHighlightItems.Add(t1);
				totalHead.AutoHighlightItems.Add(t2);
				// The grand totals come from the row sums; they equal the sum of the element sums,
				// as both cover the same twelve cells.
				all1 += quad1;
				all2 += quad2;
			}

			// The element sums, and the sum of all.
			TableItem sumHead = AddCell(nameGroup, 0, 4, nameWidth, look.MediumItemBrush, "\u03A3", StringAlignment.Near);
			sumHead.AutoHighlightItems = new List<TableItem> { sumHead };
			for (int e = 1; e <= 4; e++)
			{
				int x = nameWidth + (e - 1) * blockWidth;
				// The sign and members columns of the sum row are one dark filler cell.
				AddCell(e, x, 4, signWidth + dataWidth, look.DarkItemBrush, null, StringAlignment.Center);
				TableItem s1 = AddCell(e, x + signWidth + dataWidth, 4, scoreWidth, look.MediumItemBrush, "@2" + elem1[e], StringAlignment.Far);
				TableItem s2 = AddCell(e, x + signWidth + dataWidth + scoreWidth, 4, scoreWidth, look.MediumItemBrush, "@2" + elem2[e], StringAlignment.Far);
				elemHeads[e].AutoHighlightItems.Add(s1);
				elemHeads[e].AutoHighlightItems.Add(s2);
				sumHead.AutoHighlightItems.Add(s1);
				sumHead.AutoHighlightItems.Add(s2);
			}
			AddCell(totalGroup, totalX, 4, scoreWidth, look.MediumItemBrush, "@2" + all1, StringAlignment.Far);
			AddCell(totalGroup, totalX + scoreWidth, 4, scoreWidth, look.MediumItemBrush, "@2" + all2, StringAlignment.Far);

			// Sizing runs after all cells exist, so the table fits rows 0 to 4.
			Table.AutoSizeToUsed();
		}

		TableItem AddCell(int group, int x, int y, int width, Brush back, string text, StringAlignment align)
		{
			TableItem item = new TableItem();
			item.Group = group;
			// Every cell is one row high; x, y and width are in the table's own cell units.
			item.CellRect = new Rectangle(x, y, width, 1);
			item.BackBrush = back;
			item.Text = text;
			item.HAlignment = align;
			Table.AddItem(item);
			return item;
		}
	}
}
