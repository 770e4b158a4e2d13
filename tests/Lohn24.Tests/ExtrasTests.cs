/*
 * Each test starts by logging in as SYS on the sample client, which copies the client's databases
 * over afresh, so a change made by one test does not reach the next. The tests then drive the
 * rights model, the dialogs and the editors, setting private fields and calling private click
 * handlers by reflection through Field and GetMethod. They check the results through
 * Lohn24.Instance and its DB. Where a test changes shared state (a registry value, the StundenTEST
 * flag, a static event), it restores that state in a finally block, so a failing assertion leaves
 * nothing behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.Lohn24.UI.Extras;
using Lanravan.Lohn24.UI.SolvoNia;
using Microsoft.Win32;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The extras section's jobs on the sample client (ProgramFolder): the rights of a user, a user
    // and its rights stored and read back, free employees.
    public class ExtrasTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor logs in again before
        /// every test; Login disposes the open DB and copies the sample databases back before
        /// opening the client.
        /// </summary>
        public ExtrasTests()
        {
            ProgramFolder.Login("SYS");
        }

        [Fact]
        public void TheRightsNameTheEmployeesAndArchiveFoldersAUserReaches()
        {
            User user = new User();
            // A new user enters his own attendance and nothing else; he sees no archive.
            Lohn24.Instance.CurrentUser = user;
            // With PersonID 101 the attendance right covers person 101 and no one else, as the
            // next two asserts show for 101 and 102.
            user.PersonID = 101;
            Assert.True(user.HasRightAttendance(101));
            Assert.False(user.HasRightAttendance(102));
            Assert.False(user.HasRightVacation(101));
            Assert.Equal("nur Eigeneintrag", user.RightString);
            Assert.True(user.HasNoRightArchiv());

            // The list check passes only when every ID in it is covered: {101, 102} passes, while
            // {102, 103} fails on 103. RightString also moves from "nur Eigeneintrag" to
            // "beschränkt".
            user.RightVacation = new List<int> { 101, 102 };
            Assert.True(user.HasRightVacation(new List<int> { 101, 102 }));
            Assert.False(user.HasRightVacation(new List<int> { 102, 103 }));
            Assert.Equal("beschränkt", user.RightString);

            // The archive: "0" none, "-1" all, "2.<salary number>.*" an employee's documents,
            // "<year>_<folder>" single folders.
            user.RightArchiv = new List<string> { "0" };
            Assert.True(user.HasNoRightArchiv());
            // "2.101.*" matches the folder "2026_2.101.4" (year prefix, then the employee's path)
            // but not "2026_2.102.4", which belongs to another salary number.
            user.RightArchiv = new List<string> { "2.101.*" };
            Assert.Equal(User.RightArchivType.Employees, user.GetRightArchivType());
            Assert.True(user.HasRightArchiv("2026_2.101.4"));
            Assert.False(user.HasRightArchiv("2026_2.102.4"));
            // A detailed entry is tied to its year: "2026_12" opens that folder in 2026 and not in
            // 2025.
            user.RightArchiv = new List<string> { "2026_12" };
            Assert.Equal(User.RightArchivType.Detailed, user.GetRightArchivType());
            Assert.True(user.HasRightArchiv("2026_12"));
            Assert.False(user.HasRightArchiv("2025_12"));

            // SetAllRights(true) turns the archive type to All, grants salary edits for any ID
            // (103 here) and the send and create-user rights, and RightString becomes
            // "Supervisor".
            user.SetAllRights(true);
            Assert.Equal(User.RightArchivType.All, user.GetRightArchivType());
            Assert.True(user.HasRightEditSallary(103) && user.RightSendData && user.RightCreateUser);
            Assert.Equal("Supervisor", user.RightString);
        }

        [Fact]
        public void AUserIsStoredWithItsRightsArchiveRightsAndPassword()
        {
            // PersonID is taken from the first employee of the client, so the stored user points
            // at an existing person.
            User user = new User { Login = "anna", Name = "Anna Berger", PersonID = Lohn24.Instance.Employees.First().ID };
            // The password is set as an MD5 hash, and the stored value is later compared with the
            // same hash of "PW1".
            user.Password = Util.GetMD5("PW1");
            user.RightSendData = true;
            user.RightVacation = new List<int> { User.RIGHT_SELF };
            user.RightEditPerson = new List<int> { User.RIGHT_ALL };

            // The archive rights dialog writes the choice into the list it was given.
            using (ArchivRightsDialog dialog = new ArchivRightsDialog(user.RightArchiv))
            {
                Field<RadioButton>(dialog, "radioButtonEmployees").Checked = true;
                Field<CheckedListBox>(dialog, "listBoxEmployees").SetItemChecked(0, true);
                typeof(ArchivRightsDialog).GetMethod("buttonSave_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, System.EventArgs.Empty });
            }
            Assert.Equal(User.RightArchivType.Employees, User.GetRightArchivType(user.RightArchiv));
            Lohn24.Instance.SaveUser(user);

            // ResetUserList makes UserList load again, so stored is a new object read back from
            // the database, hence NotSame.
            Lohn24.Instance.ResetUserList();
            User stored = Lohn24.Instance.UserList.Single(u => u.Login == "anna");
            Assert.NotSame(user, stored);
            Assert.Equal("Anna Berger", stored.Name);
            Assert.Equal(user.PersonID, stored.PersonID);
            Assert.Equal(Util.GetMD5("PW1"), stored.Password);
            Assert.True(stored.RightSendData);
            // Rights left unset read back as false, and the illness list, never filled, reads back
            // as empty.
            Assert.False(stored.RightReceiveData || stored.RightCreateUser);
            Assert.Equal(new[] { User.RIGHT_SELF }, stored.RightVacation);
            Assert.Equal(new[] { User.RIGHT_ALL }, stored.RightEditPerson);
            Assert.Empty(stored.RightIllness);
            Assert.Equal(user.RightArchiv, stored.RightArchiv);
            // The hash is checked a second time through GetLoginUsers, the list that Login picks
            // users from.
            Assert.Equal(Util.GetMD5("PW1"), Lohn24.Instance.DB.GetLoginUsers().Single(u => u.Login == "anna").Password);

            // The user is deleted and the list reloaded, so nothing of "anna" is left for later
            // tests.
            Lohn24.Instance.DeleteUser(stored);
            Lohn24.Instance.ResetUserList();
            Assert.DoesNotContain(Lohn24.Instance.UserList, u => u.Login == "anna");
        }

        [Fact]
        public void AFreeEmployeeIsSavedChangedAndDeleted()
        {
            // The count before the test lets the asserts below check an increase of exactly one
            // and the return to it.
            int before = Lohn24.Instance.FreeEmployees.Count;
            DateTime entrance = new DateTime(Lohn24.Instance.CurrentYear, 3, 1);
            using (EditFreeEmployeeForm form = new EditFreeEmployeeForm())
            {
                // The editor with no employee chosen makes a new one.
                form.SelectedEmployee(null);
                TextBox[] boxes = Field<TextBox[]>(form, "textBoxes");
                boxes[2].Text = "Paul";
                boxes[3].Text = "Frei";
                // The combo index is the enum value itself, so Male's numeric value selects the
                // matching entry.
                Field<ComboBox>(form, "comboBoxSex").SelectedIndex = (int)Employee.SexEnum.Male;
                Field<Lanravan.UI.Controls.DateTextBox>(form, "dateTextBoxEntrance").Value = entrance;
                // MadeChanges is true after the edits and false once Save has succeeded.
                Assert.True(form.MadeChanges());
                Assert.True(form.Save());
                Assert.False(form.MadeChanges());
                Employee added = Lohn24.Instance.FreeEmployees.Single(e => e.FirstName == "Paul");
                Assert.Equal(before + 1, Lohn24.Instance.FreeEmployees.Count);

                form.SelectedEmployee(added);
                boxes[3].Text = "Freiberg";
                Assert.True(form.Save());
                // Reading from DB.GetFreeEmployees and not from the cached list proves that the
                // change reached the database.
                Employee stored = Lohn24.Instance.DB.GetFreeEmployees().Single(e => e.ID == added.ID);
                Assert.Equal("Paul", stored.FirstName);
                Assert.Equal("Freiberg", stored.LastName);
                Assert.Equal(Employee.SexEnum.Male, stored.Sex);
                Assert.Equal(entrance, stored.Entrance);
                Assert.Equal(before + 1, Lohn24.Instance.DB.GetFreeEmployees().Count);

                // Deleting removes the entry from both the database and
                // Lohn24.Instance.FreeEmployees, bringing the count back to before.
                Lohn24.Instance.DeleteFreeEmployee(added);
                Assert.DoesNotContain(Lohn24.Instance.DB.GetFreeEmployees(), e => e.ID == added.ID);
                Assert.Equal(before, Lohn24.Instance.FreeEmployees.Count);
            }
        }

        // The proxy settings saved in their dialog: the password is not stored as typed, and it
        // reads back, as one stored in plain text before does.
        [Fact]
        public void TheProxyPasswordIsStoredProtectedAndReadBack()
        {
            // CreateSubKey opens the settings key, or creates it if it is absent, with write
            // access for the asserts and the restore.
            using (RegistryKey settings = Lohn24.RegKey.CreateSubKey("settings"))
            {
                // The earlier value is kept and written back in finally; if there was none, an
                // empty string is written.
                object before = settings.GetValue("ProxyPassword");
                try
                {
                    using (ProxySettingsDialog dialog = new ProxySettingsDialog())
                    {
                        Field<TextBox>(dialog, "textBoxPassword").Text = "Kennwort 7";
                        dialog.GetType().GetMethod("buttonSave_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, System.EventArgs.Empty });
                    }
                    // The raw registry value differs from the typed text, while ComputerOptions
                    // turns it back into "Kennwort 7".
                    Assert.NotEqual("Kennwort 7", settings.GetValue("ProxyPassword"));
                    Assert.Equal("Kennwort 7", new ComputerOptions().ProxyPassword);
                    // A value written directly as plain text reads back unchanged.
                    settings.SetValue("ProxyPassword", "Kennwort 6");
                    Assert.Equal("Kennwort 6", new ComputerOptions().ProxyPassword);
                }
                finally
                {
                    settings.SetValue("ProxyPassword", before ?? "");
                }
            }
        }

        // The panel of two forms in turn, in the test mode that reports finished actions: its
        // handler is registered once; asked for no form, it shows nothing.
        [Fact]
        public void ThePanelRegistersItsFinishedHandlerOnceAndShowsNothingForNoForm()
        {
            // StundenTEST is static and switches on the mode this test needs; finally turns it off
            // again.
            Lohn24.StundenTEST = true;
            // The handler does nothing; only how often it is attached to the static event is
            // checked.
            SolvoNia panel = new SolvoNia { FinischedItemClickEvent = delegate { } };
            try
            {
                using (ExtrasForm extras = new ExtrasForm())
                using (EmployeeDataContainerForm data = new EmployeeDataContainerForm())
                {
                    // Three calls (extras, data, extras again) still leave a single handler on
                    // SolvoNiaEntry.FinischedClickEvent.
                    panel.CreateShowSolvoNia(extras);
                    panel.CreateShowSolvoNia(data);
                    panel.CreateShowSolvoNia(extras);
                    Assert.Single(SolvoNiaEntry.FinischedClickEvent.GetInvocationList());
                    // With no form, the call shows nothing and returns false.
                    Assert.False(panel.CreateShowSolvoNia(null));
                }
            }
            finally
            {
                // The handler is removed from the static event so that it does not stay attached
                // for later tests.
                SolvoNiaEntry.FinischedClickEvent -= panel.FinischedItemClickEvent;
                Lohn24.StundenTEST = false;
                panel.Dispose();
            }
        }

        /// <summary>
        /// Reads a private instance field by name; the cast to T fails with InvalidCastException if
        /// the field holds another type.
        /// </summary>
        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
