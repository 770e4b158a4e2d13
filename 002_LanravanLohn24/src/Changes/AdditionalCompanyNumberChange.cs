/*
 * Records an added or changed additional company number together with its address fields, and
 * turns them into display text. Each property setter stores its value and raises
 * NotifyPropertyChanged only when the new value differs, so bound views are notified only of real
 * edits. ChangedValuesText builds the list of set fields. ShortDescription and ToString both embed
 * it after the company number, so every text form depends on which fields are non-null. Whether
 * the current user may act on the change is read from the application-wide Lohn24.Instance user.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Description of AdditionalCompanyNumberChange.
    /// </summary>
    public class AdditionalCompanyNumberChange : Change
    {
        /// <summary>
        /// Every field starts out null; a null field is left out of ChangedValuesText, while an
        /// empty string still produces a line.
        /// </summary>
        protected string m_Name1;
        protected string m_Name2;
        protected string m_Street;
        protected string m_StreetNumber;
        protected string m_ZipCode;
        protected string m_City;
        protected string m_State;
        protected string m_Country;
        protected string m_ZipCodePostOfficeBox;
        protected string m_PostOfficeBox;
        protected string m_CompanyNumber;

        #region implemented abstract members of Change
        public override ChangeType Type { get { return ChangeType.AdditionalCompanyNumberChange; } }
        
        /// <summary>
        /// The instance icon forwards to the static Icon, so the same Building resource is shown
        /// with or without an instance.
        /// </summary>
        public override Bitmap IconNonStatic { get { return AdditionalCompanyNumberChange.Icon; } }
        
        public static Bitmap Icon { get { return Resources.Building; } }
        
        public string CompanyNumber
        {
            get { return m_CompanyNumber; }
            set
            {
                // String == compares contents, so assigning an equal string, or null over null,
                // returns here without a notification; the same guard is repeated in each setter
                // below.
                if (m_CompanyNumber == value)
                    return;

                m_CompanyNumber = value;
                NotifyPropertyChanged("CompanyNumber");
            }
        }

        public string Name1
        {
            get { return m_Name1; }
            set
            {
                if (m_Name1 == value)
                    return;

                m_Name1 = value;
                NotifyPropertyChanged("Name1");
            }
        }

        public string Name2
        {
            get { return m_Name2; }
            set
            {
                if (m_Name2 == value)
                    return;

                m_Name2 = value;
                NotifyPropertyChanged("Name2");
            }
        }

        public string Street
        {
            get { return m_Street; }
            set
            {
                if (m_Street == value)
                    return;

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
                    return;

                m_StreetNumber = value;
                NotifyPropertyChanged("StreetNumber");
            }
        }

        public string Country
        {
            get { return m_Country; }
            set
            {
                if (m_Country == value)
                    return;

                m_Country = value;
                NotifyPropertyChanged("Country");
            }
        }

        public string ZipCode
        {
            get { return m_ZipCode; }
            set
            {
                if (m_ZipCode == value)
                    return;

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
                    return;

                m_City = value;
                NotifyPropertyChanged("City");
            }
        }

        public string ZipCodePostOfficeBox
        {
            get { return m_ZipCodePostOfficeBox; }
            set
            {
                if (m_ZipCodePostOfficeBox == value)
                    return;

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
                    return;

                m_PostOfficeBox = value;
                NotifyPropertyChanged("PostOfficeBox");
            }
        }

        public string State
        {
            get { return m_State; }
            set
            {
                if (m_State == value)
                    return;

                m_State = value;
                NotifyPropertyChanged("State");
            }
        }

        public override string ChangedValuesText
        {
            get
            {
                // Builds one line per non-null property, each ending in \r\n, in a fixed order
                // that differs from the field declarations: Name1, Name2, Street, StreetNumber,
                // Country, ZipCode, City, ZipCodePostOfficeBox, PostOfficeBox, State. With only
                // Name1 set to A and City set to B, the result is the Name 1 line followed by the
                // Ort line, each value as rendered by GetPropertyValueString; with nothing set, it
                // is an empty string.
                String helper = "";

                if (Name1 != null)
                    helper = helper + "Name 1: " + GetPropertyValueString(Name1) + "\r\n";

                if (Name2 != null)
                    helper = helper + "Name 2: " + GetPropertyValueString(Name2) + "\r\n";

                if (Street != null)
                    helper = helper + "Straße: " + GetPropertyValueString(Street) + "\r\n";

                if (StreetNumber != null)
                    helper = helper + "Hausnummer: " + GetPropertyValueString(StreetNumber) + "\r\n";

                if (Country != null)
                    helper = helper + "Länderkürzel: " + GetPropertyValueString(Country) + "\r\n";

                if (ZipCode != null)
                    helper = helper + "PLZ: " + GetPropertyValueString(ZipCode) + "\r\n";

                if (City != null)
                    helper = helper + "Ort: " + GetPropertyValueString(City) + "\r\n";

                if (ZipCodePostOfficeBox != null)
                    helper = helper + "PLZ Postfach: " + GetPropertyValueString(ZipCodePostOfficeBox) + "\r\n";

                if (PostOfficeBox != null)
                    helper = helper + "Postfach: " + GetPropertyValueString(PostOfficeBox) + "\r\n";

                if (State != null)
                    helper = helper + "Bundesland: " + GetPropertyValueString(State) + "\r\n";

                return helper;
            }
        }
        #endregion

        public override string ShortDescription
        {
            get
            {
                // A null CompanyNumber concatenates as nothing, giving just the prefix and colon;
                // because ChangedValuesText ends its lines with \r\n, this short text can span
                // several lines.
                return "Betriebsnummer " + CompanyNumber + ": " + ChangedValuesText;
            }
        }

        /// <summary>
        /// Default ctor.
        /// </summary>
        public AdditionalCompanyNumberChange()
        { }

        /// <summary>
        /// Passes all bookkeeping values unchanged to the Change base; the address fields stay null
        /// until set through the properties.
        /// </summary>
        public AdditionalCompanyNumberChange
        (
            int id,
            int year,
            int month,
            int documentCount,
            string creator,
            string creatorLogin,
            int? creatorPersonID,
            DateTime creationDate
        )
        : base(id,year,month,documentCount,creator,creatorLogin,creatorPersonID,creationDate)
        { }

        public override bool CurrentUserHasRight()
        {
            // Permission is tied to the user's company-data editing right, not to any particular
            // employee.
            return Lohn24.Instance.CurrentUser.RightEditCompanyData;
        }

        public override string ToString()
        {
            // Puts the company number in the heading, then the changed values, then whatever
            // GetChangeStatusString appends; the heading ends in \r\n followed by a lone \n.
            return "\"Weitere Betriebsnummer\" (" + CompanyNumber + ") hinzugefügt oder geändert:\r\n\n" + ChangedValuesText + GetChangeStatusString();
        }
    }
}
