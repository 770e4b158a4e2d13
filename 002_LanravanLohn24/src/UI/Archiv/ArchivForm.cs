/*
 * Hosts the archive area: a sub-menu strip across the top and one or two content views below,
 * which SetContent swaps. Each sub-menu click passes its menu number to SetContent. SetContent
 * skips a repeat selection, asks every current view whether it may close, and checks the user's
 * right for that entry before it replaces the views. Booking vouchers open as a modal dialog over
 * the current views, while the DTA and SEPA entries remove the views and open a payment archive
 * dialog. In the Archiv layout, a file chosen in the tree is shown with its memo in the right-hand
 * document view.
 */
using System;
using System.Windows.Forms;
using Lanravan.UI;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI.Extras;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.UI.Archiv;

namespace Lanravan.Lohn24.UI.Archiv
{
    public sealed class ArchivForm : ThreeSplitForm
	{
        #region member private

        /// <summary>
        /// The values serve both as sub-menu IDs and as the char passed to SetContent, so a new
        /// entry needs a matching AddMenu call, rights check and switch case.
        /// </summary>
        private enum ArchivMenu
        {
            Archiv = 0,
            Buchungsbelege = 1,
            Log = 2,
            DTAArchiv = 3,
            SepaArchiv = 4
        }

        /// <summary>
        /// Matched against Lohn24.Instance.CurrentContentID to tell whether this form's content is
        /// already the active one.
        /// </summary>
        private const char ArchivContentID = (char)3;

        private SubMenuForm m_SubMenuForm;
        /// <summary>
        /// Content views that SetContent replaces; only the Archiv case assigns m_RightForm, and
        /// always with a BelegForm.
        /// </summary>
        private ContentForm m_TopLeftForm;
        private ContentForm m_RightForm;

		#endregion

        #region constructors

        public ArchivForm()
        {
            InitializeComponent();

            Lohn24.Instance.SetCurrentMonth(DateTime.Now.Year, DateTime.Now.Month, true);

            // Layout is suspended while the menu and the first content view are added, so the
            // panel lays out once at the end.
            this.SuspendLayout();
            tableLayoutPanel.SuspendLayout();

            m_SubMenuForm = new SubMenuForm();
            m_SubMenuForm.AddMenu((int)ArchivMenu.Archiv, Properties.Resources.IDS_ARCHIV, Properties.Resources.IDS_ARCHIV_TOOLTIP);
            m_SubMenuForm.AddMenu((int)ArchivMenu.Buchungsbelege, Properties.Resources.IDS_BUCHBELEG, Properties.Resources.IDS_BUCHBELEG_TOOLTIP);
            m_SubMenuForm.AddMenu((int)ArchivMenu.Log,Properties.Resources.IDS_LOG, Properties.Resources.IDS_LOG_TOOLTIP);
            m_SubMenuForm.AddMenu((int)ArchivMenu.DTAArchiv, Properties.Resources.IDS_MENU_EXTRAS_DTA_ARCHIV, Properties.Resources.IDS_MENU_EXTRAS_DTA_ARCHIV_TOOLTIP);
            m_SubMenuForm.AddMenu((int)ArchivMenu.SepaArchiv, Properties.Resources.IDS_MENU_EXTRAS_SEPA_ARCHIV, Properties.Resources.IDS_MENU_EXTRAS_SEPA_ARCHIV_TOOLTIP);
            // The handler turns the clicked menu's int ID into a char for SetContent.
            m_SubMenuForm.OnSubMenuButtonClick += new SubMenuForm.OnSubMenuButtonClickHandler(m_SubMenuForm_OnSubMenuButtonClick);

            AddViewToTableLayout(m_SubMenuForm, 0, 2, 0, 1, new Padding(0));

            // Opens the Archiv entry first, subject to the same repeat and rights checks as a
            // click.
            SetContent((char)0);

            tableLayoutPanel.ResumeLayout();
            this.ResumeLayout();
        }

        void m_SubMenuForm_OnSubMenuButtonClick(object sender, EventArgs<int> e)
        {
            SetContent((char)(e.Value));
        }

        #endregion

        #region Methode

        /// <summary>
        /// Overrides the base separator hooks so this form's split position is kept in the user
        /// option ArchivSeperatorX.
        /// </summary>
        protected override void SaveSeperatorPostition(int seperatorPostition)
        {
            Lohn24.UserOptions.ArchivSeperatorX = seperatorPostition;
        }

        protected override int GetSeperatorPostition()
        {
            return Lohn24.UserOptions.ArchivSeperatorX;
        }

        /// <summary>
        /// Closing is refused as soon as any existing view says no; a view that does not exist yet
        /// counts as closable.
        /// </summary>
        public override bool CanClose()
        {
            if (m_SubMenuForm != null && !m_SubMenuForm.CanClose())
            {
                return false;
            }
            if (m_TopLeftForm != null && !m_TopLeftForm.CanClose())
            {
                return false;
            }
            if (m_RightForm != null && !m_RightForm.CanClose())
            {
                return false;
            }

            return true;
        }

