/*
 * Holds the program's single state object: the client database bridge m_DB, the client's IDs and
 * folders, the logged-in user and options, the current year and month, and caches of employees,
 * change records, attendance and master data. Most getters read from m_DB on first use and then
 * return the kept field; the employee list is also read again when the current year moves. Reading
 * employees restores the period silently, reloads attendance and day-absence data, and links
 * change records to employees, and AddChange and DeleteChange keep those links in step. Static
 * members reach the state through Instance.
 */
namespace Lanravan.Lohn24
{
    using Lanravan.Lohn24.Changes;
    using Lanravan.Lohn24.Database;
    using Lanravan.Lohn24.EventArgs;
    using Lanravan.Lohn24.Properties;
    using Lanravan.Lohn24.UI;
    using Lanravan.Lohn24.UI.CrystalReports;
    using Lanravan.UI;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The program's state: the open client database, the client's IDs and folders, the logged-in
    /// user with the options, the current period and the data loaded from the database.
    /// </summary>
    internal sealed partial class Lohn24
    {
        #region Fields

        /// <summary>
        /// The bridge that every data member here reads and writes through; only Mandant and
        /// MandantOptions check it for null before reading.
        /// </summary>
        private DatabaseBridge m_DB;

        private Mandant m_Mandant;
        private List<Kostenstelle> m_KSList;
        private List<Kostentraeger> m_KTList;
        private List<string> m_ConfessionsList;
        private List<User> m_UserList;
        private Dictionary<int, string> m_AllAvailableEmployees;
        private List<TreeNode> m_FullArchivTree;
        private LoginUser[] m_LoginUsers;
        private List<TreeNode> m_CachedArchivTree;
        private List<TreeNode> m_CachedNewsTree;
        private Dictionary<TreeNode, int> m_CachedArchivChildCount;
        private Dictionary<TreeNode, int> m_CachedNewsChildCount;
        private List<TreeNode> m_CachedLohnDirektTree;
        private Dictionary<TreeNode, int> m_CachedLohnDirektChildCount;
        private DateTime? m_NextPeriodCached;
        private Dictionary<Payment.ReceiverType, List<Payment>> m_AllOpenPaymentDictionary;
        private Dictionary<int, DateTime?> m_lastLohn24DirektSended;
        private List<WageType> m_WageTypes;
        private List<SalaryTemplate> m_SalaryTemplates;
        private List<TreeNode> m_ArchivTree;
        private MandantOptions m_MandantOptions;

        // The data of the current year and the database's change time it was read at.
        private List<Employee> m_Employees;
        /// <summary>
        /// The year m_Employees was read for; Employees compares it with m_CurrentYear to decide
        /// whether to read again.
        /// </summary>
        private int m_EmployeesYear;
        private List<Employee> m_FreeEmployees;
        private LinkedList<Change> m_Changes;
        /// <summary>
        /// One list per year; AttendanceTimes and DayAbsenceInfos look up the entry for
        /// m_CurrentYear, reloading when it is missing.
        /// </summary>
        private Dictionary<int, LinkedList<AttendanceTime>> m_AttendanceTimes;
        private Dictionary<int, LinkedList<DayAbsenceInfo>> m_DayAbsenceInfos;
        /// <summary>
        /// m_LastChangesReload and m_LastAttendanceReload are filled through the out parameters of
        /// GetChanges and GetEmployees.
        /// </summary>
        private DateTime? m_LastChangesReload;
        private DateTime? m_LastAttendanceReload;
        private DateTime? m_LastAttendanceTimeReload;
        private DateTime? m_LastDayAbsenceInfosReload;

        /// <summary>
        /// Apart from the constructor, these change only through SetCurrentMonth and the
        /// CurrentMonth setter; the setter changes the month without raising CurrentMonthChanged.
        /// </summary>
        private int m_CurrentYear;
        private int m_CurrentMonth;

        private CrystalAndBelegForm m_CrystalForm;
        private BelegForm m_BelegForm;
        private AutoResetEvent notifier;

