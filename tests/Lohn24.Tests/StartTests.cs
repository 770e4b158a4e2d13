using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.UI;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The login on the sample client, which tests/run.sh installs beside the tests
    // (stubs/D24Server/install-client.py): the user chosen in the login dialog becomes the current
    // user, and the user's rights decide where a section opens.
    public class StartTests
    {
        private static DatabaseBridge InstalledClient()
        {
            // The program takes its templates and reads its version from beside its executable;
            // in a test run that is the test host's folder.
            foreach (string file in new[] { "empty.db3", "AttendanceTimeLog.db3", "lohn24.exe" })
            {
                string target = Path.Combine(Application.StartupPath, file);
                if (!File.Exists(target))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), target);
            }
            DatabaseBridge.NoCrypt = true;
            return new AdoNetSQLiteDB(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "815"));
        }

        [Fact]
        public void TheLoginUserBecomesTheCurrentUserWithItsRightsAndOptions()
        {
            DatabaseBridge db = InstalledClient();
            LoginUser sys = db.GetLoginUsers().Single(u => u.Login == "SYS");

            Assert.True(Lohn24.Instance.OpenClient(db, sys));
            Assert.Equal("815", Lohn24.Instance.MandantID);
            Assert.EndsWith("\\815\\", Lohn24.Instance.DbPath);
            Assert.Equal("SYS", Lohn24.Instance.CurrentUser.Login);
            Assert.True(Lohn24.Instance.CurrentUser.RightCreateUser);
            Assert.Same(Lohn24.Instance.CurrentUser.Options, Lohn24.UserOptions);

            // An employee without an account of his own logs in as the user "0", under his name.
            LoginUser employee = db.GetLoginUsers().First(u => u.PersonID != null && u.Login == "");
            Assert.True(Lohn24.Instance.OpenClient(db, employee));
            Assert.Equal(employee.Name, Lohn24.Instance.CurrentUser.Name);
            Assert.Equal(employee.PersonID, Lohn24.Instance.CurrentUser.PersonID);
            Assert.False(Lohn24.Instance.CurrentUser.RightCreateUser);
        }

        [Fact]
        public void EditOpensAtTheNextSubPageTheUserMayUse()
        {
            DatabaseBridge db = InstalledClient();
            Assert.True(Lohn24.Instance.OpenClient(db, db.GetLoginUsers().Single(u => u.Login == "SYS")));
            User user = Lohn24.Instance.CurrentUser;
            user.SetAllRights(false);
            user.RightEditPerson.Add(User.RIGHT_ALL);
            user.RightEditCompanyData = true;
            try
            {
                using (MainForm mainForm = new MainForm())
                {
                    Lohn24.Instance.MainForm = mainForm;
                    // asked for the new employee (2) without that right: the company data (3)
                    Assert.True(mainForm.SetContent('\x0001', '\x0002'));
                    Assert.Equal('\x0001', Lohn24.Instance.CurrentContentID);
                    Assert.Equal('\x0003', Lohn24.Instance.CurrentSubContentID);
                }
            }
            finally
            {
                Lohn24.Instance.MainForm = null;
                user.SetAllRights(true);
                Lohn24.Instance.SaveCurrentUser();
            }
        }
    }
}