        public override void SetContent(char menuNr)
        {
            // A repeat click on the entry already shown does nothing. DTA and SEPA are let through
            // because they only open a dialog, which must open again on each click.
            if (Lohn24.Instance.CurrentContentID == ArchivContentID
                && Lohn24.Instance.CurrentSubContentID == menuNr
                && menuNr != (char)ArchivMenu.DTAArchiv
                && menuNr != (char)ArchivMenu.SepaArchiv)
            {
                return;
            }

            // Runs before the rights checks, so a view can veto the switch even when the switch
            // would be refused anyway.
            if (!CanClose())
            {
                return;
            }

            // Archiv is refused when HasNoRightArchiv returns true, and the other entries when
            // their right flag is false; DTA and SEPA share RightPay.
            if (menuNr == (char)ArchivMenu.Archiv && Lohn24.Instance.CurrentUser.HasNoRightArchiv())
            {
                MessageBoxEx.Show(this, Resources.IDS_NO_RIGHT_TO_ARCHIV, Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return;
            }
            if (menuNr == (char)ArchivMenu.Buchungsbelege && !Lohn24.Instance.CurrentUser.RightBookingVoucher)
            {
                MessageBoxEx.Show(this, Properties.Resources.IDS_NO_RIGHT_TO_BOOKING_VOUCHER, Properties.Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return;
            }
            if (menuNr == (char)ArchivMenu.Log && !Lohn24.Instance.CurrentUser.RightLog)
            {
                MessageBoxEx.Show(this, Properties.Resources.IDS_NO_RIGHT_TO_LOG, Properties.Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return;
            }
            if (menuNr == (char)ArchivMenu.DTAArchiv && !Lohn24.Instance.CurrentUser.RightPay)
            {
                MessageBoxEx.Show(this, Properties.Resources.IDS_NO_RIGHT_TO_DTA_ARCHIV, Properties.Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return;
            }
            if (menuNr == (char)ArchivMenu.SepaArchiv && !Lohn24.Instance.CurrentUser.RightPay)
            {
                MessageBoxEx.Show(this, Properties.Resources.IDS_NO_RIGHT_TO_SEPA_ARCHIV, Properties.Resources.IDS_RIGHTS_ERROR, MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return;
            }

            // Booking vouchers return here, before the views are torn down, so the current views,
            // the highlighted entry and the recorded sub-content ID stay as they were.
            if(menuNr == (char)ArchivMenu.Buchungsbelege)
            {
                BuchBelegDialog bbd = new BuchBelegDialog();
                bbd.ShowDialog(this);
                return;
            }


            tableLayoutPanel.SuspendLayout();

            // Old views are removed before the new ones are placed in the layout.
            RemoveViewFromTableLayout(ref m_TopLeftForm);
            RemoveViewFromTableLayout(ref m_RightForm);

            acceptsGlobalMouseHandler = false;
            SolvoNiaEnabled = false;
            Lohn24.globalClick.form = null; //damit in keine unnützen Dialoge übergegagangen wird

            switch (menuNr)
            {
                // Archiv puts the lazy tree on the left and a BelegForm on the right, with moving
                // and deleting turned off, and enables the movable separator.
                case (char)ArchivMenu.Archiv:
                    m_TopLeftForm = new ArchivLazyTreeForm();
                    AddViewToTableLayout(m_TopLeftForm, 0, 1, 1, 2, new Padding(10, 0, 10, 10));
                    ((ArchivLazyTreeForm)m_TopLeftForm).ArchivFileSelected += new Delegates.ArchivFileEventHandler(ArchivTreeForm_ArchivFileSelected);

                    m_RightForm = new BelegForm();
                    ((BelegForm)m_RightForm).AllowMoveAndDelete = false;
                    AddViewToTableLayout(m_RightForm, 1, 1, 1, 2, new Padding(10, 0, 10, 10));
                    EnableSeperator();

                    break;
                // Log uses a single view and disables the separator.
                case (char)ArchivMenu.Log:
                    m_TopLeftForm = new LogForm();
                    AddViewToTableLayout(m_TopLeftForm, 0, 2, 1, 2, new Padding(10, 0, 10, 10));
                    DisableSeperator();
                    break;
                // DTA and SEPA add no view, so the content area stays empty behind the same
                // payment dialog; false or true selects which archive it shows.
                case (char)ArchivMenu.DTAArchiv:
                    PaymentArchivDialog wafd = new PaymentArchivDialog(false);
                    wafd.ShowDialog();
                    break;
                case (char)ArchivMenu.SepaArchiv:
                    PaymentArchivDialog wfd = new PaymentArchivDialog(true);
                    wfd.ShowDialog();
                    break;
            }

            tableLayoutPanel.ResumeLayout();

            // The entry is highlighted only after a switch has gone through; refused or vetoed
            // switches return earlier and keep the old highlight.
            m_SubMenuForm.SelectMenu(menuNr);

            // Recorded only after a switch succeeds, so the early return above matches it on the
            // next click, except for DTA and SEPA, whose dialog opens again.
            Lohn24.Instance.CurrentSubContentID = menuNr;

            ShowChildForms();
        }

        /// <summary>
        /// Only the Archiv layout subscribes this handler, so m_RightForm is a BelegForm here. A
        /// null file clears the document view. A file with no parts shows an error and leaves the
        /// previous documents on screen.
        /// </summary>
        private void ArchivTreeForm_ArchivFileSelected(object sender, ArchivFileEventArg e)
        {
            if (e.ArchivFile == null)
            {
                ((BelegForm)m_RightForm).ShowDocuments(null, false);
                return;
            }
            if (e.ArchivFile.Files == null || e.ArchivFile.Files.Length == 0)
            {
                MessageBoxEx.Show(Properties.Resources.IDS_FILE_NOT_FOUND, Properties.Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            ((BelegForm)m_RightForm).ShowDocuments(e.ArchivFile.Files, false);
            ((BelegForm)m_RightForm).Note = e.ArchivFile.Memo;
        }

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // m_LabelSeperator
            // 
            this.m_LabelSeperator.Size = new System.Drawing.Size(5, 631);
            // 
            // ArchivForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1023, 661);
            this.Name = "ArchivForm";
            this.Text = "ArchivForm";
            this.ResumeLayout(false);

        }

		#endregion
	}
}
