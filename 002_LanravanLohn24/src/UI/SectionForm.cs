using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// A section of the main window: the sub-menu in the top row and below it the forms of the
    /// chosen sub-page, as in the archive section (ArchivForm). A section lists its sub-pages with
    /// AddMenu, tells which sub-page the user may not open, and places the forms of a sub-page.
    /// </summary>
    public abstract class SectionForm : ThreeSplitForm
    {
        private readonly SubMenuForm m_SubMenuForm = new SubMenuForm();
        private readonly List<ContentForm> m_PageForms = new List<ContentForm>();

        /// <summary>
        /// The section's number in the main menu.
        /// </summary>
        protected abstract char SectionID { get; }

        /// <summary>
        /// The message why the user may not open the sub-page, or null.
        /// </summary>
        protected abstract string GetRightError(char page);

        /// <summary>
        /// Places the forms of the sub-page with AddPageView.
        /// </summary>
        protected abstract void ShowPage(char page);

        protected SectionForm()
        {
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1023, 661);
            m_SubMenuForm.OnSubMenuButtonClick += new SubMenuForm.OnSubMenuButtonClickHandler(OnSubMenuButtonClick);
            AddViewToTableLayout(m_SubMenuForm, 0, 2, 0, 1, new Padding(0));
        }

        protected void AddMenu(int page, string text, string tooltip)
        {
            m_SubMenuForm.AddMenu(page, text, tooltip);
        }

        /// <summary>
        /// Places a form of the current sub-page: column 0 is the left part (row 1 above, row 2
        /// below), column 1 the right part.
        /// </summary>
        protected void AddPageView(ContentForm form, int column, int columnSpan, int row, int rowSpan)
        {
            AddViewToTableLayout(form, column, columnSpan, row, rowSpan, new Padding(10, 0, 10, 10));
            // The table lays a form out only once it is shown; until then it keeps this size, so
            // that the forms inside it are not laid out into nothing (Mono does not survive that).
            form.Size = tableLayoutPanel.ClientSize;
            m_PageForms.Add(form);
        }

        private void OnSubMenuButtonClick(object sender, EventArgs<int> e)
        {
            SetContent((char)e.Value);
        }

        public override bool CanClose()
        {
            foreach (ContentForm form in m_PageForms)
            {
                if (!form.CanClose())
                {
                    return false;
                }
            }
            return true;
        }

        public override void SetContent(char menuNr)
        {
            if (Lohn24.Instance.CurrentContentID == SectionID && Lohn24.Instance.CurrentSubContentID == menuNr)
            {
                return;
            }
            if (!CanClose())
            {
                return;
            }
            string rightError = GetRightError(menuNr);
            if (rightError != null)
            {
                MessageBoxEx.Show(this, rightError, Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            tableLayoutPanel.SuspendLayout();
            foreach (ContentForm form in m_PageForms)
            {
                ContentForm pageForm = form;
                RemoveViewFromTableLayout(ref pageForm);
            }
            m_PageForms.Clear();
            acceptsGlobalMouseHandler = false;
            SolvoNiaEnabled = false;
            Lohn24.globalClick.form = null;
            DisableSeperator();
            ShowPage(menuNr);
            tableLayoutPanel.ResumeLayout();

            m_SubMenuForm.SelectMenu(menuNr);
            Lohn24.Instance.CurrentSubContentID = menuNr;
            ShowChildForms();
        }
    }
}