        /// <summary>
        /// Both are created on first read by their static getters and then shared.
        /// </summary>
        private static ComputerOptions s_ComputerOptions;
        private static UI.SolvoNia.SolvoNia s_SolvoNia;

        #endregion

        /// <summary>
        /// Private, so only code inside the class creates the instance; it starts in the current
        /// calendar month.
        /// </summary>
        private Lohn24()
        {
            m_CurrentYear = DateTime.Now.Year;
            m_CurrentMonth = DateTime.Now.Month;
        }

        #region Static members

        /// <summary>
        /// The options of the logged-in user; null before the login.
        /// </summary>
        public static UserOptions UserOptions
        {
            // Null while CurrentUser is null; otherwise whatever the user's Options holds, which
            // LoadUserOptions fills.
            get { return Instance.CurrentUser == null ? null : Instance.CurrentUser.Options; }
        }

        /// <summary>
        /// The client's options, read from its database at the first use.
        /// </summary>
        public static MandantOptions MandantOptions
        {
            get
            {
                // Read once; while m_DB is still null the getter returns null and tries again on
                // the next read.
                if (Instance.m_MandantOptions == null && Instance.m_DB != null)
                {
                    Instance.m_MandantOptions = Instance.m_DB.LoadMandantOptions();
                }
                return Instance.m_MandantOptions;
            }
        }

        /// <summary>
        /// The options of this computer (registry).
        /// </summary>
        public static ComputerOptions ComputerOptions
        {
            get
            {
                if (s_ComputerOptions == null)
                {
                    s_ComputerOptions = new ComputerOptions();
                }
                return s_ComputerOptions;
            }
        }

        public static RegistryKey RegKey
        {
            // CreateSubKey opens the key, or creates it if absent, and every read of this property
            // returns a new RegistryKey that the caller has to dispose.
            get { return Registry.CurrentUser.CreateSubKey("Software\\Lanravan\\Lohn24"); }
        }

        /// <summary>
        /// Host (and port) of the D24 server, from the program's configuration file.
        /// </summary>
        public static string D24Server
        {
            // ConfigurationManager returns null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["D24Server"]; }
        }

        public static ResourceManager ResManager
        {
            get { return Resources.ResourceManager; }
        }

        /// <summary>
        /// The documents of the employees, one folder per employee ID, and their pictures.
        /// </summary>
        public static string DocumentPath
        {
            // Built on DbPath, so it follows MandantID; unlike the DTA and SEPA paths, the folder
            // is not created here.
            get { return Instance.DbPath + "Dokumente\\"; }
        }

        /// <summary>
        /// The report files (.rpt) beside the program.
        /// </summary>
        public static string ReportsPath
        {
            get { return Application.StartupPath + "\\Reports\\"; }
        }

        /// <summary>
        /// The one SolvoNia panel all forms share.
        /// </summary>
        public static UI.SolvoNia.SolvoNia SolvoNia
        {
            get
            {
                if (s_SolvoNia == null)
                {
                    s_SolvoNia = new UI.SolvoNia.SolvoNia();
                }
                return s_SolvoNia;
            }
        }

        public static bool ShutDownRequestDialogShown = false;

        #endregion

        #region Client and folders

        public MainForm MainForm { get; set; }

        public DatabaseBridge DB
        {
            get { return m_DB; }
        }

        public string OfficeID { get; set; }

        public string MandantID { get; set; }

        public string MandantCode { get; set; }

        public Mandant Mandant
        {
            get
            {
                if (m_Mandant == null && m_DB != null)
                {
                    m_Mandant = m_DB.GetMandant();
                }
                return m_Mandant;
            }
        }

        /// <summary>
        /// The client's folder beside the program, named after its ID.
        /// </summary>
        public string DbPath
        {
            // Ends with a backslash, so ArchivPath, DocumentPath and the others append their
            // folder names directly.
            get { return Application.StartupPath + "\\" + MandantID + "\\"; }
        }

        public string ArchivPath
        {
            get { return DbPath + "Archiv\\"; }
        }

        public string DTAArchivPath
        {
            get
            {
                // Each read calls Util.CreateDirectory, so the folder exists before the caller
                // writes into it; ArchivPath does not do this.
                string path = DbPath + "DTA-Archiv\\";
                Util.CreateDirectory(path);
                return path;
            }
        }

