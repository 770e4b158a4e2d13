/*
 * Records a pending change to an employee's name, e-mail and two postal addresses, and presents it
 * both in a property grid and as readable text. Each field starts out null and only becomes part
 * of the change once its property is set. The setters raise change notifications only when a value
 * really differs. ChangedValuesText turns every non-null field into one labelled German line.
 * ToString wraps that text, plus the status text from the base class, in a resource format string.
 * CurrentUserHasRight checks the user's edit right for the employee this change belongs to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.PropertySorter;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// PropertySorter is attached as the type converter so that the PropertyOrder numbers below
    /// decide the order of properties inside each category, instead of alphabetical order.
    /// </summary>
    [TypeConverter(typeof(PropertySorter.PropertySorter))]
    public class AddressChange : Change
    {
        #region fields

        /// <summary>
        /// Every field here uses null to mean "left unchanged": ChangedValuesText skips null
        /// fields. An empty string is not null, so it is still listed as a change.
        /// </summary>
        protected string m_Address1City;
        protected string m_Address1Country;

        protected string m_Address1Phone;
        protected string m_Address1State;
        protected string m_Address1Street;
        protected string m_Address1StreetNumber;
        protected string m_Address1Supplement;
        protected string m_Address1ZipCode;
        protected string m_Address2City;
        protected string m_Address2Country;
        protected string m_Address2Phone;
        protected string m_Address2Street;
        protected string m_Address2StreetNumber;
        protected string m_Address2Supplement;
        /// <summary>
        /// Nullable so that, like the string fields, the second address type can be left out of the
        /// change entirely.
        /// </summary>
        protected Employee.AddressType? m_Address2Type;
        protected string m_Address2ZipCode;
        protected string m_EMail;
        protected string m_FirstName;
        protected string m_LastName;
        protected string m_Title;

        #endregion

        #region properties

        /// <summary>
        /// Hidden from the property grid because the change type is fixed for this class and must
        /// not be edited.
        /// </summary>
        [Browsable(false)]
        public override ChangeType Type => ChangeType.AddressChange;

        /// <summary>
        /// Returns the shared static icon, so code that holds only an instance can reach the same
        /// House bitmap as code that uses the class directly.
        /// </summary>
        public override Bitmap IconNonStatic => Icon;
        public static Bitmap Icon => Resources.House;

        /// <summary>
        /// The leading tabs affect sorting by category text: three tabs come before two, and two
        /// before one. This puts Name and EMail first, then Adresse, then Zweit-Adresse.
        /// </summary>
        [Category("\t\t\tName")]
        [PropertyOrder(0)]
        public string Title
        {
            get { return m_Title; }
            set
            {
                // String == compares contents, so assigning an equal value does nothing and raises
                // no PropertyChanged. Assigning "" to a null field counts as a change and does
                // notify.
                if (m_Title == value)
                {
                    return;
                }
                m_Title = value;
                // The name passed must match the property name exactly, or listeners bound to
                // "Title" will not refresh.
                NotifyPropertyChanged("Title");
            }
        }

        [Category("\t\t\tName")]
        [PropertyOrder(1)]
        public string FirstName
        {
            get { return m_FirstName; }
            set
            {
                if (m_FirstName == value)
                {
                    return;
                }
                m_FirstName = value;
                NotifyPropertyChanged("FirstName");
            }
        }

        [Category("\t\t\tName")]
        [PropertyOrder(2)]
        public string LastName
        {
            get { return m_LastName; }
            set
            {
                if (m_LastName == value)
                {
                    return;
                }
                m_LastName = value;
                NotifyPropertyChanged("LastName");
            }
        }

        /// <summary>
        /// EMail gets its own category, so its PropertyOrder of 3 only ranks it within that
        /// category and does not clash with the Name properties 0–2.
        /// </summary>
        [Category("\t\t\tEMail")]
        [PropertyOrder(3)]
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


        /// <summary>
        /// Display order in the Adresse category is Street 0, StreetNumber 1, Supplement 2, ZipCode
        /// 3, City 4, State 5, Country 6, Phone 7. That differs from the order in which
        /// ChangedValuesText lists these fields.
        /// </summary>
        [Category("\t\tAdresse")]
        [PropertyOrder(5)]
        public string Address1State
        {
            get { return m_Address1State; }
            set
            {
                if (m_Address1State == value)
                {
                    return;
                }
                m_Address1State = value;
                NotifyPropertyChanged("Address1State");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(0)]
        public string Address1Street
        {
            get { return m_Address1Street; }
            set
            {
                if (m_Address1Street == value)
                {
                    return;
                }
                m_Address1Street = value;
                NotifyPropertyChanged("Address1Street");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(1)]
        public string Address1StreetNumber
        {
            get { return m_Address1StreetNumber; }
            set
            {
                if (m_Address1StreetNumber == value)
                {
                    return;
                }
                m_Address1StreetNumber = value;
                NotifyPropertyChanged("Address1StreetNumber");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(3)]
        public string Address1ZipCode
        {
            get { return m_Address1ZipCode; }
            set
            {
                if (m_Address1ZipCode == value)
                {
                    return;
                }
                m_Address1ZipCode = value;
                NotifyPropertyChanged("Address1ZipCode");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(4)]
        public string Address1City
        {
            get { return m_Address1City; }
            set
            {
                if (m_Address1City == value)
                {
                    return;
                }
                m_Address1City = value;
                NotifyPropertyChanged("Address1City");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(6)]
        public string Address1Country
        {
            get { return m_Address1Country; }
            set
            {
                if (m_Address1Country == value)
                {
                    return;
                }
                m_Address1Country = value;
                NotifyPropertyChanged("Address1Country");
            }
        }

        [Category("\t\tAdresse")]
        [PropertyOrder(7)]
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

        [Category("\t\tAdresse")]
        [PropertyOrder(2)]
        public string Address1Supplement
        {
            get { return m_Address1Supplement; }
            set
            {
                if (m_Address1Supplement == value)
                {
                    return;
                }
                m_Address1Supplement = value;
                NotifyPropertyChanged("Address1Supplement");
            }
        }

        /// <summary>
        /// The Zweit-Adresse properties carry no PropertyOrder attribute, so their order here is
        /// left to the sorter's handling of unnumbered properties.
        /// </summary>
        [Category("\tZweit-Adresse")]
        public Employee.AddressType? Address2Type
        {
            get { return m_Address2Type; }
            set
            {
                // Compares nullable enums: null equals null, and null never equals a value, so
                // clearing or setting the type notifies once.
                if (m_Address2Type == value)
                {
                    return;
                }
                m_Address2Type = value;
                NotifyPropertyChanged("Address2Type");
            }
        }

        [Category("\tZweit-Adresse")]
        public string Address2Street
        {
            get { return m_Address2Street; }
            set
            {
                if (m_Address2Street == value)
                {
                    return;
                }
                m_Address2Street = value;
                NotifyPropertyChanged("Address2Street");
            }
        }

        [Category("\tZweit-Adresse")]
        public string Address2StreetNumber
        {
            get { return m_Address2StreetNumber; }
            set
            {
                if (m_Address2StreetNumber == value)
                {
                    return;
                }
                m_Address2StreetNumber = value;
                NotifyPropertyChanged("Address2StreetNumber");
            }
        }

        [Category("\tZweit-Adresse")]
        public string Address2ZipCode
        {
            get { return m_Address2ZipCode; }
            set
            {
                if (m_Address2ZipCode == value)
                {
                    return;
                }
                m_Address2ZipCode = value;
                NotifyPropertyChanged("Address2ZipCode");
            }
        }

        [Category("\tZweit-Adresse")]
        public string Address2City
        {
            get { return m_Address2City; }
            set
            {
                if (m_Address2City == value)
                {
                    return;
                }
                m_Address2City = value;
                NotifyPropertyChanged("Address2City");
            }
        }

        [Category("\tZweit-Adresse")]
        public string Address2Country
        {
            get { return m_Address2Country; }
            set
            {
                if (m_Address2Country == value)
                {
                    return;
                }
                m_Address2Country = value;
                NotifyPropertyChanged("Address2Country");
            }
        }

        [Category("\tZweit-Adresse")]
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

        [Category("\tZweit-Adresse")]
        public string Address2Supplement
        {
            get { return m_Address2Supplement; }
            set
            {
                if (m_Address2Supplement == value)
                {
                    return;
                }
                m_Address2Supplement = value;
                NotifyPropertyChanged("Address2Supplement");
            }
        }

        #endregion
        /// <summary>
        /// Parameterless constructor that leaves every field null, which means an empty change.
        /// </summary>
        public AddressChange()
        {
        }

        /// <summary>
        /// Passes the bookkeeping data (id, period year and month, document count, creator details,
        /// creation date) to the base class. All change fields still start as null.
        /// </summary>
        public AddressChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(
                id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }


        /// <summary>
        /// Builds the text by appending one "Label: value" line, ended by CRLF, for each non-null
        /// property, in a fixed order. With only FirstName and Address1City set, the result is the
        /// Vorname line followed by the Stadt line. When nothing is set, it returns an empty
        /// string.
        /// </summary>
        public override string ChangedValuesText
        {
            get
            {
                string s = "";
                // Every check tests for null only. An empty string therefore still produces a line
                // with an empty value part.
                if (Title != null)
                {
                    s += "Titel: " + GetPropertyValueString(Title) + "\r\n";
                }
                if (FirstName != null)
                {
                    s += "Vorname: " + GetPropertyValueString(FirstName) + "\r\n";
                }
                if (LastName != null)
                {
                    s += "Nachname: " + GetPropertyValueString(LastName) + "\r\n";
                }
                if (EMail != null)
                {
                    s += "E-Mail: " + GetPropertyValueString(EMail) + "\r\n";
                }
                // State is listed before Street here, although in the grid it comes after City.
                if (Address1State != null)
                {
                    s += "Bundesland: " + GetPropertyValueString(Address1State) + "\r\n";
                }
                if (Address1Street != null)
                {
                    s += "Straße: " + GetPropertyValueString(Address1Street) + "\r\n";
                }
                if (Address1StreetNumber != null)
                {
                    s += "Straßennummer: " + GetPropertyValueString(Address1StreetNumber) + "\r\n";
                }
                if (Address1ZipCode != null)
                {
                    s += "Postleitzahl: " + GetPropertyValueString(Address1ZipCode) + "\r\n";
                }
                if (Address1City != null)
                {
                    s += "Stadt: " + GetPropertyValueString(Address1City) + "\r\n";
                }
                if (Address1Country != null)
                {
                    s += "Land: " + GetPropertyValueString(Address1Country) + "\r\n";
                }
                if (Address1Phone != null)
                {
                    s += "Telefon: " + GetPropertyValueString(Address1Phone) + "\r\n";
                }
                if (Address1Supplement != null)
                {
                    s += "Adresszusatz: " + GetPropertyValueString(Address1Supplement) + "\r\n";
                }
                if (Address2Type != null)
                {
                    // Unlike the string fields, the enum is not passed through
                    // GetPropertyValueString. String concatenation turns the nullable enum into
                    // the name of its value.
                    s += "Typ der 2. Adresse: " + Address2Type + "\r\n";
                }
                if (Address2Street != null)
                {
                    s += "Straße (2. Adresse): " + GetPropertyValueString(Address2Street) + "\r\n";
                }
                if (Address2StreetNumber != null)
                {
                    // Split across two lines only for length. The output has the same one-line
                    // form as the other entries.
                    s += "Straßennummer (2. Adresse): " + GetPropertyValueString(Address2StreetNumber) +
                         "\r\n";
                }
                if (Address2ZipCode != null)
                {
                    s += "Postleitzahl (2. Adresse): " + GetPropertyValueString(Address2ZipCode) + "\r\n";
                }
                if (Address2City != null)
                {
                    s += "Stadt (2. Adresse): " + GetPropertyValueString(Address2City) + "\r\n";
                }
                if (Address2Country != null)
                {
                    s += "Land (2. Adresse): " + GetPropertyValueString(Address2Country) + "\r\n";
                }
                if (Address2Phone != null)
                {
                    s += "Telefon (2. Adresse): " + GetPropertyValueString(Address2Phone) + "\r\n";
                }
                if (Address2Supplement != null)
                {
                    s += "Adresszusatz (2. Adresse): " + GetPropertyValueString(Address2Supplement) +
                         "\r\n";
                }
                return s;
            }
        }

        public override string ToString()
        {
            // The changed values come first, and the base class's status string is appended
            // directly after them with no separator added here. The earlier lines already end in
            // CRLF.
            string description = ChangedValuesText;

            description += GetChangeStatusString();

            // When this condition holds, the resource format is filled with an empty employee name
            // instead of reading Employee.Name. This keeps Employee from being dereferenced when
            // it is null.
            if (Util.Assert(Employee != null) || Employee == null)
                return string.Format(Resources.IDS_ADDRESS_CHANGE_DESCRIPTION, "", description);

            // The format string receives the employee name as argument 0 and the combined
            // description as argument 1.
            return string.Format(Resources.IDS_ADDRESS_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        /// <summary>
        /// Decides whether the current user may work on this change, based only on the employee it
        /// belongs to.
        /// </summary>
        public override bool CurrentUserHasRight()
        {
            // Without an employee ID there is no person to check a right against, so the method
            // answers false instead of reading EmployeeID.Value.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            // Delegates to the current user's edit-person right for this employee ID. This is the
            // same right that governs editing that person directly.
            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
