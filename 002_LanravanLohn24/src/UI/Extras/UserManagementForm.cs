/*
 * Lists the client's users and edits one at a time. LoadUsers fills m_Users and the list box in
 * the same order, and a selection calls ShowUser, which copies the user's data and rights into the
 * controls. buttonSave_Click writes the controls back into that user or a new one, then reloads
 * the list. Yes/no rights and employee-scoped rights are read and written by field name through
 * reflection, using s_FlagRights and s_EmployeeRights. m_User is null while a new user is being
 * entered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Benutzerverwaltung": the client's users (Users and UserRights tables) with their
    /// login, name, password, employee and the rights of User, the archive rights through
    /// ArchivRightsDialog.
    /// </summary>
    public class UserManagementForm : ContentForm
    {
        /// <summary>
        /// The yes/no rights: caption and User field.
        /// </summary>
        private static readonly string[][] s_FlagRights =
        {
            new[] { "Benutzer verwalten (Supervisor)", "RightCreateUser" },
            new[] { "Neuigkeiten", "RightNews" },
            new[] { "Zahlungen ausführen", "RightPay" },
            new[] { "Daten senden", "RightSendData" },
            new[] { "Daten empfangen", "RightReceiveData" },
            new[] { "Kurznotizen", "RightShortNote" },
            new[] { "Firmendaten bearbeiten", "RightEditCompanyData" },
            new[] { "Neue Mitarbeiter anlegen", "RightNewEmployee" },
            new[] { "Arbeitszeiten", "RightWorkingHours" },
            new[] { "Protokoll", "RightLog" },
            new[] { "Buchungsbelege", "RightBookingVoucher" },
            new[] { "Geburtstage sehen", "RightViewBirthdays" },
            new[] { "Alter sehen", "RightViewAge" },
        };

        /// <summary>
        /// The rights that name the employees they cover: caption and User field.
        /// </summary>
        private static readonly string[][] s_EmployeeRights =
        {
            new[] { "Anwesenheit", "RightAttendance" },
            new[] { "Zeiterfassung", "RightQuickAttendance" },
            new[] { "Krankheit", "RightIllness" },
            new[] { "Urlaub", "RightVacation" },
            new[] { "Urlaubsplanung", "RightVacationPlanned" },
            new[] { "Eigene Abwesenheiten", "RightCustomAbsence" },
            new[] { "Personaldaten bearbeiten", "RightEditPerson" },
            new[] { "Lohndaten bearbeiten", "RightEditSallary" },
            new[] { "Mengenerfassung", "RightBulkEdit" },
        };

        /// <summary>
        /// Kept in the same order as the list box items, so a list index picks the user.
        /// </summary>
        private readonly List<User> m_Users = new List<User>();
        /// <summary>
        /// Employee IDs in the order of comboBoxEmployee's items after its "(keiner)" entry: combo
        /// index i stands for m_EmployeeIDs[i - 1].
        /// </summary>
        private readonly List<int> m_EmployeeIDs = new List<int>();
        /// <summary>
        /// The user being edited, or null for a new user; delete and password reset do nothing
        /// while it is null.
        /// </summary>
        private User m_User;
        private List<string> m_ArchivRights = new List<string>();
        /// <summary>
        /// One entry per right in s_EmployeeRights: a copy of the shown user's employee list,
        /// written back on save when that right's combo keeps its fourth entry.
        /// </summary>
        private List<int>[] m_SelectedEmployees;
        private BlockHeader blockHeaderUser;
        private ListBox listBoxUsers;
        private TextBox textBoxLogin;
        private TextBox textBoxName;
        private TextBox textBoxPassword;
        private TextBox textBoxPasswordRepeat;
        private ComboBox comboBoxEmployee;
        private CheckBox[] checkBoxesRights;
        private ComboBox[] comboBoxesRights;
        private Label labelArchivRights;

        public UserManagementForm()
        {
            InitializeComponent();
            // ArchivRightsDialog switches the right-click panel of the registered form off while
            // its details are open.
            Lohn24.globalClick.form = this;
            // Called after InitializeComponent, which creates the list box and m_EmployeeIDs that
            // ShowUser uses. With no login given, it shows an empty new user.
            LoadUsers(null);
        }

        private void LoadUsers(string selectLogin)
        {
            m_Users.Clear();
            m_Users.AddRange(Lohn24.Instance.UserList);
            listBoxUsers.Items.Clear();
            foreach (User user in m_Users)
                listBoxUsers.Items.Add((user.Login == "0" ? Resources.IDS_ANONYMOUS_USER : user.Name + " (" + user.Login + ")") + " - " + user.RightString);
            // The login is matched exactly. Setting SelectedIndex after the list was cleared fires
            // SelectedIndexChanged, which shows that user; an unknown or null login shows a new
            // user instead.
            int index = m_Users.FindIndex(u => u.Login == selectLogin);
            if (index >= 0)
                listBoxUsers.SelectedIndex = index;
            else
                ShowUser(null);
        }

        /// <summary>
        /// Shows the user's data and rights, or those a new user starts with (null).
        /// </summary>
        private void ShowUser(User user)
        {
            m_User = user;
            // A new User supplies the defaults a new user starts with, so the same code fills the
            // form in both cases.
            User shown = user ?? new User();
            blockHeaderUser.Text = user == null ? Resources.IDS_RIGHTS_OF_NEW_USER : user.Login == "0" ? Resources.IDS_RIGHTS_OF_ANONYMOUS_USER : Resources.IDS_RIGHTS_OF_USER;
            textBoxLogin.Text = user == null ? "" : shown.Login;
            textBoxLogin.ReadOnly = user != null;
            textBoxName.Text = shown.Name;
            textBoxPassword.Text = textBoxPasswordRepeat.Text = "";
            // IndexOf + 1 maps past "(keiner)": an ID at position 2 of m_EmployeeIDs selects index
            // 3, while no PersonID, or an ID not in the list, gives 0.
            comboBoxEmployee.SelectedIndex = shown.PersonID.HasValue ? m_EmployeeIDs.IndexOf(shown.PersonID.Value) + 1 : 0;
            for (int i = 0; i < s_FlagRights.Length; i++)
                checkBoxesRights[i].Checked = (bool)typeof(User).GetField(s_FlagRights[i][1]).GetValue(shown);
            for (int i = 0; i < s_EmployeeRights.Length; i++)
            {
                List<int> list = (List<int>)typeof(User).GetField(s_EmployeeRights[i][1]).GetValue(shown);
                m_SelectedEmployees[i] = new List<int>(list);
                ComboBox combo = comboBoxesRights[i];
                // The combo keeps its three fixed entries (none, self, all). A fourth "selected
                // employees" entry from a previously shown user is removed and, when needed, added
                // again with the new count.
                while (combo.Items.Count > 3)
                    combo.Items.RemoveAt(3);
                // An empty list means none, and RIGHT_ALL anywhere in the list means all. A list
                // holding only RIGHT_SELF means self. Anything else, such as three employee IDs,
                // shows as "Ausgewählte Mitarbeiter (3)".
                if (list.Count == 0)
                    combo.SelectedIndex = 0;
                else if (list.Contains(User.RIGHT_ALL))
                    combo.SelectedIndex = 2;
                else if (list.Count == 1 && list[0] == User.RIGHT_SELF)
                    combo.SelectedIndex = 1;
                else
                    combo.SelectedIndex = combo.Items.Add("Ausgewählte Mitarbeiter (" + list.Count + ")");
            }
            m_ArchivRights = new List<string>(shown.RightArchiv);
            ShowArchivRights();
        }

        private void ShowArchivRights()
        {
            labelArchivRights.Text = Resources.ResourceManager.GetString("RightArchivType" + User.GetRightArchivType(m_ArchivRights));
        }

        private void listBoxUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxUsers.SelectedIndex >= 0)
                ShowUser(m_Users[listBoxUsers.SelectedIndex]);
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            listBoxUsers.ClearSelected();
            ShowUser(null);
            textBoxLogin.Focus();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (m_User == null)
                return;
            // SYS and the logged-in user can never be deleted from this page.
            if (m_User.Login == "SYS")
            {
                MessageBoxEx.Show(this, Resources.IDS_CANT_DELETE_SYS, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            if (m_User.Login == Lohn24.Instance.CurrentUser.Login)
            {
                MessageBoxEx.Show(this, Resources.IDS_CANT_DELETE_YOURSELF, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBoxEx.Show(this, Resources.IDS_DELETE_USER_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            Lohn24.Instance.DeleteUser(m_User);
            LoadUsers(null);
        }

        private void buttonResetPassword_Click(object sender, EventArgs e)
        {
            if (m_User == null || MessageBoxEx.Show(this, Resources.IDS_RESET_PASSWORT_LABEL, Resources.IDS_RESET_PASSWORD_TITLE, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            // The empty password is saved at once, without using the save button.
            m_User.Password = "";
            Lohn24.Instance.SaveUser(m_User);
            MessageBoxEx.Show(this, Resources.IDS_RESET_PASSWORD_SUCCESSFULL, Resources.IDS_RESET_PASSWORD_TITLE, MessageBoxIcon.Information);
        }

        private void buttonArchivRights_Click(object sender, EventArgs e)
        {
            // The dialog writes the chosen rights into the list it is given.
            using (ArchivRightsDialog dialog = new ArchivRightsDialog(m_ArchivRights))
                dialog.ShowDialog(this);
            ShowArchivRights();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            string login = textBoxLogin.Text.Trim();
            if (login.Length == 0)
            {
                MessageBoxEx.Show(this, Resources.IDS_PLEASE_ENTER_LOGIN, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            // Only a new user's login is checked for uniqueness, ignoring case, so "Admin" is
            // refused when "ADMIN" exists. An existing user's login box is read-only.
            if (m_User == null && m_Users.Exists(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBoxEx.Show(this, Resources.IDS_LOGIN_NOT_UNIQUE, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            if (textBoxPassword.Text != textBoxPasswordRepeat.Text)
            {
                MessageBoxEx.Show(this, Resources.IDS_PASSWORDS_DONT_MATCH, Resources.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }

            User user = m_User ?? new User { Login = login };
            user.Name = textBoxName.Text.Trim();
            // An empty password box keeps the stored password; otherwise the MD5 hash from
            // Util.GetMD5 replaces it.
            if (textBoxPassword.Text.Length > 0)
                user.Password = Util.GetMD5(textBoxPassword.Text);
            // Index 0, "(keiner)", clears the link; any index i > 0 stores m_EmployeeIDs[i - 1].
            user.PersonID = comboBoxEmployee.SelectedIndex > 0 ? m_EmployeeIDs[comboBoxEmployee.SelectedIndex - 1] : (int?)null;
            for (int i = 0; i < s_FlagRights.Length; i++)
                typeof(User).GetField(s_FlagRights[i][1]).SetValue(user, checkBoxesRights[i].Checked);
            for (int i = 0; i < s_EmployeeRights.Length; i++)
            {
                List<int> list;
                switch (comboBoxesRights[i].SelectedIndex)
                {
                    case 0: list = new List<int>(); break;
                    case 1: list = new List<int> { User.RIGHT_SELF }; break;
                    case 2: list = new List<int> { User.RIGHT_ALL }; break;
                    // Index 3 is the selected-employees entry, which writes back the list copied
                    // in ShowUser.
                    default: list = m_SelectedEmployees[i]; break;
                }
                typeof(User).GetField(s_EmployeeRights[i][1]).SetValue(user, list);
            }
            user.RightArchiv = new List<string>(m_ArchivRights);
            Lohn24.Instance.SaveUser(user);
            // Reloading reselects the saved user by login, so its rights string in the list is
            // refreshed.
            LoadUsers(user.Login);
            MessageBoxEx.Show(this, Resources.IDS_SAVE_DATA_DONE, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
        }

        private void InitializeComponent()
        {
            this.listBoxUsers = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Font = new System.Drawing.Font("Microsoft Sans Serif", 9F) };
            this.listBoxUsers.SelectedIndexChanged += this.listBoxUsers_SelectedIndexChanged;
            this.textBoxLogin = PageControls.TextBox();
            this.textBoxName = PageControls.TextBox();
            // Passwords are upper case, as the login and the SYS password dialog take them.
            this.textBoxPassword = PageControls.TextBox();
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.CharacterCasing = CharacterCasing.Upper;
            this.textBoxPasswordRepeat = PageControls.TextBox();
            this.textBoxPasswordRepeat.UseSystemPasswordChar = true;
            this.textBoxPasswordRepeat.CharacterCasing = CharacterCasing.Upper;
            this.comboBoxEmployee = PageControls.ComboBox("(keiner)");
            foreach (KeyValuePair<int, string> employee in Lohn24.Instance.GetAllAvailableEmployeesCurrentYear())
            {
                m_EmployeeIDs.Add(employee.Key);
                this.comboBoxEmployee.Items.Add(employee.Value);
            }
            this.labelArchivRights = PageControls.Label("");
            this.m_SelectedEmployees = new List<int>[s_EmployeeRights.Length];

            TableLayoutPanel users = PageControls.Table(Resources.IDS_MENU_EXTRAS_USER_MANAGEMENT, 0);
            PageControls.AddRow(users, 0, this.listBoxUsers);
            PageControls.AddRow(users, 64, PageControls.Buttons(
                PageControls.Button(Resources.IDS_NEW_USER, this.buttonNew_Click),
                PageControls.Button("Löschen", this.buttonDelete_Click),
                PageControls.Button(Resources.IDS_RESET_PASSWORD, this.buttonResetPassword_Click)));

            TableLayoutPanel edit = PageControls.Table("", 200, 0);
            this.blockHeaderUser = (BlockHeader)edit.GetControlFromPosition(0, 0);
            PageControls.AddRow(edit, 27, PageControls.Label("Anmeldename:"), this.textBoxLogin);
            PageControls.AddRow(edit, 27, PageControls.Label("Name:"), this.textBoxName);
            PageControls.AddRow(edit, 27, PageControls.Label("Neues Passwort:"), this.textBoxPassword);
            PageControls.AddRow(edit, 27, PageControls.Label("Passwort wiederholen:"), this.textBoxPasswordRepeat);
            PageControls.AddRow(edit, 27, PageControls.Label("Ist Mitarbeiter:"), this.comboBoxEmployee);
            this.comboBoxesRights = new ComboBox[s_EmployeeRights.Length];
            for (int i = 0; i < s_EmployeeRights.Length; i++)
            {
                this.comboBoxesRights[i] = PageControls.ComboBox("Keine", Resources.IDS_SELF, Resources.IDS_ALL);
                PageControls.AddRow(edit, 27, PageControls.Label(s_EmployeeRights[i][0] + ":"), this.comboBoxesRights[i]);
            }
            this.checkBoxesRights = new CheckBox[s_FlagRights.Length];
            for (int i = 0; i < s_FlagRights.Length; i++)
                PageControls.AddRow(edit, 24, null, this.checkBoxesRights[i] = PageControls.CheckBox(s_FlagRights[i][0]));
            PageControls.AddRow(edit, 35, PageControls.Button("Archiv-Rechte ...", this.buttonArchivRights_Click), this.labelArchivRights);
            PageControls.AddRow(edit, 40, null, PageControls.Button(Resources.IDS_SAVE, this.buttonSave_Click));
            PageControls.AddRow(edit, 0);

            TableLayoutPanel split = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            split.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 320F));
            split.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            split.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            split.Controls.Add(users, 0, 0);
            split.Controls.Add(edit, 1, 0);
            this.SuspendLayout();
            this.Controls.Add(split);
            this.Name = "UserManagementForm";
            this.Text = Resources.IDS_MENU_EXTRAS_USER_MANAGEMENT;
            this.ResumeLayout(false);
        }
    }
}
