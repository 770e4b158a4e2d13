/*
 * Edits the employee's salary lines as listed by m_Employee.GetCurrentPayments(). A read-only grid
 * shows the lines, and each row is tagged with its SalaryChange. Choosing a row, pressing the
 * new-line button or saving a change fills the detail fields through ShowLine, which also records
 * the state that counts as unaltered. CreateChange builds a fresh SalaryChange from the fields and
 * the cost split grid. It also deletes the shown line when that line is a stored change still in
 * status New.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's salary lines of the month (stored lines with their pending changes). The
	/// chosen line, or a new one, is saved as a SalaryChange with its split over cost centres and
	/// cost units.
	/// </summary>
	public class EditSalaryForm : EditDataEditForm
	{
		private readonly DataGridView dataGridViewLines;
		private readonly EnterToTabTextBox textBoxWageType;
		private readonly EnterToTabTextBox textBoxDescription;
		private readonly UnitTextBox textBoxCount;
		private readonly EnterToTabTextBox textBoxUnit;
		private readonly UnitTextBox textBoxAmountPerUnit;
		private readonly UnitTextBox textBoxAdditionalPercent;
		private readonly CheckBox checkBoxRecurring;
		private readonly DataGridView dataGridViewKSKT;
		/// <summary>
		/// Holds the line the fields were filled from, or null for a new line. Its PaymentID goes
		/// into the saved change, and SelectionChanged compares rows against it.
		/// </summary>
		private SalaryChange m_Line;
		/// <summary>
		/// Holds the cost split grid's text as ShowLine left it. Modified compares against it, so
		/// edits in the grid count as changes too.
		/// </summary>
		private string m_KSKTShown;

		public EditSalaryForm(Employee employee, SalaryChange change)
			: base(employee)
		{
			dataGridViewLines = AddField(Resources.IDS_EDIT_PAYMENT, new DataGridView());
			dataGridViewLines.Height = 180;
			dataGridViewLines.ReadOnly = true;
			dataGridViewLines.AllowUserToAddRows = false;
			dataGridViewLines.RowHeadersVisible = false;
			dataGridViewLines.MultiSelect = false;
			dataGridViewLines.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridViewLines.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewLines.Columns.Add("WageType", Resources.IDS_PAYMENT_HEADER_WAGE_TYPE);
			dataGridViewLines.Columns.Add("Description", Resources.IDS_PAYMENT_HEADER_WAGE_TYPE_DESCRIPTION);
			dataGridViewLines.Columns.Add("Count", Resources.IDS_PAYMENT_HEADER_COUNT);
			dataGridViewLines.Columns.Add("Unit", Resources.IDS_PAYMENT_HEADER_UNIT);
			dataGridViewLines.Columns.Add("AmountPerUnit", Resources.IDS_PAYMENT_HEADER_AMOUNT_PER_UNIT);
			dataGridViewLines.Columns.Add("AdditionalPercent", Resources.IDS_PAYMENT_HEADER_ADD_PERCENT);
			dataGridViewLines.Columns.Add("Sum", Resources.IDS_PAYMENT_HEADER_SUM);
			LoadLines();
			// After a save the grid is reloaded and the fields are emptied for a new line, because
			// the saved change may have replaced the line that was shown.
			ChangeSaved += (s, e) => { LoadLines(); ShowLine(null); };
			dataGridViewLines.SelectionChanged += dataGridViewLines_SelectionChanged;

			Button buttonNew = AddField("", new Button() { Text = "Neue Lohnzeile", AutoSize = true, Dock = DockStyle.None });
			// Clearing the selection raises SelectionChanged with no row selected, which returns
			// early, so only ShowLine(null) fills the fields.
			buttonNew.Click += (s, e) => { dataGridViewLines.ClearSelection(); ShowLine(null); };

			textBoxWageType = AddText(Resources.IDS_PAYMENT_HEADER_WAGE_TYPE, "");
			// Leaving the field looks up a changed number and fills in the description and unit.
			textBoxWageType.Leave += textBoxWageType_Leave;
			Button buttonSearch = AddField("", new Button() { Text = "Lohnart suchen...", AutoSize = true, Dock = DockStyle.None });
			buttonSearch.Click += buttonSearch_Click;
			textBoxDescription = AddText(Resources.IDS_PAYMENT_HEADER_WAGE_TYPE_DESCRIPTION, "");
			textBoxCount = AddNumber(Resources.IDS_PAYMENT_HEADER_COUNT, null);
			textBoxUnit = AddText(Resources.IDS_PAYMENT_HEADER_UNIT, "");
			textBoxAmountPerUnit = AddNumber(Resources.IDS_PAYMENT_HEADER_AMOUNT_PER_UNIT, null);
			textBoxAdditionalPercent = AddNumber(Resources.IDS_PAYMENT_HEADER_ADD_PERCENT, null);
			checkBoxRecurring = AddCheck("Jeden Monat", false);

			dataGridViewKSKT = AddField(Resources.IDS_PAYMENT_KSKT_HEADER, new DataGridView());
			dataGridViewKSKT.Height = 100;
			dataGridViewKSKT.RowHeadersVisible = false;
			dataGridViewKSKT.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			// Neither choice column has an empty entry. An empty cell stays null, and CheckInput
			// refuses rows where both cells are empty.
			dataGridViewKSKT.Columns.Add(ChoiceColumn("Kostenstelle", Lohn24.Instance.GetKostenstellen()));
			dataGridViewKSKT.Columns.Add(ChoiceColumn("Kostenträger", Lohn24.Instance.GetKostentraeger()));
			dataGridViewKSKT.Columns.Add("Amount", "Betrag");

			// A change handed in is shown as the line it changes.
			SalaryChange start = change;
			// Without a change handed in, the first listed line is shown. With no lines at all,
			// the fields start empty for a new line.
			if (start == null && dataGridViewLines.Rows.Count > 0)
			{
				start = (SalaryChange)dataGridViewLines.Rows[0].Tag;
			}
			ShowLine(start);
		}

		private void LoadLines()
		{
			// The rows are rebuilt from scratch. Each row's Tag holds its SalaryChange, which
			// SelectionChanged and the constructor read back.
			dataGridViewLines.Rows.Clear();
			foreach (SalaryChange line in m_Employee.GetCurrentPayments())
			{
				int row = dataGridViewLines.Rows.Add(line.WageType, line.WageTypeDescription, line.Count, line.Unit, line.AmountPerUnit, line.AdditionalPercent, line.Sum);
				dataGridViewLines.Rows[row].Tag = line;
			}
		}

		/// <summary>
		/// Builds a combo column whose entries are the given items as objects, with T as the cell
		/// value type.
		/// </summary>
		private static DataGridViewComboBoxColumn ChoiceColumn<T>(string header, List<T> items)
		{
			DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
			column.HeaderText = header;
			column.ValueType = typeof(T);
			column.Items.AddRange(items.ConvertAll(i => (object)i).ToArray());
			return column;
		}

		/// <summary>
		/// The item a choice cell holds: Mono's cells keep the chosen item's text, not the item.
		/// </summary>
		private static T CellItem<T>(object value, List<T> items) where T : class
		{
			// Returns the value itself when it already is a T. Otherwise it returns the first item
			// whose ToString equals the value's text, or null for a null value or when nothing
			// matches.
			return value as T ?? items.Find(i => value != null && i.ToString() == value.ToString());
		}

		protected override bool CanSave
		{
			// Saving needs an employee and the current user's salary edit right for that
			// employee's ID.
			get { return m_Employee != null && Lohn24.Instance.CurrentUser.HasRightEditSallary(m_Employee.ID); }
		}

		/// <summary>
		/// Fills the fields from the line (empty for a new one) and takes them as unaltered.
		/// </summary>
		private void ShowLine(SalaryChange line)
		{
			m_Line = line;
			// A line without a WageType shows empty text.
			textBoxWageType.Text = line == null || line.WageType == null ? "" : line.WageType.ToString();
			textBoxDescription.Text = line == null ? "" : line.WageTypeDescription;
			textBoxCount.Value = line == null ? null : line.Count;
			textBoxUnit.Text = line == null ? "" : line.Unit;
			textBoxAmountPerUnit.Value = line == null ? null : line.AmountPerUnit;
			textBoxAdditionalPercent.Value = line == null ? null : line.AdditionalPercent;
			// Recurring is stored as a number, and any non-zero value ticks the box. CreateChange
			// writes 1 or 0 back.
			checkBoxRecurring.Checked = line != null && line.Recurring != 0;
			dataGridViewKSKT.Rows.Clear();
			if (line != null && line.KsKt != null)
			{
				foreach (KSKTPartitionAbsolute part in line.KsKt)
				{
					dataGridViewKSKT.Rows.Add(part.KS, part.KT, part.Amount);
				}
			}
			// ResetFields runs last, so the values just filled in, the cost split grid included,
			// count as unaltered.
			ResetFields();
		}

		private void dataGridViewLines_SelectionChanged(object sender, System.EventArgs e)
		{
			if (dataGridViewLines.SelectedRows.Count == 0)
			{
				return;
			}
			SalaryChange line = (SalaryChange)dataGridViewLines.SelectedRows[0].Tag;
			// Selecting the row already shown does nothing. Another row is shown only when
			// CanClose allows the current input to be left.
			if (line != m_Line && CanClose())
			{
				ShowLine(line);
			}
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			// The dialog starts from the typed text and the employee. The fields change only on
			// OK, and SetWageType ignores a null result.
			using (SearchWageTypeDialog dialog = new SearchWageTypeDialog(textBoxWageType.Text, m_Employee))
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					SetWageType(dialog.SelectedWageType);
				}
			}
		}

		private void textBoxWageType_Leave(object sender, System.EventArgs e)
		{
			int number;
			// Only a changed entry that parses as a whole number is looked up. An unknown number
			// gives null from GetWageType, which SetWageType ignores, so the typed text stays as
			// it is.
			if (IsChanged(textBoxWageType) && int.TryParse(textBoxWageType.Text, out number))
			{
				SetWageType(Lohn24.Instance.GetWageType(number));
			}
		}

		private void SetWageType(WageType wageType)
		{
			if (wageType == null)
			{
				return;
			}
			textBoxWageType.Text = wageType.Number.ToString();
			textBoxDescription.Text = wageType.Description;
			textBoxUnit.Text = wageType.Unit;
		}

		protected override bool Modified
		{
			get { return base.Modified || GridText(dataGridViewKSKT) != m_KSKTShown; }
		}

		protected override bool CheckInput()
		{
			int number;
			// The wage type must be a whole number that GetWageType knows. CreateChange relies on
			// this when it calls int.Parse.
			if (!int.TryParse(textBoxWageType.Text, out number))
			{
				MessageBoxEx.Show(this, Resources.IDS_ENTER_WAGE_TYPE, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			if (Lohn24.Instance.GetWageType(number) == null)
			{
				MessageBoxEx.Show(this, Resources.IDS_WAGE_TYPE_NOT_FOUND, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			foreach (DataGridViewRow row in dataGridViewKSKT.Rows)
			{
				// A cost split row with neither a cost centre nor a cost unit is refused. A row
				// with only one of the two, or with no amount, passes.
				if (!row.IsNewRow && row.Cells[0].Value == null && row.Cells[1].Value == null)
				{
					MessageBoxEx.Show(this, Resources.IDS_SELECT_KSKT, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The whole line as it is now shown; a pending new change that it replaces is deleted.
		/// </summary>
		protected override Change CreateChange()
		{
			// EndEdit commits a cell that is still being typed in, so the loop below reads its new
			// value.
			dataGridViewKSKT.EndEdit();
			SalaryChange change = new SalaryChange();
			// A new line, where m_Line is null, gets PaymentID -1. Otherwise the change keeps the
			// PaymentID of the line it replaces.
			change.PaymentID = m_Line == null ? -1 : m_Line.PaymentID;
			change.WageType = int.Parse(textBoxWageType.Text);
			change.WageTypeDescription = textBoxDescription.Text;
			change.Count = textBoxCount.Value;
			change.Unit = textBoxUnit.Text;
			change.AmountPerUnit = textBoxAmountPerUnit.Value;
			change.AdditionalPercent = textBoxAdditionalPercent.Value;
			change.Recurring = checkBoxRecurring.Checked ? 1 : 0;
			change.KsKt = new List<KSKTPartitionAbsolute>();
			foreach (DataGridViewRow row in dataGridViewKSKT.Rows)
			{
				if (!row.IsNewRow)
				{
					decimal amount;
					// An empty cell or text that does not parse leaves amount at 0, because
					// Convert.ToString(null) gives "" and TryParse sets 0 on failure. Parsing uses
					// the current culture.
					decimal.TryParse(System.Convert.ToString(row.Cells[2].Value), out amount);
					// CellItem turns each choice cell back into its Kostenstelle or Kostentraeger
					// item, or into null for an empty cell.
					change.KsKt.Add(new KSKTPartitionAbsolute(CellItem(row.Cells[0].Value, Lohn24.Instance.GetKostenstellen()), CellItem(row.Cells[1].Value, Lohn24.Instance.GetKostentraeger()), amount));
				}
			}

			// The shown line is deleted only when it is a stored change with an ID other than -1,
			// is no SalaryDummy and is still in status New. Lines with any other status stay.
			if (m_Line != null && !(m_Line is SalaryDummy) && m_Line.ID != -1 && m_Line.Status == ChangeStatus.New)
			{
				Lohn24.Instance.DeleteChange(m_Line);
			}
			return change;
		}

		protected override void ResetFields()
		{
			base.ResetFields();
			// The grid text is taken after base.ResetFields and becomes the reference that
			// Modified compares against.
			m_KSKTShown = GridText(dataGridViewKSKT);
		}
	}
}
