using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.DataManagement
{
    /// <summary>
    /// Section 4, data exchange with the payroll office: 0 send the changes (their list on the
    /// left), 1 receive payroll data and documents.
    /// </summary>
    public partial class DataManagementForm : SectionForm
    {
        private ChangesForm m_ChangesForm;

        protected override char SectionID
        {
            get { return '\x0004'; }
        }

        public DataManagementForm()
        {
            Name = "DataManagementForm";
            AddMenu(0, Resources.IDS_MENU_DATA_SEND, Resources.IDS_MENU_DATA_SEND_TOOLTIP);
            AddMenu(1, Resources.IDS_MENU_DATA_RECEIVE, Resources.IDS_MENU_DATA_RECEIVE_TOOLTIP);
        }

        protected override string GetRightError(char page)
        {
            if (page == '\x0000' && !Lohn24.Instance.CurrentUser.RightSendData)
            {
                return Resources.IDS_NO_RIGHT_TO_SEND_DATA;
            }
            if (page == '\x0001' && !Lohn24.Instance.CurrentUser.RightReceiveData)
            {
                return Resources.IDS_NO_RIGHT_TO_RECEIVE_DATA;
            }
            return null;
        }

        protected override void ShowPage(char page)
        {
            // The changes in send mode beside both pages: the new ones go out, the sent ones
            // come back done.
            m_ChangesForm = new ChangesForm();
            m_ChangesForm.IsSendReceiveMode = true;
            m_ChangesForm.GroupBy = Lohn24.UserOptions.DataManagementGroupBy;
            m_ChangesForm.FilterCurrentMonthOnly = Lohn24.UserOptions.DataManagementFilterCurrentMonthOnly;
            m_ChangesForm.OpenChange += OnOpenChange;
            AddPageView(m_ChangesForm, 0, 1, 1, 2);
            AddPageView(page == '\x0000' ? (ContentForm)new SendDataForm() : new ReceiveDataForm(), 1, 1, 1, 2);
            EnableSeperator();
        }

        /// <summary>
        /// Keeps the list's grouping and period filter in the user's options.
        /// </summary>
        public override bool CanClose()
        {
            if (m_ChangesForm != null)
            {
                Lohn24.UserOptions.DataManagementGroupBy = m_ChangesForm.GroupBy;
                Lohn24.UserOptions.DataManagementFilterCurrentMonthOnly = m_ChangesForm.FilterCurrentMonthOnly;
            }
            return base.CanClose();
        }

        private void OnOpenChange(object sender, ChangeEventArg e)
        {
            Lohn24.Instance.OpenChange(e.Change);
        }

        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            Lohn24.UserOptions.DataManagementSeperatorX = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return Lohn24.UserOptions.DataManagementSeperatorX;
        }
    }
}
