using System;
using System.Collections.Generic;
using System.Drawing;
using Evroren.Base.Common;
using Evroren.Base.Sys;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A kind of horoscope view, with its own options; the registry of all kinds.
	/// </summary>
	public abstract class HoroscopeViewType
	{
		static readonly List<HoroscopeViewType> types = new List<HoroscopeViewType>();

		readonly string name;
		readonly string displayName;
		readonly Image icon;

		/// <summary>
		/// A change of the look or display options reaches every type (and so every open view).
		/// Raising only the types' own events keeps a type's handler from re-entering Options.
		/// </summary>
		static HoroscopeViewType()
		{
			Options.Look.DataChanged += OptionsDataChanged;
			Options.Display.DataChanged += OptionsDataChanged;
		}

		static void OptionsDataChanged(object sender)
		{
			foreach (HoroscopeViewType type in types.ToArray())
				type.OnDataChanged();
		}

		/// <summary>
		/// Registers the type. <paramref name="guid"/> is its language-independent name.
		/// </summary>
		protected HoroscopeViewType(string guid, string pdispname, Image picon)
		{
			name = guid;
			displayName = pdispname;
			icon = picon;
			types.Add(this);
		}

		/// <summary>All registered types, in registration order.</summary>
		public static IEnumerable<HoroscopeViewType> Types { get { return types.AsReadOnly(); } }

		/// <summary>The type with that Name or FullName, or null.</summary>
		public static HoroscopeViewType GetType(string name)
		{
			if (name == null)
				return null;
			foreach (HoroscopeViewType type in types)
				if (type.Name == name || type.FullName == name)
					return type;
			return null;
		}

		/// <summary>The unique name (the guid).</summary>
		public string Name { get { return name; } }

		/// <summary>
		/// The view kind and the name, e.g. "PositionsView/E77F...": the class name without its
		/// "Type" suffix, as in the options keys.
		/// </summary>
		public string FullName
		{
			get
			{
				string kind = GetType().Name;
				if (kind.EndsWith("Type", StringComparison.Ordinal))
					kind = kind.Substring(0, kind.Length - 4);
				return kind + "/" + name;
			}
		}

		public string DisplayName { get { return displayName; } }

		/// <summary>Creates a new view of this type.</summary>
		public abstract HoroscopeView CreateInstance();

		/// <summary>Raised when this type's options change.</summary>
		public event DataChangedHandler DataChanged;

		/// <summary>Raises DataChanged, so the open views of the type update.</summary>
		public void OnDataChanged()
		{
			DataChanged?.Invoke(this);
		}
	}

	/// <summary>
	/// A kind of view that shows a table.
	/// </summary>
	public abstract class HoroscopeTableViewType : HoroscopeViewType
	{
		protected HoroscopeTableViewType(string guid, string pdispname, Image picon)
			: base(guid, pdispname, picon)
		{
		}
	}
}
