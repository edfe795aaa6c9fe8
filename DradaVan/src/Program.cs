/*
 * Entry point that starts MainForm with the command-line arguments after enabling form skins and
 * visual styles, plus the enums for application mode, quit behaviour and chart item components.
 */
using System;
using System.Windows.Forms;

using Evroren.Base.Sys;
using Evroren.Base.Gui;

namespace DradaVan
{
	static class Program
	{
		/* Methods */

		[STAThread]
		static void Main(string[] args)
		{
            System.Diagnostics.Process[] runningProcesses = System.Diagnostics.Process.GetProcessesByName("DradaVan");
            // The list includes this process, so more than one means another DradaVan is already
            // running and this one quits.
            if (runningProcesses.Length > 1)
            {
                return;
            }
            
            DevExpress.Skins.SkinManager.EnableFormSkins();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm(args));
		}
	}

	/* Interactivity */

	public enum AppMode
	{
		Normal,
		Config,
		Design
	}

	public enum QuitMode
	{
		AnyKeyOrMouse,
		AnyKey,
		EscOnly
	}

	/* Chart items */

	public enum ChartBirthComponent
	{
		Date,
		DateLong,
		Time,
		TimeShort,
		TimeDesc,
		Location,
		Place
	}

	public enum ChartHoroscopeComponent
	{
		RAMC,
		ElementLongitude,
		ElementDeclination
	}
}
