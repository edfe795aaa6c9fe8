using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Evroren.Base.IO
{
	/// <summary>
	/// Writes a tree of tagged elements with attributes and text.
	/// </summary>
	public abstract class TaggedWriter
	{
		/// <summary>Starts a child element of the current one; the first call starts the root.</summary>
		public abstract void Descend(string tag);
		/// <summary>Ends the current element.</summary>
		public abstract void Ascend();
		/// <summary>Adds an attribute to the current element.</summary>
		public abstract void AddAttribute(string name, string value);
		/// <summary>Adds text to the current element.</summary>
		public abstract void Write(string text);
		/// <summary>Ends every open element and writes the result.</summary>
		public abstract void Close();

		/// <summary>Writes a child element holding the text.</summary>
		public void Write(string tag, string text)
		{
			Descend(tag);
			Write(text);
			Ascend();
		}

		/// <summary>
		/// Writes the object's saved members into the current element: simple values as attributes,
		/// complex ones as child elements, each named like the member.
		/// </summary>
		public void Save(object obj)
		{
			TaggedMembers.Save(this, obj, null, TaggedMembers.ModeFor(obj.GetType(), null), 0);
		}
	}

	/// <summary>
	/// A tagged writer that builds an XML document and writes it as UTF-8 on Close.
	/// </summary>
	public class XmlTaggedWriter : TaggedWriter
	{
		string path;
		XmlDocument doc = new XmlDocument();
		Stack<XmlElement> open = new Stack<XmlElement>();

		public XmlTaggedWriter(string path)
		{
			this.path = Xml.NativePath(path);
		}

		public override void Descend(string tag)
		{
			XmlElement el = doc.CreateElement(tag);
			if (open.Count == 0)
				doc.AppendChild(el);
			else
				open.Peek().AppendChild(el);
			open.Push(el);
		}

		public override void Ascend()
		{
			if (open.Count > 0)
				open.Pop();
		}

		public override void AddAttribute(string name, string value)
		{
			open.Peek().SetAttribute(name, value);
		}

		public override void Write(string text)
		{
			open.Peek().AppendChild(doc.CreateTextNode(text));
		}

		public override void Close()
		{
			if (doc == null)
				return;
			open.Clear();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			settings.Indent = true;
			settings.IndentChars = "\t";
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
				doc.Save(writer);
			doc = null;
		}
	}
}
