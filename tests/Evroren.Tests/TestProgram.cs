using System;
using System.IO;
using Evroren.Base.Astro;
using Evroren.Base.Sys;

namespace Evroren.Tests
{
	/// <summary>
	/// Starts the framework the way MainForm does (language, config, plugins), once per test run,
	/// with the user's settings folder moved into a temporary folder.
	/// </summary>
	public static class TestProgram
	{
		static readonly object sync = new object();
		static bool started;

		public static readonly string UserFolder = Path.Combine(Path.GetTempPath(), "astral-screen-tests-" + Guid.NewGuid().ToString("N"));

		public static void Start()
		{
			lock (sync)
			{
				if (started)
					return;
				Directory.CreateDirectory(UserFolder);
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", UserFolder);
				Environment.SetEnvironmentVariable("HOME", UserFolder);
				Config.InitializeLanguage();
				Config.Initialize("Astral Screen");
				started = true;
			}
		}

		/// <summary>A horoscope for a fixed UT instant at the given place.</summary>
		public static Horoscope MakeHoroscope(int year, int month, int day, int hour, int minute, string place)
		{
			Start();
			Horoscope horo = new Horoscope();
			Birth.PlaceDatabase.GetPlace(place).SetBirth(horo.Birth);
			horo.Birth.TimeDesc.Kind = TimeKind.UniversalTime;
			horo.Birth.Date.Year = year;
			horo.Birth.Date.Month = month;
			horo.Birth.Date.Day = day;
			horo.Birth.Time.Hour = hour;
			horo.Birth.Time.Minute = minute;
			return horo;
		}
	}
}
