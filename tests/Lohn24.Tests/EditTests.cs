using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Lanravan.Lohn24.UI.Import.Formate;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The wage file import of the bulk entry page on the sample client (ProgramFolder): each format
    // reads a small .xlsx made here into bulk-edit entries of the program's period and employees
    // (Anna Berger, staff number 101; wage type 2010 Stundenlohn; cost centre 300).
    public class EditTests
    {
        [Fact]
        public void BruttoLohnFileFindsColumnsByTheirTitles()
        {
            ProgramFolder.Login("SYS");
            Employee employee = Lohn24.Instance.Employees.Single(e => e.SalaryNumber == "101");
            // Columns moved from their default places: the header names them.
            string file = MakeXlsx(
                new object[] { "Lohnart-Nr.", "Stunden", "Preis", "Prozent", "Fremdlohn-Nr." },
                new object[] { 2010, 12.5, "15,50", 25, 101 },
                new object[] { 999, 3, 10, 0, 108 },
                new object[] { "", "", "", "", "" });

            BruttoLohnParser parser = new BruttoLohnParser();
            Assert.True(parser.ReadFile(file));
            File.Delete(file);

            Assert.Equal(2, parser.Entries.Count);
            BulkEditEntry known = parser.Entries[0];
            Assert.Same(employee, known.Employee);
            Assert.Equal(2010, known.WageType);
            Assert.Equal("Stundenlohn", known.Description);
            Assert.Equal(12.5m, known.Count);
            Assert.Equal(15.5m, known.AmountPerUnit);
            Assert.Equal(25m, known.AdditionPercentage);
            Assert.Equal(new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1), known.Date);
            Assert.True(known.FromImport);
            // An unknown staff number is kept for the user to assign.
            Assert.Null(parser.Entries[1].Employee);
            Assert.Equal(108, parser.Entries[1].EmployeeID);
        }

        [Fact]
        public void LanvitraFileReadsDateAndCostCentrePerRow()
        {
            ProgramFolder.Login("SYS");
            Employee employee = Lohn24.Instance.Employees.Single(e => e.SalaryNumber == "101");
            int year = Lohn24.Instance.CurrentYear;
            string file = MakeXlsx(
                new object[] { "Personalnummer", "Datum", "Lohnartnummer", "Lohnartergänzung", "Stundensatz", "Stunden", "Zuschlag", "KST", "KT" },
                new object[] { 101, "04.03." + year, 2010, "Nacht", 14, 8, 10, 300, "" });

            LANVITRALohnParser parser = new LANVITRALohnParser();
            Assert.True(parser.ReadFile(file));
            File.Delete(file);

            BulkEditEntry entry = Assert.Single(parser.Entries);
            Assert.Same(employee, entry.Employee);
            Assert.Equal(new DateTime(year, 3, 4), entry.Date);
            Assert.Equal("Stundenlohn Nacht", entry.Description);
            Assert.Equal(8m, entry.Count);
            Assert.Equal(14m, entry.AmountPerUnit);
            Assert.Equal(300, entry.KS.ID);
            Assert.Null(entry.KT);
        }

        // A minimal .xlsx: one sheet, strings inline, numbers as values.
        private static string MakeXlsx(params object[][] rows)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"S\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                foreach (object[] row in rows)
                {
                    sheet.Append("<row>");
                    foreach (object cell in row)
                    {
                        sheet.Append(cell is string
                            ? "<c t=\"inlineStr\"><is><t>" + cell + "</t></is></c>"
                            : "<c><v>" + Convert.ToString(cell, System.Globalization.CultureInfo.InvariantCulture) + "</v></c>");
                    }
                    sheet.Append("</row>");
                }
                Entry(zip, "xl/worksheets/sheet1.xml", sheet.Append("</sheetData></worksheet>").ToString());
            }
            return path;
        }

        private static void Entry(ZipArchive zip, string name, string text)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(text);
            }
        }
    }
}
