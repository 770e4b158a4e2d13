/*
 * Holds a pending change to an employee's health insurance and that insurance's city as two
 * independent strings, each null when it was not changed. The setters notify only on a differing
 * value, so either field can change alone. ChangedValuesText lists just the fields that are set,
 * and ToString adds the change status inside the resource description with the employee's name.
 * Permission follows the right to edit that person.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's health insurance and its city.
    /// </summary>
    public class HealthInsuranceChange : Change
    {
        #region fields

        protected string m_HealthInsurance;
        protected string m_HealthInsuranceCity;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.HealthInsuranceChange; } }

        public override Bitmap IconNonStatic { get { return HealthInsuranceChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Flag; } }

        public string HealthInsurance
        {
            get { return m_HealthInsurance; }
            set
            {
                // Equal text returns early, so listeners are not notified of an assignment that
                // changes nothing.
                if (m_HealthInsurance == value)
                {
                    return;
                }
                m_HealthInsurance = value;
                NotifyPropertyChanged("HealthInsurance");
            }
        }

        public string HealthInsuranceCity
        {
            get { return m_HealthInsuranceCity; }
            set
            {
                // This uses the same early return as the insurance itself; the two fields notify
                // separately under their own names.
                if (m_HealthInsuranceCity == value)
                {
                    return;
                }
                m_HealthInsuranceCity = value;
                NotifyPropertyChanged("HealthInsuranceCity");
            }
        }

        #endregion

        public HealthInsuranceChange()
        {
        }

        public HealthInsuranceChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // Each field gets its own line, so a change of only the city yields just the "Ort
                // der Krankenkasse" line, and both null yields an empty string.
                if (HealthInsurance != null)
                {
                    s += "Krankenkasse: " + GetPropertyValueString(HealthInsurance) + "\r\n";
                }
                if (HealthInsuranceCity != null)
                {
                    s += "Ort der Krankenkasse: " + GetPropertyValueString(HealthInsuranceCity) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // Without an employee, the name slot is formatted as an empty string.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_CHANGE_HEALTH_INSURANCE_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_CHANGE_HEALTH_INSURANCE_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // No employee ID means there is no person to check, so the user is denied.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
