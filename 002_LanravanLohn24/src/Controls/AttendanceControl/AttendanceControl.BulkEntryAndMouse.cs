/*
 * Handles the attendance grid's bulk menu actions and its raw mouse input. The bulk handlers build
 * an employee list from the selection, from all shown employees, or from everyone in the selected
 * employees' departments. They filter that list by rights and working days, confirm with
 * AddBulkAttendanceDialog or a message box, write attendance times or vacation absences through
 * Lohn24.Instance or AddAbsence, and then call RecreateEverything. The mouse handlers translate
 * control coordinates into each page element's scrolled local space, let the date, employee,
 * header and array elements react, union the rectangles they report and invalidate that area once.
 * Double clicks switch to a day or open an absence's document, memo or pause dialog, and wheel
 * messages, including horizontal ones caught in WndProc, move the scrollbars.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Lanravan.UI;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.ComponentModel.Design;
using Lanravan.Lohn24.Controls.AttendanceControl;
using Lanravan.Lohn24.UI.SolvoNia;
using Microsoft.Win32;
using System.Data.SQLite;
using Lanravan.Lohn24;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    /// <summary>
    /// Control für die Darstellung der Anwesenheitsliste
    /// </summary>
    public sealed partial class AttendanceControl : UserControl, SolvoNiaable
    {
        /// <summary>
        /// Removes every attendance time on the current Date for all shown employees after a yes/no
        /// confirmation. Week-off employees are included here (withWeekOff true), unlike in the
        /// entry handlers.
        /// </summary>
        private void menuItemBulkRemoveAttendanceAllAN(object sender, EventArgs e)
        {
            // The filter runs with messages off, so employees without a working day on Date or
            // without rights are dropped silently and the result is never null. Existing entries
            // are not checked, since they are what gets removed.
            List<Employee> employeesToBulkEnter = AllSelectedEmployeesAllowedToBulkAttendance(CurrentEmployees, false, false, true);

            // The count in the prompt is the filtered list, not every shown employee.
            DialogResult dr = MessageBoxEx.Show("Sollen wirklich alle Anweseneheitszeiten für "
                + employeesToBulkEnter.Count + " Arbeitnehmer am " + Date.ToShortDateString() + " entfert werden?",
                "Anwesenheitseintrag alle entfernen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dr == DialogResult.No)
                return;

            foreach (Employee empl in employeesToBulkEnter)
            {
                // Rights are tested again for each employee, with the same condition the filter
                // already applied.
                if (Lohn24.Instance.CurrentUser.HasRightAttendance(empl.ID) ||
                    Lohn24.Instance.CurrentUser.RightCreateUser) //führt auch auf RightOwner zurück
                {
                    // Every attendance time of that day is removed, not only entries made by a
                    // bulk action.
                    LinkedList<AttendanceTime> attendanceTimes = empl.GetAttendanceTimeForDay(Date);
                    foreach (AttendanceTime attendanceTime in attendanceTimes)
                    {
                        Lohn24.Instance.RemoveAttendanceTime(empl, attendanceTime);
                    }
                }
            }

            // Reached only after the user confirms; rebuilds the grid from the changed data.
            RecreateEverything();
        }

        /// <summary>
        /// Adds one attendance time per shown employee for Date, built from the employee's base
        /// working hours for that weekday. Only employees with no absence and no attendance time on
        /// Date are included, so a second run adds nothing.
        /// </summary>
        private void menuItemBulkAttendanceAllAN(object sender, EventArgs e)
        {
            // checkOverridingAbsenceAttendance is true and messages are off, so employees who have
            // existing entries, no working day, no rights or a week off are skipped silently.
            List<Employee> employeesToBulkEnter = AllSelectedEmployeesAllowedToBulkAttendance(
                CurrentEmployees, true);

            // An empty or null result is reported as already added, and the method returns without
            // opening the dialog or redrawing.
            if (employeesToBulkEnter == null || employeesToBulkEnter.Count <= 0)
            {
                MessageBoxEx.Show("Es wurden bereits Anwesenheitszeit für alle Arbeitnehmer hinzugefügt!",
                    "Bereits hinzugefügt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // A first argument of false opens the dialog in attendance mode; the vacation handlers
            // pass true.
            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(false, employeesToBulkEnter, Date, false);
            // On cancel nothing is written, but the grid is still rebuilt below.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (Employee empl in employeesToBulkEnter)
                {
                    // Only employees whose condition on Date counts as working get an entry; a
                    // null condition is skipped.
                    if (empl.GetConditionAtDate(Date) != null &&
                        empl.GetConditionAtDate(Date).RepresentsWorking)
                    {
                        // Stays null when no WorkingHours entry matches the weekday; the first
                        // match in the list wins.
                        WorkingHours workingHours = null;
                        // suche für den ausgewählten Arbeitnehmer die entsprechenden Arbeitszeiten
                        foreach (WorkingHours wh in empl.WorkingHoursList)
                        {
                            if (wh.Weekday == Date.DayOfWeek)
                            {
                                workingHours = wh;
                                break;
                            }
                        }

                        // Builds the entry from the matched working hours, then stamps the
                        // employee, the creator login, the current time and the machine name, and
                        // marks it as not a quick entry before saving.
                        AttendanceTime attendanceTime = GetAttendanceForWorkingHour(workingHours, Date);
                        attendanceTime.Employee_ID = empl.ID;
                        attendanceTime.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                        attendanceTime.CreatedAt = DateTime.Now;
                        attendanceTime.PCName = Environment.MachineName;
                        attendanceTime.QuickEntry = false;

                        // Every bulk entry passes false as the third argument.
                        Lohn24.Instance.AddAttendanceTime(
                            empl,
                            attendanceTime,
                            false);
                    }
                }
            }
            // Runs whether or not the dialog was confirmed.
            RecreateEverything();
        }

        /// <summary>
        /// Like the all-employees variant, but for the selected employees and with messages on. A
        /// single selected employee without a working day or without rights cancels the whole
        /// action. Existing entries are not checked here, so an employee may end up with a further
        /// attendance time on Date.
        /// </summary>
        private void menuItemBulkAttendanceAN(object sender, EventArgs e)
        {
            List<Employee> employeesToBulkEnter = AllSelectedEmployeesAllowedToBulkAttendance(
                SelectedEmployees, false, true);

            // Null means a warning was already shown. An empty selection gives an empty list and
            // still opens the dialog.
            if (employeesToBulkEnter == null)
                return;

            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(false, employeesToBulkEnter, Date, false);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Entries are written only for the employees that passed the check above.
                foreach (Employee empl in employeesToBulkEnter)
                {
                    // Builds each entry the same way as menuItemBulkAttendanceAllAN.
                    if (empl.GetConditionAtDate(Date).RepresentsWorking)
                    {
                        WorkingHours workingHours = null;
                        // suche für den ausgewählten Arbeitnehmer die entsprechenden Arbeitszeiten
                        foreach (WorkingHours wh in empl.WorkingHoursList)
                        {
                            if (wh.Weekday == Date.DayOfWeek)
                            {
                                workingHours = wh;
                                break;
                            }
                        }

                        AttendanceTime attendanceTime = GetAttendanceForWorkingHour(workingHours, Date);
                        attendanceTime.Employee_ID = empl.ID;
                        attendanceTime.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                        attendanceTime.CreatedAt = DateTime.Now;
                        attendanceTime.PCName = Environment.MachineName;
                        attendanceTime.QuickEntry = false;

                        Lohn24.Instance.AddAttendanceTime(
                            empl,
                            attendanceTime,
                            false);
                    }
                }
            }

            // Runs whether or not the dialog was confirmed.
            RecreateEverything();
        }

        /// <summary>
        /// Month variant of the filter. It tests against the given date instead of Date and applies
        /// only the working-day and rights checks. With withMessageSammel true, the first employee
        /// without rights shows a warning and the method returns null.
        /// </summary>
        private List<Employee> AllSelectedEmployeesAllowedToBulkAttendanceMonth(
            List<Employee> listEnterToCheck, DateTime date,
            bool checkOverridingAbsenceAttendance = false, bool withMessageSammel = false)
        {

            List<Employee> employeesToBulkEnter = new List<Employee>();

            foreach (Employee empl in listEnterToCheck)
            {
                // Employees without a working day on that date are dropped silently, even with
                // messages on.
                if (!empl.HasToWorkWithoutHoliday(date))
                    continue;

                // An employee is rejected only when both HasRightAttendance for that employee and
                // RightCreateUser are missing.
                if (!Lohn24.Instance.CurrentUser.HasRightAttendance(empl.ID) &&
                    !Lohn24.Instance.CurrentUser.RightCreateUser) //führt auch auf RightOwner zurück
                {
                    if (withMessageSammel)
                    {
                        MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die Sie keine Rechte besitzten." +
                                        "\nEin Sammeleintrag ist deshalb nicht möglich.", "Sammeleintrag nicht möglich",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    continue;
                }

                employeesToBulkEnter.Add(empl);
            }

            return employeesToBulkEnter;
        }

        /// <summary>
        /// Shared filter for the bulk attendance actions. The checks run in this order: week off
        /// (unless withWeekOff), working day on Date, attendance rights, and optionally existing
        /// absences or attendance times. With withMessageSammel false, failing employees are
        /// skipped and the result is never null. With it true, the first failure shows its warning
        /// and returns null, so callers must stop on null. Example: if the second of three selected
        /// employees lacks rights, one message appears, null is returned, and the third is never
        /// examined.
        /// </summary>
        private List<Employee> AllSelectedEmployeesAllowedToBulkAttendance(
            List<Employee> listEnterToCheck,
            bool checkOverridingAbsenceAttendance = false, bool withMessageSammel = false, bool withWeekOff = false)
        {

            List<Employee> employeesToBulkEnter = new List<Employee>();

            foreach (Employee empl in listEnterToCheck)
            {
                // Week-off employees are skipped silently even with messages on, unless
                // withWeekOff lets them through.
                if (!withWeekOff && empl.WeekOff)
                    continue;

                // HasToWorkWithoutHoliday decides whether the employee is expected to work on
                // Date. If not, the warning about missing base working times is shown or the
                // employee is skipped.
                if (!empl.HasToWorkWithoutHoliday(Date))
                {
                    if (withMessageSammel)
                    {
                        MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die im ausgewählten Zeitraum keine" +
                                        "\nBasisarbeitszeiten hinterlegt sind. Ein Sammeleintrag ist deshalb nicht möglich.", "Sammeleintrag nicht möglich",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returning here ends the scan, so later employees are not examined.
                        return null;
                    }
                    continue;

                }

                // Rejected only when both the per-employee attendance right and RightCreateUser
                // are missing.
                if (!Lohn24.Instance.CurrentUser.HasRightAttendance(empl.ID) &&
                    !Lohn24.Instance.CurrentUser.RightCreateUser) //führt auch auf RightOwner zurück
                {
                    if (withMessageSammel)
                    {
                        MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die Sie keine Rechte besitzten." +
                                        "\nEin Sammeleintrag ist deshalb nicht möglich.", "Sammeleintrag nicht möglich",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return null;
                    }
                    continue;
                }

                // Only the all-employees entry action turns this on, so new entries are not laid
                // over existing absences or attendance times.
                if (checkOverridingAbsenceAttendance)
                {
                    // A single absence or a single attendance time on Date is enough to exclude
                    // the employee.
                    if (empl.GetAbsences(Date).Count > 0 || empl.GetAttendanceTimeForDay(Date).Count > 0)
                    {
                        if (withMessageSammel)
                        {
                            MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die bereits Abwesenheitszeiten bzw." +
                                            "\nAnwesenheitszeiten eingetragen sind.", "Sammeleintrag nicht möglich",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return null;
                        }
                        continue;
                    }
                }

                employeesToBulkEnter.Add(empl);
            }

            return employeesToBulkEnter;
        }

        /// <summary>
        /// Bulk attendance for whole departments. Every shown employee in the department of any
        /// selected employee is collected and then filtered with messages on, so one failing
        /// employee cancels the whole action.
        /// </summary>
        private void menuItemBulkAttendanceDepartment(object sender, EventArgs e)
        {
            List<Employee> employeesToBulkEnter = new List<Employee>();
            foreach (Employee empl in SelectedEmployees)
            {
                //Alle Arbeitnehemr mit der gleichen Abteilung wie ein ausgewählter Arbeitnehmer werden displaed

                foreach (Employee displayedEmployee in CurrentEmployees)
                {
                    // Contains keeps the list free of duplicates when several selected employees
                    // share a department. Example: selecting two employees of department X and one
                    // of Y yields all shown members of X and Y, each once.
                    if (empl.Department == displayedEmployee.Department && !employeesToBulkEnter.Contains(displayedEmployee))
                    {
                        employeesToBulkEnter.Add(displayedEmployee);
                    }
                }

            }

            // Existing entries are not checked (false), but the list can still be empty, for
            // example when nothing is selected.
            employeesToBulkEnter = AllSelectedEmployeesAllowedToBulkAttendance(employeesToBulkEnter, false, true);

            if (employeesToBulkEnter == null)
                return;

            // An empty list ends the action without opening the dialog or redrawing.
            if (employeesToBulkEnter.Count <= 0)
            {
                MessageBoxEx.Show("Es wurden bereits Anwesenheitszeit für alle Arbeitnehmer hinzugefügt!",
                    "Bereits hinzugefügt", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }


            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(false, employeesToBulkEnter, Date, false);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (Employee empl in employeesToBulkEnter)
                {
                    if (empl.GetConditionAtDate(Date).RepresentsWorking)
                    {
                        WorkingHours workingHours = null;
                        // suche für den ausgewählten Arbeitnehmer die entsprechenden Arbeitszeiten
                        foreach (WorkingHours wh in empl.WorkingHoursList)
                        {
                            if (wh.Weekday == Date.DayOfWeek)
                            {
                                workingHours = wh;
                                break;
                            }
                        }

                        AttendanceTime attendanceTime = GetAttendanceForWorkingHour(workingHours, Date);
                        attendanceTime.Employee_ID = empl.ID;
                        attendanceTime.CreatedBy = Lohn24.Instance.CurrentUser.Login;
                        attendanceTime.CreatedAt = DateTime.Now;
                        attendanceTime.PCName = Environment.MachineName;
                        attendanceTime.QuickEntry = false;

                        Lohn24.Instance.AddAttendanceTime(
                            empl,
                            attendanceTime,
                            false);
                    }
                }
                    
                    
            }
            RecreateEverything();
        }
        
        /// <summary>
        /// Bulk vacation for the selected employees. The rights check is all-or-nothing: one
        /// employee without the vacation right, when RightCreateUser is also missing, aborts the
        /// action before the dialog opens.
        /// </summary>
        private void menuItemBulkVacationAN(object sender, EventArgs e)
        {
            foreach (Employee empl in SelectedEmployees)
            {
                if (!Lohn24.Instance.CurrentUser.HasRightVacation(empl.ID)
                    && !Lohn24.Instance.CurrentUser.RightCreateUser)
                {
                    MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die Sie keine Rechte besitzten." +
                                "\nEin Sammeleintrag ist deshalb nicht möglich.", "Sammeleintrag nicht möglich",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // A first argument of true opens the dialog in vacation mode; its VacationType decides
            // the part of the day.
            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(true, SelectedEmployees, Date, false);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (Employee empl in SelectedEmployees)
                {
                    // Vacation is entered only for employees whose condition counts as working,
                    // who are not free employees and who have to work on Date. All others are
                    // passed over without a message.
                    if (empl.GetConditionAtDate(Date).RepresentsWorking &&
                        !empl.IsFreeEmployee && empl.HasToWork(Date))
                    {

                        Absence absence = new Absence();

                        absence.Type = AbsenceType.Vacation;
                        absence.StartDay = Date;
                        // VacationType 1 means the whole day (0 to 1), 2 the morning (0 to 0.5),
                        // and any other value the afternoon (0.5 to 1).
                        absence.StartDayPart = (
                            dlg.VacationType == 1) ? 0 :     //Urlaub eintragen/löschen - Ganztags
                            (dlg.VacationType == 2) ? 0 : 0.5m; // Vormittags, : Nachmittags
                        absence.EndDay = Date;
                        // The matching end part is 1 for the whole day, 0.5 for the morning and 1
                        // for the afternoon. Example: VacationType 2 gives StartDayPart 0 and
                        // EndDayPart 0.5, a half day ending at midday.
                        absence.EndDayPart = (
                            dlg.VacationType == 1) ? 1 :     //Urlaub eintragen/löschen - Ganztags
                            (dlg.VacationType == 2) ? 0.5m : 1; // Vormittags, : Nachmittags
                        // Value is computed from the filled-in absence, so it must come after the
                        // days and day parts are set.
                        absence.Value = empl.GetCalculatedVacationDays(absence);

                        // Goes through this control's AddAbsence rather than calling
                        // Lohn24.Instance directly.
                        AddAbsence(empl, absence);
                    }
                }
            }

            RecreateEverything();
        }

        /// <summary>
        /// Department variant of the bulk vacation. It uses the same collection as
        /// menuItemBulkAttendanceDepartment, the same all-or-nothing vacation rights check and the
        /// same per-employee absence building.
        /// </summary>
        private void menuItemBulkVacationDepartment(object sender, EventArgs e)
        {
            List<Employee> employeesToBulkEnter = new List<Employee>();
            foreach (Employee empl in SelectedEmployees)
            {
                //Alle Arbeitnehemr mit der gleichen Abteilung wie ein ausgewählter Arbeitnehmer werden displaed

                foreach (Employee displayedEmployee in CurrentEmployees)
                {
                    if (empl.Department == displayedEmployee.Department && !employeesToBulkEnter.Contains(displayedEmployee))
                    {
                        employeesToBulkEnter.Add(displayedEmployee);
                    }   
                }
            }
            // Rights are checked over the whole department list, so a department colleague without
            // rights who was never selected also blocks the action.
            foreach (Employee empl in employeesToBulkEnter)
            {
                if (!Lohn24.Instance.CurrentUser.HasRightVacation(empl.ID)
                    && !Lohn24.Instance.CurrentUser.RightCreateUser)
                {
                    MessageBoxEx.Show("Der Sammeleintrag betrifft Arbeitnehmer, für die Sie keine Rechte besitzten." +
                                "\nEin Sammeleintrag ist deshalb nicht möglich.", "Sammeleintrag nicht möglich",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }                
            }

            AddBulkAttendanceDialog dlg = new AddBulkAttendanceDialog(true, employeesToBulkEnter, Date, false);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (Employee empl in employeesToBulkEnter)
                {
                    if (empl.GetConditionAtDate(Date).RepresentsWorking &&
                        !empl.IsFreeEmployee && empl.HasToWork(Date))
                    {

                        Absence absence = new Absence();

                        absence.Type = AbsenceType.Vacation;
                        absence.StartDay = Date;
                        absence.StartDayPart = (
                            dlg.VacationType == 1) ? 0 :     //Urlaub eintragen/löschen - Ganztags
                            (dlg.VacationType == 2) ? 0 : 0.5m; // Vormittags, : Nachmittags
                        absence.EndDay = Date;
                        absence.EndDayPart = (
                            dlg.VacationType == 1) ? 1 :     //Urlaub eintragen/löschen - Ganztags
                            (dlg.VacationType == 2) ? 0.5m : 1; // Vormittags, : Nachmittags
                        absence.Value = empl.GetCalculatedVacationDays(absence);

                        AddAbsence(empl, absence);
                    }
                }
            }
            // Runs whether or not the dialog was confirmed, but not after the rights check aborts.
            RecreateEverything();
        }

     /// <summary>
     /// Forwards a mouse move to the date, employee, header and array elements. It clears hover and
     /// employee highlights where the cursor has left them, moves the tooltip label, and repaints
     /// the collected area once at the end. Each element may add to rect through ref; when it
     /// returns true, its whole visible area is unioned in as well.
     /// </summary>
     private void AttendanceControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Collect everything invalidated, then repaint once.
            Rectangle rect = Rectangle.Empty;

            // Date control
            if (m_DateElement.MouseMove(sender, e, ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_DateElement.Location);

            // Employee panel etc. operate in page-local coords, so they get
            // the offset-translated event. Date control gets the raw event
            // because it lives outside the page element.
            if (m_EmployeeElement.MouseMove(sender, OffsetMouseEventToVisibleLocation(e, m_EmployeesLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_EmployeesLocationVisible);
            if (m_ArrayHeaderElement.MouseMove(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayHeaderLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayHeaderLocationVisible);

            // The last hovered cell is cleared as soon as the cursor is outside its rectangle,
            // before the array element handles the move.
            if (m_LastMouseOverCell != null)
            {
                if (!GetCellLocation(m_LastMouseOverCell).Contains(e.Location))
                {
                    ClearLastMouseOverCell();
                }
            }

            if (m_ArrayElement.MouseMove(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayLocationVisible);

            // Employee highlights are cleared only when no cells are selected and the cursor is
            // outside the employee and array areas or below the array's last row. While the left
            // button is down and any employee is selected, the highlights are kept.
            if (!CellsAreSelected()) //If no cell is highlighted (selected with mouse up)...
            {
                //...and mouse is hovering over an activit label...
                if ((m_EmployeesLocationVisible.Contains(e.Location)
                    || m_ArrayLocationVisible.Contains(e.Location)) &&
                    e.Y <= m_ArrayElement.Location.Bottom + m_ArrayLocationVisible.Top)
                {
                    //...do nothing
                }
                else
                {
                    //...in any other case clear the employee selection.
                    if (e.Button != MouseButtons.Left || m_EmployeeElement.SelectedEmployees.Count <= 0)
                        //Bugfix B6388
                    {
                        // ClearHighlightedEmployees returns the area it changed, which joins the
                        // single repaint.
                        rect = Util.UnionNonEmptyRect(rect, ClearHighlightedEmployees());
                    }
                }
            }

            // ToolTip updating should be NonInvalidate
            labelInfo.Left = (e.X + labelInfo.Width) > Width ? (Width - labelInfo.Width) : e.X;
            // The label normally sits its own height plus 10 pixels above the cursor. When that
            // would put it within 8 pixels of the top, it goes 30 pixels below the cursor instead.
            // Example: e.Y 20 and height 15 give 5, which is below 8, so Top becomes 50. Left is
            // clamped so the label does not run past the right edge.
            labelInfo.Top = ((e.Y - labelInfo.Height) < 8 ? e.Y + 30 : e.Y - labelInfo.Height - 10);
            // The first non-empty tooltip wins, in the order date, array header, array, overlay,
            // employee. Turning ShowTooltips off only skips the date element's text; the later
            // elements are still consulted.
            string tooltip = Lohn24.UserOptions.ShowTooltips ? m_DateElement.ToolTipText : "";
            tooltip = (string.IsNullOrEmpty(tooltip) ? m_ArrayHeaderElement.ToolTipText : tooltip);
            tooltip = (string.IsNullOrEmpty(tooltip) ? m_ArrayElement.ToolTipText : tooltip);
            tooltip = (string.IsNullOrEmpty(tooltip) ? m_ArrayOverlayElement.ToolTipText : tooltip);
            tooltip = (string.IsNullOrEmpty(tooltip) ? m_EmployeeElement.ToolTipText : tooltip);
            // Text and visibility change only when the tooltip text differs. The position is
            // recomputed after the text is set.
            if (tooltip != labelInfo.Text)
            {
                labelInfo.Text = tooltip;
                labelInfo.Visible = !string.IsNullOrEmpty(tooltip);
                labelInfo.Left = (e.X + labelInfo.Width) > Width ? (Width - labelInfo.Width) : e.X;
                labelInfo.Top = ((e.Y - labelInfo.Height) < 8 ? e.Y + 30 : e.Y - labelInfo.Height - 10);
            }
            // ---

            InvalidateRect(rect);
            // Update paints the invalidated area immediately instead of waiting for the message
            // queue.
            Update();
        }

        /// <summary>
        /// On leaving the control, the hover cell is cleared; the result of CellsAreSelected is
        /// discarded.
        /// </summary>
        private void AttendanceControl_MouseLeave(object sender, EventArgs e)
        {
            CellsAreSelected();

            ClearLastMouseOverCell();
        }

        /// <summary>
        /// Behandelt den Doppelklick auf ein Element
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AttendanceControl_DoubleClick(object sender, System.EventArgs e)
        {
            // Only handle real mouse events. The parent's DoubleClick
            // chain was firing with neither `is MouseEventArgs` nor
            // `is SolvoNiaEventArgs` in some flows, NRE'ing here.
            if (!(e is System.Windows.Forms.MouseEventArgs)) return;
            System.Windows.Forms.MouseEventArgs me = (System.Windows.Forms.MouseEventArgs)e;
            //sender is ControlPanel => UnselectAllControlPanels() in ControlPanel
            if (me.Button != System.Windows.Forms.MouseButtons.Left) return;

            Rectangle rect = Rectangle.Empty;

            // If we double-clicked outside an existing selection, collapse
            // the selection before routing the dblclick so the new
            // selection state is consistent.
            if (!GetSelectionRectangle().Contains(me.Location))
            {
                 rect = Util.UnionNonEmptyRect(rect, UnselectAllCells(false));
            }

            // If the employee panel handles the double click, the method ends at once.
            if (m_EmployeeElement.DoubleClickMouse(sender, OffsetMouseEventToVisibleLocation(me, m_EmployeesLocationVisible), ref rect)) 
                return;
            
            //...check whether given mouse position (based on the ABSOLUTE position of the control as the coordinates of the mouse are absolute) is within the specified area
            Point cp = PointToClient(Cursor.Position);

            // In the week and month views a double click on a day shows that day (or the document
            // or memo of the absence clicked on); its column is the day (the day view's are hours).
            if (DateMode != DateModes.Day && m_ArrayLocationVisible.Contains(cp)) //only treat clicks inside the array
            {
                // Column X is the day offset from CurrentFirstDate and row Y is the employee
                // index; rows past the last employee are ignored.
                Point cellIndex = GetCellIndexFromPosition(cp);

                if (cellIndex.Y > m_CurrentEmployees.Count - 1)
                    return;

                // Correct mouse click position
                cp.X -= m_ArrayLocationVisible.Left;

                bool showDay = true;
                //If a double click on an absence has occured, show the memo or document instead of the chosen day
                List<Absence> absenceList = GetAbsences(cellIndex.X, cellIndex.Y); //x, y

                // GetAbsences may return null for the cell, and then the day view is opened.
                if (absenceList != null)
                {
                    foreach (Absence absence in absenceList)
                    {
                        if (absence.HasDocuments ||
                            !String.IsNullOrEmpty(absence.Memo))
                        {
                            int rightAbsenceEnd; //x position of right end of the absence
                            // If right absence border = right border of the panel -> no extension to the right
                            if (absence.EndDay >= CurrentLastDate)
                                rightAbsenceEnd = m_ArrayElement.Cells[GetColumnCount()-1, 0].Location.Right;
                            else
                            {
                                // Fr 26.06.2015 - bei Ganztagesansicht falsches Symbol, wenn vor dem 31. Tag geklickt wurde
                                TimeSpan tsEnd = absence.EndDay - CurrentFirstDate; 
                                // The number of days between CurrentFirstDate and the absence's
                                // end gives the column of the end cell. Example: a first date on
                                // the 1st and an end day on the 5th give column 4.
                                int cellIndXEnd = tsEnd.Days;
                                rightAbsenceEnd = m_ArrayElement.Cells[cellIndXEnd, 0].Location.Right;
                            }
                            // Trims the last cell by the unused part of the day. Example: a cell
                            // width of 30 with EndDayPart 0.5 subtracts 15, so the block ends
                            // mid-cell; EndDayPart 1 subtracts nothing.
                            rightAbsenceEnd -= m_CellWidth - (int)(m_CellWidth * absence.EndDayPart);

                            // Clicks at or left of the block's right end count as clicks on this
                            // absence; clicks further right fall through to opening the day.
                            if (cp.X <= rightAbsenceEnd)  //absence starts or ends past 31st day: all clicks later than 31th day should be a double click on that line
                            {
                                // Berechtigung für Abwesenheit bezogen d.arbeitnehmer abfragen
                                switch (absence.Type)
                                {
                                    // Without the matching right for this employee, continue skips
                                    // the absence, so its documents or memo are not opened.
                                    // Absence types not listed in the switch need no right here.
                                    case AbsenceType.Illness:
                                        if (!Lohn24.Instance.CurrentUser.HasRightIllness(m_CurrentEmployees[cellIndex.Y].ID))
                                            continue; //#3070: Do not allow users to open documents
                                        break;
                                    case AbsenceType.Vacation:
                                        if (!Lohn24.Instance.CurrentUser.HasRightVacation(m_CurrentEmployees[cellIndex.Y].ID))
                                            continue; //#3070: Do not allow users to open documents
                                        break;
                                    case AbsenceType.VacationPlanned:
                                        if (!Lohn24.Instance.CurrentUser.HasRightVacationPlanned(m_CurrentEmployees[cellIndex.Y].ID))
                                            continue; //#3070: Do not allow users to open documents
                                        break;
                                    case AbsenceType.Custom:
                                        if (!Lohn24.Instance.CurrentUser.HasRightCustomAbsence(m_CurrentEmployees[cellIndex.Y].ID))
                                            continue; //#3070: Do not allow users to open documents
                                        break;
                                }

                                //show docs
                                if (absence.HasDocuments && cp.X > (rightAbsenceEnd - PRINT_TITLE_HEIGHT))
                                {
                                    // Documents open when the click falls within
                                    // PRINT_TITLE_HEIGHT pixels left of the block's end.
                                    // m_RightClickedOnAbsenceBlock is set to this absence before
                                    // the document menu handler is called. break ends the search,
                                    // and showDay false keeps the grid from switching to the day
                                    // view.
                                    m_RightClickedOnAbsenceBlock = absence;
                                    menuItemShowDocument_Click(this, System.EventArgs.Empty);
                                    showDay = false;
                                    break;
                                }
                                //show memo
                                if (!String.IsNullOrEmpty(absence.Memo))
                                {
                                    // The memo zone is the last PRINT_TITLE_HEIGHT pixels before
                                    // the block's end when there are no documents. Otherwise it is
                                    // the strip of the same width just left of the document zone.
                                    // Example: with a block end of 300 and a height of 16,
                                    // documents take clicks above 284 and the memo takes clicks
                                    // strictly between 268 and 284.
                                    if ((!absence.HasDocuments && cp.X > (rightAbsenceEnd - PRINT_TITLE_HEIGHT))
                                        || (absence.HasDocuments && cp.X > (rightAbsenceEnd - (PRINT_TITLE_HEIGHT * 2))
                                            && cp.X < (rightAbsenceEnd - PRINT_TITLE_HEIGHT)))
                                    {
                                        m_RightClickedOnAbsenceBlock = absence;
                                        menuItemMemo_Click(this, System.EventArgs.Empty);
                                        showDay = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // If no absence block was clicked, goto the day it was clicked
                if (showDay)
                {
                    // Fr 26.06.2015 - bei Ganztagesansicht falsches Datum, wenn vor dem 31. Tag geklickt wurde
                    m_CurrentDate = m_CurrentFirstDate.AddDays(cellIndex.X);
                    // The clicked column sets m_CurrentDate to the first date plus X days, and the
                    // view switches to day mode without a further date change. Example: a first
                    // date on the 1st and column 9 open the 10th.
                    SetDateModeWithoutDateChange(DateModes.Day);
                }
            }

            // Day view: a double click on an attendance time opens its pause dialog (the column is
            // the hour). Else: a double click above has just switched to the day view.
            else if (DateMode == DateModes.Day)
            {
                // In the day view, columns are hours and rows include group header rows, so the
                // row must be mapped back to an employee index.
                Point cp2 = PointToClient(Cursor.Position);
                if (m_ArrayLocationVisible.Contains(cp2)) //for daily view, only treat clicks inside the array
                {
                    Point cellIndex = GetCellIndexFromPosition(cp2);

                    // The rows include group headers. The highest valid row
                    // is therefore employees + headers - 1.
                    if (cellIndex.Y > m_CurrentEmployees.Count + GroupIndex.Count - 1) //Can be max number of employees + number of group headers (because dates are not within ci.Y)
                        return;

                    //Correct Employee ID in case of shown group headers
                    int gindex = cellIndex.Y;
                    int offset = 0;

                    // Counts the group header rows above the clicked row and subtracts them.
                    // Example: headers at rows 0 and 5 and a click on row 3 give an offset of 1,
                    // so the employee index is 2.
                    foreach (int i in GroupIndex)
                    {
                        if (i < gindex) //if index of grouped employee is below current index -> offset
                        {
                            ++offset;
                        }
                    }
                    gindex = gindex - offset;

                    Employee employee = CurrentEmployees[gindex];

                    // The pause dialog is offered to the employee themself, to users with the
                    // vacation right for this employee, and to users with RightCreateUser.
                    if (Lohn24.Instance.CurrentUser.IsSamePersID(employee.ID) || Lohn24.Instance.CurrentUser.HasRightVacation(employee.ID) || Lohn24.Instance.CurrentUser.RightCreateUser) // current employee must be able to see changes    
                    {
                        // With Lohn24.StundenTEST set, the double click does nothing further.
                        if (Lohn24.StundenTEST) return;
                        // Takes the first attendance time on Date at the clicked hour column; if
                        // there is none, no dialog opens.
                        AttendanceTime attendanceTime = employee.GetAttendanceTimeList(Date, cellIndex.X).FirstOrDefault();
                        if (attendanceTime != null)
                        {
                            // ATCDialogIsFree must allow it before the dialog opens, and the grid
                            // is rebuilt only when the dialog ends with OK.
                            if (AttendanceTimeChangeDialog.ATCDialogIsFree(attendanceTime, employee.ID,false))
                            {
                                ChangeAttendanceTimePauseDialog dlg = new ChangeAttendanceTimePauseDialog(
                                    attendanceTime, employee);
                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    RecreateEverything();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Behandelt das Click-Event für die Date-Control (monthCalendar).
        /// </summary>
        private void AttendanceControl_Click(object sender, EventArgs e)
        {
            // The month calendar popup is hidden on any click before the date element sees the
            // click.
            monthCalendar.Hide();
            //...for navigating to source windows if parameter given
            m_DateElement.MouseClick(sender, e);
        }

        /// <summary>
        /// Mouse-down order: the date element first with the raw event, then the selection
        /// collapses if the press is outside it, then the array, employee panel and header run, and
        /// the union is repainted once.
        /// </summary>
        private void AttendanceControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The date control sees the raw mouse event (it lives outside
            // the translated page-element scope).
            m_DateElement.MouseDown(sender, e);

            // Collect invalidated rect
            Rectangle rect = Rectangle.Empty;

            // If the user clicks outside the existing selection, collapse first.
            if (!GetSelectionRectangle().Contains(e.Location))
            {
                // UnselectAllCells returns the area it cleared, so that area joins the repaint.
                rect = Util.UnionNonEmptyRect(rect, UnselectAllCells(false));
            }

            // Array, employee panel, and header operate in page-local coords,
            // so they get the offset-translated event.
            if (m_ArrayElement.MouseDown(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayLocationVisible);
            
            if (m_EmployeeElement.MouseDown(sender, OffsetMouseEventToVisibleLocation(e, m_EmployeesLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_EmployeesLocationVisible);
            
            if (m_ArrayHeaderElement.MouseDown(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayHeaderLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayHeaderLocationVisible);
            
            InvalidateRect(rect);

        }

        /// <summary>
        /// Releases go to the array, employee panel and header in that order and are repainted
        /// together. A right-button release opens the SolvoNia panel unless HandledSolvoNiaShow is
        /// set; in that case only the flag is reset, so the flag suppresses exactly one
        /// right-button release.
        /// </summary>
        private void AttendanceControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Collect invalidated rect
            Rectangle rect = Rectangle.Empty;

            if (m_ArrayElement.MouseUp(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayLocationVisible);
            if (m_EmployeeElement.MouseUp(sender, OffsetMouseEventToVisibleLocation(e, m_EmployeesLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_EmployeesLocationVisible);
            if (m_ArrayHeaderElement.MouseUp(sender, OffsetMouseEventToVisibleLocation(e, m_ArrayHeaderLocationVisible), ref rect))
                rect = Util.UnionNonEmptyRect(rect, m_ArrayHeaderLocationVisible);

            InvalidateRect(rect);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (HandledSolvoNiaShow == false)
                {
                    // CreateEmplNotCellPanel is set before ShowSolvoNia(true) is called.
                    CreateEmplNotCellPanel = true;
                    ShowSolvoNia(true);
                }
                else
                    HandledSolvoNiaShow = false;
            }
        }

        #region Mousewheel-Verhalten

        /// <summary>
        /// Vertical wheel: route to vertical scrollbar.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Without a visible vertical scrollbar, the wheel is ignored and the base handler is
            // not called either.
            if (verticalScrollBar.Visible == false)
                return;

            int value = verticalScrollBar.Value;
            // Delta is negated so that wheel-up (positive) scrolls up, then the value is clamped
            // to Minimum and to Maximum - LargeChange. Example: value 100 and delta 120 give -20,
            // raised to Minimum when that is 0; with Maximum 1000 and LargeChange 200, any value
            // of 800 or more becomes 800.
            value += (e.Delta * -1);
            if (value < verticalScrollBar.Minimum)
                value = verticalScrollBar.Minimum;
            else if (value >= (verticalScrollBar.Maximum - verticalScrollBar.LargeChange))
                value = (verticalScrollBar.Maximum - verticalScrollBar.LargeChange);
            verticalScrollBar.Value = value;

            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Ereignis, wenn die horizontale Skrollbar über das Mausrad bewegt wird.
        /// </summary>
        public event EventHandler<System.Windows.Forms.MouseEventArgs> MouseHWheel;

        private void FireMouseHWheel(IntPtr wParam, IntPtr lParam)
        {
            // Unpacks a WM_MOUSEHWHEEL message. The high word of wParam is the signed wheel delta,
            // and the short cast keeps the sign, so 0xFF88 becomes -120. The low and high words of
            // lParam give x and y, taken as unsigned 16-bit values.
            int nDelta = (short)((wParam.ToInt64() >> 16) & 0xffff);

            int x = (lParam.ToInt32() & 0xffff);
            int y = ((lParam.ToInt32() >> 16) & 0xffff);
            FireMouseHWheel(MouseButtons.None, 0, x, y, nDelta);
        }
        /// <summary>
        /// Applies the tilt to the horizontal scrollbar first, then raises MouseHWheel for
        /// subscribers with the same arguments.
        /// </summary>
        private void FireMouseHWheel(MouseButtons buttons, int clicks, int x, int y, int delta)
        {
            MouseEventArgs mwheel = new MouseEventArgs(buttons, clicks, x, y, delta);
            OnMouseHWheel(mwheel);
            if (MouseHWheel != null)
            {
                MouseHWheel(this, mwheel);
            }
        }
        /// <summary>
        /// Unlike the vertical wheel, the delta is added unchanged, so a positive (rightward) tilt
        /// moves right. The same clamping to Minimum and Maximum - LargeChange applies.
        /// </summary>
        private void OnMouseHWheel(MouseEventArgs e)
        {
            int value = horizontalScrollBar.Value;
            value += e.Delta;
            if (value < horizontalScrollBar.Minimum)
                value = horizontalScrollBar.Minimum;
            else if (value >= (horizontalScrollBar.Maximum - horizontalScrollBar.LargeChange))
                value = (horizontalScrollBar.Maximum - horizontalScrollBar.LargeChange);
            horizontalScrollBar.Value = value;
        }


        /// <summary>
        /// The base procedure handles every message first. Afterwards, a horizontal wheel message
        /// addressed to this control's own handle is turned into a scroll, and a disposed control
        /// ignores it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (IsDisposed || m.HWnd != Handle)
                return;
            //Mouse H-Wheel    WM_MOUSEHWHEEL = &H20E
            const int WM_MOUSEHWHEEL = 0x20E;
            if (m.Msg == WM_MOUSEHWHEEL)
            {
                FireMouseHWheel(m.WParam, m.LParam);
                m.Result = new IntPtr(1);//Return 1: stop parent form handle with this message
            }
        }
        #endregion

        /// <summary>
        /// The panels in this control are sized absolutely inside the page
        /// element. To translate mouse coordinates into panel coordinates,
        /// subtract the panel's visible offset and any active scrollbar values.
        /// </summary>
        private MouseEventArgs OffsetMouseEventToVisibleLocation(MouseEventArgs e, Rectangle rect)
        {
            // The array pans in both directions, the employee panel only vertically and the header
            // only horizontally; any other rectangle, such as the date element's, gets no pan.
            // Rectangles are compared by value. Example: X 300, rect.Left 150 and a horizontal
            // scroll of 40 give a local X of 190.
            int vPan = 0;
            int hPan = 0;

            if (rect == m_ArrayLocationVisible || rect == m_EmployeesLocationVisible) { vPan = verticalScrollBar.Value; }
            if (rect == m_ArrayLocationVisible || rect == m_ArrayHeaderLocationVisible) { hPan = horizontalScrollBar.Value; }

            return new MouseEventArgs(e.Button, e.Clicks, e.X - rect.Left + hPan, e.Y - rect.Top + vPan, e.Delta);
        }

        #region CustomIcons in ArrayElement
        /// <summary>
        /// Rebuilds every 16×16 cell icon from the current static colours. The two numbers are the
        /// coloured strip's start and width in pixels: 0,16 is full, 0,8 the first half, 8,8 the
        /// second half, and 0,4 and 0,12 a quarter and three quarters. The absence icons colour the
        /// right-hand part (8,8; 4,12; 12,4), and a width of 0 leaves the icon uncoloured.
        /// </summary>
        private void UpdateCellValueIconImages()
        {
            //Icon graphics for Illness/Vacation as CellValues
            CreateNewCellValueIcon(ref m_IconIllnessFull, CellValueIllness.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconIllnessFirstHalf, CellValueIllness.StaticColor, 0, 8);
            CreateNewCellValueIcon(ref m_IconIllnessSecondHalf, CellValueIllness.StaticColor, 8, 8);

            CreateNewCellValueIcon(ref m_IconVacationFull, CellValueVacation.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconProfessionalSchool, CellValueProfessionalSchool.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconVacationFirstHalf, CellValueVacation.StaticColor, 0, 8);
            CreateNewCellValueIcon(ref m_IconVacationSecondHalf, CellValueVacation.StaticColor, 8, 8);

            CreateNewCellValueIcon(ref m_IconVacationPlannedFull, CellValueVacationPlanned.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconVacationPlannedFirstHalf, CellValueVacationPlanned.StaticColor, 0, 8);
            CreateNewCellValueIcon(ref m_IconVacationPlannedSecondHalf, CellValueVacationPlanned.StaticColor, 8, 8);

            //Icon graphics for Attendance/AttendanceTime as CellValues
            CreateNewCellValueIcon(ref m_IconAttendanceFull, CellValueAttendance.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconAttendanceTimeFull, CellValueAttendanceTime.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconAttendanceHalf, CellValueAttendance.StaticColor, 0, 8);
            CreateNewCellValueIcon(ref m_IconAttendanceQuarter, CellValueAttendance.StaticColor, 0, 4);
            CreateNewCellValueIcon(ref m_IconAttendanceThreeQuarter, CellValueAttendance.StaticColor, 0, 12);
            CreateNewCellValueIcon(ref m_IconAbsenceHalf, CellValueAttendance.StaticColor, 8, 8);
            CreateNewCellValueIcon(ref m_IconAbsenceQuarter, CellValueAttendance.StaticColor, 4, 12);
            CreateNewCellValueIcon(ref m_IconAbsenceThreeQuarter, CellValueAttendance.StaticColor, 12, 4);
            CreateNewCellValueIcon(ref m_IconNoStatus, CellValueAttendance.StaticColor, 0, 0);
            CreateNewCellValueIcon(ref m_IconDayAbsenceTime, CellValueDayAbsenceTime.StaticColor, 0, 16);

            //Icon graphics for Custom as CellValues.
            CreateNewCellValueIcon(ref m_IconCustomFull, CellValueCustom.StaticColor, 0, 16);
            CreateNewCellValueIcon(ref m_IconCustomFirstHalf, CellValueCustom.StaticColor, 0, 8);
            CreateNewCellValueIcon(ref m_IconCustomSecondHalf, CellValueCustom.StaticColor, 8, 8);
        }
        /// <summary>
        /// The previous bitmap is disposed through ref before it is replaced. Only partial icons
        /// get a white background first, because a full-width fill covers the whole icon anyway.
        /// The colour strip spans the full 16-pixel height, and a black frame SUB_HEADER_HEIGHT
        /// pixels wide and high is drawn from the top-left corner.
        /// </summary>
        private static void CreateNewCellValueIcon(ref Bitmap bmp, Color color, int from, int width)
        {
            Util.DisposeNullIt(ref bmp);
            bmp = new Bitmap(16, 16);
            Graphics iconGraphics = Graphics.FromImage(bmp);

            // Hintergrund nur bei Icons mit halber oder Viertelbreite weiß malen
            if (width != 16)
                iconGraphics.Clear(Color.White);

            // Init background color
            if (width > 0)
            {
                SolidBrush brush = new SolidBrush(color);
                iconGraphics.FillRectangle(brush, new Rectangle(from, 0, width, 16)); //- from color
                brush.Dispose();
            }

            Pen blackPen = new Pen(Color.Black);
            iconGraphics.DrawRectangle(blackPen, new Rectangle(0, 0, SUB_HEADER_HEIGHT, SUB_HEADER_HEIGHT));
            blackPen.Dispose();

            iconGraphics.Dispose();
        }

        /// <summary>
        /// Only CellValueCustom can be recoloured; for any other type the assertion fails, yet the
        /// redraw below still runs. The order matters: first the static colour is set, then cells
        /// of that type are redrawn, the array is drawn and its visible area invalidated, and
        /// finally the icons are rebuilt with the new colour.
        /// </summary>
        private void SetNewCellValueColor(Type cellValueType, Color newColor)
        {
            if (cellValueType == typeof(CellValueCustom))
            {
                //Colored legend label
                CellValueCustom.StaticColor = newColor;
                labelLegendCustom.BackColor = newColor;
            }
            else
            {
                Util.Assert(false);
            }

            //Update cells in array element
            m_ArrayElement.RedrawCellsWithValueType(cellValueType);
            m_ArrayElement.Draw();
            InvalidateRect(m_ArrayLocationVisible);

            //Update own icon image to new color
            UpdateCellValueIconImages();
        }

        /// <summary>
        /// A left click opens the colour dialog seeded with the current custom colour and applies
        /// the choice on OK. Any other button resets the colour to CellValueCustomColorDefault from
        /// the settings without asking.
        /// </summary>
        private void labelLegendCustom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                colorDialog.Color = CellValueCustom.StaticColor;
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    SetNewCellValueColor(typeof(CellValueCustom), colorDialog.Color);
                    return;
                }
            }
            else
            {
                SetNewCellValueColor(typeof(CellValueCustom), Lanravan.Lohn24.Properties.Settings.Default.CellValueCustomColorDefault);
            }
        }
        #endregion
    }
}
