using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using Evroren.Base.Sys;

namespace Evroren.Base.IO
{
	/// <summary>
	/// Which members of an object are saved: the public fields of a [TaggedSave] class, the public
	/// fields and properties of a plain object, or the members an option group owns.
	/// </summary>
	internal enum TaggedMode
	{
		Tagged,
		Plain,
		Options,
	}

	/// <summary>
	/// The reflection saver behind TaggedWriter.Save, TaggedReader.Load and the option groups.
	/// Simple values (strings, numbers, enums, colours, pens, brushes) are attributes named like
	/// the member; complex values are child elements named like the member and are loaded into the
	/// object the member already holds.
	/// </summary>
	internal static class TaggedMembers
	{
		const int MaxDepth = 8;
		const string ItemTag = "Item";
		const string TypeAttribute = "type";

		class Slot
		{
			public string Name;
			public Type Type;
			public FieldInfo Field;
			public PropertyInfo Property;
			public bool CanWrite;

			public object Get(object obj)
			{
				return Field != null ? Field.GetValue(obj) : Property.GetValue(obj, null);
			}

			public void Set(object obj, object value)
			{
				if (Field != null)
					Field.SetValue(obj, value);
				else
					Property.SetValue(obj, value, null);
			}
		}

		static Dictionary<string, List<Slot>> cache = new Dictionary<string, List<Slot>>();

		#region Member selection

		static bool Marked(MemberInfo member, string group)
		{
			foreach (OptionsAttribute attr in member.GetCustomAttributes(typeof(OptionsAttribute), true))
				if (attr.Group == group)
					return true;
			return false;
		}

		/// <summary>
		/// True when the class, or one of its members, belongs to the option group.
		/// </summary>
		internal static bool HasOptions(Type type, string group)
		{
			if (Marked(type, group))
				return true;
			return Members(type, TaggedMode.Options, group).Count > 0;
		}

		internal static TaggedMode ModeFor(Type type, string group)
		{
			if (group != null && HasOptions(type, group))
				return TaggedMode.Options;
			if (type.IsDefined(typeof(TaggedSaveAttribute), true))
				return TaggedMode.Tagged;
			return TaggedMode.Plain;
		}

