/*
 * Records a change to an employee's tax data, seven optional values from tax class to factor, and
 * renders it as text. Each property's setter stores a new value and raises a property-changed
 * notification named after the property, and skips both when the value is unchanged. A null
 * property means that value was not part of the change, so ChangedValuesText writes a line only
 * for the values that are set, in a fixed order. ToString puts a fixed German heading above those
 * lines and the status string, without the employee's name. The person-edit right for the employee
 * decides whether the user may handle the change.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's tax data: tax class, confessions, exemptions and the factor of class IV.
    /// </summary>
    public class TaxCardChange : Change
    {
        #region fields

        /// <summary>
        /// The fields stay null until set, and null is read as unchanged rather than as an empty
        /// value, so an empty tax class string still produces a line.
        /// </summary>
        protected string m_TaxClass;
        protected string m_Confession;
        protected string m_ConfessionSpouse;
        /// <summary>
        /// The three exemptions and the factor are nullable decimals, so zero is a real new value
        /// and stays distinct from unchanged.
        /// </summary>
        protected decimal? m_ChildrenExemption;
        protected decimal? m_MonthlyExemption;
        protected decimal? m_YearlyExemption;
        protected decimal? m_Factor;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.TaxCardChange; } }

        public override Bitmap IconNonStatic { get { return TaxCardChange.Icon; } }

        public static Bitmap Icon { get { return Resources.CardPencil; } }

        public string TaxClass
        {
            get { return m_TaxClass; }
            set
            {
                // Equal strings return early, so a repeated assignment raises no notification.
                if (m_TaxClass == value)
                {
                    return;
                }
                m_TaxClass = value;
                NotifyPropertyChanged("TaxClass");
            }
        }

        public string Confession
        {
            get { return m_Confession; }
            set
            {
                if (m_Confession == value)
                {
                    return;
                }
                m_Confession = value;
                NotifyPropertyChanged("Confession");
            }
        }

        public string ConfessionSpouse
        {
            get { return m_ConfessionSpouse; }
            set
            {
                if (m_ConfessionSpouse == value)
                {
                    return;
                }
                m_ConfessionSpouse = value;
                NotifyPropertyChanged("ConfessionSpouse");
            }
        }

        public decimal? ChildrenExemption
        {
            get { return m_ChildrenExemption; }
            set
            {
                // For decimal? this compares values, so 1.0 and 1.00 count as equal and raise
                // nothing.
                if (m_ChildrenExemption == value)
                {
                    return;
                }
                m_ChildrenExemption = value;
                NotifyPropertyChanged("ChildrenExemption");
            }
        }

        public decimal? MonthlyExemption
        {
            get { return m_MonthlyExemption; }
            set
            {
                if (m_MonthlyExemption == value)
                {
                    return;
                }
                m_MonthlyExemption = value;
                NotifyPropertyChanged("MonthlyExemption");
            }
        }

        public decimal? YearlyExemption
        {
            get { return m_YearlyExemption; }
            set
            {
                if (m_YearlyExemption == value)
                {
                    return;
                }
                m_YearlyExemption = value;
                NotifyPropertyChanged("YearlyExemption");
            }
        }

        public decimal? Factor
        {
            get { return m_Factor; }
            set
            {
                if (m_Factor == value)
                {
                    return;
                }
                m_Factor = value;
                // Each notification passes the property's name as a string literal, so renaming a
                // property means changing this literal too.
                NotifyPropertyChanged("Factor");
            }
        }

        #endregion

        public TaxCardChange()
        {
        }

        public TaxCardChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // Lines are appended in a fixed order; with only TaxClass and Factor set, the text
                // is two lines, tax class first, each ending in CR LF.
                string s = "";
                if (TaxClass != null)
                {
                    s += "Steuerklasse: " + GetPropertyValueString(TaxClass) + "\r\n";
                }
                if (Confession != null)
                {
                    s += "Konfession: " + GetPropertyValueString(Confession) + "\r\n";
                }
                if (ConfessionSpouse != null)
                {
                    s += "Konfession Ehegatte: " + GetPropertyValueString(ConfessionSpouse) + "\r\n";
                }
                if (ChildrenExemption != null)
                {
                    s += "Kinderfreibetrag: " + GetPropertyValueString(ChildrenExemption) + "\r\n";
                }
                if (MonthlyExemption != null)
                {
                    s += "Freibetrag monatlich: " + GetPropertyValueString(MonthlyExemption) + "\r\n";
                }
                if (YearlyExemption != null)
                {
                    s += "Freibetrag jährlich: " + GetPropertyValueString(YearlyExemption) + "\r\n";
                }
                if (Factor != null)
                {
                    s += "Faktor: " + GetPropertyValueString(Factor) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();
            // Unlike the other change types shown, this text names no employee, and the heading is
            // a literal rather than a resource.
            return "Steuermerkmale geändert:\r\n\n" + description;
        }

        public override bool CurrentUserHasRight()
        {
            // A change without an EmployeeID is refused before the current user's rights are
            // checked.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            // Tax data counts as person data here, so the person-edit right decides and not the
            // salary right.
            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
