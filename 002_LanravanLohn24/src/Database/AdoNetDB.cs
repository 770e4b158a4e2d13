/*
 * Builds a two-table DataSet that, for each given employee, holds one row per calendar day between
 * the two dates, comparing scheduled target hours ("Soll") with actual hours ("Ist"), alongside a
 * table listing the employees. For each employee, one query loads all attendance records for the
 * range and groups them by day. A day-by-day walk then derives target hours from the weekly
 * schedule and holidays, and actual hours from up to two clock ranges, widened by day absences and
 * topped up by vacation and illness hours. The application-wide current month is moved to December
 * of the end year while this runs and set back before the result is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Lanravan.Lohn24.Database
{
	/// <summary>
	/// Der AdoNetDB-Versuch implementiert ADO.net - Datenbankzugriffe
	/// </summary>
	#region class AdoNetDB
	public abstract partial class AdoNetDB : DatabaseBridge
	{
        /// <summary>
        /// Returns a DataSet whose first table is "EmployeeAttendanceTime", sorted by Date, and
        /// whose second is "EmployeeTable", in the order of empList; both dates are inclusive.
        /// </summary>
        public override System.Data.DataSet CreateAttendanceTimeDataSetSollIst(List<Employee> empList, DateTime from, DateTime to)
        {
            // The current year and month are saved so they can be restored just before returning,
            // because they are about to be changed.
            int CurrentYear = Lohn24.Instance.CurrentYear;
            int CurrentMonth = Lohn24.Instance.CurrentMonth;

            // Moves the shared current month to December of the end year for the whole build; the
            // values saved above are put back at the end.
            Lohn24.Instance.SetCurrentMonth(to.Year, 12, true);
            DataSet dsResult = new DataSet();
            // Each day row has two clock ranges (From1/To1 and From2/To2), each with its own label
            // column (Art1/Art2), plus hour totals per category and the Soll/Ist pair.
            DataTable dtAttendanceData = new DataTable("EmployeeAttendanceTime");
            dtAttendanceData.Columns.Add("EmployeeID", typeof(int));
            dtAttendanceData.Columns.Add("EmployeeName", typeof(string));
            dtAttendanceData.Columns.Add("ID", typeof(int));
            dtAttendanceData.Columns.Add("Date", typeof(DateTime));
            dtAttendanceData.Columns.Add("From1", typeof(DateTime));
            dtAttendanceData.Columns.Add("To1", typeof(DateTime));
            dtAttendanceData.Columns.Add("Art1", typeof(string));
            dtAttendanceData.Columns.Add("From2", typeof(DateTime));
            dtAttendanceData.Columns.Add("To2", typeof(DateTime));
            dtAttendanceData.Columns.Add("Art2", typeof(string));
            dtAttendanceData.Columns.Add("Lunch", typeof(decimal));
            dtAttendanceData.Columns.Add("Hours", typeof(decimal));
            dtAttendanceData.Columns.Add("Holiday", typeof(decimal));
            dtAttendanceData.Columns.Add("Vacation", typeof(decimal));
            dtAttendanceData.Columns.Add("Illness", typeof(decimal));
            dtAttendanceData.Columns.Add("RestVacation", typeof(decimal));
            dtAttendanceData.Columns.Add("RestVacationStartMonth", typeof(decimal));
            dtAttendanceData.Columns.Add("RestVacationEndMonth", typeof(decimal));
            dtAttendanceData.Columns.Add("SollHours", typeof(decimal));
            dtAttendanceData.Columns.Add("IstHours", typeof(decimal));

            // zweite Tabelle für restvacation
            DataTable dtEmployeeTable = new DataTable("EmployeeTable");
            // Gets exactly one row per employee, added in list order before that employee's days
            // are processed.
            dtEmployeeTable.Columns.Add("EmployeeID", typeof(int));
            dtEmployeeTable.Columns.Add("EmployeeName", typeof(string));
            dtEmployeeTable.Columns.Add("RestVacation", typeof(decimal));

            // A single connection serves every employee; EnsureAttendanceIndexes runs once on it
            // before any query.
            using (DbConnection connection = OpenConnection("lohn24"))
            {
                EnsureAttendanceIndexes(connection);

                // One command object is reused for all employees; only its CommandText changes per
                // employee, and each reader is closed before the next query runs.
                using (DbCommand command = GetNewCommandObject())
                {
                    command.Connection = connection;
                    command.CommandType = CommandType.Text;

                    // Holidays objects are cached per year and prefilled for every year from the
                    // start year to the end year, so ranges that cross a year boundary use the
                    // right calendar.
                    var holidaysByYear = new Dictionary<int, Holidays>();
                    for (int y = from.Year; y <= to.Year; y++)
                    {
                        holidaysByYear[y] = Holidays.GetInstance(y);
                    }

                    foreach (Employee employee in empList)
                    {
                        // Add employee to employee table
                        DataRow drNewEmployee = dtEmployeeTable.NewRow();
                        drNewEmployee["EmployeeName"] = employee.Name;
                        // int.Parse throws if SalaryNumber is not a plain integer, which stops the
                        // whole build for every employee.
                        drNewEmployee["EmployeeID"] = int.Parse(employee.SalaryNumber);
                        dtEmployeeTable.Rows.Add(drNewEmployee);
                        DateTime dayToCheck = from;
                        // Keyed by date, so each day of the range ends up with exactly one row;
                        // the rows reach the table only after the walk, in date order.
                        SortedDictionary<DateTime, DataRow> sortedDrs = new SortedDictionary<DateTime, DataRow>();

                        // 1 read all attendance rows for this employee once
                        command.CommandText =
                            "SELECT ID, DayAttendance, FromTime, ToTime, Hours, LunchHour " +
                            "FROM AttendanceTime " +
                            "WHERE Employee_ID = " + GetSqlInt32Null(employee.ID) + " " +
                            "AND DayAttendance BETWEEN " + GetSqlDateTime(from) + " AND " + GetSqlDateTime(to) + " " +
                            "ORDER BY DayAttendance, ID";

                        // Groups the employee's attendance records by calendar day. Because the
                        // query orders by DayAttendance and then ID, each day's list is in ID
                        // order.
                        Dictionary<DateTime, List<AttendanceRangeRow>> attendanceByDay = new Dictionary<DateTime, List<AttendanceRangeRow>>();

                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Only the date part is used as the key, so records with different
                                // times on the same day land in the same list.
                                DateTime day = GetDateTime(reader, 1).Date;

                                List<AttendanceRangeRow> rows;
                                if (!attendanceByDay.TryGetValue(day, out rows))
                                {
                                    rows = new List<AttendanceRangeRow>();
                                    attendanceByDay.Add(day, rows);
                                }

                                // Hours and LunchHour may be null; they are read as nullable here
                                // and counted as 0 when summed.
                                AttendanceRangeRow row = new AttendanceRangeRow();
                                row.Id = GetInt32(reader, 0);
                                row.DayAttendance = GetDateTime(reader, 1);
                                row.FromTime = GetDateTime(reader, 2);
                                row.ToTime = GetDateTime(reader, 3);
                                row.Hours = GetDecimalNull(reader, 4);
                                row.LunchHour = GetDecimalNull(reader, 5);

                                rows.Add(row);
                            }
                        }

                        // The walk includes the end date; dayToCheck starts at the start date and
                        // advances one day per pass.
                        while (dayToCheck.Date <= to.Date)
                        {

                            // Takes the first schedule entry for this weekday. When there is none,
                            // the target stays 0.
                            WorkingHours workHours = employee.WorkingHoursList.Where(wh => wh.Weekday == dayToCheck.DayOfWeek).FirstOrDefault();
                            decimal actualHours = 0m;
                            if (workHours != null)
                            {
                                // The per-weekday default from HoursPerDaysLOHN is replaced when
                                // the schedule times give a value. With nullable times, a missing
                                // start, end or pause time makes the difference null and the
                                // default stays. Example: 08:00–17:00 with a pause from 12:00 to
                                // 13:00 gives 9 − 1 = 8 hours.
                                actualHours = (decimal)employee.HoursPerDaysLOHN[workHours.Weekday];
                                TimeSpan? hours = (workHours.EndTime - workHours.StartTime) - (workHours.PauseEndTime - workHours.PauseStartTime);
                                if (hours != null)
                                {
                                    actualHours = Convert.ToDecimal(((TimeSpan)hours).TotalHours);
                                }
                            }

                            Holidays holiday;
                            // Fills the cache on demand if a year was not prefilled above.
                            if (!holidaysByYear.TryGetValue(dayToCheck.Year, out holiday))
                            {
                                holiday = Holidays.GetInstance(dayToCheck.Year);
                                holidaysByYear[dayToCheck.Year] = holiday;
                            }

                            // Target hours are 0 on a holiday, whatever the schedule says.
                            if (holiday.isHoliday(dayToCheck))
                            {
                                actualHours = 0m;
                            }


                            // These accumulators are reset on every day; the later absence and Ist
                            // steps read them after the attendance loop.
                            DataRow drNewId = null;
                            decimal lunchCount = 0;
                            decimal hoursCount = 0;
                            DateTime? fromTime1 = null;
                            DateTime? toTime1 = null;
                            DateTime? fromTime2 = null;
                            DateTime? toTime2 = null;

                            List<AttendanceRangeRow> dayRows;
                            if (attendanceByDay.TryGetValue(dayToCheck.Date, out dayRows))
                            {
                                foreach (AttendanceRangeRow row in dayRows)
                                {
                                    // Second and later records of a day add to the hour and lunch
                                    // totals and overwrite From2/To2, so with three or more
                                    // records the last one becomes range 2.
                                    if (drNewId != null)
                                    {
                                        hoursCount += row.Hours ?? 0m;
                                        lunchCount += row.LunchHour ?? 0m;
                                        drNewId["Lunch"] = lunchCount;
                                        drNewId["From2"] = fromTime2 = row.FromTime;
                                        drNewId["To2"] = toTime2 = row.ToTime;
                                        drNewId["Hours"] = hoursCount;
                                        if (holiday.isHoliday(dayToCheck))
                                        {
                                            // On a holiday the Holiday column gets the hours
                                            // summed so far, and the range label becomes
                                            // "Feiertag".
                                            drNewId["Holiday"] = hoursCount;
                                            drNewId["Art2"] = "Feiertag";
                                        }
                                    }
                                    else
                                    {
                                        // The first record of a day creates the row and lends it
                                        // its ID. Here Hours is stored net of lunch.
                                        lunchCount = 0;
                                        hoursCount = 0;
                                        drNewId = dtAttendanceData.NewRow();
                                        drNewId["ID"] = row.Id;
                                        drNewId["EmployeeName"] = employee.Name;
                                        drNewId["EmployeeID"] = int.Parse(employee.SalaryNumber);
                                        drNewId["Date"] = dayToCheck;
                                        hoursCount += row.Hours ?? 0m;
                                        lunchCount += row.LunchHour ?? 0m;
                                        drNewId["Lunch"] = lunchCount;
                                        drNewId["From1"] = fromTime1 = row.FromTime;
                                        drNewId["To1"] = toTime1 = row.ToTime;
                                        drNewId["Hours"] = hoursCount - lunchCount;
                                        if (holiday.isHoliday(dayToCheck))
                                        {
                                            drNewId["Holiday"] = hoursCount;
                                            drNewId["Art1"] = "Feiertag";
                                        }
                                    }
                                }
                            }

                            // Range 1 is made the earlier one by comparing only the start hours.
                            // Example: ranges 13:00–17:00 and 08:00–12:00 are swapped, but 08:10
                            // and 08:50 share an hour and are left as they are.
                            if (fromTime1 != null && fromTime2 != null && fromTime1.Value.Hour > fromTime2.Value.Hour)
                            {
                                var tempFrom = fromTime1;
                                fromTime1 = fromTime2;
                                fromTime2 = tempFrom;

                                var tempTo = toTime1;
                                toTime1 = toTime2;
                                toTime2 = tempTo;
                            }

                            // Each day absence may create the row if there was no attendance. It
                            // can also stretch an existing range: if the absence spans the range
                            // start, the start moves back to the absence start, and if it spans
                            // the range end, the end moves out to the absence end. Example: range
                            // 09:00–17:00 with an absence from 07:00 to 09:30 becomes 07:00–17:00.
                            foreach (DayAbsenceInfo absence in employee.GetDayAbsenceInfo(dayToCheck))
                            {
                                if (drNewId == null)
                                {
                                    drNewId = dtAttendanceData.NewRow();
                                    drNewId["EmployeeName"] = employee.Name;
                                    drNewId["EmployeeID"] = int.Parse(employee.SalaryNumber);
                                    drNewId["Date"] = dayToCheck;
                                }

                                //abwesenheit morgens früh
                                if (fromTime1 != null)
                                {
                                    if (Util.CompareTime(absence.From, fromTime1.Value) <= 0 && Util.CompareTime(absence.To, fromTime1.Value) >= 0)
                                    {
                                        fromTime1 = absence.From;
                                    }

                                    // toTime1 is always set together with fromTime1, so .Value is
                                    // only reached when range 1 exists.
                                    if (Util.CompareTime(absence.To, toTime1.Value) >= 0 && Util.CompareTime(absence.From, toTime1.Value) <= 0)
                                    {
                                        toTime1 = absence.To;
                                    }
                                }

                                //abwesenheit morgens spät
                                if (fromTime2 != null)
                                {
                                    if (Util.CompareTime(absence.From, fromTime2.Value) <= 0 && Util.CompareTime(absence.To, fromTime2.Value) >= 0)
                                    {
                                        fromTime2 = absence.From;
                                    }

                                    if (Util.CompareTime(absence.To, toTime2.Value) >= 0 && Util.CompareTime(absence.From, toTime2.Value) <= 0)
                                    {
                                        toTime2 = absence.To;
                                    }
                                }


                            }

                            // Actual hours are recomputed from the (possibly widened) clock times,
                            // replacing the summed Hours from the records, and ignore seconds and
                            // dates. Example: 07:30–16:15 gives (16 − 7) + (15 − 30) / 60 = 8.75.
                            if (fromTime1 != null)
                            {
                                hoursCount = ((decimal)(toTime1.Value.Hour - fromTime1.Value.Hour)) + ((decimal)(toTime1.Value.Minute - fromTime1.Value.Minute) / 60m);
                                drNewId["From1"] = fromTime1;
                                drNewId["To1"] = toTime1;
                            }

                            // Range 2 can only exist when range 1 does, because From2 is set only
                            // once a row already exists; its duration is added on top.
                            if (fromTime2 != null)
                            {
                                hoursCount += ((decimal)(toTime2.Value.Hour - fromTime2.Value.Hour)) + ((decimal)(toTime2.Value.Minute - fromTime2.Value.Minute) / 60m);
                                drNewId["From2"] = fromTime2;
                                drNewId["To2"] = toTime2;
                            }

                            // Hours is overwritten with the net recomputed value unless that value
                            // is zero, in which case the value written in the record loop stays.
                            if (drNewId != null)
                            {
                                decimal myvalue = (hoursCount - lunchCount);

                                if (myvalue != 0)
                                {
                                    drNewId["Hours"] = myvalue;
                                }
                            }


                            // Each date is visited once, so Add cannot hit an existing key here.
                            // IstHours at this point is worked time minus lunch only.
                            if (drNewId != null)
                            {
                                drNewId["SollHours"] = actualHours;
                                decimal myvalue = (hoursCount - lunchCount);

                                drNewId["IstHours"] = myvalue;
                                sortedDrs.Add(dayToCheck.Date, drNewId);
                            }
                            // Cleared so the absence block below either fetches the stored row for
                            // this date or creates a fresh one.
                            drNewId = null;

                            // A day with absences reuses the day's row if one exists and then adds
                            // vacation and illness hours to it.
                            if (employee.GetAbsences(dayToCheck).Count > 0)
                            {
                                if (sortedDrs.ContainsKey(dayToCheck.Date))
                                {
                                    drNewId = sortedDrs[dayToCheck.Date];
                                }
                                else
                                {
                                    drNewId = dtAttendanceData.NewRow();
                                    drNewId["EmployeeName"] = employee.Name;
                                    drNewId["EmployeeID"] = int.Parse(employee.SalaryNumber);
                                    drNewId["Date"] = dayToCheck;
                                }

                                foreach (Absence absence in employee.GetAbsences(dayToCheck))
                                {
                                    // If the employee need not work that day, the break leaves the
                                    // whole absence loop, so any later absence on that day,
                                    // including illness, is not counted.
                                    if ((absence.Type == AbsenceType.Vacation) || (absence.Type == AbsenceType.VacationPlanned))
                                    {
                                        //Urlaub wird erst hinzugezählt, wenn der MA an dem Tag arbeiten müsste.
                                        if (!employee.HasToWork(dayToCheck))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            // The day fraction comes from the day parts. On the
                                            // start day, StartDayPart 0 means a full day and
                                            // anything else a half. When a full-day start is also
                                            // the end day, EndDayPart 0.5 halves it. Days strictly
                                            // inside the absence are full, and on the end day
                                            // EndDayPart 0.5 gives a half. Example: a single-day
                                            // absence with StartDayPart 0 and EndDayPart 0.5 gives
                                            // 0.5.
                                            decimal partvacation = 0;
                                            if (absence.StartDay.Date == dayToCheck.Date)
                                            {
                                                partvacation = (absence.StartDayPart == 0) ? 1 : 0.5m;
                                                if ((partvacation == 1) && absence.EndDay.Date == dayToCheck.Date)
                                                {
                                                    partvacation = (absence.EndDayPart == 0.5m) ? 0.5m : 1;
                                                }
                                            }
                                            else if ((absence.StartDay.Date < dayToCheck.Date) && (absence.EndDay.Date > dayToCheck.Date))
                                            {
                                                partvacation = 1;
                                            }
                                            else if (absence.EndDay.Date == dayToCheck.Date)
                                            {
                                                partvacation = (absence.EndDayPart == 0.5m) ? 0.5m : 1;
                                            }

                                            //halbtags ist dies an einem festen Zeitpunkt. Die andere Hälfte ist dann ein Feiertag
                                            bool halftime = ((partvacation < 1) && (partvacation > 0));
                                            // The fraction only decides whether the day is a half
                                            // day; the variable is then reused for hours, which
                                            // are the scheduled net hours, halved on a half day.
                                            // Example: an 8-hour schedule gives 4 vacation hours
                                            // on a half day. Without usable schedule times the
                                            // hours stay 0 and nothing is written.
                                            partvacation = 0;
                                            if (workHours != null)
                                            {
                                                TimeSpan? timespan = (workHours.EndTime - workHours.StartTime) - (workHours.PauseEndTime - workHours.PauseStartTime);
                                                if (timespan != null)
                                                {
                                                    partvacation = Convert.ToDecimal(((TimeSpan)timespan).TotalHours / (halftime ? 2d : 1));
                                                }
                                            }
                                            if (partvacation > 0)
                                            {
                                                drNewId["Vacation"] = partvacation;
                                                drNewId["Art1"] = "Urlaub";
                                                // On a holiday the vacation hours are set to 0 and
                                                // the label combines both, so the day counts only as
                                                // a holiday.
                                                if (holiday.isHoliday(dayToCheck))
                                                {
                                                    drNewId["Vacation"] = 0;
                                                    drNewId["Art1"] = "Feiertag/Urlaub";
                                                }
                                            }
                                        }
                                    }


                                    if (absence.Type == AbsenceType.Illness)
                                    {
                                        decimal partIllness = 0;
                                        if (workHours != null)
                                        {
                                            TimeSpan? tsIllness;
                                            // If the illness starts on a day the employee was
                                            // first at work, only the time after the break counts.
                                            // A schedule without a break end takes the other
                                            // branch.
                                            if (absence.FirstDayAtWorkIllness && (absence.StartDay.Date == dayToCheck.Date) && workHours.PauseEndTime.HasValue && workHours.PauseEndTime.Value.TimeOfDay.TotalSeconds > 0)
                                            {
                                                // Example: with a break ending at 13:00 and work
                                                // ending at 17:00, 4 illness hours are counted.
                                                tsIllness = (workHours.EndTime - workHours.PauseEndTime);
                                                if (tsIllness != null)
                                                {
                                                    partIllness = Convert.ToDecimal(((TimeSpan)tsIllness).TotalHours);
                                                }
                                            }
                                            else
                                            {
                                                TimeSpan? timespan = (workHours.EndTime - workHours.StartTime) - (workHours.PauseEndTime - workHours.PauseStartTime);
                                                if (timespan != null)
                                                {
                                                    partIllness = Convert.ToDecimal(((TimeSpan)timespan).TotalHours);
                                                }
                                            }
                                        }
                                        // Vacation and illness both write Art1, so a later absence
                                        // of the day overwrites an earlier label, including
                                        // "Feiertag" from the attendance loop.
                                        if (partIllness > 0)
                                        {
                                            drNewId["Illness"] = partIllness;
                                            drNewId["Art1"] = "Krank";
                                            if (holiday.isHoliday(dayToCheck))
                                            {
                                                drNewId["Illness"] = 0;
                                                drNewId["Art1"] = "Feiertag/Krank";
                                            }
                                        }
                                    }
                                }
                                // IstHours is recomputed as worked net hours plus vacation plus
                                // illness. Example: no attendance and 8 vacation hours gives
                                // IstHours 8, while SollHours is the scheduled target.
                                drNewId["SollHours"] = actualHours;
                                decimal myvalue = (hoursCount - lunchCount);
                                myvalue += (drNewId.IsNull("Vacation") ? 0 : (decimal)drNewId["Vacation"]);
                                myvalue += (drNewId.IsNull("Illness") ? 0 : (decimal)drNewId["Illness"]);
                                drNewId["IstHours"] = myvalue;
                                // Replaces the row stored earlier for this date, or adds it if the
                                // day had no attendance row.
                                if (sortedDrs.ContainsKey(dayToCheck.Date))
                                {
                                    sortedDrs[dayToCheck.Date] = drNewId;
                                }
                                else
                                {
                                    sortedDrs.Add(dayToCheck.Date, drNewId);
                                }
                            }
                            // Days with neither attendance nor absences still get a row holding
                            // only employee and date, so every day in the range appears once for
                            // each employee.
                            if (!sortedDrs.ContainsKey(dayToCheck.Date))
                            {
                                drNewId = dtAttendanceData.NewRow();
                                drNewId["EmployeeName"] = employee.Name;
                                drNewId["EmployeeID"] = int.Parse(employee.SalaryNumber);
                                drNewId["Date"] = dayToCheck;
                                sortedDrs.Add(dayToCheck.Date, drNewId);
                            }

                            drNewId = null;

                            dayToCheck = dayToCheck.AddDays(1);
                        }
                        // Rows made by NewRow belong to no table until added here, in date order
                        // for this employee.
                        foreach (DataRow dr in sortedDrs.Values)
                        {
                            dtAttendanceData.Rows.Add(dr);
                        }
                    }
                }
            }

            // Sorts all employees' rows together by Date; ToTable copies the sorted view into a
            // new table, which replaces the unsorted one in the result.
            DataView dt = dtAttendanceData.DefaultView;
            dt.Sort = "Date asc";
            dtAttendanceData = dt.ToTable();
            // The attendance table is added first, so it is Tables[0] and the employee table is
            // Tables[1].
            dsResult.Tables.Add(dtAttendanceData);
            dsResult.Tables.Add(dtEmployeeTable);
            // Set CurrentMonth to initial position
            Lohn24.Instance.SetCurrentMonth(CurrentYear, CurrentMonth, true);
            return dsResult;
        }
	}
	#endregion class AdoNetDB
}
