using System;
using System.Globalization;

namespace Evroren.Base.IO
{
	/// <summary>
	/// Formats used inside the tagged files.
	/// </summary>
	public static class Xml
	{
		/// <summary>
		/// Numbers in files are always written and read in the invariant culture.
		/// </summary>
		public static IFormatProvider NumberFormat
		{
			get { return CultureInfo.InvariantCulture; }
		}

		/// <summary>
		/// Turns a path joined with "\\" into one this system opens.
		/// </summary>
		internal static string NativePath(string path)
		{
			return System.IO.Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
		}
	}

	/// <summary>
	/// Save and Load cover the public instance fields of a class carrying this.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TaggedSaveAttribute : Attribute
	{
	}

	/// <summary>
	/// Leaves a member out of Save and Load and out of the option groups.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class TaggedDontSaveAttribute : Attribute
	{
	}

	/// <summary>
	/// An object that writes and reads its own contents inside the element opened for it.
	/// </summary>
	public interface ITaggedCustomSaver
	{
		void Save(TaggedWriter wri, string group);
		void Load(TaggedReader rdr, string group);
	}

	/// <summary>
	/// An object that converts some of its members to and from text itself.
	/// </summary>
	public interface ITaggedCustomPropertyStringizer
	{
		bool IsPropertyHandled(string propname);
		string ToString(string propname);
		object FromString(string propname, string value);
	}

	/// <summary>
	/// Called after all saved members of an object were loaded.
	/// </summary>
	public interface ITaggedAfterLoad
	{
		void AfterLoad();
	}
}
