/*
 * Shows a list of free employees next to an edit panel, both placed into the designer's two-column
 * table. Choosing an entry in the list raises DataTypeChanged; the handler may offer to save
 * pending edits, then passes the new selection to the edit panel. New, save and delete commands
 * come from an ExtrasForm found among the form's ancestors. Their handlers are attached on Shown
 * and detached on FormClosed. After a save or delete, the list selection is cleared and the list
 * is reloaded.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Extras
{
    using Employee = Lanravan.Lohn24.Employee;

    public partial class FreeEmployeeForm : ContentForm
	{
        #region Fields

        private readonly EditFreeEmployeeForm m_EditForm;
        private readonly EmployeesListForm m_EmployeeListForm;
        private Employee CurrentSelectedEmployee;
        private ExtrasForm _parentPanelForm;

        #endregion

        #region Properties

        public ExtrasForm ParentPanelForm
        {
            get
            {
                // The first ExtrasForm ancestor is cached. If none is found, null is returned and
                // the search repeats on the next access. Shown and FormClosed dereference the
                // result directly, so the form must already sit inside an ExtrasForm when they
                // run.
                if (_parentPanelForm == null
                    )
                {
                    Control parent = Parent;
                    while (parent != null)
                    {
                        if (parent is ExtrasForm)
                        {
                            _parentPanelForm = (ExtrasForm)parent;
                            break;
                        }
                        parent = parent.Parent;
                    }
                }
                return _parentPanelForm;
            }
        }
        #endregion

        #region Constructors

        public FreeEmployeeForm()
		{
			InitializeComponent();

            this.m_EmployeeListForm = new EmployeesListForm(true);
            this.m_EmployeeListForm.ShowOnlyEmployeesWithoutSubNodes = true;
            this.m_EmployeeListForm.ShowOnlyFreeEmployees = true;
            this.m_EmployeeListForm.ShowMonthSelector = false;
            this.m_EmployeeListForm.DataTypeChanged += this.m_EmployeeListForm_DataTypeChanged;
            // The list goes in column 0, which is a fixed 557 pixels wide. The edit panel goes in
            // column 1, which takes the remaining width.
            this.AddViewToTableLayout(tableLayoutPanel, this.m_EmployeeListForm, 0, 0, new Padding(10, 0, 10, 10));

            m_EditForm = new EditFreeEmployeeForm();
			this.AddViewToTableLayout(tableLayoutPanel, m_EditForm, 1, 0, new Padding(10, 0, 10, 10));

            // This runs only after m_EditForm is assigned. If it raises DataTypeChanged, the
            // handler therefore finds the edit panel already set.
            this.m_EmployeeListForm.SelectCategoryNode(Employee.EmployeeTypeCategory.FreeEmployed);

        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns true when nothing changed or the save succeeded. It returns false only when Save
        /// fails, and in that case the list is not reloaded.
        /// </summary>
        protected bool SaveChanges()
        {
                        //Save
            if (m_EditForm.MadeChanges())
            {
                if (m_EditForm.Save())
                {
                    this.m_EmployeeListForm.ReloadEmployeesList();
                }
                else
                    return false;
            }

            return true;
		}

		public override bool CanClose()
		{
            return m_EditForm.CanClose();
		}
        public override void SetStartFocus()
        {
            m_EditForm.SetStartFocus();
            m_EmployeeListForm.SetStartFocus();
        }
		private void OnChildPushStatusText(object sender, Lanravan.Lohn24.EventArgs.EventArgs<string> e)
		{
			this.PushStatusText(e.Value);
		}

		private void OnChildPopStatusText(object sender, System.EventArgs e)
		{
			this.PopStatusText();
		}

        private void m_EmployeeListForm_DataTypeChanged(object sender, EmployeeDataTypeEventArg e)
        {
            // Answering No skips saving and moves to the new selection. If the save fails, the
            // method returns early, so CurrentSelectedEmployee and the edit panel keep the
            // previous employee.
            if (m_EditForm.MadeChanges() && MessageBoxEx.Show(Resources.IDS_SAVE_CHANGES_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (!this.SaveChanges())
                    return;
            }
            CurrentSelectedEmployee = e.Employee == null ? null : (Employee)e.Employee;
            m_EditForm.SelectedEmployee(CurrentSelectedEmployee);
        }

        private void DeleteCurrentEmployee(object sender, System.EventArgs e)
        {
            if (CurrentSelectedEmployee == null)
                return;
            Delete.Show(CurrentSelectedEmployee.Name);
            // Every dialog result other than Abort proceeds with the deletion.
            if (Delete.m_hForm.DR != DialogResult.Abort)
            {
                Lohn24.Instance.DeleteFreeEmployee(CurrentSelectedEmployee);
                // The selection is cleared before the reload, so the list no longer points at the
                // removed employee.
                m_EmployeeListForm.SelectNode((Employee)null, EmployeeDataType.None);
                m_EmployeeListForm.ReloadEmployeesList();
                m_EditForm.SelectedEmployee(null);
            }
        }

        private void SaveCurrentEmployee(object sender, System.EventArgs e)
        {
            // If the save fails, nothing is cleared and the user keeps the edits to correct them.
            if (this.SaveChanges())
            {
                m_EditForm.SelectedEmployee(null);
                m_EmployeeListForm.SelectNode((Employee)null, EmployeeDataType.None);
                m_EmployeeListForm.ReloadEmployeesList();
            }
        }

        private void NewEmployee(object sender, System.EventArgs e)
        {
            m_EditForm.SelectedEmployee(null);

            m_EmployeeListForm.SelectNode((Employee)null, EmployeeDataType.None);
        }

        #endregion

        #region Events
        private void FreeEmployeeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removes exactly the three subscriptions made in Shown, so the parent no longer calls
            // into this closed form.
            ParentPanelForm.NewSolvoNia -= this.NewEmployee;
            ParentPanelForm.SaveSolvoNia -= this.SaveCurrentEmployee;
            ParentPanelForm.DeleteSolvoNia -= this.DeleteCurrentEmployee;
        }

        private void FreeEmployeeForm_Shown(object sender, System.EventArgs e)
        {
            ParentPanelForm.NewSolvoNia += this.NewEmployee;
            ParentPanelForm.SaveSolvoNia += this.SaveCurrentEmployee;
            ParentPanelForm.DeleteSolvoNia += this.DeleteCurrentEmployee;
        }

        public bool OpenEditEmployee(Employee employee, EmployeeDataType type, int year, int month)
        {
            // Without RightCreateUser, returns false and leaves both the list and the edit panel
            // unchanged.
            if (!Lohn24.Instance.CurrentUser.RightCreateUser)
            {
                return false;
            }

            CurrentSelectedEmployee = employee;

            // The list selection and the edit panel are both set here, without the unsaved-changes
            // prompt used in DataTypeChanged.
            m_EmployeeListForm.SelectNode(employee, EmployeeDataType.None);
            m_EditForm.SelectedEmployee(employee);
            return true;
        }
        #endregion Events

    }
}
