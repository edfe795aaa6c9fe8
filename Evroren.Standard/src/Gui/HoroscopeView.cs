/*
 * Holds static slots for the view types of the chart, base calculation, position, score and
 * relation tables, so other code can reach them by field. The class has no behaviour, and each
 * field stays null until something assigns it.
 */
using System.Windows.Forms;
using Evroren.Base.Astro;
using Evroren.Base.Gui;

namespace Evroren.Standard.Gui
{
	public class HoroscopeView
	{
		public static ChartViewType ChartViewType;
		public static BaseCalcViewType BaseCalcViewType;
		public static PositionsViewType HousesViewType;
		public static PositionsViewType PlanetsViewType;
		public static PositionsViewType AsteroidsViewType;
		public static PositionsViewType FixedStarsViewType;
		public static ScoresViewType SignScoresViewType;
		public static ScoresViewType HouseScoresViewType;
		public static RelationsViewType AspectsViewType;
		public static RelationsViewType ParallelAspectsViewType;
	}
}
