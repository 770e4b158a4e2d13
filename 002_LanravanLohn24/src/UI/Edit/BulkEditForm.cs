/*
 * Entries are read per period from the Lohn24 instance into m_Entries and the grid, with each row
 * tagged with its entry. Every add, delete, import, transfer or period change writes through
 * Lohn24 and then reloads the whole list. The employee box lists only the employees the current
 * user may bulk-edit, and the import mapping dialog offers the same list. Transfer hands all
 * loaded entries of the period to Lohn24.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Controls;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI.Import.Formate;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Edit sub-page 1, bulk entry: wage lines of many employees for one period, entered by hand
	/// or imported from a wage file, kept as bulk-edit entries until they are transferred into
	/// salary line changes.
	/// </summary>
	public class BulkEditForm : ContentForm
	{
		private BulkMonthSelector monthSelector;
		private EnterToTabComboBox comboBoxEmployee;
		private DateTextBox textBoxDate;
		private EnterToTabTextBox textBoxWageType;
		private EnterToTabTextBox textBoxDescription;
		private UnitTextBox textBoxCount;
		private EnterToTabTextBox textBoxUnit;
		private UnitTextBox textBoxAmountPerUnit;
		private UnitTextBox textBoxAdditionPercentage;
		private EnterToTabComboBox comboBoxKS;
		private EnterToTabComboBox comboBoxKT;
		private DataGridView dataGridViewEntries;
		private ComboBox comboBoxFormat;
		private OpenFileDialog openFileDialog;
		/// <summary>
		/// Replaced, not filled, by each LoadEntries, so it holds the entries last read for the
		/// shown period; transfer uses it.
		/// </summary>
		private List<BulkEditEntry> m_Entries = new List<BulkEditEntry>();

		public BulkEditForm()
		{
			InitializeComponent();

			foreach (Employee employee in Lohn24.Instance.Employees)
			{
				if (Lohn24.Instance.CurrentUser.HasRightBulkEdit(employee.ID))
				{
					comboBoxEmployee.Items.Add(employee);
				}
			}
			// A blank first item lets an entry have no Kostenstelle or Kostentraeger: the empty
			// string is no Kostenstelle, so the as-cast in buttonAdd_Click gives null.
			comboBoxKS.Items.Add("");
			comboBoxKS.Items.AddRange(Lohn24.Instance.GetKostenstellen().ToArray());
			comboBoxKT.Items.Add("");
			comboBoxKT.Items.AddRange(Lohn24.Instance.GetKostentraeger().ToArray());
			comboBoxFormat.Items.Add(new BruttoLohnParser());
			comboBoxFormat.Items.Add(new LANVITRALohnParser());
			comboBoxFormat.SelectedIndex = 0;

			monthSelector.Date = new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1);
			LoadEntries();
		}

		private void LoadEntries()
		{
			m_Entries = Lohn24.Instance.GetBulkEditEntries(monthSelector.Date.Year, monthSelector.Date.Month);
			dataGridViewEntries.Rows.Clear();
			foreach (BulkEditEntry entry in m_Entries)
			{
				// Entries without a resolved Employee show their EmployeeID number instead of a
				// name; the last column shows when an entry was transferred and is empty if it
				// never was.
				int row = dataGridViewEntries.Rows.Add(entry.Employee == null ? entry.EmployeeID.ToString() : entry.Employee.Name, entry.Date.ToString("d"),
					entry.WageType, entry.Description, entry.Count, entry.Unit, entry.AmountPerUnit, entry.AdditionPercentage,
					entry.KS, entry.KT, entry.FromImport ? "Import" : "", entry.TransferDate.HasValue ? entry.TransferDate.Value.ToString("g") : "");
				dataGridViewEntries.Rows[row].Tag = entry;
			}
		}

		/// <summary>
		/// A new entry of the period, made by the current user.
		/// </summary>
		private BulkEditEntry NewEntry()
		{
			BulkEditEntry entry = new BulkEditEntry();
			entry.Year = monthSelector.Date.Year;
			entry.Month = monthSelector.Date.Month;
			entry.Creator = Lohn24.Instance.CurrentUser.Name;
			entry.CreatorLogin = Lohn24.Instance.CurrentUser.Login;
			entry.CreatorPersonID = Lohn24.Instance.CurrentUser.PersonID;
			entry.CreationDate = DateTime.Now;
			return entry;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			int number;
			// Text that is not a number gives no wage type, the same as a number Lohn24 does not
			// know.
			WageType wageType = int.TryParse(textBoxWageType.Text, out number) ? Lohn24.Instance.GetWageType(number) : null;
			if (!(comboBoxEmployee.SelectedItem is Employee) || textBoxDate.Value == null || wageType == null || textBoxCount.Value == null)
			{
				// A missing wage type gets its own message, and that message wins even when other
				// fields are empty too.
				MessageBoxEx.Show(this, wageType == null ? Resources.IDS_ENTER_WAGE_TYPE : "Bitte geben Sie Mitarbeiter, Datum und Anzahl ein.", Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			BulkEditEntry entry = NewEntry();
			entry.Employee = (Employee)comboBoxEmployee.SelectedItem;
			entry.Date = textBoxDate.Value.Value;
			entry.WageType = wageType.Number;
			entry.Description = textBoxDescription.Text;
			entry.Count = textBoxCount.Value.Value;
			entry.Unit = textBoxUnit.Text;
			// Amount per unit and addition percentage default to 0 when empty; count has no
			// default and is required above.
			entry.AmountPerUnit = textBoxAmountPerUnit.Value ?? 0;
			entry.AdditionPercentage = textBoxAdditionPercentage.Value ?? 0;
			entry.KS = comboBoxKS.SelectedItem as Kostenstelle;
			entry.KT = comboBoxKT.SelectedItem as Kostentraeger;
			Lohn24.Instance.SaveBulkEditEntry(entry);

			// Only the count is cleared, so employee, date and wage type stay for the next line of
			// the same kind, and focus goes back to the wage type.
			textBoxCount.Value = null;
			LoadEntries();
			textBoxWageType.Focus();
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			using (SearchWageTypeDialog dialog = new SearchWageTypeDialog(textBoxWageType.Text, comboBoxEmployee.SelectedItem as Employee))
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
			if (int.TryParse(textBoxWageType.Text, out number))
			{
				// Unknown numbers leave the fields as typed, because SetWageType ignores null.
				SetWageType(Lohn24.Instance.GetWageType(number));
			}
		}

		private void SetWageType(WageType wageType)
		{
			if (wageType != null)
			{
				textBoxWageType.Text = wageType.Number.ToString();
				textBoxDescription.Text = wageType.Description;
				textBoxUnit.Text = wageType.Unit;
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if (dataGridViewEntries.SelectedRows.Count == 0)
			{
				return;
			}
			BulkEditEntry entry = (BulkEditEntry)dataGridViewEntries.SelectedRows[0].Tag;
			// A transferred entry returns here without a question, so it cannot be deleted from
			// this page.
			if (entry.TransferDate.HasValue
				|| MessageBoxEx.Show(this, Resources.IDS_DELETE_ENTRY_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			Lohn24.Instance.DeleteBulkEditEntry(entry);
			LoadEntries();
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			StundenParser parser = (StundenParser)comboBoxFormat.SelectedItem;
			// The file filter comes from the chosen parser, so the open dialog offers that
			// format's files.
			openFileDialog.Filter = parser.FileExtension;
			if (openFileDialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			bool read;
			// Exceptions from the parser are logged and treated like a failed read, so they also
			// end with the format error message.
			try
			{
				read = parser.ReadFile(openFileDialog.FileName);
			}
			catch (Exception ex)
			{
				Util.LogException(ex);
				read = false;
			}
			if (!read)
			{
				MessageBoxEx.Show(this, Resources.IDS_LOHN_IMPORT_FORMAT_ERROR, Resources.IDS_IMPORT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			List<BulkEditEntry> entries = new List<BulkEditEntry>();
			Dictionary<int, Employee> mapping = new Dictionary<int, Employee>();
			foreach (BulkEditEntry entry in parser.Entries)
			{
				// Entries the parser left without an employee are mapped only if the parser asks
				// for it. The dictionary means the user answers once per staff number; for
				// example, ten rows for number 17 give one dialog.
				if (entry.Employee == null && parser.SetEmployeeMapping)
				{
					if (!mapping.ContainsKey(entry.EmployeeID))
					{
						mapping.Add(entry.EmployeeID, AskForEmployee(entry.EmployeeID));
					}
					entry.Employee = mapping[entry.EmployeeID];
				}
				// Rows of staff numbers left without an employee are not taken over.
				if (entry.Employee != null)
				{
					entries.Add(entry);
				}
			}
			Lohn24.Instance.AddBulkEditEntries(entries);
			LoadEntries();
		}

		/// <summary>
		/// Lets the user pick the employee a staff number of the file stands for; null skips the
		/// number's rows.
		/// </summary>
		private Employee AskForEmployee(int staffNumber)
		{
			using (Dialog dialog = new Dialog())
			{
				ComboBox comboBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
				// The IDS_NO_ONE item sits at index 0 and is not an Employee, so leaving it
				// selected returns null, the same as closing the dialog without OK.
				comboBox.Items.Add(Resources.IDS_NO_ONE);
				comboBox.Items.AddRange(comboBoxEmployee.Items.Cast<object>().ToArray());
				comboBox.SelectedIndex = 0;
				Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				dialog.Text = "Personalnummer " + staffNumber + " zuordnen";
				dialog.ClientSize = new Size(320, 60);
				dialog.Controls.Add(comboBox);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				return dialog.ShowDialog(this) == DialogResult.OK ? comboBox.SelectedItem as Employee : null;
			}
		}

		private void buttonTransfer_Click(object sender, System.EventArgs e)
		{
			// The success message appears only when the returned list has items; the grid reloads
			// either way to show the transfer times.
			if (Lohn24.Instance.TransferBulkEditEntries(m_Entries).Count > 0)
			{
				MessageBoxEx.Show(this, Resources.IDS_BULK_ENTRY_TRANSFER_SUCCESS, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			LoadEntries();
		}

		private void monthSelector_DateChanged(object sender, System.EventArgs e)
		{
			// A new period also becomes the program's current month, and the date box takes it as
			// its reference date before the entries reload.
			Lohn24.Instance.SetCurrentMonth(monthSelector.Date.Year, monthSelector.Date.Month);
			textBoxDate.ReferenceDate = monthSelector.Date;
			LoadEntries();
		}

		private static Label NewLabel(string text)
		{
			return new Label() { Text = text, AutoSize = true, Margin = new Padding(3, 8, 3, 0) };
		}

		private static Button NewButton(string text, EventHandler click)
		{
			Button button = new Button() { Text = text, AutoSize = true };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Builds four rows: the month selector 30 high, the entry panel 64, the grid taking the
		/// rest and the buttons 36. BeforeDateChanged is cancelled when CanClose returns false,
		/// which stops the period change. The grid is read-only with single full-row selection, so
		/// delete acts on one tagged row.
		/// </summary>
		private void InitializeComponent()
		{
			TableLayoutPanel tableLayout = new TableLayoutPanel();
			FlowLayoutPanel panelEntry = new FlowLayoutPanel();
			FlowLayoutPanel panelButtons = new FlowLayoutPanel();
			this.monthSelector = new BulkMonthSelector();
			this.comboBoxEmployee = new EnterToTabComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180, EnterIsTab = true, DisplayMember = "Name" };
			this.textBoxDate = new DateTextBox() { Width = 80, EnterIsTab = true };
			this.textBoxWageType = new EnterToTabTextBox() { Width = 50, EnterIsTab = true };
			this.textBoxDescription = new EnterToTabTextBox() { Width = 150, EnterIsTab = true };
			this.textBoxCount = new UnitTextBox() { Width = 60, EnterIsTab = true };
			this.textBoxUnit = new EnterToTabTextBox() { Width = 40, EnterIsTab = true };
			this.textBoxAmountPerUnit = new UnitTextBox() { Width = 70, EnterIsTab = true, IsCurrency = true };
			this.textBoxAdditionPercentage = new UnitTextBox() { Width = 50, EnterIsTab = true };
			this.comboBoxKS = new EnterToTabComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, EnterIsTab = true };
			this.comboBoxKT = new EnterToTabComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120, EnterIsTab = true };
			this.dataGridViewEntries = new DataGridView();
			this.comboBoxFormat = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
			this.openFileDialog = new OpenFileDialog();
			this.SuspendLayout();
			// 
			// monthSelector
			// 
			this.monthSelector.Dock = DockStyle.Fill;
			this.monthSelector.DateChanged += monthSelector_DateChanged;
			this.monthSelector.BeforeDateChanged += (s, e) => e.Cancel = !CanClose();
			// 
			// panelEntry
			// 
			this.textBoxWageType.Leave += textBoxWageType_Leave;
			panelEntry.Dock = DockStyle.Fill;
			panelEntry.Controls.AddRange(new Control[] {
				NewLabel("Mitarbeiter"), comboBoxEmployee, NewLabel("Datum"), textBoxDate,
				NewLabel(Resources.IDS_PAYMENT_HEADER_WAGE_TYPE), textBoxWageType, NewButton("...", buttonSearch_Click), textBoxDescription,
				NewLabel(Resources.IDS_PAYMENT_HEADER_COUNT), textBoxCount, textBoxUnit,
				NewLabel(Resources.IDS_PAYMENT_HEADER_AMOUNT_PER_UNIT), textBoxAmountPerUnit,
				NewLabel(Resources.IDS_PAYMENT_HEADER_ADD_PERCENT), textBoxAdditionPercentage,
				NewLabel("KSt"), comboBoxKS, NewLabel("KTr"), comboBoxKT, NewButton("Hinzufügen", buttonAdd_Click) });
			// 
			// dataGridViewEntries
			// 
			this.dataGridViewEntries.AllowUserToAddRows = false;
			this.dataGridViewEntries.AllowUserToDeleteRows = false;
			this.dataGridViewEntries.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewEntries.BackgroundColor = Color.White;
			this.dataGridViewEntries.Dock = DockStyle.Fill;
			this.dataGridViewEntries.MultiSelect = false;
			this.dataGridViewEntries.ReadOnly = true;
			this.dataGridViewEntries.RowHeadersVisible = false;
			this.dataGridViewEntries.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			foreach (string header in new[] { "Mitarbeiter", "Datum", Resources.IDS_PAYMENT_HEADER_WAGE_TYPE, Resources.IDS_PAYMENT_HEADER_WAGE_TYPE_DESCRIPTION,
				Resources.IDS_PAYMENT_HEADER_COUNT, Resources.IDS_PAYMENT_HEADER_UNIT, Resources.IDS_PAYMENT_HEADER_AMOUNT_PER_UNIT,
				Resources.IDS_PAYMENT_HEADER_ADD_PERCENT, "Kostenstelle", "Kostenträger", "Herkunft", "Übernommen" })
			{
				this.dataGridViewEntries.Columns.Add(header, header);
			}
			// 
			// panelButtons
			// 
			panelButtons.Dock = DockStyle.Fill;
			panelButtons.Controls.AddRange(new Control[] {
				NewButton("Löschen", buttonDelete_Click), NewLabel("Format"), comboBoxFormat,
				NewButton("Importieren...", buttonImport_Click), NewButton("In Lohnzeilen übernehmen", buttonTransfer_Click) });
			// 
			// tableLayout
			// 
			tableLayout.BackColor = Color.White;
			tableLayout.ColumnCount = 1;
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayout.Controls.Add(this.monthSelector, 0, 0);
			tableLayout.Controls.Add(panelEntry, 0, 1);
			tableLayout.Controls.Add(this.dataGridViewEntries, 0, 2);
			tableLayout.Controls.Add(panelButtons, 0, 3);
			tableLayout.Dock = DockStyle.Fill;
			tableLayout.Margin = new Padding(10, 0, 10, 10);
			tableLayout.RowCount = 4;
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 64F));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
			// 
			// BulkEditForm
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1200, 700);
			this.Controls.Add(tableLayout);
			this.Name = "BulkEditForm";
			this.ResumeLayout(false);
		}
	}
}
