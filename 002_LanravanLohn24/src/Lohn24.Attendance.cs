/*
 * Gives the attendance screen its data and the calendar export. Most readers hand the database's
 * answer straight through. OnlineAttendance fetches the online bookings from the server once, with
 * the office, client and access code as form values, and keeps them in _cachedOnlineAttendance.
 * ExportCalendarToICS asks for a file path, then builds the text through CreateCalendar, which
 * writes each event with AppendIcsEvent and each line with AppendIcsLine. The text is saved as
 * UTF-8 without a byte order mark.
 */
namespace Lanravan.Lohn24
{
    using Lanravan.Lohn24.Objekte;
    using Lanravan.UI;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The members of Lohn24 that only the attendance screen uses: reading attendance and
    /// absences for its output, the online attendance and the calendar export.
    /// </summary>
    internal sealed partial class Lohn24
    {
        #region Attendance and absences for the output

        /// <summary>
        /// The result comes from m_DB unchanged; nothing in this region filters or copies what the
        /// database returns.
        /// </summary>
        public Dictionary<DayOfWeek, int> GetVacationDays(int employeeID, int year)
        {
            return m_DB.GetVacationDays(employeeID, year);
        }

        public List<AttendanceTime> GetAttendanceTimeForCurrentMonth(int year, int month)
        {
            return m_DB.GetAttendanceTimeForCurrentMonth(year, month);
        }

        public List<AttendanceTime> GetAttendanceTimeForCurrentYear(int year)
        {
            return m_DB.GetAttendanceTimeForCurrentYear(year);
        }

        public List<DayAbsenceInfo> GetAbsenceForCurrentMonth(int year, int month)
        {
            return m_DB.GetAbsenceForCurrentMonth(year, month);
        }

        public List<DayAbsenceInfo> GetAbsenceForCurrentYear(int year)
        {
            return m_DB.GetAbsenceForCurrentYear(year);
        }

        /// <summary>
        /// The employees of the given year as the database holds them, read anew; version is the
        /// time of the last attendance change.
        /// </summary>
        public List<Employee> GetEmployeesByYear(int year, out DateTime? version)
        {
            // The version out value is passed through exactly as the database sets it, null
            // included.
            return m_DB.GetEmployees(year, out version);
        }

        #endregion

        #region Online attendance

        /// <summary>
        /// Null means nothing is loaded yet. Once it is set, even to an empty list, the getter
        /// sends no further request.
        /// </summary>
        private IEnumerable<OnlineAttendanceTime> _cachedOnlineAttendance;

        /// <summary>
        /// The times the client's staff booked online (shown while StundenTEST is set), read from
        /// the D24 server once and kept until ResetOnlineAttendanceCache.
        /// </summary>
        public IEnumerable<OnlineAttendanceTime> OnlineAttendance
        {
            get
            {
                // A failed request, a blank reply and unreadable JSON all end in an empty list
                // being cached, so this getter does not retry a failed fetch.
                if (_cachedOnlineAttendance == null)
                {
                    List<OnlineAttendanceTime> times = new List<OnlineAttendanceTime>();
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values.Add("account", OfficeID);
                    values.Add("mandant", MandantID);
                    values.Add("accessCode", MandantCode);
                    string response;
                    if (Util.GetResponseStringFromURL("getOnlineAttendance.php", values, out response) && !string.IsNullOrWhiteSpace(response))
                    {
                        try
                        {
                            // A reply of JSON null deserializes to null; the ?? keeps the empty
                            // list so the cache is never null after loading.
                            times = JsonConvert.DeserializeObject<List<OnlineAttendanceTime>>(response) ?? times;
                        }
                        catch (JsonException ex)
                        {
                            // Only JsonException is caught here; other exceptions from
                            // deserializing leave the getter and nothing is cached.
                            Util.LogException(ex, false);
                        }
                    }
                    _cachedOnlineAttendance = times;
                }
                return _cachedOnlineAttendance;
            }
        }

        #endregion

        #region Calendar export

