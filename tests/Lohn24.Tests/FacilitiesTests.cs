/*
 * Tests that run the report wrapper, the print dialog and the document viewer through their real
 * classes. The report tests load an .rpt file from the reports folder, set formulas, and for the
 * export search the PDF's bytes, read as Latin-1 text, for literal strings. The print dialog test
 * clicks OK by reflection when the dialog is shown. A timer then closes every other modal form,
 * records its caption, and closes the dialog. The viewer test stores encrypted copies of a PNG and
 * a one-page PDF, turns each through the private click handler, then decrypts both to check the
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Lanravan.Lohn24.UI;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // Reports (from the program folder, ProgramFolder) get their texts through
    // CrystalReportsDocument's formulas; the print dialog builds none from incomplete settings; the
    // document viewer rewrites a stored (encrypted) document when the user turns it.
    public class FacilitiesTests
    {
        private static CrystalReportsDocument LoadReport(string name)
        {
            ProgramFolder.Prepare();
            CrystalReportsDocument document = new CrystalReportsDocument();
            document.Load(Lohn24.ReportsPath + name);
            return document;
        }

        private static string PdfText(string file)
        {
            // Code page 28591 (ISO-8859-1) maps each byte to one character, so the whole file
            // becomes searchable text, binary parts included.
            return Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(file));
        }

        [Fact]
        public void TextFormulasJoinLinesWithChrW13AndReachSubreportsOnlyWhenAsked()
        {
            CrystalReportsDocument document = LoadReport("KontrolZeiteintraege.rpt");

            // The CR LF is turned into a ChrW(13) joint between two quoted parts; true means the
            // formula was found.
            Assert.True(document.SetTextFormula("Firma", "Muster\r\nGmbH"));
            Assert.Equal("\"Muster\" + ChrW(13) + \"GmbH\"", document.DataDefinition.FormulaFields["Firma"].Text);
            // Null gives the empty string literal.
            Assert.True(document.SetTextFormula("Firma", null));
            Assert.Equal("\"\"", document.DataDefinition.FormulaFields["Firma"].Text);

            // ValidationUser is a formula of the confirmation subreport only.
            ReportDocument confirmation = document.Subreports["Bestaetigung"];
            // Without the third argument the subreports are not searched, so the call returns
            // false and the subreport's formula stays "".
            Assert.False(document.SetTextFormula("ValidationUser", "ab"));
            Assert.Equal("\"\"", confirmation.DataDefinition.FormulaFields["ValidationUser"].Text);
            Assert.True(document.SetTextFormula("ValidationUser", "ab", true));
            Assert.Equal("\"ab\"", confirmation.DataDefinition.FormulaFields["ValidationUser"].Text);
        }

        [Fact]
        public void ThePrintDialogStaysOpenWhenTheChosenReportsSettingsAreIncomplete()
        {
            ProgramFolder.Prepare();
            List<string> warnings = new List<string>();
            // The timer and the Shown handler set these flags; the assertions read them after
            // ShowDialog returns.
            bool clicked = false, openAfterTheWarning = false;
            using (PrintDlg dialog = new PrintDlg())
            using (Timer timer = new Timer { Interval = 250 })
            {
                // No employee chosen and none shown.
                dialog.AddTab("Listen", new PrintDetailForm[] { new PrintDetailAttendanceTime("Stundenprotokoll", null, DateTime.Today, null) });
                // ShowDialog runs a modal loop on the test thread, so the other forms can be
                // closed only from this timer, which ticks every 250 ms on that thread.
                timer.Tick += delegate
                {
                    // ToList takes a copy first, because closing forms changes OpenForms while it
                    // is being enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f != dialog).ToList())
                    {
                        warnings.Add(form.Text);
                        form.Close();
                    }
                    // Once OK has been clicked and a warning has been closed, the handler records
                    // whether the dialog is still visible and then closes it, so ShowDialog
                    // returns.
                    if (clicked && warnings.Count > 0)
                    {
                        openAfterTheWarning = dialog.Visible;
                        dialog.Close();
                    }
                };
                dialog.Shown += delegate
                {
                    // The timer starts before the click, because the warning opens inside
                    // PerformClick and blocks it until the timer closes the warning.
                    timer.Start();
                    ((Button)typeof(PrintDlg).GetField("buttonOK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
                    clicked = true;
                };
                // The dialog is closed by the timer and not by a successful OK, so the result is
                // not OK.
                Assert.NotEqual(DialogResult.OK, dialog.ShowDialog());
            }
            // Exactly one warning, with the input-error caption.
            Assert.Equal(new[] { Lanravan.Lohn24.Properties.Resources.IDS_INPUT_ERROR }, warnings);
            Assert.True(openAfterTheWarning);
        }

        [Fact]
        public void ControlReportShowsTheConfirmationOnlyWhenItIsNotHidden()
        {
            // Built as the attendance view builds the control confirmation of hours.
            DataSet data = new DataSet();
            DataTable times = data.Tables.Add("EmployeeAttendanceTime");
            times.Columns.Add("EmployeeName", typeof(string));
            times.Columns.Add("Date", typeof(DateTime));
            foreach (string column in new[] { "From1", "To1", "From2", "To2" })
                times.Columns.Add(column, typeof(DateTime));
            foreach (string column in new[] { "Art1", "Art2" })
                times.Columns.Add(column, typeof(string));
            foreach (string column in new[] { "Lunch", "Hours", "Holiday", "Vacation", "Illness" })
                times.Columns.Add(column, typeof(decimal));
            // One day from 8:00 to 16:00, with 0.5 h lunch and 7.5 h worked.
            times.Rows.Add("Anna Beispiel", new DateTime(2024, 3, 4), new DateTime(2024, 3, 4, 8, 0, 0), new DateTime(2024, 3, 4, 16, 0, 0), null, null, "Arbeit", null, 0.5m, 7.5m, 0m, 0m, 0m);

            CrystalReportsDocument document = LoadReport("KontrolZeiteintraege.rpt");
            document.SetTextFormula("DateFromTo", "Periode 2024/03");
            document.SetDataSource(data);
            // The validation formulas belong to the subreport, so they need the third argument
            // true.
            document.SetTextFormula("ValidationTime", "01.04.2024 10:00", true);
            document.SetTextFormula("ValidationUser", "ab Anna", true);
            document.SetTextFormula("Firma", "Muster GmbH");
            string file = Path.Combine(Path.GetTempPath(), "facilities-control-" + Guid.NewGuid() + ".pdf");
            try
            {
                document.ExportToDisk(ExportFormatType.PortableDocFormat, file);
                string text = PdfText(file);
                Assert.Contains("(Muster GmbH)", text);
                Assert.Contains("(Anna Beispiel)", text);
                // The confirmation is hidden by default, so the validation user's name must not
                // appear in the PDF.
                Assert.DoesNotContain("ab Anna", text);

                // SetFormula stores the formula text as given; FALSE shows the confirmation.
                document.SetFormula("HideValidation", "FALSE", true);
                document.ExportToDisk(ExportFormatType.PortableDocFormat, file);
                Assert.Contains("am 01.04.2024 10:00 von ab Anna", PdfText(file));

                // The embedded quotes must be escaped by SetTextFormula, since the PDF shows them
                // literally.
                document.SetTextFormula("Firma", "Muster \"GmbH\"");
                document.ExportToDisk(ExportFormatType.PortableDocFormat, file);
                Assert.Contains("(Muster \"GmbH\")", PdfText(file));

                // A formula the report can't read fails the export after the retry instead of looping.
                document.SetFormula("Firma", "\"Muster \"GmbH\"\"");
                Assert.Throws<FormulaException>(() => document.ExportToDisk(ExportFormatType.PortableDocFormat, file));
            }
            finally
            {
                // The export file is deleted whether or not an assertion failed.
                File.Delete(file);
            }
        }

        [Fact]
        public void ViewerSavesATurnedImageAndPdfEncryptedInPlace()
        {
            // The viewer opens for a user, with the user's options.
            ProgramFolder.Login("SYS");
            string folder = Path.Combine(Path.GetTempPath(), "facilities-viewer-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string image = Path.Combine(folder, "scan.png"), pdf = Path.Combine(folder, "beleg.pdf");
            // A 30 by 20 image becomes 20 by 30 after a quarter turn.
            using (Bitmap bitmap = new Bitmap(30, 20))
                bitmap.Save(image);
            using (PdfDocument document = new PdfDocument())
            {
                // The new page has no rotation, so one right turn must leave it at 90.
                document.AddPage();
                document.Save(pdf);
            }
            // The viewer is given encrypted copies with a .dat suffix.
            string storedImage = image + ".dat", storedPdf = pdf + ".dat";
            File.Copy(Util.EnCryptFileToTempFile(image), storedImage);
            File.Copy(Util.EnCryptFileToTempFile(pdf), storedPdf);

            using (BelegForm viewer = new BelegForm())
            {
                // The handler is private, so reflection reaches it; it is called with a null
                // sender.
                MethodInfo turnRight = typeof(BelegForm).GetMethod("buttonTurnRight_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                // Assert.Empty on what Closing returns requires that the steps below raised no
                // message box.
                Assert.Empty(MessageBoxes.Closing(() =>
                {
                    viewer.ShowDocuments(new[] { storedPdf, storedImage });
                    viewer.Show();
                    // The first turn acts on the PDF, the first document shown. Page 1 is the
                    // image, the second of the two one-page documents, so page numbers count from
                    // zero here.
                    turnRight.Invoke(viewer, new object[] { null, System.EventArgs.Empty });
                    viewer.CurrentPageNumber = 1;
                    turnRight.Invoke(viewer, new object[] { null, System.EventArgs.Empty });
                }));
                viewer.Close();
            }

            // The rewritten image is still encrypted, at the same path.
            Assert.True(Util.IsFileCrypted(storedImage));
            using (Stream plain = Util.DeCryptFileToStream(storedImage))
            using (Image turned = Image.FromStream(plain))
                Assert.Equal(new Size(20, 30), turned.Size);
            Assert.True(Util.IsFileCrypted(storedPdf));
            using (PdfDocument turned = PdfReader.Open(Util.DeCryptFileToTempFile(storedPdf), PdfDocumentOpenMode.Import))
                Assert.Equal(90, turned.Pages[0].Rotate);
            Directory.Delete(folder, true);
        }
    }
}
