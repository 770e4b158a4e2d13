/*
 * Drives the wage file importers and the Edit section's forms of the sample client, reaching
 * private fields and methods by reflection, and checks what reaches the database. EditTests writes
 * small .xlsx workbooks by hand with MakeXlsx and reads them with two parsers. EditPagesTests
 * fills each edit form, calls its Save, takes the newest entry of Lohn24's change list and reloads
 * it by ID from the database. Other tests cover how a pending change overlays the employee's
 * values, the question on switching month or employee, the grouped change list, transferring bulk
 * entries into salary lines, and reopening a new-employee change. Each test logs in as SYS first,
 * because the shared Lohn24 instance supplies the period, the employees and the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Controls;
using Lanravan.Lohn24.Controls.ChangesControl;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.UI;
using Lanravan.Lohn24.UI.Edit;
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
            // Single fails unless exactly one employee has staff number 101.
            Employee employee = Lohn24.Instance.Employees.Single(e => e.SalaryNumber == "101");
            // Columns moved from their default places: the header names them.
            string file = MakeXlsx(
                new object[] { "Lohnart-Nr.", "Stunden", "Preis", "Prozent", "Fremdlohn-Nr." },
                new object[] { 2010, 12.5, "15,50", 25, 101 },
                new object[] { 999, 3, 10, 0, 108 },
                new object[] { "", "", "", "", "" });

            // The header puts the wage type first and the staff number last. The second row has
            // staff number 108, and the all-empty last row must yield no entry, since only two
            // entries are expected.
            BruttoLohnParser parser = new BruttoLohnParser();
            // ReadFile reports success as true; the file is removed right after reading, before
            // any assertion can fail.
            Assert.True(parser.ReadFile(file));
            File.Delete(file);

            Assert.Equal(2, parser.Entries.Count);
            BulkEditEntry known = parser.Entries[0];
            Assert.Same(employee, known.Employee);
            Assert.Equal(2010, known.WageType);
            // The description comes from the program's wage type 2010, since the file has no
            // description column.
            Assert.Equal("Stundenlohn", known.Description);
            Assert.Equal(12.5m, known.Count);
            // The text cell 15,50 is read with a comma as the decimal separator, giving 15.5,
            // while 12.5 arrived as a numeric cell.
            Assert.Equal(15.5m, known.AmountPerUnit);
            Assert.Equal(25m, known.AdditionPercentage);
            // With no date column, the entry is dated the first day of the program's current
            // month.
            Assert.Equal(new DateTime(Lohn24.Instance.CurrentYear, Lohn24.Instance.CurrentMonth, 1), known.Date);
            Assert.True(known.FromImport);
            // An unknown staff number is kept for the user to assign.
            Assert.Null(parser.Entries[1].Employee);
            // The unmatched staff number stays in EmployeeID while Employee is null.
            Assert.Equal(108, parser.Entries[1].EmployeeID);
        }

        [Fact]
        public void LanvitraFileReadsDateAndCostCentrePerRow()
        {
            ProgramFolder.Login("SYS");
            Employee employee = Lohn24.Instance.Employees.Single(e => e.SalaryNumber == "101");
            int year = Lohn24.Instance.CurrentYear;
            // Each row carries its own date and a wage type supplement; the supplement is appended
            // to the wage type's name.
            string file = MakeXlsx(
                new object[] { "Personalnummer", "Datum", "Lohnartnummer", "Lohnartergänzung", "Stundensatz", "Stunden", "Zuschlag", "KST", "KT" },
                new object[] { 101, "04.03." + year, 2010, "Nacht", 14, 8, 10, 300, "" });

            LANVITRALohnParser parser = new LANVITRALohnParser();
            Assert.True(parser.ReadFile(file));
            File.Delete(file);

            BulkEditEntry entry = Assert.Single(parser.Entries);
            Assert.Same(employee, entry.Employee);
            // The text date 04.03.year is read day first, giving 4 March rather than 3 April.
            Assert.Equal(new DateTime(year, 3, 4), entry.Date);
            // The description becomes the wage type's name, a space and the supplement.
            Assert.Equal("Stundenlohn Nacht", entry.Description);
            Assert.Equal(8m, entry.Count);
            Assert.Equal(14m, entry.AmountPerUnit);
            // Cost centre 300 is resolved to the program's cost centre object; the empty KT cell
            // leaves no cost unit.
            Assert.Equal(300, entry.KS.ID);
            Assert.Null(entry.KT);
        }

        // A minimal .xlsx: one sheet, strings inline, numbers as values.
        private static string MakeXlsx(params object[][] rows)
        {
            // A random name in the temp folder; the callers delete the file once it has been read.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                // The content types, the package relationship, the workbook and the workbook's
                // relationship chain lead a reader to the single sheet in worksheets/sheet1.xml.
                Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\"><sheets><sheet name=\"S\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                // Cells carry no cell reference, so their column is their order in the row; an
                // empty string still writes an empty inline cell and keeps the later cells in
                // place.
                foreach (object[] row in rows)
                {
                    sheet.Append("<row>");
                    foreach (object cell in row)
                    {
                        // String cells are written inline exactly as given, so callers pass plain
                        // text. Numbers use the invariant culture, so 12.5 is written as 12.5
                        // whatever the thread culture is.
                        sheet.Append(cell is string
                            ? "<c t=\"inlineStr\"><is><t>" + cell + "</t></is></c>"
                            : "<c><v>" + Convert.ToString(cell, System.Globalization.CultureInfo.InvariantCulture) + "</v></c>");
                    }
                    sheet.Append("</row>");
                }
                // The sheet is written as the last entry; leaving the using block disposes the
                // archive, which completes the zip file before the path is returned.
                Entry(zip, "xl/worksheets/sheet1.xml", sheet.Append("</sheetData></worksheet>").ToString());
            }
            return path;
        }

        private static void Entry(ZipArchive zip, string name, string text)
        {
            // UTF-8 without a byte order mark. Disposing the writer closes the entry stream before
            // the next entry is created, since an archive in create mode writes one entry at a
            // time.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(text);
            }
        }
    }

    // The Edit section's pages on the sample client (ProgramFolder), logged in as SYS: what a page
    // saves is read back from the database.
    public class EditPagesTests
    {
        /// <summary>
        /// The sample client's employee with last name Berger; Single fails if there are none or
        /// several.
        /// </summary>
        readonly Employee m_Employee;

        public EditPagesTests()
        {
            ProgramFolder.Login("SYS");
            m_Employee = Lohn24.Instance.Employees.Single(e => e.LastName == "Berger");
        }

        /// <summary>
        /// Reads a private instance field declared on the form's own class, not on its base
        /// classes; an unknown name gives a null FieldInfo and a NullReferenceException.
        /// </summary>
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Calls the page's own method (its button's work) by name.
        static object Call(object form, string name, params object[] args)
        {
            // Walks from the form's class up through its base classes, looking only at methods
            // each declares, so the most derived declaration wins. A name found nowhere runs past
            // object to a null type and throws, and overloads on one class make GetMethod throw
            // AmbiguousMatchException.
            for (Type type = form.GetType(); ; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(form, args);
            }
        }

        /// <summary>
        /// Reads all changes from the database anew and picks the one with the same ID, so the
        /// checks see stored values rather than the in-memory object.
        /// </summary>
        static Change Reload(Change change)
        {
            DateTime? version;
            return Lohn24.Instance.DB.GetChanges(out version).Single(c => c.ID == change.ID);
        }

        // A page of each kind of change, filled as a user fills it, and what must come back.
        public static IEnumerable<object[]> Pages()
        {
            // Each case is a label, a function that builds and fills the page for the employee,
            // and a check run on the change reloaded after saving.
            yield return new object[] { "texts", (Func<Employee, Form>)(e =>
            {
                EditAddressForm form = new EditAddressForm(e);
                Field<Control>(form, "textBoxStreet").Text = "Ahornweg";
                Field<Control>(form, "textBoxState").Text = "";
                return form;
            }), (Action<Change>)(c =>
            {
                AddressChange a = (AddressChange)c;
                // Emptied is "", untouched is null ("not changed").
                Assert.Equal(new[] { "Ahornweg", "", null }, new[] { a.Address1Street, a.Address1State, a.Address1City });
            }) };
            yield return new object[] { "numbers", (Func<Employee, Form>)(e =>
            {
                EditTaxCardForm form = new EditTaxCardForm(e);
                // The tax class and the child allowance are set; the factor is left alone and must
                // come back null.
                Field<Control>(form, "textBoxTaxClass").Text = "4";
                Field<Lanravan.UI.Controls.UnitTextBox>(form, "textBoxChildrenExemption").Value = 1.5m;
                return form;
            }), (Action<Change>)(c =>
            {
                TaxCardChange t = (TaxCardChange)c;
                Assert.Equal("4", t.TaxClass);
                Assert.Equal(1.5m, t.ChildrenExemption);
                Assert.Null(t.Factor);
            }) };
            yield return new object[] { "salary line split over cost centres", (Func<Employee, Form>)(e =>
            {
                EditSalaryForm form = new EditSalaryForm(e, null);
                // ShowLine is called with null before the line's fields are filled.
                Call(form, "ShowLine", (object)null);
                Field<Control>(form, "textBoxWageType").Text = "2100";
                Field<Lanravan.UI.Controls.UnitTextBox>(form, "textBoxCount").Value = 10;
                Field<Lanravan.UI.Controls.UnitTextBox>(form, "textBoxAmountPerUnit").Value = 18.5m;
                DataGridView split = Field<DataGridView>(form, "dataGridViewKSKT");
                List<Kostenstelle> centres = Lohn24.Instance.GetKostenstellen();
                // The split rows are cost centre, cost unit and amount. The first row holds the
                // cost centre object and the second only its text, and both must be resolved to
                // parts.
                split.Rows.Add(centres[0], null, "100");
                // Mono's choice cell keeps the chosen item's text.
                split.Rows.Add(centres[1].ToString(), null, "85");
                return form;
            }), (Action<Change>)(c =>
            {
                SalaryChange s = (SalaryChange)c;
                Assert.Equal(new decimal?[] { 2100, 10, 18.5m }, new decimal?[] { s.WageType, s.Count, s.AmountPerUnit });
                List<Kostenstelle> centres = Lohn24.Instance.GetKostenstellen();
                // Parts are sorted by cost centre ID and written as ID:amount with no decimals, so
                // the amounts 100 and 85 match whatever precision is stored.
                Assert.Equal(new[] { centres[0].ID + ":100", centres[1].ID + ":85" },
                    s.KsKt.OrderBy(p => p.KS.ID).Select(p => p.KS.ID + ":" + p.Amount.ToString("0")));
            }) };
            yield return new object[] { "ten children", (Func<Employee, Form>)(e =>
            {
                EditChildrenInfoForm form = new EditChildrenInfoForm(e);
                DataGridView children = Field<DataGridView>(form, "dataGridViewChildren");
                // Ten rows of surname, first name and birth date are added.
                for (int i = 1; i <= 10; i++)
                    children.Rows.Add("Berger", "Kind " + i, "03.04.2015");
                return form;
            }), (Action<Change>)(c =>
            {
                // All ten children come back in order, each as first name and birth date text; the
                // page then opens with exactly these ten first names.
                Assert.Equal(Enumerable.Range(1, 10).Select(i => "Kind " + i + " 03.04.2015"), ((ChildrenInfoChange)c).m_List.Select(k => k.Vorname + " " + k.GebDatum));
                // The page opened again shows them, with no row for an eleventh.
                using (EditChildrenInfoForm form = new EditChildrenInfoForm(Lohn24.Instance.Employees.Single(e => e.LastName == "Berger")))
                    Assert.Equal(Enumerable.Range(1, 10).Select(i => "Kind " + i), Field<DataGridView>(form, "dataGridViewChildren").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            }) };
            yield return new object[] { "a cleared private e-mail", (Func<Employee, Form>)(e =>
            {
                EditContactDataForm form = new EditContactDataForm(e);
                // The private e-mail box is emptied so that the change records it as deleted with
                // its old value.
                Field<Control>(form, "textBoxEMail").Text = "";
                return form;
            }), (Action<Change>)(c =>
            {
                // The old value is the private address, not the business one.
                Assert.Contains("E-Mail: " + Properties.Resources.IDS_DELETED + " (" + Properties.Resources.IDS_OLD_VALUE + "anna.berger@example.org)", ((ContactDataChange)c).ChangedValuesText);
            }) };
            yield return new object[] { "short note with a document", (Func<Employee, Form>)(e =>
            {
                ShortNoteForm form = new ShortNoteForm(e, true);
                Field<Control>(form, "textBoxMessage").Text = "Beleg beachten";
                // A 20 by 10 bitmap saved to a new temp file as the document; ImportFiles receives
                // an array of paths.
                string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                using (Bitmap bitmap = new Bitmap(20, 10))
                    bitmap.Save(picture);
                Call(form, "ImportFiles", (object)new[] { picture });
                return form;
            }), (Action<Change>)(c =>
            {
                Assert.Equal("Beleg beachten", c.Message);
                Assert.Equal(1, c.DocumentsCount);
                // The reloaded change lists one document, and that file exists.
                Assert.True(File.Exists(Assert.Single(c.DocumentFiles)));
            }) };
            yield return new object[] { "company data", (Func<Employee, Form>)(e =>
            {
                CompanyDataForm form = new CompanyDataForm();
                // Only the second company text box is filled; Name1 must come back null, meaning
                // not changed.
                Field<Control[]>(form, "m_CompanyBoxes")[1].Text = "Filiale Bahnhof";
                return form;
            }), (Action<Change>)(c =>
            {
                CompanyDataChange d = (CompanyDataChange)c;
                Assert.Equal("Filiale Bahnhof", d.Name2);
                Assert.Null(d.Name1);
            }) };
        }

        [Theory]
        [MemberData(nameof(Pages))]
        public void AChangeSavedOnItsPageIsReadBack(string kind, Func<Employee, Form> fill, Action<Change> check)
        {
            // kind only names the case in the test output.
            Assert.NotNull(kind);
            using (Form form = fill(m_Employee))
            {
                // Save may return a bool or nothing, and invoking a void method gives null, so
                // only an explicit false fails.
                Assert.NotEqual(false, Call(form, "Save"));
            }
            // The newest entry of the change list is taken as the change just saved.
            Change saved = Lohn24.Instance.Changes.Last.Value;
            Change reloaded = Reload(saved);
            // The reloaded record must be New and of the same change class before the case's own
            // check runs.
            Assert.Equal(ChangeStatus.New, reloaded.Status);
            Assert.Equal(saved.GetType(), reloaded.GetType());
            check(reloaded);
        }

        [Fact]
        public void APendingChangeOverlaysTheEmployeesValueUntilItIsDeleted()
        {
            // The street before any change, used to check the old value and the value after the
            // deletion.
            string street = m_Employee.Address1Street;
            using (EditAddressForm form = new EditAddressForm(m_Employee))
            {
                Field<Control>(form, "textBoxStreet").Text = "Ahornweg";
                Call(form, "Save");
            }
            Change change = Lohn24.Instance.Changes.Last.Value;
            // A later change of another field leaves the street as changed.
            using (EditAddressForm form = new EditAddressForm(m_Employee))
            {
                // The second page changes only the house number; the street must stay as the first
                // change left it.
                Field<Control>(form, "textBoxStreetNumber").Text = "14";
                Call(form, "Save");
            }

            // The employee's properties read the pending values, while PropertyType.Old gives the
            // value without them.
            Assert.Equal("Ahornweg", m_Employee.Address1Street);
            Assert.Equal("14", m_Employee.Address1StreetNumber);
            Assert.Equal(street, m_Employee.GetAddress1Street(Employee.PropertyType.Old));
            // The list shows the new value with the one before it.
            Assert.Contains("Ahornweg (bisher: " + street + ")", change.ChangedValuesText);

            // Deleting the change restores the original street on the employee.
            Lohn24.Instance.DeleteChange(change);
            Assert.Equal(street, m_Employee.Address1Street);
            // It stays in the list, marked deleted, as the database has it.
            Assert.Equal(ChangeStatus.Deleted, change.Status);
            Assert.Contains(change, Lohn24.Instance.Changes);
            // The database read through GetChanges(true) must include the record with status
            // Deleted.
            Assert.Equal(ChangeStatus.Deleted, Lohn24.Instance.DB.GetChanges(true).Single(c => c.ID == change.ID).Status);
        }

        [Fact]
        public void AMonthChangeWithUnsavedInputIsAskedAboutAndCancelKeepsTheInput()
        {
            using (MainForm mainForm = new MainForm())
            {
                // The main form is set on the shared instance for this test; the finally pauses
                // its database change checker and clears it again.
                Lohn24.Instance.MainForm = mainForm;
                try
                {
                    int month = Lohn24.Instance.CurrentMonth;
                    // Opening the address page must succeed before its nested forms can be reached
                    // through private fields.
                    Assert.True(mainForm.OpenEditEmployee(m_Employee, EmployeeDataType.EditAddress));
                    ContentForm edit = Field<ContentForm>(mainForm, "m_ContentForm");
                    // The street box is reached through the content form, the employee data
                    // container and that container's current page.
                    Control street = Field<Control>(Field<ContentForm>(Field<ContentForm>(edit, "m_EmployeeDataForm"), "m_CurrentForm"), "textBoxStreet");
                    street.Text = "Ahornweg";
                    MonthSelector selector = Field<MonthSelector>(Field<ContentForm>(edit, "m_EmployeesListForm"), "monthSelector");

                    // The test closes the question, which is its Cancel.
                    Assert.Equal(new[] { Properties.Resources.IDS_QUESTION }, MessageBoxes.Closing(() => selector.Date = selector.Date.AddMonths(1)));
                    // After the question is closed, the month is unchanged and the typed street
                    // remains.
                    Assert.Equal(month, Lohn24.Instance.CurrentMonth);
                    Assert.Equal("Ahornweg", street.Text);

                    // So is another employee: the header still names the one whose input stays.
                    EmployeeDataContainerForm data = Field<EmployeeDataContainerForm>(edit, "m_EmployeeDataForm");
                    Employee other = Lohn24.Instance.Employees.First(e => e.ID != m_Employee.ID);
                    // Switching to another employee brings up the same single question.
                    Assert.Equal(new[] { Properties.Resources.IDS_QUESTION }, MessageBoxes.Closing(() => data.ShowForm(other, EmployeeDataType.EditAddress)));
                    // The header still names the first employee, whose input stays.
                    Assert.Equal(m_Employee.LongName, Field<Control>(data, "blockHeaderData").Text);
                    Assert.Equal("Ahornweg", street.Text);
                }
                finally
                {
                    mainForm.PauseDBChangeChecker();
                    Lohn24.Instance.MainForm = null;
                }
            }
        }

        [Fact]
        public void TheListGroupsByEmployeeAndHidesTheKindsAndStatesFilteredOut()
        {
            // Three new changes: an address change and a salary line for the employee, and a short
            // note not tied to an employee.
            Lohn24.Instance.AddChange(new AddressChange { EmployeeID = m_Employee.ID, Address1City = "Kassel" });
            Lohn24.Instance.AddChange(new SalaryChange { EmployeeID = m_Employee.ID, PaymentID = -1, WageType = 2100, Count = 1, AmountPerUnit = 10 });
            Lohn24.Instance.AddChange(new ShortNoteChange("Bitte anrufen"));

            using (ChangesControl list = new ChangesControl())
            {
                // A month's list of the new changes: the employee's salary lines under their journal
                // header (the installation's sent change is hidden).
                list.FilterCurrentMonthOnly = true;
                list.FilterSendChanges = true;
                // Expected order: a group header with the short note, then the employee's group
                // header with the address change, then a payment header with the salary line.
                Assert.Equal(new[] { typeof(GroupHeaderDummy), typeof(ShortNoteChange), typeof(GroupHeaderDummy), typeof(AddressChange), typeof(PaymentHeaderDummy), typeof(SalaryChange) },
                    list.ShownChanges.Select(c => c.GetType()));
                // The employee's group header starts with the staff number padded to four digits,
                // 0101 for 101, followed by the name.
                Assert.StartsWith(m_Employee.SalaryNumber.PadLeft(4, '0') + " " + m_Employee.Name, list.ShownChanges[2].Message);
                // Every row gives the grid its columns, whatever kind the first row is.
                PropertyDescriptorCollection columns = ListBindingHelper.GetListItemProperties(list.ShownChanges);
                // Every row, header dummies included, must yield the three grid columns without
                // throwing.
                foreach (Change row in list.ShownChanges)
                    Assert.Null(Record.Exception(() => new[] { "IconNonStatic", "TypeName", "Creator" }.Select(n => columns[n].GetValue(row)).ToList()));

                // An employee without a salary number is grouped all the same.
                object data = typeof(Employee).GetProperty("CurrentDataSet", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Employee);
                // The staff number is cleared in the employee's current data set by reflection and
                // restored in the finally, even if the regrouping throws.
                FieldInfo salaryNumber = data.GetType().GetField("SalaryNumber");
                object number = salaryNumber.GetValue(data);
                salaryNumber.SetValue(data, null);
                try
                {
                    // Setting VisibleChanges rebuilds the list while the number is empty, keeping
                    // only address changes.
                    list.VisibleChanges = new List<ChangeType> { ChangeType.AddressChange };
                }
                finally
                {
                    salaryNumber.SetValue(data, number);
                }
                Assert.Equal(new[] { typeof(GroupHeaderDummy), typeof(AddressChange) }, list.ShownChanges.Select(c => c.GetType()));
                // The missing staff number is shown as 0000.
                Assert.StartsWith("0000 " + m_Employee.Name, list.ShownChanges[0].Message);
                list.FilterNewChanges = true;
                // With FilterNewChanges set, none of these changes remain shown.
                Assert.Empty(list.ShownChanges);
            }
        }

        // With today deciding the category, an earlier month is still judged up to its own end: an
        // employee who enters after it draws no salary in it.
        [Fact]
        public void AnEmployeeEnteringAfterAnEarlierMonthDrawsNoSalaryInIt()
        {
            int year = Lohn24.Instance.CurrentYear, month = Lohn24.Instance.CurrentMonth;
            // January becomes the current month and the entrance becomes 1 February.
            Lohn24.Instance.SetCurrentMonth(year, 1, true);
            m_Employee.Entrance = new DateTime(year, 2, 1);
            Lohn24.Instance.UseCurrentDateForTypeCategory = true;
            try
            {
                // Even with today's date deciding, January ends before the entrance, so the
                // category is NoSalary.
                Assert.Equal(Employee.EmployeeTypeCategory.NoSalary, m_Employee.TypeCategory);
            }
            finally
            {
                // The flag and the month are restored so that later tests see the original period.
                Lohn24.Instance.UseCurrentDateForTypeCategory = false;
                Lohn24.Instance.SetCurrentMonth(year, month, true);
            }
        }

        [Fact]
        public void BulkEntriesAreTransferredOnceIntoSalaryLines()
        {
            int year = Lohn24.Instance.CurrentYear, month = Lohn24.Instance.CurrentMonth;
            Kostenstelle centre = Lohn24.Instance.GetKostenstellen().First();
            // One imported entry: 4 hours of wage type 2100 at 20 with a 25 percent addition,
            // dated the first day of the current month, for the first cost centre.
            Lohn24.Instance.AddBulkEditEntries(new List<BulkEditEntry> { new BulkEditEntry
            {
                Year = year, Month = month, Creator = "SYS", CreationDate = DateTime.Now, Employee = m_Employee, Date = new DateTime(year, month, 1),
                WageType = 2100, Description = "Überstunden", Count = 4, Unit = "Std.", AmountPerUnit = 20, AdditionPercentage = 25, KS = centre, FromImport = true,
            } });

            // The transfer returns the salary lines it made; exactly one is expected.
            SalaryChange line = Assert.Single(Lohn24.Instance.TransferBulkEditEntries(Lohn24.Instance.GetBulkEditEntries(year, month)));
            SalaryChange stored = (SalaryChange)Reload(line);
            Assert.Equal(m_Employee.ID, stored.EmployeeID);
            Assert.Equal(new decimal?[] { 2100, 4, 20, 25 }, new decimal?[] { stored.WageType, stored.Count, stored.AmountPerUnit, stored.AdditionalPercent });
            KSKTPartitionAbsolute part = Assert.Single(stored.KsKt);
            Assert.Equal(centre.ID, part.KS.ID);
            // The single cost centre part carries the amount 100.
            Assert.Equal(100m, part.Amount);

            // The entry now names its salary line and is not transferred again.
            List<BulkEditEntry> after = Lohn24.Instance.GetBulkEditEntries(year, month);
            // The stored entry now holds the salary line's ID, and a second transfer of the
            // reloaded entries makes nothing.
            Assert.Equal(line.ID, Assert.Single(after).TransferChangeID);
            Assert.Empty(Lohn24.Instance.TransferBulkEditEntries(after));
        }

        [Fact]
        public void ANewEmployeeReopensWithItsValues()
        {
            NewEmployeeChange saved;
            using (NewEmployeeForm form = new NewEmployeeForm())
            {
                Fill(form, "textBoxFirstName", "Lena");
                Fill(form, "textBoxName", "Fischer");
                Field<ComboBox>(form, "comboBoxSex").SelectedIndex = 1;
                // The entrance box is found the same way Fill finds a field and is given a date in
                // day.month.year form.
                Field<List<KeyValuePair<Control, string>>>(form, "m_Fields").Single(f => f.Key.Name == "textBoxEntrance").Key.Text = "01.02.2027";
                // Save asks the user to confirm; then it stores what CreateChange makes.
                saved = (NewEmployeeChange)Call(form, "CreateChange");
                Lohn24.Instance.AddChange(saved);
            }

            NewEmployeeChange stored = (NewEmployeeChange)Reload(saved);
            // Index 1 of the sex box is stored as W.
            Assert.Equal(new[] { "Lena", "Fischer", "W" }, new[] { stored.newEmployee.FirstName, stored.newEmployee.Name, stored.newEmployee.Sex });
            Assert.Equal(new DateTime(2027, 2, 1), stored.newEmployee.EntryDate);
            using (NewEmployeeForm form = new NewEmployeeForm())
            {
                // LoadChange must fill the fields back, including index 1 of the sex box.
                form.LoadChange(stored);
                Assert.Equal("Fischer", Text(form, "textBoxName"));
                Assert.Equal("01.02.2027", Text(form, "textBoxEntrance"));
                Assert.Equal(1, Field<ComboBox>(form, "comboBoxSex").SelectedIndex);
            }
        }

        /// <summary>
        /// Looks up a field in the form's m_Fields list by control name; Single fails for an
        /// unknown or repeated name.
        /// </summary>
        static void Fill(NewEmployeeForm form, string name, string text)
        {
            Field<List<KeyValuePair<Control, string>>>(form, "m_Fields").Single(f => f.Key.Name == name).Key.Text = text;
        }

        static string Text(NewEmployeeForm form, string name)
        {
            return Field<List<KeyValuePair<Control, string>>>(form, "m_Fields").Single(f => f.Key.Name == name).Key.Text;
        }
    }
}
