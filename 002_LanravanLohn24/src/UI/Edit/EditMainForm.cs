/*
 * Builds the edit section. It registers five menu pages, checks the current user's rights for each
 * one, and on every page switch drops the old page forms and builds the views of the new page.
 * Page 0 wires an employee tree, a change list and an employee data container together. Choosing a
 * data kind in the tree shows that data in the container, a date change in the tree is cancelled
 * when the container cannot close, and opening a change goes to Lohn24.Instance.OpenChange. The
 * change list's grouping and filters come from the user options when the page is built, and
 * CanClose writes them back and saves them.
 */
using System;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Edit
{
    /// <summary>
    /// Section 1, edit: 0 employees (the employee tree, the changes below it and the employee's
    /// data on the right), 1 bulk entry, 2 new employee, 3 company data, 4 short notes.
    /// </summary>
    public partial class EditMainForm : SectionForm
    {
        /// <summary>
        /// These fields are set only while their page is shown: page 0 for the first three, page 2
        /// for m_NewEmployeeForm. Otherwise they are null, and the OpenEdit methods and CanClose
        /// test them for null.
        /// </summary>
        private EmployeesListForm m_EmployeesListForm;
        private EmployeeDataContainerForm m_EmployeeDataForm;
        private ChangesForm m_ChangesForm;
        private NewEmployeeForm m_NewEmployeeForm;

        /// <summary>
        /// The SolvoNia's save, scan, import and show actions, for the page forms that leave
        /// theirs to it.
        /// </summary>
        public event EventHandler SaveChangeSolvoNia;
        public event EventHandler ScanChangeSolvoNia;
        public event EventHandler ImportChangeSolvoNia;
        public event EventHandler ShowChangeSolvoNia;

        protected override char SectionID
        {
            get { return '\x0001'; }
        }

        public EditMainForm()
        {
            Name = "EditMainForm";
            // The numbers 0 to 4 match the page cases in GetRightError and ShowPage.
            AddMenu(0, Resources.IDS_MENU_EDIT_EMPLOYEE, Resources.IDS_MENU_EDIT_EMPLOYEE_TOOLTIP);
            AddMenu(1, Resources.IDS_MENU_BULK_EDIT, Resources.IDS_MENU_ENTER_HOURS_TOOLTIP);
            AddMenu(2, Resources.IDS_MENU_NEW_EMPLOYEE, Resources.IDS_MENU_NEW_EMPLOYEE_TOOLTIP);
            AddMenu(3, Resources.IDS_MENU_EDIT_COMPANY, Resources.IDS_MENU_EDIT_COMPANY_TOOLTIP);
            AddMenu(4, Resources.IDS_MENU_NOTICE, Resources.IDS_MENU_NOTICE_TOOLTIP);
        }

        /// <summary>
        /// Returns the reason the current user may not open the page, or null if the user may. Page
        /// 0 needs at least one entry in RightEditPerson or RightEditSallary, and page 1 needs an
        /// entry in RightBulkEdit. Pages 2 to 4 each need a single flag, and any other page returns
        /// null.
        /// </summary>
        protected override string GetRightError(char page)
        {
            User user = Lohn24.Instance.CurrentUser;
            switch (page)
            {
                case '\x0000':
                    return user.RightEditPerson.Count == 0 && user.RightEditSallary.Count == 0 ? Resources.IDS_NO_RIGHT_TO_MASTER_DATA : null;
                case '\x0001':
                    return user.RightBulkEdit.Count == 0 ? Resources.IDS_NO_RIGHT_TO_ENTER_SALLARY : null;
                case '\x0002':
                    return user.RightNewEmployee ? null : Resources.IDS_NO_RIGHT_TO_EDIT;
                case '\x0003':
                    return user.RightEditCompanyData ? null : Resources.IDS_NO_RIGHT_TO_COMPANY_DATA;
                case '\x0004':
                    return user.RightShortNote ? null : Resources.IDS_NO_RIGHT_TO_ENTER_SHORT_NOTE;
            }
            return null;
        }

        protected override void ShowPage(char page)
        {
            // All four references are cleared first, so that forms left from an earlier page are
            // not reached through the OpenEdit methods or CanClose after a switch.
            m_EmployeesListForm = null;
            m_EmployeeDataForm = null;
            m_ChangesForm = null;
            m_NewEmployeeForm = null;
            switch (page)
            {
                case '\x0000':
                    m_EmployeesListForm = new EmployeesListForm();
                    m_EmployeesListForm.DataTypeChanged += OnEmployeeDataTypeChanged;
                    // The handler reads m_EmployeeDataForm only when the event fires, so it sees
                    // the container that is created a few lines below. The date change is
                    // cancelled when that container's CanClose returns false.
                    m_EmployeesListForm.BeforeDateChanged += (s, e) => e.Cancel = !m_EmployeeDataForm.CanClose();
                    AddPageView(m_EmployeesListForm, 0, 1, 1, 1);
                    m_ChangesForm = new ChangesForm();
                    // The list starts with the grouping and filters stored in the user options;
                    // CanClose writes them back there.
                    m_ChangesForm.GroupBy = Lohn24.UserOptions.EditGroupBy;
                    m_ChangesForm.FilterCurrentMonthOnly = Lohn24.UserOptions.EditFilterCurrentMonthOnly;
                    m_ChangesForm.FilterNewChanges = Lohn24.UserOptions.EditFilterNew;
                    m_ChangesForm.FilterSendChanges = Lohn24.UserOptions.EditFilterSend;
                    m_ChangesForm.FilterDoneChanges = Lohn24.UserOptions.EditFilterDone;
                    m_ChangesForm.OpenChange += OnOpenChange;
                    AddPageView(m_ChangesForm, 0, 1, 2, 1);
                    m_EmployeeDataForm = new EmployeeDataContainerForm();
                    AddPageView(m_EmployeeDataForm, 1, 1, 1, 2);
                    EnableSeperator();
                    break;
                case '\x0001':
                    AddPageView(new BulkEditForm(), 0, 2, 1, 2);
                    break;
                case '\x0002':
                    m_NewEmployeeForm = new NewEmployeeForm();
                    AddPageView(m_NewEmployeeForm, 0, 2, 1, 2);
                    break;
                case '\x0003':
                    AddPageView(new CompanyDataForm(), 0, 2, 1, 2);
                    break;
                case '\x0004':
                    AddPageView(new ShortNoteForm(), 0, 2, 1, 2);
                    break;
            }
        }

        private void OnEmployeeDataTypeChanged(object sender, EmployeeDataTypeEventArg e)
        {
            m_EmployeeDataForm.ShowForm(e.Employee, e.DataType);
        }

        private void OnOpenChange(object sender, ChangeEventArg e)
        {
            Lohn24.Instance.OpenChange(e.Change);
        }

        /// <summary>
        /// Shows the employee's data of the given kind in the given period (page 0).
        /// </summary>
        public void OpenEditEmployee(Employee employee, EmployeeDataType type, int year, int month)
        {
            // The current month is set first, even when page 0 is not shown. In that case nothing
            // else happens.
            Lohn24.Instance.SetCurrentMonth(year, month);
            if (m_EmployeesListForm != null)
            {
                m_EmployeesListForm.SelectNode(employee, type);
                // Some kinds (tax card, salary lines) have no leaf of their own in the tree.
                m_EmployeeDataForm.ShowForm(employee, type);
            }
        }

        /// <summary>
        /// Shows a change record in the employee's data (page 0).
        /// </summary>
        public void OpenEditEmployee(Change change)
        {
            // The change's own year and month become current before its node is chosen. The node
            // is picked by the data kind that matches the change's type.
            Lohn24.Instance.SetCurrentMonth(change.Year, change.Month);
            if (m_EmployeesListForm != null)
            {
                m_EmployeesListForm.SelectNode(change.Employee, EmployeeDataTypeHelper.GetCorrespondingDataType(change.Type));
            }
            // Unlike in the overload above, each page-0 form is null-checked on its own here.
            if (m_EmployeeDataForm != null)
            {
                m_EmployeeDataForm.ShowForm(change);
            }
        }

        /// <summary>
        /// Shows the change record of a new employee (page 2).
        /// </summary>
        public void OpenEditNewEmployee(Change change)
        {
            Lohn24.Instance.SetCurrentMonth(change.Year, change.Month);
            // Only a NewEmployeeChange is loaded, and only while page 2 is shown. In every other
            // case only the month is set.
            if (m_NewEmployeeForm != null && change is NewEmployeeChange)
            {
                m_NewEmployeeForm.LoadChange((NewEmployeeChange)change);
            }
        }

        /// <summary>
        /// Keeps the change list's grouping and filters in the user's options.
        /// </summary>
        public override bool CanClose()
        {
            // The options are written only while page 0 is shown, because m_ChangesForm is null on
            // the other pages. Save runs before base.CanClose, so the options are kept even if
            // closing is refused.
            if (m_ChangesForm != null)
            {
                Lohn24.UserOptions.EditGroupBy = m_ChangesForm.GroupBy;
                Lohn24.UserOptions.EditFilterCurrentMonthOnly = m_ChangesForm.FilterCurrentMonthOnly;
                Lohn24.UserOptions.EditFilterNew = m_ChangesForm.FilterNewChanges;
                Lohn24.UserOptions.EditFilterSend = m_ChangesForm.FilterSendChanges;
                Lohn24.UserOptions.EditFilterDone = m_ChangesForm.FilterDoneChanges;
                Lohn24.UserOptions.Save();
            }
            return base.CanClose();
        }

        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            // The position goes into the same user options object that CanClose saves.
            Lohn24.UserOptions.EditSeperatorX = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return Lohn24.UserOptions.EditSeperatorX;
        }
    }
}
