/*
 * Shows the hotline contact and bank data and registers a hotline code. The code is stored in the
 * hotline info only after the server call succeeds.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Help
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Hotline": the hotline's contact and bank data as the client holds them, and the
    /// registration of the client's hotline code with the D24 server.
    /// </summary>
    public class HotlineForm : ContentForm
    {
        private HotlineInfo m_Info;
        private TextBox textBoxCode;

        public HotlineForm()
        {
            // A missing record falls back to an empty one, so the labels and the later save have
            // an object to use.
            m_Info = Lohn24.Instance.GetHotlineInfo() ?? new HotlineInfo();
            InitializeComponent();
        }

        public override void SetStartFocus()
        {
            textBoxCode.Focus();
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            // The code is read as hexadecimal by HotlineCodeAnmeldung; a code that is not throws
            // there and goes the way of any unexpected error.
            int result = Lohn24.Instance.HotlineCodeAnmeldung(textBoxCode.Text);
            // -1 means the server call failed; the entered code is then not stored.
            if (result == -1)
            {
                MessageBoxEx.Show(this, Resources.IDS_SERVER_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
                return;
            }
            m_Info.CustomerNumberHotline = textBoxCode.Text;
            Lohn24.Instance.SaveHotlineInfo(m_Info);
            // On success, the number returned by the server is shown to the user.
            MessageBoxEx.Show(this, Resources.IDS_MENU_HOTLINE_TOOLTIP + ": " + result, Resources.IDS_SUCCESS, MessageBoxIcon.Information);
        }

        private void InitializeComponent()
        {
            this.textBoxCode = PageControls.TextBox();
            this.textBoxCode.Text = m_Info.CustomerNumberHotline;

            TableLayoutPanel table = PageControls.Table(Resources.IDS_MENU_HOTLINE_CONTROL, 160, 0);
            string[][] lines =
            {
                new[] { "Name", m_Info.Name1 + " " + m_Info.Name2 },
                new[] { "Anschrift", (m_Info.Street + " " + m_Info.StreetNumber).Trim() + ", " + (m_Info.Postcode + " " + m_Info.City).Trim() },
                new[] { "Telefon", m_Info.Phone },
                new[] { "E-Mail", m_Info.Mail },
                new[] { "Bank", m_Info.Bank },
                new[] { "IBAN", m_Info.IBAN },
                new[] { "BIC", m_Info.BIC },
                new[] { "Kontoinhaber", m_Info.AccountOwner },
            };
            foreach (string[] line in lines)
                PageControls.AddRow(table, 25, PageControls.Label(line[0] + ":"), PageControls.Label(line[1]));
            PageControls.AddRow(table, 29, PageControls.Label("Hotline-Code:"), this.textBoxCode);
            PageControls.AddRow(table, 35, null, PageControls.Button(Resources.IDS_MENU_HOTLINE_TOOLTIP, this.buttonRegister_Click));
            PageControls.AddRow(table, 0);
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "HotlineForm";
            this.Text = Resources.IDS_MENU_HOTLINE_CONTROL;
            this.ResumeLayout(false);
        }
    }
}
