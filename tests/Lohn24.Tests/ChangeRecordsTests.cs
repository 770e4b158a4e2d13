/*
 * Tests that change records survive a save and read-back through the SQLite store, and that
 * absences turn into the right change objects. xUnit builds a new instance for each test, so each
 * test gets its own temporary folder and database, set up in the constructor and removed in
 * Dispose. Layouts pairs a filled change with a check, which the theory runs on the record read
 * back by type. The status test saves short notes with different date combinations. The absence
 * tests go through MergeableChange.CreateMergableChange and ReplaceAbsences; the latter relies on
 * the current month of March 2024 set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Database;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // Change records and absences stored through AdoNetSQLiteDB in a client folder made from the
    // program's template empty.db3 (ProgramFolder), as the program keeps them.
    public class ChangeRecordsTests : IDisposable
    {
        /// <summary>
        /// The folder name ends in a fresh GUID, so tests never share a database file.
        /// </summary>
        readonly string m_Folder;
        readonly AdoNetSQLiteDB m_DB;

        public ChangeRecordsTests()
        {
            ProgramFolder.Prepare();
            // March 2024 makes 2024 the current year, which
            // ReplaceAbsencesReplacesThoseOfTheCurrentYearOnly relies on to leave the 2023
            // vacation alone.
            Lohn24.Instance.SetCurrentMonth(2024, 3, true);
            // The "N" format gives 32 hex digits with no dashes.
            m_Folder = Path.Combine(Path.GetTempPath(), "l24-changes-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Folder);
            m_DB = new AdoNetSQLiteDB(m_Folder);
        }

        public void Dispose()
        {
            // The database is disposed first, so its file is no longer held open when the folder
            // is deleted recursively.
            m_DB.Dispose();
            Directory.Delete(m_Folder, true);
        }

        /// <summary>
        /// The values the theory checks after the read-back come from here: year 2024, month 3,
        /// login "anna", creator person 7, the creation time, and employee 12, which is set
        /// afterwards. The cast throws if the factory's class for the type is not T.
        /// </summary>
        static T New<T>(ChangeType type) where T : Change
        {
            T change = (T)Change.GetNewObject(type, -1, 2024, 3, 0, "Anna Muster", "anna", 7, new DateTime(2024, 3, 1, 9, 30, 0));
            change.EmployeeID = 12;
            return change;
        }

        // One change of each way the Value cells are filled: texts, dates with day parts, a flag
        // kept as text, a nullable flag, a wage line, one JSON object per cell, and the JSON
        // column with the saved form. (Cost centres are looked up in the payroll data, which a
        // client folder made from the template has not got.)
        public static IEnumerable<object[]> Layouts()
        {
            AddressChange address = New<AddressChange>(ChangeType.AddressChange);
            address.Title = "Dr.";
            address.Address1City = "Köln";
            // The apostrophe checks that a quote in a text value is stored and read back
            // unchanged.
            address.EMail = "o'brien@example.org";
            address.Address2Type = Employee.AddressType.HomeAddress;
            yield return new object[] { address, (Action<Change>)(c =>
            {
                AddressChange a = (AddressChange)c;
                // FirstName is never set, so it must read back as null and not as an empty string.
                Assert.Equal(new[] { "Dr.", "Köln", "o'brien@example.org", null }, new[] { a.Title, a.Address1City, a.EMail, a.FirstName });
                Assert.Equal(Employee.AddressType.HomeAddress, a.Address2Type);
            }) };

            VacationAddChange vacation = New<VacationAddChange>(ChangeType.VacationAddChange);
            vacation.StartDay = new DateTime(2024, 3, 4);
            // Fractional day parts and day counts check that decimals such as 0.5 and 4.5 come
            // back exact.
            vacation.StartDayPart = 0.5m;
            vacation.EndDay = new DateTime(2024, 3, 8);
            vacation.EndDayPart = 1;
            vacation.Days = 4.5m;
            yield return new object[] { vacation, (Action<Change>)(c =>
            {
                VacationAddChange v = (VacationAddChange)c;
                Assert.Equal(new DateTime(2024, 3, 4), v.StartDay);
                Assert.Equal(new DateTime(2024, 3, 8), v.EndDay);
                Assert.Equal(new[] { 0.5m, 1m, 4.5m }, new[] { v.StartDayPart, v.EndDayPart, v.Days });
            }) };

            IllnessAddChange illness = New<IllnessAddChange>(ChangeType.IllnessAddChange);
            // Start and end fall on the same day, with only the end part set.
            illness.StartDay = illness.EndDay = new DateTime(2024, 3, 12);
            illness.EndDayPart = 1;
            illness.WasWorkingAtFirstDay = true;
            illness.VisitDoctorDay = new DateTime(2024, 3, 13);
            yield return new object[] { illness, (Action<Change>)(c =>
            {
                IllnessAddChange i = (IllnessAddChange)c;
                Assert.True(i.WasWorkingAtFirstDay);
                Assert.Equal(new DateTime(2024, 3, 13), i.VisitDoctorDay);
            }) };

            ContactDataChange contact = New<ContactDataChange>(ChangeType.ContactDataChange);
            // OnlyEmerg is nullable, so an explicit false must come back as false and not as null.
            contact.OnlyEmerg = false;
            contact.BusinessMobile = "0171 555";
            yield return new object[] { contact, (Action<Change>)(c =>
            {
                ContactDataChange d = (ContactDataChange)c;
                // Assert.Equal is used instead of Assert.False because the value is a bool?, and a
                // null must fail the check.
                Assert.Equal(false, d.OnlyEmerg);
                Assert.Equal("0171 555", d.BusinessMobile);
                Assert.Null(d.EMail);
            }) };

            // The SalaryChange class is made from ChangeType.PaymentChange; the type's name
            // differs from the class's.
            SalaryChange salary = New<SalaryChange>(ChangeType.PaymentChange);
            salary.PaymentID = 7;
            salary.WageType = 1000;
            salary.WageTypeDescription = "Stundenlohn";
            salary.Count = 2.5m;
            salary.AmountPerUnit = 12.34m;
            salary.Recurring = 1;
            salary.FromBulkEdit = true;
            yield return new object[] { salary, (Action<Change>)(c =>
            {
                SalaryChange s = (SalaryChange)c;
                Assert.Equal(new int?[] { 7, 1000, 1 }, new int?[] { s.PaymentID, s.WageType, s.Recurring });
                // AdditionalPercent was never set and must read back null. FromLohnJornal was
                // never set and must read back false.
                Assert.Equal(new decimal?[] { 2.5m, 12.34m, null }, new[] { s.Count, s.AmountPerUnit, s.AdditionalPercent });
                Assert.True(s.FromBulkEdit);
                Assert.False(s.FromLohnJornal);
            }) };

            ChildrenInfoChange children = New<ChildrenInfoChange>(ChangeType.ChildrenInfoChange);
            // Two children are added in a known order; the check expects Lea before Ben, so the
            // list order must survive the JSON cell.
            children.m_List.Add(new ChildrenInfoChangeJson { Name = "Muster", Vorname = "Lea" });
            children.m_List.Add(new ChildrenInfoChangeJson { Name = "Muster", Vorname = "Ben" });
            yield return new object[] { children, (Action<Change>)(c =>
                Assert.Equal(new[] { "Lea", "Ben" }, ((ChildrenInfoChange)c).m_List.Select(k => k.Vorname))) };

            NewEmployeeChange newEmployee = New<NewEmployeeChange>(ChangeType.NewEmployeeChange);
            newEmployee.Name = "Neu";
            newEmployee.FirstName = "Nina";
            // The check reads this value back through Mobile, so Phone2 and Mobile give the same
            // stored value for this class.
            newEmployee.Phone2 = "0160 1";
            newEmployee.SavedXML = "<ArrayOfNewEmployeeXMLHelper />";
            yield return new object[] { newEmployee, (Action<Change>)(c =>
            {
                NewEmployeeChange n = (NewEmployeeChange)c;
                Assert.Equal(new[] { "Neu", "Nina", "0160 1" }, new[] { n.Name, n.FirstName, n.Mobile });
                Assert.Equal("<ArrayOfNewEmployeeXMLHelper />", n.SavedXML);
            }) };
        }

        [Theory]
        [MemberData(nameof(Layouts))]
        public void ASavedChangeIsReadBackByItsType(Change saved, Action<Change> check)
        {
            // The check below compares saved.ID with the ID read back, so saving must leave the
            // stored ID on the object itself.
            m_DB.SaveChangeAsNew(saved);

            // The database is fresh, so exactly one change of this type exists; Assert.Single
            // fails on zero or on several.
            Change read = Assert.Single(m_DB.GetChanges(false, saved.Type));
            // The exact type is required, so reading must choose the subclass from the stored
            // change type.
            Assert.IsType(saved.GetType(), read);
            Assert.Equal(saved.ID, read.ID);
            Assert.Equal(new object[] { 2024, 3, "anna", 7, 12, new DateTime(2024, 3, 1, 9, 30, 0) },
                new object[] { read.Year, read.Month, read.CreatorLogin, read.CreatorPersonID, read.EmployeeID, read.CreationDate });
            check(read);
        }

        [Fact]
        public void TheStatusFollowsTheDatesAndOnlySentChangesCanBeDone()
        {
            DateTime day = new DateTime(2024, 3, 20);
            // Each note's Message serves as its key. Every later date is set only together with
            // the earlier ones, giving the four states in order.
            Save("new", null, null, null);
            Save("sent", day, null, null);
            Save("received", day, day.AddDays(1), null);
            Save("deleted", day, day.AddDays(1), day.AddDays(2));

            // GetChanges(true) includes deleted changes; the next assertion shows that
            // GetChanges(false) leaves them out.
            Dictionary<string, ChangeStatus> status = m_DB.GetChanges(true).ToDictionary(c => c.Message, c => c.Status);
            Assert.Equal(ChangeStatus.New, status["new"]);
            Assert.Equal(ChangeStatus.Send, status["sent"]);
            Assert.Equal(ChangeStatus.Received, status["received"]);
            Assert.Equal(ChangeStatus.Deleted, status["deleted"]);
            Assert.DoesNotContain("deleted", m_DB.GetChanges(false).Select(c => c.Message));
            // Of the four notes, only the one that was sent but never received counts as doneable.
            Assert.Equal("sent", Assert.Single(m_DB.GetDoneableChanges()).Message);
        }

        /// <summary>
        /// DoneDate copies the received date, so a note has either both dates or neither.
        /// </summary>
        void Save(string message, DateTime? sent, DateTime? received, DateTime? deleted)
        {
            ShortNoteChange note = New<ShortNoteChange>(ChangeType.ShortNoteChange);
            note.Message = message;
            note.SendDate = sent;
            note.ReceivedDate = received;
            note.DoneDate = received;
            note.DeleteDate = deleted;
            m_DB.SaveChangeAsNew(note);
        }

        /// <summary>
        /// VacationPlanned is expected to give no change at all. ProfessionalSchool, like Custom,
        /// gives a custom-absence change that carries the state code.
        /// </summary>
        [Theory]
        [InlineData(AbsenceType.Illness, null, AddOrRemove.Remove, typeof(IllnessRemoveChange))]
        [InlineData(AbsenceType.Vacation, null, AddOrRemove.Add, typeof(VacationAddChange))]
        [InlineData(AbsenceType.Vacation, null, AddOrRemove.Remove, typeof(VacationRemoveChange))]
        [InlineData(AbsenceType.Custom, "SU", AddOrRemove.Add, typeof(CustomAbsenceAddChange))]
        [InlineData(AbsenceType.ProfessionalSchool, "BS", AddOrRemove.Remove, typeof(CustomAbsenceRemoveChange))]
        [InlineData(AbsenceType.VacationPlanned, null, AddOrRemove.Add, null)]
        public void AnAbsenceBecomesTheChangeOfItsKind(AbsenceType type, string state, AddOrRemove direction, Type expected)
        {
            // The absence runs from 6 May, half day, to 8 May, full day, for 2.5 days; the change
            // must take year 2024 and month 5 from the start day.
            Absence absence = new Absence(type, new DateTime(2024, 5, 6), 0.5m, new DateTime(2024, 5, 8), 1, 2.5m, null);
            absence.LohnAbsenceState = state;

            MergeableChange change = MergeableChange.CreateMergableChange(absence, 12, direction);

            if (expected == null)
            {
                Assert.Null(change);
                return;
            }
            Assert.IsType(expected, change);
            Assert.Equal(new object[] { 12, 2024, 5, new DateTime(2024, 5, 6), 0.5m, new DateTime(2024, 5, 8), 1m, 2.5m },
                new object[] { change.EmployeeID, change.Year, change.Month, change.StartDay, change.StartDayPart, change.EndDay, change.EndDayPart, change.Days });
            // Only custom-absence changes carry the state, so only they are checked against it.
            if (change is CustomAbsenceChange)
                Assert.Equal(state, ((CustomAbsenceChange)change).AbsenceState);
        }

        [Fact]
        public void AnIllnessTakesItsFirstDayDoctorVisitAndAccountantMemoAlong()
        {
            // A one-day illness with start part 0.5 and no day count; the change is expected to
            // report 0.5 total days.
            Absence absence = new Absence(AbsenceType.Illness, new DateTime(2024, 5, 6), 0.5m, new DateTime(2024, 5, 6), 1, null, null);
            absence.FirstDayAtWorkIllness = true;
            absence.VisitDoctorDay = new DateTime(2024, 5, 7);
            absence.Memo = "AU folgt";

            IllnessAddChange add = (IllnessAddChange)MergeableChange.CreateMergableChange(absence, 12, AddOrRemove.Add);
            Assert.True(add.WasWorkingAtFirstDay);
            Assert.Equal(new DateTime(2024, 5, 7), add.VisitDoctorDay);
            Assert.Null(add.Message);
            // The Replace makes the check independent of the culture's decimal separator.
            Assert.Equal("0.5", add.GetTotalDays().Replace(',', '.'));

            absence.MemoForAccountant = true;
            Assert.Equal("AU folgt", MergeableChange.CreateMergableChange(absence, 12, AddOrRemove.Remove).Message);
        }

        [Fact]
        public void ReplacingAbsencesReplacesThoseOfTheCurrentYearOnly()
        {
            // Employee 1 starts with an illness in March 2024 and a vacation in December 2023.
            // Employee 2 gets an illness on 1 March 2024.
            m_DB.ReplaceAbsences(1, List(
                new Absence(AbsenceType.Illness, new DateTime(2024, 3, 4), 0, new DateTime(2024, 3, 6), 1, null, null),
                new Absence(AbsenceType.Vacation, new DateTime(2023, 12, 27), 0, new DateTime(2023, 12, 29), 1, 3, null)));
            m_DB.ReplaceAbsences(2, List(new Absence(AbsenceType.Illness, new DateTime(2024, 3, 1), 0, new DateTime(2024, 3, 1), 1, null, null)));
            // The employee's list as it stands in 2024 (the current year): the illness is gone.
            m_DB.ReplaceAbsences(1, List(new Absence(AbsenceType.Vacation, new DateTime(2024, 3, 18), 0, new DateTime(2024, 3, 19), 0.5m, 1.5m, new List<string> { "Vacation_0_0.pdf.dat" })));

            // For employee 1 in March 2024, only the replacing vacation is left. Its ID holds the
            // absence type as an int.
            DayAbsenceInfo vacation = Assert.Single(m_DB.GetAbsenceForCurrentMonth(2024, 3), a => a.EmployeeID == 1);
            Assert.Equal((int)AbsenceType.Vacation, vacation.ID);
            Assert.Equal(new DateTime(2024, 3, 18), vacation.From);
            Assert.Equal(new DateTime(2024, 3, 19), vacation.To);
            // The start part 0 and the end part 0.5 come back as they were given.
            Assert.Equal(new[] { 0m, 0.5m }, new[] { vacation.StartDayPart, vacation.EndDayPart });
            // Replacing employee 1's list leaves employee 2's absence untouched.
            Assert.Single(m_DB.GetAbsenceForCurrentMonth(2024, 3), a => a.EmployeeID == 2);
            // The 2023 vacation is outside the current year, so it survives the replacement.
            Assert.Single(m_DB.GetAbsenceForCurrentYear(2023), a => a.EmployeeID == 1);
        }

        static SortedList<DateTime, Absence> List(params Absence[] absences)
        {
            SortedList<DateTime, Absence> list = new SortedList<DateTime, Absence>();
            foreach (Absence absence in absences)
                list.Add(absence.StartDay.AddMinutes((double)(60 * absence.StartDayPart)), absence);
            return list;
        }
    }
}
