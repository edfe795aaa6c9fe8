/*
 * Formats an astro Time with two format strings that the static constructor loads from resources
 * once. Both formats receive the hour, minute, 12-hour hour and an AM or PM label. The full form
 * also gets seconds, so the 12-hour hour is {3} there but {2} in the short form.
 */
using System;
using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Standard.Properties;

namespace Evroren.Standard.Gui
{
public class Time
{
	public static string ToSymbolString(Evroren.Base.Astro.Time time)
	{
		return String.Format(strings.SymbolFormat,
			time.Hour, time.Minute, time.Second, time.Hour12,
			time.PM ? Evroren.Base.Astro.Time.Strings.PM : Evroren.Base.Astro.Time.Strings.AM);
	}

	public static string ToShortSymbolString(Evroren.Base.Astro.Time time)
	{
		return String.Format(strings.ShortSymbolFormat,
			time.Hour, time.Minute, time.Hour12,
			time.PM ? Evroren.Base.Astro.Time.Strings.PM : Evroren.Base.Astro.Time.Strings.AM);
	}

	private static TimeStrings strings;
	static Time()
	{
		strings.SymbolFormat = Resources.Time_SymbolFormat;
		strings.ShortSymbolFormat = Resources.Time_ShortSymbolFormat;
	}
}
}
