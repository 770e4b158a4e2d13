/*
 * Edits the proxy host, port, user and password held in Lohn24.ComputerOptions. The constructor
 * shows the stored values, and save writes them back after checking the port. Setting DialogResult
 * in either button handler closes the modal dialog.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The proxy this computer reaches the D24 server through (ComputerOptions, which keeps it in
    /// the registry). An empty host means no proxy.
    /// </summary>
    public class ProxySettingsDialog : Dialog
    {
        private TextBox textBoxHost;
        private TextBox textBoxPort;
        private TextBox textBoxUser;
        private TextBox textBoxPassword;

        public ProxySettingsDialog()
        {
            InitializeComponent();
            textBoxHost.Text = Lohn24.ComputerOptions.ProxyHost;
            // A port of 0 stands for none and is shown as an empty box; save turns an empty box
            // back into 0.
            textBoxPort.Text = Lohn24.ComputerOptions.ProxyPort == 0 ? "" : Lohn24.ComputerOptions.ProxyPort.ToString();
            textBoxUser.Text = Lohn24.ComputerOptions.ProxyUser;
            textBoxPassword.Text = Lohn24.ComputerOptions.ProxyPassword;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            int port = 0;
            // An empty port is allowed and gives 0. Any other text that is not an integer, such as
            // "80a", keeps the dialog open with a warning.
            if (textBoxPort.Text.Trim().Length > 0 && !int.TryParse(textBoxPort.Text.Trim(), out port))
            {
                MessageBoxEx.Show(this, Resources.IDS_ENTER_ALL_VALUES, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            // The host is trimmed, but user and password are stored exactly as typed.
            Lohn24.ComputerOptions.ProxyHost = textBoxHost.Text.Trim();
            Lohn24.ComputerOptions.ProxyPort = port;
            Lohn24.ComputerOptions.ProxyUser = textBoxUser.Text;
            Lohn24.ComputerOptions.ProxyPassword = textBoxPassword.Text;
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.textBoxHost = PageControls.TextBox();
            this.textBoxPort = PageControls.TextBox();
            this.textBoxUser = PageControls.TextBox();
            this.textBoxPassword = PageControls.TextBox();
            this.textBoxPassword.UseSystemPasswordChar = true;

            TableLayoutPanel table = PageControls.Table("Proxy-Einstellungen", 120, 0);
            table.AutoScroll = false;
            PageControls.AddRow(table, 27, PageControls.Label("Proxy-Server:"), this.textBoxHost);
            PageControls.AddRow(table, 27, PageControls.Label("Port:"), this.textBoxPort);
            PageControls.AddRow(table, 27, PageControls.Label("Benutzer:"), this.textBoxUser);
            PageControls.AddRow(table, 27, PageControls.Label("Passwort:"), this.textBoxPassword);
            PageControls.AddRow(table, 35, null, PageControls.Buttons(
                PageControls.Button(Resources.IDS_SAVE, this.buttonSave_Click),
                PageControls.Button("&Abbrechen", this.buttonCancel_Click)));
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(400, 175);
            this.Controls.Add(table);
            this.Name = "ProxySettingsDialog";
            this.Text = "Proxy-Einstellungen";
            this.ResumeLayout(false);
        }
    }
}
