using System;
using System.Collections.Generic;
using System.IO;
using Evroren.Base.Common;
using Evroren.Base.IO;

namespace Evroren.Base.Sys
{
	/// <summary>
	/// Puts a member (or, on a class, all its public fields and read/write properties) into an
	/// option group: "Look", "Display", "Calculation" or "_Config".
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public class OptionsAttribute : Attribute
	{
		readonly string group;

		public OptionsAttribute(string group)
		{
			this.group = group;
		}

		public string Group
		{
			get { return group; }
		}
	}

	/// <summary>
	/// An option group: the objects registered in it keep their group members in preset files
	/// (DataDirectory/presets/&lt;group&gt;/&lt;preset&gt;.xml). Setting ActivePreset loads that preset.
	/// </summary>
	public class Options
	{
		static readonly Options look = new Options("Look");
		static readonly Options display = new Options("Display");
		static readonly Options calculation = new Options("Calculation");

		public static Options Look { get { return look; } }
		public static Options Display { get { return display; } }
		public static Options Calculation { get { return calculation; } }

		internal static Options[] Groups
		{
			get { return new Options[] { look, display, calculation }; }
		}

		internal const string RootTag = "Options";
		internal const string ObjectTag = "Object";
		internal const string PathAttribute = "path";

		internal readonly string Group;
		readonly List<KeyValuePair<string, object>> objects = new List<KeyValuePair<string, object>>();
		string activePreset;

		internal Options(string group)
		{
			Group = group;
		}

		/// <summary>
		/// Raised when an option of the group changed or a preset was loaded; views redraw on it.
		/// </summary>
		public event DataChangedHandler DataChanged;

		public void OnDataChanged()
		{
			DataChangedHandler handler = DataChanged;
			if (handler != null)
				handler(this);
		}

		/// <summary>
		/// Registers an object whose members of this group the presets keep. Nothing is read yet.
		/// </summary>
		public void AddObject(string path, object obj)
		{
			objects.Add(new KeyValuePair<string, object>(path, obj));
		}

		public string PresetDirectory
		{
			get { return Path.Combine(Path.Combine(Config.DataDirectory, "presets"), Group); }
		}

		/// <summary>
		/// The preset names in PresetDirectory, without extension, sorted.
		/// </summary>
		public string[] GetAvailablePresets()
		{
			if (!Directory.Exists(PresetDirectory))
				return new string[0];
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(PresetDirectory, "*.xml"))
				names.Add(Path.GetFileNameWithoutExtension(file));
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names.ToArray();
		}

		/// <summary>
		/// The loaded preset, or null. Setting it loads that preset at once; a name without a file
		/// keeps the current values.
		/// </summary>
		public string ActivePreset
		{
			get { return activePreset; }
			set
			{
				activePreset = value;
				if (value != null)
					Load(value);
			}
		}

		/// <summary>
		/// Saves the group into the named preset; null means the active one, or "Default" (which then
		/// becomes active) when none is.
		/// </summary>
		public void Save(string preset)
		{
			if (preset == null)
			{
				if (activePreset == null)
					activePreset = "Default";
				preset = activePreset;
			}
			Directory.CreateDirectory(PresetDirectory);
			TaggedWriter wri = new XmlTaggedWriter(PresetFile(preset));
			wri.Descend(RootTag);
			wri.AddAttribute("group", Group);
			wri.AddAttribute("version", "1");
			SaveObjects(wri, objects, Group);
			wri.Close();
		}

		internal void Load(string preset)
		{
			string file = PresetFile(preset);
			if (File.Exists(file))
			{
				TaggedReader rdr = new XmlTaggedReader(file);
				if (rdr.Descend() == RootTag)
				{
					Dictionary<string, object> byPath = ByPath(objects);
					for (;;)
					{
						string tag = rdr.Descend();
						if (tag == null)
							break;
						if (tag == ObjectTag)
							LoadObject(rdr, byPath, Group);
						rdr.Ascend();
					}
				}
				rdr.Close();
			}
			OnDataChanged();
		}

		string PresetFile(string preset)
		{
			return Path.Combine(PresetDirectory, preset + ".xml");
		}

		#region Shared with Config

		internal static void SaveObjects(TaggedWriter wri, List<KeyValuePair<string, object>> objects, string group)
		{
			foreach (KeyValuePair<string, object> entry in objects)
			{
				wri.Descend(ObjectTag);
				wri.AddAttribute(PathAttribute, entry.Key);
				if (entry.Value is ITaggedCustomSaver)
					((ITaggedCustomSaver)entry.Value).Save(wri, group);
				else
					TaggedMembers.Save(wri, entry.Value, group, TaggedMode.Options, 0);
				wri.Ascend();
			}
		}

		internal static Dictionary<string, object> ByPath(List<KeyValuePair<string, object>> objects)
		{
			Dictionary<string, object> byPath = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> entry in objects)
				if (!byPath.ContainsKey(entry.Key))
					byPath.Add(entry.Key, entry.Value);
			return byPath;
		}

		/// <summary>
		/// Loads the object element the reader stands in into the object registered at its path.
		/// </summary>
		internal static void LoadObject(TaggedReader rdr, Dictionary<string, object> byPath, string group)
		{
			object obj;
			if (!rdr.NextAttribute(PathAttribute) || !byPath.TryGetValue(rdr.Read<string>(), out obj))
				return;
			if (obj is ITaggedCustomSaver)
				((ITaggedCustomSaver)obj).Load(rdr, group);
			else
				TaggedMembers.Load(rdr, obj, group, TaggedMode.Options, 0);
		}

		#endregion
	}
}
