/*
 * Shows a dialog that lists the .hrs and .hor chart files in one directory as a table. The table
 * has a header row of element symbols, then one row per loaded chart with its name, its date and
 * time, and a cell for each configured element. Initialize creates the single shared instance, and
 * the constructor registers it with Config so the Options-marked properties are stored there. The
 * table is rebuilt at once when the directory changes while the dialog is visible; otherwise
 * tableValid is cleared and ShowDialog rebuilds it before showing. ShowSaveFileDialog uses the
 * browse directory as its fallback folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Gui;
using Evroren.Base.Sys;
using Evroren.Database.Properties;
using Evroren.Standard.Gui;

namespace Evroren.Database.Gui {
    public class HoroscopeBrowser : XtraForm {
        /// <summary>
        /// Stays null until Initialize runs, and each call to Initialize replaces it with a new
        /// form.
        /// </summary>
        private static HoroscopeBrowser instance;

        public static HoroscopeBrowser Instance {
            get { return instance; }
        }

        /// <summary>
        /// Widths are in table cell units, so element columns start at x = 40 on every row, header
        /// included.
        /// </summary>
        private const int nameWidth = 20, timeWidth = 20;

        private bool useDignityColors = true;
        private ElementTypeList elements = new ElementTypeList();
        private ValueList<PositionsViewColumn> columns = new ValueList<PositionsViewColumn>();
        /// <summary>
        /// Keys begin with the chart name, so iterating Values yields rows sorted by name.
        /// </summary>
        private SortedDictionary<string, Birth> births = new SortedDictionary<string, Birth>();
        private string browseDirectory;

        private Table table;
        /// <summary>
        /// False means the table is stale; ShowDialog rebuilds it before the form appears.
        /// </summary>
        private bool tableValid;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.XtraScrollableControl tableContainer;
        private ButtonEdit eDirectory;
        private SimpleButton bOpen;
        private FolderBrowserDialog folderBrowser;
        private SimpleButton bCancel;
        private SaveFileDialog saveFileDialog;

        [Options("_Config")]
        public string BrowseDirectory {
            get { return browseDirectory; }
            set {
                eDirectory.Text = browseDirectory = value;
                // When the dialog is on screen, the rescan happens now; otherwise it waits for
                // ShowDialog. The constructor's assignment therefore only marks the table stale.
                if (Visible) {
                    BuildTable();
                    tableValid = true;
                } else {
                    tableValid = false;
                }
            }
        }

        [Options("_Config")]
        public bool UseDignityColors {
            get { return useDignityColors; }
            set {
                useDignityColors = value;
                // This only marks the table stale, even while visible, so the colours change on
                // the next ShowDialog.
                tableValid = false;
                Options.Display.OnDataChanged();
            }
        }

        [Options("_Config")]
        public ElementTypeList Elements {
            get { return elements; }
        }

        [Options("_Config")]
        public ValueList<PositionsViewColumn> Columns {
            get { return columns; }
        }

        public static void Initialize() {
            instance = new HoroscopeBrowser();
        }

        public HoroscopeBrowser() {
            InitializeComponent();
            table = new Table();
            table.Parent = tableContainer;
            // This must come after InitializeComponent, because the setter writes eDirectory.Text.
            BrowseDirectory = Config.DefaultHoroscopeDirectory;
            // Elements and columns are paired by position, so both must accept repeated entries.
            elements.EnableDuplicates = columns.EnableDuplicates = true;

            folderBrowser.Description = Resources.HoroscopeBrowser_SelectDirectory;
            saveFileDialog.Title = Resources.HoroscopeBrowser_Save;
            // Filter index 1 is .hrs and 2 is .hor; ShowSaveFileDialog maps oldformat onto this
            // order.
            saveFileDialog.Filter = Resources.HoroscopeBrowser_FileType + " (*.hrs)|*.hrs|" + Resources.HoroscopeBrowser_OldFileType + " (*.hor)|*.hor";

            Config.Instance.AddObject("HoroscopeBrowser", this);
        }

        /// <summary>
        /// This hides the base method with new, so a call made through a Form reference skips the
        /// rebuild.
        /// </summary>
        public new DialogResult ShowDialog() {
            if (!tableValid) {
                BuildTable();
                tableValid = true;
            }
            if (Evroren.Base.Sys.Evroren.Instance != null)
                LookAndFeel.Assign(Evroren.Base.Sys.Evroren.Instance.WindowController.LookAndFeel);
            return base.ShowDialog();
        }

        /// <summary>
        /// path and oldformat are in/out values and change only when the user confirms with OK.
        /// </summary>
        public DialogResult ShowSaveFileDialog(ref string path, ref bool oldformat) {
            if (path != null) {
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(path);
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(path);
                // For a bare name such as "a.hrs", GetDirectoryName gives "", so the dialog opens
                // in the browse directory.
                if (saveFileDialog.InitialDirectory.Length == 0) {
                    saveFileDialog.InitialDirectory = browseDirectory;
                }
            } else {
                saveFileDialog.FileName = null;
                saveFileDialog.InitialDirectory = browseDirectory;
            }
            // oldformat true selects the .hor filter, which is index 2 because the filter indices
            // start at 1.
            saveFileDialog.FilterIndex = oldformat ? 2 : 1;
            DialogResult res = saveFileDialog.ShowDialog();
            if (res == DialogResult.OK) {
                path = saveFileDialog.FileName;
                oldformat = saveFileDialog.FilterIndex == 2;
            }
            return res;
        }

        private void AddBirths(string pattern) {
            int ctr = 0;
            bool write_new;
            // The counter restarts at zero for each pattern, so the pattern goes into the key too:
            // a .hrs and a .hor chart never share a key such as "Name0".
            foreach (string file in Directory.GetFiles(BrowseDirectory, pattern)) {
                try {
                    Birth b = Birth.Load(file, out write_new);
                    // The pattern and counter suffix keep keys unique when several files hold the
                    // same chart name, or a name ends in digits ("Name1" + 1 against "Name" + 11), so
                    // SortedDictionary.Add never throws on duplicates; rows still sort by name first.
                    births.Add(b.Name + pattern + ctr, b);
                } catch (Exception) {
                }
                // The counter also advances for files that fail to load, which leaves gaps such as
                // Name0 and Name2.
                ctr++;
            }
        }

        private void BuildTable() {
            table.Clear();
            // Clearing the births as well means rows from a previous directory never carry over.
            HoroscopeTableViewGlobals.Instance.SetupTableDefaults(table);

            births.Clear();
            AddBirths("*.hrs");
            AddBirths("*.hor");
            int y = 0;
            TableItem item;
            // One Horoscope is reused for every row, and only its Birth is reassigned.
            Horoscope horoscope = new Horoscope();

            int x = nameWidth + timeWidth;
            int ctr = 0;
            foreach (ElementType t in elements.Types) {
                // The i-th element is shown in the i-th column type, and the cell width comes from
                // ColumnWidths indexed by that type.
                PositionsViewColumn col = columns.GetValue(ctr++);

                item = new TableItem();
                item.Group = 2;
                item.CellRect = new Rectangle(x, y, PositionsView.ColumnWidths[(int)col], 1);
                item.BackBrush = HoroscopeTableViewGlobals.Instance.MediumItemBrush;
                item.Text = t.Symbol;
                table.AddItem(item);
                x += item.CellRect.Width;
            }
            // Chart rows start at y = 1, below the header.
            y++;
            foreach (Birth birth in births.Values) {
                x = 0;

                item = new TableItem();
                item.Group = 2;
                item.CellRect = new Rectangle(x, y, nameWidth, 1);
                item.BackBrush = HoroscopeTableViewGlobals.Instance.MediumItemBrush;
                item.Text = "@1" + birth.Name;
                item.HAlignment = StringAlignment.Near;
                table.AddItem(item);
                x += nameWidth;

                item = new TableItem();
                item.Group = 2;
                item.CellRect = new Rectangle(x, y, timeWidth, 1);
                item.BackBrush = HoroscopeTableViewGlobals.Instance.LightItemBrush;
                item.Text = "@2" + birth.ToDateAndTimeString();
                item.HAlignment = StringAlignment.Near;
                table.AddItem(item);
                x += timeWidth;

                // When no element types are configured, computing the horoscope is skipped and
                // rows hold only the name and time.
                if (elements.TypeCount > 0) {
                    horoscope.Birth = birth;
                    ctr = 0;
                    foreach (ElementType t in elements.Types) {
                        Element el = horoscope.GetElement(t);
                        PositionsViewColumn col = columns.GetValue(ctr++);

                        item = new TableItem();
                        PositionsView.FillTableItem(item, x, y, col, el, useDignityColors);
                        table.AddItem(item);
                        // The width is read after FillTableItem, which sets the cell rectangle for
                        // this column type.
                        x += item.CellRect.Width;
                    }
                }
                y++;
            }
            // This is called once after every item is added, so the size covers the whole table.
            table.AutoSizeToUsed();
        }

        private void eDirectory_ButtonClick(object sender, ButtonPressedEventArgs e) {
            folderBrowser.SelectedPath = browseDirectory;
            folderBrowser.ShowDialog();
            // A cancelled browse leaves SelectedPath as set above, so the same directory is
            // assigned again, and because the form is visible, it is rescanned.
            BrowseDirectory = folderBrowser.SelectedPath;
        }

        protected override void Dispose( bool disposing ) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// eDirectory is read-only, so the directory changes only through its button. bOpen and
        /// bCancel close the dialog with OK and Cancel, and are also bound to the Enter and Esc
        /// keys.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableContainer = new DevExpress.XtraEditors.XtraScrollableControl();
            this.eDirectory = new DevExpress.XtraEditors.ButtonEdit();
            this.bOpen = new DevExpress.XtraEditors.SimpleButton();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.bCancel = new DevExpress.XtraEditors.SimpleButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.eDirectory.Properties)).BeginInit();
            this.SuspendLayout();
            this.tableContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableContainer.Location = new System.Drawing.Point(12, 40);
            this.tableContainer.Name = "tableContainer";
            this.tableContainer.Size = new System.Drawing.Size(737, 392);
            this.tableContainer.TabIndex = 0;
            this.eDirectory.Location = new System.Drawing.Point(12, 14);
            this.eDirectory.Name = "eDirectory";
            this.eDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.eDirectory.Properties.ReadOnly = true;
            this.eDirectory.Size = new System.Drawing.Size(461, 20);
            this.eDirectory.TabIndex = 1;
            this.eDirectory.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.eDirectory_ButtonClick);
            this.bOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOpen.Location = new System.Drawing.Point(581, 438);
            this.bOpen.Name = "bOpen";
            this.bOpen.Size = new System.Drawing.Size(81, 23);
            this.bOpen.TabIndex = 2;
            this.bOpen.Text = "Megnyitás";
            this.folderBrowser.ShowNewFolderButton = false;
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(668, 438);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(81, 23);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Mégsem";
            this.AcceptButton = this.bOpen;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(761, 468);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOpen);
            this.Controls.Add(this.eDirectory);
            this.Controls.Add(this.tableContainer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "HoroscopeBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Horoszkóp tallózás";
            ((System.ComponentModel.ISupportInitialize)(this.eDirectory.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
