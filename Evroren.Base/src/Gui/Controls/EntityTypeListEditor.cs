/*
 * A WinForms list box wrapped in a control edits an entity type list in two modes. The rows are
 * rebuilt from the list's allowed types whenever the list, the mode or the owner's data change.
 * Every add or remove goes through SetHeld, so the list itself stays the only record of what is
 * held. Both the rows and the context menu come from GetGroups, which keeps categories in the
 * order first met. The control draws every row itself: headers, check boxes and text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Astro;
using Evroren.Base.Common;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// Edits an EntityTypeList. With CheckedList set, it lists every type the list allows, grouped under
	/// category header rows, with a check box that is on where the list holds the type; clicking a row (or
	/// Space) adds or removes the type. Without CheckedList, it lists only the types the list holds; its
	/// context menu adds the other allowed types and removes the selected one (Delete removes too).
	/// The list's Add and Remove notify its owning view type, whose DataChanged refreshes this control.
	/// </summary>
	public class EntityTypeListEditor : Control
	{
		/// <summary>
		/// One list box item; a header row has a null Type, which the drawing, toggling and menu
		/// code test to tell headers from types.
		/// </summary>
		private class Row
		{
			public IEntityType Type;	// null for a category header
			public string Text;
			public override string ToString() { return Text; }
		}

		private class Group
		{
			public string Name;
			public List<IEntityType> Types = new List<IEntityType>();
		}

		private readonly ListBox list = new ListBox();
		private readonly ContextMenuStrip menu = new ContextMenuStrip();
		/// <summary>
		/// Bold copy of the list font, made on the first header draw and disposed when the font
		/// changes or the control is disposed.
		/// </summary>
		private Font headerFont;
		private EntityTypeList entityTypeList;
		/// <summary>
		/// Kept apart from the list so DataChanged is unhooked from the same object it was hooked
		/// to.
		/// </summary>
		private HoroscopeViewType owner;
		private bool checkedList;

		public EntityTypeListEditor()
		{
			list.Dock = DockStyle.Fill;
			list.IntegralHeight = false;
			// Fixed-height owner drawing: list_DrawItem paints every row, and the height of 4
			// pixels over the font height is set again in OnFontChanged.
			list.DrawMode = DrawMode.OwnerDrawFixed;
			list.ItemHeight = Font.Height + 4;
			list.DrawItem += list_DrawItem;
			list.MouseDown += list_MouseDown;
			list.MouseUp += list_MouseUp;
			list.KeyDown += list_KeyDown;
			Controls.Add(list);
		}

		/// <summary>true: all allowed types with check boxes; false: the types the list holds.</summary>
		public bool CheckedList
		{
			get { return checkedList; }
			// A mode switch must rebuild, because the unchecked mode shows only held types.
			set { checkedList = value; BuildRows(); }
		}

		/// <summary>The list edited (ElementTypeList or RelationshipTypeList), or null.</summary>
		public EntityTypeList EntityTypeList
		{
			get { return entityTypeList; }
			set
			{
				// Unhook from the previous owner first, so the old list's changes no longer
				// refresh this control.
				if (owner != null)
					owner.DataChanged -= OwnerDataChanged;
				entityTypeList = value;
				// A null list gives no owner, and BuildRows then leaves the list box empty.
				owner = value == null ? null : value.Owner;
				if (owner != null)
					owner.DataChanged += OwnerDataChanged;
				BuildRows();
			}
		}

		private static string TypeText(IEntityType t)
		{
			return string.IsNullOrEmpty(t.DisplayName) ? t.Name : t.DisplayName;
		}

		/// <summary>The allowed types, held or not held as asked, grouped by category in first-seen order.</summary>
		private List<Group> GetGroups(bool held)
		{
			List<Group> groups = new List<Group>();
			if (entityTypeList == null)
				return groups;
			Dictionary<string, Group> byName = new Dictionary<string, Group>();
			foreach (IEntityType t in entityTypeList.AllowedTypes)
			{
				// In checked mode every allowed type is kept and held is ignored; otherwise only
				// types whose held state equals held. BuildRows asks for held types, the Add menu
				// for the others.
				if (!checkedList && entityTypeList.Contains(t) != held)
					continue;
				// A null category joins the group with the empty name, which gets no header row
				// and no submenu.
				string name = entityTypeList.GetCategoryName(t) ?? "";
				Group g;
				if (!byName.TryGetValue(name, out g))
				{
					g = new Group { Name = name };
					byName.Add(name, g);
					groups.Add(g);
				}
				g.Types.Add(t);
			}
			return groups;
		}

		private void BuildRows()
		{
			// Selection and scroll position are taken before clearing, so the same type (matched
			// by reference) is selected again and the top row is kept where it still exists.
			IEntityType selected = SelectedType;
			int top = list.TopIndex;
			list.BeginUpdate();
			list.Items.Clear();
			foreach (Group g in GetGroups(true))
			{
				if (g.Name.Length > 0)
					list.Items.Add(new Row { Text = g.Name });
				foreach (IEntityType t in g.Types)
				{
					int i = list.Items.Add(new Row { Type = t, Text = TypeText(t) });
					if (t == selected)
						list.SelectedIndex = i;
				}
			}
			// If the top was row 9 and a removal leaves 9 rows, 9 < 9 fails and the list keeps its
			// default scroll.
			if (top < list.Items.Count)
				list.TopIndex = top;
			list.EndUpdate();
		}

		private IEntityType SelectedType
		{
			get { Row row = list.SelectedItem as Row; return row == null ? null : row.Type; }
		}

		private void OwnerDataChanged(object sender)
		{
			// Ignores changes that arrive after this control is disposed.
			if (IsDisposed)
				return;
			// In checked mode the rows stay the same and only check states change, so a repaint is
			// enough; the other mode must add or drop rows.
			if (checkedList)
				list.Invalidate();
			else
				BuildRows();
		}

		/// <summary>Adds or removes a type; the owner's DataChanged refreshes the rows.</summary>
		private void SetHeld(IEntityType t, bool held)
		{
			// Does nothing without a list, for a header (null type) or when the type is already as
			// asked, so Delete on a header or a repeated request changes nothing.
			if (entityTypeList == null || t == null || entityTypeList.Contains(t) == held)
				return;
			if (held)
				entityTypeList.Add(t);
			else
				entityTypeList.Remove(t);
			// Without an owner no DataChanged event comes, so the control refreshes itself.
			if (owner == null)
				OwnerDataChanged(this);
		}

		private void Toggle(int index)
		{
			// An index out of range, such as -1 when nothing is selected, gives no row.
			Row row = index >= 0 && index < list.Items.Count ? (Row)list.Items[index] : null;
			if (row != null && row.Type != null)
				SetHeld(row.Type, !entityTypeList.Contains(row.Type));
		}

		private void list_MouseDown(object sender, MouseEventArgs e)
		{
			// IndexFromPoint gives -1 below the last item, which the range test rejects.
			int i = list.IndexFromPoint(e.Location);
			if (i < 0 || i >= list.Items.Count)
				return;
			// A left click toggles on press in checked mode; a right click only selects, so the
			// menu built on release acts on the clicked row.
			if (e.Button == MouseButtons.Left && checkedList)
				Toggle(i);
			else if (e.Button == MouseButtons.Right)
				list.SelectedIndex = i;
		}

		private void list_MouseUp(object sender, MouseEventArgs e)
		{
			// The menu exists only in unchecked mode and only with a list.
			if (e.Button != MouseButtons.Right || checkedList || entityTypeList == null)
				return;
			BuildMenu();
			menu.Show(list, e.Location);
		}

		private void list_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && checkedList)
				Toggle(list.SelectedIndex);
			else if (e.KeyCode == Keys.Delete && !checkedList)
				SetHeld(SelectedType, false);
			else
				return;
			// Only the two handled keys are marked handled; other keys keep the list box's default
			// handling.
			e.Handled = true;
		}

		private void BuildMenu()
		{
			menu.Items.Clear();
			IEntityType selected = SelectedType;
			if (selected != null)
			{
				ToolStripMenuItem remove = new ToolStripMenuItem("Remove " + TypeText(selected));
				// The handler captures the type selected when the menu was built.
				remove.Click += (s, a) => SetHeld(selected, false);
				menu.Items.Add(remove);
			}
			ToolStripMenuItem add = new ToolStripMenuItem("Add");
			List<Group> groups = GetGroups(false);
			foreach (Group g in groups)
			{
				ToolStripItemCollection items = add.DropDownItems;
				// A submenu per category only when there are several groups and the group has a
				// name; otherwise the types go straight under Add.
				if (groups.Count > 1 && g.Name.Length > 0)
				{
					ToolStripMenuItem sub = new ToolStripMenuItem(g.Name);
					add.DropDownItems.Add(sub);
					items = sub.DropDownItems;
				}
				foreach (IEntityType t in g.Types)
					items.Add(new ToolStripMenuItem(TypeText(t), null, (s, a) => SetHeld(t, true)));
			}
			// Add is disabled when every allowed type is already held.
			add.Enabled = add.DropDownItems.Count > 0;
			menu.Items.Add(add);
		}

		private void list_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= list.Items.Count)
				return;
			Row row = (Row)list.Items[e.Index];
			bool header = row.Type == null;
			// Headers never look selected, even when a right click selected one.
			bool selected = !header && (e.State & DrawItemState.Selected) != 0;
			Color back = header ? SystemColors.Control : selected ? SystemColors.Highlight : list.BackColor;
			Color fore = !Enabled ? SystemColors.GrayText : header ? SystemColors.ControlText
				: selected ? SystemColors.HighlightText : list.ForeColor;
			using (SolidBrush b = new SolidBrush(back))
				e.Graphics.FillRectangle(b, e.Bounds);
			Rectangle r = e.Bounds;
			TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix
				| TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
			if (header)
			{
				if (headerFont == null)
					headerFont = new Font(list.Font, FontStyle.Bold);
				r.X += 2; r.Width -= 2;
				TextRenderer.DrawText(e.Graphics, row.Text, headerFont, r, fore, flags);
				return;
			}
			r.X += 10; r.Width -= 10;
			if (checkedList)
			{
				// Box side is the row height less 4, kept between 8 and 13: a 17-pixel row gives
				// 13, a 10-pixel row gives max(8, 6) = 8.
				int s = Math.Max(8, Math.Min(r.Height - 4, 13));
				Rectangle box = new Rectangle(r.X, r.Y + (r.Height - s) / 2, s, s);
				// The check state is read from the list at paint time, which is why a repaint
				// alone updates it.
				ButtonState state = entityTypeList != null && entityTypeList.Contains(row.Type) ? ButtonState.Checked : ButtonState.Normal;
				if (!Enabled)
					state |= ButtonState.Inactive;
				ControlPaint.DrawCheckBox(e.Graphics, box, state | ButtonState.Flat);
				r.X += s + 4; r.Width -= s + 4;
			}
			TextRenderer.DrawText(e.Graphics, row.Text, list.Font, r, fore, flags);
			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Dropping the bold font makes the next header draw rebuild it from the new font.
			if (headerFont != null)
				headerFont.Dispose();
			headerFont = null;
			list.ItemHeight = Font.Height + 4;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// Disabled rows draw grey text and inactive boxes, so a repaint is needed.
			list.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhook so the owner's event no longer refers to this control.
				if (owner != null)
					owner.DataChanged -= OwnerDataChanged;
				owner = null;
				menu.Dispose();
				if (headerFont != null)
					headerFont.Dispose();
				headerFont = null;
			}
			base.Dispose(disposing);
		}
	}
}
