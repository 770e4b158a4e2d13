using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.UI;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The licence dialog refuses a code that fails its check; the login on the sample client
    // (ProgramFolder): the user chosen in the login dialog becomes the current user, and the user's
    // rights decide where a section opens; the news section can be left and opened again.
    public class StartTests
    {
        [Fact]
        public void TheLoginUserBecomesTheCurrentUserWithItsRightsAndOptions()
        {
            DatabaseBridge db = ProgramFolder.Login("SYS");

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
            ProgramFolder.Login("SYS");
            User user = Lohn24.Instance.CurrentUser;
            user.SetAllRights(false);
            user.RightEditPerson.Add(User.RIGHT_ALL);
            user.RightEditCompanyData = true;
            using (MainForm mainForm = new MainForm())
            {
                Lohn24.Instance.MainForm = mainForm;
                try
                {
                    // asked for the new employee (2) without that right: the company data (3)
                    Assert.Empty(MessageBoxes.Closing(() => Assert.True(mainForm.SetContent('\x0001', '\x0002'))));
                    Assert.Equal('\x0001', Lohn24.Instance.CurrentContentID);
                    Assert.Equal('\x0003', Lohn24.Instance.CurrentSubContentID);
                }
                finally
                {
                    // The main window's check for changes made elsewhere ends with the window.
                    mainForm.PauseDBChangeChecker();
                    Lohn24.Instance.MainForm = null;
                }
            }
        }

        [Fact]
        public void TheNewsLockIsReleasedWhenTheSectionIsLeftAndTakenAgain()
        {
            ProgramFolder.Login("SYS");
            using (MainForm mainForm = new MainForm())
            {
                Lohn24.Instance.MainForm = mainForm;
                try
                {
                    // News, attendance, news again: no "used at another workplace" the second time.
                    foreach (char section in new[] { '\x0002', '\0', '\x0002' })
                        Assert.Empty(MessageBoxes.Closing(() => Assert.True(mainForm.SetContent(section, '\0'))));
                    Assert.Equal('\x0002', Lohn24.Instance.CurrentContentID);
                }
                finally
                {
                    mainForm.PauseDBChangeChecker();
                    Lohn24.Instance.MainForm = null;
                }
            }
        }

        [Fact]
        public void ALicenceCodeThatFailsTheCodesCheckIsRefusedBeforeTheServerIsAsked()
        {
            ProgramFolder.Prepare();
            string mandant = Lohn24.Instance.MandantID;
            using (EnterLicenceDialog dialog = new EnterLicenceDialog())
            {
                ((TextBox)typeof(EnterLicenceDialog).GetField("editCode", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = "12345";
                MethodInfo start = typeof(EnterLicenceDialog).GetMethod("buttonSave_Click", BindingFlags.Instance | BindingFlags.NonPublic);

                Assert.Equal(new[] { Resources.IDS_INPUT_ERROR }, MessageBoxes.Closing(() => start.Invoke(dialog, new object[] { null, System.EventArgs.Empty })));
                Assert.Equal(mandant, Lohn24.Instance.MandantID);
            }
        }
    }
}
