/*
 * Print and export handlers of the attendance control: a plain-text birthday list for the
 * displayed month, a Crystal Reports control-status report followed by an hour confirmation, an
 * iCalendar export for a month or a year, a print dialog offering several attendance reports, and
 * the options dialog. Most handlers read the control's Date, while the confirmation also works on
 * m_RightClickedOnEmployee, whose PayedHoursCreated map links a period to the ID of the change
 * that confirmed it. After a report is shown, RecreateEverything rebuilds the view. The
 * confirmation reuses the data set and document of the report just shown, so it must run after
 * that report is built.
 */
namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;
    using CrystalDecisions.Shared;
    using Lanravan;
    using Lanravan.Lohn24;
    using DATACPDF;
    using Lanravan.Lohn24.Changes;
    using Lanravan.Lohn24.UI;
    using Lanravan.Lohn24.UI.SolvoNia;
    using Lanravan.Lohn24.UI.Extras;
    using Lanravan.UI;
    using System;
    using System.Data;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Security.Principal;
    using System.Text;
    using System.Windows.Forms;

    public sealed partial class AttendanceControl : UserControl, SolvoNiaable
    {
        // Methoden
        private void PrintBirthdayList(object sender, EventArgs e)
        {
            // Employees come from the application's current year, but the month being filtered
            // comes from the control's Date, so the two can differ; the second output of the call
            // is discarded.
            var employees = Lohn24.Instance.GetEmployeesByYear(Lohn24.Instance.CurrentYear, out _);
            var currentMonth = new DateTime(Date.Year, Date.Month, 1);
            int month = currentMonth.Month;

            // Only employees with a birth date in the target month are kept, sorted by day of
            // month alone, so a birthday on the 3rd is listed before one on the 17th whatever the
            // birth years.
            var list = employees
                .Where(emp => emp.DateOfBirth.HasValue && emp.DateOfBirth.Value.Month == month)
                .OrderBy(emp => emp.DateOfBirth!.Value.Day)
                .ToList();

            // With no match, an information box is shown and neither the save dialog nor a file is
            // produced.
            if (list.Count == 0)
            {
                MessageBox.Show(
                    $"Im {currentMonth:MMMM yyyy} hat kein Angestellter Geburtstag.",
                    "Geburtstagsliste", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using var sfd = new SaveFileDialog();
            sfd.Filter = "Textdatei (*.txt)|*.txt";
            sfd.FileName = $"Geburtstage_{currentMonth:yyyy_MM}.txt";
            // Cancelling the dialog returns without writing anything.
            if (sfd.ShowDialog() != DialogResult.OK) return;

            // The column header uses the same widths as the data rows: date left-aligned in 8,
            // name left-aligned in 30, age right-aligned in 5, framed by 50-dash rules.
            var lines = new System.Collections.Generic.List<string>
            {
                $"Geburtstage im {currentMonth:MMMM yyyy}",
                new string('-', 50),
                $"{"Datum",-8}  {"Name",-30}  {"Alter",5}",
                new string('-', 50)
            };

            foreach (var emp in list)
            {
                // Age is the plain difference of years, so someone born in 1990 shows 34 in a list
                // for 2024 whether or not the day has passed.
                int age = currentMonth.Year - emp.DateOfBirth!.Value.Year;
                string day = emp.DateOfBirth.Value.ToString("dd.MM.");
                // A null name becomes an empty string so the padded columns still line up.
                lines.Add($"{day,-8}  {emp.Name ?? "",-30}  {age,5}");
            }

            // The lines are written as UTF-8, replacing any file already at the chosen path.
            System.IO.File.WriteAllLines(sfd.FileName, lines, Encoding.UTF8);
        }

        private void CrystalReportsControlStatus(System.Data.DataSet set)
        {
            CrystalReportsDocument? document = null;
            document = new CrystalReportsDocument();
            // The wait cursor covers only loading and filling the report, and it is restored
            // before the report window opens.
            using (new WaitCursor())
            {
                document.Load(Lohn24.ReportsPath + "KontrolZeiteintraege.rpt");
                // The period text pads the year to four digits and the month to two, so month 3 of
                // year 2024 becomes "Periode 2024/03".
                document.SetTextFormula("DateFromTo", "Periode " + Date.Year.ToString("0000") + "/" + Date.Month.ToString("00"));
                document.SetDataSource(set);
                document.SetTextFormula("ValidationTime", DateTime.Now.ToString("dd.MM.yyyy HH:mm"), true);
                document.SetTextFormula("ValidationUser", Lohn24.Instance.CurrentUser.Login + " " + Lohn24.Instance.CurrentUser.Name, true);
                document.SetFormula("HideValidation", "FALSE", true);
                document.SetTextFormula("Firma", Lohn24.Instance.Mandant.DisplayName);
            }
            if (document != null)
            {
                // After the report is shown and the view rebuilt, the same data set and document
                // are handed on, so a confirmed PDF matches the report the user just saw.
                Lohn24.Instance.ShowReportDocument(document);
                // Excuting RecreateEverything here because DataSets are depending on the employee name.
                RecreateEverything();

                AskForWorkingHourConfirmation(set, document);
            }
        }

        /// <summary>
        /// Returns true only when a new AttendanceTimeChange has been stored for the employee;
        /// every refusal, cancel or empty data set returns false.
        /// </summary>
        private bool AskForWorkingHourConfirmation(System.Data.DataSet set, CrystalReportsDocument doc)
        {
            // GMBH-90 : Stundenbestätigung ist nur einmal pro Monat zulässig... für den Fall, dass der Prozess abgeschlossen wurde (payroll)...(sonst darf erneut bestätigt werden)
            string peri;
            bool valid = false;
            if (m_RightClickedOnEmployee.PayedHoursCreated.Count > 0)
            {
                // The lookup key is the two-digit month, a slash and the year.
                peri = string.Format("{0:00}", Date.Month) + "/" + Date.Year;
                if (m_RightClickedOnEmployee.PayedHoursCreated.ContainsKey(peri))
                {
                    // Re-confirming an already confirmed period needs RightCreateUser; other users
                    // are stopped here.
                    if (!Lohn24.Instance.CurrentUser.RightCreateUser)
                    {
                        MessageBoxEx.Show("Nur ein Supervisor kann die bestätigten Stunden erneut bestätigen!", "Fehlende Rechte", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }

                    var msg = "Die Stunden für \"" + m_RightClickedOnEmployee.Name + "\" wurden schon einmal bestätigt.\n"
                            + "Sollen diese erneut bestätigt werden für eine Übermittelung an das Lohn-Büro?";

                    if (MessageBoxEx.Show(msg, "Erneute Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // The earlier confirmation is found among the employee's current
                        // attendance-time changes by the ID stored for this period and deleted, so
                        // only the new one remains.
                        var changeToEdit = m_RightClickedOnEmployee.GetCurrentChanges(ChangeType.AttendanceTimeChange)
                                                                   .Where(ch => ch.ID == m_RightClickedOnEmployee.PayedHoursCreated[peri])
                                                                   .FirstOrDefault();
                        // If no change matches the stored ID, nothing is deleted but
                        // re-confirmation still goes ahead.
                        if (changeToEdit != null)
                        {
                            Lohn24.Instance.DeleteChange(changeToEdit);
                        }
                        valid = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            HourControlDialog hourControl = new HourControlDialog();

            // Because of the short-circuit, HourControlDialog is only shown when no
            // re-confirmation was approved; either path leads to the same booking.
            if (valid || hourControl.ShowDialog() == DialogResult.Yes)
            {
                // The first row of EmployeeAttendanceTime is read below for the employee ID, so an
                // empty table ends here with a warning.
                if (set.Tables.Count <= 0 || set.Tables["EmployeeAttendanceTime"].Rows.Count <= 0)
                {
                    MessageBoxEx.Show("Die Kontrollbestätigung für Stunden kann nicht überführt werden. " +
                                      "Es gibt keine Zeiteinträge!", "Keine Zeiteinträge", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                DateTime start = new DateTime(Date.Year, Date.Month, 1);
                // The change spans the whole month; DaysInMonth gives the last day, for example 29
                // for February of a leap year.
                DateTime end = new DateTime(Date.Year, Date.Month, DateTime.DaysInMonth(Date.Year, Date.Month));

                // Hours
                var countTime = 0m;
                var countVacation = 0m;
                var countIllness = 0m;
                var countHoliday = 0m;

                // The change is booked to the employee of the first row; the sums below take every
                // row of the table.
                var employeeID = Convert.ToInt32(set.Tables["EmployeeAttendanceTime"]!.Rows[0]["EmployeeID"]);
                foreach (DataRow row in set.Tables["EmployeeAttendanceTime"]!.Rows)
                {
                    // Null cells are skipped, so they count as zero: Hours of 8, null and 7.5 add
                    // up to 15.5.
                    if (row["Hours"] != System.DBNull.Value)
                    {
                        countTime += Convert.ToDecimal(row["Hours"]);
                    }
                    if (row["Vacation"] != System.DBNull.Value)
                    {
                        countVacation += Convert.ToDecimal(row["Vacation"]);
                    }
                    if (row["Illness"] != System.DBNull.Value)
                    {
                        countIllness += Convert.ToDecimal(row["Illness"]);
                    }
                    if (row["Holiday"] != System.DBNull.Value)
                    {
                        countHoliday += Convert.ToDecimal(row["Holiday"]);
                    }
                }

                var change = Change.GetNewObject(ChangeType.AttendanceTimeChange) as AttendanceTimeChange;
                change!.EmployeeID = employeeID;
                change.FromDate = start;
                change.ToDate = end;
                change.HoursWork = countTime;
                change.HoursVacation = countVacation;
                change.HoursIllness = countIllness;
                change.HoursHoliday = countHoliday;
                // Year and month passed here come from the start date, the first day of the
                // displayed month.
                change.ChangeYearAndMonth(start.Year, start.Month);

                // Export Document to File
                string filePath = Lohn24.GetTempPath() + "KontrollstatusStunden.pdf";
                // The PDF goes to a fixed name in the temp folder, replacing the file from any
                // earlier confirmation.
                doc.ExportToDisk(ExportFormatType.PortableDocFormat, filePath);

                // Add Document to List
                if (File.Exists(filePath))
                {
                    // The PDF is attached only if the export actually produced the file.
                    change.AddDocument(filePath);
                }

                // Save Change
                Lohn24.Instance.AddChange(change);
                if (File.Exists(filePath))
                {
                    // The temp file is removed only after AddChange, so it still exists while the
                    // change is saved.
                    Util.DeleteFile(filePath, true);
                }
                // Save XML Info at this Employee
                if (m_RightClickedOnEmployee.PayedHoursCreated.ContainsKey(change.Periode))
                {
                    // The period is mapped to the new change ID, replacing any earlier entry, and
                    // SaveEmployeeSettings persists the map so the next call sees this
                    // confirmation.
                    m_RightClickedOnEmployee.PayedHoursCreated[change.Periode] = change.ID;
                }
                else
                {
                    m_RightClickedOnEmployee.PayedHoursCreated.Add(change.Periode, change.ID);
                }
                m_RightClickedOnEmployee.SaveEmployeeSettings();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The menu entry's text decides the range: "Aktueller Monat" exports the application's
        /// current month, anything else the whole current year.
        /// </summary>
        private void ExportAttendanceTime(object sender, EventArgs e)
        {
            // Calender-File
            const Boolean g_CreateWork = false;     // Arbeitszeiten werden ebenfalls erzeugt.

            // Get Data
            var year = Lohn24.Instance.CurrentYear;
            var month = Lohn24.Instance.CurrentMonth;
            var strMonth = "";
            // The month is padded to two digits, so 7 becomes "07".
            if (month < 10)
            {
                strMonth = "0" + month.ToString();
            }
            else
            {
                strMonth = month.ToString();
            }

            if (sender.ToString() == "Aktueller Monat")
            {
                List<AttendanceTime>? list = Lohn24.Instance.GetAttendanceTimeForCurrentMonth(year, month);
                List<DayAbsenceInfo>? listAbsence = Lohn24.Instance.GetAbsenceForCurrentMonth(year, month);
                // File Name
                strMonth += year.ToString();
                Lohn24.Instance.ExportCalendarToICS(list, listAbsence, g_CreateWork, strMonth);
            }
            else
            {
                List<AttendanceTime>? list = Lohn24.Instance.GetAttendanceTimeForCurrentYear(year);
                List<DayAbsenceInfo>? listAbsence = Lohn24.Instance.GetAbsenceForCurrentYear(year);
                // File Name
                strMonth = year.ToString();
                Lohn24.Instance.ExportCalendarToICS(list, listAbsence, g_CreateWork, strMonth);
            }
        }



        /// <summary>
        /// Any exception from printing, a missing file included, ends in
        /// InstallCrystalReportsDialog; both handlers do the same.
        /// </summary>
        private void PrintAttendanceTime(object sender, EventArgs e)
        {
            try
            {
                this.CrystalReportsPrintAttendanceTime();
            }
            catch (FileNotFoundException)
            {
                InstallCrystalReportsDialog dlg = new InstallCrystalReportsDialog();
                dlg.ShowDialog();
            }
            catch (Exception)
            {
                InstallCrystalReportsDialog dlg = new InstallCrystalReportsDialog();
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// One tab "Listen" offers five reports; all except the overview list receive the
        /// right-clicked employee, Date and CurrentEmployees, while the overview gets the control
        /// itself.
        /// </summary>
        private void CrystalReportsPrintAttendanceTime()
        {
            using (PrintDlg dlg = new PrintDlg())
            {
                // The wait cursor covers only building the report forms, not the time the dialog
                // is open.
                using (new WaitCursor())
                {
                    dlg.Text = "Arbeitnehmer";
                    // GMBH-31 Übersicht Zeitprotokoll hinzugefügt
                    dlg.AddTab("Listen", new PrintDetailForm[]
                    {
                        new PrintDetailAttendanceOverviewList("Anwesenheitsliste", this),
                        new PrintDetailAttendanceTime("Stundenprotokoll", m_RightClickedOnEmployee, this.Date, this.CurrentEmployees),
                        new PrintDetailAttendanceTimeMinLohn("Stundenprotokoll für Mindestlohn", m_RightClickedOnEmployee, this.Date, this.CurrentEmployees),
                        new PrintDetailStatusZeit("Status Zeiteintrag", m_RightClickedOnEmployee, this.Date, this.CurrentEmployees),
                        new PrintDetailAttendanceSollIst("Soll-Ist-Stundenvergleich", m_RightClickedOnEmployee, this.Date, this.CurrentEmployees)
                    });
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // A null document shows nothing; any exception while building or showing
                        // it is logged and the install dialog is shown.
                        CrystalReportsDocument doc = dlg.ReportDocument();
                        if (doc != null)
                        {
                            Lohn24.Instance.ShowReportDocument(doc);
                            // Excuting RecreateEverything here because DataSets are depending on the employee name.
                            RecreateEverything();
                        }
                    }
                    catch (Exception ex)
                    {
                        Util.LogException(ex);
                        InstallCrystalReportsDialog dlg2 = new InstallCrystalReportsDialog();
                        dlg2.ShowDialog();
                    }
                }
            }
        }

        private void OpenSettingsDialog(object sender, EventArgs e)
        {
            OptionDialog dlg = new OptionDialog();
            dlg.ShowDialog();
            // Only when the attendance-list settings changed are the hour range and weekday range
            // reapplied from the user options and the view rebuilt.
            if (dlg.ChangedAnwesenheitsliste)
            {
                SetStartEndHour(Lohn24.UserOptions.AttendanceStartHour, Lohn24.UserOptions.AttendanceEndHour);
                SetStartEndWeekday(Lohn24.UserOptions.AttendanceStartDay, Lohn24.UserOptions.AttendanceEndDay);
                RecreateEverything();
            }
        }

        // Nested Types
        public class TimeTrackingButtons
        {
            public bool StartDay { get; set; }
            public bool EndDay { get; set; }
            public bool StartBreak { get; set; }
            public bool EndBreak { get; set; }
        }

        /// <summary>
        /// Event arguments carrying a single DateTime in a public field.
        /// </summary>
        public class DateTimeEventArgs : EventArgs
        {
            // Felder
            public DateTime DateTime;

            // Konstruktoren
            public DateTimeEventArgs(DateTime value)
            {
                this.DateTime = value;
            }
        }
        /// <summary>
        /// Display modes with explicit values 0, 1 and 2.
        /// </summary>
        public enum DateModes
        {
            // Felder
            Day = 0,
            Week = 1,
            Month = 2
        }
    }
}
