/*
 * Modal dialog that lets the user pick a time zone for a TimeDesc, with a text box that filters
 * the list. ShowDialog saves a copy of the TimeDesc and the selected document's Changed flag, each
 * list selection writes the zone into the TimeDesc at once, and a result other than OK after a
 * change restores both. FillZones rebuilds the list from PlaceDatabase.Instance.TimeZoneGroups,
 * keeping whole groups that have any matching member and selecting the best match. Two ignore
 * flags keep the handlers quiet while the code itself sets the text or the selection. One shared
 * instance is created by Initialize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Base.Astro;
using Evroren.Database.Data;
using TimeZone = Evroren.Database.Data.TimeZone;

namespace Evroren.Database.Gui {
	public class TimeZoneBrowser : XtraForm {

		private System.ComponentModel.IContainer components;
		private SimpleButton bCancel;
		private SimpleButton bOK;
		private ListBoxControlEx lbZones;
		private TextEdit eZones;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeZoneBrowser));
			this.bCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bOK = new DevExpress.XtraEditors.SimpleButton();
			this.lbZones = new ListBoxControlEx();
			this.eZones = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.lbZones)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eZones.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.AccessibleDescription = null;
			this.bCancel.AccessibleName = null;
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.BackgroundImage = null;
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Name = "bCancel";
			// 
			// bOK
			// 
			this.bOK.AccessibleDescription = null;
			this.bOK.AccessibleName = null;
			resources.ApplyResources(this.bOK, "bOK");
			this.bOK.BackgroundImage = null;
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Name = "bOK";
			// 
			// lbZones
			// 
			this.lbZones.AccessibleDescription = null;
			this.lbZones.AccessibleName = null;
			this.lbZones.AllowDrag = false;
			resources.ApplyResources(this.lbZones, "lbZones");
			this.lbZones.BackgroundImage = null;
			this.lbZones.Name = "lbZones";
			this.lbZones.DrawItemInterior += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.listBox_DrawItemInterior);
			this.lbZones.SelectedIndexChanged += new System.EventHandler(this.lbZones_SelectedIndexChanged);
			// 
			// eZones
			// 
			resources.ApplyResources(this.eZones, "eZones");
			this.eZones.BackgroundImage = null;
			this.eZones.EditValue = null;
			this.eZones.Name = "eZones";
			this.eZones.Properties.AccessibleDescription = null;
			this.eZones.Properties.AccessibleName = null;
			this.eZones.Properties.AutoHeight = ((bool)(resources.GetObject("eZones.Properties.AutoHeight")));
			this.eZones.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("eZones.Properties.Mask.AutoComplete")));
			this.eZones.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("eZones.Properties.Mask.BeepOnError")));
			this.eZones.Properties.Mask.EditMask = resources.GetString("eZones.Properties.Mask.EditMask");
			this.eZones.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("eZones.Properties.Mask.IgnoreMaskBlank")));
			this.eZones.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("eZones.Properties.Mask.MaskType")));
			this.eZones.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("eZones.Properties.Mask.PlaceHolder")));
			this.eZones.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("eZones.Properties.Mask.SaveLiteral")));
			this.eZones.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("eZones.Properties.Mask.ShowPlaceHolders")));
			this.eZones.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("eZones.Properties.Mask.UseMaskAsDisplayFormat")));
			this.eZones.TextChanged += new System.EventHandler(this.eZones_TextChanged);
			// 
			// TimeZoneBrowser
			// 
			this.AcceptButton = this.bOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.Controls.Add(this.eZones);
			this.Controls.Add(this.lbZones);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TimeZoneBrowser";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.lbZones)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eZones.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Null until Initialize is called.
		/// </summary>
		private static TimeZoneBrowser instance;
		public static TimeZoneBrowser Instance {
			get { return instance; }
		}

		public static void Initialize() {
			instance = new TimeZoneBrowser();
		}

		/// <summary>
		/// Reused copy of the TimeDesc as it was when the dialog opened, used to undo changes.
		/// </summary>
		TimeDesc timeDescSave = new TimeDesc();
		TimeDesc timeDesc;
		bool docChanged;
		/// <summary>
		/// Set by any handled list selection, since selecting a zone already changes the TimeDesc.
		/// </summary>
		bool changed;

		public TimeZoneBrowser() {
			InitializeComponent();
		}

		public DialogResult ShowDialog(TimeDesc timedesc) {
			if (Evroren.Base.Sys.Evroren.Instance != null) {
				LookAndFeel.Assign (Evroren.Base.Sys.Evroren.Instance.WindowController.LookAndFeel);
				if (Evroren.Base.Sys.Evroren.Instance.SelectedDocument != null)
					docChanged = Evroren.Base.Sys.Evroren.Instance.SelectedDocument.Changed;
			}

			timedesc.CopyTo (timeDescSave);
			timeDesc = timedesc;
			changed = false;
			ignore_eZones_TextChanged = true;
			eZones.Text = "";
			ignore_eZones_TextChanged = false;
			FillZones();
			ignore_lbZones_SelectedIndexChanged = true;
			// The initial selection is made with the handler suppressed, so opening the dialog
			// alone does not count as a change.
			lbZones.SelectedItem = timeDesc.Zone;
			ignore_lbZones_SelectedIndexChanged = false;
			
			DialogResult dr = ShowDialog();
			if (changed && dr != DialogResult.OK) {
				timeDescSave.CopyTo (timedesc);
				if (Evroren.Base.Sys.Evroren.Instance != null && Evroren.Base.Sys.Evroren.Instance.SelectedDocument != null)
					Evroren.Base.Sys.Evroren.Instance.SelectedDocument.Changed = docChanged;
			}
			// Cleared so no later selection event writes into the caller's TimeDesc.
			timeDesc = null;
			return dr;
		}

		bool ignore_eZones_TextChanged;
		bool ignore_lbZones_SelectedIndexChanged;

		/// <summary>
		/// A code match scores its position in the code and a name match its position plus 10, and
		/// the lowest score wins, ties keeping the earlier zone: with text "EST", code "EST" scores
		/// 0 while a name with "EST" at position 3 scores 13. Codes are compared without
		/// upper-casing, names upper-cased.
		/// </summary>
		void FillZones() {
			ignore_lbZones_SelectedIndexChanged = true;
			lbZones.BeginUpdate();
			lbZones.Items.Clear();
			string text = eZones.Text.ToUpper();
			int addedIndex = 0;
			int showIndex = -1;
			int bestScore = int.MaxValue;
			foreach (TimeZoneGroup group in PlaceDatabase.Instance.TimeZoneGroups) {
				bool show = true;
				if (text.Length > 0) {
					// Counts the list index each member would get, which is kept only if the group
					// ends up shown.
					int grpIndex = addedIndex;
					bool grpfound = false;
					foreach (TimeZone zone in group.Members.Values) {
						int score = zone.Code.IndexOf(text);
						if (score < 0) {
							score = zone.Name.ToUpper().IndexOf(text);
							if (score >= 0)
								score += 10;
						}
						if (score >= 0) {
							grpfound = true;
							if (score < bestScore) {
								showIndex = grpIndex;
								bestScore = score;
							}
						}
						grpIndex += 1;
					}
					if (grpfound)
						addedIndex = grpIndex;
					else
						show = false;
				}
				if (show)
					foreach (TimeZone zone in group.Members.Values)
						lbZones.Items.Add (zone);
			}
			// The best match is selected after the handler is turned back on, so a non-empty
			// filter writes that zone into the TimeDesc and marks it changed; with empty text
			// showIndex stays -1 and nothing is selected.
			lbZones.SelectedIndex = -1;
			lbZones.EndUpdate();
			ignore_lbZones_SelectedIndexChanged = false;
			lbZones.SelectedIndex = showIndex;
		}

		/// <summary>
		/// With indent set, group members after the first move 30 pixels right. Delta -530 draws
		/// "-" then "05:30"; zero draws no sign; mean solar zones draw no offset but skip the same
		/// 48 pixels (8 plus 40) so codes line up.
		/// </summary>
		public static void DrawItemInterior(ListBoxDrawItemEventArgs e, bool indent) {
			TimeZone zone = (TimeZone) e.Item;
			Brush brush = e.Appearance.GetForeBrush(e.Cache);
			Rectangle bounds = e.Bounds;
			bounds.X += 2;
			if (indent) {
				if (zone != zone.Group.Members.Values[0]) {
					bounds.X += 30;
				}
			}
			if (zone.Delta > -9000) {
				if (zone.Delta != 0) {
					e.Cache.DrawString((zone.Delta >= 0) ? "+" : "-", e.Appearance.Font,
						brush, bounds, e.Appearance.GetStringFormat());
				}
				bounds.X += 8;
				string str = string.Format("{0:00}:{1:00}", Math.Abs(zone.Delta)/100,
					Math.Abs(zone.Delta)%100);
				e.Cache.DrawString(str, e.Appearance.Font, brush, bounds,
					e.Appearance.GetStringFormat());
				bounds.X += 40;
			} else {
				bounds.X += 48;
			}
			Font fnt = e.Cache.GetFont(e.Appearance.Font, FontStyle.Bold);
			e.Cache.DrawString(zone.Code, fnt, brush, bounds,
				e.Appearance.GetStringFormat());
			bounds.X += 50;
			e.Cache.DrawString(zone.Name, e.Appearance.Font, brush, bounds,
				e.Appearance.GetStringFormat());
			e.Handled = true;
		}

		private void listBox_DrawItemInterior (object sender, ListBoxDrawItemEventArgs e) {
			DrawItemInterior (e, true);
		}

		private void eZones_TextChanged(object sender, EventArgs e) {
			if (ignore_eZones_TextChanged)
				return;
			FillZones();
		}

		private void lbZones_SelectedIndexChanged(object sender, EventArgs e) {
			if (ignore_lbZones_SelectedIndexChanged)
				return;
			// An empty selection leaves the TimeDesc and the changed flag as they are.
			if (lbZones.SelectedItem == null)
				return;
			((TimeZone) lbZones.SelectedItem).SetTimeDesc (timeDesc);
			changed = true;
		}
	}
}
