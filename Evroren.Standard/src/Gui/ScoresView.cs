/*
 * Defines the scores table view type, whose Houses option is registered with Options.Display, and
 * ScoresView, which fills its table through BuildTable. A static constructor loads the label
 * arrays from resources once and sets up the signsByQE grid, all shared by every ScoresView.
 */
using System;
using System.Drawing;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Standard.Properties;

namespace Evroren.Standard.Gui
{
	public class ScoresViewType : HoroscopeTableViewType
	{
		private bool houses;
		[Options("Display")]
		public bool Houses { get { return houses; } set { houses = value; Options.Display.OnDataChanged(); } }

		public ScoresViewType(string guid, string pdispname, Image picon) : base(guid, pdispname, picon)
		{
			Options.Display.AddObject("ScoresView/" + Name, this);
		}

		public override Evroren.Base.Gui.HoroscopeView CreateInstance()
		{
			return new ScoresView(this);
		}
	}

	public partial class ScoresView : HoroscopeTableView
	{
		public new ScoresViewType Type { get { return (ScoresViewType)base.Type; } }

		public ScoresView(HoroscopeViewType type) : base(type)
		{
		}

		protected override void FillTable()
		{
			BuildTable();
		}

		private const int nameWidth = 12;
		private const int dataWidth = 16;
		private const int signWidth = 2;
		private const int scoreWidth = 5;
		private static ScoresViewStrings strings;
		private static int[,] signsByQE;

		static ScoresView()
		{
			// Row 0 and column 0 are zero padding, so rows 1 to 3 and columns 1 to 4 index
			// directly. Each number 1 to 12 appears exactly once, e.g. [2,3] is 11.
			signsByQE					= new int[,] { { 0, 0, 0, 0, 0 },
													   { 0, 1, 10, 7, 4 },
													   { 0, 5, 2, 11, 8 },
													   { 0, 9, 6, 3, 12 } };

			// Slot 0 of each label array stays null, so indices 1 to 3 and 1 to 4 can be used
			// directly.
			strings.SignQuads = new string[4];
			for (int i = 1; i <= 3; i++)
			{
				strings.SignQuads[i] = Plugin.GetResourceString(String.Format("SignQuad_{0}", i));
			}
			strings.SignElems = new string[5];
			for (int i = 1; i <= 4; i++)
			{
				strings.SignElems[i] = Plugin.GetResourceString(String.Format("SignElem_{0}", i));
			}
			strings.HouseQuads = new string[4];
			for (int i = 1; i <= 3; i++)
			{
				strings.HouseQuads[i] = Plugin.GetResourceString(String.Format("HouseQuad_{0}", i));
			}
			strings.HouseElems = new string[5];
			for (int i = 1; i <= 4; i++)
			{
				strings.HouseElems[i] = Plugin.GetResourceString(String.Format("HouseElem_{0}", i));
			}
		}
	}
}
