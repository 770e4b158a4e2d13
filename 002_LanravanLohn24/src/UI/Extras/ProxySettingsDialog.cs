using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Extras
{
    /// <summary>
    /// The proxy through which this computer reaches the D24 server (the computer's options).
    /// An empty host means no proxy.
    /// </summary>
    public class ProxySettingsDialog : Dialog
    {
        private readonly EnterToTabTextBox textBoxHost = new EnterToTabTextBox();
        private readonly EnterToTabTextBox textBoxPort = new EnterToTabTextBox();
        private readonly EnterToTabTextBox textBoxUser = new EnterToTabTextBox();
        private readonly EnterToTabTextBox textBoxPassword = new EnterToTabTextBox();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonCancel = new Button();

        public ProxySettingsDialog()
        {
            SuspendLayout();
            AddRow("Proxy-Server:", textBoxHost, 15, false);
            AddRow("Port:", textBoxPort, 49, false);
            AddRow("Benutzer:", textBoxUser, 83, false);
            AddRow("Passwort:", textBoxPassword, 117, true);
            LoginDialog.StyleButton(buttonSave, "&Übernehmen", new Point(227, 155), 4);
            buttonSave.Click += new EventHandler(buttonSave_Click);
            LoginDialog.StyleButton(buttonCancel, "Abb&rechen", new Point(333, 155), 5);
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 193);
            Font = new Font("Microsoft Sans Serif", 9F);
            Controls.Add(buttonSave);
            Controls.Add(buttonCancel);
            Name = "ProxySettingsDialog";
            Text = "Proxy-Einstellungen";
            ResumeLayout(false);

            ComputerOptions options = Lohn24.ComputerOptions;
            textBoxHost.Text = options.ProxyHost;
            textBoxPort.Text = options.ProxyPort == 0 ? "" : options.ProxyPort.ToString();
            textBoxUser.Text = options.ProxyUser;
            textBoxPassword.Text = options.ProxyPassword;
        }

        private void AddRow(string text, EnterToTabTextBox textBox, int y, bool password)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(13, y + 3);
            label.Text = text;
            textBox.BackColor = Color.FromArgb(239, 243, 231);
            textBox.EnterIsTab = true;
            textBox.Location = new Point(160, y);
            textBox.Size = new Size(273, 21);
            textBox.TabIndex = Controls.Count;
            textBox.UseSystemPasswordChar = password;
            Controls.Add(label);
            Controls.Add(textBox);
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            int port = 0;
            if (textBoxHost.Text.Length > 0 && (!int.TryParse(textBoxPort.Text, out port) || port <= 0 || port > 65535))
            {
                MessageBoxEx.Show(this, Resources.IDS_FILL_ALL_FIELDS, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                textBoxPort.Focus();
                return;
            }
            ComputerOptions options = Lohn24.ComputerOptions;
            options.ProxyHost = textBoxHost.Text.Trim();
            options.ProxyPort = port;
            options.ProxyUser = textBoxUser.Text;
            options.ProxyPassword = textBoxPassword.Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
