/*
 * Describes one wage line to be added or changed for an employee, using plain auto-properties with
 * no change notifications. Sum is computed on each read from Count, AmountPerUnit and
 * AdditionalPercent. ChangedValuesText prints the parts that are set, including the computed sum
 * and each cost split, and ToString wraps that text with the employee's name. The change stays
 * editable while it is active, and the permission check uses the salary-edit right rather than the
 * person-edit right.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A wage line: new (PaymentID -1) or replacing the stored line with that PaymentID. Sum is
    /// Count x AmountPerUnit with the additional percentage on top; it is null while either factor
    /// is missing. KsKt splits the line over cost centres and cost units.
    /// </summary>
    public class SalaryChange : Change
    {
        public int PaymentID { get; set; } = -1;
        public int? WageType { get; set; }
        public string WageTypeDescription { get; set; }
        public decimal? Count { get; set; }
        public string Unit { get; set; }
        public decimal? AmountPerUnit { get; set; }
        public decimal? AdditionalPercent { get; set; }
        /// <summary>
        /// Any non-zero value counts as recurring; ChangedValuesText prints the same single line
        /// for every non-zero value.
        /// </summary>
        public int Recurring { get; set; }
        public bool FromBulkEdit { get; set; }
        public bool FromLohnJornal { get; set; }
        /// <summary>
        /// Starts as an empty list, but the setter accepts null, and ChangedValuesText tolerates
        /// that.
        /// </summary>
        public List<KSKTPartitionAbsolute> KsKt { get; set; } = new List<KSKTPartitionAbsolute>();

        public decimal? Sum
        {
            get
            {
                if (!Count.HasValue || !AmountPerUnit.HasValue)
                {
                    return null;
                }
                // Example: Count 10, AmountPerUnit 12.50 and AdditionalPercent 25 give 10 × 12.50
                // × 125 / 100 = 156.25. With AdditionalPercent null the factor is 100/100, giving
                // 125. A value of -100 gives 0. Very large factors can overflow decimal, which
                // throws.
                return Count.Value * AmountPerUnit.Value * (100 + AdditionalPercent.GetValueOrDefault()) / 100;
            }
        }

        public override ChangeType Type { get { return ChangeType.PaymentChange; } }

        public override Bitmap IconNonStatic { get { return SalaryChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Euro; } }

        public SalaryChange()
        {
        }

        public SalaryChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        /// <summary>
        /// A wage line stays editable until it is deleted or done by the payroll office, also
        /// after it was sent.
        /// </summary>
        public override bool IsEditable()
        {
            return IsActive;
        }

        public override string ChangedValuesText
        {
            get
            {
                string s = "";
                if (WageType.HasValue || WageTypeDescription != null)
                {
                    s += "Lohnart: " + (WageType.HasValue ? WageType.Value.ToString() + " " : "") + WageTypeDescription + "\r\n";
                }
                if (Count.HasValue)
                {
                    // "0.##" drops trailing zeros and rounds to two places, so 2.500 prints as 2.5
                    // with the current culture's decimal separator; the unit follows only when it
                    // is non-empty.
                    s += "Menge: " + Count.Value.ToString("0.##") + (string.IsNullOrEmpty(Unit) ? "" : " " + Unit) + "\r\n";
                }
                if (AmountPerUnit.HasValue)
                {
                    s += "Betrag je Einheit: " + AmountPerUnit.Value.ToString("0.00") + " €\r\n";
                }
                // A zero percentage is hidden because it leaves Sum unchanged.
                if (AdditionalPercent.HasValue && AdditionalPercent.Value != 0)
                {
                    s += "Zu-/Abschlag: " + AdditionalPercent.Value.ToString("0.##") + " %\r\n";
                }
                if (Sum.HasValue)
                {
                    s += "Summe: " + Sum.Value.ToString("0.00") + " €\r\n";
                }
                if (Recurring != 0)
                {
                    s += "Wiederkehrend\r\n";
                }
                if (KsKt != null)
                {
                    foreach (KSKTPartitionAbsolute kskt in KsKt)
                    {
                        s += "Kostenstelle / Kostenträger: " + kskt + "\r\n";
                    }
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_PAYMENT_CHANGE_DESCRIPTION, "", description);
            return string.Format(Resources.IDS_PAYMENT_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // No EmployeeID gives false; otherwise the salary-specific right for that employee
            // decides.
            if (Util.Assert(EmployeeID.HasValue) || !EmployeeID.HasValue)
                return false;
            return Lohn24.Instance.CurrentUser.HasRightEditSallary(EmployeeID.Value);
        }
    }
}