        /// <summary>
        /// Writes the absences (as the database hands them over: the absence type in ID, first
        /// and last day in From and To) and, with createWork, the attendance times as an iCalendar
        /// file (RFC 5545) whose place the user chooses; the file name carries name.
        /// </summary>
        public void ExportCalendarToICS(List<AttendanceTime> attendanceTimes, List<DayAbsenceInfo> absences, bool createWork, string name)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Kalenderdatei (*.ics)|*.ics";
                dialog.FileName = "Kalender_" + name + ".ics";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // If the user cancels, nothing is built or written and no message appears.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    // CreateCalendar runs inside the try, so an exception while building the text
                    // is logged and reported like a write error.
                    File.WriteAllText(dialog.FileName, CreateCalendar(attendanceTimes, absences, createWork), new UTF8Encoding(false));
                }
                catch (Exception ex)
                {
                    Util.LogException(ex);
                    MessageBoxEx.Show("Die Kalenderdatei konnte nicht geschrieben werden: " + ex.Message, "Export", MessageBoxIcon.Error);
                    return;
                }
                // This runs only after the write succeeded, because the catch returns first.
                MessageBoxEx.Show("Der Kalender wurde nach " + dialog.FileName + " exportiert.", "Export", MessageBoxIcon.Information);
            }
        }

        private string CreateCalendar(List<AttendanceTime> attendanceTimes, List<DayAbsenceInfo> absences, bool createWork)
        {
            // A single UTC stamp is used as DTSTAMP for every event in the file.
            string stamp = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            StringBuilder ics = new StringBuilder();
            AppendIcsLine(ics, "BEGIN:VCALENDAR");
            AppendIcsLine(ics, "VERSION:2.0");
            AppendIcsLine(ics, "PRODID:-//Lanravan//Lohn24 Anwesenheit//DE");
            AppendIcsLine(ics, "CALSCALE:GREGORIAN");
            // A null absence list is treated as empty, so the file still holds a valid calendar
            // frame.
            foreach (DayAbsenceInfo absence in absences ?? new List<DayAbsenceInfo>())
            {
                // The absence's ID is cast to the absence type to get its title; an empty title
                // falls back to the generic word.
                string title = new Absence { Type = (AbsenceType)absence.ID }.Title;
                string summary = GetEmployeeName(absence.EmployeeID) + ": " + (string.IsNullOrEmpty(title) ? "Abwesenheit" : title);
                // For employee 12 and type 3, the uid starts "abs-12-3-" and ends with From as
                // yyyyMMddHHmm. A start part of 0 and an end part of 1 mark whole days, so the
                // exclusive end is the day after To. Otherwise, a part of 0.5 times 24 gives 12:00
                // on that day.
                string uid = "abs-" + absence.EmployeeID + "-" + absence.ID + "-" + absence.From.ToString("yyyyMMddHHmm");
                // Whole days become all-day events (the end day is exclusive), part days timed ones.
                if (absence.StartDayPart == 0 && absence.EndDayPart == 1)
                    AppendIcsEvent(ics, uid, stamp, "DTSTART;VALUE=DATE:" + absence.From.ToString("yyyyMMdd"),
                        "DTEND;VALUE=DATE:" + absence.To.Date.AddDays(1).ToString("yyyyMMdd"), summary);
                else
                    AppendIcsEvent(ics, uid, stamp, "DTSTART:" + absence.From.Date.AddHours((double)(absence.StartDayPart * 24)).ToString("yyyyMMdd'T'HHmmss"),
                        "DTEND:" + absence.To.Date.AddHours((double)(absence.EndDayPart * 24)).ToString("yyyyMMdd'T'HHmmss"), summary);
            }
            // Attendance events are written only when createWork is set. ToTime.Value throws for a
            // time without an end, which ends the export through its catch.
            if (createWork && attendanceTimes != null)
            {
                foreach (AttendanceTime time in attendanceTimes)
                {
                    AppendIcsEvent(ics, "att-" + time.ID, stamp, "DTSTART:" + time.FromTime.ToString("yyyyMMdd'T'HHmmss"),
                        "DTEND:" + time.ToTime.Value.ToString("yyyyMMdd'T'HHmmss"), GetEmployeeName(time.Employee_ID) + ": " + time.Activity);
                }
            }
            AppendIcsLine(ics, "END:VCALENDAR");
            return ics.ToString();
        }

        private string GetEmployeeName(int employeeID)
        {
            // When no employee is found, the numeric ID stands in for the name.
            Employee employee = GetEmployee(employeeID);
            return employee != null ? employee.Name : employeeID.ToString();
        }

        private void AppendIcsEvent(StringBuilder ics, string id, string stamp, string start, string end, string summary)
        {
            AppendIcsLine(ics, "BEGIN:VEVENT");
            // The client number in the UID keeps events from different clients apart even when
            // their IDs match.
            AppendIcsLine(ics, "UID:" + id + "-" + MandantID + "@lohn24");
            AppendIcsLine(ics, "DTSTAMP:" + stamp);
            AppendIcsLine(ics, start);
            AppendIcsLine(ics, end);
            // Backslashes are escaped first so the backslashes added for ';' and ',' are not
            // doubled. CR is dropped and LF becomes the text \n, as iCalendar TEXT values require.
            AppendIcsLine(ics, "SUMMARY:" + summary.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n"));
            AppendIcsLine(ics, "END:VEVENT");
        }

        /// <summary>
        /// Ends each line with CRLF and folds lines longer than 75 octets, as iCalendar wants.
        /// </summary>
        private static void AppendIcsLine(StringBuilder ics, string line)
        {
            // Octets are counted per character in UTF-8, so a multi-byte character is never split.
            // The folding space counts as the first octet of the continued line. For example, 80
            // ASCII characters give 75 on the first line, then a space and the last 5.
            int octets = 0;
            foreach (char c in line)
            {
                int size = Encoding.UTF8.GetByteCount(new[] { c });
                if (octets + size > 75)
                {
                    ics.Append("\r\n ");
                    octets = 1;
                }
                ics.Append(c);
                octets += size;
            }
            ics.Append("\r\n");
        }

        #endregion
    }
}
