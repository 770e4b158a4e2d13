/*
 * Data types for attendance records. AttendanceTime carries one employee's attendance entry with
 * working and pause times, activity and bookkeeping flags, and builds German log texts, display
 * strings and a pause summary from them. SetValues fills a new entry from entered times, and
 * ToTime stands in the current time while no end is stored, so an open entry reads as lasting
 * until now. Attendance and AttendanceSpan are plain value holders, with Attendance also holding
 * the shared activity names.
 */
using System;
using System.Linq;

namespace Lanravan.Lohn24
{
    public class Attendance
    {
        public static string ActivityArbeit = "Arbeit";
        public static string ActivityHomeOffice = "Home Office";
        public static string ActivityPlanned = "Planarbeit";
        public DateTime Day;
        public int End;
        public int Hour;
        public int Start;

        public Attendance(DateTime day, int hour, int start, int end)
        {
            Day = day;
            Hour = hour;
            Start = start;
            End = end;
        }
    }

    public class AttendanceSpan
    {
        public DateTime End;
        public DateTime Start;

        public AttendanceSpan(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }
    }

    public class AttendanceTime
    {
        public int ID;
        public int Employee_ID;
        public DateTime Day;
        public DateTime FromTime;
        private DateTime? _toTime;
        public decimal Hour;
        public DateTime? FromTimePause;
        public DateTime? ToTimePause;
        public decimal LunchHour;
        public bool Transfered;
        public string Message;
        /// <summary>
        /// New entries start with the work activity name, read from the static field when the
        /// object is created.
        /// </summary>
        public string Activity = Attendance.ActivityArbeit;
        public bool Printed;
        public string CreatedBy;
        public DateTime CreatedAt;
        public string PCName;
        public bool QuickEntry;
        public bool DayEnded;
        public string LastChangedBy;


        public string GetLogText(LogType type)
        {
            string res = string.Empty;

            string expl;

            // The acting user is named by login, or by display name when the login is empty.
            if (!string.IsNullOrEmpty(Lohn24.Instance.CurrentUser.Login))
                expl = Lohn24.Instance.CurrentUser.Login;
            else
                expl = Lohn24.Instance.CurrentUser.Name;

            // Every text starts with the entry ID, employee ID and day as dd.MM.yyyy; change and
            // add texts append the time span, hours, pause hours and message, and the pause text
            // appends PauseString, which is empty when either pause time is missing.
            switch (type)
            {
                case LogType.Delete:
                    res = "Anwesenheitszeit ID:" + ID.ToString() + " für AN " + Employee_ID.ToString() + " am " + Day.ToString("dd.MM.yyyy") + " wurde gelöscht von " + expl;
                    break;
                case LogType.PauseChanged:
                    res = "Anwesenheitszeit ID:" + ID.ToString() + " für AN " + Employee_ID.ToString() + " am " + Day.ToString("dd.MM.yyyy") + " wurde Pause geändert von " + expl + "! " + PauseString;

                    break;
                case LogType.AttendanceChanged:
                    res = "Anwesenheitszeit ID:" + ID.ToString() + " für AN " + Employee_ID.ToString() + " am " + Day.ToString("dd.MM.yyyy") + " wurde geändert von " + expl + "! (" + FromTime.ToString("HH:mm") + " - " + ToTime.Value.ToString("HH:mm") + ",Stunden " + Hour.ToString() + ",PauseStunde " + LunchHour.ToString() + ", " + Message + ")";
                    break;
                case LogType.AttendanceAdded:
                    res = "Anwesenheitszeit ID:" + ID.ToString() + " für AN " + Employee_ID.ToString() + " am " + Day.ToString("dd.MM.yyyy") + " wurde hinzugefügt von " + expl + "! (" + FromTime.ToString("HH:mm") + " - " + ToTime.Value.ToString("HH:mm") + ",Stunden " + Hour.ToString() + ",PauseStunde " + LunchHour.ToString() + ", " + Message + ")";
                    break;
            }
            return res;
        }

        /// <summary>
        /// Reading never yields null: an unset end returns DateTime.Now, so callers may use .Value,
        /// and the result moves with the clock on every read until an end is assigned.
        /// </summary>
        public DateTime? ToTime
        {
            get
            {
                return _toTime ?? DateTime.Now;
            }
            set
            {
                _toTime = value;
            }
        }

        /// <summary>
        /// Returns three strings: a booking text with activity and time span, the bare span, and
        /// the code "AW"; times use the current culture's short time format.
        /// </summary>
        public string[] Description
        {
            get
            {
                string sBuch = "Anwesenheit (" + Activity + ") " + this.FromTime.ToShortTimeString() + " - " + this.ToTime.Value.ToShortTimeString();
                string sInfo = this.FromTime.ToShortTimeString() + " - " + this.ToTime.Value.ToShortTimeString();
                string sSatz = "AW";
                return new string[] { sBuch, sInfo, sSatz };
            }
        }

        public string PauseString
        {
            get
            {
                string res = string.Empty;
                if (FromTimePause.HasValue && ToTimePause.HasValue)
                    res = "Pause " + FromTimePause.Value.ToString("HH:mm") + " - " + ToTimePause.Value.ToString("HH:mm");

                return res;
            }
        }

        /// <summary>
        /// A pause counts only when both ends are present and neither is at 00:00; for example
        /// 12:00 to 00:00 gives false, while PauseString, which checks only presence, would still
        /// print that span.
        /// </summary>
        public bool HasPause
        {
            get
            {
                if (FromTimePause == null || (FromTimePause.Value.Hour==0 && FromTimePause.Value.Minute==0))
                    return false;

                if (ToTimePause == null || (ToTimePause.Value.Hour == 0 && ToTimePause.Value.Minute==0))
                    return false;

                return true;
            }
        }
        public AttendanceTime()
        {
        }

        /// <summary>
        /// Prepares a new entry: ID becomes -1, Day is the date of from at midnight, and Transfered
        /// and Printed are reset; to is stored, so ToTime stops following the clock.
        /// </summary>
        public void SetValues(DateTime from, DateTime to, decimal hour, DateTime? fromPause, DateTime? toPause, decimal lunchHour, int eID, string activity)
        {
            ID = -1;
            Day = new DateTime(from.Year, from.Month, from.Day);
            FromTime = from;
            ToTime = to;
            Hour = hour;
            FromTimePause = fromPause;
            ToTimePause = toPause;
            LunchHour = lunchHour;
            Transfered = false;
            Employee_ID = eID;
            Printed = false;
            Activity = activity;
        }

        public void SetTransfered()
        {
            Transfered = true;
        }

        public enum LogType
        {
            Delete, PauseChanged, AttendanceChanged, AttendanceAdded
        }
    }
}
