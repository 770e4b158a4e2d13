/*
 * Gathers helper members of the Lohn24 singleton: temp and archive file paths, user list upkeep,
 * employee and cost-object lookups, the report and document viewer forms, the attendance-time and
 * day-absence caches, a .NET 4.7.2 runtime check with optional installation, and the startup and
 * shutdown form handlers. Most members go through the shared m_DB bridge and keep in-memory caches
 * in step with it. ResetProgramState clears those caches together. At startup, closing the licence
 * form checks and reorganizes outdated databases before the login dialog opens. Closing the main
 * form deletes the machine's temp folder and ends the process.
 */
namespace Lanravan.Lohn24
{
    using Lanravan;
    using Lanravan.Lohn24.Changes;
    using Lanravan.Lohn24.Database;
    using Lanravan.Lohn24.Delegates;
    using Lanravan.Lohn24.EventArgs;
    using Lanravan.Lohn24.Properties;
    using Lanravan.Lohn24.UI;
    using Lanravan.Lohn24.UI.CrystalReports;
    using Lanravan.Lohn24.UI.SolvoNia;
    using Lanravan.UI;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Linq;

    internal sealed partial class Lohn24
    {
        /// <summary>
        /// Of these events, the shown code raises DocumentDeleted from DeleteDocument and relays
        /// ClosedDocumentView, DocumentMovedNext, DocumentMovedPrevious and DocumentPrinted from
        /// the viewer forms.
        /// </summary>
        public event EventHandler NewsCountChanged;
        public event ChangeEventHandler ChangeAdded;
        public event ChangeEventHandler ChangeDeleted;
        public event EventHandler CurrentMonthChanged;
        public event FileDeleteEventHandler DocumentDeleted;
        public event FileEventHandler DocumentMovedNext;
        public event FileEventHandler DocumentMovedPrevious;
        public event FileEventHandler DocumentPrinted;
        public event FormClosedEventHandler ClosedDocumentView;
        public event EventHandler<EventArgs<string>> ShutdownRequest;
        public event EventHandler<EventArgs<string>> ForcedShutdownRequest;
        public event EventHandler EmployeesRefreshed;
        public event EventHandler ChangesRefreshed;

        public static bool StundenTEST = false;
        public static bool WorkplanTest = false;
        /// <summary>
        /// Singleton created during type initialization; GetLastLohn24DirektSended and
        /// GetLohnDirektMandantVersand reach the database through this instance.
        /// </summary>
        public static readonly Lohn24 Instance = new Lohn24();
        public static GlobalMouseHandler globalClick = new GlobalMouseHandler();
        private static readonly Mutex CheckForDbChangeMutex = new Mutex();

        private enum IncludeLohnDataReturnValue
        {
            OK = 0,
            CancelOrError = 1,
            Update = 2,
            OkNeedRestart = 3,
        }

        private enum SendLohn24ReturnValue
        {
            OK = 0,
            CancelOrError = 1,
            Update = 2,
        }

        public enum UpdateResult
        {
            NoUpdateAvailable = 0,
            UpdateStarted = 1,
            Error = 2,
            UserCanceled = 3,
        }

