/*
 * Defines chart items that produce text or images for a chart view: a fixed string looked up as a
 * resource with the raw value as fallback, fields of the current horoscope's birth data, a value
 * computed from the horoscope, a bitmap from the preset image folder, and a whole horoscope view
 * drawn at a scale. Text items feed GetText to ChartTextBase.Draw, the image item feeds GetImage
 * to ChartImageBase.Draw, and the embedded view calls BeginDraw and EndDraw from ChartMediaItem
 * itself. Lookups and loading happen in property setters, so drawing only returns what was cached.
 */
using System;
using System.Drawing;
using Evroren.Base.Common;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Standard.Gui;
using Evroren.Standard.Astro;

namespace DradaVan
{
	/* Horoscope text */

    [Options("Look")]
    public class ChartText : ChartTextBase
	{
		/* Public Fields */

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				// The resource lookup runs once per assignment; when no resource exists for the
				// value, the value itself is displayed.
				displayText = MainForm.GetResourceString(value);
				if (displayText == null)
					displayText = value;
			}
		}

		/* Protected Methods */

		protected override string GetText(ChartView view)
		{
			return displayText;
		}

		/* Private Fields */

		private string text;
		private string displayText;
    }

	/* Birth data */

    [Options("Look")]
    public class ChartBirthData : ChartTextBase
	{
		/* Public Fields */

		public ChartBirthComponent Component;

		/* Protected Methods */

		protected override string GetText(ChartView view)
		{
			// Any component without a case returns null, which ChartTextBase.Draw treats as
			// nothing to draw.
			switch (Component)
			{
				case ChartBirthComponent.Date:
					return view.CurHoroscope.Birth.Date.ToString();
				case ChartBirthComponent.DateLong:
					return view.CurHoroscope.Birth.Date.ToLongString();
				case ChartBirthComponent.Time:
					return Time.ToSymbolString(view.CurHoroscope.Birth.Time);
				case ChartBirthComponent.TimeShort:
					return Time.ToShortSymbolString(view.CurHoroscope.Birth.Time);
				case ChartBirthComponent.TimeDesc:
					return view.CurHoroscope.Birth.TimeDesc.ToLongString();
				case ChartBirthComponent.Location:
					return view.CurHoroscope.Birth.Location.ToString();
				case ChartBirthComponent.Place:
					return view.CurHoroscope.Birth.PlaceDisplayName;
				default:
					return null;
			}
		} 
	}

    [Options("Look")]
    public class ChartHoroscopeData : ChartTextBase
	{
		/* Public Fields */

		public ChartHoroscopeComponent Component;
		public bool ComponentName;

		/* Protected Methods */

		protected override string GetText(ChartView view)
		{
			string text = null;
			// Any component other than RAMC leaves text null, so the item is skipped when drawing.
			switch (Component)
			{
				case ChartHoroscopeComponent.RAMC:
					text = Angle.ToTimeSymbolString(Element.GetHouseCalc(view.CurHoroscope).RAMC);
					break;
			}
			return text;
		}
    }

	/* Image */

    [Options("Look")]
    public class ChartImage : ChartImageBase
	{
		/* Public Fields */

		public string Image
		{
			get { return imagePath; }
			set
			{
				// Setting the path always disposes and drops the old bitmap first, so a path that
				// fails to load leaves no image.
				imagePath = value;
				if (image != null)
					image.Dispose();
				image = null;
				// The language subfolder is tried first and the shared folder second, e.g.
				// "logo.png" gives PresetDirectory\images\<language>\logo.png, then
				// PresetDirectory\images\logo.png; backslashes become the platform separator, and
				// load errors are swallowed.
				string dir = Options.Look.PresetDirectory + "\\images\\";
				try { image = new Bitmap((dir + Config.Language + "\\" + value).Replace('\\', System.IO.Path.DirectorySeparatorChar)); }
				catch (Exception) {}
				if (image == null)
					try { image = new Bitmap((dir + value).Replace('\\', System.IO.Path.DirectorySeparatorChar)); }
					catch (Exception) {}
			}
		}

		/* Protected Methods */

		protected override Image GetImage(ChartView view)
		{
			return image;
		}

		/* Private Fields */

		private string imagePath;
		private Image image;
    }

	/* Embedded horoscope view */

    [Options("Look")]
    public class ChartEmbeddedView : ChartMediaItem
	{
		/* Public Fields */

		public string ViewType
		{
			get { return embView == null ? null : embView.Type.FullName; }
			set
			{
				// An unknown type name leaves embView null, so the getter returns null and Draw
				// does nothing.
				HoroscopeViewType view_type = HoroscopeViewType.GetType(value);
				embView = view_type == null ? null : view_type.CreateInstance();
			}
		}

		public float Scale;

		/* Public Methods */

		public override void Draw(ChartView view)
		{
			if (embView == null)
				return;
			
			float posx, posy;
			BeginDraw(view, out posx, out posy);
			
			view.Graphics.TranslateTransform(posx, posy);
			view.Graphics.ScaleTransform(Scale, Scale);
			// A 1,000,000-unit square is passed as the layout rectangle, so size is set by the
			// Scale transform above rather than by a bound.
			RectangleF rect = new RectangleF(0, 0, 1000000, 1000000);

			// The horoscope is reassigned on every draw so the embedded view follows the chart
			// view's current horoscope.
			embView.Horoscope = view.CurHoroscope;
			embView.Draw(view.Graphics, rect, view.DrawMode);

			// EndDraw resets to ChartTransform, undoing both the translation and the scaling
			// applied above.
			EndDraw(view);
		}

		/* Private Fields */

		private Evroren.Base.Gui.HoroscopeView embView;
    }
}
