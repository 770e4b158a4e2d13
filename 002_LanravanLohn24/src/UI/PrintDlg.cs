using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// The print choice: a tab per group of reports, each listing its PrintDetailForms with the
    /// selected one's settings below. OK is enabled while the selected report's settings are
    /// complete; ReportDocument then builds that report.
    /// </summary>
    public class PrintDlg : Dialog
    {
        private readonly TabControl tabControl;
        private readonly Button buttonOK;
        private readonly Button buttonCancel;

        public PrintDlg()
        {
            tabControl = new TabControl { Dock = DockStyle.Fill };
            buttonOK = new Button { Text = "&Vorschau", Size = new Size(100, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonCancel = new Button { Text = "&Abbrechen", DialogResult = DialogResult.Cancel, Size = new Size(100, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);
            buttonCancel.Location = new Point(panelButtons.Width - 110, 7);
            buttonOK.Location = new Point(panelButtons.Width - 216, 7);
            Controls.Add(tabControl);
            Controls.Add(panelButtons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(520, 480);
            Font = new Font("Microsoft Sans Serif", 9F);
            tabControl.SelectedIndexChanged += (sender, e) => UpdateOK();
            buttonOK.Click += (sender, e) =>
            {
                // Settings a form can't build its report from keep the dialog open.
                if (SelectedForm().DetailOK)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    Lanravan.UI.MessageBoxEx.Show(this, "Die Angaben zu \"" + SelectedForm().Text + "\" sind unvollständig.", Properties.Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
        }

        public void AddTab(string name, PrintDetailForm[] forms)
        {
            PrintTabPage page = new PrintTabPage(name, forms);
            page.ChangedPrintDetails += (sender, e) => UpdateOK();
            tabControl.TabPages.Add(page);
            UpdateOK();
        }

        private PrintDetailForm SelectedForm()
        {
            PrintTabPage page = tabControl.SelectedTab as PrintTabPage;
            return page == null ? null : page.GetPrintForm();
        }

        private void UpdateOK()
        {
            PrintDetailForm form = SelectedForm();
            buttonOK.Enabled = form != null;
        }

        /// <summary>The selected report, or null when none is selected or its settings are incomplete.</summary>
        public CrystalReportsDocument ReportDocument()
        {
            PrintDetailForm form = SelectedForm();
            return form != null && form.DetailOK ? form.ReportDocument() : null;
        }
    }
}
