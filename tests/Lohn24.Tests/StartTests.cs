using System.Collections.Generic;
using System.Linq;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.UI;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The start path on the sample client, which tests/run.sh installs beside the tests
    // (stubs/D24Server/install-client.py): the installation as the start finds it, the login of a
    // user chosen in the login dialog, and the rights that decide where a section opens.
    public class StartTests
    {
        private static DatabaseBridge InstalledClient()
        {
            DatabaseBridge.NoCrypt = true;
            LinkedList<DatabaseBridge> dbs = DatabaseBridge.GetLohnBuchDBs();
            Assert.Single(dbs);
            return dbs.First.Value;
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
        public void EditOpensAtTheFirstSubPageTheUserMayUse()
        {
            DatabaseBridge db = InstalledClient();
            Assert.True(Lohn24.Instance.OpenClient(db, db.GetLoginUsers().Single(u => u.Login == "SYS")));
            User user = Lohn24.Instance.CurrentUser;
            user.SetAllRights(false);
            user.RightShortNote = true;
            try
            {
                using (MainForm mainForm = new MainForm())
                {
                    Lohn24.Instance.MainForm = mainForm;
                    // only the short notes (sub-page 4) of the edit section are the user's
                    Assert.True(mainForm.SetContent('\x0001', '\0'));
                    Assert.Equal('\x0001', Lohn24.Instance.CurrentContentID);
                    Assert.Equal('\x0004', Lohn24.Instance.CurrentSubContentID);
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
