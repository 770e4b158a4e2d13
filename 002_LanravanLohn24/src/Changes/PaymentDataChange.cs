/*
 * Carries a requested change to how one employee is paid: payout type, account number and bank
 * code, IBAN and BIC, bank name and city, recipient and transfer reason. Each value is optional.
 * Each setter stores its value and raises a property-changed notification only when the value
 * differs. ChangedValuesText lists each non-null value as a labelled line in a fixed order.
 * ToString puts that text and the base status into a resource format with the employee's name. The
 * permission check needs an EmployeeID and the current user's right to edit that person.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// How the employee is paid: payment type and bank account.
    /// </summary>
    public class PaymentDataChange : Change
    {
        #region fields

        /// <summary>
        /// A field left null is missing from ChangedValuesText, so a change that sets only BankIBAN
        /// prints exactly one line.
        /// </summary>
        protected string m_BankAccountNumber;
        protected string m_BankCode;
        protected string m_BankName;
        protected string m_BankReceiver;
        protected string m_BankCity;
        protected string m_BankTransferReason;
        /// <summary>
        /// Nullable, so "no new payment type" is distinct from every enum member.
        /// </summary>
        protected Employee.PaymentTypeEnum? m_PaymentType;
        protected string m_BankIBAN;
        protected string m_BankBIC;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.PaymentDataChange; } }

        public override Bitmap IconNonStatic { get { return PaymentDataChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Money; } }

        public string BankAccountNumber
        {
            get { return m_BankAccountNumber; }
            set
            {
                // String == compares contents, so assigning an equal string from a different
                // instance returns here without a notification; every setter below follows the
                // same pattern.
                if (m_BankAccountNumber == value)
                {
                    return;
                }
                m_BankAccountNumber = value;
                NotifyPropertyChanged("BankAccountNumber");
            }
        }

        public string BankCode
        {
            get { return m_BankCode; }
            set
            {
                if (m_BankCode == value)
                {
                    return;
                }
                m_BankCode = value;
                NotifyPropertyChanged("BankCode");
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

        public string BankReceiver
        {
            get { return m_BankReceiver; }
            set
            {
                if (m_BankReceiver == value)
                {
                    return;
                }
                m_BankReceiver = value;
                NotifyPropertyChanged("BankReceiver");
            }
        }

        public string BankCity
        {
            get { return m_BankCity; }
            set
            {
                if (m_BankCity == value)
                {
                    return;
                }
                m_BankCity = value;
                NotifyPropertyChanged("BankCity");
            }
        }

        public string BankTransferReason
        {
            get { return m_BankTransferReason; }
            set
            {
                if (m_BankTransferReason == value)
                {
                    return;
                }
                m_BankTransferReason = value;
                NotifyPropertyChanged("BankTransferReason");
            }
        }

        public Employee.PaymentTypeEnum? PaymentType
        {
            get { return m_PaymentType; }
            set
            {
                // Lifted nullable equality: null == null is true, so clearing an already empty
                // value raises nothing, while null changed to any member notifies.
                if (m_PaymentType == value)
                {
                    return;
                }
                m_PaymentType = value;
                NotifyPropertyChanged("PaymentType");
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

        public PaymentDataChange()
        {
        }

        public PaymentDataChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // An empty string is not null, so a cleared value still yields a line with
                // whatever GetPropertyValueString makes of it.
                if (BankAccountNumber != null)
                {
                    s += "Kontonummer: " + GetPropertyValueString(BankAccountNumber) + "\r\n";
                }
                if (BankCode != null)
                {
                    s += "Bankleitzahl: " + GetPropertyValueString(BankCode) + "\r\n";
                }
                if (BankName != null)
                {
                    s += "Bank: " + GetPropertyValueString(BankName) + "\r\n";
                }
                if (BankReceiver != null)
                {
                    s += "Empfänger: " + GetPropertyValueString(BankReceiver) + "\r\n";
                }
                if (BankCity != null)
                {
                    s += "Ort der Bank: " + GetPropertyValueString(BankCity) + "\r\n";
                }
                if (BankTransferReason != null)
                {
                    s += "Verwendungszweck: " + GetPropertyValueString(BankTransferReason) + "\r\n";
                }
                if (PaymentType != null)
                {
                    // The enum is appended directly rather than through GetPropertyValueString, so
                    // the line shows the member's name from its ToString.
                    s += "Auszahlungsart: " + PaymentType + "\r\n";
                }
                // IBAN and BIC are printed independently of the account number and bank code, so
                // one text can show both kinds of bank details.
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

            // Whatever Util.Assert returns, a null Employee takes this branch with an empty name,
            // so Employee.Name below is only read when Employee is set.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_PAYMENT_DATA_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_PAYMENT_DATA_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an EmployeeID there is no person to check, so the result is false rather
            // than an exception from EmployeeID.Value.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
