/*
 * A modal dialog that edits a Birth's place and time zone. The user types a filter to narrow the
 * country list, the chosen country fills the place list, and the chosen place fills the list of
 * members of its time-zone group. Selection passes from country to place to zone through the
 * SelectedCountry and SelectedPlace setters, and each setter rebuilds the next list. The ignore_*
 * flags mute change handlers while code rewrites a list or edit box. ShowDialog(Birth) takes a
 * snapshot first, and restores it along with the document's Changed flag when an edited birth
 * leaves without OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Evroren.Base.Gui;
using Evroren.Base.Astro;
using Evroren.Database.Data;

namespace Evroren.Database.Gui
{
	public class PlaceBrowser : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton bCancel;
		private DevExpress.XtraEditors.SimpleButton bOK;
		private Evroren.Base.Gui.ListBoxControlEx lbCountries;
		private DevExpress.XtraEditors.TextEdit eCountries;
		private DevExpress.XtraEditors.TextEdit ePlaces;
		private Evroren.Base.Gui.ListBoxControlEx lbPlaces;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private Evroren.Base.Gui.ListBoxControlEx lbTimeZones;

		/// <summary>
		/// Shared form set by Initialize. Instance returns null until Initialize has run.
		/// </summary>
		private static PlaceBrowser instance;

		/// <summary>
		/// The Birth edited in place while ShowDialog runs; it is null at other times.
		/// </summary>
		private Birth birth;
		/// <summary>
		/// Read by ShowDialog to enable the zone list, and by FillTimeZones to decide whether any
		/// zone is preselected.
		/// </summary>
		public bool TimeZoneSelectionEnabled = true;
		/// <summary>
		/// The document's Changed flag taken before the dialog opens, written back when edits are
		/// rolled back.
		/// </summary>
		private bool docChanged;
		/// <summary>
		/// Set when a place or zone choice writes into the birth. Only then does a non-OK result
		/// restore birthSave.
		/// </summary>
		private bool changed;

		private Birth birthSave = new Birth();

		private Country selectedCountry;
		private Place selectedPlace;

		public PlaceBrowser()
		{
			InitializeComponent();
		}

	#region Dispose/InitializeComponent

		#region Disposing support code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceBrowser));
			this.bCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bOK = new DevExpress.XtraEditors.SimpleButton();
			this.eCountries = new DevExpress.XtraEditors.TextEdit();
			this.ePlaces = new DevExpress.XtraEditors.TextEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.lbTimeZones = new Evroren.Base.Gui.ListBoxControlEx();
			this.lbPlaces = new Evroren.Base.Gui.ListBoxControlEx();
			this.lbCountries = new Evroren.Base.Gui.ListBoxControlEx();
			((System.ComponentModel.ISupportInitialize)(this.eCountries.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ePlaces.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lbTimeZones)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lbPlaces)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lbCountries)).BeginInit();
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
			// eCountries
			// 
			resources.ApplyResources(this.eCountries, "eCountries");
			this.eCountries.BackgroundImage = null;
			this.eCountries.EditValue = null;
			this.eCountries.Name = "eCountries";
			this.eCountries.Properties.AccessibleDescription = null;
			this.eCountries.Properties.AccessibleName = null;
			this.eCountries.Properties.AutoHeight = ((bool)(resources.GetObject("eCountries.Properties.AutoHeight")));
			this.eCountries.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("eCountries.Properties.Mask.AutoComplete")));
			this.eCountries.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("eCountries.Properties.Mask.BeepOnError")));
			this.eCountries.Properties.Mask.EditMask = resources.GetString("eCountries.Properties.Mask.EditMask");
			this.eCountries.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("eCountries.Properties.Mask.IgnoreMaskBlank")));
			this.eCountries.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("eCountries.Properties.Mask.MaskType")));
			this.eCountries.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("eCountries.Properties.Mask.PlaceHolder")));
			this.eCountries.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("eCountries.Properties.Mask.SaveLiteral")));
			this.eCountries.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("eCountries.Properties.Mask.ShowPlaceHolders")));
			this.eCountries.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("eCountries.Properties.Mask.UseMaskAsDisplayFormat")));
			this.eCountries.TextChanged += new System.EventHandler(this.eCountries_TextChanged);
			// 
			// ePlaces
			// 
			resources.ApplyResources(this.ePlaces, "ePlaces");
			this.ePlaces.BackgroundImage = null;
			this.ePlaces.EditValue = null;
			this.ePlaces.Name = "ePlaces";
			this.ePlaces.Properties.AccessibleDescription = null;
			this.ePlaces.Properties.AccessibleName = null;
			this.ePlaces.Properties.AutoHeight = ((bool)(resources.GetObject("ePlaces.Properties.AutoHeight")));
			this.ePlaces.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("ePlaces.Properties.Mask.AutoComplete")));
			this.ePlaces.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("ePlaces.Properties.Mask.BeepOnError")));
			this.ePlaces.Properties.Mask.EditMask = resources.GetString("ePlaces.Properties.Mask.EditMask");
			this.ePlaces.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("ePlaces.Properties.Mask.IgnoreMaskBlank")));
			this.ePlaces.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("ePlaces.Properties.Mask.MaskType")));
			this.ePlaces.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("ePlaces.Properties.Mask.PlaceHolder")));
			this.ePlaces.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("ePlaces.Properties.Mask.SaveLiteral")));
			this.ePlaces.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("ePlaces.Properties.Mask.ShowPlaceHolders")));
			this.ePlaces.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("ePlaces.Properties.Mask.UseMaskAsDisplayFormat")));
			this.ePlaces.TextChanged += new System.EventHandler(this.ePlaces_TextChanged);
			// 
			// labelControl1
			// 
			this.labelControl1.AccessibleDescription = null;
			this.labelControl1.AccessibleName = null;
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// labelControl2
			// 
			this.labelControl2.AccessibleDescription = null;
			this.labelControl2.AccessibleName = null;
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// labelControl3
			// 
			this.labelControl3.AccessibleDescription = null;
			this.labelControl3.AccessibleName = null;
			resources.ApplyResources(this.labelControl3, "labelControl3");
			this.labelControl3.Name = "labelControl3";
			// 
			// lbTimeZones
			// 
			this.lbTimeZones.AccessibleDescription = null;
			this.lbTimeZones.AccessibleName = null;
			this.lbTimeZones.AllowDrag = false;
			resources.ApplyResources(this.lbTimeZones, "lbTimeZones");
			this.lbTimeZones.BackgroundImage = null;
			this.lbTimeZones.Name = "lbTimeZones";
			this.lbTimeZones.DrawItemInterior += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lbTimeZones_DrawItemInterior);
			this.lbTimeZones.SelectedIndexChanged += new System.EventHandler(this.lbTimeZones_SelectedIndexChanged);
			// 
			// lbPlaces
			// 
			this.lbPlaces.AccessibleDescription = null;
			this.lbPlaces.AccessibleName = null;
			this.lbPlaces.AllowDrag = false;
			resources.ApplyResources(this.lbPlaces, "lbPlaces");
			this.lbPlaces.BackgroundImage = null;
			this.lbPlaces.Name = "lbPlaces";
			this.lbPlaces.DrawItemInterior += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lbPlaces_DrawItemInterior);
			this.lbPlaces.SelectedIndexChanged += new System.EventHandler(this.lbPlaces_SelectedIndexChanged);
			// 
			// lbCountries
			// 
			this.lbCountries.AccessibleDescription = null;
			this.lbCountries.AccessibleName = null;
			this.lbCountries.AllowDrag = false;
			resources.ApplyResources(this.lbCountries, "lbCountries");
			this.lbCountries.BackgroundImage = null;
			this.lbCountries.Name = "lbCountries";
			this.lbCountries.DrawItemInterior += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.lbCountries_DrawItemInterior);
			this.lbCountries.SelectedIndexChanged += new System.EventHandler(this.lbCountries_SelectedIndexChanged);
			// 
			// PlaceBrowser
			// 
			this.AcceptButton = this.bOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.Controls.Add(this.lbTimeZones);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.ePlaces);
			this.Controls.Add(this.lbPlaces);
			this.Controls.Add(this.eCountries);
			this.Controls.Add(this.lbCountries);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlaceBrowser";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.eCountries.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ePlaces.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lbTimeZones)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lbPlaces)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lbCountries)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	#endregion

		public static PlaceBrowser Instance
		{
			get { return instance; }
		}

		private Country SelectedCountry
		{
			get { return selectedCountry; }
			// Clearing the place empties the zone list. The place filter is blanked while muted,
			// so FillPlaces runs only once, from the line below.
			set
			{
				selectedCountry = value;
				SelectedPlace = null;

				ignore_ePlaces_TextChanged = true;
				ePlaces.Text = "";
				ignore_ePlaces_TextChanged = false;

				FillPlaces();
			}
		}

		private Place SelectedPlace
		{
			get { return selectedPlace; }
			// Every place change, including null, rebuilds the zone list.
			set
			{
				selectedPlace = value;
				FillTimeZones();
			}
		}

		public static void Initialize()
		{
			instance = new PlaceBrowser();
		}

		public DialogResult ShowDialog(Birth pbirth)
		{
			if (Base.Sys.Evroren.Instance != null)
			{
				this.LookAndFeel.Assign(Base.Sys.Evroren.Instance.WindowController.LookAndFeel);

				if (Base.Sys.Evroren.Instance.SelectedDocument != null)
					docChanged = Base.Sys.Evroren.Instance.SelectedDocument.Changed;
			}

			pbirth.CopyTo(birthSave);

			birth = pbirth;

			changed = false;

			ignore_eCountries_TextChanged = true;
			eCountries.Text = "";
			ignore_eCountries_TextChanged = false;

			FillCountries();

			// Preselects the birth's existing place. With initial_FillTimeZones set, the birth's
			// own zone is selected while its handler is muted, so nothing is written back.
			if (birth.Place != null)
			{
				initial_FillTimeZones = true;
				SelectedCountry = ((Place)birth.Place).Country;
				SelectedPlace = ((Place)birth.Place);
				initial_FillTimeZones = false;

				// The lists are synced while muted, so SetBirth is not called and changed stays
				// false.
				ignore_lbCountries_SelectedIndexChanged = true;
				lbCountries.SelectedItem = selectedCountry;
				ignore_lbCountries_SelectedIndexChanged = false;

				ignore_lbPlaces_SelectedIndexChanged = true;
				lbPlaces.SelectedItem = selectedPlace;
				ignore_lbPlaces_SelectedIndexChanged = false;
			}

			lbTimeZones.Enabled = TimeZoneSelectionEnabled;

			DialogResult result = ShowDialog();

			// Rolls back only if something was written and the user did not confirm.
			if (changed && result != DialogResult.OK)
			{
				birthSave.CopyTo(pbirth);
				if (Base.Sys.Evroren.Instance != null && Base.Sys.Evroren.Instance.SelectedDocument != null)
					Base.Sys.Evroren.Instance.SelectedDocument.Changed = docChanged;
			}

			birth = null;

			return result;
		}

		/// <summary>
		/// True only during ShowDialog's preselection, where FillTimeZones must not write a zone
		/// into the birth.
		/// </summary>
		private bool initial_FillTimeZones;

		private void FillCountries()
		{
			ignore_lbCountries_SelectedIndexChanged = true;

			lbCountries.BeginUpdate();
			lbCountries.Items.Clear();

			// Matching ignores case through ToUpper. The preferred country is the one whose match
			// starts earliest, and the first listed wins ties. For example, with filter "AN",
			// "Angola" (position 0) beats "France" (position 2).
			String filter = eCountries.Text.ToUpper();
			int addedIndex = 0;
			int prefIndex = -1;
			int prefPos = Int32.MaxValue;
			int pos;

			// With an empty filter every country is listed and prefIndex stays -1, so nothing is
			// selected.
			foreach (Country country in PlaceDatabase.Instance.Countries)
			{
				if (filter.Length > 0)
				{
					pos = country.DisplayName.ToUpper().IndexOf(filter);
					if (pos >= 0)
					{
						lbCountries.Items.Add(country);

						if (pos < prefPos)
						{
							prefIndex = addedIndex;
							prefPos = pos;
						}

						addedIndex++;
					}
				}
				else lbCountries.Items.Add(country);
			}

			// SelectedIndex is first reset while muted. It is then set after the flag is cleared,
			// so the handler fires once and cascades into SelectedCountry and FillPlaces. With no
			// preferred country the index does not change, so the country is cleared here.
			lbCountries.SelectedIndex = -1;
			lbCountries.EndUpdate();

			ignore_lbCountries_SelectedIndexChanged = false;
			lbCountries.SelectedIndex = prefIndex;
			if (prefIndex < 0) SelectedCountry = null;
		}

		private void FillPlaces()
		{
			ignore_lbPlaces_SelectedIndexChanged = true;

			lbPlaces.BeginUpdate();
			lbPlaces.Items.Clear();

			int prefIndex = -1;

			// With no country selected the place list stays empty and the place is cleared below.
			if (selectedCountry != null)
			{
				String filter = ePlaces.Text.ToUpper();
				int addedIndex = 0;
				int prefPos = Int32.MaxValue;
				int pos;

				foreach (Place place in selectedCountry.Places)
				{
					if (filter.Length > 0)
					{
						pos = place.Name.ToUpper().IndexOf(filter);
						if (pos >= 0)
						{
							lbPlaces.Items.Add(place);

							if (pos < prefPos)
							{
								prefIndex = addedIndex;
								prefPos = pos;
							}

							addedIndex++;
						}
					}
					else lbPlaces.Items.Add(place);
				}
			}

			lbPlaces.SelectedIndex = -1;
			lbPlaces.EndUpdate();

			ignore_lbPlaces_SelectedIndexChanged = false;
			lbPlaces.SelectedIndex = prefIndex;
			// With no preferred place the handler does not fire, so the place is cleared here.
			if (prefIndex < 0) SelectedPlace = null;
		}

		/// <summary>
		/// Lists every member of the selected place's time-zone group. Preference goes first to the
		/// birth's current zone, then, outside the initial fill, to the first zone of the same
		/// Type. When zone selection is disabled, or the birth has no zone, prefIndex stays -1.
		/// </summary>
		private void FillTimeZones()
		{
			ignore_lbTimeZones_SelectedIndexChanged = true;

			lbTimeZones.BeginUpdate();
			lbTimeZones.Items.Clear();

			int prefIndex = -1;

			// With no place the zone list is left empty.
			if (selectedPlace != null)
			{
				int index = 0;

				foreach (Database.Data.TimeZone timeZone in selectedPlace.TimeZone.Group.Members.Values)
				{
					lbTimeZones.Items.Add(timeZone);

					// The else-if pairs with the inner if. An exact match with the birth's zone
					// overrides an earlier same-Type pick. For example, if members are A (Type X)
					// and then B (the birth's zone, Type X), index 0 is picked first and then
					// replaced by 1.
					if (TimeZoneSelectionEnabled)
					if (timeZone == birth.TimeDesc.Zone)
					{
						prefIndex = index;

					} else if (!initial_FillTimeZones && prefIndex < 0 && birth.TimeDesc.Zone != null && timeZone.Type == ((Database.Data.TimeZone)birth.TimeDesc.Zone).Type)
					{
						prefIndex = index;
					}

					index++;
				}
			}

			// In the initial fill the index is set while muted. Otherwise the list is cleared here
			// and set after unmuting, so the handler applies the zone to the birth.
			lbTimeZones.SelectedIndex = initial_FillTimeZones ? prefIndex : -1;
			lbTimeZones.EndUpdate();

			ignore_lbTimeZones_SelectedIndexChanged = false;

			if (!initial_FillTimeZones)
				lbTimeZones.SelectedIndex = prefIndex;
		}

	#region Event handlers

		/// <summary>
		/// Draws the country's DisplayName inset by 2 pixels. Handled stops the default drawing.
		/// </summary>
		private void lbCountries_DrawItemInterior(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
		{
			System.Drawing.Rectangle rect = e.Bounds;
			rect.X += 2;
			e.Cache.DrawString(((Country)e.Item).DisplayName, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, e.Appearance.GetStringFormat());
			e.Handled = true;
		}

		/// <summary>
		/// Same drawing as for countries, using the place Name.
		/// </summary>
		private void lbPlaces_DrawItemInterior(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
		{
			System.Drawing.Rectangle rect = e.Bounds;
			rect.X += 2;
			e.Cache.DrawString(((Place)e.Item).Name, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), rect, e.Appearance.GetStringFormat());
			e.Handled = true;
		}

		private void lbTimeZones_DrawItemInterior(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
		{
			// Drawing is delegated to TimeZoneBrowser so both forms render zones the same way.
			Evroren.Database.Gui.TimeZoneBrowser.DrawItemInterior(e, false);
		}

		private bool ignore_eCountries_TextChanged;

		private void eCountries_TextChanged(object sender, System.EventArgs e)
		{
			if (ignore_eCountries_TextChanged) return;

			// Refiltering may pick another country, which cascades through places and zones.
			FillCountries();
		}

		private bool ignore_lbCountries_SelectedIndexChanged;

		private void lbCountries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ignore_lbCountries_SelectedIndexChanged) return;

			// SelectedItem is null when the index is -1, which clears the country and its places.
			SelectedCountry = ((Country)lbCountries.SelectedItem);
		}

		private bool ignore_ePlaces_TextChanged;

		private void ePlaces_TextChanged(object sender, System.EventArgs e)
		{
			if (ignore_ePlaces_TextChanged) return;

			FillPlaces();
		}

		private bool ignore_lbPlaces_SelectedIndexChanged;

		private void lbPlaces_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ignore_lbPlaces_SelectedIndexChanged) return;

			// The setter refills zones before SetBirth runs. That refill can already fire the zone
			// handler and write the time description.
			SelectedPlace = ((Place)lbPlaces.SelectedItem);

			// With no place, nothing is written and changed is left as it was.
			if (selectedPlace == null) return;

			selectedPlace.SetBirth(birth);

			changed = true;
		}

		private bool ignore_lbTimeZones_SelectedIndexChanged;

		private void lbTimeZones_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (ignore_lbTimeZones_SelectedIndexChanged) return;

			// An index of -1 writes nothing to the birth.
			if (lbTimeZones.SelectedItem == null) return;

			((Database.Data.TimeZone)lbTimeZones.SelectedItem).SetTimeDesc(birth.TimeDesc);

			changed = true;
		}

	#endregion
	}
}
