// Stands for DevExpress.XtraEditors.ComboBoxEdit (with Repository.RepositoryItemComboBox): a small stand-in
// over the WinForms ComboBox. Its Combo button is the combo box's own drop-down arrow; DisableTextEditor
// makes it a drop-down list.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemComboBox : ISupportInitialize
	{
		readonly ComboBoxEdit owner;
		TextEditStyles textEditStyle;

		internal RepositoryItemComboBox(ComboBoxEdit owner)
		{
			this.owner = owner;
			Buttons = new EditorButtonCollection();
			Appearance = new AppearanceObject();
			Appearance.Changed += (s, e) => owner.Font = Appearance.Options.UseFont ? Appearance.Font : null;
		}

		public ComboBox.ObjectCollection Items
		{
			get { return owner.Items; }
		}

		public EditorButtonCollection Buttons { get; }

		public AppearanceObject Appearance { get; }

		public TextEditStyles TextEditStyle
		{
			get { return textEditStyle; }
			set
			{
				textEditStyle = value;
				owner.DropDownStyle = value == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		// Nothing is deferred while the designer initializes the properties.
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraEditors
{
	public class ComboBoxEdit : ComboBox
	{
		public ComboBoxEdit()
		{
			Properties = new RepositoryItemComboBox(this);
		}

		public RepositoryItemComboBox Properties { get; }
	}
}
