using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// The members of Lohn24 through which the employees keep their absences and attendance in the
    /// database, and those the database layer asks for when it stores and sends changes.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// Names this process in LastChangeMade, so that a running program can tell its own
        /// writes from those of another one (another user's session on the same client).
        /// </summary>
        public static string GetProcessName()
        {
            return Environment.MachineName + "_" + Process.GetCurrentProcess().Id.ToString();
        }

        /// <summary>
        /// The client number as a number (the payroll data's FilialID); 0 while there is none.
        /// </summary>
        public int MandantIntID
        {
            get
            {
                int id;
                return int.TryParse(MandantID, out id) ? id : 0;
            }
        }

        /// <summary>
        /// Judge an employee's type category by today instead of the start of the next month.
        /// </summary>
        public bool UseCurrentDateForTypeCategory { get; set; }

        /// <summary>
        /// The new changes of the current period and the periods before it, the ones a send takes
        /// along.
        /// </summary>
        public IEnumerable<Change> SendableChanges
        {
            get
            {
                return Changes.Where(c => c.Status == ChangeStatus.New &&
                    (c.Year < CurrentYear || (c.Year == CurrentYear && c.Month <= CurrentMonth))).ToList();
            }
        }

        public SortedList<VacationPlan, object> GetVacationPlan(int id)
        {
            return m_DB.GetVacationPlan(id);
        }

        public void ReplaceAbsences(int employeeID, SortedList<DateTime, Absence> absenceList)
        {
            m_DB.ReplaceAbsences(employeeID, absenceList);
        }

        public void UpdateAbsenceValue(int employeeID, Absence absence)
        {
            m_DB.UpdateAbsenceValue(employeeID, absence);
        }

        public void SaveAttendance(int id, DateTime day, List<Attendance> newAttendanceList)
        {
            m_DB.SaveAttendance(id, day, newAttendanceList);
        }
    }
}
