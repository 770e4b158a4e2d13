/*
 * Shows the login form and drives the login. Picking a client database loads that database's login
 * users into the user box. OK checks the typed user and password against that list, then hands the
 * database and user to the program's login. The database and user preselected are the ones
 * remembered in the computer options. A user is matched by display text first, then by login name
 * ignoring case. The static button styler here is also used by other dialogs for a common look.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// The login: the client installation, the user and the password. On OK it logs the user in,
    /// which opens the main window; the dialog then closes. SYS without a password is asked for a
    /// new one first.
    /// </summary>
    public class LoginDialog : Dialog
    {
        private readonly ComboBox comboBoxMandant = new ComboBox();
        private readonly ComboBox comboBoxUser = new ComboBox();
        private readonly EnterToTabTextBox textBoxPassword = new EnterToTabTextBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        /// <summary>
        /// Users of the selected database. It starts empty, so FindLoginUser returns null before
        /// any database is selected, and it is replaced on each database change.
        /// </summary>
        private LoginUser[] m_LoginUsers = new LoginUser[0];

        public LoginDialog(LinkedList<DatabaseBridge> dbs)
        {
            InitializeComponent();

            foreach (DatabaseBridge db in dbs)
            {
                comboBoxMandant.Items.Add(db);
                // Adding items selects nothing. Only the database whose ID matches the last used
                // one becomes selected, which raises SelectedIndexChanged and loads its users. If
                // several share that ID, the last one added stays selected.
                if (db.GetMandantID() == Lohn24.ComputerOptions.LastUsedMandantDB)
                {
                    comboBoxMandant.SelectedItem = db;
                }
            }
            // Without a remembered match the first database is chosen, so the user list is filled
            // whenever any database exists. With none, both boxes stay empty.
            if (comboBoxMandant.SelectedIndex < 0 && comboBoxMandant.Items.Count > 0)
            {
                comboBoxMandant.SelectedIndex = 0;
            }
        }

        private void comboBoxMandant_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            using (new WaitCursor())
            {
                // The array is kept for FindLoginUser, which searches it rather than the combo box
                // items.
                m_LoginUsers = ((DatabaseBridge)comboBoxMandant.SelectedItem).GetLoginUsers().ToArray();
            }
            comboBoxUser.Items.Clear();
            comboBoxUser.Items.AddRange(m_LoginUsers);
            // Preselects the last logged-in user. If no user matches, FindLoginUser yields null
            // and no user is preselected.
            comboBoxUser.SelectedItem = FindLoginUser(Lohn24.ComputerOptions.LastLogedInUser);
        }

        /// <summary>
        /// The first pass compares the whole display text (ToString). The second pass compares only
        /// the login, ignoring case and skipping users with an empty login. So typing "sys" finds
        /// the user whose login is "SYS", while an exact display-text match always wins over a
        /// login match.
        /// </summary>
        private LoginUser FindLoginUser(string text)
        {
            foreach (LoginUser user in m_LoginUsers)
            {
                if (user.ToString() == text)
                {
                    return user;
                }
            }
            foreach (LoginUser user in m_LoginUsers)
            {
                if (!string.IsNullOrEmpty(user.Login) && string.Equals(user.Login, text, StringComparison.OrdinalIgnoreCase))
                {
                    return user;
                }
            }
            return null;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DatabaseBridge db = (DatabaseBridge)comboBoxMandant.SelectedItem;
            // With no databases there is no selection, and OK does nothing.
            if (db == null)
            {
                return;
            }
            // The user box is editable, so its typed text, not its selected item, is what gets
            // checked.
            if (string.IsNullOrEmpty(comboBoxUser.Text))
            {
                MessageBoxEx.Show(this, Resources.IDS_PLEASE_ENTER_LOGIN, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                comboBoxUser.Focus();
                return;
            }
            LoginUser loginUser = FindLoginUser(comboBoxUser.Text);
            if (loginUser == null)
            {
                MessageBoxEx.Show(this, Resources.IDS_WRONG_USERNAME, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                comboBoxUser.Focus();
                return;
            }
            // The program's password dialogs keep passwords in capitals; others (the initial SYS
            // password) are kept as they were given.
            if (!string.IsNullOrEmpty(loginUser.Password) && Util.GetMD5(textBoxPassword.Text) != loginUser.Password
                && Util.GetMD5(textBoxPassword.Text.ToUpper()) != loginUser.Password)
            {
                MessageBoxEx.Show(this, Resources.IDS_WRONG_PASSWORD, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                textBoxPassword.SelectAll();
                textBoxPassword.Focus();
                return;
            }
            // Also reached when the password comparison above was skipped because the stored
            // password is empty. Only SYS is then asked to set one; other users without a password
            // go straight on to the login.
            if (string.IsNullOrEmpty(loginUser.Password) && loginUser.Login == "SYS")
            {
                SetSysPassword(db, loginUser);
            }

            bool loggedIn;
            using (new WaitCursor())
            {
                // A false result keeps the dialog open so the user can try again with other input.
                loggedIn = Lohn24.Instance.Login(db, loginUser);
            }
            if (!loggedIn)
            {
                MessageBoxEx.Show(this, Resources.IDS_INVALID_LOGIN, Resources.IDS_ERROR, MessageBoxIcon.Hand);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// SYS has no password yet: the user sets one.
        /// </summary>
        private void SetSysPassword(DatabaseBridge db, LoginUser loginUser)
        {
            GetSysPasswordDialog dialog = new GetSysPasswordDialog();
            // A cancelled or empty entry leaves both the stored user and loginUser unchanged.
            if (dialog.ShowDialog(this) != DialogResult.OK || string.IsNullOrEmpty(dialog.Password))
            {
                return;
            }
            // The first User with login SYS gets the new hash and is saved. The same hash is
            // copied into loginUser so the login that follows sees the stored password.
            foreach (User user in db.GetUsers())
            {
                if (user.Login == "SYS")
                {
                    user.Password = Util.GetMD5(dialog.Password);
                    db.SaveUser(user);
                    loginUser.Password = user.Password;
                    break;
                }
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            BorderColorPanel panel = new BorderColorPanel();
            Label labelMandant = new Label();
            Label labelUser = new Label();
            Label labelPassword = new Label();
            SuspendLayout();

            panel.BorderColor = SystemColors.ControlDark;
            panel.BorderStyle = BorderStyle.FixedSingle;
            panel.Location = new Point(13, 13);
            panel.Size = new Size(420, 120);

            labelMandant.AutoSize = true;
            labelMandant.Location = new Point(15, 18);
            labelMandant.Text = "Mandant:";
            comboBoxMandant.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMandant.DisplayMember = "Name";
            comboBoxMandant.Location = new Point(120, 15);
            comboBoxMandant.Size = new Size(280, 23);
            comboBoxMandant.TabIndex = 0;
            comboBoxMandant.SelectedIndexChanged += new EventHandler(comboBoxMandant_SelectedIndexChanged);

            labelUser.AutoSize = true;
            labelUser.Location = new Point(15, 52);
            labelUser.Text = "Benutzer:";
            comboBoxUser.Location = new Point(120, 49);
            comboBoxUser.Size = new Size(280, 23);
            comboBoxUser.TabIndex = 1;

            labelPassword.AutoSize = true;
            labelPassword.Location = new Point(15, 86);
            labelPassword.Text = "Passwort:";
            textBoxPassword.BackColor = Color.FromArgb(239, 243, 231);
            textBoxPassword.MaxLength = 20;
            textBoxPassword.Location = new Point(120, 83);
            textBoxPassword.Size = new Size(280, 21);
            textBoxPassword.TabIndex = 2;
            textBoxPassword.UseSystemPasswordChar = true;

            panel.Controls.Add(labelMandant);
            panel.Controls.Add(comboBoxMandant);
            panel.Controls.Add(labelUser);
            panel.Controls.Add(comboBoxUser);
            panel.Controls.Add(labelPassword);
            panel.Controls.Add(textBoxPassword);

            StyleButton(buttonOK, "&Anmelden", new Point(227, 145), 3);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            StyleButton(buttonCancel, "Abb&rechen", new Point(333, 145), 4);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 183);
            Font = new Font("Microsoft Sans Serif", 9F);
            Controls.Add(panel);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Icon = Resources.Lohn24Icon;
            Name = "LoginDialog";
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Anmeldung";
            ResumeLayout(false);
        }

        /// <summary>
        /// Gives a flat, borderless button with white text and a fixed 100 by 25 size, so text,
        /// location and tab index are all a caller varies.
        /// </summary>
        internal static void StyleButton(Button button, string text, Point location, int tabIndex)
        {
            button.BackColor = Color.FromArgb(127, 146, 160);
            button.FlatAppearance.BorderSize = 0;
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.White;
            button.Location = location;
            button.Size = new Size(100, 25);
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
        }
    }
}
