/*
 * Records that an employee condition, such as an absence, was removed, and renders it for a
 * resource description naming the employee. It mirrors the add change in every member except its
 * type, its icon and the word entfernt in its text, so the two should change together. Setting
 * Condition raises a notification only for a different value. The person-edit right for the
 * employee decides whether the user may handle the change.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// An employment condition (Zustand, such as a time absent) of the employee entfernt, from its
    /// date on.
    /// </summary>
    public class TimesAbsentRemoveChange : Change
    {
        /// <summary>
        /// The removed condition; a null value leaves ChangedValuesText empty.
        /// </summary>
        protected Employee.Condition m_Condition;

        public override ChangeType Type { get { return ChangeType.TimesAbsentRemoveChange; } }

        public override Bitmap IconNonStatic { get { return TimesAbsentRemoveChange.Icon; } }

        public static Bitmap Icon { get { return Resources.TrafficLightMinus; } }

        public Employee.Condition Condition
        {
            get { return m_Condition; }
            set
            {
                // An equal value, compared by ==, returns before any notification.
                if (m_Condition == value)
                {
                    return;
                }
                m_Condition = value;
                NotifyPropertyChanged("Condition");
            }
        }

        public TimesAbsentRemoveChange()
        {
        }

        public TimesAbsentRemoveChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                if (Condition == null)
                {
                    return "";
                }
                // Example: a condition whose ToString gives X yields the line "Fehlzeit entfernt:
                // X" followed by CR LF.
                return "Fehlzeit entfernt: " + Condition.ToString() + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // With no Employee, the description is formatted with an empty name.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_TIME_ABSENT_REMOVE_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_TIME_ABSENT_REMOVE_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
