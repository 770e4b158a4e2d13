using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Help
{
    /// <summary>
    /// Section 6, help: 0 the manual, 1 the hotline, 2 remote control, 3 the version history,
    /// 4 the bug report to the payroll office.
    /// </summary>
    public partial class HelpMainForm : SectionForm
    {
        private int m_SeperatorPosition = 557;

        protected override char SectionID
        {
            get { return '\x0006'; }
        }

        public HelpMainForm()
        {
            Name = "HelpMainForm";
            AddMenu(0, Resources.IDS_MENU_LOCAL_HELP, Resources.IDS_MENU_LOCAL_HELP_TOOLTIP);
            AddMenu(1, Resources.IDS_MENU_HOTLINE_CONTROL, Resources.IDS_MENU_HOTLINE_TOOLTIP);
            AddMenu(2, Resources.IDS_MENU_REMOTE_CONTROL, Resources.IDS_MENU_REMOTE_CONTROL_TOOLTIP);
            AddMenu(3, Resources.IDS_MENU_VERSION_HISTORY, Resources.IDS_MENU_VERSION_HISTORY_TOOLTIP);
            AddMenu(4, Resources.IDS_MENU_BUG_REPORT, Resources.IDS_MENU_BUG_REPORT_TOOLTIP);
        }

        protected override string GetRightError(char page)
        {
            return null;
        }

        protected override void ShowPage(char page)
        {
            if (page == '\x0004')
            {
                Program.SendBugReport(false);
            }
        }

        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            m_SeperatorPosition = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return m_SeperatorPosition;
        }
    }
}
