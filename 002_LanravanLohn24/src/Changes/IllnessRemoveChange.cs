/*
 * Describes the removal of illness days for an employee as a mergeable change, paired with
 * IllnessAddChange. ChangedValuesText builds a German summary from the start and end days and
 * their half-day parts. ToString adds the change status and employee name through a resource
 * format. Manual deletion is refused, and access depends on the current user's illness right for
 * the employee.
 */
using System;
using System.Data.SqlClient;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.Changes
{
    public class IllnessRemoveChange : MergeableChange
    {
        public override ChangeType Type
        {
            get
            {
                return ChangeType.IllnessRemoveChange;
            }
        }

        public override System.Type Counterpart
        {
            get
            {
                return typeof(IllnessAddChange);
            }
        }

        /// <summary>
        /// Exposes the static Icon through an instance member, so code holding any change object
        /// can get it.
        /// </summary>
        public override System.Drawing.Bitmap IconNonStatic
        {
            get { return Icon; }
        }

        public static System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.BandaidMinus;
            }
        }

        /// <summary>
        /// Manual deletion is refused; DeletedManuallyDescription supplies the message for that
        /// case.
        /// </summary>
        public override bool CanBeDeletedManually
        {
            get
            {
                return false;
            }
        }

        public override string DeletedManuallyDescription
        {
            get
            {
                return Properties.Resources.IDS_CANT_DELETE_ATTENDANCE_CHANGES;
            }
        }

        #region Constructors

        public IllnessRemoveChange()
        {

        }

        public IllnessRemoveChange(int id, int year, int month, int documentCount, 
            string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, 
                creator, creatorLogin, creatorPersonID, creationDate)
        {

        }
        #endregion

        public override string ChangedValuesText
        {
            get
            {
                string result = "";

                if (StartDay == EndDay)
                {
                    // The count prefix is left out only when GetTotalDays yields exactly "1", so a
                    // single full day reads "Krankheitstag entfernt: dd.MM.yyyy".
                    if (GetTotalDays() != "1")
                        result += GetTotalDays() + " ";
                    result += "Krankheitstag entfernt: " + StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "");
                    result += "\r\n";
                }
                else
                {
                    // A half day is marked at the start when StartDayPart is above 0 and at the
                    // end when EndDayPart is below 1; StartDayPart 0 with EndDayPart 1 gives no
                    // markers.
                    result += GetTotalDays() + " Krankheitstage entfernt: " + StartDay.ToString("dd.MM.yyyy") + (StartDayPart > 0 ? " (1/2)" : "") + " bis " + EndDay.ToString("dd.MM.yyyy") + (EndDayPart < 1 ? " (1/2)" : "");
                    result += "\r\n";
                }
                
                return result;
            }
        }

        public override string ToString()
        {
            var changedValuesText = ChangedValuesText;

            changedValuesText += GetChangeStatusString();

            // Without an Employee the format still gets an empty name, so the description is built
            // either way.
            if (Util.Assert(Employee != null) || this.Employee == null)
                return string.Format(Properties.Resources.IDS_ILLNESS_CHANGE_DESCRIPTION, "", changedValuesText);

            return string.Format(Properties.Resources.IDS_ILLNESS_CHANGE_DESCRIPTION, Employee.Name, changedValuesText);
        }

        public override bool CurrentUserHasRight()
        {
            // A change with no EmployeeID grants no right.
            if (Util.Assert(EmployeeID.HasValue) || !EmployeeID.HasValue)
                return false;

            return Lohn24.Instance.CurrentUser.HasRightIllness(EmployeeID.Value);
        }
    }
}
