/*
 * Holds one edit of the client's company data as a set of nullable strings. A null field means
 * that value was left as it was, and any non-null field, even an empty one, is part of the change.
 * Each setter stores a new value and raises NotifyPropertyChanged with its property name, but it
 * returns early when the value is equal, so assigning an unchanged value raises nothing.
 * ChangedValuesText walks the fields in a fixed order to build "label: value" lines, ToString puts
 * a heading before them and the status text after them, and CurrentUserHasRight gates the change
 * on the current user's company-data right.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The client's company data (the payroll data's Firmenangaben).
    /// </summary>
    public class CompanyDataChange : Change
    {
        #region fields

        /// <summary>
        /// Every field starts as null, which ChangedValuesText reads as not changed. The fields are
        /// protected, so a subclass can write them directly, which skips the equality check and the
        /// notification the setters give.
        /// </summary>
        protected string m_Name1;
        protected string m_Name2;
        protected string m_ShortName;
        protected string m_Street;
        protected string m_StreetNumber;
        protected string m_ZipCode;
        protected string m_City;
        protected string m_State;
        protected string m_Country;
        protected string m_ZipCodePostOfficeBox;
        protected string m_PostOfficeBox;
        protected string m_Phone;
        protected string m_Fax;
        protected string m_PayOfficeNumber;

        #endregion

        #region properties

        /// <summary>
        /// Fixed to ChangeType.CompanyDataChange (25), the number stored for this record, so it has
        /// to stay in step with that enum member.
        /// </summary>
        public override ChangeType Type { get { return ChangeType.CompanyDataChange; } }

        /// <summary>
        /// Returns the same bitmap as the static Icon, so a list row can get it from an instance
        /// and other code can get it without one.
        /// </summary>
        public override Bitmap IconNonStatic { get { return CompanyDataChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Building; } }

        public string Name1
        {
            get { return m_Name1; }
            set
            {
                // String == compares by value, so assigning the same text again returns here
                // without a notification. Null assigned over null also counts as equal.
                if (m_Name1 == value)
                {
                    return;
                }
                m_Name1 = value;
                // The string passed is the property's own name, so renaming the property means
                // changing this literal with it.
                NotifyPropertyChanged("Name1");
            }
        }

        public string Name2
        {
            get { return m_Name2; }
            set
            {
                if (m_Name2 == value)
                {
                    return;
                }
                m_Name2 = value;
                NotifyPropertyChanged("Name2");
            }
        }

        public string ShortName
        {
            get { return m_ShortName; }
            set
            {
                if (m_ShortName == value)
                {
                    return;
                }
                m_ShortName = value;
                NotifyPropertyChanged("ShortName");
            }
        }

        public string Street
        {
            get { return m_Street; }
            set
            {
                if (m_Street == value)
                {
                    return;
                }
                m_Street = value;
                NotifyPropertyChanged("Street");
            }
        }

        public string StreetNumber
        {
            get { return m_StreetNumber; }
            set
            {
                if (m_StreetNumber == value)
                {
                    return;
                }
                m_StreetNumber = value;
                NotifyPropertyChanged("StreetNumber");
            }
        }

        public string ZipCode
        {
            get { return m_ZipCode; }
            set
            {
                if (m_ZipCode == value)
                {
                    return;
                }
                m_ZipCode = value;
                NotifyPropertyChanged("ZipCode");
            }
        }

        public string City
        {
            get { return m_City; }
            set
            {
                if (m_City == value)
                {
                    return;
                }
                m_City = value;
                NotifyPropertyChanged("City");
            }
        }

        public string State
        {
            get { return m_State; }
            set
            {
                if (m_State == value)
                {
                    return;
                }
                m_State = value;
                NotifyPropertyChanged("State");
            }
        }

        public string Country
        {
            get { return m_Country; }
            set
            {
                if (m_Country == value)
                {
                    return;
                }
                m_Country = value;
                NotifyPropertyChanged("Country");
            }
        }

        public string ZipCodePostOfficeBox
        {
            get { return m_ZipCodePostOfficeBox; }
            set
            {
                if (m_ZipCodePostOfficeBox == value)
                {
                    return;
                }
                m_ZipCodePostOfficeBox = value;
                NotifyPropertyChanged("ZipCodePostOfficeBox");
            }
        }

        public string PostOfficeBox
        {
            get { return m_PostOfficeBox; }
            set
            {
                if (m_PostOfficeBox == value)
                {
                    return;
                }
                m_PostOfficeBox = value;
                NotifyPropertyChanged("PostOfficeBox");
            }
        }

        public string Phone
        {
            get { return m_Phone; }
            set
            {
                if (m_Phone == value)
                {
                    return;
                }
                m_Phone = value;
                NotifyPropertyChanged("Phone");
            }
        }

        public string Fax
        {
            get { return m_Fax; }
            set
            {
                if (m_Fax == value)
                {
                    return;
                }
                m_Fax = value;
                NotifyPropertyChanged("Fax");
            }
        }

        public string PayOfficeNumber
        {
            get { return m_PayOfficeNumber; }
            set
            {
                if (m_PayOfficeNumber == value)
                {
                    return;
                }
                m_PayOfficeNumber = value;
                NotifyPropertyChanged("PayOfficeNumber");
            }
        }

        #endregion

        /// <summary>
        /// Leaves every value null, so a new change lists nothing until a field is assigned.
        /// </summary>
        public CompanyDataChange()
        {
        }

        /// <summary>
        /// Passes the record's id, period, document count, creator data and creation date on to
        /// Change. It sets none of the company values, so they stay null until assigned.
        /// </summary>
        public CompanyDataChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // Starts empty, so a change whose fields are all null yields an empty string, and
                // ToString then shows only the heading and the status.
                string s = "";
                // Lines come in this fixed order, not the order in which fields were set. For
                // example, with Name1 "Beispiel GmbH" and City "Köln" and all else null, the
                // result is two lines: "Name 1: " and then "Ort: ", each followed by
                // GetPropertyValueString of its value and a CRLF.
                if (Name1 != null)
                {
                    s += "Name 1: " + GetPropertyValueString(Name1) + "\r\n";
                }
                if (Name2 != null)
                {
                    s += "Name 2: " + GetPropertyValueString(Name2) + "\r\n";
                }
                if (ShortName != null)
                {
                    s += "Kurzname: " + GetPropertyValueString(ShortName) + "\r\n";
                }
                if (Street != null)
                {
                    s += "Straße: " + GetPropertyValueString(Street) + "\r\n";
                }
                if (StreetNumber != null)
                {
                    s += "Hausnummer: " + GetPropertyValueString(StreetNumber) + "\r\n";
                }
                if (ZipCode != null)
                {
                    s += "PLZ: " + GetPropertyValueString(ZipCode) + "\r\n";
                }
                if (City != null)
                {
                    s += "Ort: " + GetPropertyValueString(City) + "\r\n";
                }
                if (State != null)
                {
                    s += "Bundesland: " + GetPropertyValueString(State) + "\r\n";
                }
                if (Country != null)
                {
                    // The Country field is shown under the country-code label, so the value listed
                    // is whatever short text the field holds.
                    s += "Länderkürzel: " + GetPropertyValueString(Country) + "\r\n";
                }
                if (ZipCodePostOfficeBox != null)
                {
                    s += "PLZ Postfach: " + GetPropertyValueString(ZipCodePostOfficeBox) + "\r\n";
                }
                if (PostOfficeBox != null)
                {
                    s += "Postfach: " + GetPropertyValueString(PostOfficeBox) + "\r\n";
                }
                if (Phone != null)
                {
                    s += "Telefon: " + GetPropertyValueString(Phone) + "\r\n";
                }
                if (Fax != null)
                {
                    s += "Fax: " + GetPropertyValueString(Fax) + "\r\n";
                }
                if (PayOfficeNumber != null)
                {
                    s += "Zahlstellennummer: " + GetPropertyValueString(PayOfficeNumber) + "\r\n";
                }
                // Each line, the last one included, ends in \r\n, so text appended after this
                // string starts on a line of its own.
                return s;
            }
        }

        public override string ToString()
        {
            // The status text follows the value lines directly, relying on the trailing line break
            // of the last value line.
            string description = ChangedValuesText + GetChangeStatusString();
            // The heading is a fixed German literal rather than a resource, and it is followed by
            // \r\n\n before the value lines.
            return "Firmendaten geändert:\r\n\n" + description;
        }

        public override bool CurrentUserHasRight()
        {
            // Reads the right from the current user of the running Lohn24 instance on every call,
            // so no employee is involved in this check, only the client-level right to edit
            // company data.
            return Lohn24.Instance.CurrentUser.RightEditCompanyData;
        }
    }
}
