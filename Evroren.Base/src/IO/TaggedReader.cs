using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Evroren.Base.IO
{
	/// <summary>
	/// Reads a tree of tagged elements, one element at a time.
	/// </summary>
	public abstract class TaggedReader
	{
		/// <summary>
		/// Enters the next child element of the current one and returns its name; the first call
		/// returns the root's name. Returns null, staying where it is, when no child is left.
		/// </summary>
		public abstract string Descend();
		/// <summary>Leaves the current element; the next Descend enters its next sibling.</summary>
		public abstract void Ascend();
		/// <summary>Selects the next attribute of the current element and returns its name, or null after the last.</summary>
		public abstract string NextAttribute();
		/// <summary>Selects the named attribute of the current element; false when it is absent.</summary>
		public abstract bool NextAttribute(string name);
		/// <summary>The selected attribute's value, or the current element's text when none is selected.</summary>
		protected abstract string ReadText();
		public abstract void Close();

		/// <summary>
		/// The selected attribute's value, or the current element's text when none is selected,
		/// converted with Xml.NumberFormat.
		/// </summary>
		public T Read<T>()
		{
			return (T)TaggedMembers.FromText(typeof(T), ReadText());
		}

		/// <summary>
		/// Fills the object's saved members from the current element; the reader stays on it.
		/// </summary>
		public void Load(object obj)
		{
			TaggedMembers.Load(this, obj, null, TaggedMembers.ModeFor(obj.GetType(), null), 0);
		}
	}

	/// <summary>
	/// A tagged reader over an XML file. A missing file throws FileNotFoundException.
	/// </summary>
	public class XmlTaggedReader : TaggedReader
	{
		class Frame
		{
			public XmlNode Node;
			public int Child;           // index of the next child node to look at
			public int Attribute = -1;  // index of the enumerated attribute
			public XmlAttribute Selected;
		}

		Stack<Frame> frames = new Stack<Frame>();

		public XmlTaggedReader(string path)
		{
			string native = Xml.NativePath(path);
			if (!File.Exists(native))
				throw new FileNotFoundException("file not found: " + path, path);
			XmlDocument doc = new XmlDocument();
			using (FileStream stream = new FileStream(native, FileMode.Open, FileAccess.Read))
				doc.Load(stream);
			frames.Push(new Frame { Node = doc });
		}

		public override string Descend()
		{
			if (frames.Count == 0)
				return null;
			Frame top = frames.Peek();
			top.Selected = null;
			XmlNodeList children = top.Node.ChildNodes;
			while (top.Child < children.Count)
			{
				XmlNode node = children[top.Child++];
				if (node.NodeType == XmlNodeType.Element)
				{
					frames.Push(new Frame { Node = node });
					return node.Name;
				}
			}
			return null;
		}

		public override void Ascend()
		{
			if (frames.Count > 1)
				frames.Pop();
			if (frames.Count > 0)
				frames.Peek().Selected = null;
		}

		public override string NextAttribute()
		{
			if (frames.Count == 0)
				return null;
			Frame top = frames.Peek();
			XmlAttributeCollection attrs = top.Node.Attributes;
			if (attrs == null || top.Attribute + 1 >= attrs.Count)
			{
				top.Attribute = attrs == null ? 0 : attrs.Count;
				top.Selected = null;
				return null;
			}
			top.Selected = attrs[++top.Attribute];
			return top.Selected.Name;
		}

		public override bool NextAttribute(string name)
		{
			if (frames.Count == 0)
				return false;
			Frame top = frames.Peek();
			top.Selected = top.Node.Attributes == null ? null : top.Node.Attributes[name];
			return top.Selected != null;
		}

		protected override string ReadText()
		{
			if (frames.Count == 0)
				return "";
			Frame top = frames.Peek();
			return top.Selected != null ? top.Selected.Value : top.Node.InnerText;
		}

		public override void Close()
		{
			frames.Clear();
		}
	}
}
