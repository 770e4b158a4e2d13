using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Database;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The program folder of the tests: Application.StartupPath, where the program takes its
    // templates, reports, version, temp and log folders and client folders from. tests/run.sh starts
    // the test host from a folder of the tests' own (tests/host/mono); once a run, the first test
    // that needs it fills it with this build's files and the sample client that tests/run.sh
    // installed beside the tests (stubs/D24Server/install-client.py).
    internal static class ProgramFolder
    {
        static readonly string Build = AppDomain.CurrentDomain.BaseDirectory;
        static bool s_Prepared;

        public static void Prepare()
        {
            if (s_Prepared)
                return;
            string folder = Application.StartupPath;
            if (Path.GetFileName(folder) == "TestHostNetFramework")
                throw new InvalidOperationException("The test host runs in the SDK's folder, which all test runs share: start the tests with tests/run.sh.");
            // A file that differs is replaced (deleted first: not written into, it may be in use).
            foreach (string file in new[] { "empty.db3", "AttendanceTimeLog.db3", "lohn24.exe" })
            {
                string target = Path.Combine(folder, file);
                if (!Util.FileCompare(Path.Combine(Build, file), target))
                {
                    File.Delete(target);
                    File.Copy(Path.Combine(Build, file), target);
                }
            }
            foreach (string copy in new[] { "Reports", "815" })
            {
                if (Directory.Exists(Path.Combine(folder, copy)))
                    Directory.Delete(Path.Combine(folder, copy), true);
                Util.CopyDirectory(Path.Combine(Build, copy), Path.Combine(folder, copy));
            }
            DatabaseBridge.NoCrypt = true;
            s_Prepared = true;
        }

        /// <summary>
        /// Logs in on the sample client, its databases as installed, through the program's
        /// OpenClient as the user with this login.
        /// </summary>
        public static DatabaseBridge Login(string login)
        {
            Prepare();
            if (Lohn24.Instance.DB != null)
                Lohn24.Instance.DB.Dispose();
            string client = Path.Combine(Application.StartupPath, "815");
            foreach (string file in Directory.GetFiles(Path.Combine(Build, "815"), "*.db3"))
            {
                File.Delete(Path.Combine(client, Path.GetFileName(file)));
                File.Copy(file, Path.Combine(client, Path.GetFileName(file)));
            }
            DatabaseBridge db = new AdoNetSQLiteDB(client);
            Assert.True(Lohn24.Instance.OpenClient(db, db.GetLoginUsers().Single(u => u.Login == login)));
            return db;
        }
    }

    // The program's message boxes wait for a user: a test closes them (their answer is Cancel)
    // and sees which there were.
    internal static class MessageBoxes
    {
        /// <summary>
        /// Runs the action and closes the modal windows it opens; returns their titles.
        /// </summary>
        public static List<string> Closing(Action action)
        {
            List<string> closed = new List<string>();
            using (Timer timer = new Timer { Interval = 250 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        closed.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return closed;
        }
    }
}
