/*
 * Builds its form in code, one label and text box row per AddRow call, and checks the input only
 * when Save is pressed. The login name must not be empty and must not match any existing user's
 * login regardless of case, and both password boxes must agree. Only then does the dialog close
 * with OK, after which the caller reads Kuerzel and Password.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// An employee who logs in without an account of his own sets a login name (Kürzel) and a
    /// password, when the client's options demand it.
    /// </summary>
    public class AnouserPassDialog : Dialog
    {
        private readonly EnterToTabTextBox textBoxKuerzel = new EnterToTabTextBox();
        private readonly EnterToTabTextBox textBoxPassword = new EnterToTabTextBox();
        private readonly EnterToTabTextBox textBoxPassword2 = new EnterToTabTextBox();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonCancel = new Button();

        /// <summary>
        /// Read only after the dialog returned OK, since the text is not checked until Save is
        /// pressed.
        /// </summary>
        public string Kuerzel
        {
            get { return textBoxKuerzel.Text; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        public AnouserPassDialog(LoginUser loginUser)
        {
            InitializeComponent();
            Text = loginUser.Name + ": Anmeldename und Passwort festlegen";
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxKuerzel.Text))
            {
                MessageBoxEx.Show(this, Resources.IDS_PLEASE_ENTER_LOGIN, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                textBoxKuerzel.Focus();
                return;
            }
            // The box upper-cases what is typed, so the comparison ignores case to still find
            // logins stored in lower case.
            foreach (User user in Lohn24.Instance.UserList)
            {
                if (string.Equals(user.Login, textBoxKuerzel.Text, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBoxEx.Show(this, Resources.IDS_LOGIN_NOT_UNIQUE, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                    textBoxKuerzel.Focus();
                    return;
                }
            }
            // Two empty password boxes count as matching, so an empty password is accepted.
            if (textBoxPassword.Text != textBoxPassword2.Text)
            {
                MessageBoxEx.Show(this, Resources.IDS_PASSWORDS_DONT_MATCH, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                textBoxPassword.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AddRow("Anmeldename:", textBoxKuerzel, 15, false);
            AddRow("Passwort:", textBoxPassword, 49, true);
            AddRow("Passwort wiederholen:", textBoxPassword2, 83, true);

            LoginDialog.StyleButton(buttonSave, "&Übernehmen", new Point(227, 120), 3);
            buttonSave.Click += new EventHandler(buttonSave_Click);
            LoginDialog.StyleButton(buttonCancel, "Abb&rechen", new Point(333, 120), 4);
            buttonCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = buttonSave;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 158);
            Font = new Font("Microsoft Sans Serif", 9F);
            Controls.Add(buttonSave);
            Controls.Add(buttonCancel);
            Name = "AnouserPassDialog";
            ResumeLayout(false);
        }

        /// <summary>
        /// y is the top of the text box; the label sits 3 pixels lower to line up with its text.
        /// TabIndex is Controls.Count before the label and box are added, so the rows get 0, 2 and
        /// 4. Upper-casing and the 20-character limit apply to the password boxes too.
        /// </summary>
        private void AddRow(string text, EnterToTabTextBox textBox, int y, bool password)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(13, y + 3);
            label.Text = text;
            textBox.BackColor = Color.FromArgb(239, 243, 231);
            textBox.CharacterCasing = CharacterCasing.Upper;
            textBox.MaxLength = 20;
            textBox.Location = new Point(160, y);
            textBox.Size = new Size(273, 21);
            textBox.TabIndex = Controls.Count;
            textBox.UseSystemPasswordChar = password;
            Controls.Add(label);
            Controls.Add(textBox);
        }
    }
}
