/*
 * The tests log in as SYS on the sample client, so they work on freshly copied databases. Open
 * payments come from GetOpenPaymentsDictionary, flattened across receiver types. The DTA test
 * writes into a unique temp folder, reads the file back and checks fixed-width positions in it.
 * The payment test marks a payment as paid and unpaid again. The archive tests expand the lazy
 * tree level by level through Expand and compare the node texts, and they restore any employee
 * link or user right they change.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24;
using Lanravan.Lohn24.Database;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The news and archive sections on the sample client (ProgramFolder): the payments the news
    // section pays, the DTA file it writes, and the archive tree.
    public class NewsArchiveTests
    {
        /// <summary>
        /// Flattens the lists of every receiver type into one list, so a payment can be found by
        /// name or ID.
        /// </summary>
        private static List<Payment> OpenPayments()
        {
            return Lohn24.Instance.GetOpenPaymentsDictionary().Values.SelectMany(list => list).ToList();
        }

        // Two salary payments in one DTA file: the A record of the client's account, a C record
        // (two 128-byte parts) per payment with the receiver's bank code, account and amount in
        // cents, and the E record with the count and the check sums.
        [Fact]
        public void DtaFileHoldsARecordPerPaymentAndTheirSums()
        {
            ProgramFolder.Login("SYS");
            Payment berger = OpenPayments().Single(p => p.Name == "Anna Berger");
            Payment keller = OpenPayments().Single(p => p.Name == "Jonas Keller");
            // The two payments need different receiver types, since the dictionary initializer
            // throws on a duplicate key.
            Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments = new Dictionary<Payment.ReceiverType, LinkedList<Payment>>
            {
                { berger.ReceiverTypeValue, new LinkedList<Payment>(new[] { berger }) },
                { keller.ReceiverTypeValue, new LinkedList<Payment>(new[] { keller }) },
            };
            // The first bank account of the client supplies the bank code that opens both the A
            // and the C records.
            Mandant.BankAccount bank = Lohn24.Instance.Mandant.BankAccounts[0];
            // The "N" format gives 32 hex digits without hyphens, so every run writes into a
            // folder of its own.
            string folder = Path.Combine(Path.GetTempPath(), "l24-dta-" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "DTAUS0");
            CrystalReportsDocument doc = new CrystalReportsDocument();

            Assert.True(DTA.WriteDTA(file, true, new DateTime(2026, 11, 25), new DateTime(2026, 11, 27), bank, payments, ref doc));

            string dta = File.ReadAllText(file, Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage));
            Directory.Delete(folder, true);
            // 768 characters: a 128-character A record, two 256-character C records and a
            // 128-character E record.
            Assert.Equal(128 + 2 * 256 + 128, dta.Length);
            Assert.StartsWith("0128AGK" + bank.BankNumber, dta);
            // The first date appears in the A record as day, month and two-digit year.
            Assert.Contains("251126", dta.Substring(0, 128));
            // The C records start at 128 and at 384 (128 + 256).
            string c1 = dta.Substring(128, 256), c2 = dta.Substring(384, 256);
            Assert.StartsWith("0187C" + bank.BankNumber + "37040044" + "0532013000", c1);
            // The amount is in cents (248312 for 2483.12), zero-padded to eleven digits and
            // followed by the receiver's name in capitals.
            Assert.Contains("00000248312   ANNA BERGER", c1);
            Assert.StartsWith("0187C" + bank.BankNumber + "12030000" + "0000202051", c2);
            Assert.Contains("00000231977   JONAS KELLER", c2);
            // The purpose text sits in the second 128-character part of the C record.
            Assert.Contains("LOHN/GEHALT", c2.Substring(128));
            string e = dta.Substring(640);
            // After "0128E" and five spaces come the count 0000002 and thirteen zeros, then three
            // sums: 532215051 over the accounts padded to 17 digits, 49070044 over the bank codes
            // padded to 17, and 480289 cents padded to 13. TrimEnd drops the trailing padding.
            Assert.Equal("0128E     0000002" + new string('0', 13) + (532013000L + 202051L).ToString("D17")
                + (37040044L + 12030000L).ToString("D17") + (248312L + 231977L).ToString("D13"), e.TrimEnd());
        }

        [Fact]
        public void PaidPaymentsLeaveTheOpenOnesAndComeBackWhenMarkedUnpaid()
        {
            ProgramFolder.Login("SYS");
            Payment payment = OpenPayments().First(p => p.ReceiverTypeValue == Payment.ReceiverType.HealthInsurance);

            // Once paid, the payment leaves the open list and appears among the payments of its
            // own year and month.
            Lohn24.Instance.MarkPaymentsAsPayed(new List<Payment> { payment });
            try
            {
                Assert.DoesNotContain(OpenPayments(), p => p.ID == payment.ID);
                Assert.Contains(Lohn24.Instance.GetPaymentsDictionary(payment.Year, payment.Month).Values.SelectMany(list => list), p => p.ID == payment.ID);
            }
            finally
            {
                // Unmarking in finally puts the payment back even if an assert fails; afterwards
                // it is open again and gone from that month's payments.
                Lohn24.Instance.MarkPaymentsAsUnPayed(new List<Payment> { payment });
            }
            Assert.Contains(OpenPayments(), p => p.ID == payment.ID);
            Assert.DoesNotContain(Lohn24.Instance.GetPaymentsDictionary(payment.Year, payment.Month).Values.SelectMany(list => list), p => p.ID == payment.ID);
        }

        private static TreeNode Expand(int year, TreeNode node)
        {
            // As the lazy tree does before it loads: the "wird geladen..." placeholder goes.
            node.Nodes.Clear();
            // Sub-folders are added first and the folder's files after them, so folders come first
            // in the node order.
            Lohn24.Instance.GetNextSubNodesForArchivTreeNode(year, node);
            Lohn24.Instance.GetArchivFilesForArchivTreeNode(year, node);
            return node;
        }

        private static string[] Names(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        // An employee with an earlier record: his folder holds the groups filed under his own
        // salary number and those under the earlier one.
        [Fact]
        public void AnEmployeesFolderHoldsTheGroupsOfHisEarlierRecordToo()
        {
            DatabaseBridge db = ProgramFolder.Login("SYS");
            int year = Lohn24.Instance.GetAllLohnYears().Max();
            TreeNode staff = Expand(year, Expand(year, new TreeNode(year.ToString()) { Tag = year }).Nodes[1]);
            // Searches two levels (the categories, then their entries) for the first node whose
            // ArchivTreeNode wraps an Employee.
            TreeNode node = staff.Nodes.Cast<TreeNode>().SelectMany(category => category.Nodes.Cast<TreeNode>()).First(n => n.Tag is ArchivTreeNode && ((ArchivTreeNode)n.Tag).Tag is Employee);
            Employee employee = (Employee)((ArchivTreeNode)node.Tag).Tag;
            // Any employee with a different salary number serves as the earlier record.
            Employee earlier = Lohn24.Instance.Employees.First(e => e.SalaryNumber != employee.SalaryNumber);
            // The private OpenLohnConnection is found by its int parameter and opened for the
            // year's database.
            DbConnection connection = (DbConnection)db.GetType().GetMethod("OpenLohnConnection", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(int) }, null).Invoke(db, new object[] { year });
            using (DbCommand command = connection.CreateCommand())
            {
                // The concatenation builds group IDs "2.<salary number>.9", one under each salary
                // number, following the "2.<salary number>" pattern of an employee's archive
                // folders.
                command.CommandText = "INSERT INTO Archivgruppen VALUES (@own || '.9', @own, 'Eigene Gruppe', 1, 0, 0), (@earlier || '.9', @earlier, 'Alte Gruppe', 1, 0, 0)";
                foreach (KeyValuePair<string, string> value in new Dictionary<string, string> { { "@own", "2." + employee.SalaryNumber }, { "@earlier", "2." + earlier.SalaryNumber } })
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = value.Key;
                    parameter.Value = value.Value;
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
            // The Employee object is shared through Lohn24.Instance.Employees, so the link is
            // removed in finally.
            employee.PreviousEmployee = earlier;
            try
            {
                // The two fixed folders come first, then the group of the earlier record, then the
                // employee's own group.
                Assert.Equal(new[] { "Personalunterlagen", "Lohnunterlagen", "Alte Gruppe", "Eigene Gruppe" }, Names(Expand(year, node)));
            }
            finally
            {
                employee.PreviousEmployee = null;
            }
        }

        // The lazy archive tree of the sample year: its folders, the documents of a folder with
        // their files on disk, and a user with the right on one folder only sees that folder.
        [Fact]
        public void ArchiveTreeOfAYearLoadsTheFoldersAndFilesTheUserMaySee()
        {
            ProgramFolder.Login("SYS");
            int year = Lohn24.Instance.GetAllLohnYears().Max();
            TreeNode yearNode = Expand(year, new TreeNode(year.ToString()) { Tag = year });
            Assert.Equal(new[] { "Firma", "Mitarbeiter", "Krankenkassen" }, Names(yearNode));
            TreeNode firma = Expand(year, yearNode.Nodes[0]);
            Assert.Equal(new[] { "Lohnjournale", "Beitragsnachweise" }, Names(firma));
            TreeNode journals = Expand(year, firma.Nodes[0]);
            List<ArchivFile> files = journals.Nodes.Cast<TreeNode>().Select(n => n.Tag).OfType<ArchivFile>().ToList();
            Assert.NotEmpty(files);
            Assert.All(files, f => Assert.StartsWith("Lohnjournal", f.Description));
            // Every document has at least one file, and each of its paths exists on disk.
            Assert.All(files, f => Assert.True(f.Files.Length > 0 && f.Files.All(File.Exists)));

            User user = Lohn24.Instance.CurrentUser;
            List<string> rights = user.RightArchiv;
            // With only this detailed right, the tree shrinks to "Firma" and "Lohnjournale", yet
            // that folder still shows as many entries as the files counted above.
            user.RightArchiv = new List<string> { year + "_1.1" };
            try
            {
                Assert.Equal(User.RightArchivType.Detailed, user.GetRightArchivType());
                yearNode = Expand(year, new TreeNode(year.ToString()) { Tag = year });
                Assert.Equal(new[] { "Firma" }, Names(yearNode));
                firma = Expand(year, yearNode.Nodes[0]);
                Assert.Equal(new[] { "Lohnjournale" }, Names(firma));
                Assert.Equal(files.Count, Expand(year, firma.Nodes[0]).Nodes.Count);
            }
            finally
            {
                // The earlier rights list is put back, so the current user keeps its full rights
                // for other tests.
                user.RightArchiv = rights;
            }
        }
    }
}
