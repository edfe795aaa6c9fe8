using System;
using System.Collections.Generic;
using Evroren.Base.IO;

namespace Evroren.Base.Common
{
	/// <summary>
	/// An ordered list of enum values (e.g. table columns), saved and loaded in place as one
	/// "Value" child element per entry with the value's name in the attribute "Name".
	/// </summary>
	public class ValueList<T> : ITaggedCustomSaver where T : struct
	{
		private readonly List<T> values = new List<T>();

		/// <summary>
		/// The view type told about changes; may be null.
		/// </summary>
		public Evroren.Base.Gui.HoroscopeViewType Owner { get; set; }

		/// <summary>
		/// Whether a value may appear more than once.
		/// </summary>
		public bool EnableDuplicates { get; set; }

		public IEnumerable<T> Values
		{
			get { return values.AsReadOnly(); }
		}

		public void AddValue(T value)
		{
			if (Append(value))
				OnChanged();
		}

		public T GetValue(int index)
		{
			return values[index];
		}

		private bool Append(T value)
		{
			if (!EnableDuplicates && values.Contains(value))
				return false;
			values.Add(value);
			return true;
		}

		private void OnChanged()
		{
			if (Owner != null)
				Owner.OnDataChanged();
		}

		public void Save(TaggedWriter wri, string group)
		{
			foreach (T value in values)
			{
				wri.Descend("Value");
				wri.AddAttribute("Name", value.ToString());
				wri.Ascend();
			}
		}

		/// <summary>
		/// Replaces the contents with the saved entries; unknown names are skipped.
		/// </summary>
		public void Load(TaggedReader rdr, string group)
		{
			values.Clear();
			for (string tag = rdr.Descend(); tag != null; tag = rdr.Descend())
			{
				T value;
				if (tag == "Value" && rdr.NextAttribute("Name") && Enum.TryParse(rdr.Read<string>(), out value))
					Append(value);
				rdr.Ascend();
			}
			OnChanged();
		}
	}
}
