using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A font that marked-up text selects by a character ("@A"), and the drawing of such text.
	/// Markup: "@X" switches to font X; "~" starts a run that takes its width but is not drawn,
	/// ending at the next "~" or "$"; "$...$" after such a run is drawn over the run's start
	/// without advancing; "^n" sets a size step (n tenths larger, or smaller when negative);
	/// "%" before a number hides its leading zeros (keeping their width); "%%" is a literal "%".
	/// Text is drawn as glyph outlines, so it scales with any transform; at scale 1 the em is 12
	/// units.
	/// </summary>
	public class DisplayFont
	{
		/// <summary>The em size in drawing units at scale 1.</summary>
		public const float EmPerScale = 12f;
		const float RefSize = 100f;
		const int CacheLimit = 4000;

		static readonly Dictionary<char, DisplayFont> fonts = new Dictionary<char, DisplayFont>();
		static readonly Graphics measurer = Graphics.FromImage(new Bitmap(1, 1));
		static readonly StringFormat format;
		static readonly DisplayFont plain;

		readonly FontFamily family;
		readonly FontStyle style;
		readonly float scale;
		readonly PointF offset;
		readonly Font refFont;
		readonly float ascent, descent;
		// where GraphicsPath.AddString puts the baseline below the path origin, in ems: the cell
		// ascent for TrueType fonts, less for some Type 1 fonts under libgdiplus
		readonly float pathBaseline;
		readonly bool substituteSymbols;
		readonly Dictionary<string, float> widths = new Dictionary<string, float>();
		readonly Dictionary<string, GraphicsPath> paths = new Dictionary<string, GraphicsPath>();

		static DisplayFont()
		{
			format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			plain = new DisplayFont("DejaVu Sans", FontStyle.Regular, 1f, PointF.Empty);
			new DisplayFont('1', "DejaVu Sans", FontStyle.Bold, 1f, PointF.Empty);
			new DisplayFont('2', "DejaVu Sans", FontStyle.Regular, 0.9f, PointF.Empty);
			new DisplayFont('3', "DejaVu Sans", FontStyle.Bold, 1f, PointF.Empty);
		}

		/// <summary>
		/// Registers a font under <paramref name="id"/> (replacing an earlier one). A family that
		/// is not installed is replaced by the one fontconfig offers. <paramref name="scale"/> is
		/// the size relative to the other fonts, <paramref name="offset"/> a shift in ems.
		/// </summary>
		public DisplayFont(char id, string familyName, FontStyle style, float scale, PointF offset)
			: this(familyName, style, scale, offset)
		{
			fonts[id] = this;
		}

		DisplayFont(string familyName, FontStyle style, float scale, PointF offset)
		{
			family = new FontFamily(familyName);
			if (!family.IsStyleAvailable(style))
				style = FontStyle.Regular;
			this.style = style;
			this.scale = scale;
			this.offset = offset;
			refFont = new Font(family, RefSize, style, GraphicsUnit.Pixel);
			float em = family.GetEmHeight(style);
			ascent = family.GetCellAscent(style) / em;
			descent = family.GetCellDescent(style) / em;
			using (GraphicsPath h = new GraphicsPath())
			{
				h.AddString("H", family, (int)style, RefSize, PointF.Empty, format);
				pathBaseline = h.PointCount > 0 ? h.GetBounds().Bottom / RefSize : ascent;
			}
			// A missing symbol font loses its own glyphs (the moon phases sit on 'y'..'|'), so
			// these are mapped to Unicode shapes.
			substituteSymbols = !string.Equals(family.Name, familyName, StringComparison.OrdinalIgnoreCase)
				&& familyName.IndexOf("Symbol", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// Draws marked-up <paramref name="text"/> in the current units of <paramref name="g"/>.
		/// The text box lies at (x, y) as the alignments say: Near starts there, Far ends there.
		/// A non-null <paramref name="outlinePen"/> strokes the glyphs before they are filled.
		/// </summary>
		public static void DrawString(Graphics g, string text, Brush brush, float x, float y, float scale,
			StringAlignment hAlign, StringAlignment vAlign, Pen outlinePen)
		{
			if (string.IsNullOrEmpty(text) || (brush == null && outlinePen == null))
				return;
			float width, asc, desc;
			List<Run> runs = Layout(text, scale, out width, out asc, out desc);
			float left = hAlign == StringAlignment.Near ? x : hAlign == StringAlignment.Center ? x - width / 2 : x - width;
			float top = vAlign == StringAlignment.Near ? y : vAlign == StringAlignment.Center ? y - (asc + desc) / 2 : y - (asc + desc);
			float baseline = top + asc;

			using (GraphicsPath path = new GraphicsPath())
			{
				foreach (Run run in runs)
				{
					if (!run.Visible)
						continue;
					DisplayFont f = run.Font;
					float k = run.Em / RefSize;
					using (GraphicsPath glyphs = (GraphicsPath)f.GetPath(run.Text).Clone())
					using (Matrix m = new Matrix(k, 0, 0, k,
						left + run.X + f.offset.X * run.Em,
						baseline - f.pathBaseline * run.Em + f.offset.Y * run.Em))
					{
						if (glyphs.PointCount == 0)
							continue;
						glyphs.Transform(m);
						path.AddPath(glyphs, false);
					}
				}
				if (path.PointCount == 0)
					return;
				if (outlinePen != null)
					g.DrawPath(outlinePen, path);
				if (brush != null)
					g.FillPath(brush, path);
			}
		}

		/// <summary>
		/// The size of marked-up <paramref name="text"/> drawn at <paramref name="scale"/>, in the
		/// units DrawString uses.
		/// </summary>
		public static SizeF MeasureString(Graphics g, string text, float scale)
		{
			if (string.IsNullOrEmpty(text))
				return SizeF.Empty;
			float width, asc, desc;
			Layout(text, scale, out width, out asc, out desc);
			return new SizeF(width, asc + desc);
		}

		/// <summary>A piece of text in one font and size, placed at X from the text's start.</summary>
		class Run
		{
			public DisplayFont Font;
			public float Em;
			public string Text;
			public bool Visible;
			public float X;
		}

		static List<Run> Layout(string text, float scale, out float width, out float asc, out float desc)
		{
			List<Run> runs = new List<Run>();
			StringBuilder sb = new StringBuilder();
			DisplayFont font = plain, savedFont = plain;
			int step = 0, savedStep = 0;
			int mode = 0;               // 0 drawn, 1 hidden run ("~"), 2 overlay ("$")
			bool hide = false;          // a leading zero after "%"
			bool zeros = false;
			float x = 0, runStart = 0, ox = 0, a = 0, d = 0;

			Action flush = () =>
			{
				if (sb.Length == 0)
					return;
				string s = sb.ToString();
				sb.Length = 0;
				float em = EmPerScale * scale * font.scale * Math.Max(0.1f, 1f + 0.1f * step);
				float w = font.GetWidth(s) * em / RefSize;
				Run run = new Run { Font = font, Em = em, Text = s, Visible = mode != 1 && !hide };
				if (mode == 2)
				{
					run.X = ox;
					ox += w;
				}
				else
				{
					run.X = x;
					x += w;
					a = Math.Max(a, font.ascent * em);
					d = Math.Max(d, font.descent * em);
				}
				runs.Add(run);
			};

			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				char next = i + 1 < text.Length ? text[i + 1] : '\0';
				DisplayFont nf;
				int ns;
				if (c == '@' && fonts.TryGetValue(next, out nf))
				{
					flush();
					font = nf;
					i++;
				}
				else if (c == '~' && mode != 2)
				{
					flush();
					if (mode == 1)
						mode = 0;
					else
					{
						mode = 1;
						runStart = x;
					}
				}
				else if (c == '$' && mode == 1)
				{
					flush();
					mode = 2;
					ox = runStart;
					savedFont = font;
					savedStep = step;
				}
				else if (c == '$' && mode == 2)
				{
					flush();
					mode = 0;
					font = savedFont;
					step = savedStep;
				}
				else if (c == '^' && ParseStep(text, ref i, out ns))
				{
					flush();
					step = ns;
				}
				else if (c == '%' && next != '%')
				{
					flush();
					zeros = true;
				}
				else
				{
					if (c == '%')
						i++;
					bool h = false;
					if (zeros)
					{
						if (c == '0' && char.IsDigit(next))
							h = true;
						else
							zeros = false;
					}
					if (h != hide)
					{
						flush();
						hide = h;
					}
					sb.Append(c);
				}
			}
			flush();
			width = x;
			asc = a;
			desc = d;
			return runs;
		}

		/// <summary>Reads the "[+-]digits" after the '^' at <paramref name="i"/>, and moves i to its last character.</summary>
		static bool ParseStep(string text, ref int i, out int step)
		{
			int pos = i + 1, p = pos;
			step = 0;
			if (p < text.Length && (text[p] == '-' || text[p] == '+'))
				p++;
			int digits = p;
			while (p < text.Length && char.IsDigit(text[p]))
				p++;
			if (p == digits)
				return false;
			step = int.Parse(text.Substring(pos, p - pos).TrimStart('+'), System.Globalization.CultureInfo.InvariantCulture);
			i = p - 1;
			return true;
		}

		float GetWidth(string s)
		{
			float w;
			if (widths.TryGetValue(s, out w))
				return w;
			if (widths.Count > CacheLimit)
				widths.Clear();
			w = measurer.MeasureString(Substitute(s), refFont, PointF.Empty, format).Width;
			widths[s] = w;
			return w;
		}

		GraphicsPath GetPath(string s)
		{
			GraphicsPath p;
			if (paths.TryGetValue(s, out p))
				return p;
			if (paths.Count > CacheLimit)
			{
				foreach (GraphicsPath old in paths.Values)
					old.Dispose();
				paths.Clear();
			}
			p = new GraphicsPath();
			p.AddString(Substitute(s), family, (int)style, RefSize, PointF.Empty, format);
			paths[s] = p;
			return p;
		}

		string Substitute(string s)
		{
			if (!substituteSymbols)
				return s;
			// new moon, first quarter, full moon, last quarter
			return s.Replace('y', '\u25CF').Replace('z', '\u25D0').Replace('{', '\u25CB').Replace('|', '\u25D1');
		}
	}
}
