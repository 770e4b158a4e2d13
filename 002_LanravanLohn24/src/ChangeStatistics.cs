/*
 * Counts new and sent changes for one user in one period. Two entries are equal when period, user
 * name, login and person ID all match, and GetHashCode mixes the same four values, so entries can
 * serve as dictionary or set keys. Sorting orders by period first and then by user name.
 */
using System;

namespace Lanravan.Lohn24
{
    public class ChangeStatistics : IComparable<ChangeStatistics>
    {
        private string m_Periode;
        private string m_UserName;
        private string m_UserLogin;
        private int? m_UserPersonID;
        private int m_NewChanges = 0;
        private int m_SendChanges = 0;

        public string Periode
        {
            get { return m_Periode; }
            set { m_Periode = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public string UserLogin
        {
            get { return m_UserLogin; }
            set { m_UserLogin = value; }
        }

        public int? UserPersonID
        {
            get { return m_UserPersonID; }
            set { m_UserPersonID = value; }
        }

        public int NewChanges
        {
            get { return m_NewChanges; }
            set { m_NewChanges = value; }
        }

        public int SendChanges
        {
            get { return m_SendChanges; }
            set { m_SendChanges = value; }
        }

        public string UserIdentificationString
        {
            get { return User.GetUserIdentificationString(UserName, UserLogin, UserPersonID); }
        }

        /// <summary>
        /// Null and objects of any other type are unequal; the two change counters play no part in
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is ChangeStatistics))
            {
                return false;
            }
            ChangeStatistics actual = (ChangeStatistics)obj;
            return Periode == actual.Periode && UserName == actual.UserName && UserLogin == actual.UserLogin && UserPersonID == actual.UserPersonID;
        }

        /// <summary>
        /// Each step multiplies the running hash by 397 and XORs in the next field, with null
        /// strings and a missing person ID counting as 0; Periode is hashed directly, so it must be
        /// set first.
        /// </summary>
        public override int GetHashCode()
        {
            return (((((m_Periode.GetHashCode() * 397) ^ ((m_UserName == null) ? 0 : m_UserName.GetHashCode())) * 397) ^ ((m_UserLogin == null) ? 0 : m_UserLogin.GetHashCode())) * 397) ^ (m_UserPersonID.HasValue ? m_UserPersonID.Value : 0);
        }

        /// <summary>
        /// Only Periode and UserName are compared, so entries that differ only in login or person
        /// ID compare as 0; other must be non-null, and UserName must be set when the periods
        /// match.
        /// </summary>
        public int CompareTo(ChangeStatistics other)
        {
            if (Periode == other.Periode)
            {
                return UserName.CompareTo(other.UserName);
            }
            return Periode.CompareTo(other.Periode);
        }
    }
}
