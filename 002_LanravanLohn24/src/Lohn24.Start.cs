namespace Lanravan.Lohn24
{
    using Lanravan.Lohn24.Database;
    using Lanravan.Lohn24.EventArgs;
    using Lanravan.Lohn24.Properties;
    using Lanravan.Lohn24.UI;
    using Lanravan.UI;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Start, login, the watch for changes made by other workplaces, and the locks through which
    /// the workplaces that share the program folder ask each other to end.
    /// </summary>
    internal sealed partial class Lohn24
    {
        // The locks are files in the program's temp folder, each held by the program that owns it:
        // Session_<process> while a user of that program is logged in, Shutdown while a program
        // asks the others to end (before it takes in data), ForcedShutdown while a program makes
        // the others end (before it reorganizes the databases).
        private const long LockOffset = 1L << 20;
        private FileStream m_SessionLock;
        private FileStream m_ShutdownLock;
        private FileStream m_ForcedShutdownLock;
        private string m_AnsweredShutdownRequest;
        private System.Windows.Forms.Timer m_ShutdownCheckTimer;

        #region Start and login

        /// <summary>
        /// Runs before the message loop: the checks, then the licence dialog when no client is
        /// installed beside the program, else the login dialog. Each window opens the next when it
        /// closes; the process ends with the last one.
        /// </summary>
        public void Start(string[] args)
        {
            if (!AllowedWindowsVersion())
            {
                MessageBoxEx.Show("Dieses Betriebssystem wird nicht unterstützt.", Resources.IDS_ERROR, MessageBoxIcon.Error);
                Environment.Exit(0);
            }

            try
            {
                GetTempPath();
            }
            catch (Exception)
            {
                MessageBoxEx.Show(Resources.IDS_NO_WRITE_ACCESS_TO_APPLICATION_DIR, Resources.IDS_ERROR, MessageBoxIcon.Error);
                Environment.Exit(0);
            }

            DatabaseBridge.NoCrypt = !IsPageCodecAvailable();
            Application.AddMessageFilter(globalClick);

            if (DatabaseBridge.GetLohnBuchDBs().Count == 0)
            {
                EnterLicenceDialog licenceDialog = new EnterLicenceDialog();
                licenceDialog.FormClosed += new FormClosedEventHandler(OnLicenceFormClosed);
                licenceDialog.Show();
            }
            else
            {
                OnLicenceFormClosed(null, null);
            }
        }

        /// <summary>
        /// Whether System.Data.SQLite here can encrypt a database (its page codec is built in).
        /// </summary>
        private static bool IsPageCodecAvailable()
        {
            try
            {
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = ":memory:";
                builder.Password = Util.GetDBPassword();
                using (SQLiteConnection connection = new SQLiteConnection(builder.ConnectionString))
                {
                    connection.Open();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the client's database for the user chosen in the login dialog and shows the main
        /// window. False when the user is not found.
        /// </summary>
        public bool Login(DatabaseBridge db, LoginUser loginUser)
        {
            if (!OpenClient(db, loginUser))
            {
                return false;
            }
            ComputerOptions.LastLogedInUser = loginUser.ToString();
            ComputerOptions.LastUsedMandantDB = MandantID;

            m_SessionLock = TakeLock("Session_" + GetProcessName(), CurrentUser.Name);
            m_ShutdownCheckTimer = new System.Windows.Forms.Timer();
            m_ShutdownCheckTimer.Interval = Settings.Default.ShutDownCheckIntervall;
            m_ShutdownCheckTimer.Tick += new EventHandler(OnShutdownCheckTimerTick);
            m_ShutdownCheckTimer.Start();

            MainForm = new MainForm();
            MainForm.FormClosed += new FormClosedEventHandler(OnSessionEnded);
            MainForm.FormClosed += new FormClosedEventHandler(OnMainFormClosed);
            if (UserOptions.StartInFullscreen)
            {
                MainForm.WindowState = FormWindowState.Maximized;
            }
            MainForm.Show();
            return true;
        }

        /// <summary>
        /// Makes the client's database the program's, with its IDs, the current period and the
        /// user (with the options) as CurrentUser. False when the user is not found.
        /// </summary>
        internal bool OpenClient(DatabaseBridge db, LoginUser loginUser)
        {
            m_DB = db;
            OfficeID = db.GetOfficeID();
            MandantID = db.GetMandantID();
            MandantCode = db.GetMandantCode();
            ResetProgramState();
            SetCurrentMonth(DateTime.Now.Year, DateTime.Now.Month, true);
            CurrentUser = User.GetUserFromLoginUser(loginUser);
            return CurrentUser != null;
        }

        private void OnSessionEnded(object sender, FormClosedEventArgs e)
        {
            ReleaseShutdownLocks();
            ReleaseLock(ref m_SessionLock);
            Util.DeleteFile(GetLockFile("Session_" + GetProcessName()));
        }

        #endregion

        #region Changes made by other workplaces

        /// <summary>
        /// Drops the loaded change records when another program has changed them since they were
        /// read (run by the main window's timer).
        /// </summary>
        public void CheckForChangeChange()
        {
            if (m_DB == null || m_Changes == null)
            {
                return;
            }
            bool changed;
            CheckForDbChangeMutex.WaitOne();
            try
            {
                changed = IsChangedElsewhere(DatabaseBridge.DbWatchType.Change, ref m_LastChangesReload);
                if (changed)
                {
                    m_Changes = null;
                }
            }
            finally
            {
                CheckForDbChangeMutex.ReleaseMutex();
            }
            if (changed)
            {
                Util.InvokeEventHandler(ChangesRefreshed, this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads the employees again when another program has changed their attendance; true when
        /// it did.
        /// </summary>
        public bool CheckForAttendanceChange()
        {
            if (m_DB == null || m_Employees == null)
            {
                return false;
            }
            bool changed;
            CheckForDbChangeMutex.WaitOne();
            try
            {
                changed = IsChangedElsewhere(DatabaseBridge.DbWatchType.Attendance, ref m_LastAttendanceReload);
                if (changed)
                {
                    m_Employees = null;
                }
            }
            finally
            {
                CheckForDbChangeMutex.ReleaseMutex();
            }
            if (changed)
            {
                Util.InvokeEventHandler(EmployeesRefreshed, this, System.EventArgs.Empty);
            }
            return changed;
        }

        /// <summary>
        /// Reads the attendance times and the day notes again when another program has changed
        /// them, or when they are marked as to be read again.
        /// </summary>
        public void CheckForAttendanceTimeAndDayAbsenceInfoChange()
        {
            if (m_DB == null)
            {
                return;
            }
            CheckForDbChangeMutex.WaitOne();
            try
            {
                if (m_AttendanceTimes != null && IsChangedElsewhere(DatabaseBridge.DbWatchType.AttendanceTime, ref m_LastAttendanceTimeReload))
                {
                    ReloadAttendanceTime();
                }
                if (m_DayAbsenceInfos != null && IsChangedElsewhere(DatabaseBridge.DbWatchType.DayAbsenceInfo, ref m_LastDayAbsenceInfosReload))
                {
                    ReloadDayAbsenceInfo();
                }
            }
            finally
            {
                CheckForDbChangeMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// True when the data was changed by another program after lastRead, or was changed and
        /// lastRead is unknown (marked to be read again). A change made by this program only moves
        /// lastRead on.
        /// </summary>
        private bool IsChangedElsewhere(DatabaseBridge.DbWatchType type, ref DateTime? lastRead)
        {
            DateTime? time;
            string processName;
            m_DB.GetLastChangeMade(out time, out processName, type);
            if (time == null)
            {
                return false;
            }
            if (lastRead == null)
            {
                return true;
            }
            if (time == lastRead)
            {
                return false;
            }
            if (processName == GetProcessName())
            {
                lastRead = time;
                return false;
            }
            return true;
        }

        #endregion

        #region Shutdown requests between workplaces

        /// <summary>
        /// Makes all other programs on this program folder end (before the databases are
        /// reorganized). False when they are still running and the user gives up.
        /// </summary>
        public bool SetForcedShutdownRequest()
        {
            if (m_ForcedShutdownLock == null)
            {
                m_ForcedShutdownLock = TakeLock("ForcedShutdown", Environment.MachineName);
            }
            return WaitForOtherSessionsToEnd();
        }

        /// <summary>
        /// Asks all other programs on this program folder to end and waits for them (before data
        /// is taken in). False when another program is already asking, or when they are still
        /// running and the user gives up.
        /// </summary>
        public bool WaitForAllApplicationsToExit()
        {
            if (m_ShutdownLock == null)
            {
                m_ShutdownLock = TakeLock("Shutdown", Environment.MachineName + ", " + (CurrentUser == null ? "" : CurrentUser.Name));
                if (m_ShutdownLock == null)
                {
                    MessageBoxEx.Show(Resources.IDS_CANT_SEND_SHUTDOWN_REQUEST, Resources.IDS_ERROR, MessageBoxIcon.Error);
                    return false;
                }
            }
            return WaitForOtherSessionsToEnd();
        }

        /// <summary>
        /// True when another program is reorganizing the databases.
        /// </summary>
        public bool IsUpdateSomewhereInProgress()
        {
            return m_ForcedShutdownLock == null && GetLockHolder("ForcedShutdown") != null;
        }

        public void ReleaseShutdownLocks()
        {
            ReleaseLock(ref m_ShutdownLock);
            ReleaseLock(ref m_ForcedShutdownLock);
        }

        /// <summary>
        /// Starts the program anew and ends this one; while another program reorganizes the
        /// databases, it waits for it first.
        /// </summary>
        public void RelaunchApplication()
        {
            ReleaseShutdownLocks();
            while (IsUpdateSomewhereInProgress())
            {
                Thread.Sleep(Settings.Default.ShutDownCheckIntervall);
            }
            Process.Start(Application.ExecutablePath);
            Environment.Exit(0);
        }

        private bool WaitForOtherSessionsToEnd()
        {
            using (new WaitCursor())
            {
                while (true)
                {
                    // about half a minute for the others to close
                    for (int i = 0; i * Settings.Default.ShutDownCheckIntervall < 30000; i++)
                    {
                        if (GetOtherSessions().Count == 0)
                        {
                            return true;
                        }
                        Thread.Sleep(Settings.Default.ShutDownCheckIntervall);
                    }
                    if (MessageBoxEx.Show(Resources.IDS_FORCED_SHUTDOWN_REPEATED + "\r\n\r\n" + string.Join("\r\n", GetOtherSessions()), Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        MessageBoxEx.Show(Resources.IDS_SHUTDOWN_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
                        return false;
                    }
                    m_AnsweredShutdownRequest = null;
                }
            }
        }

        /// <summary>
        /// Who is logged in at the other programs on this program folder. Files left by programs
        /// that ended without logging out are removed.
        /// </summary>
        private List<string> GetOtherSessions()
        {
            List<string> sessions = new List<string>();
            string own = "Session_" + GetProcessName();
            foreach (string file in Directory.GetFiles(Application.StartupPath + "\\temp\\", "Session_*.lock"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (name == own)
                {
                    continue;
                }
                string holder = GetLockHolder(name);
                if (holder != null)
                {
                    sessions.Add(holder);
                }
                else
                {
                    Util.DeleteFile(file);
                }
            }
            return sessions;
        }

        /// <summary>
        /// Raises ShutdownRequest or ForcedShutdownRequest once for each request another program
        /// places (the main window answers it).
        /// </summary>
        private void OnShutdownCheckTimerTick(object sender, System.EventArgs e)
        {
            if (m_ShutdownLock != null || m_ForcedShutdownLock != null)
            {
                return;
            }
            string holder = GetLockHolder("ForcedShutdown");
            bool forced = holder != null;
            if (!forced)
            {
                holder = GetLockHolder("Shutdown");
            }
            if (holder == null || holder == m_AnsweredShutdownRequest)
            {
                m_AnsweredShutdownRequest = holder;
                return;
            }
            m_AnsweredShutdownRequest = holder;
            Util.InvokeEventHandler(forced ? ForcedShutdownRequest : ShutdownRequest, this, new EventArgs<string>(holder));
        }

        private static string GetLockFile(string name)
        {
            return Application.StartupPath + "\\temp\\" + name + ".lock";
        }

        /// <summary>
        /// Takes the named lock and writes the holder's text (who, since when) into it; null when
        /// another program holds it.
        /// </summary>
        private static FileStream TakeLock(string name, string holder)
        {
            Util.CreateDirectory(Application.StartupPath + "\\temp\\");
            FileStream stream = new FileStream(GetLockFile(name), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            try
            {
                stream.Lock(LockOffset, 1);
            }
            catch (IOException)
            {
                stream.Close();
                return null;
            }
            if (holder != null)
            {
                byte[] text = Encoding.UTF8.GetBytes(holder + " (" + DateTime.Now.ToString("dd.MM.yyyy HH:mm") + ")");
                stream.SetLength(0);
                stream.Write(text, 0, text.Length);
                stream.Flush();
            }
            return stream;
        }

        private static void ReleaseLock(ref FileStream stream)
        {
            if (stream == null)
            {
                return;
            }
            try
            {
                stream.SetLength(0);
                stream.Unlock(LockOffset, 1);
            }
            catch (IOException)
            {
            }
            stream.Close();
            stream = null;
        }

        /// <summary>
        /// The text of the program that holds the named lock; null when no other program holds it.
        /// Not for a lock this program holds.
        /// </summary>
        private static string GetLockHolder(string name)
        {
            if (!File.Exists(GetLockFile(name)))
            {
                return null;
            }
            FileStream stream = TakeLock(name, null);
            if (stream != null)
            {
                ReleaseLock(ref stream);
                return null;
            }
            try
            {
                string text = File.ReadAllText(GetLockFile(name), Encoding.UTF8);
                return text.Length > 0 ? text : name;
            }
            catch (IOException)
            {
                return name;
            }
        }

        #endregion
    }
}
