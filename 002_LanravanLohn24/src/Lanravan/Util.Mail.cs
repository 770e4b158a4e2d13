using System.Collections.Generic;
using System.Text;
using Lanravan.Lohn24;

namespace Lanravan
{
    public static partial class Util
    {
        #region Mail

        /// <summary>
        /// Tells the payroll office through the D24 server's mail of the vacations the employee
        /// has planned.
        /// </summary>
        public static void SendVacationPlannedMail(Employee employee, List<Absence> vacationsPlanned)
        {
            StringBuilder message = new StringBuilder();
            // A first line with salary number and name, then one line per vacation as "dd.MM.yyyy
            // - dd.MM.yyyy".
            message.AppendLine("[" + employee.SalaryNumber + "] " + employee.Name);
            foreach (Absence vacation in vacationsPlanned)
                message.AppendLine(vacation.StartDay.ToString("dd.MM.yyyy") + " - " + vacation.EndDay.ToString("dd.MM.yyyy"));
            // A failed send is only logged; the caller is not told.
            if (!Lohn24.Lohn24.Instance.SendD24ServerMail(Lohn24.Properties.Resources.IDS_VACATION_PLANNED, null, message.ToString(), null))
                Log.WriteMessage("Mail zum geplanten Urlaub von " + employee.Name + " nicht gesendet.");
        }

        #endregion
    }
}
