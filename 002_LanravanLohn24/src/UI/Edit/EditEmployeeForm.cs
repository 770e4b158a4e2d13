using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Edit sub-page 0: the employee tree, the form for the chosen section of the chosen employee
	/// and the list of changes.
	/// </summary>
	public class EditEmployeeForm : ContentForm
	{
		private TableLayoutPanel tableLayout;
		private EmployeesListForm m_EmployeesListForm;
		private EmployeeDataContainerForm m_DataContainerForm;
		private ChangesForm m_ChangesForm;

		public EditEmployeeForm()
		{
			InitializeComponent();

			m_EmployeesListForm = new EmployeesListForm();
			m_EmployeesListForm.DataTypeChanged += EmployeesListForm_DataTypeChanged;
			m_EmployeesListForm.BeforeDateChanged += EmployeesListForm_BeforeDateChanged;
			AddViewToTableLayout(tableLayout, m_EmployeesListForm, 0, 0, new Padding(10, 0, 10, 10));

			m_DataContainerForm = new EmployeeDataContainerForm();
			AddViewToTableLayout(tableLayout, m_DataContainerForm, 1, 0, new Padding(0, 0, 10, 10));

			m_ChangesForm = NewChangesForm();
			AddViewToTableLayout(tableLayout, m_ChangesForm, 2, 0, new Padding(0, 0, 10, 10));

			m_DataContainerForm.ShowForm(null, EmployeeDataType.None);
		}

		/// <summary>
		/// The change list as the user last left it in the Edit section.
		/// </summary>
		internal static ChangesForm NewChangesForm()
		{
			ChangesForm form = new ChangesForm();
			if (Lohn24.UserOptions != null)
			{
				form.GroupBy = Lohn24.UserOptions.EditGroupBy;
				form.FilterCurrentMonthOnly = Lohn24.UserOptions.EditFilterCurrentMonthOnly;
				form.FilterNewChanges = Lohn24.UserOptions.EditFilterNew;
				form.FilterSendChanges = Lohn24.UserOptions.EditFilterSend;
				form.FilterDoneChanges = Lohn24.UserOptions.EditFilterDone;
			}
			form.ShowCurrentMonthBold = true;
			form.OpenChange += (s, e) => Lohn24.Instance.OpenChange(e.Change);
			form.FormClosed += (s, e) => SaveChangesFormOptions(form);
			return form;
		}

		private static void SaveChangesFormOptions(ChangesForm form)
		{
			if (Lohn24.UserOptions == null)
			{
				return;
			}
			Lohn24.UserOptions.EditGroupBy = form.GroupBy;
			Lohn24.UserOptions.EditFilterCurrentMonthOnly = form.FilterCurrentMonthOnly;
			Lohn24.UserOptions.EditFilterNew = form.FilterNewChanges;
			Lohn24.UserOptions.EditFilterSend = form.FilterSendChanges;
			Lohn24.UserOptions.EditFilterDone = form.FilterDoneChanges;
			Lohn24.UserOptions.Save();
		}

		/// <summary>
		/// Shows the section of the employee in the given period.
		/// </summary>
		public void OpenEmployee(Employee employee, EmployeeDataType type, int year, int month)
		{
			if (year != Lohn24.Instance.CurrentYear || month != Lohn24.Instance.CurrentMonth)
			{
				Lohn24.Instance.SetCurrentMonth(year, month);
			}
			m_EmployeesListForm.SelectNode(employee, type, false);
		}

		/// <summary>
		/// Shows the change's employee and section in the change's period, with the form for it.
		/// </summary>
		public void OpenChange(Change change)
		{
			OpenEmployee(change.Employee, EmployeeDataTypeHelper.GetCorrespondingDataType(change.Type), change.Year, change.Month);
			if (change.Employee != null)
			{
				m_DataContainerForm.ShowForm(change);
			}
		}

		private void EmployeesListForm_DataTypeChanged(object sender, EmployeeDataTypeEventArg e)
		{
			m_ChangesForm.HighlightEmployee = e.Employee;
			m_DataContainerForm.ShowForm(e.Employee, e.DataType);
		}

		private void EmployeesListForm_BeforeDateChanged(object sender, CancelEventArgs e)
		{
			e.Cancel = !m_DataContainerForm.CanClose();
		}

		private void InitializeComponent()
		{
			this.tableLayout = new TableLayoutPanel();
			this.SuspendLayout();
			// 
			// tableLayout
			// 
			this.tableLayout.ColumnCount = 3;
			this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
			this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayout.Dock = DockStyle.Fill;
			this.tableLayout.Margin = new Padding(0);
			this.tableLayout.RowCount = 1;
			this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			// 
			// EditEmployeeForm
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1200, 700);
			this.Controls.Add(this.tableLayout);
			this.Name = "EditEmployeeForm";
			this.ResumeLayout(false);
		}
	}
}
