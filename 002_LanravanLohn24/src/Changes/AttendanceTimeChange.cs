/*
 * Holds one employee's hour totals for work, vacation, illness and holidays and renders them as
 * text. The four Draw...Helper flags report which totals are positive, and the ...HoursString
 * methods give each total as its own labelled piece. ChangedValuesText, ShortDescription and
 * ToString all depend on Employee from the base class, and fall back to placeholder or shortened
 * text when it is null.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    public class AttendanceTimeChange : SalaryChange
    {
        public DateTime FromDate;

        public DateTime ToDate;

        public decimal HoursWork;
        /// <summary>
        /// True only for strictly positive hours; zero and negative values both give false, and the
        /// same rule applies to the three flags below.
        /// </summary>
        public bool DrawWorkingHelper
        {
            get { return HoursWork > 0; }
        }
        public decimal HoursVacation;
        public bool DrawVacationHelper
        {
            get { return HoursVacation > 0; }
        }
        public decimal HoursIllness;
        public bool DrawIllnessHelper
        {
            get { return HoursIllness > 0; }
        }
        public decimal HoursHoliday;
        public bool DrawHolidayHelper
        {
            get { return HoursHoliday > 0; }
        }

        #region implemented abstract members of Change
        public override ChangeType Type { get { return ChangeType.AttendanceTimeChange; } }
        
        public override Bitmap IconNonStatic { get { return AttendanceTimeChange.Icon; } }
        public static Bitmap Icon { get { return Resources.Euro; } }
        
        public override string ShortDescription
        {
            get
            {
                if (Employee == null)
                {
                    return "Stundeneinträge für unbekannten AN";
                }
                return "Stundeneinträge für " + Employee.Name;
            }
        }
        
        public override string ChangedValuesText
        {
            get
            {
                // Stays empty when Employee is null, so no hours are listed even if they were set.
                string result = "";

                if (Employee != null)
                {
                    result = "Stundeneinträge für den Arbeitnehmer " + Employee.Name + "\r\n";
                    // The "0.00 Std" format always shows two decimals followed by the literal
                    // unit, using the current culture's decimal separator; 7.5 becomes 7.50 Std,
                    // or 7,50 Std under a German culture.
                    result += "Arbeitsstunden:   " + HoursWork.ToString("0.00 Std") + "\r\n";
                    result += "Urlaubsstunden:   " +HoursVacation.ToString("0.00 Std") + "\r\n";
                    result += "Krankstunden:     " + HoursIllness.ToString("0.00 Std") + "\r\n";
                    result += "Feiertagsstunden: " + HoursHoliday.ToString("0.00 Std") + "\r\n";
                }
                
                return result;
            }
        }
        #endregion
        
        public AttendanceTimeChange
        (
            int id,
            int year,
            int month,
            int documentCount,
            string creator,
            string creatorLogin,
            int? creatorPersonID,
            DateTime creationDate
        )
        : base(id,year,month,documentCount,creator,creatorLogin,creatorPersonID,creationDate)
        {
            // All four totals start at zero, so every Draw...Helper flag is false until hours are
            // assigned.
            HoursWork = 0;
            HoursVacation = 0;
            HoursIllness = 0;
            HoursHoliday = 0;
        }
        
        /// <summary>
        /// Provides a textual representation of this Change object.
        /// </summary>
        /// <returns>The String is this Change's description.</returns>
        public override string ToString()
        {
            String helper = "";
            
            if (Employee != null)
            {
                // The employee line comes from the IDS_REFERRING_TO resource rather than the
                // literal used in ChangedValuesText, with the name as its format argument.
                helper += String.Format(Resources.IDS_REFERRING_TO,Employee.Name) + "\r\n";
                helper += "Arbeitsstunden:   " + HoursWork.ToString("0.00 Std") + "\r\n";
                helper += "Urlaubsstunden:   " +HoursVacation.ToString("0.00 Std") + "\r\n";
                helper += "Krankstunden:     " + HoursIllness.ToString("0.00 Std") + "\r\n";
                helper += "Feiertagsstunden: " + HoursHoliday.ToString("0.00 Std") + "\r\n";
            }
            
            helper += GetChangeStatusString();
            
            // The whole assembled text, status included, is handed as the single argument to the
            // IDS_ATTENDANCETIME_DESCRIPTION format resource.
            return String.Format(Resources.IDS_ATTENDANCETIME_DESCRIPTION,helper);
        }

        public string WorkingHoursString()
        {
            // This and the vacation string end with a space, while the illness and holiday strings
            // do not.
            return "Arbeitsstunden: " + HoursWork.ToString("0.00 Std") + " ";
        }

        public string VacationHoursString()
        {
            return "Urlaubsstunden: " + HoursVacation.ToString("0.00 Std") + " ";
        }

        public string IllnessHoursString()
        {
            return "Krankstunden: " + HoursIllness.ToString("0.00 Std");
        }

        public string HolidayHoursString()
        {
            return "Feiertagsstunden: " + HoursHoliday.ToString("0.00 Std");
        }

        public override bool CurrentUserHasRight()
        {
            // No user right is checked for this change type.
            return true;
        }
    }
}
