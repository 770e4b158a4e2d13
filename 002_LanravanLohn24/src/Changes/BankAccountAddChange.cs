/*
 * Holds the values of one added client bank account as a Change. Each value sits in a protected
 * field behind a property whose setter raises PropertyChanged only on a real change, so bound
 * views refresh once per edit. ChangedValuesText reads the properties back and builds one line per
 * value that is set, through the base class's GetPropertyValueString. ToString puts a heading
 * before those lines and the base history from GetChangeStatusString. Whether the current user may
 * handle the change depends on the company-data right, not on an employee.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A bank account of the client added (replayed onto the client's banks by PaymentDialog
    /// while it is active).
    /// </summary>
    public class BankAccountAddChange : Change
    {
        #region fields

        /// <summary>
        /// The backing fields stay null until set. A null value is left out of ChangedValuesText,
        /// while an empty string is kept and printed as deleted.
        /// </summary>
        protected string m_City;
        protected string m_BankName;
        protected string m_BankNumber;
        protected string m_AccountNumber;
        protected string m_BankIBAN;
        protected string m_BankBIC;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.BankAccountAddChange; } }

        public override Bitmap IconNonStatic { get { return BankAccountAddChange.Icon; } }

        public static Bitmap Icon { get { return Resources.BankPlus; } }

        public string City
        {
            get { return m_City; }
            set
            {
                // Strings compare by content here, so assigning an equal text raises no event. The
                // same check guards each setter below.
                if (m_City == value)
                {
                    return;
                }
                m_City = value;
                NotifyPropertyChanged("City");
            }
        }

        public string BankName
        {
            get { return m_BankName; }
            set
            {
                if (m_BankName == value)
                {
                    return;
                }
                m_BankName = value;
                NotifyPropertyChanged("BankName");
            }
        }

        public string BankNumber
        {
            get { return m_BankNumber; }
            set
            {
                if (m_BankNumber == value)
                {
                    return;
                }
                m_BankNumber = value;
                NotifyPropertyChanged("BankNumber");
            }
        }

        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set
            {
                if (m_AccountNumber == value)
                {
                    return;
                }
                m_AccountNumber = value;
                NotifyPropertyChanged("AccountNumber");
            }
        }

        public string BankIBAN
        {
            get { return m_BankIBAN; }
            set
            {
                if (m_BankIBAN == value)
                {
                    return;
                }
                m_BankIBAN = value;
                NotifyPropertyChanged("BankIBAN");
            }
        }

        public string BankBIC
        {
            get { return m_BankBIC; }
            set
            {
                if (m_BankBIC == value)
                {
                    return;
                }
                m_BankBIC = value;
                NotifyPropertyChanged("BankBIC");
            }
        }

        #endregion

        public BankAccountAddChange()
        {
        }

        public BankAccountAddChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // GetPropertyValueString adds the old value only for a new change that has an
                // employee. Otherwise a line is just the label and the value followed by CRLF,
                // e.g. "IBAN: X".
                if (City != null)
                {
                    s += "Ort: " + GetPropertyValueString(City) + "\r\n";
                }
                if (BankName != null)
                {
                    s += "Bank: " + GetPropertyValueString(BankName) + "\r\n";
                }
                if (BankNumber != null)
                {
                    s += "Bankleitzahl: " + GetPropertyValueString(BankNumber) + "\r\n";
                }
                if (AccountNumber != null)
                {
                    s += "Kontonummer: " + GetPropertyValueString(AccountNumber) + "\r\n";
                }
                if (BankIBAN != null)
                {
                    s += "IBAN: " + GetPropertyValueString(BankIBAN) + "\r\n";
                }
                if (BankBIC != null)
                {
                    s += "BIC: " + GetPropertyValueString(BankBIC) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            string description = ChangedValuesText + GetChangeStatusString();
            // The heading ends in CRLF plus an extra LF. The history that follows
            // ChangedValuesText itself starts with a CRLF, which leaves a blank line between the
            // values and the history.
            return "Firmenbankverbindung hinzugefügt:\r\n\n" + description;
        }

        public override bool CurrentUserHasRight()
        {
            // Checked against the company-data right only; EmployeeID plays no part here.
            return Lohn24.Instance.CurrentUser.RightEditCompanyData;
        }
    }
}