        public string SEPAArchivPath
        {
            get
            {
                string path = DbPath + "SEPA-Archiv\\";
                Util.CreateDirectory(path);
                return path;
            }
        }

        #endregion

        #region User and sections

        public User CurrentUser { get; set; }

        public char CurrentContentID { get; set; }

        public char CurrentSubContentID { get; set; }

        public List<User> UserList
        {
            get
            {
                if (m_UserList == null)
                {
                    // Read once; changes to the users made later in the database are not picked up
                    // by this getter.
                    m_UserList = m_DB.GetUsers();
                }
                return m_UserList;
            }
        }

        public LoginUser[] GetLoginUsers()
        {
            if (m_LoginUsers == null)
            {
                // Converted to an array once; every later call returns the same array object, so
                // all callers share it.
                m_LoginUsers = m_DB.GetLoginUsers().ToArray();
            }
            return m_LoginUsers;
        }

        /// <summary>
        /// Reads the user's options into user.Options.
        /// </summary>
        public UserOptions LoadUserOptions(User user)
        {
            // The options are stored on the user before they are returned, so the caller's User
            // and the return value hold the same object.
            user.Options = m_DB.LoadUserOptions(user);
            return user.Options;
        }

        public void SaveUserOptions()
        {
            m_DB.SaveCurrentUserOptions();
        }

        public void SaveUserOptions(User user)
        {
            m_DB.SaveUserOptions(user);
        }

        public void SaveMandantOptions()
        {
            m_DB.SaveMandantOptions();
        }

        public long GetSalaryIDFromInternalID(int persID)
        {
            return m_DB.GetSalaryIDFromInternalID(persID);
        }

        #endregion

        #region Period

        public int CurrentYear
        {
            get { return m_CurrentYear; }
        }

        public int CurrentMonth
        {
            get { return m_CurrentMonth; }
            set { m_CurrentMonth = value; }
        }

        /// <summary>
        /// Both shorter overloads end in the three-argument form: this one always announces the
        /// change, and the month-only one keeps m_CurrentYear.
        /// </summary>
        public void SetCurrentMonth(int year, int month)
        {
            SetCurrentMonth(year, month, false);
        }

        public void SetCurrentMonth(int month, bool silent)
        {
            SetCurrentMonth(m_CurrentYear, month, silent);
        }

        /// <summary>
        /// Sets the current period. Unless silent (the database's loading code switches the period
        /// while it reads), a change is announced with CurrentMonthChanged.
        /// </summary>
        public void SetCurrentMonth(int year, int month, bool silent)
        {
            // Setting the period it already has returns early, so CurrentMonthChanged fires only
            // on a real change.
            if (year == m_CurrentYear && month == m_CurrentMonth)
            {
                return;
            }
            m_CurrentYear = year;
            m_CurrentMonth = month;
            if (!silent)
            {
                Util.InvokeEventHandler(CurrentMonthChanged, this, System.EventArgs.Empty);
            }
        }

        public bool IsPeriodeDone(int year, int month)
        {
            // A period is identified by its first day: year and month 3 are passed as the 1st of
            // March of that year.
            return m_DB.IsPeriodeDone(new DateTime(year, month, 1));
        }

        public bool IsCurrentPeriodeDone()
        {
            return IsPeriodeDone(m_CurrentYear, m_CurrentMonth);
        }

