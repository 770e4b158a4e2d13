/*
 * Exercises the Lohn24 singleton's exchange with the server after logging in as SYS. Non-public
 * methods are reached through Call by reflection, and results are compared with the files the
 * server keeps under ServerFolder. Calls run inside MessageBoxes.Closing. Each path a test creates
 * goes into m_Leftovers, and Dispose deletes it. xUnit builds a new instance for every test and
 * disposes it afterwards, so each test cleans up only its own files.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.UI;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The data exchange with the D24 server's stand-in (tests/run.sh starts it with the sample
    // client 40711/815 and its next delivery waiting) on the sample client (ProgramFolder): the
    // download of a delivery, its unpacking into the client's folders, the changes it reports
    // done, and the bug report's upload in pieces.
    public class ExchangeTests : IDisposable
    {
        /// <summary>
        /// Paths to delete after the test. They can be files or directories, and a path that was
        /// never created is simply skipped.
        /// </summary>
        readonly List<string> m_Leftovers = new List<string>();

        public void Dispose()
        {
            // Directories are deleted recursively. A path that exists as neither is ignored, so
            // paths can be added before the file is known to exist.
            foreach (string path in m_Leftovers)
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                else if (File.Exists(path))
                    File.Delete(path);
            }
        }

        /// <summary>
        /// The sample client's folder in the stand-in's storage.
        /// </summary>
        static string ServerFolder()
        {
            // Walks up from the test binaries' folder until a parent contains stubs/D24Server,
            // then descends to this client's storage folder.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "D24Server")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "stubs", "D24Server", "storage", "clients", "40711", "815");
        }

        static object Call(string method, params object[] args)
        {
            // Looks the method up by name among public and non-public instance methods of Lohn24.
            // Reflection writes ref and out values back into the args array, which is how the
            // tests read results such as list[1] or args[2]. Exceptions thrown inside arrive
            // wrapped in TargetInvocationException.
            MethodInfo info = typeof(Lohn24).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return info.Invoke(Lohn24.Instance, args);
        }

        [Fact]
        public void TheNewChangesGoUpToTheServerAndAreMarkedSent()
        {
            ProgramFolder.Login("SYS");
            ShortNoteChange note = new ShortNoteChange("Bitte die Adresse prüfen");
            Lohn24.Instance.AddChange(note);
            string received = Path.Combine(ServerFolder(), "received");
            // Files already present are remembered so that the single new upload can be found by
            // set difference. Single fails if zero or several files appeared.
            string[] before = Directory.Exists(received) ? Directory.GetFiles(received, "*.dat") : new string[0];

            object result = null;
            // The delegate takes one object[] parameter. The outer array is Call's params list,
            // and the inner one holds the note text and a null.
            MessageBoxes.Closing(() => result = Call("SendLohn24DataDelegate", new object[] { new object[] { "Notiz zum Versand", null } }));

            // A return value of 0 means the send succeeded.
            Assert.Equal(0, Convert.ToInt32(result));
            string sent = Directory.GetFiles(received, "*.dat").Except(before).Single();
            m_Leftovers.Add(sent);
            // The .txt beside the uploaded .dat carries the note text given to the send.
            m_Leftovers.Add(Path.ChangeExtension(sent, ".txt"));
            Assert.Equal("Notiz zum Versand", File.ReadAllText(Path.ChangeExtension(sent, ".txt")));
            // The upload is the encrypted copy of the client's database with the change in it.
            string copy = Util.DeCryptFileToTempFile(sent, ".db3");
            m_Leftovers.Add(copy);
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + copy))
            {
                connection.Open();
                // The ID is an integer, so it is concatenated straight into the query.
                using (SQLiteCommand command = new SQLiteCommand("SELECT Message FROM Changes WHERE ID = " + note.ID, connection))
                    Assert.Equal("Bitte die Adresse prüfen", command.ExecuteScalar());
            }
            // Both the in-memory change and the row read back from the database must show Send.
            Assert.Equal(ChangeStatus.Send, note.Status);
            Assert.Equal(ChangeStatus.Send, Lohn24.Instance.DB.GetChanges(false).Single(c => c.ID == note.ID).Status);
        }

        [Fact]
        public void TheDownloadResumesAtTheHeaderAndEndsWithTheWholeDelivery()
        {
            ProgramFolder.Login("SYS");

            // The array is passed by reference, so after the call list[1] holds the available
            // files as triples. Index 0 of a triple is the file name in the server's lohn folder,
            // and index 1 is its size, used below as the announced size.
            object[] list = { false, null, true, null };
            Assert.True((bool)Call("GetOnlineAvailableLohnFiles", list));
            string[] available = (string[])list[1];
            // One header length per triple, filled in by GetOnlineFibuDataHeaders.
            int[] headerLengths = new int[available.Length / 3];
            Assert.True((bool)Call("GetOnlineFibuDataHeaders", null, headerLengths, null));
            string[] files = new string[headerLengths.Length];
            // The download writes the part-file path of each delivery into files.
            Assert.True((bool)Call("DownloadLohnFiles", headerLengths, available, files, Convert.ToInt32(available[1])));
            m_Leftovers.AddRange(files);

            // The first request starts behind the header, the next ones where the bytes so far
            // end, until the server has nothing more: the part file is the delivery's zip.
            byte[] delivery = File.ReadAllBytes(Path.Combine(ServerFolder(), "lohn", available[0]));
            // The header length is the first five ASCII bytes, trimmed. For example, "  128" gives
            // 128, and the part file must equal the delivery from byte 128 on.
            int header = int.Parse(Encoding.ASCII.GetString(delivery, 0, 5).Trim());
            Assert.Equal(header, headerLengths[0]);
            Assert.Equal(delivery.Skip(header).ToArray(), File.ReadAllBytes(files[0]));

            // A delivery that ends before its announced size is a failed download.
            available[1] = (Convert.ToInt32(available[1]) + 10).ToString();
            bool downloaded = true;
            // A fresh files array keeps the first download's part files apart from this attempt.
            MessageBoxes.Closing(() => downloaded = (bool)Call("DownloadLohnFiles", headerLengths, available, new string[headerLengths.Length], Convert.ToInt32(available[1])));
            Assert.False(downloaded);
        }

        [Fact]
        public void TheDeliveryZipUnpacksIntoTheClientFolders()
        {
            ProgramFolder.Login("SYS");
            // A client folder of its own, so that the installed client stays as it is.
            Lohn24.Instance.MandantID = "98765";
            m_Leftovers.Add(Lohn24.Instance.DbPath);
            Directory.CreateDirectory(Lohn24.Instance.ArchivPath);
            string zip = Path.Combine(Path.GetTempPath(), "l24-delivery-" + Guid.NewGuid().ToString("N") + ".zip");
            m_Leftovers.Add(zip);
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // One entry per target. A root .db3 goes to DbPath, Archiv/<year> to ArchivPath,
                // Auswertungen/<year>/<month> to ArchivPath with the month prefixed by ~, Bilder
                // to ArchivPath\Bilder, and Listen to DbPath itself.
                foreach (string entry in new[] { "lohn2031.db3", "Archiv/2031/12345678-001.pdf", "Auswertungen/2031/07/Kostenstellen.pdf", "Bilder/101.png", "Listen/Hinweis.txt" })
                {
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                        writer.Write("content of " + entry);
                }
            }

            LinkedList<int> years = new LinkedList<int>();
            // The third slot is an out parameter, filled with the new archive files per year.
            object[] args = { new[] { zip }, years, null };
            Assert.True((bool)Call("ExtractAndMoveLohnData", args));

            string db = Lohn24.Instance.DbPath, archiv = Lohn24.Instance.ArchivPath;
            // Paths are built by plain concatenation, which needs DbPath and ArchivPath to end in
            // a separator.
            Assert.Equal("content of lohn2031.db3", File.ReadAllText(db + "lohn2031.db3"));
            Assert.Equal("content of Archiv/2031/12345678-001.pdf", File.ReadAllText(archiv + "2031\\12345678-001.pdf"));
            Assert.Equal("content of Auswertungen/2031/07/Kostenstellen.pdf", File.ReadAllText(archiv + "Auswertungen\\2031\\~07\\Kostenstellen.pdf"));
            Assert.Equal("content of Bilder/101.png", File.ReadAllText(archiv + "Bilder\\101.png"));
            Assert.Equal("content of Listen/Hinweis.txt", File.ReadAllText(db + "Hinweis.txt"));
            // The delivery yields exactly one year, 2031.
            Assert.Equal(new[] { 2031 }, years);
            Dictionary<int, List<int>> newArchivFiles = (Dictionary<int, List<int>>)args[2];
            // New archive files are keyed by year and hold the number before the dash in the file
            // name: 12345678 from 12345678-001.pdf.
            Assert.Equal(new[] { 12345678 }, newArchivFiles[2031]);
            // The zip is removed once it has been unpacked.
            Assert.False(File.Exists(zip));
        }

        // Also on the year-change run, which marks those of the current year.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ChangesTheDeliveryReportsDoneAreMarkedReceived(bool yearChange)
        {
            ProgramFolder.Login("SYS");
            string folder = Path.Combine(Application.StartupPath, "815");
            int year = DateTime.Now.Year;
            object[] done;
            using (SQLiteConnection lohn = new SQLiteConnection("Data Source=" + Path.Combine(folder, "lohn" + year + ".db3")))
            {
                lohn.Open();
                // The column order fixes the indexes used below. 0 is ID, 1 Type, 2 Employee, 3 to
                // 7 Value1 to Value5, 8 CreationDate, 9 DoneDate and 10 LohnUser.
                using (SQLiteCommand command = new SQLiteCommand("SELECT ID, Type, Employee, Value1, Value2, Value3, Value4, Value5, CreationDate, DoneDate, LohnUser FROM D24_Changes WHERE DoneDate IS NOT NULL ORDER BY ID LIMIT 1", lohn))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    done = new object[reader.FieldCount];
                    reader.GetValues(done);
                }
            }
            // Two sent changes: the one the delivery reports done, and a later one it does not.
            using (SQLiteConnection client = new SQLiteConnection("Data Source=" + Path.Combine(folder, "lohn24.db3")))
            {
                client.Open();
                // The second row copies the done change but takes ID 900 and a creation date of
                // now in sortable format. Its nine values line up with names just as done's first
                // nine columns do.
                foreach (object[] change in new[] { done, new object[] { 900, done[1], done[2], done[3], done[4], done[5], done[6], done[7], DateTime.Now.ToString("s") } })
                {
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO Changes (ID, Type, YearValue, MonthValue, DocumentsCount, Creator, CreatorLogin, CreationDate, Sender, SenderLogin, SendDate, Employee, Value1, Value2, Value3, Value4, Value5) " +
                        "VALUES (@id, @type, @year, 1, 0, 'Systemadministrator', 'SYS', @created, 'Systemadministrator', 'SYS', @created, @employee, @v1, @v2, @v3, @v4, @v5)", client))
                    {
                        string[] names = { "@id", "@type", "@employee", "@v1", "@v2", "@v3", "@v4", "@v5", "@created" };
                        for (int i = 0; i < names.Length; i++)
                            command.Parameters.AddWithValue(names[i], change[i]);
                        // Both rows are filed under the current year with MonthValue 1.
                        command.Parameters.AddWithValue("@year", year);
                        command.ExecuteNonQuery();
                    }
                }
            }

            // Both marking paths must give the same result.
            if (yearChange)
                Lohn24.Instance.MarkChangesAsReceivedJahreswechsel();
            else
                Call("MarkChangesAsReceived", year);

            LinkedList<Change> stored = Lohn24.Instance.DB.GetChanges(false);
            Change reported = stored.Single(c => c.ID == Convert.ToInt32(done[0]));
            Assert.Equal(ChangeStatus.Received, reported.Status);
            // LohnUser and DoneDate are copied from the delivery's done row.
            Assert.Equal(done[10], reported.LohnUser);
            Assert.Equal((DateTime?)Convert.ToDateTime(done[9]), reported.DoneDate);
            // The receiver is the same name stored as creator and sender for the SYS login.
            Assert.Equal("Systemadministrator", reported.Receiver);
            // A change the delivery does not report stays at Send.
            Assert.Equal(ChangeStatus.Send, stored.Single(c => c.ID == 900).Status);
        }

        [Fact]
        public void TheBugReportGoesUpInPiecesAtTheirOffsets()
        {
            ProgramFolder.Login("SYS");
            // A unique log folder keeps these logs apart from the real ones and from other runs.
            string logs = Path.Combine(Path.GetTempPath(), "l24-log-" + Guid.NewGuid().ToString("N"));
            m_Leftovers.Add(logs);
            Directory.CreateDirectory(logs);
            // The previous log path is restored in finally, so later tests log to the usual place
            // even if an assertion fails.
            string oldLogPath = Util.Log.Path;
            Util.Log.Path = logs;
            try
            {
                // Logs that do not compress, so that the report takes more than two pieces of
                // UploadBlocks bytes.
                Random random = new Random(24);
                for (int day = 1; day <= 3; day++)
                {
                    byte[] noise = new byte[Properties.Settings.Default.UploadBlocks];
                    random.NextBytes(noise);
                    // Three files, log_2030-01-01.log to log_2030-01-03.log.
                    File.WriteAllText(Path.Combine(logs, "log_2030-01-0" + day + ".log"), Convert.ToBase64String(noise));
                }
                string reports = Path.Combine(ServerFolder(), "bugreports");
                string[] before = Directory.Exists(reports) ? Directory.GetFiles(reports, "*.zip") : new string[0];

                using (ExceptionDialog form = new ExceptionDialog(false))
                    MessageBoxes.Closing(() => Assert.Equal(true, Program.SendBugReportDelegate(new object[] { form })));

                string sent = Directory.GetFiles(reports, "*.zip").Except(before).Single();
                // The report zip is left in the log folder, and the pieces the server put together
                // must match it byte for byte.
                byte[] report = File.ReadAllBytes(Path.Combine(logs, "report.zip"));
                Assert.True(report.Length > 2 * Properties.Settings.Default.UploadBlocks);
                Assert.Equal(report, File.ReadAllBytes(sent));
                // The text file beside the upload must mention Fehlerbericht.
                Assert.Contains("Fehlerbericht", File.ReadAllText(Path.ChangeExtension(sent, ".txt")));
                m_Leftovers.Add(sent);
                m_Leftovers.Add(Path.ChangeExtension(sent, ".txt"));
            }
            finally
            {
                Util.Log.Path = oldLogPath;
            }
        }
    }
}
