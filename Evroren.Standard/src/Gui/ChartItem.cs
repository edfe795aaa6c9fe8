/*
 * Base for items that a chart view draws; each item draws itself onto the given view.
 */
namespace Evroren.Standard.Gui
{
	public abstract class ChartItem
	{
		public abstract void Draw(ChartView view);
	}
}
