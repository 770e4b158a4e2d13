/*
 * Records a change made by hand to the vacation days counted for one absence, with the old and the
 * new count, and renders it as a line of text. The absence's span is kept as a first and last day
 * plus day parts. Such a change cannot be deleted by hand, and the vacation right for the employee
 * decides who may handle it.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The counted vacation days of a vacation from StartDay to EndDay set by hand, from
    /// OldVacationDays to NewVacationDays; the vacation account reads the difference.
    /// </summary>
    public class VacationDaysChange : Change
    {
        public DateTime StartDay { get; set; }
        /// <summary>
        /// A value above 0 marks a first day that starts at noon; 0 is a whole day.
        /// </summary>
        public decimal StartDayPart { get; set; }
        public DateTime EndDay { get; set; }
        /// <summary>
        /// A value below 1 marks a last day that ends at noon; 1 is a whole day.
        /// </summary>
        public decimal EndDayPart { get; set; }
        public decimal OldVacationDays { get; set; }
        public decimal NewVacationDays { get; set; }

        public override ChangeType Type { get { return ChangeType.VacationDaysChange; } }

        public override Bitmap IconNonStatic { get { return VacationDaysChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Calendar; } }

        /// <summary>
        /// The absence keeps the new value, so the change is tied to the attendance records.
        /// </summary>
        public override bool CanBeDeletedManually { get { return false; } }

        /// <summary>
        /// The resource text shown as the reason why deletion by hand is refused.
        /// </summary>
        public override string DeletedManuallyDescription
        {
            get { return Resources.IDS_CANT_DELETE_ATTENDANCE_CHANGES; }
        }

        public VacationDaysChange()
        {
        }

        public VacationDaysChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                string range = StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "");
                // The end date is printed only when it differs from the start, so on a single day
                // EndDayPart is never shown.
                if (StartDay.Date != EndDay.Date)
                {
                    range += " bis " + EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "");
                }
                // Counts use the format 0.##, so 12.50 prints as 12.5 and 3.00 as 3, with the
                // current culture's decimal separator.
                return "Urlaubstage für " + range + " geändert: " + OldVacationDays.ToString("0.##") + " -> " + NewVacationDays.ToString("0.##") + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_VACATION_DAYS_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_VACATION_DAYS_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            if (Util.Assert(EmployeeID.HasValue) || !EmployeeID.HasValue)
                return false;

            return Lohn24.Instance.CurrentUser.HasRightVacation(EmployeeID.Value);
        }
    }
}
