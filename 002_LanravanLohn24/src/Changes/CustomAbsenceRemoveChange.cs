/*
 * Describes the removal of a custom absence for one employee and names CustomAbsenceAddChange as
 * its Counterpart, mirroring the add change. Its text uses the same layout as the add change with
 * "entfernt" inserted after the absence state, and the permission check is the same illness right
 * on the employee.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Description of CustomAbsenceRemoveChange.
    /// </summary>
    public class CustomAbsenceRemoveChange : CustomAbsenceChange
    {
        #region implemented abstract members of Change

        /// <inheritdoc/>
        public override ChangeType Type { get { return ChangeType.CustomAbsenceRemove; } }
        
        public override Type Counterpart { get { return typeof(CustomAbsenceAddChange); } }

        public override Bitmap IconNonStatic { get { return CustomAbsenceRemoveChange.Icon; } }
        public static Bitmap Icon { get { return Resources.CalendarMinus; } }

        public override string ChangedValuesText
        {
            get
            {
                string helper = "";
                
                // For a single day the count prefix appears only when GetTotalDays differs from
                // "1", and the date gets (1/2) whenever StartDayPart is above 0.
                if (StartDay == EndDay)
                {
                    if (GetTotalDays() != "1")
                        helper += GetTotalDays() + " ";

                    helper = helper + AbsenceState +
                    " entfernt " + StartDay.ToString("dd.MM.yyyy") + 
                    (StartDayPart > 0 ? " (1/2)" : "") + "\r\n";
                }
                else
                {
                    // Across several days the range runs from StartDay to EndDay, with the last
                    // day shown as half whenever EndDayPart is below 1.
                    helper = helper + Days + " Tage " + AbsenceState +
                    " entfernt " +
                    StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "") + " bis " +
                    EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "") + "\r\n";
                }

                return helper;
            }
        }
        #endregion
        
        
        /// <summary>
        /// Default ctor.
        /// </summary>
        public CustomAbsenceRemoveChange()
        {
        }
        
        public CustomAbsenceRemoveChange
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
		}

        public override bool CurrentUserHasRight()
        {
            // Without an EmployeeID, or when Util.Assert returns true, the result is false;
            // otherwise HasRightIllness for that employee decides.
            if (Util.Assert(EmployeeID.HasValue)
                || !EmployeeID.HasValue)
                return false;

            return Lohn24.Instance.CurrentUser.HasRightIllness(EmployeeID.Value);
        }

        public override string ToString()
        { return "";
        }
    }
}
