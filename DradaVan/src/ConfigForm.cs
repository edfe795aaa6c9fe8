/*
 * A settings dialog that shows a live chart preview of a given horoscope and lets the user pick
 * which elements, relationships and aspects the chart, positions and aspects views show, along
 * with theme, house system, quit mode, time zone and birth place. The constructor binds the list
 * editors to the view types on HoroscopeView, builds the preview chart view, and fills the combo
 * boxes and radio group while ignore_Events is set. After that, each selection handler writes
 * straight into global settings objects. The preview rescales whenever previewPanel resizes. On
 * close, a FormClosed handler detaches the birth time handler, unbinds every editor and releases
 * the preview view.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

using Evroren.Base.Astro;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Base.Common;
using Evroren.Database;
using Evroren.Database.Gui;
using Evroren.Standard.Astro;
using Evroren.Standard.Gui;
using HoroscopeView = Evroren.Standard.Gui.HoroscopeView;

namespace DradaVan
{
	/// <summary>
	/// Within this class, OK and Cancel only set DialogResult. Nothing here restores settings that
	/// the selection handlers have already written.
	/// </summary>
	public class ConfigForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.PanelControl previewPanel;
        /// <summary>
        /// Holds three tabs. The first is the chart, with its elements, related elements and
        /// relationships lists. The second holds the positions elements and the third the aspects
        /// elements and aspects.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl elemTabs;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        /// <summary>
        /// Each of the six list editors is bound in the constructor to one entity type list reached
        /// through HoroscopeView, and set back to null when the form closes.
        /// </summary>
        private Evroren.Base.Gui.EntityTypeListEditor positionsElements;
        private Evroren.Base.Gui.EntityTypeListEditor chartElements;
        private Evroren.Base.Gui.EntityTypeListEditor chartRelationships;
        private Evroren.Base.Gui.EntityTypeListEditor chartRelatedElements;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl3;
        private Evroren.Base.Gui.EntityTypeListEditor aspectsElements;
        private Evroren.Base.Gui.EntityTypeListEditor aspectsAspects;
        /// <summary>
        /// Edits the time zone and time of the birth time description. It is enabled only while the
        /// custom time zone option (index 1) is selected.
        /// </summary>
        private DateTimeControl eTimeDesc;
        private DevExpress.XtraEditors.LabelControl lTimeZone;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.GroupControl gcTimeZone;
        private DevExpress.XtraEditors.RadioGroup rgTimeZone;
        private DevExpress.XtraEditors.SimpleButton bCancel;
        private DevExpress.XtraEditors.SimpleButton bOK;
        private DevExpress.XtraEditors.GroupControl gcLocation;
        /// <summary>
        /// Bound to horo.Birth and set to show date, time and place items, so edits here change the
        /// passed horoscope's birth data.
        /// </summary>
        private DateTimeControl eLocation;
        private DevExpress.XtraEditors.ComboBoxEdit cbTheme;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.ComboBoxEdit cbHouseSystem;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit cbQuitMode;
        private DevExpress.XtraEditors.SimpleButton bHelp;

        /// <summary>
        /// Passed to the canvas as AntialiasDelay.
        /// </summary>
        const Single c_AntialiasDelay = 5f;
        /// <summary>
        /// Reference sizes used by SetScreenScale: height applies when the panel is landscape or
        /// square, width when it is portrait.
        /// </summary>
        const Single c_ReferenceScreenHeight = 1024f;
        const Single c_ReferenceScreenWidth = 1050f;

        /// <summary>
        /// Created from ChartViewType and owned by this form. It is released in the FormClosed
        /// handler.
        /// </summary>
        ChartView chartView;
        static bool dialogPosSet;
        /// <summary>
        /// Any new handler that writes to settings should check this flag first. Otherwise the
        /// constructor's initial selections would write the loaded values back out while they are
        /// still being set.
        /// </summary>
        bool ignore_Events;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.chartRelatedElements = new Evroren.Base.Gui.EntityTypeListEditor();
            this.chartRelationships = new Evroren.Base.Gui.EntityTypeListEditor();
            this.splitContainerControl3 = new DevExpress.XtraEditors.SplitContainerControl();
            this.aspectsElements = new Evroren.Base.Gui.EntityTypeListEditor();
            this.aspectsAspects = new Evroren.Base.Gui.EntityTypeListEditor();
            this.previewPanel = new DevExpress.XtraEditors.PanelControl();
            this.elemTabs = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.chartElements = new Evroren.Base.Gui.EntityTypeListEditor();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.positionsElements = new Evroren.Base.Gui.EntityTypeListEditor();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.eTimeDesc = new Evroren.Base.Gui.DateTimeControl();
            this.lTimeZone = new DevExpress.XtraEditors.LabelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.gcTimeZone = new DevExpress.XtraEditors.GroupControl();
            this.rgTimeZone = new DevExpress.XtraEditors.RadioGroup();
            this.bCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bOK = new DevExpress.XtraEditors.SimpleButton();
            this.gcLocation = new DevExpress.XtraEditors.GroupControl();
            this.eLocation = new Evroren.Base.Gui.DateTimeControl();
            this.cbTheme = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.cbHouseSystem = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.cbQuitMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.bHelp = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl3)).BeginInit();
            this.splitContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.elemTabs)).BeginInit();
            this.elemTabs.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.xtraTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTimeZone)).BeginInit();
            this.gcTimeZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgTimeZone.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcLocation)).BeginInit();
            this.gcLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTheme.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbHouseSystem.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbQuitMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.chartRelatedElements);
            resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.chartRelationships);
            resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
            this.splitContainerControl1.SplitterPosition = 230;
            // 
            // chartRelatedElements
            // 
            this.chartRelatedElements.CheckedList = true;
            resources.ApplyResources(this.chartRelatedElements, "chartRelatedElements");
            this.chartRelatedElements.EntityTypeList = null;
            this.chartRelatedElements.Name = "chartRelatedElements";
            // 
            // chartRelationships
            // 
            this.chartRelationships.CheckedList = true;
            resources.ApplyResources(this.chartRelationships, "chartRelationships");
            this.chartRelationships.EntityTypeList = null;
            this.chartRelationships.Name = "chartRelationships";
            // 
            // splitContainerControl3
            // 
            resources.ApplyResources(this.splitContainerControl3, "splitContainerControl3");
            this.splitContainerControl3.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl3.Horizontal = false;
            this.splitContainerControl3.Name = "splitContainerControl3";
            // 
            // splitContainerControl3.Panel1
            // 
            this.splitContainerControl3.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splitContainerControl3.Panel1.Controls.Add(this.aspectsElements);
            resources.ApplyResources(this.splitContainerControl3.Panel1, "splitContainerControl3.Panel1");
            // 
            // splitContainerControl3.Panel2
            // 
            this.splitContainerControl3.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splitContainerControl3.Panel2.Controls.Add(this.aspectsAspects);
            resources.ApplyResources(this.splitContainerControl3.Panel2, "splitContainerControl3.Panel2");
            this.splitContainerControl3.SplitterPosition = 230;
            // 
            // aspectsElements
            // 
            this.aspectsElements.CheckedList = false;
            resources.ApplyResources(this.aspectsElements, "aspectsElements");
            this.aspectsElements.EntityTypeList = null;
            this.aspectsElements.Name = "aspectsElements";
            // 
            // aspectsAspects
            // 
            resources.ApplyResources(this.aspectsAspects, "aspectsAspects");
            this.aspectsAspects.CheckedList = true;
            this.aspectsAspects.EntityTypeList = null;
            this.aspectsAspects.Name = "aspectsAspects";
            // 
            // previewPanel
            // 
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.SizeChanged += new System.EventHandler(this.previewPanel_SizeChanged);
            // 
            // elemTabs
            // 
            resources.ApplyResources(this.elemTabs, "elemTabs");
            this.elemTabs.Name = "elemTabs";
            this.elemTabs.SelectedTabPage = this.xtraTabPage1;
            this.elemTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.splitContainerControl1);
            this.xtraTabPage1.Controls.Add(this.chartElements);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            // 
            // chartElements
            // 
            resources.ApplyResources(this.chartElements, "chartElements");
            this.chartElements.CheckedList = true;
            this.chartElements.EntityTypeList = null;
            this.chartElements.Name = "chartElements";
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.positionsElements);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // positionsElements
            // 
            resources.ApplyResources(this.positionsElements, "positionsElements");
            this.positionsElements.CheckedList = false;
            this.positionsElements.EntityTypeList = null;
            this.positionsElements.Name = "positionsElements";
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.splitContainerControl3);
            this.xtraTabPage3.Name = "xtraTabPage3";
            resources.ApplyResources(this.xtraTabPage3, "xtraTabPage3");
            // 
            // eTimeDesc
            // 
            resources.ApplyResources(this.eTimeDesc, "eTimeDesc");
            this.eTimeDesc.DataObject = null;
            this.eTimeDesc.Items = ((Evroren.Base.Gui.DateTimeItems)((Evroren.Base.Gui.DateTimeItems.TimeZone | Evroren.Base.Gui.DateTimeItems.Time)));
            this.eTimeDesc.Name = "eTimeDesc";
            // 
            // lTimeZone
            // 
            resources.ApplyResources(this.lTimeZone, "lTimeZone");
            this.lTimeZone.Name = "lTimeZone";
            // 
            // panelControl1
            // 
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Controls.Add(this.lTimeZone);
            this.panelControl1.Name = "panelControl1";
            // 
            // gcTimeZone
            // 
            resources.ApplyResources(this.gcTimeZone, "gcTimeZone");
            this.gcTimeZone.Controls.Add(this.rgTimeZone);
            this.gcTimeZone.Controls.Add(this.eTimeDesc);
            this.gcTimeZone.Controls.Add(this.panelControl1);
            this.gcTimeZone.Name = "gcTimeZone";
            // 
            // rgTimeZone
            // 
            resources.ApplyResources(this.rgTimeZone, "rgTimeZone");
            this.rgTimeZone.Name = "rgTimeZone";
            this.rgTimeZone.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, resources.GetString("rgTimeZone.Properties.Items")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, resources.GetString("rgTimeZone.Properties.Items1"))});
            this.rgTimeZone.SelectedIndexChanged += new System.EventHandler(this.rgTimeZone_SelectedIndexChanged);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            // 
            // gcLocation
            // 
            resources.ApplyResources(this.gcLocation, "gcLocation");
            this.gcLocation.Controls.Add(this.eLocation);
            this.gcLocation.Name = "gcLocation";
            // 
            // eLocation
            // 
            resources.ApplyResources(this.eLocation, "eLocation");
            this.eLocation.DataObject = null;
            this.eLocation.Items = Evroren.Base.Gui.DateTimeItems.DateTimePlace;
            this.eLocation.Name = "eLocation";
            // 
            // cbTheme
            // 
            resources.ApplyResources(this.cbTheme, "cbTheme");
            this.cbTheme.Name = "cbTheme";
            this.cbTheme.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbTheme.Properties.Appearance.Options.UseFont = true;
            this.cbTheme.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbTheme.Properties.Buttons"))))});
            this.cbTheme.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbTheme.SelectedIndexChanged += new System.EventHandler(this.cbTheme_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // cbHouseSystem
            // 
            resources.ApplyResources(this.cbHouseSystem, "cbHouseSystem");
            this.cbHouseSystem.Name = "cbHouseSystem";
            this.cbHouseSystem.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbHouseSystem.Properties.Buttons"))))});
            this.cbHouseSystem.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbHouseSystem.SelectedIndexChanged += new System.EventHandler(this.cbHouseSystem_SelectedIndexChanged);
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // cbQuitMode
            // 
            resources.ApplyResources(this.cbQuitMode, "cbQuitMode");
            this.cbQuitMode.Name = "cbQuitMode";
            this.cbQuitMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbQuitMode.Properties.Buttons"))))});
            this.cbQuitMode.Properties.Items.AddRange(new object[] {
            resources.GetString("cbQuitMode.Properties.Items"),
            resources.GetString("cbQuitMode.Properties.Items1"),
            resources.GetString("cbQuitMode.Properties.Items2")});
            this.cbQuitMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbQuitMode.SelectedIndexChanged += new System.EventHandler(this.cbQuitMode_SelectedIndexChanged);
            // 
            // bHelp
            // 
            resources.ApplyResources(this.bHelp, "bHelp");
            this.bHelp.Name = "bHelp";
            this.bHelp.Click += new System.EventHandler(this.bHelp_Click);
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.bHelp);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.cbQuitMode);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cbHouseSystem);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.cbTheme);
            this.Controls.Add(this.gcLocation);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.gcTimeZone);
            this.Controls.Add(this.elemTabs);
            this.Controls.Add(this.previewPanel);
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.Shown += new System.EventHandler(this.ConfigForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl3)).EndInit();
            this.splitContainerControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.elemTabs)).EndInit();
            this.elemTabs.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTimeZone)).EndInit();
            this.gcTimeZone.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rgTimeZone.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcLocation)).EndInit();
            this.gcLocation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbTheme.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbHouseSystem.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbQuitMode.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// horo must be non-null, with non-null Birth and Birth.TimeDesc, because the constructor
        /// reads both without checks.
        /// </summary>
        public ConfigForm(Horoscope horo)
		{
			InitializeComponent();

            // These lists come from HoroscopeView's view types rather than from copies made for
            // this dialog. That is why the close handler sets each editor's list back to null.
            this.chartElements.EntityTypeList = HoroscopeView.ChartViewType.Elements;
            this.chartRelatedElements.EntityTypeList = HoroscopeView.ChartViewType.RelatedElements;
            this.chartRelationships.EntityTypeList = HoroscopeView.ChartViewType.Relationships;
            this.positionsElements.EntityTypeList = HoroscopeView.PlanetsViewType.Elements;
            this.aspectsElements.EntityTypeList = HoroscopeView.AspectsViewType.Elements;
            this.aspectsAspects.EntityTypeList = HoroscopeView.AspectsViewType.Relationships;

            // The preview is its own chart view instance. It shows the given horoscope with
            // positions turned on.
            this.chartView = (ChartView)HoroscopeView.ChartViewType.CreateInstance();
            this.chartView.Canvas.Dock = DockStyle.Fill;
            // Docking to Fill before parenting makes the canvas fill previewPanel, so later panel
            // size changes reach SetScreenScale through previewPanel_SizeChanged.
            this.chartView.Canvas.Parent = this.previewPanel;
            // Runs after the canvas is docked into the preview panel, so the scale reflects the
            // panel's size at this point. Later resizes are handled by previewPanel_SizeChanged.
            SetScreenScale();
            this.chartView.Canvas.AntialiasDelay = c_AntialiasDelay;
            this.chartView.Type.Positions = true;
            this.chartView.Horoscope = horo;

            // Handlers for the theme, house system, quit mode and time zone controls return early
            // while this is set, so the initial selections made below are not written back into
            // global settings.
            this.ignore_Events = true;

            // cbTheme_SelectedIndexChanged casts the selected item back to String, so the presets
            // added here are expected to be strings. Selecting ActivePreset only takes effect if
            // it matches one of them.
            this.cbTheme.Properties.Items.AddRange(Options.Look.GetAvailablePresets());
            this.cbTheme.SelectedItem = Options.Look.ActivePreset;

            foreach (HouseSystem s in HouseSystem.Types)
                this.cbHouseSystem.Properties.Items.Add(s.DisplayName);
            // Assumes each house system's TypeIndex equals its position in HouseSystem.Types,
            // since the items were added in that order.
            this.cbHouseSystem.SelectedIndex = HouseSystemGlobals.Instance.ActiveSystem.TypeIndex;

            // Assumes the QuitMode enum values line up with the order of the cbQuitMode items.
            // cbQuitMode_SelectedIndexChanged casts back the same way.
            this.cbQuitMode.SelectedIndex = (Int32)MainForm.Instance.QuitMode;

            // Birth:
            this.eTimeDesc.DataObject = horo.Birth.TimeDesc;
            // The handler is attached to the passed horoscope's time description, but it reads the
            // zone name from MainForm.Instance.Birth.
            horo.Birth.TimeDesc.DataChanged += new DataChangedHandler(TimeDescDataChanged);
            // Called directly once so the label shows the current zone before any change event
            // fires. The handler ignores its sender, so passing null is fine.
            TimeDescDataChanged(null);
            // Index 0 means the system time zone and index 1 a custom one.
            // rgTimeZone_SelectedIndexChanged relies on the same mapping.
            this.rgTimeZone.SelectedIndex = (MainForm.Instance.UseSystemTimeZone) ? 0 : 1;
            // The handler for rgTimeZone sets this same enabled state. It is repeated here because
            // that handler returns early during construction.
            this.eTimeDesc.Enabled = !MainForm.Instance.UseSystemTimeZone;
            this.eLocation.DataObject = horo.Birth;
            // The horoscope and the view types outlive the dialog, so what follows them lets go of
            // them when the dialog closes.
            this.FormClosed += delegate
            {
                // Removing a newly created delegate works because delegates compare equal when
                // their target and method match. The subscription made above is therefore the one
                // removed.
                horo.Birth.TimeDesc.DataChanged -= new DataChangedHandler(TimeDescDataChanged);
                this.eTimeDesc.DataObject = this.eLocation.DataObject = null;
                this.chartElements.EntityTypeList = this.chartRelatedElements.EntityTypeList = this.chartRelationships.EntityTypeList = null;
                this.positionsElements.EntityTypeList = this.aspectsElements.EntityTypeList = this.aspectsAspects.EntityTypeList = null;
                this.chartView.Release();
            };

            // From here on, any selection change in the dialog is applied immediately to the
            // global settings, not deferred until OK is pressed.
            this.ignore_Events = false;
		}

        /// <summary>
        /// Because dialogPosSet is static, the browsers are positioned only the first time any
        /// ConfigForm is shown in the process.
        /// </summary>
        private void ConfigForm_Shown(object sender, EventArgs e)
        {
            if (!dialogPosSet)
            {
                // Places the time zone browser so its bottom-left corner sits at the bottom-right
                // corner of the time zone group, in screen coordinates.
                Point p = this.PointToScreen(new Point(this.gcTimeZone.Bounds.Right, this.gcTimeZone.Bounds.Bottom));
                TimeZoneBrowser.Instance.Left = p.X;
                TimeZoneBrowser.Instance.Top = p.Y - TimeZoneBrowser.Instance.Height;
                // This form edits the time zone separately, so zone selection inside the place
                // browser is turned off.
                PlaceBrowser.Instance.TimeZoneSelectionEnabled = false;
                p = this.PointToScreen(new Point(this.gcLocation.Bounds.Right, this.gcLocation.Bounds.Bottom));
                PlaceBrowser.Instance.Left = p.X;
                PlaceBrowser.Instance.Top = p.Y - PlaceBrowser.Instance.Height;
                // The flag is set only after both browsers are placed. Later dialogs skip this
                // block and leave the browsers' positions as they are.
                dialogPosSet = true;
            }
        }

        private void TimeDescDataChanged(object sender)
        { // Birth Time/Date has changed:
            // Only the label changes here. The time zone editor already reflects the data object
            // it is bound to.
            this.lTimeZone.Text = MainForm.Instance.Birth.TimeDesc.ZoneDisplayName;
        }
        /// <summary>
        /// Scales the preview by its shorter side against a reference screen size. For example, a
        /// 400x300 panel gives 300 / 1024 ≈ 0.293, and a 300x400 panel gives 300 / 1050 ≈ 0.286.
        /// </summary>
        private void SetScreenScale()
        {
            // The panel size is an Int32 and the constant is a Single, so the division is floating
            // point: 300 / 1024f gives about 0.293 rather than 0. A panel of height 0 that is at
            // least as wide gives a scale of 0.
            if (this.previewPanel.Width >= this.previewPanel.Height)
                this.chartView.ScreenScale = this.previewPanel.Height / c_ReferenceScreenHeight;
            else
                this.chartView.ScreenScale = this.previewPanel.Width / c_ReferenceScreenWidth;
        }
        private void previewPanel_SizeChanged(object sender, EventArgs e)
        {
            // Raised for every size change of the panel once it is laid out, including window
            // resizes, so the preview keeps the same proportion to the panel.
            SetScreenScale();
        }

        private void rgTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignore_Events)
                return;

            MainForm.Instance.UseSystemTimeZone = (this.rgTimeZone.SelectedIndex == 0);
            // Keeps the editor's enabled state in step with the choice just stored, matching the
            // rule used in the constructor.
            this.eTimeDesc.Enabled = !MainForm.Instance.UseSystemTimeZone;
        }

        private void cbTheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignore_Events)
                return;
            // The chosen preset becomes active at once, before the dialog closes.
            Options.Look.ActivePreset = (String)this.cbTheme.SelectedItem;
        }

        private void cbHouseSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignore_Events)
                return;

            // Combo box indices match HouseSystem.Types order, so the selected index maps straight
            // back to a house system.
            HouseSystemGlobals.Instance.ActiveSystem = HouseSystem.GetType(this.cbHouseSystem.SelectedIndex);
        }

        private void cbQuitMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ignore_Events)
                return;

            // Writes the setting as soon as the selection changes, like the other handlers, rather
            // than on OK.
            MainForm.Instance.QuitMode = (QuitMode)this.cbQuitMode.SelectedIndex;
        }

        private void bHelp_Click(object sender, EventArgs e)
        {
            // Only a Win32Exception triggers the fallback. Any other exception, or a failure of
            // the xdg-open call itself, propagates to the caller of the click handler.
            try { System.Diagnostics.Process.Start(DradaVan.Properties.Resources.HelpUrl); }
            // Mono's shell execute does not hand a URL on to the desktop's opener.
            catch (Win32Exception) { System.Diagnostics.Process.Start("xdg-open", DradaVan.Properties.Resources.HelpUrl); }
        }
	}
}
