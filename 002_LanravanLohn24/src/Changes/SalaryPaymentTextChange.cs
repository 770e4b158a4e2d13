/*
 * Records a change to an employee's payslip text and whether that text recurs, and renders it as
 * text. Each setter stores a value and raises a property-changed notification only when the value
 * differs. A null in either property means that part was not changed, so ChangedValuesText prints
 * only the parts that are set. ToString joins those lines with the base status string into a
 * resource text naming the employee, and CurrentUserHasRight decides from the salary-edit right
 * for that employee.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The text printed on the employee's payslip, once or recurring.
    /// </summary>
    public class SalaryPaymentTextChange : Change
    {
        #region fields

        protected string m_SalaryPaymentText;
        /// <summary>
        /// Null means the recurrence was not part of the change; true and false are printed as Ja
        /// and Nein.
        /// </summary>
        protected bool? m_SalaryPaymentTextIsRecurring;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.SalaryPaymentTextChange; } }

        public override Bitmap IconNonStatic { get { return SalaryPaymentTextChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Pencil; } }

        public string SalaryPaymentText
        {
            get { return m_SalaryPaymentText; }
            set
            {
                // Assigning the same text again returns early, so no notification is raised for
                // it.
                if (m_SalaryPaymentText == value)
                {
                    return;
                }
                m_SalaryPaymentText = value;
                NotifyPropertyChanged("SalaryPaymentText");
            }
        }

        public bool? SalaryPaymentTextIsRecurring
        {
            get { return m_SalaryPaymentTextIsRecurring; }
            set
            {
                // Nullable comparison treats two nulls as equal, so setting null over null raises
                // nothing.
                if (m_SalaryPaymentTextIsRecurring == value)
                {
                    return;
                }
                m_SalaryPaymentTextIsRecurring = value;
                NotifyPropertyChanged("SalaryPaymentTextIsRecurring");
            }
        }

        #endregion

        public SalaryPaymentTextChange()
        {
        }

        public SalaryPaymentTextChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                if (SalaryPaymentText != null)
                {
                    s += "Text der Lohnabrechnung: " + GetPropertyValueString(SalaryPaymentText) + "\r\n";
                }
                if (SalaryPaymentTextIsRecurring != null)
                {
                    s += "Wiederkehrend: " + (SalaryPaymentTextIsRecurring.Value ? "Ja" : "Nein") + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // A null Employee always takes this branch, which gives an empty name in the resource
            // text.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_SALARY_PAYMENT_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_SALARY_PAYMENT_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an EmployeeID there is no employee to check the right against, so the change
            // is refused.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditSallary(EmployeeID.Value);
        }
    }
}
