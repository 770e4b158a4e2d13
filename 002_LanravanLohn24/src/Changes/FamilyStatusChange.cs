/*
 * Holds a pending change to an employee's family status as a single string, where null means
 * unchanged. The setter notifies only when the text differs. ChangedValuesText yields at most one
 * labelled line, and ToString wraps it with the change status in the resource description with the
 * employee's name. The right to edit that person decides whether the current user may handle the
 * change.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's family status.
    /// </summary>
    public class FamilyStatusChange : Change
    {
        #region fields

        protected string m_FamilyStatus;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.FamilyStatusChange; } }

        public override Bitmap IconNonStatic { get { return FamilyStatusChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Rings; } }

        public string FamilyStatus
        {
            get { return m_FamilyStatus; }
            set
            {
                // String == compares contents, so assigning equal text raises no notification; an
                // empty string is not null and still counts as a set value in ChangedValuesText.
                if (m_FamilyStatus == value)
                {
                    return;
                }
                m_FamilyStatus = value;
                NotifyPropertyChanged("FamilyStatus");
            }
        }

        #endregion

        public FamilyStatusChange()
        {
        }

        public FamilyStatusChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                if (FamilyStatus != null)
                {
                    s += "Familienstand: " + GetPropertyValueString(FamilyStatus) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // With no employee the description gets an empty name instead of reading
            // Employee.Name.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_FAMILY_STATUS_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_FAMILY_STATUS_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an employee ID there is no person to check, so the answer is false.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
