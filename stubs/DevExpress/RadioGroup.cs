// Stands for DevExpress.XtraEditors.RadioGroup (with Repository.RepositoryItemRadioGroup,
// Controls.RadioGroupItem and Controls.RadioGroupItemCollection): a small stand-in over WinForms,
// one RadioButton per item, stacked from top to bottom.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
	public class RadioGroupItem
	{
		public RadioGroupItem(object value, string description)
		{
			Value = value;
			Description = description;
		}

		public object Value { get; set; }
		public string Description { get; set; }
	}

	public class RadioGroupItemCollection : ChangeNotifyingCollection<RadioGroupItem>
	{
	}
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItemRadioGroup : ISupportInitialize
	{
		public RepositoryItemRadioGroup()
		{
			Items = new RadioGroupItemCollection();
		}

		public RadioGroupItemCollection Items { get; }

		// Nothing is deferred while the designer initializes the properties.
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraEditors
{
	public class RadioGroup : Control
	{
		int selectedIndex = -1;

		public RadioGroup()
		{
			Properties = new RepositoryItemRadioGroup();
			Properties.Items.Changed += (s, e) => BuildButtons();
		}

		public RepositoryItemRadioGroup Properties { get; }

		public event EventHandler SelectedIndexChanged;

		/// <summary>Index of the checked item, -1 for none. Setting it raises SelectedIndexChanged when it changes.</summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			// Only SelectedIndexChanged is raised here; in DevExpress, RadioGroup is an editor
			// whose selection follows EditValue, which this stub lacks, so EditValueChanged also
			// fires there.
			set
			{
				if (value < -1 || value >= Properties.Items.Count)
					value = -1;
				if (value == selectedIndex)
					return;
				selectedIndex = value;
				for (int i = 0; i < Controls.Count; i++)
					((RadioButton)Controls[i]).Checked = i == value;
				SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		void BuildButtons()
		{
			SuspendLayout();
			while (Controls.Count > 0)
			{
				Control old = Controls[0];
				Controls.RemoveAt(0);
				old.Dispose();
			}
			for (int i = 0; i < Properties.Items.Count; i++)
			{
				int index = i;
				RadioButton b = new RadioButton();
				b.AutoCheck = false;
				b.Text = Properties.Items[i].Description;
				b.Checked = i == selectedIndex;
				b.Click += (s, e) => SelectedIndex = index;
				Controls.Add(b);
			}
			if (selectedIndex >= Properties.Items.Count)
				SelectedIndex = -1;
			ResumeLayout(true);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int n = Controls.Count;
			for (int i = 0; i < n; i++)
			{
				int top = ClientSize.Height * i / n, bottom = ClientSize.Height * (i + 1) / n;
				Controls[i].SetBounds(2, top, Math.Max(0, ClientSize.Width - 4), bottom - top);
			}
		}
	}
}
