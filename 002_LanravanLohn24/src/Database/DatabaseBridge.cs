/*
 * Defines the data-access contract: a reader helper for blank booleans and an abstract bridge
 * covering mandant, users, employees, changes, archive, payments, attendance, bulk edit and schema
 * helpers. Nearly all members are abstract, so behaviour comes from a derived class. The base
 * supplies a static factory that delegates to AdoNetSQLiteDB, a fixed SQLite answer, a Name read
 * through GetMandant, and a per-instance connection pool that ResetCachedDBValues closes and
 * drops. Protected fields hold state for subclasses, while the static NoCrypt flag is shared by
 * every instance.
 */
using Lanravan.Lohn24.Changes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database
{
    public static class ReaderExtension
    {
        /// <summary>
        /// Reads a boolean column that may be blank. DBNull, or a value whose text is empty or
        /// whitespace, gives false, so a text cell holding " " comes back false instead of reaching
        /// GetBoolean. Any other value goes to GetBoolean, whose conversion rules belong to the
        /// concrete reader.
        /// </summary>
        public static bool GetNBoolean(this DbDataReader reader, int index)
        {
            // The || short-circuits, so the text check runs only on values that are not DBNull.
            if( reader.IsDBNull(index)
                || string.IsNullOrWhiteSpace(reader[index].ToString()) )
                return false;

            return reader.GetBoolean( index );
        }
    }

    public abstract class DatabaseBridge : IDisposable
    {
        #region inner types

        /// <summary>
        /// Names the category passed to SetLastChangeMade and GetLastChangeMade, so callers ask
        /// about one category at a time.
        /// </summary>
        public enum DbWatchType
        {
            Change, Attendance, AttendanceTime, DayAbsenceInfo
        }

        #endregion

        #region subclass

        /// <summary>
        /// Has a single member, and UsedDbType returns it unconditionally, so no caller can see
        /// another database type through this API.
        /// </summary>
        public enum SupportedDbTypes
        {
            SQLite
        }

        #endregion

        /// <summary>
        /// A constant, so derived classes can read this version number but never change it.
        /// </summary>
        protected const int DBVersion = 70;

        #region public methods

        public abstract int LastAvailableYear { get; }

        /// <summary>
        /// A static entry point that needs no instance. It hands the call to
        /// AdoNetSQLiteDB.GetLohnBuchalungsDBsImpl and returns that list directly, so discovering
        /// databases depends on that one derived class.
        /// </summary>
        public static LinkedList<DatabaseBridge> GetLohnBuchDBs()
        {
            return AdoNetSQLiteDB.GetLohnBuchalungsDBsImpl();
        }

        public static SupportedDbTypes UsedDbType()
        {
            return SupportedDbTypes.SQLite;
        }

        public abstract bool YearExists(int year);

        #endregion

        #region protected methods

        protected abstract string GetL24ID();

        #endregion

        #region protected fields

        /// <summary>
        /// Null until a derived class assigns it, because the base never fills it; code reading it
        /// must handle null.
        /// </summary>
        protected LinkedList<int> m_AvailableLohnYears = null;
        /// <summary>
        /// Slots for subclasses; both stay null until a derived class sets them.
        /// </summary>
        protected string m_Password = null;
        protected string m_UserName = null;

        #endregion

        #region public fields

        /// <summary>
        /// Static, so one assignment changes the setting for every DatabaseBridge in the process.
        /// It starts false.
        /// </summary>
        public static bool NoCrypt = false;

        #endregion

        #region public properties

        /// <summary>
        /// Calls GetMandant on every read and takes DisplayName from the result. Each access
        /// therefore costs whatever the implementation's lookup costs, and a null mandant ends in a
        /// NullReferenceException.
        /// </summary>
        public string Name { get { return GetMandant().DisplayName; } }

        /// <summary>
        /// A plain auto-property with no validation; it is null until a caller sets it.
        /// </summary>
        public string MandantPath { get; set; }
        #endregion

        #region Disposable stuff

        /// <summary>
        /// Each derived class supplies its own cleanup. The base's own way to close pooled
        /// connections is ResetCachedDBValues.
        /// </summary>
        public abstract void Dispose();

        #endregion

        #region abstract members

        #region non query
        public abstract bool CompaqSQLiteDB( string dbFile );
        public abstract void ProcessLohnData();
        #endregion

        #region mandant

        public abstract MandantOptions LoadMandantOptions();
        public abstract void SaveMandantOptions();

        #endregion

        #region user

        public abstract List<LoginUser> GetLoginUsers();
        public abstract List<User> GetUsers();
        public abstract void DeleteUser( User user );
        public abstract void SaveUser( User user );
        public abstract UserOptions LoadUserOptions( User user );

        public abstract string GetInitialSysPassword( string mandantID );
        public abstract string GetINIValue( string iniKey );

        #endregion

        /// <summary>
        /// No version is passed in. Derived classes can compare against DBVersion, a const whose
        /// value is compiled into each place that uses it.
        /// </summary>
        public abstract bool IsDBVersionUpToDate();
        public abstract bool ReorganizeDB();

        #region LohnDirekt related

        #region Lohn24

        public abstract LinkedList<int> GetAllLohnYears();

        #endregion Lohn24

        #endregion

        #region mandant

        public abstract Mandant GetMandant();

        public abstract List<int> GetAvailableLohnYears();

        public abstract void SetIdsAndCode( string officeID, string mandantID, string mandantCode );
        public abstract string GetOfficeID();
        public abstract string GetMandantID();
        public abstract string GetMandantCode();

        #endregion

        #region employee stuff

        /// <summary>
        /// Both overloads must assign version before returning, as C# requires of out parameters.
        /// Its nullable type lets an implementation report no version by returning null. The second
        /// overload also receives the BackgroundWorker that runs the load.
        /// </summary>
        public abstract List<Employee> GetEmployees( int year, out DateTime? version );
        public abstract List<Employee> GetEmployees( int year, out DateTime? version, BackgroundWorker worker );
        public abstract List<Employee> GetFreeEmployees();

        public abstract List<Employee> GetNewEmployees( int year, out DateTime? version );

        public abstract void SaveFreeEmployees( Employee empl );
        public abstract void DeleteFreeEmployees( Employee empl );

        public abstract void SaveEmployeeSettings( Employee empl );

        #endregion

        #region Verwaltung

        #region Lohn24

        public abstract void ChangeCustomerID( string newID );

        public abstract long GetSalaryIDFromInternalID( int persID );

        #endregion

        #endregion

        #region Change stuff

        public abstract LinkedList<Change> GetChanges( out DateTime? version );

        public abstract LinkedList<Change> GetDoneableChanges();

        public abstract LinkedList<Change> GetChangesForYear( int year, out DateTime? version );

        public abstract LinkedList<Change> GetChanges( bool includeDeleted );
        public abstract LinkedList<Change> GetChanges( bool includeDeleted, ChangeType changeType );

        /// <summary>
        /// Deletion comes as single and list overloads; the same pairing is repeated for bulk edit
        /// entries and payment marking, so a batch can be passed in one call.
        /// </summary>
        public abstract void DeleteChange( Change change );
        public abstract void DeleteChange( List<Change> changeList );

        public abstract void SaveChangeAsNew( Change change );
        public abstract void UpdateChange( Change change );

        #endregion

        #region more infos

        public abstract LinkedList<string> GetNationalities();
        public abstract LinkedList<string> GetNations();
        public abstract LinkedList<string> GetJobTitles();
        public abstract LinkedList<string> GetDepartments();
        public abstract List<string> GetStates();
        public abstract List<string> GetFamilyStates();
        public abstract List<string> GetConditions();

        public abstract Employee.Condition GetCondition( string name );

        /// <summary>
        /// SortedList keys must be unique and comparable. With the default comparer, a key type
        /// without IComparable makes insertion throw InvalidOperationException, and a duplicate key
        /// throws ArgumentException.
        /// </summary>
        public abstract SortedList<WorkingHours, object> GetWorkingHours( int id );
        public abstract SortedList<VacationPlan, object> GetVacationPlan( int id );
        /// <summary>
        /// Keyed by DayOfWeek, so the result holds at most seven entries, one int per weekday
        /// present.
        /// </summary>
        public abstract Dictionary<DayOfWeek, int> GetVacationDays( int id, int year );

        public abstract string GetKinderPflVData( Employee employee, int year );

        public abstract void SaveWorkingHours( IEnumerable<WorkingHours> list, int id );
        public abstract void SaveVacationPlan( IEnumerable<VacationPlan> list, int id );

        public abstract void SaveAttendance( int id, DateTime day, List<Attendance> newAttendanceList );

        public abstract void DeleteAbsence( int employeeID, Absence absence );

        public abstract void UpdateAbsenceValue( int employeeID, Absence absence );
        /// <summary>
        /// Because the list is keyed by DateTime, at most one Absence can be passed for each exact
        /// date-and-time value.
        /// </summary>
        public abstract void ReplaceAbsences( int employeeID, SortedList<DateTime, Absence> absenceList );

        #endregion

        #region UserOptions stuff

        public abstract void SaveCurrentUserOptions();
        public abstract void SaveUserOptions( User user );

        #endregion

        #region Kostenstellen, - traeger

        public abstract List<Kostenstelle> GetKostenstellen();
        public abstract List<Kostentraeger> GetKostentraeger();

        #endregion

        #region confession stuff

        public abstract List<string> GetConfessions();

        #endregion

        #region health insurance

        public abstract LinkedList<string> GetHealthInsurances();
        public abstract List<HealthInsurance> GetUsedHealthInsurances();

        #endregion

        #region employee group

        public abstract List<string> GetEmployeeGroups();

        #endregion

        #region Archiv

        public abstract List<TreeNode> GetAllArchivTreeNodes( bool filterUnallowed );
        public abstract List<TreeNode> GetAllArchivTreeNodes( bool filterUnallowed, BackgroundWorker worker );
        public abstract List<TreeNode> GetAllArchivTreeNodes( int year, bool filterUnallowed, BackgroundWorker worker );

        public abstract List<TreeNode> GetArchivTreeNodes( BackgroundWorker worker );
        public abstract void GetArchivSubNodes( int year, List<Employee> employees, TreeNode parent );
        public abstract void GetNextSubNodesForArchivTreeNode( int year, TreeNode node );
        public abstract void GetArchivFilesForArchivTreeNode( int year, TreeNode node );

        public abstract List<ArchivFile> GetArchivFiles( int year );
        public abstract List<ArchivFile> GetNewsArchivFiles( int year );
        public abstract List<ArchivFile> GetBuchungsbelegeFiles( );

        public abstract int GetNewsCount();
        public abstract void ArchivNewsFiles( List<ArchivFile> selectedArchivFiles );
        public abstract void UpdateNewsFiles( List<ArchivFile> selectedArchivFiles );

        public abstract string GetLastNewsArchivFileMonth();

        #endregion

        #region sending related

        public abstract string GetDBFileForSending();

        /// <summary>
        /// Returns two strings through out parameters, and every implementation must assign both.
        /// </summary>
        public abstract void GetSendableChangesStrings( out string sendPeriods, out string sendChangesCounts );

        public abstract List<Holiday> GetCustomHolidays();

        public abstract Dictionary<int, String> GetAllAvailableEmployees();
        public abstract Dictionary<int, String> GetAllAvailableEmployeesCurrentYear();

        public abstract void InserNewNewsFiles( Dictionary<int/*Year*/,List<int>/*ID's*/> listNewArchivFiles );

        #endregion

        #region Payment

        /// <summary>
        /// Results are grouped by ReceiverType; the second method takes year and month as separate
        /// ints.
        /// </summary>
        public abstract Dictionary<Payment.ReceiverType, List<Payment>> GetOpenPaymentsDictionary();
        public abstract Dictionary<Payment.ReceiverType, List<Payment>> GetPaymentsDictionary( int year, int month );

        public abstract void UpdatePayments( int iLohnYear );

        public abstract string[] GetDocumentsForPayment( Payment payment );

        #endregion

        #region Logging stuff

        /// <summary>
        /// start and end are nullable, so either bound can be passed as null. Every implementation
        /// must assign the bool out parameter.
        /// </summary>
        public abstract List<LogEntry> GetLog( DateTime? start, DateTime? end, List<ChangeType> changeTypes, LoginUser loginUser, UI.Archiv.ChangeAction action, out bool limitReached );

        #endregion

        #region Lanravan.Lohn24.Changes

        public abstract List<DoneChange> GetDoneChanges( int year );

        #endregion

        #region statistics

        public abstract List<ChangeStatistics> GetChangeStatistics();
        public abstract List<int> GetAvailableSendReceivableChangeYears();

        #endregion statistics

        #region period check

        public abstract bool IsPeriodeDone( DateTime date );

        #endregion

        #region check numbers...

        public abstract int GetLastCheckNumber( Mandant.BankAccount bankAccount );
        public abstract void SetLastCheckNumber( Mandant.BankAccount bankAccount, int number );

        #endregion

        #region Payment related

        /// <summary>
        /// These members take a dictionary of LinkedLists per ReceiverType, while the overloads
        /// below take a flat List. Callers holding grouped data can pass it without flattening.
        /// </summary>
        public abstract DataSet CreatePaymentDataSet( Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments );

        public abstract void MarkPaymentsAsPayed( Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments );
        public abstract void MarkPaymentsAsPayed( List<Payment> payments );
        public abstract void MarkPaymentsAsUnPayed( List<Payment> payments );

        public abstract void SavePaymentsAmount( Payment payment );

        public abstract void SavePaymentsPaymentType( Payment payment );

        public abstract void SavePaymentsBankAccount( Payment payment );

        #endregion

        #region outside lohn24 program change detection support

        /// <summary>
        /// Paired with GetLastChangeMade below; both take a DbWatchType, so setting and reading
        /// happen per category.
        /// </summary>
        public abstract void SetLastChangeMade( DbWatchType type );

        /// <summary>
        /// Gets the last change that was made.
        /// </summary>
        /// <param name="time">The time the change was made.</param>
        /// <param name="processName">Name of the process that made the change.</param>
        /// <param name="type">Which kind of change to look for.</param>
        public abstract void GetLastChangeMade( out DateTime? time, out string processName, DbWatchType type );

        #endregion

        #region Bulk edit dialog

        public abstract List<WageType> GetWageTypes();

        public abstract List<SalaryTemplate> GetSalaryTemplates();

        public abstract void UpdateTransferedBulkEditEntry( BulkEditEntry entry );

        public abstract void AddBulkEditEntry( BulkEditEntry entry );
        public abstract void AddBulkEditEntry( List<BulkEditEntry> entryList );

        public abstract void SaveBulkEditEntry( BulkEditEntry entry );

        public abstract void DeleteBulkEditEntry( BulkEditEntry entry );
        public abstract void DeleteBulkEditEntry( List<BulkEditEntry> entryList );

        public abstract List<BulkEditEntry> GetBulkEditEntries( int year, int month );

        /// <summary>
        /// Returns a nullable DateTime, so callers must handle null as a possible answer.
        /// </summary>
        public abstract DateTime? GetMonthWithUntransferedBulkEditEntries();

        public abstract List<WageType> GetProposedWageTypes( Employee employee );

        #endregion

        #region AttendanceTime

        /// <summary>
        /// Three bool flags pick options for one DataSet; the SollIst variant below takes only the
        /// employee list and the range.
        /// </summary>
        public abstract DataSet CreateAttendanceTimeDataSet( List<Employee> empList, DateTime from, DateTime to, bool withAbsence, bool hoursOnly, bool withHoliday );

        public abstract DataSet CreateAttendanceTimeDataSetSollIst( List<Employee> empList, DateTime from, DateTime to );

        public abstract LinkedList<AttendanceTime> GetAttendanceTimeForYear( int year, out DateTime? version );

        public abstract List<AttendanceTime> GetAttendanceTimeForCurrentYear ( int year );
        public abstract List<AttendanceTime> GetAttendanceTimeForCurrentMonth ( int year, int month );

        public abstract List<DayAbsenceInfo> GetAbsenceForCurrentYear( int year );
        public abstract List<DayAbsenceInfo> GetAbsenceForCurrentMonth ( int year, int month );

        public abstract Dictionary<string, AttendanceTime> GetBasicAttendanceForEmployee( Employee employee );

        /// <summary>
        /// Nested result: each outer int key holds a dictionary that maps a string key to a
        /// LinkedList of AttendanceTime entries.
        /// </summary>
        public abstract Dictionary<int, Dictionary<string, LinkedList<AttendanceTime>>> GetToSendAttendanceTime();

        public abstract void DeleteAttendanceTime( AttendanceTime time );

        public abstract void SaveAttendanceTimes( List<AttendanceTime> attendanceTimes );

        public abstract void SaveAttendanceTime( AttendanceTime time );
        public abstract void UpdateAttendanceTime( AttendanceTime time );
        public abstract void SaveBasicAttendance( AttendanceTime time, string day, Employee employee );

        public abstract void RemoveBasicAttendances( Employee employee );

        public abstract void SaveDayAbsenceInfo( DayAbsenceInfo info );

        public abstract void DeleteDayAbsenceInfo( DayAbsenceInfo info );

        public abstract LinkedList<DayAbsenceInfo> GetDayAbsenceInfoForYear( int year, out DateTime? version );

        public abstract void UpdateNotSendedAttendanceTime();

        public abstract void UpdateNotPrintedAttendanceTime( List<int> listAttendanceID );

        public abstract void SaveAttendanceTimeLog( AttendanceTime _time, string changeTypeText );

        #endregion

        #region Lohn24Direkt

        public abstract DateTime? GetLastLohn24DirektSended( int year );

        public abstract bool GetLohnDirektMandantVersand( int year );

        public abstract int GetDocCountOfArchivNode( TreeNode node, int year );
        #endregion

        #region Hotline
        public abstract void SaveHotlineInfo(HotlineInfo info);
        public abstract HotlineInfo GetHotlineInfo();
        #endregion

        #region LohnArchiv
        public abstract List<LohnArchivTreeNodes> GetLohnArchivTreeNodes( int year);
        #endregion

        #region Abwesenheiten aus LohnDATA

        public abstract bool UpdateAbsenceFromLohnDATA(int year);

        #endregion

        #region SQL helper methods

        /// <summary>
        /// Schema helpers take the DbConnection to use explicitly. The column for AlterTableAdd
        /// arrives as a pair of strings.
        /// </summary>
        public abstract void AlterTableAdd(DbConnection con, string table, Tuple<string, string> column);

        public abstract void AlterCreateTable(DbConnection con, string table);

        /// <summary>
        /// Receives the exception from a failed SQL call and returns a bool decision; how it
        /// decides is up to the derived class.
        /// </summary>
        public abstract bool RetryAfterSQLFailed( Exception exe );

        public abstract bool CheckIfColumnExits(string table, string column, DbConnection connection, string conKey);

        #endregion

        #endregion

        /// <summary>
        /// Protected and empty, so only derived classes can construct a bridge, and every field
        /// starts from its initializer.
        /// </summary>
        protected DatabaseBridge()
        {

        }

        /// <summary>
        /// A get-only virtual auto-property with no initializer that the empty constructor never
        /// assigns, so the base value is always null. A derived class must override it to supply a
        /// connection.
        /// </summary>
        protected virtual DbConnection Lohn24Con { get; }

        #region instance cache methods
        /// <summary>
        /// Maps a query string to a DbConnection. It starts null and the base never creates it, so
        /// whichever code fills it must create the dictionary first.
        /// </summary>
        protected Dictionary<string/*query*/, DbConnection> memoryConnectionPool = null;

        /// <summary>
        /// Closes each pooled connection, then drops the dictionary, so the next use must build a
        /// new one. With three entries it makes three Close calls and sets the field to null; a
        /// second call finds null and does nothing. If a Close throws, the loop stops and the field
        /// keeps the dictionary.
        /// </summary>
        public void ResetCachedDBValues()
        {
            if( memoryConnectionPool != null )
            {
                foreach( DbConnection con in memoryConnectionPool.Values )
                {
                    con.Close();
                }
                memoryConnectionPool = null;
            }
        }

        #endregion instance cache methods
    }
}
