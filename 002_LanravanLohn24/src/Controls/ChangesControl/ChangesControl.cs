/*
 * Shows the program's change records in a grid bound to a ChangesBindingList, which ReloadChanges
 * rebuilds whenever a filter property, a checkbox, the group-by combo, the type dialog or an event
 * of Lohn24.Instance changes. Each change in Lohn24.Instance.Changes is kept when IsShown passes
 * it, then the list is sorted by the property named in m_GroupBy and the earlier selection is
 * restored. Header rows (GroupHeaderDummy, PaymentHeaderDummy) can appear among the bound items,
 * so selection, formatting, tooltips and delete all test for them. m_Loading stops the reloads
 * that setting a checkbox or the combo from code would trigger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.ChangesControl
{
	/// <summary>
	/// The list of change records: the program's changes filtered by status, period and type,
	/// sorted and grouped by ChangesBindingList, with details, delete and open.
	/// </summary>
	public class ChangesControl : UserControl
	{
		/// <summary>
		/// The grid's data source; ReloadChanges clears and refills this same object, so the grid
		/// binding is never replaced and row indices equal list indices.
		/// </summary>
		private readonly ChangesBindingList m_Changes = new ChangesBindingList();
		private List<ChangeType> m_VisibleChanges;
		/// <summary>
		/// Name of a Change property that ReloadChanges passes to TypeDescriptor for sorting; it
		/// starts as EmployeeName, the first entry of GroupByProperties, matching combo index 0.
		/// </summary>
		private string m_GroupBy = "EmployeeName";
		private Employee m_HighlightEmployee;
		private bool m_ShowCurrentMonthBold;
		private bool m_FilterCurrentMonthOnly;
		private bool m_FilterToCurrentMonth;
		private bool m_IsSendReceiveMode;
		/// <summary>
		/// The three status filters hold the inverse of their checkboxes: true means that status is
		/// hidden and its box is unchecked.
		/// </summary>
		private bool m_FilterNewChanges;
		private bool m_FilterSendChanges;
		private bool m_FilterDoneChanges;
		/// <summary>
		/// Set while code changes a checkbox or the combo, so their change handlers return at once;
		/// ReloadChanges also does nothing while it is set.
		/// </summary>
		private bool m_Loading;

		private DataGridView dataGridViewChanges;
		private DataGridViewImageColumn columnIcon;
		private DataGridViewTextBoxColumn columnType;
		private DataGridViewTextBoxColumn columnDescription;
		private DataGridViewTextBoxColumn columnCreator;
		private DataGridViewTextBoxColumn columnDate;
		private DataGridViewImageColumn columnStatus;
		private DataGridViewDisabledButtonColumn columnDelete;
		private CheckBox checkBoxNew;
		private CheckBox checkBoxSend;
		private CheckBox checkBoxDone;
		private CheckBox checkBoxCurrentMonth;
		private ComboBox comboBoxGroupBy;
		private Button buttonFilter;
		private ToolTip toolTip;
		private ContextMenuStrip contextMenu;
		/// <summary>
		/// A bold copy of the grid font, shared by header rows and by current-period rows in
		/// CellFormatting.
		/// </summary>
		private Font m_BoldFont;

		[Description("Raised if a filter of the list has changed.")]
		public event EventHandler FilterChanged;

		[Description("Raised if the the user selects edit from contexst menu.")]
		public event ChangeEventHandler OpenChange;

		[Description("Raised if the the user selects a change in the list.")]
		public event ChangeEventHandler ChangeSelected;

		public ChangesControl()
		{
			InitializeComponent();
			// Created after InitializeComponent because it is derived from the grid's font.
			m_BoldFont = new Font(dataGridViewChanges.Font, FontStyle.Bold);
		}

		#region Properties

		public bool ShowCurrentMonthBold
		{
			get { return m_ShowCurrentMonthBold; }
			// Only a repaint is needed: CellFormatting reads the flag on the next paint and the
			// row set does not change.
			set { m_ShowCurrentMonthBold = value; dataGridViewChanges.Invalidate(); }
		}

		public Employee HighlightEmployee
		{
			get { return m_HighlightEmployee; }
			set { m_HighlightEmployee = value; dataGridViewChanges.Invalidate(); }
		}

		/// <summary>
		/// Name of the Change property the list is sorted and grouped by.
		/// </summary>
		public string GroupBy
		{
			get { return m_GroupBy; }
			set
			{
				// Null or empty falls back to EmployeeName; for a name not in GroupByProperties,
				// IndexOf returns -1 and Math.Max shows the first combo entry. m_Loading keeps the
				// combo handler from overwriting m_GroupBy with that entry.
				m_GroupBy = string.IsNullOrEmpty(value) ? "EmployeeName" : value;
				m_Loading = true;
				comboBoxGroupBy.SelectedIndex = Math.Max(0, Array.IndexOf(GroupByProperties, m_GroupBy));
				m_Loading = false;
				ReloadChanges();
			}
		}

		/// <summary>
		/// Only the changes of the current period.
		/// </summary>
		public bool FilterCurrentMonthOnly
		{
			get { return m_FilterCurrentMonthOnly; }
			// SetCheck updates the box without running checkBox_CheckedChanged, which would
			// otherwise read all four boxes back into the fields.
			set { m_FilterCurrentMonthOnly = value; SetCheck(checkBoxCurrentMonth, value); ReloadChanges(); RaiseFilterChanged(); }
		}

		/// <summary>
		/// Only the changes up to the current period.
		/// </summary>
		public bool FilterToCurrentMonth
		{
			get { return m_FilterToCurrentMonth; }
			// This filter has no checkbox, so it can only be set from code.
			set { m_FilterToCurrentMonth = value; ReloadChanges(); RaiseFilterChanged(); }
		}

		/// <summary>
		/// The list as the send page shows it: changes are looked at, not deleted.
		/// </summary>
		public bool IsSendReceiveMode
		{
			get { return m_IsSendReceiveMode; }
			// Only hides the delete column; the context menu reads the flag itself each time it
			// opens.
			set { m_IsSendReceiveMode = value; columnDelete.Visible = !value; }
		}

		/// <summary>
		/// The new (and deleted) changes are filtered out; as the user's options, which start
		/// false, the list starts with all of them.
		/// </summary>
		public bool FilterNewChanges
		{
			get { return m_FilterNewChanges; }
			// The box shows the opposite of the filter: FilterNewChanges = true unchecks "Neu".
			set { m_FilterNewChanges = value; SetCheck(checkBoxNew, !value); ReloadChanges(); }
		}

		public bool FilterSendChanges
		{
			get { return m_FilterSendChanges; }
			set { m_FilterSendChanges = value; SetCheck(checkBoxSend, !value); ReloadChanges(); }
		}

		public bool FilterDoneChanges
		{
			get { return m_FilterDoneChanges; }
			set { m_FilterDoneChanges = value; SetCheck(checkBoxDone, !value); ReloadChanges(); }
		}

		public int ToolTipTimeout
		{
			get { return toolTip.AutoPopDelay; }
			set { toolTip.AutoPopDelay = value; }
		}

		/// <summary>
		/// The change types shown; null shows all.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ChangeType> VisibleChanges
		{
			get { return m_VisibleChanges; }
			set { m_VisibleChanges = value; ReloadChanges(); }
		}

		/// <summary>
		/// The rows shown, group headers included, in their order.
		/// </summary>
		[Browsable(false)]
		public IList<Change> ShownChanges
		{
			get { return m_Changes; }
		}

		#endregion

		#region Methods

		public void ClearSelection()
		{
			dataGridViewChanges.ClearSelection();
		}

		/// <summary>
		/// True when the change passes the status, period and type filters.
		/// </summary>
		public bool IsShown(Change change)
		{
			if (m_VisibleChanges != null && !m_VisibleChanges.Contains(change.Type))
			{
				return false;
			}

			// Periods are compared as year*12+month so that months order across years: 2023/12
			// gives 24288 and 2024/1 gives 24289.
			int period = change.Year * 12 + change.Month;
			int current = Lohn24.Instance.CurrentYear * 12 + Lohn24.Instance.CurrentMonth;
			if ((m_FilterCurrentMonthOnly && period != current) || (m_FilterToCurrentMonth && period > current))
			{
				return false;
			}

			// Deleted changes follow the "Neu" box together with New ones; Received and any other
			// status fall to the default and follow "Erledigt".
			switch (change.Status)
			{
				case ChangeStatus.New:
				case ChangeStatus.Deleted:
					return !m_FilterNewChanges;
				case ChangeStatus.Send:
					return !m_FilterSendChanges;
				default:
					return !m_FilterDoneChanges;
			}
		}

		private void ReloadChanges()
		{
			// Returns early during code-driven updates, in the designer, and while the program has
			// no change list.
			if (m_Loading || DesignMode || Lohn24.Instance.Changes == null)
			{
				return;
			}

			// Taken before the list is rebuilt so the same change can be selected again
			// afterwards.
			Change selected = SelectedChange;
			// The period filter, named in the list's filter: a month's list gets its payment journals.
			m_Changes.Filter = m_FilterCurrentMonthOnly ? "[Year]=" + Lohn24.Instance.CurrentYear + " && [Month]=" + Lohn24.Instance.CurrentMonth : null;
			// List-changed notifications are off during Clear and the Adds, so the grid is not
			// notified item by item; they are turned back on before Sort.
			m_Changes.RaiseListChangedEvents = false;
			m_Changes.Clear();
			foreach (Change change in Lohn24.Instance.Changes)
			{
				if (IsShown(change))
				{
					m_Changes.Add(change);
				}
			}
			m_Changes.RaiseListChangedEvents = true;
			// The descriptor is looked up by name on every reload, so a value of m_GroupBy must be
			// a property name of Change.
			m_Changes.Sort(TypeDescriptor.GetProperties(typeof(Change))[m_GroupBy], ListSortDirection.Ascending);

			// The selection is restored by the change's index in the sorted list; if the change
			// was filtered out, the grid keeps whatever selection it has.
			if (selected != null && m_Changes.Contains(selected))
			{
				dataGridViewChanges.ClearSelection();
				dataGridViewChanges.Rows[m_Changes.IndexOf(selected)].Selected = true;
			}
		}

		private Change SelectedChange
		{
			get
			{
				if (dataGridViewChanges.SelectedRows.Count == 0)
				{
					return null;
				}
				Change change = dataGridViewChanges.SelectedRows[0].DataBoundItem as Change;
				// Header rows are never reported as selected, so callers get either a real change
				// or null.
				return IsHeader(change) ? null : change;
			}
		}

		private static bool IsHeader(Change change)
		{
			return change is GroupHeaderDummy || change is PaymentHeaderDummy;
		}

		private void SetCheck(CheckBox box, bool value)
		{
			m_Loading = true;
			box.Checked = value;
			m_Loading = false;
		}

		private void RaiseFilterChanged()
		{
			if (FilterChanged != null)
			{
				FilterChanged(this, System.EventArgs.Empty);
			}
		}

		private void ShowDetails(Change change)
		{
			using (ChangesDialog dialog = new ChangesDialog(change))
			{
				dialog.ShowDialog(this);
			}
			// Invalidate only repaints; the list is not rebuilt after the dialog closes.
			dataGridViewChanges.Invalidate();
		}

		private void DeleteChange(Change change)
		{
			// Checked again here because the cell's Enabled flag only changes how it is painted: a
			// click on a disabled delete cell still reaches CellContentClick and arrives here.
			if (!CanDelete(change))
			{
				return;
			}
			if (MessageBoxEx.Show(this, Resources.IDS_DELETE_CHANGE_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			Lohn24.Instance.DeleteChange(change);
			ReloadChanges();
		}

		private bool CanDelete(Change change)
		{
			// A change can be deleted only while it is New, when its own rule allows manual
			// deletion and the current user has the right; null and header rows never qualify.
			return change != null && !IsHeader(change) && change.Status == ChangeStatus.New && change.CanBeDeletedManually && change.CurrentUserHasRight();
		}

		private void RaiseOpenChange(Change change)
		{
			if (change != null && OpenChange != null)
			{
				OpenChange(this, new ChangeEventArg(change));
			}
		}

		#endregion

		#region Events

		private void ChangesControl_Load(object sender, System.EventArgs e)
		{
			if (DesignMode)
			{
				return;
			}
			// Subscribing on Load, after the DesignMode check, keeps the designer away from
			// Lohn24.Instance; Dispose removes the same four handlers.
			Lohn24.Instance.ChangeAdded += Instance_ChangesChanged;
			Lohn24.Instance.ChangeDeleted += Instance_ChangesChanged;
			Lohn24.Instance.ChangesRefreshed += Instance_Refreshed;
			Lohn24.Instance.CurrentMonthChanged += Instance_Refreshed;
			ReloadChanges();
		}

		protected override void Dispose(bool disposing)
		{
			// The event source holds references to these handlers, so without removing them it
			// would keep the disposed control reachable and keep calling ReloadChanges on it.
			if (disposing && !DesignMode)
			{
				Lohn24.Instance.ChangeAdded -= Instance_ChangesChanged;
				Lohn24.Instance.ChangeDeleted -= Instance_ChangesChanged;
				Lohn24.Instance.ChangesRefreshed -= Instance_Refreshed;
				Lohn24.Instance.CurrentMonthChanged -= Instance_Refreshed;
			}
			base.Dispose(disposing);
		}

		private void Instance_ChangesChanged(object sender, ChangeEventArg e)
		{
			ReloadChanges();
		}

		private void Instance_Refreshed(object sender, System.EventArgs e)
		{
			ReloadChanges();
		}

		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_Loading)
			{
				return;
			}
			// All four fields are read back from the boxes, whichever box changed.
			m_FilterNewChanges = !checkBoxNew.Checked;
			m_FilterSendChanges = !checkBoxSend.Checked;
			m_FilterDoneChanges = !checkBoxDone.Checked;
			m_FilterCurrentMonthOnly = checkBoxCurrentMonth.Checked;
			ReloadChanges();
			RaiseFilterChanged();
		}

		private void comboBoxGroupBy_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index -1 means nothing is selected and is ignored.
			if (m_Loading || comboBoxGroupBy.SelectedIndex < 0)
			{
				return;
			}
			m_GroupBy = GroupByProperties[comboBoxGroupBy.SelectedIndex];
			ReloadChanges();
			RaiseFilterChanged();
		}

		private void buttonFilter_Click(object sender, System.EventArgs e)
		{
			using (ChangeFilterDialog dialog = new ChangeFilterDialog(m_VisibleChanges))
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// The type filter is replaced only on OK; Cancel returns before anything changes.
				m_VisibleChanges = dialog.VisibleChanges;
			}
			ReloadChanges();
			RaiseFilterChanged();
		}

		private void dataGridViewChanges_SelectionChanged(object sender, System.EventArgs e)
		{
			Change change = SelectedChange;
			// Header rows and an empty selection raise nothing.
			if (change != null && ChangeSelected != null)
			{
				ChangeSelected(this, new ChangeEventArg(change));
			}
		}

		private void dataGridViewChanges_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header-row clicks (index -1) and double clicks on the delete column are ignored; the
			// delete column is handled by CellContentClick.
			if (e.RowIndex < 0 || e.ColumnIndex == columnDelete.Index)
			{
				return;
			}
			Change change = m_Changes[e.RowIndex];
			if (!IsHeader(change))
			{
				ShowDetails(change);
			}
		}

		private void dataGridViewChanges_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex == columnDelete.Index)
			{
				DeleteChange(m_Changes[e.RowIndex]);
			}
		}

		private void dataGridViewChanges_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// The right button selects the row the context menu is then opened for.
			if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
			{
				dataGridViewChanges.ClearSelection();
				dataGridViewChanges.Rows[e.RowIndex].Selected = true;
			}
		}

		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			Change change = SelectedChange;
			// The menu does not open without a real selected change. Item 0 is Öffnen and item 2
			// is Löschen, so inserting items before them would shift these indices.
			e.Cancel = change == null;
			if (change != null)
			{
				contextMenu.Items[0].Enabled = !m_IsSendReceiveMode;
				contextMenu.Items[2].Enabled = !m_IsSendReceiveMode && CanDelete(change);
			}
		}

		private void dataGridViewChanges_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Guards the index so that only rows backed by m_Changes are formatted.
			if (e.RowIndex < 0 || e.RowIndex >= m_Changes.Count)
			{
				return;
			}
			Change change = m_Changes[e.RowIndex];

			if (IsHeader(change))
			{
				e.CellStyle.BackColor = Color.FromArgb(239, 243, 231);
				e.CellStyle.Font = m_BoldFont;
				if (e.ColumnIndex == columnDescription.Index)
				{
					GroupHeaderDummy header = change as GroupHeaderDummy;
					// Group headers show their message, followed by the second message after three
					// spaces when it is set; payment headers show the journal's column titles
					// instead.
					e.Value = header != null ? (header.Message + (string.IsNullOrEmpty(header.SecondMessage) ? "" : "   " + header.SecondMessage)) : PaymentHeaderText;
				}
				else if (e.ColumnIndex == columnType.Index || e.ColumnIndex == columnCreator.Index || e.ColumnIndex == columnDate.Index)
				{
					e.Value = "";
				}
				else if (e.ColumnIndex == columnDelete.Index)
				{
					e.Value = "";
					((DataGridViewDisabledButtonCell)dataGridViewChanges.Rows[e.RowIndex].Cells[e.ColumnIndex]).Enabled = false;
				}
				else
				{
					// An empty image: Mono draws its error image for null.
					e.Value = NoImage;
				}
				e.FormattingApplied = true;
				return;
			}

			if (e.ColumnIndex == columnDescription.Index)
			{
				string text = change.ShortDescription;
				// Without a short description, the changed-values text is put on one line:
				// "A\r\nB\r\n" becomes "A; B; " and TrimEnd then gives "A; B".
				e.Value = string.IsNullOrEmpty(text) ? (change.ChangedValuesText ?? "").Replace("\r\n", "; ").TrimEnd(' ', ';') : text;
				e.FormattingApplied = true;
			}
			else if (e.ColumnIndex == columnStatus.Index)
			{
				e.Value = StatusImage(change.Status);
				e.FormattingApplied = true;
			}
			else if (e.ColumnIndex == columnDelete.Index)
			{
				e.Value = "X";
				((DataGridViewDisabledButtonCell)dataGridViewChanges.Rows[e.RowIndex].Cells[e.ColumnIndex]).Enabled = CanDelete(change);
				e.FormattingApplied = true;
			}

			// These styles apply to every column of a normal row, so a deleted change in the
			// highlighted employee's current month is drawn grey, bold and on yellow.
			if (change.Status == ChangeStatus.Deleted)
			{
				e.CellStyle.ForeColor = Color.Gray;
			}
			if (m_HighlightEmployee != null && change.EmployeeID == m_HighlightEmployee.ID)
			{
				e.CellStyle.BackColor = Color.FromArgb(255, 250, 205);
			}
			if (m_ShowCurrentMonthBold && change.Year == Lohn24.Instance.CurrentYear && change.Month == Lohn24.Instance.CurrentMonth)
			{
				e.CellStyle.Font = m_BoldFont;
			}
		}

		private void dataGridViewChanges_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex >= m_Changes.Count || IsHeader(m_Changes[e.RowIndex]))
			{
				return;
			}
			Change change = m_Changes[e.RowIndex];
			if (e.ColumnIndex == columnStatus.Index)
			{
				e.ToolTipText = StatusToolTip(change.Status);
			}
			else if (e.ColumnIndex == columnDelete.Index)
			{
				// New changes explain whether they can be deleted by hand; every other status gets
				// the tooltip for sent changes.
				e.ToolTipText = change.Status == ChangeStatus.New ? (change.CanBeDeletedManually ? Resources.IDS_DELETE_CHANGE_TOOLTIP : change.DeletedManuallyDescription) : Resources.IDS_DELETE_SEND_CHANGE_TOOLTIP;
			}
			else
			{
				e.ToolTipText = change.ToString();
			}
		}

		/// <summary>
		/// The column titles of the payment journal that a PaymentHeaderDummy row introduces.
		/// </summary>
		private static string PaymentHeaderText
		{
			get
			{
				return string.Join(" | ", new[] { Resources.IDS_PAYMENT_HEADER_WAGE_TYPE, Resources.IDS_PAYMENT_HEADER_WAGE_TYPE_DESCRIPTION,
					Resources.IDS_PAYMENT_HEADER_COUNT, Resources.IDS_PAYMENT_HEADER_UNIT, Resources.IDS_PAYMENT_HEADER_AMOUNT_PER_UNIT,
					Resources.IDS_PAYMENT_HEADER_ADD_PERCENT, Resources.IDS_PAYMENT_HEADER_SUM });
			}
		}

		/// <summary>
		/// One 1x1 bitmap is shared by all header rows for their image cells.
		/// </summary>
		private static readonly Image NoImage = new Bitmap(1, 1);

		private static Image StatusImage(ChangeStatus status)
		{
			switch (status)
			{
				case ChangeStatus.New: return Resources.New;
				case ChangeStatus.Send: return Resources.MailRight;
				case ChangeStatus.Received: return Resources.Check;
				// Any status other than New, Send and Received, Deleted included, gets the cross
				// icon.
				default: return Resources.Cross;
			}
		}

		private static string StatusToolTip(ChangeStatus status)
		{
			switch (status)
			{
				case ChangeStatus.New: return Resources.IDS_CHANGE_NEW_TOOLTIP;
				case ChangeStatus.Send: return Resources.IDS_CHANGE_SEND_TOOLTIP;
				case ChangeStatus.Received: return Resources.IDS_CHANGE_RECEIVED_TOOLTIP;
				default: return Resources.IDS_CHANGE_DELETE_TOOLTIP;
			}
		}

		#endregion

		/// <summary>
		/// The sort properties offered for grouping, in the order of comboBoxGroupBy.
		/// </summary>
		private static readonly string[] GroupByProperties = { "EmployeeName", "SalaryNumber", "Type", "Creator", "CreationDate" };

		/// <summary>
		/// AutoGenerateColumns is off, so only columns with a DataPropertyName get values from
		/// Change; description, status and delete get theirs in CellFormatting. The three status
		/// boxes start checked, matching status filters that start false.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridViewChanges = new DataGridView();
			this.columnIcon = new DataGridViewImageColumn();
			this.columnType = new DataGridViewTextBoxColumn();
			this.columnDescription = new DataGridViewTextBoxColumn();
			this.columnCreator = new DataGridViewTextBoxColumn();
			this.columnDate = new DataGridViewTextBoxColumn();
			this.columnStatus = new DataGridViewImageColumn();
			this.columnDelete = new DataGridViewDisabledButtonColumn();
			this.checkBoxNew = new CheckBox();
			this.checkBoxSend = new CheckBox();
			this.checkBoxDone = new CheckBox();
			this.checkBoxCurrentMonth = new CheckBox();
			this.comboBoxGroupBy = new ComboBox();
			this.buttonFilter = new Button();
			this.toolTip = new ToolTip();
			this.contextMenu = new ContextMenuStrip();
			FlowLayoutPanel panelFilter = new FlowLayoutPanel();
			((ISupportInitialize)this.dataGridViewChanges).BeginInit();
			this.SuspendLayout();
			// 
			// columns
			// 
			this.columnIcon.DataPropertyName = "IconNonStatic";
			this.columnIcon.HeaderText = "";
			this.columnIcon.Width = 24;
			this.columnIcon.DefaultCellStyle.NullValue = null;
			this.columnType.DataPropertyName = "TypeName";
			this.columnType.HeaderText = "Art";
			this.columnType.Width = 100;
			this.columnDescription.HeaderText = "Änderung";
			this.columnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.columnCreator.DataPropertyName = "Creator";
			this.columnCreator.HeaderText = "Erstellt von";
			this.columnCreator.Width = 80;
			this.columnDate.DataPropertyName = "CreationDate";
			this.columnDate.HeaderText = "Erstellt am";
			this.columnDate.Width = 110;
			this.columnDate.DefaultCellStyle.Format = "g";
			this.columnStatus.HeaderText = "";
			this.columnStatus.Width = 24;
			this.columnStatus.DefaultCellStyle.NullValue = null;
			this.columnDelete.HeaderText = "";
			this.columnDelete.Width = 28;
			// 
			// dataGridViewChanges
			// 
			this.dataGridViewChanges.AllowUserToAddRows = false;
			this.dataGridViewChanges.AllowUserToDeleteRows = false;
			this.dataGridViewChanges.AllowUserToResizeRows = false;
			this.dataGridViewChanges.AutoGenerateColumns = false;
			this.dataGridViewChanges.BackgroundColor = Color.White;
			this.dataGridViewChanges.BorderStyle = BorderStyle.None;
			this.dataGridViewChanges.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewChanges.Columns.AddRange(new DataGridViewColumn[] { this.columnIcon, this.columnType, this.columnDescription, this.columnCreator, this.columnDate, this.columnStatus, this.columnDelete });
			this.dataGridViewChanges.ContextMenuStrip = this.contextMenu;
			this.dataGridViewChanges.Dock = DockStyle.Fill;
			this.dataGridViewChanges.MultiSelect = false;
			this.dataGridViewChanges.ReadOnly = true;
			this.dataGridViewChanges.RowHeadersVisible = false;
			this.dataGridViewChanges.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewChanges.ShowCellToolTips = true;
			this.dataGridViewChanges.DataSource = m_Changes;
			this.dataGridViewChanges.SelectionChanged += dataGridViewChanges_SelectionChanged;
			this.dataGridViewChanges.CellDoubleClick += dataGridViewChanges_CellDoubleClick;
			this.dataGridViewChanges.CellContentClick += dataGridViewChanges_CellContentClick;
			this.dataGridViewChanges.CellMouseDown += dataGridViewChanges_CellMouseDown;
			this.dataGridViewChanges.CellFormatting += dataGridViewChanges_CellFormatting;
			this.dataGridViewChanges.CellToolTipTextNeeded += dataGridViewChanges_CellToolTipTextNeeded;
			// 
			// contextMenu
			// 
			this.contextMenu.Items.Add("Öffnen", null, (s, e) => RaiseOpenChange(SelectedChange));
			this.contextMenu.Items.Add("Details", null, (s, e) => { if (SelectedChange != null) ShowDetails(SelectedChange); });
			this.contextMenu.Items.Add("Löschen", null, (s, e) => DeleteChange(SelectedChange));
			this.contextMenu.Opening += contextMenu_Opening;
			// 
			// filter row
			// 
			this.checkBoxNew.Text = "Neu";
			this.checkBoxSend.Text = "Versendet";
			this.checkBoxDone.Text = "Erledigt";
			this.checkBoxCurrentMonth.Text = "Nur aktueller Monat";
			foreach (CheckBox box in new[] { checkBoxNew, checkBoxSend, checkBoxDone, checkBoxCurrentMonth })
			{
				box.AutoSize = true;
				box.Margin = new Padding(3, 6, 3, 3);
				box.CheckedChanged += checkBox_CheckedChanged;
				panelFilter.Controls.Add(box);
			}
			this.checkBoxNew.Checked = this.checkBoxSend.Checked = this.checkBoxDone.Checked = true;
			this.comboBoxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxGroupBy.Items.AddRange(new object[] { "nach Mitarbeiter", "nach Personalnummer", "nach Art", "nach Ersteller", "nach Datum" });
			this.comboBoxGroupBy.SelectedIndex = 0;
			this.comboBoxGroupBy.Width = 150;
			this.comboBoxGroupBy.SelectedIndexChanged += comboBoxGroupBy_SelectedIndexChanged;
			this.buttonFilter.Text = "Arten...";
			this.buttonFilter.AutoSize = true;
			this.toolTip.SetToolTip(this.buttonFilter, "Angezeigte Arten von Änderungen wählen");
			this.buttonFilter.Click += buttonFilter_Click;
			panelFilter.Controls.Add(this.comboBoxGroupBy);
			panelFilter.Controls.Add(this.buttonFilter);
			panelFilter.Dock = DockStyle.Top;
			panelFilter.AutoSize = true;
			panelFilter.BackColor = Color.White;
			// 
			// ChangesControl
			// 
			this.Controls.Add(this.dataGridViewChanges);
			this.Controls.Add(panelFilter);
			this.Name = "ChangesControl";
			this.Size = new Size(840, 633);
			this.Load += ChangesControl_Load;
			((ISupportInitialize)this.dataGridViewChanges).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
