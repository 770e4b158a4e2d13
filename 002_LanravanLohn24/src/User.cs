using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24
{
    public class User : INotifyPropertyChanged
    {
        #region Rights-Constants
        /// <summary>
        /// Sentinels stored inside the ID lists. RIGHT_ALL grants every ID and RIGHT_SELF grants
        /// only the current user's PersonID. RightArchiv holds RIGHT_ALL in its string form, "-1".
        /// </summary>
        public const int RIGHT_ALL = -1;
        public const int RIGHT_SELF = -2;
        #endregion


        protected bool m_IsDirty = false;

        #region Properties
        protected string m_Login = "-1";
        public string Login {
            get
            {
                return m_Login;
            }

			set
            {
                // PropertyChanged fires only on an actual change; assigning the same value raises
                // nothing.
                if(m_Login != value)
                {
                    m_Login = value;
                    NotifyPropertyChanged("Login");
                }
            }
        }


        protected string m_Name = "";
        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                if(m_Name != value)
                {
                    m_Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        private string m_Password = "";
        public string Password
        {
            get
            {
                return m_Password;
            }

            set
            {
                // The value goes through Util.GetMD5 only when Util.Assert returns true for the
                // condition (empty, or exactly 47 characters); otherwise it is stored as given.
                // This setter raises no change notification.
                if(Util.Assert(string.IsNullOrEmpty(value) || value.Length == 47))
                {
                    value = Util.GetMD5(value);
                }

                m_Password = value;
            }
        }

        /// <summary>
        /// Right: Attendance-Entries
        /// </summary>
        public List<int> RightAttendance = new List<int>();

        /// <summary>
        /// Right: quick attendance-Entries (old BIO)
        /// </summary>
        public List<int> RightQuickAttendance = new List<int>();

        /// <summary>
        /// Right: Illnes-Entries
        /// </summary>
        public List<int> RightIllness = new List<int>();

        /// <summary>
        /// Right: Vacation-Entries
        /// </summary>
        public List<int> RightVacation = new List<int>();

        /// <summary>
        /// Right: planned vacation
        /// </summary>
        public List<int> RightVacationPlanned = new List<int>();

        /// <summary>
        /// Right: Custom-Absence-Entries
        /// </summary>
        public List<int> RightCustomAbsence = new List<int>();

        /// <summary>
        /// Rigth: View Personal Data
        /// </summary>
        public List<int> RightEditPerson = new List<int>();

        /// <summary>
        /// Rigth: View Payment Data
        /// </summary>
        public List<int> RightEditSallary = new List<int>();

        /// <summary>
        /// Right: submit (bulk-update) working time for multiple employees at once
        /// </summary>
        public List<int> RightBulkEdit = new List<int>();

        /// <summary>
        /// if the Right Create User is applied
        /// </summary>
        public bool RightCreateUser;

        /// <summary>
        /// if has the right to view birthdays
        /// </summary>
        public bool RightViewBirthdays;

        /// <summary>
        /// if has the right to view age
        /// </summary>
        public bool RightViewAge;

        /// <summary>
        /// If the new-employee option is allowed in New-Screen.
        /// </summary>
        public bool RightNewEmployee;

        /// <summary>
        /// If the Edit Company Data option is allowed in Edit-Screen
        /// </summary>
        public bool RightEditCompanyData;

        /// <summary>
        /// If short-note-option is allowed in Edit-Screen
        /// </summary>
        public bool RightShortNote;

        /// <summary>
        /// Show news-tab
        /// </summary>
        public bool RightNews;

        /// <summary>
        /// Allowed to pay employees
        /// </summary>
        public bool RightPay;

        /// <summary>
        /// Allowed to receive data from external sources. This includes:
        /// * load postbox
        /// * upload XML-Import
        /// * harvest online-documents (i.e. new employees, gow application, time registration)
        /// * function upload has same right
        /// </summary>
        public bool RightReceiveData;

        /// <summary>
        /// Allowed to send data to external systems (DA, G+H, SV). Includes:
        /// * Payment file - DA
        /// * Allowance file - U1, U2
        /// * Accident file - U3
        /// * SEPA-Files
        /// * Insurance (Mass) changes
        /// * MIDI
        /// * Donation (MIDI), VLH
        /// * Accounting transfer
        /// * Account fragment (Booking entries)
        /// Payroll run, statistical evaluations can be created manually
        /// </summary>
        public bool RightSendData;

        /// <summary>
        /// If user can see "Working Hours" tab and working hours at all
        /// </summary>
        public bool RightWorkingHours;

        /// <summary>
        /// If user has the right to view program or user log
        /// </summary>
        public bool RightLog;

        /// <summary>
        /// Has right to view and do accounting bookings
        /// </summary>
        public bool RightBookingVoucher;


        public string IdentificationString
        {
            get
            {
                return GetUserIdentificationString(Name, Login, PersonID);
            }
        }


        /// <summary>
        /// Empoloyee ID if this account is an employee
        /// </summary>
        public int? PersonID;


        /// <summary>
        /// ID of last selected main menu tab
        /// </summary>
        public int LastMenuID = 0;

        /// <summary>
        /// ID of last selected sub-menu tab
        /// </summary>
        public int LastSubMenuID = 0;

        /// <summary>
        /// Right: Archive entries (employees)
        /// </summary>
        public List<string> RightArchiv = new List<string>();


        public string RightString
        {
            get
            {
                // Later checks override earlier ones: RightCreateUser always yields "Supervisor",
                // whatever the list rights are.
                string ret = "nur Eigeneintrag";

                if (!HasOnlySelfRight())
                {
                    ret = "beschränkt";
                }

                if (RightCreateUser)
                {
                    ret = "Supervisor";
                }

                return ret;
            }
        }


        /// <summary>
        /// Preferences of this user
        /// </summary>
        public UserOptions Options;
        #endregion

        /// <summary>
        /// A new user starts with self-only rights for attendance, quick attendance and planned
        /// vacation, and may view birthdays but not age.
        /// </summary>
        public User()
        {
            RightAttendance.Add(RIGHT_SELF);
            RightQuickAttendance.Add(RIGHT_SELF);
            RightVacationPlanned.Add(RIGHT_SELF);

            RightViewBirthdays = true;
            RightViewAge = false;

            Options = new UserOptions();
            prevIDs = new List<int?>();
        }


        /// <summary>
        /// Sets all Rights to given Value
        /// </summary>
        public void SetAllRights(bool value)
        {
            // Finds every public field whose name starts with "Right". Properties are not returned
            // by GetFields, so RightString is excluded. Each list is replaced by a new instance
            // rather than cleared, so code still holding the old list keeps the old contents. With
            // false the lists become empty, which also drops the RIGHT_SELF entries the
            // constructor added.
            foreach(FieldInfo Rightsfield in this.GetType().GetFields())
            {
                if(Rightsfield.Name.StartsWith("Right"))
                {
                    if(Rightsfield.FieldType == typeof(bool))
                    {
                        Rightsfield.SetValue(this, value);
                    }
                    else if(Rightsfield.FieldType == typeof(List<int>))
                    {
                        List<int> list = new List<int>();

                        if(value)
                            list.Add(RIGHT_ALL);

                        Rightsfield.SetValue(this, list);
                    }
                    else if (Rightsfield.FieldType == typeof(List<string>))
                    {
                        List<string> list = new List<string>();

                        if (value)
                            list.Add(RIGHT_ALL.ToString());

                        Rightsfield.SetValue(this, list);
                    }
                    else
                    {
                        Util.Log.WriteMessage("Rights-Field in User object with unexpected data type found!");
                        Util.Assert(false);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if both personIds are the same.
        /// Can be used to check if a given internal persID is a self-employee.
        /// Also compares against the previous ids of the login-user.
        /// </summary>
        public bool IsSamePersID(int persID)
        {
            // With no PersonID and no previous IDs, nothing can match.
            if (!PersonID.HasValue && prevIDs.Count <= 0)
                return false;

            // The comparison with the nullable PersonID is false when PersonID is null, so only
            // prevIDs can match in that case.
            if(persID == PersonID || prevIDs.Contains(persID))
                return true;

            return false;
        }

        /// <summary>
        /// Returns a String containing all Identification-Data of the given Login-User
        /// </summary>
        public static string GetUserIdentificationString(string name, string login, int? personID)
        {
            string ret = name;
            // An empty login counts as absent. Example: name "X", login "ab", no PersonID gives "X
            // (Login: ab)". With only a PersonID, the salary ID from Lohn24 is appended instead.
            if (!string.IsNullOrEmpty(login) && personID.HasValue)
                ret += " (Login: " + login + ", Personal-Nr.: " + Lohn24.Instance.GetSalaryIDFromInternalID(personID.Value) + ")";
            else if (!string.IsNullOrEmpty(login))
                ret += " (Login: " + login + ")";
            else if (personID.HasValue)
                ret += " (Personal-Nr.: " + Lohn24.Instance.GetSalaryIDFromInternalID(personID.Value) + ")";

            return ret;
        }


        /// <summary>
        /// Converts a LoginUser to a user object, looks up the right user and loads its options.
        /// </summary>
        /// <param name="loginUser">User from login-Dialog</param>
        /// <returns>Instance of first user object with matching username</returns>
        public static User GetUserFromLoginUser(LoginUser loginUser)
        {
            foreach(User u in Lohn24.Instance.UserList)
            {
                // An empty or null login matches the user stored with login "0". The first match
                // in UserList wins, and null is returned when nothing matches.
                if (loginUser.Login == u.Login || (string.IsNullOrEmpty(loginUser.Login) && u.Login =="0"))
                {
                    // Only an empty string, not null, copies name, PersonID and previous IDs from
                    // the login onto the shared user object.
                    if (loginUser.Login == "") {
                        u.Login = "";
                        u.Name = loginUser.Name;
                        u.PersonID = loginUser.PersonID;
                        u.prevIDs = loginUser.PrevIDs;
                    }
                    u.Options = Lohn24.Instance.LoadUserOptions(u);

                    // If the dialog is cancelled, the user is still returned, unchanged and
                    // unsaved.
                    if(loginUser.IsAnon && Lohn24.MandantOptions.ForceSetPassAtLogin)
                    {
                        AnouserPassDialog apd = new AnouserPassDialog(loginUser);
                        if (apd.ShowDialog() == DialogResult.OK)
                        {
                            u.Login = apd.Kuerzel;
                            u.Password = Util.GetMD5(apd.Password);
                            Lohn24.Instance.SaveUser(u);
                        }
                    }

                    return u;
                }
            }

            return null;
        }


        public enum RightArchivType
        {
            None,
            All,
            Employees,
            Detailed
        }


        /// <summary>
        /// An empty list counts as self-only; any list with another entry, or more than one entry,
        /// does not. RightEditPerson, RightEditSallary and RightBulkEdit are not checked here.
        /// </summary>
        public bool HasOnlySelfRight()
        {
            if (RightAttendance.Count > 0)
            {
                if (RightAttendance.Count != 1 || (RightAttendance.Count == 1 && RightAttendance[0] != RIGHT_SELF))
                    return false;
            }
            if (RightQuickAttendance.Count > 0)
            {
                if (RightQuickAttendance.Count != 1 || (RightQuickAttendance.Count == 1 && RightQuickAttendance[0] != RIGHT_SELF))
                    return false;
            }
            if (RightIllness.Count > 0)
            {
                if (RightIllness.Count != 1 || (RightIllness.Count == 1 && RightIllness[0] != RIGHT_SELF))
                    return false;
            }
            if (RightVacation.Count > 0)
            {
                if (RightVacation.Count != 1 || (RightVacation.Count == 1 && RightVacation[0] != RIGHT_SELF))
                    return false;
            }
            if (RightVacationPlanned.Count > 0)
            {
                if (RightVacationPlanned.Count != 1 || (RightVacationPlanned.Count == 1 && RightVacationPlanned[0] != RIGHT_SELF))
                    return false;
            }
            if (RightCustomAbsence.Count > 0)
            {
                if (RightCustomAbsence.Count != 1 || (RightCustomAbsence.Count == 1 && RightCustomAbsence[0] != RIGHT_SELF))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightAttendance(int id)
        {
             return HasEmployeeRight(RightAttendance, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightAttendance(List<int> requestedIds)
        {
            return HasEmployeeRight(RightAttendance, requestedIds);
        }


        public bool HasRightQuickAttendance(int id)
        {
             return HasEmployeeRight(RightQuickAttendance, id);
        }

        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightIllness(int id)
        {
             return HasEmployeeRight(RightIllness, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightIllness(List<int> requestedIds)
        {
            return HasEmployeeRight(RightIllness, requestedIds);
        }


        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightVacation(int id)
        {
             return HasEmployeeRight(RightVacation, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightVacation(List<int> requestedIds)
        {
            return HasEmployeeRight(RightVacation, requestedIds);
        }


        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightVacationPlanned(int id)
        {
             return HasEmployeeRight(RightVacationPlanned, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightVacationPlanned(List<int> requestedIds)
        {
            return HasEmployeeRight(RightVacationPlanned, requestedIds);
        }


        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightCustomAbsence(int id)
        {
             return HasEmployeeRight(RightCustomAbsence, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightCustomAbsence(List<int> requestedIds)
        {
            return HasEmployeeRight(RightCustomAbsence, requestedIds);
        }



        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightEditPerson(int id)
        {
             return HasEmployeeRight(RightEditPerson, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightEditPerson(List<int> requestedIds)
        {
            return HasEmployeeRight(RightEditPerson, requestedIds);
        }


        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightEditSallary(int id)
        {
             return HasEmployeeRight(RightEditSallary, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightEditSallary(List<int> requestedIds)
        {
            return HasEmployeeRight(RightEditSallary, requestedIds);
        }

        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightBulkEdit(int id)
        {
            return HasEmployeeRight(RightBulkEdit, id);
        }
        /// <summary>
        /// Plausibility check if employees with given ids data is allowed to edit for this user
        /// </summary>
        /// <param name="requestedIds">ID of employee records to edit</param>
        public bool HasRightBulkEdit(List<int> requestedIds)
        {
            return HasEmployeeRight(RightBulkEdit, requestedIds);
        }


        protected bool HasEmployeeRight(List<int> allowedIds, int id)
        {
            List<int> ids = new List<int>();
            ids.Add(id);

            return HasEmployeeRight(allowedIds, ids);
        }
        /// <summary>
        /// RIGHT_SELF is resolved against Lohn24.Instance.CurrentUser, not this instance.
        /// int.MinValue stands for "no own ID" when the list lacks RIGHT_SELF or the current user
        /// has no PersonID. An empty request returns true; an empty allowed list denies any
        /// non-empty request.
        /// </summary>
        protected bool HasEmployeeRight(List<int> allowedIds, List<int> requestedIds)
        {
            if (allowedIds.Contains(RIGHT_ALL)) return true;

            int ownEmployeeId = int.MinValue;
            if (allowedIds.Contains(RIGHT_SELF) && Lohn24.Instance.CurrentUser.PersonID.HasValue)
                ownEmployeeId = Lohn24.Instance.CurrentUser.PersonID.Value;

            foreach (int id in requestedIds)
            {
                if (id != ownEmployeeId && !allowedIds.Contains(id))
                    return false;
            }
            return true;
        }

        public bool HasAbsenceRight(Absence absence, int id)
        {
            switch(absence.Type) {
                case AbsenceType.Illness:
                    return HasRightIllness(id);
                case AbsenceType.Vacation:
                    return HasRightVacation(id);
                case AbsenceType.VacationPlanned:
                    return HasRightVacationPlanned(id);
                case AbsenceType.Custom:
                    return HasRightCustomAbsence(id);
            }
            // Absence types without their own case fall back to the custom-absence right.
            return HasRightCustomAbsence(id);
        }



        public bool HasRightArchiv(string id)
        {
            // Expects an ID with "_" at index 4, since the part after it is taken with
            // Substring(5).
            if(Util.Assert(id.IndexOf("_") == 4))
                return false;

            if (RightArchiv.Contains(RIGHT_ALL.ToString()))
                return true;

            foreach (string right in RightArchiv)
            {
                if (id == right)
                    return true;

                string persId = id.Substring(5);

                // A trailing ".*" is a prefix rule. For example, with right "12.*", a persId
                // "12.7" matches through the "12." prefix, and "12" matches exactly.
                if(right.EndsWith(".*") )
                {
                    if(persId.StartsWith(right.Substring(0, right.Length-1)) || persId == right.Substring(0, right.Length-2))
                    {
                        return true;
                    }                    
                }
            }

            return false;
        }


        public bool HasNoRightArchiv()
        {
            return HasNoRightArchiv(RightArchiv);
        }
        public static bool HasNoRightArchiv(List<string> list)
        {
            // Only the first entry is checked for "0".
            return (list == null || list.Count == 0 || list[0] == "0");
        }


        public RightArchivType GetRightArchivType()
        {
            return GetRightArchivType(RightArchiv);
        }
        /// <summary>
        /// Check order matters: None first, then All, then Employees as soon as any entry has the
        /// form "2.….*". Anything else is Detailed.
        /// </summary>
        public static RightArchivType GetRightArchivType(List<string> list)
        {
            if (HasNoRightArchiv(list))
                return RightArchivType.None;

            if (list.Contains(RIGHT_ALL.ToString()))
                return RightArchivType.All;

            foreach (string right in list)
            {
                if (right.StartsWith("2.") && right.EndsWith(".*"))
                    return RightArchivType.Employees;
            }

            return RightArchivType.Detailed;
        }




        /// <summary>
        /// Plausibility check if employee with given id data is allowed to edit for this user
        /// </summary>
        /// <param name="id">ID of employee record to edit</param>
        public bool HasRightViewEmployeeDetails(int id)
        {
            // RightCreateUser alone grants viewing every employee's details.
            if(RightCreateUser)
                return true;

            if(HasRightEditPerson(id))
                return true;

            if(HasRightVacation(id))
                return true;

            // Uses the current user's IDs, including previous ones, not this instance's.
            if(Lohn24.Instance.CurrentUser.IsSamePersID(id))
                return true;

            return false;
        }


        #region INotifyPropertyChanged Interface
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Earlier PersonIDs of the login user, used by IsSamePersID. Replaced wholesale from
        /// LoginUser.PrevIDs when the login name is empty.
        /// </summary>
        private List<int?> prevIDs = new List<int?>();




        #endregion  // INotifyPropertyChanged Interface
    }
}
