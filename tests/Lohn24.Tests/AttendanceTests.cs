/*
 * Checks absences and attendance times against the sample client's database. Each test logs in as
 * SYS, takes the first employee of the current year, and works on a Monday-to-Wednesday run of
 * February days. Absences are added through the employee and stored with SaveAbsences. The results
 * are compared with the employee's new mergeable change records and with a fresh copy of the
 * employee read from the database. Attendance times go through Lohn24's add, update and remove
 * calls and are read back per year, per month and per day.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Controls.AttendanceControl;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // Absences and attendance times entered as the attendance screen enters them (through the
    // employee and Lohn24) on the sample client (ProgramFolder), and read back from its database.
    public class AttendanceTests
    {
        /// <summary>
        /// The program's current year; the February dates and every database read use it.
        /// </summary>
        readonly int m_Year;
        readonly Employee m_Employee;
        // Monday to Wednesday of the first full week of February: working days without holidays.
        readonly DateTime m_Monday;

        /// <summary>
        /// The employee is whichever comes first in Lohn24's list, so the tests depend on the
        /// sample client's data order.
        /// </summary>
        public AttendanceTests()
        {
            ProgramFolder.Login("SYS");
            m_Year = Lohn24.Instance.CurrentYear;
            m_Employee = Lohn24.Instance.Employees.First();
            // Starts at 2 February and steps forward to the next Monday, so the Monday falls
            // between 2 and 8 February; for example, if 2 February is a Thursday, four steps reach
            // Monday 6 February.
            m_Monday = new DateTime(m_Year, 2, 2);
            while (m_Monday.DayOfWeek != DayOfWeek.Monday)
                m_Monday = m_Monday.AddDays(1);
        }

        /// <summary>
        /// Builds an absence from a start value of 0 to an end value of 1, where the afternoon test
        /// passes 0.5 as the start instead. Only a vacation gets its Value from the employee's own
        /// count of vacation days, which the first test expects to be 3 for Monday to Wednesday.
        /// </summary>
        Absence NewAbsence(AbsenceType type, DateTime start, DateTime end)
        {
            Absence absence = new Absence(type, start, 0, end, 1, null, null);
            if (type == AbsenceType.Vacation)
                absence.Value = m_Employee.GetCalculatedVacationDays(absence);
            return absence;
        }

        /// <summary>
        /// Re-queried on every call so that it reflects the list after each save; the cast to
        /// MergeableChange makes StartDay, EndDay and Days readable.
        /// </summary>
        List<MergeableChange> NewChanges()
        {
            return Lohn24.Instance.Changes.OfType<MergeableChange>()
                .Where(c => c.EmployeeID == m_Employee.ID && c.Status == ChangeStatus.New).ToList();
        }

        /// <summary>
        /// Loads the employee anew from the database for the year instead of using m_Employee, so
        /// the assertions see what was stored; Single fails if the ID is missing or repeated, and
        /// the version output is not used.
        /// </summary>
        List<Absence> StoredAbsences()
        {
            DateTime? version;
            Employee stored = Lohn24.Instance.DB.GetEmployees(m_Year, out version).Single(e => e.ID == m_Employee.ID);
            return stored.AbsenceList.Values.ToList();
        }

        /// <summary>
        /// Formats the type and the day.month range, such as Vacation 02.02.-04.02., so that whole
        /// lists of absences compare as strings.
        /// </summary>
        static string Describe(Absence a)
        {
            return a.Type + " " + a.StartDay.ToString("dd.MM.") + "-" + a.EndDay.ToString("dd.MM.");
        }

        [Fact]
        public void AVacationSplitByAnIllnessAndTheIllnessRemovedLeaveTheirChangeRecordsAndStoredAbsences()
        {
            DateTime tuesday = m_Monday.AddDays(1), wednesday = m_Monday.AddDays(2);
            // The last argument is -1 here, whereas the merge test passes 1 for a continuation of
            // the previous day.
            m_Employee.AddAbsence(NewAbsence(AbsenceType.Vacation, m_Monday, wednesday), true, -1);
            m_Employee.SaveAbsences();

            // Exactly one new change exists: a VacationAddChange that spans all three days and
            // counts 3 days.
            MergeableChange vacation = Assert.IsType<VacationAddChange>(Assert.Single(NewChanges()));
            Assert.Equal(new[] { m_Monday, wednesday }, new[] { vacation.StartDay, vacation.EndDay });
            Assert.Equal(3m, vacation.Days);
            Assert.Equal(new[] { "Vacation " + m_Monday.ToString("dd.MM.") + "-" + wednesday.ToString("dd.MM.") },
                StoredAbsences().Select(Describe));

            // An illness on the middle day cuts the vacation in two.
            m_Employee.AddAbsence(NewAbsence(AbsenceType.Illness, tuesday, tuesday), true, -1);
            // Saving after the illness makes the stored list change shape, which the next
            // assertions check.
            m_Employee.SaveAbsences();
            // Sorted by start day so the comparison does not depend on database order; the
            // vacation is expected as two one-day pieces around Tuesday's illness.
            Assert.Equal(new[] { "Vacation " + m_Monday.ToString("dd.MM.") + "-" + m_Monday.ToString("dd.MM."),
                "Illness " + tuesday.ToString("dd.MM.") + "-" + tuesday.ToString("dd.MM."),
                "Vacation " + wednesday.ToString("dd.MM.") + "-" + wednesday.ToString("dd.MM.") },
                StoredAbsences().OrderBy(a => a.StartDay).Select(Describe));
            // The split is recorded as removing the original three-day vacation, adding two
            // one-day vacations and adding one illness, all still New.
            Assert.Single(NewChanges().OfType<VacationRemoveChange>(), c => c.StartDay == m_Monday && c.EndDay == wednesday);
            Assert.Equal(2, NewChanges().OfType<VacationAddChange>().Count(c => c.Days == 1));
            Assert.Single(NewChanges().OfType<IllnessAddChange>(), c => c.StartDay == tuesday);

            // Removing the status of the illness day leaves the two vacation days.
            m_Employee.RemoveAbsence(tuesday, tuesday);
            m_Employee.SaveAbsences();
            // Removing the illness adds an IllnessRemoveChange for Tuesday; the stored absences
            // then start only on Monday and Wednesday, so two separate vacation days remain.
            Assert.Single(NewChanges().OfType<IllnessRemoveChange>(), c => c.StartDay == tuesday && c.EndDay == tuesday);
            Assert.Equal(new[] { m_Monday, wednesday }, StoredAbsences().Select(a => a.StartDay).OrderBy(d => d));
        }

        [Fact]
        public void AnIllnessContinuedTheNextDayIsMergedIntoOneAbsenceAndOneChangeRecord()
        {
            DateTime tuesday = m_Monday.AddDays(1);
            m_Employee.AddAbsence(NewAbsence(AbsenceType.Illness, m_Monday, m_Monday), true, -1);
            // The day after: the previous illness ends one day before (as the control passes it).
            m_Employee.AddAbsence(NewAbsence(AbsenceType.Illness, tuesday, tuesday), true, 1);
            // With 1 passed for the second day, saving leaves a single stored illness from Monday
            // to Tuesday and a single IllnessAddChange over both days instead of two.
            m_Employee.SaveAbsences();

            Absence illness = Assert.Single(StoredAbsences());
            Assert.Equal(new[] { m_Monday, tuesday }, new[] { illness.StartDay, illness.EndDay });
            MergeableChange change = Assert.IsType<IllnessAddChange>(Assert.Single(NewChanges()));
            Assert.Equal(new[] { m_Monday, tuesday }, new[] { change.StartDay, change.EndDay });
        }

        [Fact]
        public void AnAbsenceFromAnAfternoonOnLeavesNoWorkOnTheFollowingDay()
        {
            DateTime tuesday = m_Monday.AddDays(1);
            // Collects every attendance entry of a day by asking GetAttendance for each of its 24
            // hours.
            Func<DateTime, IEnumerable<Attendance>> worked = day => Enumerable.Range(0, 24).SelectMany(hour => m_Employee.GetAttendance(day, hour));
            // Before the absence, Tuesday has work entries, so the later empty result comes from
            // the absence.
            Assert.NotEmpty(worked(tuesday));
            // The illness starts halfway through Monday (0.5) and ends with all of Tuesday (1); it
            // is not saved, so the check reads the employee's in-memory state.
            m_Employee.AddAbsence(new Absence(AbsenceType.Illness, m_Monday, 0.5m, tuesday, 1, null, null), true, -1);
            Assert.NotEmpty(worked(m_Monday));
            // Monday keeps work before the afternoon, while Tuesday keeps none.
            Assert.Empty(worked(tuesday));
        }

        // A day absence cell given its own colour leaves the colour of the custom absence cells.
        [Fact]
        public void ADayAbsenceCellsColourLeavesTheCustomCellsColour()
        {
            // Both colours are captured first; the finally restores the static day colour so that
            // other tests reading the same static value see it unchanged.
            Color custom = new CellValueCustom().Color, day = CellValueDayAbsenceTime.StaticColor;
            try
            {
                // A day absence cell given Orange reports Orange, while a fresh custom cell still
                // has the colour it had before.
                Assert.Equal(Color.Orange, new CellValueDayAbsenceTime(0, 720, Color.Orange).Color);
                Assert.Equal(custom, new CellValueCustom().Color);
            }
            finally
            {
                CellValueDayAbsenceTime.StaticColor = day;
            }
        }

        [Fact]
        public void AnAbsencesDocumentsAreStoredOnceAndADeletedOneStaysDeleted()
        {
            m_Employee.AddAbsence(NewAbsence(AbsenceType.Illness, m_Monday, m_Monday), true, -1);
            Absence illness = m_Employee.AbsenceList.Values.Single(a => a.StartDay == m_Monday);
            // GetTempFileName creates an empty file; the same path is passed twice to the absence.
            string picture = System.IO.Path.GetTempFileName();
            m_Employee.AddDocumentsToAbsence(illness, new[] { picture, picture });
            // The temp file is deleted before saving; the assertions below compare only the
            // document lists.
            System.IO.File.Delete(picture);
            // The absences saved once more: the database holds their documents once.
            m_Employee.SaveAbsences();
            // After a second save, the database copy lists exactly the same documents as the
            // in-memory absence.
            Assert.Equal(illness.DocumentFiles, Assert.Single(StoredAbsences()).DocumentFiles);

            // The database is compared right after the deletion without another SaveAbsences, and
            // exactly one document must remain on the absence.
            m_Employee.DeleteDocumentFromAbsence(illness.DocumentFiles[0]);
            Assert.Equal(illness.DocumentFiles, Assert.Single(StoredAbsences()).DocumentFiles);
            Assert.Single(illness.DocumentFiles);
        }

        [Fact]
        public void AnAttendanceTimeEnteredChangedAndRemovedIsReadBackFromTheDatabase()
        {
            DateTime day = m_Monday;
            AttendanceTime time = new AttendanceTime();
            // From 8:00 to 9:00 with 1 hour, no pause times and a pause of 0, for the employee and
            // the work activity, marked as a quick entry.
            time.SetValues(day.AddHours(8), day.AddHours(9), 1, null, null, 0, m_Employee.ID, Attendance.ActivityArbeit);
            time.QuickEntry = true;
            Lohn24.Instance.AddAttendanceTime(m_Employee, time, false);
            // Adding the time assigns it a positive database ID.
            Assert.True(time.ID > 0);

            // The time clock's day end: a new record for the same ID, as the quick entry dialog
            // makes it.
            AttendanceTime end = new AttendanceTime();
            // 8:00 to 16:30 is 8.5 hours; the 12:00 to 12:30 pause of 0.5 leaves the 8 hours
            // passed.
            end.SetValues(day.AddHours(8), day.AddHours(16.5), 8, day.AddHours(12), day.AddHours(12.5), 0.5m, m_Employee.ID, Attendance.ActivityArbeit);
            // Reusing the first record's ID: the assertions below expect exactly one stored record
            // with that ID, now holding the day-end values.
            end.ID = time.ID;
            end.QuickEntry = true;
            end.DayEnded = true;
            Lohn24.Instance.UpdateAttendanceTime(m_Employee, end);

            DateTime? version;
            // Single with a predicate fails if the year holds no record, or several records, with
            // this ID.
            AttendanceTime stored = Assert.Single(Lohn24.Instance.DB.GetAttendanceTimeForYear(m_Year, out version), t => t.ID == time.ID);
            Assert.Equal(new DateTime?[] { day.AddHours(8), day.AddHours(16.5), day.AddHours(12), day.AddHours(12.5) },
                new DateTime?[] { stored.FromTime, stored.ToTime, stored.FromTimePause, stored.ToTimePause });
            Assert.True(stored.DayEnded);
            // The month query for February must return only this record.
            Assert.Equal(time.ID, Assert.Single(Lohn24.Instance.DB.GetAttendanceTimeForCurrentMonth(m_Year, day.Month)).ID);
            // The employee's list for the day holds a time equal to the updated one.
            Assert.Equal(end, Assert.Single(m_Employee.GetAttendanceTimeForDay(day)));

            // A second day start of the time clock on that day finds the stored quick entry.
            AttendanceTime again = new AttendanceTime();
            // Saved directly through the database layer; the assertion expects it to take over the
            // existing quick entry's ID instead of getting a new one.
            again.SetValues(day.AddHours(17), day.AddHours(18), 1, null, null, 0, m_Employee.ID, Attendance.ActivityArbeit);
            again.QuickEntry = true;
            Lohn24.Instance.DB.SaveAttendanceTime(again);
            Assert.Equal(time.ID, again.ID);

            // Removing the updated record leaves both the year and the day empty, so the second
            // save made no further record.
            Lohn24.Instance.RemoveAttendanceTime(m_Employee, end);
            Assert.Empty(Lohn24.Instance.DB.GetAttendanceTimeForYear(m_Year, out version));
            Assert.Empty(m_Employee.GetAttendanceTimeForDay(day));
        }
    }
}
