/*
 * Holds a requested change to an employee's private health and nursing insurance figures: two
 * bonus amounts and two contribution amounts, each an optional decimal. Setters store a value and
 * notify listeners only when it differs. ChangedValuesText turns each non-null amount into a
 * labelled line. ToString wraps that text and the base status in a resource format with the
 * employee's name. The permission check needs an EmployeeID that the current user may edit.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employer's bonus to a private health and nursing insurance and the bases it is
    /// computed from.
    /// </summary>
    public class PrivateInsuranceBonusChange : Change
    {
        #region fields

        /// <summary>
        /// The bonus and basis fields are independent: nothing here derives a bonus from its basis
        /// or checks one against the other.
        /// </summary>
        protected decimal? m_PrivateHealthInsuranceBonus;
        protected decimal? m_PrivateNursingInsuranceBonus;
        /// <summary>
        /// ChangedValuesText labels the two basis values as contributions ("Beitrag") and lists
        /// them after both bonuses.
        /// </summary>
        protected decimal? m_PrivateHealthInsuranceBasis;
        protected decimal? m_PrivateNursingInsuranceBasis;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.PrivateInsuranceBonusChange; } }

        public override Bitmap IconNonStatic { get { return PrivateInsuranceBonusChange.Icon; } }

        public static Bitmap Icon { get { return Resources.TrophyPlus; } }

        public decimal? PrivateHealthInsuranceBonus
        {
            get { return m_PrivateHealthInsuranceBonus; }
            set
            {
                // Decimal equality compares value, not scale, so changing 100.0 to 100.00 counts
                // as equal and raises no notification; null changed to 0 does notify, because null
                // never equals a number.
                if (m_PrivateHealthInsuranceBonus == value)
                {
                    return;
                }
                m_PrivateHealthInsuranceBonus = value;
                NotifyPropertyChanged("PrivateHealthInsuranceBonus");
            }
        }

        public decimal? PrivateNursingInsuranceBonus
        {
            get { return m_PrivateNursingInsuranceBonus; }
            set
            {
                if (m_PrivateNursingInsuranceBonus == value)
                {
                    return;
                }
                m_PrivateNursingInsuranceBonus = value;
                NotifyPropertyChanged("PrivateNursingInsuranceBonus");
            }
        }

        public decimal? PrivateHealthInsuranceBasis
        {
            get { return m_PrivateHealthInsuranceBasis; }
            set
            {
                if (m_PrivateHealthInsuranceBasis == value)
                {
                    return;
                }
                m_PrivateHealthInsuranceBasis = value;
                NotifyPropertyChanged("PrivateHealthInsuranceBasis");
            }
        }

        public decimal? PrivateNursingInsuranceBasis
        {
            get { return m_PrivateNursingInsuranceBasis; }
            set
            {
                if (m_PrivateNursingInsuranceBasis == value)
                {
                    return;
                }
                m_PrivateNursingInsuranceBasis = value;
                NotifyPropertyChanged("PrivateNursingInsuranceBasis");
            }
        }

        #endregion

        /// <summary>
        /// Leaves all four amounts null, so ChangedValuesText is empty until one of them is set.
        /// </summary>
        public PrivateInsuranceBonusChange()
        {
        }

        public PrivateInsuranceBonusChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // Zero is not null, so a bonus explicitly set to 0 still prints a line. The order
                // is health bonus, nursing bonus, health basis, nursing basis.
                if (PrivateHealthInsuranceBonus != null)
                {
                    s += "Zuschuss private Krankenversicherung: " + GetPropertyValueString(PrivateHealthInsuranceBonus) + "\r\n";
                }
                if (PrivateNursingInsuranceBonus != null)
                {
                    s += "Zuschuss private Pflegeversicherung: " + GetPropertyValueString(PrivateNursingInsuranceBonus) + "\r\n";
                }
                if (PrivateHealthInsuranceBasis != null)
                {
                    s += "Beitrag private Krankenversicherung: " + GetPropertyValueString(PrivateHealthInsuranceBasis) + "\r\n";
                }
                if (PrivateNursingInsuranceBasis != null)
                {
                    s += "Beitrag private Pflegeversicherung: " + GetPropertyValueString(PrivateNursingInsuranceBasis) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();

            // A null Employee yields an empty name here regardless of what Util.Assert returns, so
            // Employee.Name is never read on null.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_PRIVATE_INSURANCE_BONUS_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_PRIVATE_INSURANCE_BONUS_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Returns false when no EmployeeID is set, before EmployeeID.Value would throw.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
