/*
 * Records a requested change to one employee's nationality. Setting Nationality raises a
 * property-changed notification only when the value differs. ChangedValuesText turns a non-null
 * value into one labelled line, and ToString wraps that line and the base status in a resource
 * format string with the employee's name. The permission check needs an EmployeeID.
 */
using System;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// The employee's nationality.
    /// </summary>
    public class NationalityChange : Change
    {
        #region fields

        /// <summary>
        /// Starts null, and while it stays null ChangedValuesText returns an empty string.
        /// </summary>
        protected string m_Nationality;

        #endregion

        #region properties

        public override ChangeType Type { get { return ChangeType.NationalityChange; } }

        public override Bitmap IconNonStatic { get { return NationalityChange.Icon; } }

        public static Bitmap Icon { get { return Resources.Globe; } }

        public string Nationality
        {
            get { return m_Nationality; }
            set
            {
                // Equal strings return early, so assigning the current nationality again raises no
                // notification.
                if (m_Nationality == value)
                {
                    return;
                }
                m_Nationality = value;
                NotifyPropertyChanged("Nationality");
            }
        }

        #endregion

        public NationalityChange()
        {
        }

        public NationalityChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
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
                // An empty string is not null, so a cleared nationality still produces a labelled
                // line.
                if (Nationality != null)
                {
                    s += "Staatsangehörigkeit: " + GetPropertyValueString(Nationality) + "\r\n";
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
                return string.Format(Resources.IDS_NATIONALITY_CHANGE_DESCRIPTION, "", description);

            return string.Format(Resources.IDS_NATIONALITY_CHANGE_DESCRIPTION, Employee.Name, description);
        }

        public override bool CurrentUserHasRight()
        {
            // Without an EmployeeID there is no person to check, so the method returns false
            // before EmployeeID.Value could throw.
            if (Util.Assert(EmployeeID != null) || EmployeeID == null)
            {
                return false;
            }

            return Lohn24.Instance.CurrentUser.HasRightEditPerson(EmployeeID.Value);
        }
    }
}
