/*
 * A section form with two pages, news (0) and payments (1). Each page is refused when the current
 * user lacks its right, and is otherwise built by ShowPage. A selected archive entry is passed on
 * to the document viewer. The separator position is kept in the user options.
 */
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.News
{
    /// <summary>
    /// Section 2, news: 0 the new documents of the payroll office (the tree and the document on
    /// the right), 1 the payments.
    /// </summary>
    public partial class NewsMainForm : SectionForm
    {
        /// <summary>
        /// The document viewer, created when the news page is built. OnArchivFileSelected uses it.
        /// </summary>
        private BelegForm m_BelegForm;

        protected override char SectionID
        {
            get { return '\x0002'; }
        }

        public NewsMainForm()
        {
            Name = "NewsMainForm";
            AddMenu(0, Resources.IDS_MENU_NEWS, Resources.IDS_MENU_NEWS_TOOLTIP);
            // The menu numbers 0 and 1 are the page codes that GetRightError and ShowPage check.
            AddMenu(1, Resources.IDS_MENU_PAYMENT, Resources.IDS_MENU_PAYMENT_TOOLTIP);
        }

        protected override string GetRightError(char page)
        {
            if (page == '\x0000' && !Lohn24.Instance.CurrentUser.RightNews)
            {
                return Resources.IDS_NO_RIGHT_TO_NEWS;
            }
            if (page == '\x0001' && !Lohn24.Instance.CurrentUser.RightPay)
            {
                return Resources.IDS_NO_RIGHT_TO_PAY;
            }
            // Null lets the page show. Any page code other than 0 or 1 passes without a check.
            return null;
        }

        protected override void ShowPage(char page)
        {
            // Any other page code builds nothing.
            switch (page)
            {
                case '\x0000':
                    AddNewsPage();
                    break;
                case '\x0001':
                    AddPaymentPage();
                    break;
            }
        }

        private void OnArchivFileSelected(object sender, ArchivFileEventArg e)
        {
            if (e.ArchivFile == null)
            {
                // A null entry clears the viewer.
                m_BelegForm.ShowDocuments(null, false);
                return;
            }
            if (e.ArchivFile.Files == null || e.ArchivFile.Files.Length == 0)
            {
                // An entry without files shows an error and leaves the viewer unchanged.
                MessageBoxEx.Show(Resources.IDS_FILE_NOT_FOUND, Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            m_BelegForm.ShowDocuments(e.ArchivFile.Files, false);
            m_BelegForm.Note = e.ArchivFile.Memo;
        }

        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            Lohn24.UserOptions.ArchivSeperatorX = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return Lohn24.UserOptions.ArchivSeperatorX;
        }
    }
}
