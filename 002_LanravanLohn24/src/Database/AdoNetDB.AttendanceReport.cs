/*
 * Builds a DataSet for an attendance report and reads some lookup values from the application's
 * SQL databases. CreateAttendanceTimeDataSet walks each employee day by day through the requested
 * range. For each date it combines prefetched AttendanceTime rows, per-day absence intervals,
 * holiday lookups and the employee's weekly working hours into one row, and it carries a running
 * vacation balance whose month start and end values are attached to the rows afterwards. It
 * switches the application's current month while it runs, puts it back before returning, and calls
 * EnsureAttendanceIndexes first so the per-employee queries can use an index. GetCondition and
 * GetEmployeeType keep dictionaries read from konstanten.db3 behind locks and rebuild them
 * whenever that file's last write time changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// Produces two tables: EmployeeAttendanceTime, with one row per employee per walked date,
        /// and EmployeeTable, with one row per employee holding the starting vacation balance.
        /// withAbsence adds vacation and illness entries and the running balance. hoursOnly reports
        /// absences in hours instead of day fractions and moves hours worked on holidays into the
        /// Holiday column. withHoliday keeps time slots and Hours on holidays and lets absences on
        /// holidays be counted.
        /// </summary>
        public override DataSet CreateAttendanceTimeDataSet(List<Employee> empList, DateTime from, DateTime to, bool withAbsence, bool hoursOnly, bool withHoliday)
        {
            var year = Lohn24.Instance.CurrentYear;
            var currentMonth = Lohn24.Instance.CurrentMonth;
            // Switches the application to December of the end year while the report is built; the
            // year and month saved just above are restored right before the return.
            Lohn24.Instance.SetCurrentMonth(to.Year, 12, true);

            var set = new DataSet();
            // Each date has at most two time slots, From1/To1/Art1 and From2/To2/Art2, and the Art
            // columns hold "FT" for holiday entries or an empty string. Vacation, Illness and
            // Holiday hold day fractions or hours depending on hoursOnly, SollHours holds the
            // planned hours for the weekday and IstHours holds the recorded hours plus absences.
            var employeeAttendanceTable = new DataTable("EmployeeAttendanceTime");
            employeeAttendanceTable.Columns.Add("EmployeeID", typeof(int));
            employeeAttendanceTable.Columns.Add("EmployeeName", typeof(string));
            employeeAttendanceTable.Columns.Add("ID", typeof(int));
            employeeAttendanceTable.Columns.Add("Date", typeof(DateTime));
            employeeAttendanceTable.Columns.Add("From1", typeof(DateTime));
            employeeAttendanceTable.Columns.Add("To1", typeof(DateTime));
            employeeAttendanceTable.Columns.Add("Art1", typeof(string));
            employeeAttendanceTable.Columns.Add("From2", typeof(DateTime));
            employeeAttendanceTable.Columns.Add("To2", typeof(DateTime));
            employeeAttendanceTable.Columns.Add("Art2", typeof(string));
            employeeAttendanceTable.Columns.Add("Lunch", typeof(decimal));
            employeeAttendanceTable.Columns.Add("Hours", typeof(decimal));
            employeeAttendanceTable.Columns.Add("Holiday", typeof(decimal));
            employeeAttendanceTable.Columns.Add("Vacation", typeof(decimal));
            employeeAttendanceTable.Columns.Add("Illness", typeof(decimal));
            employeeAttendanceTable.Columns.Add("RestVacation", typeof(decimal));
            employeeAttendanceTable.Columns.Add("RestVacationStartMonth", typeof(decimal));
            employeeAttendanceTable.Columns.Add("RestVacationEndMonth", typeof(decimal));
            employeeAttendanceTable.Columns.Add("SollHours", typeof(decimal));
            employeeAttendanceTable.Columns.Add("IstHours", typeof(decimal));

            // One summary row per employee; RestVacation here is the balance before the day walk
            // subtracts the vacation days that fall inside the range.
            var employeeTable = new DataTable("EmployeeTable");
            employeeTable.Columns.Add("EmployeeID", typeof(int));
            employeeTable.Columns.Add("EmployeeName", typeof(string));
            employeeTable.Columns.Add("RestVacation", typeof(decimal));

            using (var conLohn24 = OpenConnection("lohn24"))
            {
                // Make sure the attendance tables are indexed before we run the lookups below.
                EnsureAttendanceIndexes(conLohn24);
                using (var cmd = GetNewCommandObject())
                {
                    cmd.Connection = conLohn24;
                    cmd.CommandType = CommandType.Text;

                    // Holidays for every calendar year the range touches are loaded once, before
                    // the employee loop.
                    var holidaysByYear = new Dictionary<int, Holidays>();
                    for (int year1 = from.Year; year1 <= to.Year; year1++)
                    {
                        holidaysByYear[year1] = Holidays.GetInstance(year1);
                    }

                    // Each employee is processed completely, from the vacation balance to the
                    // finished rows, before the next one starts; the same command object is reused
                    // with a new CommandText for every query.
                    foreach (var e in empList)
                    {
                        var row6 = employeeTable.NewRow();
                        row6["EmployeeName"] = e.Name;
                        row6["EmployeeID"] = e.ID;

                        // Holds month numbers only, without a year, that have absences or
                        // attendance data; the day loop skips months outside this set, and those
                        // months get no rows.
                        HashSet<int> monthsToProcess = new HashSet<int>();
                        decimal restVacation = 0;
                        // Without withAbsence the balance stays 0 in every row of this employee.
                        if (withAbsence)
                        {
                            decimal takenTotal = 0;
                            foreach (KeyValuePair<DateTime, Absence> kp in e.AbsenceList)
                            {
                                monthsToProcess.Add(kp.Value.StartDay.Month);
                                monthsToProcess.Add(kp.Value.EndDay.Month);
                                if (kp.Value.Type == AbsenceType.Vacation)
                                {
                                    Absence a = kp.Value;
                                    if (a.StartDay.Month >= from.Month)
                                        takenTotal += e.GetCalculatedVacationDays(a);
                                }
                            }
                            // takenTotal adds back the vacation of absences starting in or after
                            // from's month, because the day walk subtracts those days again one by
                            // one. Example: 30 allowed and 12 taken in total, 5 of them starting
                            // from from.Month on, gives a starting balance of 30 - (12 - 5) = 23.
                            restVacation = e.VacationDaysAllowed - (e.VacationDaysTakenTotal - takenTotal);
                        }
                        row6["RestVacation"] = restVacation;
                        employeeTable.Rows.Add(row6);
                        // dayToCheck advances one day at a time, or jumps a whole month across
                        // months not in monthsToProcess.
                        DateTime dayToCheck = from;
                        var dateRowAttendance = new SortedDictionary<DateTime, DataRow>();   // Rows for (worked groups) and holidays not worked

                        // Adds every month number in which the employee has attendance or
                        // day-absence records in any year, using SQLite's strftime; null results
                        // and numbers outside 1 to 12 are ignored.
                        cmd.CommandText = "SELECT DISTINCT CAST(strftime('%m', DayAttendance) AS INTEGER) AS M FROM AttendanceTime WHERE Employee_ID = " + GetSqlInt32Null(e.ID)
                            + " UNION "
                            + "SELECT DISTINCT CAST(strftime('%m', DayAbs) AS INTEGER) FROM DayAbsenceInfo WHERE EmployeeID = " + GetSqlInt32Null(e.ID);
                        using (var reader = cmd.ExecuteReader())
                            while (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {
                                    int monthNum = Convert.ToInt32(reader.GetValue(0));
                                    if (monthNum >= 1 && monthNum <= 12)
                                        monthsToProcess.Add(monthNum);
                                }
                            }

                        // Prefetch attendance rows for this employee in the full range,
                        // grouped by their StartTime Date. Avoids re-running a per-day
                        // SELECT inside the day loop below.
                        var attendanceRowsByDate = new Dictionary<DateTime, List<AttendanceRangeRow>>();
                        // ORDER BY DayAttendance, ID fixes the order inside each day's bucket,
                        // which decides which record becomes the first slot and supplies the row's
                        // ID.
                        cmd.CommandText = "SELECT ID, DayAttendance, FromTime, ToTime, Hours, LunchHour FROM AttendanceTime WHERE Employee_ID = " + GetSqlInt32Null(e.ID) +
                            " AND DayAttendance BETWEEN " + GetSqlDateTime(from) + " AND " + GetSqlDateTime(to) +
                            " ORDER BY DayAttendance, ID";
                        using (var reader2 = cmd.ExecuteReader())
                            while (reader2.Read())
                            {
                                // The bucket key is the date part only, so all records of one day
                                // share a list, and the day loop looks them up with
                                // dayToCheck.Date.
                                DateTime day = GetDateTime(reader2, 1);
                                DateTime startDate = day.Date;
                                List<AttendanceRangeRow> bucket;
                                if (!attendanceRowsByDate.TryGetValue(startDate, out bucket))
                                {
                                    bucket = new List<AttendanceRangeRow>();
                                    attendanceRowsByDate[startDate] = bucket;
                                }
                                // AttendanceRangeRow is filled field by field without new, so it
                                // is a value type and each Add stores its own copy.
                                AttendanceRangeRow row;
                                row.Id = GetInt32(reader2, 0);
                                row.DayAttendance = GetDateTime(reader2, 1);
                                row.FromTime = GetDateTime(reader2, 2);
                                row.ToTime = GetDateTime(reader2, 3);
                                row.Hours = GetDecimalNull(reader2, 4);
                                row.LunchHour = GetDecimalNull(reader2, 5);
                                bucket.Add(row);
                            }

                        // month and monthYear track the month the walk is currently in, for the
                        // balance markers below.
                        var month = dayToCheck.Month;
                        var monthYear = dayToCheck.Year;
                        var restVacationSum = new Dictionary<string, decimal>();
                        while (dayToCheck.Date <= to.Date)
                        {
                            // When the loop enters a new month, the balance reached so far is
                            // stored as the end value of the month just left. Keys are "E" or "S"
                            // plus the year and a two-digit month, for example "E202403" and "S202404".
                            if (dayToCheck.Date.Month != month)
                            {
                                restVacationSum.Add("E" + monthYear + month.ToString("00"), restVacation);
                                month = dayToCheck.Month;
                                monthYear = dayToCheck.Year;
                            }
                            if (dayToCheck.Date.Month == month && dayToCheck.Date.Day == 1)
                            {
                                restVacationSum.Add("S" + monthYear + month.ToString("00"), restVacation);
                            }
                            // The step goes to the 1st of the following month, so the
                            // start-of-month marker is still written for the following month.
                            if (!monthsToProcess.Contains(dayToCheck.Month))
                            {
                                // Example: 2024-03-17 becomes 2024-03-01 and then 2024-04-01, so
                                // the next pass lands on the 1st and writes the start marker.
                                dayToCheck = dayToCheck.AddDays(1 - dayToCheck.Day).AddMonths(1);
                                continue;
                            }

                            // Calculate the work hours of this employee for this day
                            var workingHours = e.WorkingHoursList.Where(wh => wh.Weekday == dayToCheck.DayOfWeek).FirstOrDefault();
                            decimal hoursCurrentEmployee = 0;
                            if (workingHours != null)
                            {
                                // Starts from the weekday's configured hours, which are replaced
                                // by the shift length minus the pause when both pause times are
                                // set. Example: 08:00 to 17:00 with a pause from 12:00 to 13:00
                                // gives 9 - 1 = 8 hours.
                                hoursCurrentEmployee = Convert.ToDecimal(e.HoursPerDaysLOHN[workingHours.Weekday]);

                                var wt2 = workingHours.EndTime - workingHours.StartTime; // TimeSpan is a struct
                                if(workingHours.PauseEndTime != null && workingHours.PauseStartTime != null)
                                {
                                    var pauseTime = workingHours.PauseEndTime - workingHours.PauseStartTime;
                                    var wt = wt2 - pauseTime;
                                    // Subtracting nullable values gives a nullable TimeSpan, hence
                                    // the null check before the cast.
                                    if (wt != null)
                                    {
                                        wt2 = (TimeSpan)wt;
                                        hoursCurrentEmployee = Convert.ToDecimal(wt2.TotalHours);
                                    }
                                }
                            }

                            Holidays hd;
                            if (!holidaysByYear.TryGetValue(dayToCheck.Year, out hd))
                            {
                                hd = Holidays.GetInstance(dayToCheck.Year);
                                holidaysByYear[dayToCheck.Year] = hd;
                            }
                            // These locals collect the day's values; row stays null until an
                            // attendance record or an absence interval creates it.
                            DataRow row = null;
                            decimal lunch = 0;
                            decimal hours = 0;
                            DateTime? fromTime1 = null;
                            DateTime? toTime1 = null;
                            DateTime? fromTime2 = null;
                            DateTime? toTime2 = null;

                            List<AttendanceRangeRow> attRows;
                            if (attendanceRowsByDate.TryGetValue(dayToCheck.Date, out attRows))
                            {
                                // The first record of the day creates the row and sets ID and slot
                                // 1. Each later record adds its hours and lunch and overwrites
                                // slot 2, so with three or more records slot 2 shows only the last
                                // one.
                                foreach (AttendanceRangeRow arow in attRows)
                                {
                                    AttendanceRangeRow reader2Row = arow;
                                    if (row != null)
                                    {
                                        hours += reader2Row.Hours ?? 0;
                                        lunch += reader2Row.LunchHour ?? 0;
                                        row["Lunch"] = lunch;
                                        // On a holiday in hours mode the worked hours go to
                                        // Holiday, and the slot and Hours are filled only when
                                        // withHoliday is set; otherwise the slot locals stay null
                                        // and the recalculation below skips them.
                                        if (hoursOnly && hd.isHoliday(dayToCheck.Date))
                                        {
                                            row["Holiday"] = hours; ;
                                            if (withHoliday)
                                            {
                                                row["From2"] = fromTime2 = reader2Row.FromTime;
                                                row["To2"] = toTime2 = reader2Row.ToTime;
                                                row["Art2"] = "FT";
                                                row["Hours"] = hours;
                                            }
                                        }
                                        else
                                        {
                                            row["From2"] = fromTime2 = reader2Row.FromTime;
                                            row["To2"] = toTime2 = reader2Row.ToTime;
                                            row["Art2"] = "";
                                            row["Hours"] = hours;
                                        }
                                    }
                                    else
                                    {
                                        lunch = 0;
                                        hours = 0;
                                        row = employeeAttendanceTable.NewRow();
                                        row["ID"] = reader2Row.Id;
                                        row["EmployeeName"] = e.Name;
                                        row["EmployeeID"] = e.ID;
                                        row["Date"] = dayToCheck;
                                        hours += reader2Row.Hours ?? 0;
                                        lunch += reader2Row.LunchHour ?? 0;
                                        row["Lunch"] = lunch;
                                        if (hoursOnly && hd.isHoliday(dayToCheck.Date))
                                        {
                                            row["Holiday"] = hours;
                                            if (withHoliday)
                                            {
                                                row["From1"] = fromTime1 = reader2Row.FromTime;
                                                row["To1"] = toTime1 = reader2Row.ToTime;
                                                row["Art1"] = "";
                                                row["Hours"] = hours - lunch;
                                            }
                                        }
                                        else
                                        {
                                            row["From1"] = fromTime1 = reader2Row.FromTime;
                                            row["To1"] = toTime1 = reader2Row.ToTime;
                                            row["Art1"] = "";
                                            row["Hours"] = hours - lunch;
                                        }
                                    }
                                }
                            }

                            // Keep the earlier of the two time ranges in the first slot
                            if (fromTime1 != null && fromTime2 != null && ((DateTime)fromTime1).Hour > ((DateTime)fromTime2).Hour)
                            {
                                DateTime? tmp = fromTime1;
                                fromTime1 = fromTime2;
                                fromTime2 = tmp;
                                tmp = toTime1;
                                toTime1 = toTime2;
                                toTime2 = tmp;
                            }
                            // Each absence interval of the day can widen a slot. When CompareTime
                            // places the slot start between the interval's From and To, the start
                            // moves to From, and when it places the slot end inside the interval,
                            // the end moves to To. Example: slot 09:00 to 12:00 with interval
                            // 08:00 to 10:00 becomes 08:00 to 12:00. A day with intervals but no
                            // attendance still gets a row here.
                            foreach (DayAbsenceInfo dai in e.GetDayAbsenceInfo(dayToCheck))
                            {
                                if (row == null)
                                {
                                    row = employeeAttendanceTable.NewRow();
                                    row["EmployeeName"] = e.Name;
                                    row["EmployeeID"] = e.ID;
                                    row["Date"] = dayToCheck;
                                }
                                if (fromTime1 != null)
                                {
                                    if (Util.CompareTime(dai.From, (DateTime)fromTime1) <= 0 && Util.CompareTime(dai.To, (DateTime)fromTime1) >= 0)
                                    {
                                        fromTime1 = dai.From;
                                    }
                                    if (Util.CompareTime(dai.To, (DateTime)toTime1) >= 0 && Util.CompareTime(dai.From, (DateTime)toTime1) <= 0)
                                    {
                                        toTime1 = dai.To;
                                    }
                                }
                                if (fromTime2 != null)
                                {
                                    if (Util.CompareTime(dai.From, (DateTime)fromTime2) <= 0 && Util.CompareTime(dai.To, (DateTime)fromTime2) >= 0)
                                    {
                                        fromTime2 = dai.From;
                                    }
                                    if (Util.CompareTime(dai.To, (DateTime)toTime2) >= 0 && Util.CompareTime(dai.From, (DateTime)toTime2) <= 0)
                                    {
                                        toTime2 = dai.To;
                                    }
                                }
                            }
                            if (fromTime1 != null)
                            {
                                // Hours are recalculated from the slot clock times, replacing the
                                // summed record hours, as hour difference plus minute difference
                                // over 60. Example: 08:15 to 12:45 gives 4 + 30/60 = 4.5.
                                hours = ((DateTime)toTime1).Hour - ((DateTime)fromTime1).Hour + Convert.ToDecimal(((DateTime)toTime1).Minute - ((DateTime)fromTime1).Minute) / 60;
                                row["From1"] = fromTime1;
                                row["To1"] = toTime1;
                            }
                            if (fromTime2 != null)
                            {
                                decimal h = hours;
                                // Example: slots 08:00 to 12:00 and 13:00 to 17:30 give 4 + 4.5 =
                                // 8.5 hours before lunch is taken off.
                                hours = h + (Convert.ToDecimal(((DateTime)toTime2).Hour - ((DateTime)fromTime2).Hour + Convert.ToDecimal(((DateTime)toTime2).Minute - ((DateTime)fromTime2).Minute) / 60));
                                row["From2"] = fromTime2;
                                row["To2"] = toTime2;
                            }

                            if (row != null)
                            {
                                // Lunch comes off here, so the example above with 0.5 lunch shows
                                // 8; a zero result leaves the column as it was.
                                var h = hours - lunch;
                                if (hoursOnly && hd.isHoliday(dayToCheck.Date))
                                {
                                    if (h != 0)
                                        row["Holiday"] = h;

                                    if (withHoliday)
                                        row["Hours"] = h;
                                }
                                else
                                {
                                    if (h != 0)
                                        row["Hours"] = h;
                                }
                                row["RestVacation"] = restVacation;
                            }

                            if (row != null)
                            {
                                // Each row reaching this point is stored under its date with Add;
                                // the absence step below replaces it through the indexer rather
                                // than adding a second entry.
                                row["SollHours"] = hoursCurrentEmployee;
                                var hIst = hours - lunch;
                                row["IstHours"] = hIst;
                                dateRowAttendance.Add(dayToCheck.Date, row);
                            }
                            // Reset so that the absence step starts without a row unless it finds
                            // the one already stored.
                            row = null;

                            if (withAbsence)
                            {
                                // Amounts to withHoliday || !isHoliday: absences on holidays are
                                // counted only when withHoliday is set.
                                if (withHoliday || (!withHoliday && !hd.isHoliday(dayToCheck)))
                                {
                                    if (e.GetAbsences(dayToCheck).Count > 0)
                                    {
                                        // An existing attendance row for the date is extended, so
                                        // time slots and absences end up in one row.
                                        if (dateRowAttendance.ContainsKey(dayToCheck.Date))
                                            row = dateRowAttendance[dayToCheck.Date];
                                        else
                                        {
                                            row = employeeAttendanceTable.NewRow();
                                            row["EmployeeName"] = e.Name;
                                            row["EmployeeID"] = e.ID;
                                            row["Date"] = dayToCheck;
                                        }
                                        foreach (var abs in e.GetAbsences(dayToCheck))
                                        {
                                            if (abs.Type == AbsenceType.Vacation
                                                || abs.Type == AbsenceType.VacationPlanned)
                                            {
                                                // break leaves the whole absence loop, so on a
                                                // non-working day no later absence of that date,
                                                // illness included, is counted.
                                                if (!e.HasToWork(dayToCheck))
                                                    break;
                                                var vacDays = 0m;
                                                // Day fraction: a first day is half when
                                                // StartDayPart is nonzero, a middle day is whole,
                                                // and a last day is half when EndDayPart is 0.5. A
                                                // one-day absence is half if either part says so.
                                                // Example: StartDayPart 0 and EndDayPart 0.5 on the
                                                // same date give 0.5.
                                                if (abs.StartDay.Date == dayToCheck.Date)
                                                {
                                                    vacDays = abs.StartDayPart != 0 ? 0.5m : 1;
                                                    if (vacDays == 1 && abs.EndDay.Date == dayToCheck.Date)
                                                        vacDays = abs.EndDayPart == 0.5m ? 0.5m : 1;
                                                }
                                                else if (abs.StartDay.Date < dayToCheck.Date && abs.EndDay.Date > dayToCheck.Date)
                                                {
                                                    vacDays = 1;
                                                }
                                                else if (abs.EndDay.Date == dayToCheck.Date)
                                                {
                                                    vacDays = abs.EndDayPart == 0.5m ? 0.5m : 1;
                                                }

                                                // The day fraction is kept separately because
                                                // vacDays may be turned into hours below.
                                                var vacDayFraction = vacDays;
                                                if (hoursOnly)
                                                {
                                                    {
                                                        // Hours mode replaces the fraction with the shift
                                                        // length minus the pause, halved for a half day. The
                                                        // value stays 0 when there is no working-hours entry
                                                        // or no pause times, and then no Vacation value is
                                                        // written. Example: 08:00 to 16:30 with a 30 minute
                                                        // pause gives 8 hours, or 4 for a half day.
                                                        var isHalfDay = vacDays < 1 && vacDays > 0;
                                                        vacDays = 0;
                                                        if (workingHours != null)
                                                        {
                                                            var wt2 = workingHours.EndTime - workingHours.StartTime; // TimeSpan is a struct
                                                            if (workingHours.PauseEndTime != null && workingHours.PauseStartTime != null)
                                                            {
                                                                var pauseTime = workingHours.PauseEndTime - workingHours.PauseStartTime;
                                                                var wt = wt2 - pauseTime;
                                                                if (wt != null)
                                                                {
                                                                    if (isHalfDay)
                                                                    {
                                                                        wt2 = (TimeSpan)wt;
                                                                        vacDays = Convert.ToDecimal(wt2.TotalHours / 2);
                                                                    }
                                                                    else
                                                                    {
                                                                        wt2 = (TimeSpan)wt;
                                                                        vacDays = Convert.ToDecimal(wt2.TotalHours);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (vacDays > 0)
                                                {
                                                    row["Vacation"] = vacDays;
                                                }

                                                // The balance drops by the day fraction, also in
                                                // hours-only mode.
                                                restVacation -= vacDayFraction;
                                            }
                                            // Illness counts only on days the employee has to
                                            // work; unlike vacation, the first day of a one-day
                                            // illness does not look at EndDayPart.
                                            if (abs.Type == AbsenceType.Illness
                                                && e.HasToWork(dayToCheck))
                                            {
                                                decimal IllnessDays = 0;
                                                if (abs.StartDay.Date == dayToCheck.Date)
                                                {
                                                    IllnessDays = abs.StartDayPart != 0 ? (decimal)0.5 : 1;
                                                }
                                                else if (abs.StartDay.Date < dayToCheck.Date && abs.EndDay.Date > dayToCheck.Date)
                                                {
                                                    IllnessDays = 1;
                                                }
                                                else if (abs.EndDay.Date == dayToCheck.Date)
                                                {
                                                    IllnessDays = (decimal)(abs.EndDayPart == 0.5m ? 0.5m : 1);
                                                }

                                                // In hours mode the day fraction is dropped and the
                                                // hours come from the shift, so a half illness day
                                                // counts as the full shift length minus the pause.
                                                if (hoursOnly)
                                                {
                                                    IllnessDays = 0;
                                                    if (workingHours != null)
                                                    {
                                                        if (abs.FirstDayAtWorkIllness && abs.StartDay.Date == dayToCheck.Date)
                                                        {   // When FAWI than half day may be interpreted as full day
                                                            // When the pause end has a time of day after
                                                            // midnight, the first illness day counts from the
                                                            // pause end to the end of the shift. Example: pause
                                                            // ending 13:00 and shift ending 17:00 give 4 hours;
                                                            // otherwise the full shift minus the pause is used.
                                                            if (workingHours.PauseEndTime != null && ((DateTime)(workingHours.PauseEndTime)).TimeOfDay.TotalSeconds > 0)
                                                            {
                                                                var r = workingHours.EndTime - (DateTime)(workingHours.PauseEndTime);
                                                                if (r != null)
                                                                {
                                                                    TimeSpan r2 = (TimeSpan)r;

                                                                    IllnessDays = Convert.ToDecimal(r2.TotalHours);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var wt2 = workingHours.EndTime - workingHours.StartTime; // TimeSpan is a struct
                                                                if (workingHours.PauseEndTime != null && workingHours.PauseStartTime != null)
                                                                {
                                                                    var pauseTime = workingHours.PauseEndTime - workingHours.PauseStartTime;
                                                                    var wt = wt2 - pauseTime;
                                                                    if (wt != null)
                                                                    {
                                                                        wt2 = (TimeSpan)wt;
                                                                        IllnessDays = Convert.ToDecimal(wt2.TotalHours);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var wt2 = workingHours.EndTime - workingHours.StartTime; // TimeSpan is a struct
                                                            if (workingHours.PauseEndTime != null && workingHours.PauseStartTime != null)
                                                            {
                                                                var pauseTime = workingHours.PauseEndTime - workingHours.PauseStartTime;
                                                                var wt = wt2 - pauseTime;
                                                                if (wt != null)
                                                                {
                                                                    wt2 = (TimeSpan)wt;
                                                                    IllnessDays = Convert.ToDecimal(wt2.TotalHours);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (IllnessDays > 0)
                                                {
                                                    row["Illness"] = IllnessDays;
                                                }
                                            }
                                        }

                                        row["RestVacation"] = restVacation;
                                        row["SollHours"] = hoursCurrentEmployee;
                                        // IstHours for an absence day is worked hours minus lunch,
                                        // plus any Vacation and Illness values written above, in
                                        // hours or days depending on hoursOnly.
                                        var hIst = hours - lunch;
                                        hIst += row.IsNull("Vacation") ? 0 : (decimal)row["Vacation"];
                                        hIst += row.IsNull("Illness") ? 0 : (decimal)row["Illness"];
                                        row["IstHours"] = hIst;
                                        // The indexer either replaces the row stored earlier for
                                        // this date or stores the new one.
                                        dateRowAttendance[dayToCheck.Date] = row;
                                    }
                                }
                            }
                            // Each walked date ends up with a row; a date without attendance or
                            // counted absence gets a placeholder, marked "FT" on holidays.
                            if (!dateRowAttendance.ContainsKey(dayToCheck.Date))
                            {
                                row = employeeAttendanceTable.NewRow();
                                row["EmployeeName"] = e.Name;
                                row["EmployeeID"] = e.ID;
                                row["Date"] = dayToCheck;
                                if (hd.isHoliday(dayToCheck))
                                    row["Art1"] = "FT";
                                row["RestVacation"] = restVacation;
                                dateRowAttendance.Add(dayToCheck.Date, row);
                            }
                            row = null;
                            dayToCheck = dayToCheck.AddDays(1);
                        }
                        // Closes the last month walked, since no later month change writes its end
                        // marker.
                        restVacationSum.Add("E" + monthYear + month.ToString("00"), restVacation);
                        // SortedDictionary yields the rows in date order. A row gets a start
                        // balance only if the walk passed the 1st of its month, so a range
                        // starting mid-month leaves RestVacationStartMonth empty in its first
                        // month.
                        foreach (DataRow row in dateRowAttendance.Values)
                        {
                            var d = (DateTime)row["Date"];
                            if (restVacationSum.ContainsKey("S" + d.Year + d.Month.ToString("00")))
                            {
                                row["RestVacationStartMonth"] = restVacationSum["S" + d.Year + d.Month.ToString("00")];
                            }
                            if (restVacationSum.ContainsKey("E" + d.Year + d.Month.ToString("00")))
                            {
                                row["RestVacationEndMonth"] = restVacationSum["E" + d.Year + d.Month.ToString("00")];
                            }
                            employeeAttendanceTable.Rows.Add(row);
                        }
                    }
                }
            }

            // Sort
            DataView dataView = employeeAttendanceTable.DefaultView;
            // ToTable copies the rows of all employees, ordered by date, into a new table that
            // replaces the local reference before it is added to the DataSet.
            dataView.Sort = "Date asc";
            employeeAttendanceTable = dataView.ToTable();

            set.Tables.Add(employeeAttendanceTable);
            set.Tables.Add(employeeTable);
            Lohn24.Instance.SetCurrentMonth(year, currentMonth, true);
            return set;
        }

        // Ensures the indexes used by CreateAttendanceTimeDataSet exist. CREATE INDEX IF NOT EXISTS
        // is idempotent, so this is safe to call repeatedly.
        protected virtual void EnsureAttendanceIndexes(DbConnection conLohn24)
        {
            // A failure is only logged, so the report is still built without the indexes.
            try
            {
                using (var cmd = GetNewCommandObject())
                {
                    cmd.Connection = conLohn24;
                    cmd.CommandType = CommandType.Text;
                    // The index on employee and day matches the WHERE clauses of the month and
                    // range queries in CreateAttendanceTimeDataSet.
                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS idx_AttendanceTime_Emp_Day ON AttendanceTime(Employee_ID, DayAttendance)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS idx_DayAbsenceInfo_Emp_Day ON DayAbsenceInfo(EmployeeID, DayAbs)";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Util.LogException(ex);
            }
        }

        public override void ProcessLohnData()
        {
            // Connects to the database named from LastAvailableYear; the finally block disposes
            // the connection however the try ends.
            DbConnection conLohn24 = OpenConnection("lohn" + LastAvailableYear);
            try
            {
                using (DbCommand cmd = GetNewCommandObject())
                {
                    cmd.Connection = conLohn24;
                    cmd.CommandType = CommandType.Text;
                    // Without IF NOT EXISTS this throws once the index exists, and the catch below
                    // returns quietly, so repeated calls have no visible effect.
                    cmd.CommandText = "CREATE INDEX LohnjournalWiederPersID ON Lohnjournal_wiederkehrend(Personal_ID)";
                    cmd.ExecuteNonQuery();
                }
                return;
            }
            catch(Exception)
            {
                return;
            }
            finally
            {
                if (conLohn24 != null)
                    conLohn24.Dispose();
            }
        }
        /// <summary>
        /// Returns the MandantID of the first Codes row as text, or null when the table is empty or
        /// any step throws; errors are shown in a message box, not rethrown.
        /// </summary>
        protected override string GetL24ID()
        {
            try
            {
                using (DbConnection conLohn24 = OpenConnection("lohn24"))
                {
                    using (DbCommand cmd = GetNewCommandObject())
                    {
                        cmd.Connection = conLohn24;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = "SELECT MandantID FROM Codes";
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                var id = reader[0].ToString();
                                reader.Close();
                                return id;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return null;
        }
        public override List<string> GetConditions()
        {
            // Reads the Kurzbeschreibung column of Fehlzeitenindex, the same column whose values
            // GetCondition uses as keys.
            return GetConstantStrings("Fehlzeitenindex", "Kurzbeschreibung");
        }
        public override Employee.Condition GetCondition(String name)
        {
            // Whatever Util.Assert returns, a null name always yields an empty Condition, so the
            // dictionary lookups below never see null.
            if (Util.Assert(!string.IsNullOrEmpty(name)) || name == null)
                return new Employee.Condition();

            // The last write time of konstanten.db3 is the cache key: the dictionary is rebuilt on
            // first use and whenever the file changes.
            DateTime konstantenTimestamp = File.GetLastWriteTime(MandantPath + "\\konstanten.db3"); // May throw FileNotFoundException
            lock (conditionLock)
            {
                // conditionLock lets only one thread rebuild at a time.
                if (!m_ConditionDetailsCacheTimestamp.HasValue || konstantenTimestamp != m_ConditionDetailsCacheTimestamp.Value)
                {
                    m_ConditionDetails = new Dictionary<string, Employee.Condition>();

                    DbConnection conKonstanten = OpenKonstantenConnection();
                    if (conKonstanten == null)
                    {
                        MessageBox.Show("Fehler beim Öffnen von " + MandantPath + "\\konstanten.db3");
                        // Returning here leaves the cache timestamp unchanged, so the next call
                        // tries to rebuild again; callers must handle a null result.
                        return null;
                    }
                    using (DbCommand cmd = GetNewCommandObject())
                    {
                        cmd.Connection = conKonstanten;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = "SELECT Hauptgruppe, Untergruppe, Beschreibung, Kurzbeschreibung FROM Fehlzeitenindex";
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var c = new Employee.Condition();
                                c.Name = reader[3].ToString();
                                c.MainGroup = GetInt32(reader, 0);
                                c.SubGroup = GetInt32(reader, 1);
                                c.Description = reader[2].ToString();


                                // When a Kurzbeschreibung repeats, the first row read keeps the
                                // entry.
                                if (!m_ConditionDetails.ContainsKey(c.Name))
                                    m_ConditionDetails.Add(c.Name, c);
                            }
                        }
                    }
                    m_ConditionDetailsCacheTimestamp = konstantenTimestamp;
                }
            }
            // The caller gets a new Condition filled from the cached values rather than the cached
            // entry; an unknown name yields only the name, with the other fields left at their
            // defaults.
            var result = new Employee.Condition();
            result.Name = name;
            if (!m_ConditionDetails.ContainsKey(name))
                return result; // name is not a valid condition -> same behaviour as in DummyDB

            result.MainGroup = m_ConditionDetails[name].MainGroup;
            result.SubGroup = m_ConditionDetails[name].SubGroup;
            result.Description = m_ConditionDetails[name].Description;
            return result;
        }
        /// <summary>
        /// Looks up a Personalart entry by Status_Nr, using the same timestamp-keyed cache as
        /// GetCondition under its own lock.
        /// </summary>
        private Employee.EmployeeType GetEmployeeType(int number)
        {
            DateTime konstantenTimestamp = File.GetLastWriteTime(MandantPath + "\\konstanten.db3"); // May throw FileNotFoundException
            lock (employTypeLock)
            {
                if (!m_EmployeeTypesCacheTimestamp.HasValue || konstantenTimestamp != m_EmployeeTypesCacheTimestamp.Value)
                {
                    m_EmployeeTypes = new Dictionary<int, Employee.EmployeeType>();

                    var conKonstanten = OpenKonstantenConnection();
                    using (DbCommand cmd = GetNewCommandObject())
                    {
                        cmd.Connection = conKonstanten;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = "SELECT Status_1, Status_2, SV_Schl, Beschreibung, Status_Nr FROM Personalart";
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var et = new Employee.EmployeeType();
                                et.Number = GetInt32(reader, 4);
                                et.Status = reader[0].ToString();
                                et.StatusDescription = reader[1].ToString();
                                et.Key = reader[2].ToString();
                                et.Description = reader[3].ToString();
                                // Entries go in with Add, so a repeated Status_Nr throws and the
                                // cache timestamp is not updated.
                                m_EmployeeTypes.Add(et.Number, et);
                            }
                        }
                    }
                    m_EmployeeTypesCacheTimestamp = konstantenTimestamp;
                }
            }
            // EmployeeType is filled field by field without new, so it is a value type and the
            // result is a copy of the cached data.
            Employee.EmployeeType result;
            result.Number = number;
            if (!m_EmployeeTypes.ContainsKey(number)) // May happen if the DB has not alle columns set right
            {
                // Unknown numbers get "nicht aktiv" placeholders instead of an exception.
                result.Status = "nicht aktiv";
                result.StatusDescription = "nicht aktiv";
                result.Key = "";
                result.Description = "nicht aktiv";
                return result;
            }
            result.Status = m_EmployeeTypes[number].Status;
            result.StatusDescription = m_EmployeeTypes[number].StatusDescription;
            result.Key = m_EmployeeTypes[number].Key;
            result.Description = m_EmployeeTypes[number].Description;
            return result;
        }
    }
}
