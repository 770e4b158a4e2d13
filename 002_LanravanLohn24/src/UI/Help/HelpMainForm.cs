using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Help
{
    /// <summary>
    /// Section 6, help: 0 the hotline, 1 the bug report to the payroll office. (The manual,
    /// remote control and the version history have captions but no code behind them.)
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
            AddMenu(0, Resources.IDS_MENU_HOTLINE_CONTROL, Resources.IDS_MENU_HOTLINE_TOOLTIP);
            AddMenu(1, Resources.IDS_MENU_BUG_REPORT, Resources.IDS_MENU_BUG_REPORT_TOOLTIP);
        }

        protected override string GetRightError(char page)
        {
            return null;
        }

        protected override void ShowPage(char page)
        {
            AddPageView(page == '\x0001' ? (ContentForm)new BugReportForm() : new HotlineForm(), 0, 2, 1, 2);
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