        /// <summary>
        /// Tells the user that the period is closed; true: the action is cancelled.
        /// </summary>
        public bool WarnOfDonePeriode()
        {
            // Always returns true after the OK box, so a caller that cancels when this returns
            // true always cancels.
            MessageBoxEx.Show(MainForm, Resources.IDS_DONE_PERIODE_WARNING, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        #endregion

        #region Data of the current year

        /// <summary>
        /// The employees of the current year, read again when the year changes.
        /// </summary>
        public List<Employee> Employees
        {
            get
            {
                // Reads again when nothing is loaded yet or when the current year differs from the
                // year last read; a month change within the same year keeps the list.
                if (m_Employees == null || m_EmployeesYear != m_CurrentYear)
                {
                    // Saved before the read so that the period can be restored with silent true
                    // afterwards, without raising CurrentMonthChanged for the loader's moves.
                    int year = m_CurrentYear;
                    int month = m_CurrentMonth;
                    // m_Employees is assigned only when GetEmployees returns; if it throws, the
                    // old list and year stay, and the next read tries again.
                    m_Employees = m_DB.GetEmployees(year, out m_LastAttendanceReload);
                    m_EmployeesYear = year;
                    // the loading code moves the period while it reads
                    SetCurrentMonth(year, month, true);
                    // Once the new employees are in place, attendance times, day-absence data and
                    // change links are rebuilt; AttachChangesToEmployees does nothing while
                    // Changes has not been read.
                    ReloadAttendanceTime();
                    ReloadDayAbsenceInfo();
                    AttachChangesToEmployees();
                }
                return m_Employees;
            }
        }

        public List<Employee> FreeEmployees
        {
            get
            {
                if (m_FreeEmployees == null)
                {
                    m_FreeEmployees = m_DB.GetFreeEmployees();
                }
                return m_FreeEmployees;
            }
        }

        public LinkedList<AttendanceTime> AttendanceTimes
        {
            get
            {
                // The reload is expected to add an entry for m_CurrentYear, which is looked up
                // right after.
                if (m_AttendanceTimes == null || !m_AttendanceTimes.ContainsKey(m_CurrentYear))
                {
                    ReloadAttendanceTime();
                }
                return m_AttendanceTimes[m_CurrentYear];
            }
        }

        public LinkedList<DayAbsenceInfo> DayAbsenceInfos
        {
            get
            {
                if (m_DayAbsenceInfos == null || !m_DayAbsenceInfos.ContainsKey(m_CurrentYear))
                {
                    ReloadDayAbsenceInfo();
                }
                return m_DayAbsenceInfos[m_CurrentYear];
            }
        }

        /// <summary>
        /// All change records of the client (not deleted ones).
        /// </summary>
        public LinkedList<Change> Changes
        {
            get
            {
                // Read once; the out parameter records the database's change time of this read,
                // and if employees are already loaded they get their changes at once.
                if (m_Changes == null)
                {
                    m_Changes = m_DB.GetChanges(out m_LastChangesReload);
                    AttachChangesToEmployees();
                }
                return m_Changes;
            }
        }

        /// <summary>
        /// Gives each loaded employee the loaded change records that are his.
        /// </summary>
        private void AttachChangesToEmployees()
        {
            // Needs both lists, so the links are made by whichever of Employees or Changes is read
            // second.
            if (m_Employees == null || m_Changes == null)
            {
                return;
            }
            // Cleared first, so running this again does not give an employee the same change
            // twice.
            foreach (Employee employee in m_Employees)
            {
                employee.RemoveAllChanges();
            }
            foreach (Change change in m_Changes)
            {
                // Changes without an EmployeeID, or for employees not in the loaded year's list,
                // stay only in m_Changes.
                Employee employee = change.EmployeeID.HasValue ? GetEmployee(change.EmployeeID.Value) : null;
                if (employee != null)
                {
                    employee.AddChange(change);
                }
            }
        }

        /// <summary>
        /// Saves a new change record and adds it to the loaded changes and to its employee.
        /// </summary>
        public void AddChange(Change change)
        {
            if (change == null)
            {
                return;
            }
            // Read before the save: if the list were loaded only after SaveChangeAsNew, it could
            // already hold the new record, and AddLast would add it a second time.
            LinkedList<Change> changes = Changes;
            m_DB.SaveChangeAsNew(change);
            changes.AddLast(change);
            Employee employee = change.EmployeeID.HasValue ? GetEmployee(change.EmployeeID.Value) : null;
            if (employee != null)
            {
                employee.AddChange(change);
            }
            // Raised last, after the database, the loaded list and the employee all hold the
            // change.
            Util.InvokeEventHandler(ChangeAdded, this, new ChangeEventArg(change));
        }

        /// <summary>
        /// As AddChange; with mergeDays the new change covers absences joined into one, so the
        /// unsent changes of the same kind for the same employee that lie inside it are dropped.
        /// </summary>
        public void AddChange(Change change, bool mergeDays)
        {
            // Merging applies only to MergeableChange records with mergeDays set; any other change
            // goes straight to AddChange.
            MergeableChange merged = change as MergeableChange;
            if (mergeDays && merged != null)
            {
                // Collected first, so the enumeration of Changes ends before any DeleteChange call
                // runs.
                List<Change> covered = new List<Change>();
                foreach (Change old in Changes)
                {
                    MergeableChange oldMergeable = old as MergeableChange;
                    // Covered means another record with status New, of the same type and employee,
                    // whose StartDay and EndDay both lie inside the new range, bounds included: a
                    // new 3rd to 10th covers an old 3rd to 5th but not a 2nd to 4th.
                    if (oldMergeable != null && old != change && old.Type == change.Type && old.EmployeeID == change.EmployeeID
                        && old.Status == ChangeStatus.New && oldMergeable.StartDay >= merged.StartDay && oldMergeable.EndDay <= merged.EndDay)
                    {
                        covered.Add(old);
                    }
                }
                foreach (Change old in covered)
                {
                    DeleteChange(old);
                }
            }
            // The covered records are deleted first, so their ChangeDeleted events come before
            // ChangeAdded.
            AddChange(change);
        }

        public void UpdateChange(Change change)
        {
            m_DB.UpdateChange(change);
        }

        /// <summary>
        /// Marks the change record deleted in the database and in the loaded changes (the lists
        /// show it as deleted), and takes it from its employee.
        /// </summary>
        public void DeleteChange(Change change)
        {
            // The record stays in m_Changes with its delete fields set; only its employee loses
            // it.
            m_DB.DeleteChange(change);
            change.DeleteDate = DateTime.Now;
            // Takes the deleter from CurrentUser, so a user has to be logged in.
            change.Deleter = CurrentUser.Name;
            change.DeleterLogin = CurrentUser.Login;
            change.DeleterPersonID = CurrentUser.PersonID;
            Employee employee = change.EmployeeID.HasValue ? GetEmployee(change.EmployeeID.Value) : null;
            if (employee != null)
            {
                employee.RemoveChange(change);
            }
            Util.InvokeEventHandler(ChangeDeleted, this, new ChangeEventArg(change));
        }

        #endregion

        #region Master data

        public List<Kostenstelle> GetKostenstellen()
        {
            // Kostenstellen and Kostentraeger are each read once and then returned from their
            // fields.
            if (m_KSList == null)
            {
                m_KSList = m_DB.GetKostenstellen();
            }
            return m_KSList;
        }

        public List<Kostentraeger> GetKostentraeger()
        {
            if (m_KTList == null)
            {
                m_KTList = m_DB.GetKostentraeger();
            }
            return m_KTList;
        }

        public SortedList<WorkingHours, object> GetWorkingHours(int id)
        {
            // Not kept: each call reads from the database again, as do GetCustomHolidays,
            // GetAllLohnYears and GetNewsArchivFiles.
            return m_DB.GetWorkingHours(id);
        }

        public List<Holiday> GetCustomHolidays()
        {
            return m_DB.GetCustomHolidays();
        }

        public bool CompaqSQLiteDB(string dbFile)
        {
            return m_DB.CompaqSQLiteDB(dbFile);
        }

        public List<int> GetAllLohnYears()
        {
            // Copies the bridge's years into a new list, so the caller can change it without
            // affecting the source.
            return new List<int>(m_DB.GetAllLohnYears());
        }

        public List<ArchivFile> GetNewsArchivFiles(int year)
        {
            return m_DB.GetNewsArchivFiles(year);
        }

        /// <summary>
        /// Whether the client's archive folder holds payroll documents.
        /// </summary>
        public bool L24ArchivDATAAvailable()
        {
            // False when the folder does not exist; IsDirectoryEmpty is called only after that
            // check.
            return Directory.Exists(ArchivPath) && !Util.IsDirectoryEmpty(ArchivPath);
        }

        #endregion
    }
}
