// Stands for DevExpress.Utils.AppearanceObject / AppearanceOptions and DevExpress.Utils.Drawing.GraphicsCache:
// a small stand-in over System.Drawing (font and fore colour of an editor or a list item, and a cache of
// derived fonts and brushes for owner drawing).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
	public class AppearanceOptions
	{
		internal event EventHandler Changed;
		bool useFont;

		public bool UseFont
		{
			get { return useFont; }
			set { useFont = value; Changed?.Invoke(this, EventArgs.Empty); }
		}
	}

	public class AppearanceObject
	{
		static readonly StringFormat defaultFormat = CreateDefaultFormat();
		Font font;
		Color foreColor = SystemColors.WindowText;

		public AppearanceObject()
		{
			Options = new AppearanceOptions();
			Options.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Raised when Font or Options change.</summary>
		public event EventHandler Changed;

		public AppearanceOptions Options { get; }

		public Font Font
		{
			get { return font ?? Control.DefaultFont; }
			set { font = value; Changed?.Invoke(this, EventArgs.Empty); }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		public Brush GetForeBrush(GraphicsCache cache)
		{
			return cache.GetSolidBrush(ForeColor);
		}

		/// <summary>Single line, left aligned, vertically centred, trimmed with an ellipsis.</summary>
		public StringFormat GetStringFormat()
		{
			return defaultFormat;
		}

		static StringFormat CreateDefaultFormat()
		{
			StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
			f.Alignment = StringAlignment.Near;
			f.LineAlignment = StringAlignment.Center;
			f.Trimming = StringTrimming.EllipsisCharacter;
			return f;
		}
	}
}

namespace DevExpress.Utils.Drawing
{
	public class GraphicsCache : IDisposable
	{
		// Derived fonts live for the process, like the fonts of the controls they come from.
		static readonly Dictionary<Tuple<string, float, GraphicsUnit, FontStyle>, Font> fonts =
			new Dictionary<Tuple<string, float, GraphicsUnit, FontStyle>, Font>();
		readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();

		public GraphicsCache(Graphics graphics)
		{
			Graphics = graphics;
		}

		public Graphics Graphics { get; }

		public Font GetFont(Font font, FontStyle style)
		{
			if (font.Style == style)
				return font;
			var key = Tuple.Create(font.Name, font.Size, font.Unit, style);
			Font f;
			if (!fonts.TryGetValue(key, out f))
				fonts[key] = f = new Font(font.FontFamily, font.Size, style, font.Unit);
			return f;
		}

		public Brush GetSolidBrush(Color color)
		{
			SolidBrush b;
			if (!brushes.TryGetValue(color, out b))
				brushes[color] = b = new SolidBrush(color);
			return b;
		}

		public void DrawString(string text, Font font, Brush brush, Rectangle bounds, StringFormat format)
		{
			Graphics.DrawString(text, font, brush, bounds, format);
		}

		public void Dispose()
		{
			foreach (SolidBrush b in brushes.Values)
				b.Dispose();
			brushes.Clear();
		}
	}
}
