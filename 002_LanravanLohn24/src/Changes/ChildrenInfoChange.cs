/*
 * Represents a change record that holds a list of children-info entries and describes itself only
 * by how many entries it has, with no icon and no per-user restriction. ToString joins that count
 * text with the base change status and fills both, with the employee's name, into a resource
 * template.
 */
using System;
using System.Collections.Generic;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Change eines Employees
    /// </summary>
    public class ChildrenInfoChange : Change
    {
        /// <summary>
        /// Only the Count of this list feeds ChangedValuesText; for example, three entries give
        /// "Anzahl Kinder: 3".
        /// </summary>
        public List<ChildrenInfoChangeJson> m_List = new List<ChildrenInfoChangeJson>();
        public override System.Drawing.Bitmap IconNonStatic
        {
            get
            {
                return null;
            }
        }
        public override ChangeType Type
        {
            get { return ChangeType.ChildrenInfoChange; }
        }

        public ChildrenInfoChange()
            : base()
        {
        }

        public ChildrenInfoChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        public override string ChangedValuesText
        {
            get
            {
                string text = "Anzahl Kinder: " + m_List.Count.ToString();
                return text;
            }
        }

        public override string ToString()
        {
            string changevalues = ChangedValuesText;
      
            changevalues += GetChangeStatusString();

            // Whenever Employee is null the template gets an empty name, so Employee.Name is read
            // only when an employee is attached.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Properties.Resources.IDS_CHILDRENINFO_CHANGE_DESCRIPTION, "", changevalues);
            else
                return string.Format(Properties.Resources.IDS_CHILDRENINFO_CHANGE_DESCRIPTION, Employee.Name, changevalues);
        }

        /// <summary>
        /// Returns true for every user, so no rights check limits this change type.
        /// </summary>
        public override bool CurrentUserHasRight()
        {
            return true;
        }
    }
}
