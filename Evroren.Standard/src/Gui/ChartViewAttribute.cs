/*
 * Empty marker attribute with no data or behaviour of its own.
 */
using System;

namespace Evroren.Standard.Gui
{
	public class ChartViewAttribute : Attribute
	{
	}
}
