using System.Drawing;
using System.Windows.Forms;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A view that shows its horoscope as a <see cref="Table"/>. Subclasses fill the table in
	/// BuildTable (from the options and the horoscope) and FillTable (for a new horoscope).
	/// </summary>
	public abstract class HoroscopeTableView : HoroscopeView
	{
		readonly Table table;
		bool built;

		protected HoroscopeTableView(HoroscopeViewType type)
			: base(type)
		{
			table = new Table();
		}

		/// <summary>The view's table.</summary>
		public Table Table { get { return table; } }

		/// <summary>The table, built on first use.</summary>
		public override Control Control
		{
			get
			{
				EnsureBuilt();
				return table;
			}
		}

		/// <summary>Rebuilds all items from the options and the horoscope.</summary>
		protected abstract void BuildTable();

		/// <summary>Refreshes the items for a new or recalculated horoscope.</summary>
		protected abstract void FillTable();

		protected override void OnOptionsChanged()
		{
			built = true;
			BuildTable();
			table.Invalidate();
		}

		protected override void OnHoroscopeChanged()
		{
			// The first build is still due: it covers the horoscope too.
			if (!built)
				EnsureBuilt();
			else
				FillTable();
			table.Invalidate();
		}

		/// <summary>Draws the table at the origin of <paramref name="g"/>, at its size in pixels.</summary>
		public override void Draw(Graphics g, RectangleF cliprect, HoroscopeViewDrawMode mode)
		{
			EnsureBuilt();
			table.Draw(g, mode);
		}

		/// <summary>
		/// The table is first built here rather than in the constructor, since a subclass
		/// constructor body runs after this class's.
		/// </summary>
		void EnsureBuilt()
		{
			if (built)
				return;
			built = true;
			BuildTable();
		}
	}

	/// <summary>
	/// The look that all tables share.
	/// </summary>
	public class HoroscopeTableViewGlobals
	{
		static readonly HoroscopeTableViewGlobals instance = new HoroscopeTableViewGlobals();

		public static HoroscopeTableViewGlobals Instance { get { return instance; } }

		/// <summary>Value cells.</summary>
		public Brush LightItemBrush { get; } = new SolidBrush(Color.FromArgb(0xF6, 0xF5, 0xEE));
		/// <summary>Headers, category bars, name columns.</summary>
		public Brush MediumItemBrush { get; } = new SolidBrush(Color.FromArgb(0xDA, 0xD8, 0xCC));
		/// <summary>Empty or not applicable cells.</summary>
		public Brush DarkItemBrush { get; } = new SolidBrush(Color.FromArgb(0xA9, 0xA7, 0x9E));

		/// <summary>Gives <paramref name="table"/> the common cell size, text size and colours.</summary>
		public void SetupTableDefaults(Table table)
		{
			table.CellSize = new Size(8, 18);
			table.FontScale = 10f / DisplayFont.EmPerScale;
			table.CellGap = 1;
			table.GroupGap = 3;
			table.BackColor = Color.FromArgb(0x70, 0x70, 0x6C);
			table.HighlightBrush = new SolidBrush(Color.FromArgb(0x60, 0xFF, 0xD0, 0x40));
		}
	}
}
