using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Astro;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// Shows a TimeDesc (its zone and time kind) or a Birth (its place, location, date and time), as Items
	/// selects, and follows the object's DataChanged. Its button opens the place database's time-zone
	/// browser over a TimeDesc, or its place browser over a Birth when Items has Place.
	/// </summary>
	public class DateTimeControl : Control
	{
		private readonly Label label = new Label();
		private readonly Button button = new Button();
		private object dataObject;
		private int lineCount;
		private DateTimeItems items = DateTimeItems.All;

		public DateTimeControl()
		{
			label.AutoSize = false;
			label.AutoEllipsis = true;
			button.Text = "...";
			button.UseVisualStyleBackColor = true;
			button.Click += button_Click;
			Controls.Add(label);
			Controls.Add(button);
			UpdateContent();
		}

		protected override Size DefaultSize { get { return new Size(200, 40); } }

		/// <summary>The shown object: a TimeDesc, a Birth, or null.</summary>
		public object DataObject
		{
			get { return dataObject; }
			set
			{
				Attach(false);
				dataObject = value;
				Attach(true);
				UpdateContent();
			}
		}

		public DateTimeItems Items
		{
			get { return items; }
			set { items = value; UpdateContent(); }
		}

		private bool Has(DateTimeItems item) { return (items & item) != 0; }

		private void Attach(bool attach)
		{
			TimeDesc timeDesc = dataObject as TimeDesc;
			Birth birth = dataObject as Birth;
			if (timeDesc != null)
			{
				if (attach) timeDesc.DataChanged += ObjectDataChanged;
				else timeDesc.DataChanged -= ObjectDataChanged;
			}
			else if (birth != null)
			{
				if (attach) birth.DataChanged += ObjectDataChanged;
				else birth.DataChanged -= ObjectDataChanged;
			}
		}

		private void ObjectDataChanged(object sender)
		{
			if (!IsDisposed)
				UpdateContent();
		}

		private static void AddLine(List<string> lines, string text)
		{
			if (!string.IsNullOrEmpty(text) && !lines.Contains(text))
				lines.Add(text);
		}

		/// <summary>The browser the button opens: true for places, false for zones, null for none.</summary>
		private bool? Browser
		{
			get
			{
				if (dataObject is Birth)
					return Has(DateTimeItems.Place) ? true : Has(DateTimeItems.TimeZone) ? false : (bool?)null;
				if (dataObject is TimeDesc && Has(DateTimeItems.TimeZone))
					return false;
				return null;
			}
		}

		private void UpdateContent()
		{
			List<string> lines = new List<string>();
			TimeDesc timeDesc = dataObject as TimeDesc;
			Birth birth = dataObject as Birth;
			if (timeDesc != null)
			{
				if (Has(DateTimeItems.TimeZone))
					AddLine(lines, timeDesc.ZoneDisplayName);
				if (Has(DateTimeItems.Time))
					AddLine(lines, timeDesc.ToLongString());
			}
			else if (birth != null)
			{
				if (Has(DateTimeItems.Place))
				{
					AddLine(lines, birth.PlaceDisplayName);
					if (birth.Location != null)
						AddLine(lines, birth.Location.ToString());
				}
				if (Has(DateTimeItems.Date) && Has(DateTimeItems.Time))
					AddLine(lines, birth.ToLongDateAndTimeString());
				else if (Has(DateTimeItems.Date) && birth.Date != null)
					AddLine(lines, birth.Date.ToLongString());
				if (Has(DateTimeItems.TimeZone) && birth.TimeDesc != null)
					AddLine(lines, birth.TimeDesc.ZoneDisplayName);
			}
			label.Text = string.Join(Environment.NewLine, lines.ToArray());
			lineCount = lines.Count;
			button.Visible = Browser != null;
			button.Enabled = Birth.PlaceDatabase != null;
			PerformLayout();
		}

		private void button_Click(object sender, EventArgs e)
		{
			IPlaceDatabase db = Birth.PlaceDatabase;
			bool? places = Browser;
			if (db == null || places == null)
				return;
			Birth birth = dataObject as Birth;
			if (places.Value)
				db.ShowPlaceBrowser(birth);
			else
				db.ShowTimeZoneBrowser(birth != null ? birth.TimeDesc : (TimeDesc)dataObject);
			UpdateContent();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			Size client = ClientSize;
			int bw = Browser != null ? Math.Min(28, client.Width) : 0;
			button.SetBounds(client.Width - bw, 0, bw, Math.Min(client.Height, Font.Height + 10));
			label.SetBounds(0, 0, Math.Max(0, client.Width - bw - (bw > 0 ? 4 : 0)), client.Height);
			// lines that do not fit are cut at the bottom, the first ones (zone, place) stay
			label.TextAlign = lineCount * label.Font.Height <= client.Height ? ContentAlignment.MiddleLeft : ContentAlignment.TopLeft;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			PerformLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Attach(false);
				dataObject = null;
			}
			base.Dispose(disposing);
		}
	}
}
