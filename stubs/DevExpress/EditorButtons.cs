// Stands for DevExpress.XtraEditors.Controls: EditorButton, EditorButtonCollection, ButtonPredefines,
// TextEditStyles, BorderStyles, ButtonPressedEventHandler/Args, and the change-notifying collection behind the item lists. A small stand-in over WinForms:
// editor buttons become WinForms buttons (ButtonEdit), or are the combo box's own drop-down arrow (ComboBoxEdit).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines
	{
		Ellipsis,
		Combo
	}

	public enum TextEditStyles
	{
		Standard,
		DisableTextEditor
	}

	public enum BorderStyles
	{
		Default,
		NoBorder
	}

	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			Kind = kind;
		}

		public ButtonPredefines Kind { get; set; }

		/// <summary>The text a WinForms button shows for this kind.</summary>
		internal string Caption
		{
			get { return Kind == ButtonPredefines.Combo ? "\u25BE" : "\u2026"; }
		}
	}

	/// <summary>A collection that tells its owner of every change (the editors' item and button lists).</summary>
	public class ChangeNotifyingCollection<T> : Collection<T>
	{
		internal event EventHandler Changed;

		public void AddRange(T[] items)
		{
			foreach (T i in items)
				Items.Add(i);
			OnChanged();
		}

		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); OnChanged(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
		protected override void SetItem(int index, T item) { base.SetItem(index, item); OnChanged(); }
		protected override void ClearItems() { base.ClearItems(); OnChanged(); }

		void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class EditorButtonCollection : ChangeNotifyingCollection<EditorButton>
	{
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
	}
}
