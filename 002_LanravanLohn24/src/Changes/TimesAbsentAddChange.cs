/*
 * Records that an employee condition, such as an absence, was added, and renders it as one line of
 * text for a resource description naming the employee. The Condition setter notifies listeners
 * only when a different value is assigned. The person-edit right for the employee decides whether
 * the user may handle the change.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// An employment condition (Zustand, such as a time absent) of the employee hinzugefügt, from its
    /// date on.
    /// </summary>
    public class TimesAbsentAddChange : Change
    {
        /// <summary>
        /// Null until set; ChangedValuesText then returns an empty string.
        /// </summary>
        protected Employee.Condition m_Condition;

        public override ChangeType Type { get { return ChangeType.TimesAbsentAddChange; } }

        public override Bitmap IconNonStatic { get { return TimesAbsentAddChange.Icon; } }

        public static Bitmap Icon { get { return Resources.TrafficLightPlus; } }

        public Employee.Condition Condition
        {
            get { return m_Condition; }
            set
            {
                // The values are compared with ==, so assigning the same condition again raises no
                // notification.
                if (m_Condition == value)
                {
                    return;
                }
                m_Condition = value;
                NotifyPropertyChanged("Condition");
            }
        }

        public TimesAbsentAddChange()
        {
        }

        public TimesAbsentAddChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // The condition's own ToString supplies the description after the fixed label.
                return "Fehlzeit hinzugefügt: " + Condition.ToString() + "\r\n";
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // A null Employee always lands here and leaves the name slot empty.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_TIME_ABSENT_ADD_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_TIME_ABSENT_ADD_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // No EmployeeID means no right.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            // Adding an absence is checked against the person-edit right, not against a vacation
            // or illness right.
            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
