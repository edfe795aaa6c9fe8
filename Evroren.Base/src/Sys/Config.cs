using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Evroren.Base.IO;

namespace Evroren.Base.Sys
{
	/// <summary>
	/// The program configuration (option group "_Config"): the folders, the language, the plugins,
	/// and a user file per preset keeping the registered objects' "_Config" members and the active
	/// preset of each option group.
	/// </summary>
	public class Config
	{
		internal const string Group = "_Config";
		const string RootTag = "Config";
		const string PresetsTag = "Presets";

		static Config instance;
		public static Config Instance
		{
			get { return instance; }
		}

		static string language;
		static string dataDirectory;
		static string userDirectory;
		static string defaultHoroscopeDirectory;
		static readonly HashSet<Type> registeredPlugins = new HashSet<Type>();

		readonly List<KeyValuePair<string, object>> objects = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// The culture name of the user interface; "en-US" when the system has none.
		/// </summary>
		public static string Language
		{
			get
			{
				if (language == null)
					InitializeLanguage();
				return language;
			}
		}

		/// <summary>
		/// The program folder (where Evroren.Base.dll lies): places, presets and plugins are there.
		/// </summary>
		public static string DataDirectory
		{
			get
			{
				if (dataDirectory == null)
					dataDirectory = Path.GetDirectoryName(typeof(Config).Assembly.Location);
				return dataDirectory;
			}
		}

		/// <summary>
		/// The first folder of the horoscope browser, under the user's configuration folder.
		/// </summary>
		public static string DefaultHoroscopeDirectory
		{
			get { return defaultHoroscopeDirectory; }
		}

		/// <summary>
		/// The format of numbers shown to the user.
		/// </summary>
		public static IFormatProvider NumberFormat
		{
			get { return CultureInfo.CurrentCulture; }
		}

		public static void InitializeLanguage()
		{
			string name = CultureInfo.CurrentUICulture.Name;
			language = string.IsNullOrEmpty(name) ? "en-US" : name;
		}

		/// <summary>
		/// Creates the configuration, sets the folders and registers the plugins found beside the
		/// program, in the order of their OrderIndex. A second call registers no plugin twice.
		/// </summary>
		public static void Initialize(string productName)
		{
			if (instance == null)
				instance = new Config();
			userDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productName);
			Directory.CreateDirectory(userDirectory);
			defaultHoroscopeDirectory = Path.Combine(userDirectory, "Horoscopes");
			Directory.CreateDirectory(defaultHoroscopeDirectory);
			LoadPlugins();
		}

		static readonly string[] skippedPrefixes = { "Evroren.Base", "DevExpress", "System.", "Microsoft.", "xunit", "mscorlib", "netstandard", "testhost" };

		static void LoadPlugins()
		{
			List<IPlugin> plugins = new List<IPlugin>();
			foreach (string file in Directory.GetFiles(DataDirectory, "*.dll"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (skippedPrefixes.Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
					continue;
				Assembly asm = LoadAssembly(file);
				if (asm == null || !asm.GetReferencedAssemblies().Any(r => r.Name == "Evroren.Base"))
					continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type type in types)
					if (type != null && !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type) && registeredPlugins.Add(type))
						plugins.Add((IPlugin)Activator.CreateInstance(type, true));
			}
			foreach (IPlugin plugin in plugins.OrderBy(p => p.OrderIndex()).ToList())
				plugin.Register();
		}

		/// <summary>
		/// The assembly of a file beside the program, the loaded one when it is loaded already; null
		/// for a file that is no .NET assembly.
		/// </summary>
		static Assembly LoadAssembly(string file)
		{
			AssemblyName name;
			try { name = AssemblyName.GetAssemblyName(file); }
			catch (Exception) { return null; }
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
				if (loaded.GetName().Name == name.Name)
					return loaded;
			try { return Assembly.Load(name); }
			catch (Exception) { }
			try { return Assembly.LoadFrom(file); }
			catch (Exception) { return null; }
		}

		/// <summary>
		/// Registers an object whose "_Config" members the configuration keeps. Nothing is read yet.
		/// </summary>
		public void AddObject(string path, object obj)
		{
			objects.Add(new KeyValuePair<string, object>(path, obj));
		}

		string ConfigFile(string preset)
		{
			string dir = userDirectory ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Evroren");
			return Path.Combine(dir, preset + ".xml");
		}

		/// <summary>
		/// Loads the configuration: each group's active preset (which loads it) and the registered
		/// objects' members. A missing file keeps the defaults.
		/// </summary>
		public void Load(string preset)
		{
			string file = ConfigFile(preset);
			if (!File.Exists(file))
				return;
			TaggedReader rdr = new XmlTaggedReader(file);
			if (rdr.Descend() == RootTag)
			{
				Dictionary<string, object> byPath = Options.ByPath(objects);
				for (;;)
				{
					string tag = rdr.Descend();
					if (tag == null)
						break;
					if (tag == PresetsTag)
					{
						foreach (Options group in Options.Groups)
							if (rdr.NextAttribute(group.Group))
								group.ActivePreset = rdr.Read<string>();
					}
					else if (tag == Options.ObjectTag)
						Options.LoadObject(rdr, byPath, Group);
					rdr.Ascend();
				}
			}
			rdr.Close();
			Options.Display.OnDataChanged();
		}

		/// <summary>
		/// Saves the registered objects' "_Config" members and each group's active preset.
		/// </summary>
		public void Save(string preset)
		{
			string file = ConfigFile(preset);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			TaggedWriter wri = new XmlTaggedWriter(file);
			wri.Descend(RootTag);
			wri.AddAttribute("version", "1");
			wri.Descend(PresetsTag);
			foreach (Options group in Options.Groups)
				if (group.ActivePreset != null)
					wri.AddAttribute(group.Group, group.ActivePreset);
			wri.Ascend();
			Options.SaveObjects(wri, objects, Group);
			wri.Close();
		}
	}
}
