/*
 * Holds one edit of an employee's private and business contact data. It uses nullable strings for
 * phone numbers, e-mail addresses and the emergency contact, plus a nullable flag for whether the
 * contact is for emergencies only. As in CompanyDataChange, null means not changed, and each
 * setter skips the notification when the new value equals the old one. ChangedValuesText builds
 * German label lines from the values that are set, ToString wraps them with the employee's name in
 * a resource format, and CurrentUserHasRight checks the user's edit right for the employee this
 * change belongs to.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's phone numbers, e-mail addresses and emergency contact. It took these
    /// values over from AddressChange (ChangeType 4), so Employee reads Address1Phone, Address2Phone
    /// and EMail from either type.
    /// </summary>
    public class ContactDataChange : Change
    {
        #region fields

        protected string m_Address1Phone;
        protected string m_Address2Phone;
        protected string m_AddressMobile;
        protected string m_EMail;
        protected string m_EmergContact;
        /// <summary>
        /// Nullable so that null can mean unchanged, while true and false are both real values the
        /// change can carry.
        /// </summary>
        protected bool? m_OnlyEmerg;
        protected string m_Business1Phone;
        protected string m_Business2Phone;
        protected string m_BusinessMobile;
        protected string m_BusinessEMail;

        #endregion

        #region properties

        /// <summary>
        /// Must stay 34, since that stored number is how the record is recognised again as a
        /// contact-data change.
        /// </summary>
        public override ChangeType Type { get { return ChangeType.ContactDataChange; } }

        public override Bitmap IconNonStatic { get { return ContactDataChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Envelope; } }

        public string Address1Phone
        {
            get { return m_Address1Phone; }
            set
            {
                if (m_Address1Phone == value)
                {
                    return;
                }
                m_Address1Phone = value;
                NotifyPropertyChanged("Address1Phone");
            }
        }

        public string Address2Phone
        {
            get { return m_Address2Phone; }
            set
            {
                if (m_Address2Phone == value)
                {
                    return;
                }
                m_Address2Phone = value;
                NotifyPropertyChanged("Address2Phone");
            }
        }

        public string AddressMobile
        {
            get { return m_AddressMobile; }
            set
            {
                if (m_AddressMobile == value)
                {
                    return;
                }
                m_AddressMobile = value;
                NotifyPropertyChanged("AddressMobile");
            }
        }

        public string EMail
        {
            get { return m_EMail; }
            set
            {
                if (m_EMail == value)
                {
                    return;
                }
                m_EMail = value;
                NotifyPropertyChanged("EMail");
            }
        }

        public string EmergContact
        {
            get { return m_EmergContact; }
            set
            {
                if (m_EmergContact == value)
                {
                    return;
                }
                m_EmergContact = value;
                NotifyPropertyChanged("EmergContact");
            }
        }

        public bool? OnlyEmerg
        {
            get { return m_OnlyEmerg; }
            set
            {
                // Lifted bool? equality means null equals null and true equals true, so only a
                // real change of state notifies. Going from false to null does notify.
                if (m_OnlyEmerg == value)
                {
                    return;
                }
                m_OnlyEmerg = value;
                NotifyPropertyChanged("OnlyEmerg");
            }
        }

        public string Business1Phone
        {
            get { return m_Business1Phone; }
            set
            {
                if (m_Business1Phone == value)
                {
                    return;
                }
                m_Business1Phone = value;
                NotifyPropertyChanged("Business1Phone");
            }
        }

        public string Business2Phone
        {
            get { return m_Business2Phone; }
            set
            {
                if (m_Business2Phone == value)
                {
                    return;
                }
                m_Business2Phone = value;
                NotifyPropertyChanged("Business2Phone");
            }
        }

        public string BusinessMobile
        {
            get { return m_BusinessMobile; }
            set
            {
                if (m_BusinessMobile == value)
                {
                    return;
                }
                m_BusinessMobile = value;
                NotifyPropertyChanged("BusinessMobile");
            }
        }

        public string BusinessEMail
        {
            get { return m_BusinessEMail; }
            set
            {
                if (m_BusinessEMail == value)
                {
                    return;
                }
                m_BusinessEMail = value;
                NotifyPropertyChanged("BusinessEMail");
            }
        }

        #endregion

        /// <summary>
        /// Leaves every value null, so a new change lists nothing until a field is assigned.
        /// </summary>
        public ContactDataChange()
        {
        }

        public ContactDataChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // Lines follow this fixed order. For example, with only EMail set and OnlyEmerg
                // false, the text is the "E-Mail: " line followed by "Nur im Notfall verwenden:
                // Nein", each ending in CRLF.
                if (Address1Phone != null)
                {
                    s += "Telefon: " + GetPropertyValueString(Address1Phone) + "\r\n";
                }
                if (Address2Phone != null)
                {
                    s += "Telefon (2. Adresse): " + GetPropertyValueString(Address2Phone) + "\r\n";
                }
                if (AddressMobile != null)
                {
                    s += "Mobil: " + GetPropertyValueString(AddressMobile) + "\r\n";
                }
                if (EMail != null)
                {
                    s += "E-Mail: " + GetPropertyValueString(EMail) + "\r\n";
                }
                if (EmergContact != null)
                {
                    s += "Notfallkontakt: " + GetPropertyValueString(EmergContact) + "\r\n";
                }
                if (OnlyEmerg != null)
                {
                    // This is the one value not passed through GetPropertyValueString. The null
                    // check above makes .Value readable, and true prints Ja while false prints
                    // Nein.
                    s += "Nur im Notfall verwenden: " + (OnlyEmerg.Value ? "Ja" : "Nein") + "\r\n";
                }
                if (Business1Phone != null)
                {
                    s += "Telefon geschäftlich: " + GetPropertyValueString(Business1Phone) + "\r\n";
                }
                if (Business2Phone != null)
                {
                    s += "Telefon geschäftlich 2: " + GetPropertyValueString(Business2Phone) + "\r\n";
                }
                if (BusinessMobile != null)
                {
                    s += "Mobil geschäftlich: " + GetPropertyValueString(BusinessMobile) + "\r\n";
                }
                if (BusinessEMail != null)
                {
                    s += "E-Mail geschäftlich: " + GetPropertyValueString(BusinessEMail) + "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            // Built before the employee check, so the value and status lines appear even when the
            // name is left empty.
            string description = ChangedValuesText + GetChangeStatusString();

            // Employee.Name is read only when this condition is false. A null Employee takes this
            // branch and fills the name slot of the resource format with an empty string instead
            // of throwing.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_CONTACTDATA_CHANGE_DESCRIPTION, "", description);

            // Argument 0 of the resource format is the employee name and argument 1 the
            // description, matching the empty-name call above.
            return string.Format(Resources.IDS_CONTACTDATA_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an EmployeeID there is no person to check, so the right is denied rather
            // than reading .Value on a null.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            // Asks the current user of the running Lohn24 instance about this one employee, so the
            // same user can hold the right for some employees and not for others.
            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