		static List<Slot> Members(Type type, TaggedMode mode, string group)
		{
			string key = type.AssemblyQualifiedName + "|" + mode + "|" + group;
			List<Slot> list;
			if (cache.TryGetValue(key, out list))
				return list;
			list = new List<Slot>();
			HashSet<string> names = new HashSet<string>();
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			bool classWide = mode != TaggedMode.Options || Marked(type, group);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(all))
				{
					if (f.IsDefined(typeof(TaggedDontSaveAttribute), true) || names.Contains(f.Name))
						continue;
					bool take = mode == TaggedMode.Options && Marked(f, group) || classWide && f.IsPublic;
					if (take && names.Add(f.Name))
						list.Add(new Slot { Name = f.Name, Type = f.FieldType, Field = f, CanWrite = !f.IsInitOnly });
				}
				if (mode == TaggedMode.Tagged)
					continue;
				foreach (PropertyInfo p in t.GetProperties(all))
				{
					if (p.GetIndexParameters().Length > 0 || p.IsDefined(typeof(TaggedDontSaveAttribute), true) || names.Contains(p.Name))
						continue;
					bool marked = mode == TaggedMode.Options && Marked(p, group);
					MethodInfo getter = p.GetGetMethod(marked), setter = p.GetSetMethod(marked);
					if (getter == null)
						continue;
					// Class-wide option members are the public read/write properties; a plain object also
					// gives its get-only properties, which are loaded in place when complex.
					bool take = marked || classWide && (setter != null || mode == TaggedMode.Plain && !IsSimple(p.PropertyType));
					if (take && names.Add(p.Name))
						list.Add(new Slot { Name = p.Name, Type = p.PropertyType, Property = p, CanWrite = setter != null });
				}
			}
			cache[key] = list;
			return list;
		}

		#endregion
		#region Saving

		internal static void Save(TaggedWriter wri, object obj, string group, TaggedMode mode, int depth)
		{
			ITaggedCustomPropertyStringizer stringizer = obj as ITaggedCustomPropertyStringizer;
			List<KeyValuePair<Slot, object>> children = new List<KeyValuePair<Slot, object>>();
			foreach (Slot slot in Members(obj.GetType(), mode, group))
			{
				object value;
				try { value = slot.Get(obj); }
				catch (Exception) { continue; }
				if (stringizer != null && stringizer.IsPropertyHandled(slot.Name))
				{
					if (value != null)
						wri.AddAttribute(slot.Name, stringizer.ToString(slot.Name));
					continue;
				}
				if (IsSimple(slot.Type))
				{
					string text = ToText(value, slot.Type);
					if (text != null)
						wri.AddAttribute(slot.Name, text);
					continue;
				}
				if (value == null || depth >= MaxDepth || value is Delegate)
					continue;
				if (value is ITaggedCustomSaver || ListItemType(obj, slot) != null)
					children.Add(new KeyValuePair<Slot, object>(slot, value));
				else if (value is IEnumerable)
					continue;
				// Plain and tagged objects only descend into objects of their own library (a
				// location's angles); option members descend into any object.
				else if (mode == TaggedMode.Options || value.GetType().Assembly == obj.GetType().Assembly)
					children.Add(new KeyValuePair<Slot, object>(slot, value));
			}
			foreach (KeyValuePair<Slot, object> child in children)
			{
				wri.Descend(child.Key.Name);
				object value = child.Value;
				if (value is ITaggedCustomSaver)
					((ITaggedCustomSaver)value).Save(wri, group);
				else if (ListItemType(obj, child.Key) != null)
				{
					foreach (object item in (IEnumerable)value)
					{
						if (item == null)
							continue;
						wri.Descend(ItemTag);
						wri.AddAttribute(TypeAttribute, item.GetType().FullName);
						Save(wri, item, group, ModeFor(item.GetType(), group), depth + 1);
						wri.Ascend();
					}
				}
				else
					Save(wri, value, group, ModeFor(value.GetType(), group), depth + 1);
				wri.Ascend();
			}
		}

		#endregion
		#region Loading

		/// <summary>
		/// Loads the members found in the current element; absent members keep their values and no
		/// setter is called for them. Option files tolerate values that no longer convert.
		/// </summary>
		internal static void Load(TaggedReader rdr, object obj, string group, TaggedMode mode, int depth)
		{
			ITaggedCustomPropertyStringizer stringizer = obj as ITaggedCustomPropertyStringizer;
			List<Slot> slots = Members(obj.GetType(), mode, group);
			foreach (Slot slot in slots)
			{
				bool custom = stringizer != null && stringizer.IsPropertyHandled(slot.Name);
				if (!slot.CanWrite || !custom && !IsSimple(slot.Type) || !rdr.NextAttribute(slot.Name))
					continue;
				string text = rdr.Read<string>();
				try
				{
					slot.Set(obj, custom ? stringizer.FromString(slot.Name, text) : FromText(slot.Type, text));
				}
				catch (Exception)
				{
					if (group == null)
						throw;
				}
			}
			for (;;)
			{
				string tag = rdr.Descend();
				if (tag == null)
					break;
				if (depth < MaxDepth)
				{
					Slot slot = slots.Find(s => s.Name == tag);
					if (slot != null && !IsSimple(slot.Type) && !(stringizer != null && stringizer.IsPropertyHandled(slot.Name)))
						LoadChild(rdr, obj, slot, group, depth);
				}
				rdr.Ascend();
			}
			if (obj is ITaggedAfterLoad)
				((ITaggedAfterLoad)obj).AfterLoad();
		}

		static void LoadChild(TaggedReader rdr, object obj, Slot slot, string group, int depth)
		{
			object value = slot.Get(obj);
			Type itemType = ListItemType(obj, slot);
			if (value is ITaggedCustomSaver)
				((ITaggedCustomSaver)value).Load(rdr, group);
			else if (itemType != null)
			{
				// The list is rebuilt: each item is created by its saved type name, then the owner's
				// list is cleared and refilled.
				List<object> items = new List<object>();
				for (;;)
				{
					string tag = rdr.Descend();
					if (tag == null)
						break;
					if (tag == ItemTag && rdr.NextAttribute(TypeAttribute))
					{
						Type type = FindType(rdr.Read<string>());
						if (type != null && itemType.IsAssignableFrom(type) && !type.IsAbstract)
						{
							object item = Activator.CreateInstance(type);
							Load(rdr, item, group, ModeFor(type, group), depth + 1);
							items.Add(item);
						}
					}
					rdr.Ascend();
				}
				Type owner = obj.GetType();
				owner.GetMethod("ClearItems", Type.EmptyTypes).Invoke(obj, null);
				MethodInfo add = owner.GetMethod("AddItem", new Type[] { itemType });
				foreach (object item in items)
					add.Invoke(obj, new object[] { item });
			}
			else if (value != null)
				Load(rdr, value, group, ModeFor(value.GetType(), group), depth + 1);
			else if (slot.CanWrite && !slot.Type.IsAbstract && slot.Type.GetConstructor(Type.EmptyTypes) != null)
			{
				value = Activator.CreateInstance(slot.Type);
				Load(rdr, value, group, ModeFor(slot.Type, group), depth + 1);
				slot.Set(obj, value);
			}
		}

		/// <summary>
		/// The item type of a polymorphic list member: an IEnumerable&lt;T&gt; whose owner offers
		/// ClearItems() and AddItem(T); null for any other member.
		/// </summary>
		static Type ListItemType(object owner, Slot slot)
		{
			Type type = slot.Type;
			if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type))
				return null;
			List<Type> candidates = new List<Type>(type.GetInterfaces());
			candidates.Add(type);
			foreach (Type i in candidates)
			{
				if (!i.IsGenericType || i.GetGenericTypeDefinition() != typeof(IEnumerable<>))
					continue;
				Type item = i.GetGenericArguments()[0];
				Type ot = owner.GetType();
				if (ot.GetMethod("ClearItems", Type.EmptyTypes) != null && ot.GetMethod("AddItem", new Type[] { item }) != null)
					return item;
			}
			return null;
		}

		static Type FindType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type;
				try { type = asm.GetType(name, false); }
				catch (Exception) { continue; }
				if (type != null)
					return type;
			}
			return null;
		}

		#endregion
		#region Values

		internal static bool IsSimple(Type type)
		{
			return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal)
				|| type == typeof(Color) || typeof(Pen).IsAssignableFrom(type) || typeof(Brush).IsAssignableFrom(type);
		}

		/// <summary>
		/// The text of a simple value; null when nothing is written (a null string). A null pen or
		/// brush is written as "" so that it loads back as null.
		/// </summary>
		internal static string ToText(object value, Type type)
		{
			IFormatProvider inv = Xml.NumberFormat;
			if (value == null)
				return typeof(Pen).IsAssignableFrom(type) || typeof(Brush).IsAssignableFrom(type) ? "" : null;
			if (value is string)
				return (string)value;
			if (value is bool)
				return (bool)value ? "true" : "false";
			if (value is Enum)
				return value.ToString();
			if (value is Color)
				return ColorText((Color)value);
			if (value is Pen)
			{
				Pen pen = (Pen)value;
				return ColorText(pen.Color) + " " + pen.Width.ToString("R", inv);
			}
			if (value is SolidBrush)
				return ColorText(((SolidBrush)value).Color);
			if (value is LinearGradientBrush)
			{
				Color[] colors = ((LinearGradientBrush)value).LinearColors;
				return ColorText(colors[0]) + " " + ColorText(colors[1]);
			}
			if (value is Brush)
				return null;
			if (value is float)
				return ((float)value).ToString("R", inv);
			if (value is double)
				return ((double)value).ToString("R", inv);
			return Convert.ToString(value, inv);
		}

		internal static object FromText(Type type, string text)
		{
			IFormatProvider inv = Xml.NumberFormat;
			if (type == typeof(string) || type == typeof(object))
				return text;
			string s = text.Trim();
			if (type.IsEnum)
				return Enum.Parse(type, s, true);
			if (type == typeof(bool))
				return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
			if (type == typeof(Color))
				return ParseColor(s);
			if (typeof(Pen).IsAssignableFrom(type))
			{
				if (s.Length == 0)
					return null;
				string[] parts = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				return new Pen(ParseColor(parts[0]), parts.Length > 1 ? float.Parse(parts[1], inv) : 1f);
			}
			if (typeof(Brush).IsAssignableFrom(type))
			{
				if (s.Length == 0)
					return null;
				string[] parts = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 1)
					return new SolidBrush(ParseColor(parts[0]));
				// A two-colour brush is the vertical gradient the chart looks use, over the chart
				// square running from 0 to 2.
				return new LinearGradientBrush(new RectangleF(0, 0, 2, 2), ParseColor(parts[0]), ParseColor(parts[1]), LinearGradientMode.Vertical);
			}
			return Convert.ChangeType(s, type, inv);
		}

		/// <summary>
		/// "Empty", a known colour name such as "White", "#RRGGBB" when opaque, else "#AARRGGBB".
		/// </summary>
		static string ColorText(Color c)
		{
			if (c.IsEmpty || c.ToArgb() == 0)
				return "Empty";
			if (c.IsKnownColor && !c.IsSystemColor)
				return c.Name;
			if (c.A == 255)
				return "#" + (c.ToArgb() & 0xFFFFFF).ToString("X6");
			return "#" + c.ToArgb().ToString("X8");
		}

		static Color ParseColor(string s)
		{
			if (s == "Empty")
				return Color.Empty;
			if (s.StartsWith("#"))
			{
				int argb = int.Parse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				return s.Length == 7 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
			}
			return Color.FromName(s);
		}

		#endregion
	}
}
