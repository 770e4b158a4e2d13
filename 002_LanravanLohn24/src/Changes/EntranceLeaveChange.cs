/*
 * Holds a pending change to an employee's entrance and leave dates as two optional values. Each
 * setter raises a notification only when the value really differs. ChangedValuesText turns the set
 * dates into German labelled lines, and ToString puts them with the change status into the
 * resource description next to the employee's name. CurrentUserHasRight ties the change to the
 * right to edit that person.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's entrance and leave dates.
    /// </summary>
    public class EntranceLeaveChange : Change
    {
        #region fields

        protected DateTime? m_Entrance;
        protected DateTime? m_Leave;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.EntranceLeaveChange; } }

        public override Bitmap IconNonStatic { get { return EntranceLeaveChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Door; } }

        public DateTime? Entrance
        {
            get { return m_Entrance; }
            set
            {
                // Assigning the value already held returns early, so no property-changed
                // notification fires for an assignment that changes nothing; for nullable dates
                // null equals null, so clearing an already empty date is also silent.
                if (m_Entrance == value)
                {
                    return;
                }
                m_Entrance = value;
                NotifyPropertyChanged("Entrance");
            }
        }

        public DateTime? Leave
        {
            get { return m_Leave; }
            set
            {
                if (m_Leave == value)
                {
                    return;
                }
                m_Leave = value;
                NotifyPropertyChanged("Leave");
            }
        }

        #endregion

        public EntranceLeaveChange()
        {
        }

        public EntranceLeaveChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        /// <summary>
        /// One "label: value" line for each value that is set; a null value was not changed.
        /// </summary>
        public override string ChangedValuesText
        {
            get
            {
                string s = "";
                // With both dates null the result is the empty string, and ToString then shows
                // only the status text.
                if (Entrance != null)
                {
                    s += "Eintritt: " + GetPropertyValueString(Entrance) + "\r\n";
                }
                if (Leave != null)
                {
                    s += "Austritt: " + GetPropertyValueString(Leave) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // When no employee is attached, the description is formatted with an empty name, so
            // Employee.Name is read only when Employee is set.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_ENTRANCE_LEAVE_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_ENTRANCE_LEAVE_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // A change without an employee ID has no person to check rights against, so it is
            // refused.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
