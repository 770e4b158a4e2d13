/*
 * Describes the addition of a custom absence for one employee, with CustomAbsenceRemoveChange
 * named as its Counterpart. The description text and the permission check both rely on the day
 * range, day parts and EmployeeID held by the CustomAbsenceChange base.
 */
using Lanravan.Lohn24.Properties;
using System;
using System.Drawing;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Description of CustomAbsenceAddChange.
    /// </summary>
    public class CustomAbsenceAddChange : CustomAbsenceChange
    {
        #region implemented abstract members of Change
        public override ChangeType Type { get { return ChangeType.CustomAbsenceAdd; } }
        
        public override Type Counterpart { get { return typeof(CustomAbsenceRemoveChange); } }

        public override Bitmap IconNonStatic { get { return CustomAbsenceAddChange.Icon; } }
        public static Bitmap Icon { get { return Resources.CalendarPlus; } }

        public override string ChangedValuesText
        {
            get
            {
                string helper = "";
                
                // A one-day absence shows a single date; GetTotalDays is prefixed only when it is
                // not the string "1", so a plain full day carries no count.
                if (StartDay == EndDay)
                {
                    if (GetTotalDays() != "1")
                        helper += GetTotalDays() + " ";

                    helper += AbsenceState +
                    " " + StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "") + "\r\n";
                }
                else
                {
                    // Ranges use Days and mark each end separately: a StartDayPart above 0 flags
                    // the first day as half, and an EndDayPart below 1 flags the last day.
                    helper = helper + Days + " Tage " + AbsenceState + " " +
                    StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "") + " bis " +
                    EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "") + "\r\n";
                }

                return helper;
            }
        }
        #endregion


        /// <summary>
        /// Default Ctor.
        /// </summary>
        public CustomAbsenceAddChange()
        {
        }
        
        public CustomAbsenceAddChange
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
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        { }

        public override bool CurrentUserHasRight()
        {
            // Util.Assert is called first on whether an EmployeeID exists; if it returns true, or
            // there is no EmployeeID, the user gets no right, otherwise the employee's illness
            // right decides.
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
