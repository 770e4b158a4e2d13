/*
 * Carries the employee's department, job title and deviating company number as one change. It has
 * notifying setters, a text of the values that are set, and a description filled into a resource
 * format with the employee's name. Unlike the bank changes, it belongs to an employee: EmployeeID
 * decides both the name in ToString and the right check in CurrentUserHasRight.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's department, job title and deviating company number.
    /// </summary>
    public class BusinessRelevantDataChange : Change
    {
        #region fields

        /// <summary>
        /// Null means the value is not part of the change. An empty string means the value is
        /// cleared, and it reads as deleted in the text.
        /// </summary>
        protected string m_Department;
        protected string m_JobTitle;
        protected string m_CompanyNumber;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.BusinessRelevantDataChange; } }

        public override Bitmap IconNonStatic { get { return BusinessRelevantDataChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Drill; } }

        public string Department
        {
            get { return m_Department; }
            set
            {
                if (m_Department == value)
                {
                    return;
                }
                m_Department = value;
                NotifyPropertyChanged("Department");
            }
        }

        public string JobTitle
        {
            get { return m_JobTitle; }
            set
            {
                if (m_JobTitle == value)
                {
                    return;
                }
                m_JobTitle = value;
                NotifyPropertyChanged("JobTitle");
            }
        }

        public string CompanyNumber
        {
            get { return m_CompanyNumber; }
            set
            {
                if (m_CompanyNumber == value)
                {
                    return;
                }
                m_CompanyNumber = value;
                NotifyPropertyChanged("CompanyNumber");
            }
        }

        #endregion

        public BusinessRelevantDataChange()
        {
        }

        public BusinessRelevantDataChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // For a new change with an employee, the employee's earlier value can follow each
                // line, e.g. "Abteilung: A (bisher: B)". This happens only when Employee offers a
                // matching getter that the base class finds by name.
                if (Department != null)
                {
                    s += "Abteilung: " + GetPropertyValueString(Department) + "\r\n";
                }
                if (JobTitle != null)
                {
                    s += "Berufsbezeichnung: " + GetPropertyValueString(JobTitle) + "\r\n";
                }
                if (CompanyNumber != null)
                {
                    s += "Abweichende Betriebsnummer: " + GetPropertyValueString(CompanyNumber) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // A null Employee always takes this branch, so the format gets an empty name instead
            // of reading Employee.Name.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_BUSINESS_RELEVANT_DATA_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_BUSINESS_RELEVANT_DATA_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an employee the change is refused outright. With one, the user's right to
            // edit that person decides.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
