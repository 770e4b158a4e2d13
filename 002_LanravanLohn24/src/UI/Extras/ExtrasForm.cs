/*
 * Builds the extras section: four sub-pages registered as menu entries, a rights check for the
 * user and working-time pages, and page views created each time a page is shown. Only the
 * free-employee page sets m_FreeEmployeeForm. That turns on the SolvoNia panel and makes
 * CreatePanelMenu return new, save and delete entries that raise this form's three events.
 * OpenEditEmployee likewise works only while that page is shown. The separator position is read
 * from and written to the user options.
 */
using System;
using System.Collections.Generic;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI.SolvoNia;

namespace Lanravan.Lohn24.UI.Extras
{
    /// <summary>
    /// Section 5, extras: 0 options, 1 users and their rights, 2 working times, 5 free employees.
    /// The SolvoNia of the free employees' page offers new, save and delete.
    /// </summary>
    public partial class ExtrasForm : SectionForm
    {
        /// <summary>
        /// Set only while page 5 is shown. ShowPage clears it first, so switching to any other page
        /// empties the panel menu and makes OpenEditEmployee return false.
        /// </summary>
        private FreeEmployeeForm m_FreeEmployeeForm;

        public event EventHandler NewSolvoNia;
        public event EventHandler SaveSolvoNia;
        public event EventHandler DeleteSolvoNia;

        protected override char SectionID
        {
            get { return '\x0005'; }
        }

        public ExtrasForm()
        {
            Name = "ExtrasForm";
            AddMenu(0, Resources.IDS_MENU_EXTRAS_OPTIONS, Resources.IDS_MENU_EXTRAS_OPTIONS_TOOLTIP);
            AddMenu(1, Resources.IDS_MENU_EXTRAS_USER_MANAGEMENT, Resources.IDS_MENU_EXTRAS_USER_MANAGEMENT_TOOLTIP);
            AddMenu(2, Resources.IDS_MENU_EXTRAS_WORKING_TIMES, Resources.IDS_MENU_EXTRAS_WORKING_TIMES_TOOLTIP);
            AddMenu(5, Resources.IDS_MENU_EXTRAS_FREE_EMPLOYEE, Resources.IDS_MENU_EXTRAS_FREE_EMPLOYEE_TOOLTIP);
        }

        /// <summary>
        /// Returns the message for a page the current user may not open, or null when it may be
        /// opened. Pages 0 and 5 are never refused here.
        /// </summary>
        protected override string GetRightError(char page)
        {
            User user = Lohn24.Instance.CurrentUser;
            if (page == '\x0001' && !user.RightCreateUser)
            {
                return Resources.IDS_NO_RIGHT_TO_EDIT_PERSONS;
            }
            if (page == '\x0002' && !user.RightWorkingHours)
            {
                return Resources.IDS_NO_RIGHT_TO_WORKING_HOURS;
            }
            return null;
        }

        protected override void ShowPage(char page)
        {
            m_FreeEmployeeForm = null;
            if (page == '\x0000')
            {
                AddPageView(new OptionsForm(), 0, 2, 1, 2);
            }
            else if (page == '\x0001')
            {
                AddPageView(new UserManagementForm(), 0, 2, 1, 2);
            }
            else if (page == '\x0002')
            {
                AddPageView(new WorkingTimesForm(), 0, 2, 1, 2);
            }
            else if (page == '\x0005')
            {
                m_FreeEmployeeForm = new FreeEmployeeForm();
                AddPageView(m_FreeEmployeeForm, 0, 2, 1, 2);
                SolvoNiaEnabled = true;
                acceptsGlobalMouseHandler = true;
                Lohn24.globalClick.form = this;
            }
        }

        public override List<SolvoNiaEntry> CreatePanelMenu()
        {
            List<SolvoNiaEntry> entries = new List<SolvoNiaEntry>();
            if (m_FreeEmployeeForm != null)
            {
                // Each lambda reads its event when the entry is clicked, not when the menu is
                // built, so handlers added to NewSolvoNia, SaveSolvoNia or DeleteSolvoNia
                // afterwards are still reached.
                entries.Add(new ActionSolvoNiaEntry("Neu", 1, (sender, e) => Util.InvokeEventHandler(NewSolvoNia, sender, e), -1));
                entries.Add(new ActionSolvoNiaEntry("Speichern", 2, (sender, e) => Util.InvokeEventHandler(SaveSolvoNia, sender, e), -1));
                entries.Add(new ActionSolvoNiaEntry("Löschen", 3, (sender, e) => Util.InvokeEventHandler(DeleteSolvoNia, sender, e), -1));
            }
            return entries;
        }

        /// <summary>
        /// Shows a free employee (page 5).
        /// </summary>
        public bool OpenEditEmployee(Employee employee, EmployeeDataType type, int year, int month)
        {
            // Returns false while page 5 is not shown; otherwise returns the free-employee form's
            // own result.
            return m_FreeEmployeeForm != null && m_FreeEmployeeForm.OpenEditEmployee(employee, type, year, month);
        }

        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            Lohn24.UserOptions.MasterDataSeperatorX = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return Lohn24.UserOptions.MasterDataSeperatorX;
        }
    }
}