        /// <summary>
        /// Returns without doing anything when the option is AlwaysLeave or the array is null or
        /// empty. Otherwise each file is sent to the recycle bin.
        /// </summary>
        public static void DeleteImportedFiles(string[] files)
        {
            if (UserOptions.DeleteFilesOption == DeleteFilesOption.AlwaysLeave || files == null || files.Length == 0)
            {
                return;
            }

            // With the Ask option, one question covers the whole batch, and answering No keeps
            // every file.
            if (UserOptions.DeleteFilesOption == DeleteFilesOption.Ask && MessageBoxEx.Show(Resources.IDS_DELETE_IMPORTED_FILES_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            foreach (string s in files)
            {
                // The try sits inside the loop, so a failed file only shows an error box and the
                // remaining files are still processed.
                try
                {
                    Util.SendFileToRecicleBin(s);
                }
                catch (Exception ex)
                {
                    MessageBoxEx.Show(Resources.IDS_DELETION_OF_FILE_FAILED + "\r\n\n" + ex.Message, Resources.IDS_ERROR, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Only users without RightCreateUser are checked. For them an encrypted file is refused
        /// with a warning and false. Unencrypted files, and any file for a user holding that right,
        /// return true.
        /// </summary>
        public bool IsFileImportAllowed(string fileName)
        {
            if (!CurrentUser.RightCreateUser && Util.IsFileCrypted(fileName))
            {
                MessageBoxEx.Show(
                    MainForm,
                    string.Format(Resources.IDS_IMPORT_CRYPT_FILE_DENIED, fileName),
                    Resources.IDS_RIGHTS_ERROR,
                    MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows a warning naming the file, reusing the rights-error caption and the already-opened
        /// text resource.
        /// </summary>
        public void ShowErrorFileIsInUse(string fileName)
        {
            MessageBoxEx.Show(
                MainForm,
                string.Format(Resources.IDS_IMPORT_CRYPT_FILE_ALREADY_OPENED, fileName),
                Resources.IDS_RIGHTS_ERROR,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Builds a per-machine folder under the startup directory and creates it on first use. The
        /// trailing backslash lets callers append a file name directly. For example, startup path
        /// C:\App and machine PC1 give C:\App\temp\PC1\.
        /// </summary>
        public static string GetTempPath()
        {
            string dirString = Application.StartupPath + "\\temp\\" + Environment.MachineName + "\\";
            if (!Directory.Exists(dirString))
            {
                Util.CreateDirectory(dirString);
            }

            return dirString;
        }

        /// <summary>
        /// Same scheme as GetTempPath with an extra LohnDirect subfolder, e.g.
        /// C:\App\temp\PC1\LohnDirect\.
        /// </summary>
        public static string GetLohnDirectTempPath()
        {
            string dirString = Application.StartupPath + "\\temp\\" + Environment.MachineName + "\\LohnDirect\\";
            if (!Directory.Exists(dirString))
            {
                Util.CreateDirectory(dirString);
            }

            return dirString;
        }

        /// <summary>
        /// Normalizes the extension to begin with a dot, then tries numbered names 0, 1, 2... in
        /// the temp folder and returns the first one that doesn't exist. For example, "pdf" with
        /// 0.pdf and 1.pdf present gives ...\2.pdf. No file is created, so two calls before
        /// anything is written return the same name.
        /// </summary>
        public static string GetTempFile(string extension)
        {
            if (!extension.StartsWith(".")) 
            {
                extension = "." + extension;
            }
            int i = 0;
            for (; File.Exists(GetTempPath() + i + extension); i++)
            {
            }
            return GetTempPath() + i + extension;
        }

        /// <summary>
        /// Copies the file into DTAArchivPath as its original name, then today's date in the
        /// _ddMMyyyy_ form, then the extension without a dot. For example, lohn.dta with extension
        /// "bak" becomes lohn.dta_&lt;day&gt;&lt;month&gt;&lt;year&gt;_bak. Returns false if the
        /// source is missing or the copy throws. File.Copy without overwrite throws when that name
        /// already exists, e.g. on a second copy on the same day.
        /// </summary>
        public bool CopyDTAToArchiv(string fileName, string extension)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Copy(fileName, DTAArchivPath + new FileInfo(fileName).Name + DateTime.Now.ToString("_ddMMyyyy_") + extension);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same naming and return rules as CopyDTAToArchiv, but the target is SEPAArchivPath.
        /// </summary>
        public bool CopySEPAToArchiv(string fileName, string extension)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Copy(fileName, SEPAArchivPath + new FileInfo(fileName).Name + DateTime.Now.ToString("_ddMMyyyy_") + extension);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops the cached online-attendance value so it is not reused.
        /// </summary>
        public void ResetOnlineAttendanceCache()
        {
            _cachedOnlineAttendance = null;
        }

        /// <summary>
        /// Reads the product version of lohn24.exe in the startup folder and turns comma-and-space
        /// separators into dots, so the parts read as a dotted version.
        /// </summary>
        public static string GetCurrentVersion()
        {
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\lohn24.exe");
            return version.ProductVersion.Replace(", ", ".");
        }

        /// <summary>
        /// Returns the index into Screen.AllScreens of the screen that holds the largest part of
        /// the main window. With fewer than two screens it returns 0 without measuring.
        /// </summary>
        public int GetMainFramesScreen()
        {
            Screen[] screenArray = Screen.AllScreens;
            if (screenArray.Length < 2)
            {
                return 0;
            }
            int currentScreen = 0;
            int screenSize = 0;
            for (int i = 0; i < screenArray.Length; i++)
            {
                Rectangle rect = screenArray[i].Bounds;
                // Intersect leaves an empty rectangle when there is no overlap, so that screen's
                // area counts as 0. A window entirely off all screens therefore yields 0.
                rect.Intersect(MainForm.Bounds);
                // Strict comparison keeps the earlier screen when two overlaps are equal.
                if (rect.Width * rect.Height > screenSize)
                {
                    screenSize = rect.Width * rect.Height;
                    currentScreen = i;
                }
			}

			return currentScreen;
        }

        public void SaveCurrentUser()
        {
            m_DB.SaveUser(CurrentUser);
        }

        /// <summary>
        /// Stores the user, then brings the cached user list and CurrentUser in line with the
        /// object passed in. A null m_UserList means nothing is cached, so only the database and
        /// CurrentUser are touched.
        /// </summary>
        public void SaveUser(User user)
        {
            m_DB.SaveUser(user);

            if (m_UserList != null && !m_UserList.Contains(user))
            {
                m_UserList.Add(user);
            }

            // Matching by Login rather than by reference lets an edited copy replace the session's
            // user object.
            if (CurrentUser != null && CurrentUser.Login == user.Login)
            {
                CurrentUser = user;
            }

            // The first cached entry with the same login is removed and the passed object is
            // appended in its place.
            if (m_UserList != null)
            {
                User userListUser = m_UserList.Where(us => us.Login == user.Login).FirstOrDefault();
                if (userListUser != null)
                {
                    m_UserList.Remove(userListUser);
                    m_UserList.Add(user);
                }
            }
        }

        /// <summary>
        /// The database row is deleted first; the cached list is then updated only if it is loaded
        /// and holds this object.
        /// </summary>
        public void DeleteUser(User user)
        {
            m_DB.DeleteUser(user);
            if (m_UserList != null && m_UserList.Contains(user))
            {
                m_UserList.Remove(user);
            }
        }

        /// <summary>
        /// Clears every cached list, tree, child count, dictionary and reload timestamp, and resets
        /// Holidays, so nothing loaded for the previous state remains in memory.
        /// </summary>
        public void ResetProgramState()
        {
            m_Mandant = null;
            m_KSList = null;
            m_KTList = null;
            m_ConfessionsList = null;
            m_UserList = null;
            m_AllAvailableEmployees = null;
            m_FullArchivTree = null;
            m_LoginUsers = null;

            m_CachedArchivTree = null;
            m_CachedNewsTree = null;
            m_CachedArchivChildCount = null;
            m_CachedNewsChildCount = null;
            m_CachedLohnDirektTree = null;
            m_CachedLohnDirektChildCount = null;
            m_NextPeriodCached = null;

            m_AllOpenPaymentDictionary = null;
            m_lastLohn24DirektSended = null;
            m_WageTypes = null;
            m_LastAttendanceReload = null;
            m_LastAttendanceTimeReload = null;
            m_LastDayAbsenceInfosReload = null;
            m_MandantOptions = null;
            m_SalaryTemplates = null;
            m_ArchivTree = null;
            m_Changes = null;
            m_AttendanceTimes = null;
            m_DayAbsenceInfos = null;
            m_Employees = null;
            Holidays.Reset();
        }

        /// <summary>
        /// Linear search of Employees first and then FreeEmployees, returning the first ID match.
        /// Returns null when neither list has it or both are null.
        /// </summary>
        public Employee GetEmployee(int id)
        {
            if (Employees != null)
            {
                foreach (Employee emp in Employees)
                {
                    if (emp.ID == id)
                    {
                        return emp;
                    }
                }
            }

            if (FreeEmployees != null)
            {
                foreach (Employee emp in FreeEmployees)
                {
                    if (emp.ID == id)
                    {
                        return emp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily builds a per-year cache. The database answer is stored even when it is null, so
        /// each year is queried once until ResetProgramState clears the dictionary.
        /// </summary>
        public DateTime? GetLastLohn24DirektSended(int year)
        {
            if (m_lastLohn24DirektSended == null)
            {
                m_lastLohn24DirektSended = new Dictionary<int, DateTime?>();
            }

            if (!m_lastLohn24DirektSended.ContainsKey(year))
            {
                m_lastLohn24DirektSended.Add(year, Instance.m_DB.GetLastLohn24DirektSended(year));
            }
            return m_lastLohn24DirektSended[year];
        }

        /// <summary>
        /// Not cached: each call goes to the database.
        /// </summary>
        public bool GetLohnDirektMandantVersand(int year)
        {
            return Instance.m_DB.GetLohnDirektMandantVersand(year);
        }

        /// <summary>
        /// -1 stands for no cost centre and returns null silently. An ID not found in
        /// GetKostenstellen is logged and also returns null.
        /// </summary>
        public Kostenstelle GetKostenstelle(int id)
        {
            if (id == -1)
            {
                return null;
            }

            foreach (Kostenstelle ks in GetKostenstellen())
            {
                if (ks.ID == id)
                {
                    return ks;
                }
            }
            Util.Log.WriteMessage("Kostenstelle mit ID " + id + " nicht gefunden!");
            return null;
        }

        /// <summary>
        /// Same rules as GetKostenstelle, applied to the Kostentraeger list.
        /// </summary>
        public Kostentraeger GetKostentraeger(int id)
        {
            if (id == -1)
            {
                return null;
            }

            foreach (Kostentraeger ks in GetKostentraeger())
            {
                if (ks.ID == id)
                {
                    return ks;
                }
            }
            Util.Log.WriteMessage("Kostenträger mit ID " + id + " nicht gefunden!");
            return null;
        }

        /// <summary>
        /// Creates the report form when none is held and forwards its DocumentPrinted event. It is
        /// then shown modally in full screen. Clearing the field after ShowDialog makes the next
        /// call build a fresh form. Exceptions are swallowed, so a failed display does not reach
        /// the caller.
        /// </summary>
        public void ShowReportDocument(CrystalReportsDocument doc)
        {
            try
            {
                if (m_CrystalForm == null)
                {
                    m_CrystalForm = new CrystalAndBelegForm();
                    m_CrystalForm.DocumentPrinted += this.m_BelegForm_DocumentPrinted;
                }
                m_CrystalForm.ShowCurrentReport(doc);
                m_CrystalForm.FullScreen = true;
                m_CrystalForm.ShowDialog(MainForm);
                m_CrystalForm = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the documents as editable.
        /// </summary>
        public void ShowDocuments(string[] files)
        {
            ShowDocuments(files, true);
        }

        /// <summary>
        /// Null or empty input does nothing. The document form is created once and reused until
        /// m_BelegForm_FormClosed disposes it and clears the field. A COMException from the PDF
        /// display shows an error box, and IgnoreException is dropped silently.
        /// </summary>
        public void ShowDocuments(string[] files, bool editable)
        {
            if (files == null || files.Length == 0)
            {
                return;
            }

            try
            {
                if (m_BelegForm == null)
                {
                    m_BelegForm = new BelegForm();
                    m_BelegForm.FormClosed += this.m_BelegForm_FormClosed;
                    m_BelegForm.DocumentMovedNext += this.m_BelegForm_DocumentMovedNext;
                    m_BelegForm.DocumentMovedPrevious += this.m_BelegForm_DocumentMovedPrevious;
                }
                m_BelegForm.ShowDocuments(files, editable);
                m_BelegForm.ShowDialog(MainForm);
            }
            catch (COMException)
            {
                MessageBoxEx.Show("Es ist ein Fehler beim Erzeugen der PDF-Anzeige aufgetreten.", "PDF-Anzeige nicht aktiv", MessageBoxIcon.Error);
            }
            catch (IgnoreException)
            {
            }
        }

        /// <summary>
        /// Runs under a wait cursor. Change types that map to an employee data type open the
        /// employee editor and stop there. The other listed types switch the main form's content or
        /// open the new-employee editor. Unlisted types do nothing.
        /// </summary>
        public void OpenChange(Change change)
        {
            using (new WaitCursor())
            {
                // The default EmployeeDataType is the "no corresponding type" result, so anything
                // else counts as employee data.
                if (EmployeeDataTypeHelper.GetCorrespondingDataType(change.Type) != default(EmployeeDataType))
                {
                    MainForm.OpenEditEmployee(change);
                    return;
                }

                switch (change.Type)
                {
                    case ChangeType.IllnessAddChange:
                    case ChangeType.IllnessRemoveChange:
                    case ChangeType.IncapacityNoteAddedChange:
                    case ChangeType.IncapacityNoteRemovedChange:
                        // The current month is moved to the change's period before the content
                        // switch, so the view opens on that month.
                        SetCurrentMonth(change.Year, change.Month);
                        MainForm.SetContent('\0', '\0');
                        break;

                    case ChangeType.CompanyDataChange:
                    case ChangeType.AdditionalCompanyNumberChange:
                    case ChangeType.BankAccountAddChange:
                    case ChangeType.BankAccountRemoveChange:
                        MainForm.SetContent('\x0001', '\x0003');
                        break;

                    case ChangeType.ShortNoteChange:
                        MainForm.SetContent('\x0001', '\x0004');
                        break;

                    case ChangeType.NewEmployeeChange:
                        MainForm.OpenEditNewEmployee(change);
                        break;
                }
            }
        }

        /// <summary>
        /// The month string is read as two month digits followed by a year part that
        /// Util.MakeFullYear widens. For example, "0712" gives month 7 and year MakeFullYear(12). A
        /// null result leaves the current month unchanged.
        /// </summary>
        public void SetCurrentMonthToLastNewsFile()
        {
            string lastNewsFileMonth = m_DB.GetLastNewsArchivFileMonth();

            if (lastNewsFileMonth != null)
            {
                int year = Util.MakeFullYear(Convert.ToInt32(lastNewsFileMonth.Substring(2)));
                int month = Convert.ToInt32(lastNewsFileMonth.Substring(0, 2));

                SetCurrentMonth(year, month);
            }
        }

        /// <summary>
        /// Subscribers run before deletion and can set DontDeleteFileFromDisk on the argument to
        /// keep the file on disk.
        /// </summary>
        public void DeleteDocument(string file)
        {
            FileDeleteEventArg arg = new FileDeleteEventArg(file);
            if (DocumentDeleted != null)
            {
                DocumentDeleted(this, arg);
            }
            if (!arg.DontDeleteFileFromDisk)
            {
                Util.DeleteFile(file);
            }
        }

        /// <summary>
        /// Returns WarnOfDonePeriode's answer only when the current period is closed; otherwise
        /// false, meaning do not cancel.
        /// </summary>
        public bool CancelBecauseOfDonePeriode()
        {
            if (IsCurrentPeriodeDone())
            {
                return WarnOfDonePeriode();
            }
            return false;
        }

        /// <summary>
        /// Same rule as the overload above, but checks the period of the given date's year and
        /// month.
        /// </summary>
        public bool CancelBecauseOfDonePeriode(DateTime date)
        {
            if (IsPeriodeDone(date.Year, date.Month))
            {
                return WarnOfDonePeriode();
            }
            return false;
        }

        // Eventhandler for update
        private void DownloadProgressDotNet(object sender, DownloadProgressChangedEventArgs e)
        {
            // Reports the download percentage; once all bytes have arrived, notifier is set so the
            // thread waiting on it can continue.
            ProgressThreadDialog.RaiseUpdateProgress(0, "Datei wird heruntergeladen", e.ProgressPercentage);
            if (e.BytesReceived >= e.TotalBytesToReceive)
            {
                notifier.Set();
            }
        }

        /// <summary>
        /// Accepts Windows version 5.1 and later. For example, 5.0 or 4.x returns false, while 5.1
        /// or 6.x returns true.
        /// </summary>
        private bool AllowedWindowsVersion()
        {
            if (Environment.OSVersion.Version.Major < 5 || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor < 1))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reloads attendance times for the current year only. It clears every loaded employee's
        /// times and rebuilds the cache with just that year. The out parameter records the reload
        /// time in m_LastAttendanceTimeReload. Each loaded entry is attached to the active or free
        /// employee found by GetEmployee. Entries with no matching employee stay in the cache only.
        /// </summary>
        public void ReloadAttendanceTime()
        {
            // The year is read once up front, so the dictionary key and the database query use the
            // same value.
            int year = m_CurrentYear;
            m_AttendanceTimes = null;
            if (m_Employees != null)
            {
                foreach (Employee emp in m_Employees)
                {
                    emp.RemoveAllAttendanceTime();
                }
            }

            if (m_AttendanceTimes == null)
            {
                m_AttendanceTimes = new Dictionary<int, LinkedList<AttendanceTime>>();
            }
            m_AttendanceTimes.Add(year, m_DB.GetAttendanceTimeForYear(year, out m_LastAttendanceTimeReload));

            foreach (AttendanceTime time in AttendanceTimes)
            {
                Employee empl = GetEmployee(time.Employee_ID);
                if (empl != null)
                {
                    empl.AddAttendanceTime(time);
                }
            }
        }

        /// <summary>
        /// Null entries or ID -99 are ignored. Otherwise the entry is removed from the employee,
        /// then from the cache, then from the database.
        /// </summary>
        public void RemoveAttendanceTime(Employee empl, AttendanceTime time)
        {
            if (time == null || time.ID == -99)
            {
                return;
            }

            empl.RemoveAttendanceTime(time);
            AttendanceTimes.Remove(time);
            m_DB.DeleteAttendanceTime(time);
        }

        /// <summary>
        /// Affects the database only; no in-memory collection is changed here.
        /// </summary>
        public void removeAttendanceTimes(Employee empl)
        {
            m_DB.RemoveBasicAttendances(empl);
        }

        /// <summary>
        /// Makes one database save per dictionary entry, passing the entry's key along with the
        /// time and employee.
        /// </summary>
        public void AddBasicAttendanceTime(Employee empl, Dictionary<string, AttendanceTime> attendanceTimes)
        {
            foreach (KeyValuePair<string, AttendanceTime> timeEntry in attendanceTimes)
            {
                m_DB.SaveBasicAttendance(timeEntry.Value, timeEntry.Key, empl);
            }
        }

        /// <summary>
        /// Works in three steps under a wait cursor: prepare the entries, save the whole list with
        /// one database call, then attach each entry to the matching employees in the given list
        /// and append it to the cache.
        /// </summary>
        public void AddAttendanceTimes(List<Employee> employees, List<AttendanceTime> attendanceTimes, bool plannedAttendance)
        {
            using (new WaitCursor())
            {
                attendanceTimes.ForEach(time =>
                {
                    // Return inside the ForEach lambda only skips this element, so null entries or
                    // ID -99 are left unprepared while the loop continues.
                    if (time == null || time.ID == -99)
                    {
                        return;
                    }
                    // Runs the change check once for every valid entry, before the entry is marked
                    // as planned.
                    CheckForAttendanceTimeAndDayAbsenceInfoChange();
                    if (plannedAttendance)
                    {
                        time.Activity = Attendance.ActivityPlanned;
                    }
                });

                m_DB.SaveAttendanceTimes(attendanceTimes);

                // An entry is attached to every employee in the list whose ID matches it, and is
                // appended to the cache even when no employee matches.
                attendanceTimes.ForEach(time =>
                {
                    employees.ForEach(employee =>
                    {
                        if (employee.ID == time.Employee_ID)
                        {
                            employee.AddAttendanceTime(time);
                        }
                    });

                    AttendanceTimes.AddLast(time);
                });
            }
        }

        /// <summary>
        /// Null or ID -99 is ignored. Otherwise the entry is saved to the database before it goes
        /// into the cache and onto the employee.
        /// </summary>
        public void AddAttendanceTime(Employee empl, AttendanceTime time, bool plannedAttendance)
        {
            if (time == null || time.ID == -99)
            {
                return;
            }
            if (plannedAttendance)
            {
                time.Activity = Attendance.ActivityPlanned;
            }
            m_DB.SaveAttendanceTime(time);
            AttendanceTimes.AddLast(time);
            empl.AddAttendanceTime(time);
        }

        /// <summary>
        /// Null or ID -99 is ignored; the employee's copy is updated before the database.
        /// </summary>
        public void UpdateAttendanceTime(Employee empl, AttendanceTime time)
        {
            if (time == null || time.ID == -99)
            {
                return;
            }

            empl.UpdateAttendanceTime(time);
            m_DB.UpdateAttendanceTime(time);
        }

        public DataSet GetAttendanceTimeDataSet(List<Employee> hEmpList, DateTime from, DateTime to, bool withAbsence, bool hoursOnly, bool withHoliday)
        {
            return m_DB.CreateAttendanceTimeDataSet(hEmpList, from, to, withAbsence, hoursOnly, withHoliday);
        }

        public DataSet CreateAttendanceTimeDataSetSollIst(List<Employee> empList, DateTime from, DateTime to)
        {
            return m_DB.CreateAttendanceTimeDataSetSollIst(empList, from, to);
        }

        /// <summary>
        /// The stored text comes from the entry itself for the given log type.
        /// </summary>
        public void LogAttendanceTime(AttendanceTime attTime, AttendanceTime.LogType type)
        {
            m_DB.SaveAttendanceTimeLog(attTime, attTime.GetLogText(type));
        }

        /// <summary>
        /// Mirrors ReloadAttendanceTime for day-absence infos: current year only, employees
        /// cleared, cache rebuilt, reload time taken from the out parameter, and each entry
        /// attached to its employee.
        /// </summary>
        public void ReloadDayAbsenceInfo()
        {
            int year = m_CurrentYear;

            m_DayAbsenceInfos = null;
            if (m_Employees != null)
            {
                foreach (Employee emp in m_Employees)
                {
                    emp.RemoveAllDayAbsenceInfo();
                }
            }

            if (m_DayAbsenceInfos == null)
            {
                m_DayAbsenceInfos = new Dictionary<int, LinkedList<DayAbsenceInfo>>();
            }
            m_DayAbsenceInfos.Add(year, m_DB.GetDayAbsenceInfoForYear(year, out m_LastDayAbsenceInfosReload));

            foreach (DayAbsenceInfo info in DayAbsenceInfos)
            {
                Employee empl = GetEmployee(info.EmployeeID);
                if (empl != null)
                {
                    empl.AddDayAbsenceInfo(info);
                }
            }
        }

        /// <summary>
        /// Checks for outside changes, saves, then looks in the cache for the saved ID. If a
        /// different object with that ID is already cached, the info is not added; instead
        /// m_LastDayAbsenceInfosReload is cleared and the check runs again. For example, saving
        /// yields ID 42 and another cached object has ID 42, so nothing is appended. Only when no
        /// cached entry has that ID is the info appended and attached to the employee.
        /// </summary>
        public void AddDayAbsenceInfo(Employee empl, DayAbsenceInfo info)
        {
            if (info == null)
            {
                return;
            }

            CheckForAttendanceTimeAndDayAbsenceInfoChange();
            m_DB.SaveDayAbsenceInfo(info);
            int id = info.ID;

            foreach (DayAbsenceInfo noneInfo in DayAbsenceInfos)
            {
                if (noneInfo.ID == id)
                {
                    if (noneInfo != info)
                    {
                        m_LastDayAbsenceInfosReload = null;
                        CheckForAttendanceTimeAndDayAbsenceInfoChange();
                    }
                    return;
                }
            }

            DayAbsenceInfos.AddLast(info);
            empl.AddDayAbsenceInfo(info);
        }

        /// <summary>
        /// A null info is ignored; otherwise it is removed from the employee, the cache and then
        /// the database.
        /// </summary>
        public void RemoveDayAbsenceInfo(Employee empl, DayAbsenceInfo info)
        {
            if (info == null)
            {
                return;
            }

            empl.RemoveDayAbsenceInfo(info);
            DayAbsenceInfos.Remove(info);
            m_DB.DeleteDayAbsenceInfo(info);
        }

        public int GetDocCountOfArchivNode(TreeNode node, int year)
        {
            return m_DB.GetDocCountOfArchivNode(node, year);
        }

        public List<ArchivFile> GetBuchungsbelegeFiles()
        {
            return m_DB.GetBuchungsbelegeFiles();
        }

        public void SaveHotlineInfo(HotlineInfo info)
        {
            m_DB.SaveHotlineInfo(info);
        }

        public HotlineInfo GetHotlineInfo()
        {
            return m_DB.GetHotlineInfo();
        }

        public void SaveEmployeeSettings(Employee empl)
        {
            m_DB.SaveEmployeeSettings(empl);
        }

        /// <summary>
        /// Clearing the list leaves nothing cached, so SaveUser and DeleteUser then skip the list
        /// updates.
        /// </summary>
        public void ResetUserList()
        {
            m_UserList = null;
        }

        private void DownloadProgressBar(object sender, DownloadProgressChangedEventArgs e)
        {
            ProgressThreadDialog.RaiseUpdateProgress(0, "Datei wird heruntergeladen", e.ProgressPercentage);
            if (e.BytesReceived >= e.TotalBytesToReceive)
            {
                notifier.Set();
            }
        }

        /// <summary>
        /// Returns true at once when the runtime is present. Otherwise it runs the install prompt
        /// inside a progress dialog and returns that dialog's result as a bool.
        /// </summary>
        public bool CheckForDotNet472()
        {
            if (!Util.CheckDotNET472Installed()) { 
                ProgressThreadDialog.StartProgressThreadDialog(2, false, false, CheckForDotNet472InstalledDelegate);
                return (bool)ProgressThreadDialog.ReturnValue;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Declining the prompt returns true, so only a failed download or install yields false. On
        /// Yes, the installer is downloaded into the startup folder if it is not already there,
        /// then run silently and awaited.
        /// </summary>
        private object CheckForDotNet472InstalledDelegate(object[] none)
        {
            ProgressThreadDialog.RaiseUpdateProgress(1, 20);
            if (MessageBoxEx.Show(
                "Für die aktuelle Version von HBCI FinTS ist ein Update der Laufzeitkomponenten notwendig.\n" +
                "Falls Sie diese jetzt Installieren möchten, klicken Sie bitte auf Ja um das Setup automatisch zu starten.\n" +
                "LANVITRA wird die Laufzeitkomponente \"Microsoft .NET Framework 4.7.2\" herunterladen falls diese nicht auf dem PC vorhanden ist.\n" +
                "Dieser Vorgang kann einige Minuten dauern. \n" +
                "Das Update ist für Windows-Anwender kostenlos. Das Update nimmt keinerlei Veränderungen an Programmen oder Daten vor. \n" +
                "\nLANRAVAN Aktiengesellschaft Passau", Resources.IDS_INFORMATION,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Information) == DialogResult.Yes)
            {
                using (new WaitCursor())
                {
                    bool hasError = false;
                    string sPath = Application.StartupPath;
                    try
                    {
                        if (!File.Exists(sPath + "\\dotNetFx472.exe"))
                        {
                            ProgressThreadDialog.RaiseUpdateProgress(1, "Microsoft .NET Framework 4.7.2 wird heruntergeladen", 50);
                            // DownloadFileAsync returns at once. The WaitOne below blocks this
                            // worker thread until the progress or completion handler sets the
                            // fresh AutoResetEvent.
                            notifier = new AutoResetEvent(false);
                            WebClient wClient = new WebClient();
                            wClient.DownloadProgressChanged += this.DownloadProgressBar;
                            // A download error or cancellation is recorded in hasError before the
                            // waiting thread is released.
                            wClient.DownloadFileCompleted += (s, e) => { hasError = e.Error != null || e.Cancelled; notifier.Set(); };
                            wClient.DownloadFileAsync(new Uri("https://download.example/runtime/NDP472-KB4054530-x86-x64-AllOS-ENU.exe"), sPath + "\\dotNetFx472.exe");
                            notifier.WaitOne();
                            ProgressThreadDialog.RaiseUpdateProgress(1, 70);
                        }
                        // An installer file left by an earlier run is reused without downloading
                        // again.
                        if (!hasError && File.Exists(sPath + "\\dotNetFx472.exe"))
                        {
                            ProgressThreadDialog.RaiseUpdateProgress(1, "Microsoft .NET Framework 4.7.2 wird installiert", 80);
                            Process runtimeProcess = new Process();
                            runtimeProcess.StartInfo.UseShellExecute = false;
                            runtimeProcess.StartInfo.CreateNoWindow = false;
                            runtimeProcess.StartInfo.FileName = sPath + "\\dotNetFx472.exe";
                            // Quiet mode without restart. WaitForExit blocks until the installer
                            // process ends.
                            runtimeProcess.StartInfo.Arguments = "/q /norestart";
                            runtimeProcess.Start();
                            runtimeProcess.WaitForExit();
                        }
                    }

                    catch (Exception)
                    {
                        // Any exception during download or installation ends in the error box and
                        // a false result.
                        hasError = true;
                    }

                    ProgressThreadDialog.RaiseUpdateProgress(1, 100);
                    if (hasError)
                    {
                        MessageBoxEx.Show(
                            "Es ist ein Fehler beim Update der Laufzeitkomponenten aufgetreten.\n" +
                            "Versuchen Sie das Programm erneut mit Rechtsklick \"Als Administrator ausführen\" zu starten um erweiterte Rechte für die Installation zu erhalten." +
                            "\nSie können die Laufzeitkomponente auch selbst installieren. Dazu müssen Sie die Installtion von hier herunterladen und starten:" +
                            "\nhttps://download.example/runtime/NDP472-KB4054530-x86-x64-AllOS-ENU.exe", Resources.IDS_ERROR
                            );
                        return false;

                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Relays the close to ClosedDocumentView subscribers, detaches this class's handlers, then
        /// disposes the form. Clearing the field makes the next ShowDocuments call create a new
        /// form.
        /// </summary>
        private void m_BelegForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (ClosedDocumentView != null)
            {
                ClosedDocumentView(sender, e);
            }
            m_BelegForm.FormClosed -= new FormClosedEventHandler(m_BelegForm_FormClosed);
            m_BelegForm.DocumentMovedNext -= new FileEventHandler(this.m_BelegForm_DocumentMovedNext);
            m_BelegForm.DocumentMovedPrevious -= new FileEventHandler(this.m_BelegForm_DocumentMovedPrevious);
            m_BelegForm.DocumentPrinted -= new FileEventHandler(this.m_BelegForm_DocumentPrinted);
            m_BelegForm.Dispose();
            m_BelegForm = null;
        }

        /// <summary>
        /// Relays the viewer's event to this class's subscribers, keeping the viewer as sender.
        /// </summary>
        private void m_BelegForm_DocumentMovedPrevious(object sender, EventArgs<string> e)
        {
            if (DocumentMovedPrevious != null)
            {
                DocumentMovedPrevious(sender, e);
            }
        }

        /// <summary>
        /// Relays the viewer's move-next event to this class's subscribers.
        /// </summary>
        private void m_BelegForm_DocumentMovedNext(object sender, EventArgs<string> e)
        {
            if (DocumentMovedNext != null)
            {
                DocumentMovedNext(sender, e);
            }
        }

        /// <summary>
        /// Relays a printed document to this class's subscribers; the report form is wired to this
        /// handler.
        /// </summary>
        private void m_BelegForm_DocumentPrinted(object sender, EventArgs<string> e)
        {
            if (DocumentPrinted != null)
            {
                DocumentPrinted(sender, e);
            }
        }

        /// <summary>
        /// Detaches and disposes the main form, deletes this machine's temp folder recursively, and
        /// ends the process with exit code 0.
        /// </summary>
        private void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            if (MainForm != null)
            {
                MainForm.FormClosed -= new FormClosedEventHandler(this.OnMainFormClosed);
                MainForm.Dispose();
            }
            Util.DeleteDirectory(GetTempPath(), true);
            Environment.Exit(0);
        }

        /// <summary>
        /// Ends the process when no payroll databases are found. Each database whose version is out
        /// of date is reorganized under the shutdown locks. A refused forced-shutdown request or a
        /// failed reorganization releases the locks and exits. An update running elsewhere
        /// relaunches the application. Once all databases pass, the login dialog is shown.
        /// </summary>
        private void OnLicenceFormClosed(object sender, FormClosedEventArgs e)
        {
            LinkedList<DatabaseBridge> lohnBuchDBs = DatabaseBridge.GetLohnBuchDBs();

            if (lohnBuchDBs.Count == 0)
            {
                Environment.Exit(0);
                return;
            }

            foreach (DatabaseBridge db in lohnBuchDBs)
            {
                if (!db.IsDBVersionUpToDate())
                {
                    if (!Instance.SetForcedShutdownRequest())
                    {
                        ReleaseShutdownLocks();
                        Environment.Exit(0);
                    }

                    if (IsUpdateSomewhereInProgress())
                    {
                        RelaunchApplication();
                    }

                    if (!db.ReorganizeDB())
                    {
                        ReleaseShutdownLocks();
                        Environment.Exit(0);
                    }

                    ReleaseShutdownLocks();
                }
            }

            LoginDialog loginDialog = new LoginDialog(lohnBuchDBs);
            loginDialog.FormClosed += new FormClosedEventHandler(OnLoginFormClosed);
            loginDialog.Show();
        }

        /// <summary>
        /// Closing the login dialog before a main form exists ends the process, so no windowless
        /// instance is left running.
        /// </summary>
        private void OnLoginFormClosed(object sender, FormClosedEventArgs e)
        {
            if (MainForm == null)
            {
                Environment.Exit(0);
            }
        }

    }
}
