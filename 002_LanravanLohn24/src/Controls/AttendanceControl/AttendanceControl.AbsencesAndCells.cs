/*
 * Lets the user add and remove employee absences in the attendance grid, and handles date
 * navigation, hit testing, cell selection and row highlighting for that grid. AddAbsence finds the
 * employee's row and, for illness, asks through the doctor-visit dialog how the first day was
 * spent. It then fixes half-day parts, locks the employee and absence type, trims or deletes
 * attendance times on the covered days, and saves and redraws the absence. Removal works either on
 * the rectangle spanned by m_SelectedCells or on the right-clicked block, then saves and repaints.
 * Grid cells are addressed as m_ArrayElement.Cells[column, row], with column 0 standing for
 * CurrentFirstDate. SelectCell inserts at the front of m_SelectedCells, so First and Last serve as
 * the opposite corners of a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Lanravan.Lohn24.UI.SolvoNia;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    public sealed partial class AttendanceControl : System.Windows.Forms.UserControl, SolvoNiaable
    {
        #region Methods
        /// <summary>
        /// Stores a new absence for an employee and repaints its visible columns. Visible columns
        /// are day offsets from CurrentFirstDate: with CurrentFirstDate on the 1st, an absence from
        /// the 3rd to the 5th covers columns 2 to 4.
        /// </summary>
        private void AddAbsence(Employee employee, Absence absence)
        {
            int firstColumn = 0;
            // An absence that starts before the visible range gives a negative offset, which is
            // clamped to column 0.
            int startColumn = Math.Max(firstColumn, (absence.StartDay - CurrentFirstDate).Days);
            // This bound may still equal GetColumnCount(); the redraw loop at the end clamps it
            // again to the last valid column.
            int endColumn = Math.Min(GetColumnCount(), (absence.EndDay - CurrentFirstDate).Days);

            // Passed on to employee.AddAbsence; for illness the dialog's MergeDays choice
            // overwrites it.
            bool addFirstDayAsPause = true;
            // Negative day offset used to walk back from the start day to the previous working
            // day.
            int prevDayToCheck = -1;

            List<Absence> prevAbsence = new List<Absence>();
            // Stays -1 when the employee is not in CurrentEmployees; the check further down turns
            // that into a save error.
            int rowIndex = -1;
            for (int i = 0; i < CurrentEmployees.Count; i++)
            {
                if (CurrentEmployees[i] == employee)
                {
                    rowIndex = i;
                    break;
                }
            }

            #region Ill absence
            if (absence.Type == AbsenceType.Illness)
            {
                bool prevDayHasAbsence = false;
                Holidays holidays = Holidays.GetInstance(absence.StartDay.Year);
                // The walk skips weekends and holidays of the start day's year. Because of the
                // post-decrement, the first pass recomputes the same day: for a Monday start it
                // visits Sunday, Sunday, Saturday and stops on Friday.
                DateTime prevDay = absence.StartDay.AddDays(prevDayToCheck);
                while (prevDay.DayOfWeek == DayOfWeek.Saturday || prevDay.DayOfWeek == DayOfWeek.Sunday || holidays.isHoliday(prevDay))
                {
                    prevDay = absence.StartDay.AddDays(prevDayToCheck--);
                }
                // Absences on that previous working day feed the dialog's flag here and the day
                // gap handed to employee.AddAbsence later.
                prevAbsence = employee.GetAbsences(prevDay);
                if (prevAbsence.Count > 0)
                {
                    prevDayHasAbsence = true;
                }

                // The dialog's values are read only when Show returns Cancel. In that case the
                // form's DR field separates Abort, which ends AddAbsence without saving, from any
                // other outcome, which copies the edited fields into the absence. Other results
                // skip this block.
                if (Lanvitra.Controls.MessageBoxEx.DoctorVisit.Show("[" + employee.SalaryNumber + "] " + employee.Name + " - " + employee.Address1City,
                    string.Format(Lanravan.Lohn24.Properties.Resources.IDS_ILLNESS_FIRST_DAY_QUESTION, string.Empty, absence.StartDay),
                    absence.StartDay, prevDayHasAbsence, absence.StartDay, absence.EndDay) == DialogResult.Cancel)
                {
                    if (Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.DR != DialogResult.Abort)
                    {
                        absence.FirstDayAtWorkIllness = Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.FirstDayAtWorkIllness;
                        absence.VisitDoctorDay = Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.DrVisitDate;
                        // The dialog may move the start and end days, so later steps work with the
                        // edited dates.
                        absence.StartDay = Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.StartDay;
                        absence.EndDay = Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.EndDay;

                        addFirstDayAsPause = Lanvitra.Controls.MessageBoxEx.DoctorVisit.m_hForm.MergeDays;

                        // If the employee worked on the first sick day but has no attendance
                        // booked for it, a morning entry is created from that weekday's working
                        // hours.
                        if (absence.FirstDayAtWorkIllness && employee.GetAttendanceTimeForDay(absence.StartDay).Count <= 0)
                        {
                            WorkingHours workingHours = employee.WorkingHoursList.Where(w => w.Weekday == absence.StartDay.DayOfWeek).FirstOrDefault();
                            if (workingHours != null)
                            {
                                // Without a pause there is no morning block to book, so the
                                // first-day-at-work flag is dropped.
                                if (!workingHours.HasPause)
                                {
                                    absence.FirstDayAtWorkIllness = false;
                                }
                                else
                                {
                                    AttendanceTime attendanceTime = new AttendanceTime();
                                    attendanceTime.ID = -1;
                                    attendanceTime.FromTime = new DateTime(absence.StartDay.Year, absence.StartDay.Month, absence.StartDay.Day, workingHours.StartTime.Hour, workingHours.StartTime.Minute, 0);
                                    attendanceTime.ToTime = new DateTime(absence.StartDay.Year, absence.StartDay.Month, absence.StartDay.Day, workingHours.PauseStartTime.Value.Hour, workingHours.PauseStartTime.Value.Minute, 0);
                                    // Hours run from work start to pause start. For example, 08:00
                                    // to a 12:00 pause gives 4.0 hours.
                                    attendanceTime.Hour = Convert.ToDecimal((workingHours.PauseStartTime.Value - workingHours.StartTime).TotalHours);
                                    attendanceTime.FromTimePause = null;
                                    attendanceTime.ToTimePause = null;
                                    attendanceTime.LunchHour = 0;
                                    attendanceTime.Employee_ID = employee.ID;
                                    attendanceTime.Day = new DateTime(absence.StartDay.Year, absence.StartDay.Month, absence.StartDay.Day, 0, 0, 0);
                                    attendanceTime.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                                    attendanceTime.CreatedAt = DateTime.Now;
                                    attendanceTime.PCName = Environment.MachineName;
                                    attendanceTime.QuickEntry = false;

                                    Lohn24.Instance.AddAttendanceTime(employee, attendanceTime, false);
                                    // Marks the start column of the employee's row as holding an
                                    // attendance time.
                                    m_ArrayElement.Cells[startColumn, rowIndex].AddValue(new CellValueAttendanceTime());
                                }
                            }
                            else if (DateMode == DateModes.Day)
                            {
                                absence.FirstDayAtWorkIllness = false;
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            #endregion

            if (absence.Type == AbsenceType.Vacation || absence.Type == AbsenceType.Illness)
            {
                #region Vacation However && SickNote
                // An illness whose first day was partly worked becomes a half-day start, so the
                // morning can stay as attendance.
                if (absence.Type == AbsenceType.Illness && absence.FirstDayAtWorkIllness)
                {
                    absence.StartDayPart = new Decimal(0.5);
                }

                // In Day mode the new absence is merged with same-type absences already in its
                // column. A full day is StartDayPart 0 with EndDayPart 1. For example, an existing
                // afternoon (0.5 to 1) plus a new morning (0 to 0.5) makes the new EndDayPart 1,
                // so the new absence covers the whole day.
                if (DateMode == DateModes.Day)
                {
                    var getAbs = this.GetAbsences(startColumn, rowIndex);
                    foreach (Absence item in getAbs)
                    {
                        if (item.Type == absence.Type)
                        {
                            if (item.StartDayPart > 0.0M && absence.EndDayPart < 1.0M)
                            {
                                absence.EndDayPart = 1.0M;
                            }
                            if (item.EndDayPart < 1.0M && absence.StartDayPart > 0.0M)
                            {
                                absence.StartDayPart = 0.0M;
                            }
                        }
                    }
                }
                // Any lock still held is dropped first. The new lock key joins the employee ID and
                // the absence type, so different absence types of one employee lock separately.
                Util.ReleaseLock(ref m_Lock);
                string lockedAt = Util.RequestLock(ref m_Lock, employee.ID.ToString() + absence.Type.ToString());
                // A non-null result is shown as lockedAt in the message, and the absence is not
                // saved.
                if (lockedAt != null)
                {
                    Util.ReleaseLock(ref m_Lock);
                    MessageBoxEx.Show(string.Format(Lanravan.Lohn24.Properties.Resources.IDS_EMPLOYEE_IS_CURRENTLY_LOCKED, lockedAt, employee.Name), Lanravan.Lohn24.Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
                    return;
                }
                // Keyed by attendance ID, so a record returned for several days is deleted only
                // once after the loop.
                Dictionary<int, AttendanceTime> attendanceTimeOfEmployee = new Dictionary<int, AttendanceTime>();
                // The loop walks each date from the start day to the end day, across month and
                // year boundaries.
                for (DateTime loopDay = absence.StartDay.Date; loopDay <= absence.EndDay.Date; loopDay = loopDay.AddDays(1))
                {
                    // The day body runs only when the year.month.day string built from loopDay
                    // parses as a date.
                    if (DateTime.TryParse(loopDay.Year.ToString() + "." + loopDay.Month.ToString() + "." + loopDay.Day.ToString(), out DateTime date))
                    {
                        LinkedList<AttendanceTime> list = employee.GetAttendanceTimeForDay(new DateTime(loopDay.Year, loopDay.Month, loopDay.Day));
                        // Only full-day absences collect the day's attendance times for deletion;
                        // half-day absences trim them below instead.
                        if (absence.StartDayPart == 0.0M && absence.EndDayPart == 1.0M && list.Count > 0)
                        {
                            foreach (AttendanceTime item in list)
                            {
                                if (!attendanceTimeOfEmployee.ContainsKey(item.ID))
                                {
                                    attendanceTimeOfEmployee.Add(item.ID, item);
                                }
                            }
                        }
                        if (absence.StartDayPart == new Decimal(0.5) || absence.EndDayPart == new Decimal(0.5) ||
                            absence.FirstDayAtWorkIllness)
                        {
                            // Working hours are looked up by the weekday of the absence's start
                            // day, not of loopDay.
                            WorkingHours workingHours = employee.WorkingHoursList.Where(w => w.Weekday == absence.StartDay.DayOfWeek).FirstOrDefault();
                            if (workingHours != null)
                            {
                                // halfDay is the midpoint of the working day. For 08:00 to 17:00
                                // the span is 9 h, half is 4 h 30 min, and halfDay is 12:30.
                                // Minutes are added before hours, so a minute sum above 60 carries
                                // over: 08:45 plus 4:30 gives 13:15.
                                TimeSpan tsHalfDay = new TimeSpan((workingHours.EndTime - workingHours.StartTime).Ticks / 2);
                                DateTime halfDay = new DateTime(workingHours.StartTime.Year, workingHours.StartTime.Month, workingHours.StartTime.Day);
                                halfDay = halfDay.AddMinutes(workingHours.StartTime.Minute + tsHalfDay.Minutes);
                                halfDay = halfDay.AddHours(workingHours.StartTime.Hour + tsHalfDay.Hours);

                                // Trimming happens only when the pause starts before and ends
                                // after the midpoint, for example a 12:00 to 13:00 pause around
                                // 12:30.
                                if (workingHours.HasPause && Util.CompareTime(workingHours.PauseStartTime.Value, halfDay) < 0 && Util.CompareTime(workingHours.PauseEndTime.Value, halfDay) > 0)
                                {
                                    var morningAttendance = employee.GetAttendanceTimeList(absence.StartDay, halfDay.Hour);
                                    // Exactly one attendance entry must match; with zero or
                                    // several, nothing is trimmed.
                                    if (morningAttendance.Count == 1)
                                    {
                                        AttendanceTime morning = morningAttendance.FirstOrDefault();
                                        if (morning != null)
                                        {
                                            // An absence that starts at midday keeps the morning
                                            // as attendance, from work start to pause start.
                                            if (absence.StartDayPart == new Decimal(0.5) || absence.FirstDayAtWorkIllness)
                                            {
                                                morning.FromTime = new DateTime(morning.FromTime.Year, morning.FromTime.Month, morning.FromTime.Day, workingHours.StartTime.Hour, workingHours.StartTime.Minute, 0);
                                                morning.ToTime = new DateTime(morning.FromTime.Year, morning.FromTime.Month, morning.FromTime.Day, workingHours.PauseStartTime.Value.Hour, workingHours.PauseStartTime.Value.Minute, 0);
                                                morning.Hour = Convert.ToDecimal((workingHours.PauseStartTime.Value - workingHours.StartTime).TotalHours);
                                                morning.FromTimePause = null;
                                                morning.ToTimePause = null;
                                                morning.LunchHour = 0;
                                            }

                                            // An absence that ends at midday keeps the afternoon
                                            // instead, from pause end to work end. For example,
                                            // 13:00 to 17:00 gives 4.0 hours. If both halves
                                            // apply, this assignment overwrites the morning one.
                                            if (absence.EndDayPart == new Decimal(0.5))
                                            {
                                                morning.FromTime = new DateTime(morning.FromTime.Year, morning.FromTime.Month, morning.FromTime.Day, workingHours.PauseEndTime.Value.Hour, workingHours.PauseEndTime.Value.Minute, 0);
                                                morning.ToTime = new DateTime(morning.FromTime.Year, morning.FromTime.Month, morning.FromTime.Day, workingHours.EndTime.Hour, workingHours.EndTime.Minute, 0);
                                                morning.Hour = Convert.ToDecimal((workingHours.EndTime - workingHours.PauseEndTime.Value).TotalHours);
                                                morning.FromTimePause = null;
                                                morning.ToTimePause = null;
                                                morning.LunchHour = 0;
                                            }
                                            Lohn24.Instance.AddAttendanceTime(employee, morning, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Deletes the attendance times collected for full absence days, logging each
                // deletion.
                foreach (KeyValuePair<int, AttendanceTime> pairAttendance in attendanceTimeOfEmployee)
                {
                    Lohn24.Instance.RemoveAttendanceTime(employee, pairAttendance.Value);
                    Lohn24.Instance.LogAttendanceTime(pairAttendance.Value, AttendanceTime.LogType.Delete);
                }
                #endregion
            }

            // Util.Assert's result on a valid row index decides whether the save is abandoned with
            // an error message.
            if (Util.Assert(rowIndex >= 0))
            {
                MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_ERROR_SAVING_ABSENCE, Lanravan.Lohn24.Properties.Resources.IDS_ERROR, MessageBoxIcon.Error);
                return;
            }

            // Handles partial-day absences, which are forced onto a single day before existing
            // absences there are checked.
            if (absence.StartDayPart > 0.0M || absence.EndDayPart < 1.0M)
            {
                if (!Util.Assert(absence.StartDay == absence.EndDay))
                {
                    absence.StartDay = absence.EndDay;
                }

                List<Absence> list = GetAbsences(startColumn, rowIndex);
                bool oldIllnessExists = false;
                bool oldOtherTypeExists = false;

                foreach (Absence abs in list)
                {
                    if (abs.Type == AbsenceType.Illness)
                    {
                        oldIllnessExists = true;
                    }
                    if (abs.Type != absence.Type)
                    {
                        oldOtherTypeExists = true;
                    }
                }
                // Old absences on that day are removed if one of them is an illness or if all of
                // them share the new type. Another type that is not illness is kept alongside the
                // new one.
                if (oldIllnessExists || !oldOtherTypeExists)
                {
                    employee.RemoveAbsence(absence.StartDay, absence.EndDay);
                }
            }

            // The gap to the previous absence is whole days from that absence's end to the new
            // start. For example, an end on Friday and a start on Monday gives 3. Without a
            // previous absence -1 is passed.
            Absence firstAbsence = prevAbsence.FirstOrDefault();
            int day = -1;

            if (firstAbsence != null)
            {
                day = (int)(absence.StartDay - prevAbsence.FirstOrDefault().EndDay).TotalDays;
            }
            else if (absence.EndDay.Month > absence.StartDay.Month)
            {
                day = -1;
            }
            employee.AddAbsence(absence, addFirstDayAsPause,
                day);
            employee.SaveAbsences();

            // Columns are clamped to the last valid index, because endColumn may equal
            // GetColumnCount().
            for (int i = startColumn; i <= Math.Min(endColumn, GetColumnCount() - 1); ++i)
            {
                m_ArrayElement.DrawCell(i, rowIndex);
            }
            Util.ReleaseLock(ref m_Lock);

            // After a vacation or planned vacation is saved for an existing year, the employee's
            // vacation-day settings are compared with their working hours, and a warning is shown
            // on any mismatch.
            if ((absence.Type == AbsenceType.Vacation || absence.Type == AbsenceType.VacationPlanned) &&
                Lohn24.Instance.DB.YearExists(Lohn24.Instance.CurrentYear) &&
                CheckVacationDays(employee.ID, Lohn24.Instance.CurrentYear))
            {
                MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_CHECK_WORKINGHOURS, Lanravan.Lohn24.Properties.Resources.IDS_WARNING, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns true when the weekday vacation settings and the working hours disagree. That is
        /// the case for a working weekday (start differs from end) with 0 vacation days, or for a
        /// weekday with vacation days but no working hours. For example, work Monday to Friday plus
        /// a Saturday vacation value of 1 gives true.
        /// </summary>
        private bool CheckVacationDays(int employeeID, int currentYear)
        {
            bool result = false;
            Dictionary<DayOfWeek, int> vacationDays = Lohn24.Instance.GetVacationDays(employeeID, currentYear);
            SortedList<WorkingHours, object> workingHours = Lohn24.Instance.GetWorkingHours(employeeID);
            Dictionary<DayOfWeek, DateTime> dayOfWeekWorkingHours = new Dictionary<DayOfWeek, DateTime>();
            foreach (KeyValuePair<WorkingHours, object> dayOfWeek in workingHours)
            {
                if (dayOfWeek.Key.StartTime != dayOfWeek.Key.EndTime)
                {
                    // Dictionary.Add throws on a duplicate key, so each working weekday may appear
                    // only once in the working hours.
                    dayOfWeekWorkingHours.Add(dayOfWeek.Key.Weekday, dayOfWeek.Key.StartTime);
                }
            }
            foreach (KeyValuePair<WorkingHours, object> dow in workingHours)
            {
                if (dow.Key.StartTime == dow.Key.EndTime)
                {
                    continue;
                }
                DayOfWeek day = dow.Key.Weekday;
                // The indexer throws KeyNotFoundException when the vacation map has no entry for a
                // working weekday.
                if (vacationDays[day] == 0)
                {
                    result = true;
                    break;
                }
            }
            foreach (KeyValuePair<DayOfWeek, int> dayOfVac in vacationDays)
            {
                if (dayOfVac.Value != 0)
                {
                    if (!dayOfWeekWorkingHours.ContainsKey(dayOfVac.Key))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether the stored attendance data has changed, according to
        /// CheckForAttendanceChange.
        /// </summary>
        private static bool ReloadDataFromDB()
        {
            if (Lohn24.Instance.CheckForAttendanceChange())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes all absences in the rectangle spanned by the first and last selected cells.
        /// m_SelectedCells must be non-empty, since its First and Last nodes are read directly. Min
        /// and Max normalise the corners whatever the drag direction was.
        /// </summary>
        private void RemoveAbsenceFromSelection()
        {
            using (new WaitCursor())
            {
                List<Employee> affectedEmployees = new List<Employee>(1);
                int leftIndex = m_SelectedCells.First.Value.X;
                int topIndex = m_SelectedCells.First.Value.Y;
                int rightIndex = m_SelectedCells.Last.Value.X;
                int bottomIndex = m_SelectedCells.Last.Value.Y;

                bool hasIllnessAbsence = false;
                // The first pass only looks for absences that need the done-period check, and
                // stops at the first hit. The flag is set by illness, by vacation, or by any
                // absence with a non-blank LohnAbsenceState.
                for (int rowIndex = Math.Min(topIndex, bottomIndex); rowIndex <= Math.Max(topIndex, bottomIndex); ++rowIndex)
                {
                    for (int columnIndex = Math.Min(leftIndex, rightIndex); columnIndex <= Math.Max(leftIndex, rightIndex); ++columnIndex)
                    {
                        Employee emp = CurrentEmployees[rowIndex];
                        IEnumerable<Absence> vab = emp.GetAbsences(CurrentFirstDate.AddDays(columnIndex));
                        foreach (Absence ab in vab)
                        {
                            if (ab.Type == AbsenceType.Illness || ab.Type == AbsenceType.Vacation || !string.IsNullOrWhiteSpace(ab.LohnAbsenceState))
                            {
                                hasIllnessAbsence = true;
                                break;
                            }
                        }
                        if (hasIllnessAbsence)
                        {
                            break;
                        }
                    }
                    if (hasIllnessAbsence)
                    {
                        break;
                    }
                }

                if (hasIllnessAbsence)
                {
                    // Only in that case can CancelBecauseOfDonePeriode stop the removal before
                    // anything changes.
                    if (Lohn24.Instance.CancelBecauseOfDonePeriode())
                    {
                        return;
                    }
                }

                for (int rowIndex = Math.Min(topIndex, bottomIndex); rowIndex <= Math.Max(topIndex, bottomIndex); ++rowIndex)
                {
                    // Each row loses every absence between the dates of the leftmost and rightmost
                    // selected columns.
                    CurrentEmployees[rowIndex].RemoveAbsence(CurrentFirstDate.AddDays(Math.Min(leftIndex, rightIndex)), CurrentFirstDate.AddDays(Math.Max(leftIndex, rightIndex)));
                    affectedEmployees.Add(CurrentEmployees[rowIndex]);
                    for (int columnIndex = Math.Min(leftIndex, rightIndex); columnIndex <= Math.Max(leftIndex, rightIndex); ++columnIndex)
                    {
                        m_ArrayElement.DrawCell(columnIndex, rowIndex);
                    }
                }
                // Saving happens after all rows are changed, with one save per affected row.
                foreach (Employee employee in affectedEmployees)
                {
                    employee.SaveAbsences();
                }

                m_ArrayOverlayElement.Draw();
                UnselectAllCells(false);
                InvalidateRect(m_ArrayLocationVisible);
            }
        }

        private void RemoveRightClickedAbsence()
        {
            RemoveRightClickedAbsence(true);
        }

        /// <summary>
        /// Removes the absence block that was right-clicked. In Day mode this clears the whole
        /// shown day; otherwise it removes only that block. Planned vacations skip the done-period
        /// check.
        /// </summary>
        private void RemoveRightClickedAbsence(bool redraw)
        {
            // Continues only with a right-clicked block and either exactly one selected cell or
            // Day mode.
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && (OneCellIsSelected() || (DateMode == DateModes.Day && !OneCellIsSelected()))))
            {
                return;
            }
            // The row comes from the first selected cell, so a selection must exist in Day mode as
            // well.
            int rowIndex = m_SelectedCells.First.Value.Y;
            if (m_RightClickedOnAbsenceBlock.Type != AbsenceType.VacationPlanned && Lohn24.Instance.CancelBecauseOfDonePeriode())
            {
                return;
            }

            if (DateMode == DateModes.Day)
            {
                m_CurrentEmployees[rowIndex].RemoveAbsence(CurrentFirstDate, CurrentFirstDate);
            }
            else
            {
                m_CurrentEmployees[rowIndex].RemoveAbsence(m_RightClickedOnAbsenceBlock);
            }
            m_CurrentEmployees[rowIndex].SaveAbsences();

            // Day mode rebuilds the whole view; the other modes redraw only the affected row and
            // the overlay.
            if (redraw)
            {
                if (DateMode == DateModes.Day)
                {
                    RecreateEverything();
                }
                else
                {
                    for (int columnIndex = 0; columnIndex < GetColumnCount(); ++columnIndex)
                    {
                        m_ArrayElement.DrawCell(columnIndex, rowIndex);
                    }
                    m_ArrayOverlayElement.Draw();
                    InvalidateRect(m_ArrayLocationVisible);
                }
            }
        }

        private bool OneCellIsSelected()
        {
            return m_SelectedCells != null && m_SelectedCells.Count == 1;
        }

        /// <summary>
        /// Attaches files to the right-clicked absence. Every file must pass IsFileImportAllowed
        /// first; a single refused file returns false and nothing is attached.
        /// </summary>
        private bool AddDocuments(string[] newFiles)
        {
            if (Util.Assert(m_RightClickedOnAbsenceBlock != null && OneCellIsSelected()))
            {
                return false;
            }
            foreach (string f in newFiles)
            {
                if (!Lohn24.Instance.IsFileImportAllowed(f))
                {
                    return false;
                }
            }
            int rowIndex = m_SelectedCells.First.Value.Y;
            m_CurrentEmployees[rowIndex].AddDocumentsToAbsence(m_RightClickedOnAbsenceBlock, newFiles);
            m_ArrayOverlayElement.Draw();
            InvalidateRect(m_ArrayLocationVisible);
            return true;
        }

        private void ReduceCurrentDate()
        {
            DateTime newDate = Date;
            if (DateMode == DateModes.Day)
            {
                newDate = Date.AddDays(-1);
            }
            else if (DateMode == DateModes.Week)
            {
                // When the shown week spans two years and Date lies in the later year, the step
                // goes to the week's first day in the earlier year instead of back 7 days. This
                // matches IsCellActive, which treats a week as split at the year boundary.
                if (CurrentFirstDate.Year != CurrentLastDate.Year && Date.Year == CurrentLastDate.Year)
                {
                    newDate = CurrentFirstDate;
                }
                else
                {
                    newDate = Date.AddDays(-7);
                }
            }
            else if (DateMode == DateModes.Month)
            {
                newDate = Date.AddMonths(-1);
            }
            this.Date = newDate;
        }

        private void IncreaseCurrentDate()
        {
            DateTime newDate = Date;
            if (DateMode == DateModes.Day)
            {
                newDate = Date.AddDays(1);
            }
            else if (DateMode == DateModes.Week)
            {
                // Mirror of the backward step: from the earlier-year part of a split week, the
                // step goes to the week's last day in the later year.
                if (CurrentFirstDate.Year != CurrentLastDate.Year && Date.Year == CurrentFirstDate.Year)
                {
                    newDate = CurrentLastDate;
                }
                else
                {
                    newDate = Date.AddDays(7);
                }
            }
            else if (DateMode == DateModes.Month)
            {
                newDate = Date.AddMonths(1);
            }
            this.Date = newDate;
        }

        /// <summary>
        /// Does nothing when the mode is unchanged. Otherwise it stores and saves the mode as the
        /// last used one, recomputes the first shown date, rebuilds the view and raises
        /// DateModeChanged.
        /// </summary>
        public void SetDateModeWithoutDateChange(DateModes mode)
        {
            if (Lohn24.UserOptions.LastUsedDateMode != mode)
            {
                Lohn24.UserOptions.LastUsedDateMode = mode;
                Lohn24.UserOptions.Save();

                UpdateCurrentFirstDate();
                RecreateEverything();
                if (DateModeChanged != null)
                {
                    DateModeChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Function by other classes
        /// <summary>
        /// Converts a cell's position inside the grid into control coordinates: grid origin plus
        /// cell offset minus scroll. For example, X 100, grid left 150 and scroll 40 give 210.
        /// Rectangle is a struct, so the cell's own Location stays unchanged.
        /// </summary>
        public Rectangle GetCellLocation(Cell cell)
        {
            var cellLoc = cell.Location;
            cellLoc.X += m_ArrayLocationVisible.Left - horizontalScrollBar.Value;
            cellLoc.Y += m_ArrayLocationVisible.Top - verticalScrollBar.Value;
            return cellLoc;
        }

        public Point GetCellIndexFromPosition(Point pos)
        {
            return GetCellIndexFromPosition(pos, false);
        }

        /// <summary>
        /// Maps a control point to a column and row index. Rows are a fixed 25 pixels high and
        /// columns m_CellWidth wide, after m_LeftOffset.
        /// </summary>
        private Point GetCellIndexFromPosition(Point pos, bool clipSelectionInArray)
        {
            int x = (pos.X - m_ArrayLocationVisible.Left + horizontalScrollBar.Value - m_LeftOffset) / m_CellWidth;
            int y = (pos.Y - m_ArrayLocationVisible.Top + verticalScrollBar.Value) / 25;

            // Integer division truncates toward zero, so -10 / 30 would give column 0. A negative
            // offset is therefore mapped to -1 explicitly.
            if ((pos.X - m_ArrayLocationVisible.Left + horizontalScrollBar.Value - m_LeftOffset) < 0)
            {
                x = -1;
            }

            if ((pos.Y - m_ArrayLocationVisible.Top + verticalScrollBar.Value) < 0)
            {
                y = -1;
            }

            // Clipping keeps a selection being moved inside the grid. For example, with 31
            // columns, a selection 3 cells wide and MovingOffsetX 1, x is limited to 31 - (3 - 1)
            // = 29, and at least 1.
            if (clipSelectionInArray && CellsAreSelected())
            {
                Rectangle selectionRectangle = GetSelectionRectangle();
                if (x > GetColumnCount() - (selectionRectangle.Width / m_CellWidth - MovingOffsetX))
                {
                    x = GetColumnCount() - (selectionRectangle.Width / m_CellWidth - MovingOffsetX);
                }
                if (y > m_CurrentEmployees.Count - (selectionRectangle.Height / 25 - MovingOffsetY))
                {
                    y = m_CurrentEmployees.Count - (selectionRectangle.Height / 25 - MovingOffsetY);
                }
                if (x < MovingOffsetX)
                {
                    x = MovingOffsetX;
                }
                if (y < MovingOffsetY)
                {
                    y = MovingOffsetY;
                }
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Clears the hover state of the last hovered cell, repaints that cell and the header, and
        /// forgets the cell.
        /// </summary>
        public void ClearLastMouseOverCell()
        {
            if (m_LastMouseOverCell != null)
            {
                m_LastMouseOverCell.RemoveStatus(Cell.Status.MouseOver);
                m_ArrayElement.DrawCell(m_LastMouseOverCell.X, m_LastMouseOverCell.Y);
                InvalidateRect(GetCellLocation(m_LastMouseOverCell));
                m_ArrayHeaderElement.Draw();
                InvalidateRect(m_ArrayHeaderLocationVisible);
                m_LastMouseOverCell = null;
            }
        }

        /// <summary>
        /// Returns the absences under a cell. A null employee row gives an empty list.
        /// </summary>
        public List<Absence> GetAbsences(int x, int y)
        {
            if (CurrentEmployees[y] == null)
            {
                return new List<Absence>();
            }
            if (DateMode == DateModes.Day)
            {
                foreach (WorkingHours wh in CurrentEmployees[y].WorkingHoursList)
                {
                    if (wh.Weekday == CurrentFirstDate.DayOfWeek)
                    {
                        // In Day mode x is compared with hours: for work from 08:00 to 17:00, x
                        // must lie between 8 and 16. The minute before end time is used so that an
                        // end on the full hour excludes that hour.
                        if (!(x >= wh.StartTime.Hour && x <= wh.EndTime.AddMinutes(-1).Hour))
                        {
                            return new List<Absence>();
                        }
                    }
                }
                // A hovered cell without an absence also yields an empty list in Day mode.
                if (LastMouseOverCell != null && !LastMouseOverCell.HasAbsence)
                {
                    return new List<Absence>();
                }
                return CurrentEmployees[y].GetAbsences(Date);
            }
            else
            {
                return CurrentEmployees[y].GetAbsences(CurrentFirstDate.AddDays(x));
            }
        }

        public bool IsCellActive(Cell cell, bool ignoreConditionIfAbsence)
        {
            return IsCellActive(cell.X, cell.Y, ignoreConditionIfAbsence);
        }

        /// <summary>
        /// A cell is active when the employee's condition on that date represents working. With
        /// ignoreConditionIfAbsence, an absence on that date also makes it active. A null condition
        /// is always inactive.
        /// </summary>
        public bool IsCellActive(int x, int y, bool ignoreConditionIfAbsence)
        {
            DateTime today = CurrentFirstDate.AddDays(x);
            if (DateMode == DateModes.Day)
            {
                today = Date;
            }
            else if (DateMode == DateModes.Week)
            {
                // In Week mode, days of a week that fall outside Date's year are inactive.
                if (today.Year != Date.Year) //! affects on the days outside of first and last date
                {
                    return false;
                }
            }
            Employee.Condition condition = CurrentEmployees[y].GetConditionAtDate(today);

            if (ignoreConditionIfAbsence)
            {
                List<Absence> absenceList = CurrentEmployees[y].GetAbsences(today);

                return (condition == null) ? false : (condition.RepresentsWorking || absenceList.Count > 0);
            }
            else
            {
                return condition == null ? false : condition.RepresentsWorking;
            }
        }

        /// <summary>
        /// These highlight methods return the employee area when the highlight changed, and
        /// Rectangle.Empty otherwise, so callers invalidate only when needed.
        /// </summary>
        public Rectangle SetHighlightedEmployees(List<int> highlightedEmployees)
        {
            if (m_EmployeeElement.SetHighlightedEmployees(highlightedEmployees))
            {
                return m_EmployeesLocationVisible;
            }
            return Rectangle.Empty;
        }

        public Rectangle SetHighlightedEmployee(int highlightedEmployee)
        {
            if (m_EmployeeElement.SetHighlightedEmployee(highlightedEmployee))
            {
                return m_EmployeesLocationVisible;
            }
            return Rectangle.Empty;
        }

        public Rectangle ClearHighlightedEmployees()
        {
            if (m_EmployeeElement.ClearHighlightedEmployees())
            {
                return m_EmployeesLocationVisible;
            }
            return Rectangle.Empty;
        }

        public void SetStartEndHour(int start, int end)
        {
            // Hours must lie in 0 to 23 with end not before start; equal values give a single
            // hour.
            if (start > 23 || start < 0 || end > 23 || end < 0 || end < start)
            {
                throw new Exception("Invalid start and end hour set for day view of attendance list");
            }

            this.m_StartHour = start;
            this.m_EndHour = end;
        }

        public void SetStartEndWeekday(System.DayOfWeek start, System.DayOfWeek end)
        {
            // Sunday (0) is counted as 7, so weeks run Monday first: Monday to Sunday (1 to 7) is
            // valid, while Sunday to Monday (7 to 1) throws. The original enum values are stored.
            int first = start == 0 ? 7 : (int)start;
            int last = end == 0 ? 7 : (int)end;

            if (last < first)
            {
                throw new Exception("Invalid start and end week day set for week view of attendance list");
            }

            this.m_StartWeekDay = start;
            this.m_EndWeekDay = end;
        }

        /// <summary>
        /// Day mode has one column per hour from StartHour to EndHour plus one more, so 8 to 17
        /// gives 11. Week mode counts the weekdays (Monday to Friday gives 5). Month mode has one
        /// column per day of Date's month. Any other mode gives 0.
        /// </summary>
        public int GetColumnCount()
        {
            switch (DateMode)
            {
                case DateModes.Day:
                    return EndHour - StartHour + 1 + 1;
                case DateModes.Week:
                    return EndWeekDayInt - StartWeekDayInt + 1;
                case DateModes.Month:
                    return DateTime.DaysInMonth(Date.Year, Date.Month);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Clears the Selected flag on every selected cell, repaints those cells and starts a new
        /// empty list. The returned bounding box lets the caller invalidate when forceRedraw is
        /// false.
        /// </summary>
        public Rectangle UnselectAllCells(bool forceRedraw)
        {
            if (CellsAreSelected())
            {
                Rectangle cellLocationBBox = Rectangle.Empty;

                foreach (Cell cell in m_SelectedCells)
                {
                    cell.CurrentStatus &= ~Cell.Status.Selected;
                    m_ArrayElement.DrawCell(cell.X, cell.Y);
                    cellLocationBBox = Util.UnionNonEmptyRect(cellLocationBBox, GetCellLocation(cell));
                }
                m_SelectedCells = new LinkedList<Cell>();
                if (forceRedraw) InvalidateRect(cellLocationBBox);
                return cellLocationBBox;
            }
            return Rectangle.Empty;
        }

        public Rectangle SelectCell(int x, int y, bool forceRepaint)
        {
            // && binds tighter than ||, so the cell is skipped when it is already selected and
            // listed, or when it is inactive. An absence makes a cell count as active here.
            if (m_ArrayElement.Cells[x, y].HasStatus(Cell.Status.Selected) && m_SelectedCells.Contains(m_ArrayElement.Cells[x, y]) || !IsCellActive(x, y, true))
            {
                return Rectangle.Empty;
            }
            if (m_ArrayElement.Cells[x, y] is ImageCell)
            {
                return Rectangle.Empty;
            }
            m_ArrayElement.Cells[x, y].AddStatus(Cell.Status.Selected);
            // AddFirst puts the newest cell at First, which RemoveAbsenceFromSelection then treats
            // as one corner.
            m_SelectedCells.AddFirst(m_ArrayElement.Cells[x, y]);
            m_ArrayElement.DrawCell(x, y);
            Rectangle locationBBox = GetCellLocation(m_ArrayElement.Cells[x, y]);
            if (forceRepaint) InvalidateRect(locationBBox);
            return locationBBox;
        }

        /// <summary>
        /// rowIndex counts display rows, including group header rows from GroupIndex. The index is
        /// clamped to the row range, and a group header only clears the hover state.
        /// </summary>
        public void DrawRowBorder(System.Drawing.Graphics g, int rowIndex)
        {
            if (rowIndex < 0) rowIndex = 0;
            if (rowIndex >= m_CurrentEmployees.Count + GroupIndex.Count) rowIndex = m_CurrentEmployees.Count + GroupIndex.Count - 1;

            int groups = 0;
            foreach (var ind in GroupIndex)
            {
                if (ind < rowIndex) ++groups;
                if (ind == rowIndex)
                {
                    ClearLastMouseOverCell();
                    return;
                }
            }
            // Converts to an employee row by subtracting the group headers above it. For example,
            // with GroupIndex {0, 5} and rowIndex 7, groups is 2 and the employee row is 5.
            rowIndex -= groups;
            if (rowIndex < 0)
            {
                ClearLastMouseOverCell();
                return;
            }

            Rectangle visibleUnion = UnselectAllCells(false);

            // Resets every cell to Normal, which also drops hover and any earlier border
            // highlight, before the new row is marked.
            for (int colIndex = 0; colIndex < m_ArrayElement.Cells.GetLength(0); ++colIndex)
                for (int rowCursor = 0; rowCursor < m_ArrayElement.Cells.GetLength(1); ++rowCursor)
                    m_ArrayElement.Cells[colIndex, rowCursor].CurrentStatus = Cell.Status.Normal;

            for (int i = 0; i < GetColumnCount(); ++i)
            {
                m_ArrayElement.Cells[i, rowIndex].CurrentStatus |= Cell.Status.BorderHighlighted;
                m_ArrayElement.BorderCell(i, rowIndex);
                visibleUnion = Util.UnionNonEmptyRect(visibleUnion, GetCellLocation(m_ArrayElement.Cells[i, rowIndex]));
            }

            // The employee element expects display numbering, so the group count is added back.
            m_EmployeeElement.EmployeeIndexWithBorder = rowIndex + groups;
            InvalidateRect(visibleUnion);
            if (m_EmployeeElement.SetHighlightedEmployee(rowIndex + groups))
            {
                InvalidateRect(m_EmployeesLocationVisible);
            }
            DrawAllNew();
        }
        #endregion
    }
}
