// Stands for DevExpress.XtraEditors.TextEdit and ButtonEdit (with Repository.RepositoryItemTextEdit,
// RepositoryItemButtonEdit and Mask.MaskProperties, AutoCompleteType, MaskType): a small stand-in over
// the WinForms TextBox; a ButtonEdit carries its editor buttons as WinForms buttons at its right edge.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Mask
{
	public enum AutoCompleteType
	{
		Default,
		None
	}

	public enum MaskType
	{
		None
	}

	/// <summary>Input mask settings. MaskType.None, the kind the forms use, leaves the text free.</summary>
	public class MaskProperties
	{
		public AutoCompleteType AutoComplete { get; set; }
		public bool BeepOnError { get; set; }
		public string EditMask { get; set; } = "";
		public bool IgnoreMaskBlank { get; set; } = true;
		public MaskType MaskType { get; set; }
		public char PlaceHolder { get; set; } = '_';
		public bool SaveLiteral { get; set; } = true;
		public bool ShowPlaceHolders { get; set; } = true;
		public bool UseMaskAsDisplayFormat { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemTextEdit : ISupportInitialize
	{
		readonly TextEdit owner;

		internal RepositoryItemTextEdit(TextEdit owner)
		{
			this.owner = owner;
			Mask = new MaskProperties();
		}

		public MaskProperties Mask { get; }

		public string AccessibleDescription
		{
			get { return owner.AccessibleDescription; }
			set { owner.AccessibleDescription = value; }
		}

		public string AccessibleName
		{
			get { return owner.AccessibleName; }
			set { owner.AccessibleName = value; }
		}

		/// <summary>True: the height follows the font; false: the height set by Size is kept.</summary>
		public bool AutoHeight
		{
			get { return owner.AutoSize; }
			set { owner.AutoSize = value; }
		}

		public bool ReadOnly
		{
			get { return owner.ReadOnly; }
			set { owner.ReadOnly = value; }
		}

		// Nothing is deferred while the designer initializes the properties.
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		internal RepositoryItemButtonEdit(ButtonEdit owner) : base(owner)
		{
			Buttons = new EditorButtonCollection();
		}

		public EditorButtonCollection Buttons { get; }
	}
}

namespace DevExpress.XtraEditors
{
	public class TextEdit : TextBox
	{
		public TextEdit()
		{
			Properties = CreateProperties();
		}

		protected virtual RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemTextEdit(this);
		}

		public RepositoryItemTextEdit Properties { get; }

		/// <summary>The edited value: the text; null clears it.</summary>
		public object EditValue
		{
			get { return Text; }
			set { Text = value == null ? "" : value.ToString(); }
		}
	}

	public class ButtonEdit : TextEdit
	{
		public ButtonEdit()
		{
			Properties.Buttons.Changed += (s, e) => BuildButtons();
		}

		protected override RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemButtonEdit(this);
		}

		public new RepositoryItemButtonEdit Properties
		{
			get { return (RepositoryItemButtonEdit)base.Properties; }
		}

		public event ButtonPressedEventHandler ButtonClick;

		void BuildButtons()
		{
			while (Controls.Count > 0)
			{
				Control old = Controls[0];
				Controls.RemoveAt(0);
				old.Dispose();
			}
			foreach (EditorButton button in Properties.Buttons)
			{
				EditorButtonControl b = new EditorButtonControl(button.Caption);
				b.Cursor = Cursors.Default;
				b.TabStop = false;
				b.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
				Controls.Add(b);
			}
			PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int h = ClientSize.Height, right = ClientSize.Width;
			foreach (Control b in Controls)
			{
				if (!(b is EditorButtonControl))
					continue;
				b.SetBounds(right - h - 6, 0, h + 6, h);
				right -= h + 6;
			}
		}

		/// <summary>The button of one EditorButton; its caption is drawn centred without the button's text padding, which a low edit box has no room for.</summary>
		class EditorButtonControl : Button
		{
			readonly string caption;

			public EditorButtonControl(string caption)
			{
				this.caption = caption;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				TextRenderer.DrawText(e.Graphics, caption, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
			}
		}
	}
}
