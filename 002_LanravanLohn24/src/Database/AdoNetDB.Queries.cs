/*
 * Reads payroll data from several databases into domain objects and lists: changes, check numbers,
 * wage types, salary templates, bulk edit entries, attendance times and absences, hotline details
 * and archive groups. Each method opens a connection, builds an SQL text command, walks the reader
 * and fills objects through the shared typed getters such as GetInt32, GetStringNull and
 * GetDateTimeNull. Most queries go through OpenConnection with a fixed name, while wage types,
 * templates and archive groups use OpenKonstantenConnection or OpenLohnConnection. Some methods
 * build on others: GetProposedWageTypes filters the result of GetWageTypes, and the two year
 * loaders call GetLastChangeMade to report a version stamp. GetToSendAttendanceTime and
 * UpdateNotSendedAttendanceTime work as a pair around the Transfered flag.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database
{
    /// <summary>
    /// class for Ado.NET Behavior
    /// </summary>
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// returns a list with ChangeStatistics (what users have send how many changes per month)
        /// </summary>
        /// <returns>A list with ChangeStatistics</returns>
        public override List<ChangeStatistics> GetChangeStatistics()
        {
            // The list is filled in two passes, pending changes first and then sent ones, so a
            // period and user pair can carry both counts on one entry.
            List<ChangeStatistics> changeStatistics = new List<ChangeStatistics>();

            // The using blocks dispose the connection and the command after both readers are done,
            // so the two queries share one open connection.
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // First pass: rows that are neither sent nor deleted, counted per year, month and
                // creator, which become NewChanges.
                comm.CommandText = "SELECT YearValue, MonthValue, Creator, CreatorLogin, CreatorPersonID, Count(*) FROM Changes WHERE SendDate IS NULL AND DeleteDate IS NULL GROUP BY YearValue, MonthValue, Creator, CreatorLogin, CreatorPersonID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ChangeStatistics cs = new ChangeStatistics();
                        // Periode is built as year, a dash and a two digit month; a month value of
                        // 3 gives the suffix -03.
                        cs.Periode = string.Format("{0}-{1:00}", GetInt32(reader, 0), GetInt32(reader, 1));
                        cs.UserName = GetString(reader, 2);
                        cs.UserLogin = GetStringNull(reader, 3);
                        cs.UserPersonID = GetInt32Null(reader, 4);
                        cs.NewChanges = GetInt32(reader, 5);
                        changeStatistics.Add(cs);
                    }
                }

                // Second pass: rows that were sent but are neither received nor deleted, grouped
                // the same way, which become SendChanges.
                comm.CommandText = "SELECT YearValue, MonthValue, Creator, CreatorLogin, CreatorPersonID, Count(*) FROM Changes WHERE SendDate IS NOT NULL AND DeleteDate IS NULL AND ReceivedDate IS NULL GROUP BY YearValue, MonthValue, Creator, CreatorLogin, CreatorPersonID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ChangeStatistics cs = new ChangeStatistics();
                        cs.Periode = string.Format("{0}-{1:00}", GetInt32(reader, 0), GetInt32(reader, 1));
                        cs.UserName = GetString(reader, 2);
                        cs.UserLogin = GetStringNull(reader, 3);
                        cs.UserPersonID = GetInt32Null(reader, 4);
                        // IndexOf finds an entry from the first pass only if ChangeStatistics
                        // equality matches on these fields; otherwise a new entry that holds only
                        // SendChanges is appended.
                        int index = changeStatistics.IndexOf(cs);
                        if (index != -1)
                            changeStatistics[index].SendChanges = GetInt32(reader, 5);
                        else
                        {
                            cs.SendChanges = GetInt32(reader, 5);
                            changeStatistics.Add(cs);
                        }
                    }
                }
            }

            // Sorting uses the default comparison of ChangeStatistics, so the order depends on how
            // that type compares itself.
            changeStatistics.Sort();
            return changeStatistics;
        }

        /// <summary>
        /// Get the sendable changes as string
        /// </summary>
        /// <param name="sendPeriods">A list with periods separated with |</param>
        /// <param name="sendChangesCounts">A list with number of changes per period</param>
        public override void GetSendableChangesStrings(out string sendPeriods, out string sendChangesCounts)
        {
            // Both outputs start empty, so they stay empty strings when no period qualifies.
            sendPeriods = sendChangesCounts = "";
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {

                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Only unsent, undeleted changes in periods up to the current year and month are
                // counted, one row per period in ascending order, so the two output strings line
                // up position by position.
                comm.CommandText = "SELECT YearValue, MonthValue, Count(*) FROM Changes WHERE SendDate IS NULL AND DeleteDate IS NULL AND (YearValue < " + this.GetSqlInt32Null(Lohn24.Instance.CurrentYear) + " OR (YearValue == " + this.GetSqlInt32Null(Lohn24.Instance.CurrentYear) + " AND MonthValue <= " + this.GetSqlInt32Null(Lohn24.Instance.CurrentMonth) + ")) GROUP BY YearValue, MonthValue ORDER BY YearValue, MonthValue";

                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each period and each count gets a trailing separator; two periods with 5
                        // and 2 changes give counts "5|2|", and each period is written as year-MM
                        // followed by "|".
                        sendPeriods += string.Format("{0}-{1:00}|", GetInt32(reader, 0), GetInt32(reader, 1));
                        sendChangesCounts += GetInt32(reader, 2).ToString() + "|";
                    }
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Gets the last used check number for a specified bank account
        /// </summary>
        /// <param name="bankAccount">bank account (BankNumber and AccountNumber are not empty)</param>
        /// <returns>last check number (number higher than .Lanravan-Balance number field) or 0</returns>
        public override int GetLastCheckNumber(Mandant.BankAccount bankAccount)
        {
            // Returns 0 without a query when Util.Assert reports true for the check that both the
            // bank number and the account number are filled.
            if (Util.Assert(!string.IsNullOrEmpty(bankAccount.BankNumber) && !string.IsNullOrEmpty(bankAccount.AccountNumber)))
                return 0;

            int lastNumber = 0;
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // LIKE is used to match the bank and account numbers, so any wildcard characters
                // stored in the values take part in the match.
                comm.CommandText = "SELECT CheckNumber FROM CheckNumbers WHERE BankNumber LIKE " + this.GetSqlString(bankAccount.BankNumber) + " AND AccountNumber LIKE " + this.GetSqlString(bankAccount.AccountNumber);
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    // Only the first matching row is read; with no row the result stays 0.
                    if (reader.Read())
                        lastNumber = GetInt32(reader, 0);
                    reader.Close();
                }
            }

            // Stored numbers of 999999999 or more reset to 0, so a stored 999999999 gives 0 and
            // the caller's next number starts over.
            if (lastNumber >= 999999999)
                lastNumber = 0;

            return lastNumber;
        }

        /// <summary>
        /// Gets the last change made of a table
        /// </summary>
        /// <param name="time">returns the datetime from the last change made, if empty. the value is null</param>
        /// <param name="processName">returns the user which has made the last change, if empty. the value is null</param>
        /// <param name="type">Specifies the database type</param>
        public override void GetLastChangeMade(out DateTime? time, out string processName, DatabaseBridge.DbWatchType type)
        {
            // Both outputs are null when the table has no row for the requested type.
            processName = null;
            time = null;
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // The watch type is matched by its enum name text, so renaming an enum member
                // changes which row is found.
                comm.CommandText = "SELECT ProcessName, time FROM LastChangeMade WHERE type = " + this.GetSqlString(type.ToString());
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    // Only the first row is used if several rows share the same type.
                    if (reader.Read())
                    {
                        processName = GetString(reader, 0);
                        time = GetDateTime(reader, 1);
                    }
                }
            }
        }


        /// <summary>
        /// Gets all available (and not hidden) WageTypes
        /// </summary>
        /// <returns></returns>
        public override List<WageType> GetWageTypes()
        {
            List<WageType> wageArray = new List<WageType>();

            // Maps each standard wage type number to its first occurrence, so custom wage types
            // can take over the Type of the standard type they are based on.
            Dictionary<int, WageType> numberDict = new Dictionary<int, WageType>();

            DbConnection konstantenConn = this.OpenKonstantenConnection();
            // The MindestLohnRelevant column is selected only when it exists, which keeps the
            // query working on constant databases without it; when present it is result column 5.
            bool containMindestLohnRelevant = this.CheckIfColumnExits("Lohnarten", "MindestLohnRelevant", konstantenConn, "konstanten");
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = konstantenConn;
                comm.CommandType = System.Data.CommandType.Text;
                // Column order here fixes the indexes read below: Nummer 0, Beschreibung 1,
                // Funktion 2, Art 3, Eingabe_Prg 4 and the optional column 5.
                comm.CommandText = "SELECT Nummer, Beschreibung, Funktion, Art, Eingabe_Prg" + (containMindestLohnRelevant ? ", MindestLohnRelevant" : "") + " FROM Lohnarten";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Rows with number 0 are skipped and appear neither in the list nor in the
                        // lookup.
                        if (GetInt32(reader, 0) == 0)
                            continue;

                        WageType type = new WageType();
                        type.Number = GetInt32(reader, 0);
                        type.Description = GetString(reader, 1);
                        type.LongDescription = GetString(reader, 2);
                        // A unit of DM in any letter case is reported as EUR; any other unit text
                        // is kept as stored.
                        type.Unit = GetString(reader, 3).ToUpper() == "DM" ? "EUR" : GetString(reader, 3);
                        type.Type = GetInt32(reader, 4);
                        if (containMindestLohnRelevant)
                            type.MindestLohnRelevant = reader.GetBoolean(5);

                        // With duplicate numbers only the first row goes into the lookup, but
                        // every row is still added to the result list.
                        if (!numberDict.ContainsKey(type.Number))
                            numberDict.Add(type.Number, type);
                        wageArray.Add(type);
                    }
                    reader.Close();
                }
            }

            DbConnection lohnConn = this.OpenLohnConnection();
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = lohnConn;
                comm.CommandType = System.Data.CommandType.Text;
                // Custom wage types are read from the payroll connection and appended after all
                // standard ones, so the standard types always come first in the list.
                comm.CommandText = "SELECT Nummer, Beschreibung, Funktion, Art, Basis FROM eigene_Lohnarten";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        WageType type = new WageType();
                        type.Number = GetInt32(reader, 0);
                        type.Description = GetString(reader, 1);
                        type.LongDescription = GetString(reader, 2);
                        type.Unit = GetString(reader, 3).ToUpper() == "DM" ? "EUR" : GetString(reader, 3);
                        // Basis names the standard wage type whose Type is inherited; if that
                        // number isn't in the lookup (unknown, skipped as 0, or another custom
                        // type) Type becomes 0.
                        int baseNumber = GetInt32(reader, 4);
                        if (numberDict.ContainsKey(baseNumber))
                            type.Type = numberDict[baseNumber].Type;
                        else
                            type.Type = 0;
                        // Custom wage types never set MindestLohnRelevant, so they keep the
                        // default value of WageType.
                        wageArray.Add(type);
                    }
                    reader.Close();
                }
            }
            return wageArray;
        }


        /// <summary>
        /// Gets a list with SalaryTemplates
        /// </summary>
        /// <returns>list which contains SalaryTemplates</returns>
        public override List<SalaryTemplate> GetSalaryTemplates()
        {
            List<SalaryTemplate> salaryTemplates = new List<SalaryTemplate>();

            DbConnection lohnConn = this.OpenLohnConnection();
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = lohnConn;
                comm.CommandType = System.Data.CommandType.Text;
                comm.CommandText = "SELECT ID, Personal_ID, Lohnart_Nummer, Lohnart_Bezeichnung, Menge, DM_pro_Einheit, Einheit, Zu_Ab_Prozent, Zusammenfassen FROM Lohnjournal_Vorlage";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SalaryTemplate template = new SalaryTemplate();
                        template.ID = GetInt32(reader, 0);
                        template.EmployeeID = GetInt32(reader, 1);
                        template.WageType = GetInt32(reader, 2);
                        template.Description = GetString(reader, 3);
                        template.Count = GetDecimal(reader, 4);
                        // The stored amount is divided by 100, so a stored 1250 becomes an
                        // AmountPerUnit of 12.50.
                        template.AmountPerUnit = GetDecimal(reader, 5) / 100;
                        template.Unit = GetString(reader, 6);
                        template.AdditionPercentage = GetDecimal(reader, 7);
                        // GetBoolean is called directly, so a null Zusammenfassen value isn't
                        // turned into false here the way the nullable helpers would.
                        template.Cumulate = reader.GetBoolean(8);

                        salaryTemplates.Add(template);
                    }
                    reader.Close();
                }
            }

            return salaryTemplates;
        }

        /// <summary>
        /// Get the bulk edit entries for the specific year and month
        /// </summary>
        /// <param name="year">year where we want the bulk edit entries</param>
        /// <param name="month">month where we want the bulk edit entries</param>
        /// <returns>the bulk edit entries for the specific month</returns>
        public override List<BulkEditEntry> GetBulkEditEntries(int year, int month)
        {
            List<BulkEditEntry> bulkEditEntries = new List<BulkEditEntry>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Rows are filtered by month and year; the year and month on each entry come from
                // the parameters, not from the row.
                comm.CommandText = "SELECT ID, Creator, CreatorLogin, CreatorPersonID, CreationDate, TransferUser,TransferLogin, TransferPersonID, TransferDate, TransferChangeID, Employee, Date, WageType, Description, Count, Unit, AmountPerUnit, AdditionPercentage, KS, KT, Message, DocumentCount, FromImport FROM BulkEditEntry WHERE MonthValue = " + month.ToString() + " AND YearValue = " + year.ToString();
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        BulkEditEntry bEntry = new BulkEditEntry();
                        bEntry.ID = GetInt32(reader, 0);
                        bEntry.Year = year;
                        bEntry.Month = month;
                        bEntry.Creator = GetString(reader, 1);
                        bEntry.CreatorLogin = GetStringNull(reader, 2);
                        bEntry.CreatorPersonID = GetInt32Null(reader, 3);
                        bEntry.CreationDate = GetDateTime(reader, 4);
                        bEntry.TransferUser = GetStringNull(reader, 5);
                        bEntry.TransferLogin = GetStringNull(reader, 6);
                        bEntry.TransferPersonID = GetInt32Null(reader, 7);
                        bEntry.TransferDate = GetDateTimeNull(reader, 8);
                        bEntry.TransferChangeID = GetInt32Null(reader, 9);
                        bEntry.EmployeeID = GetInt32(reader, 10);
                        // EmployeeID keeps the raw number, while Employee is looked up through the
                        // Instance object and depends on what that lookup returns for the number.
                        bEntry.Employee = Lohn24.Instance.GetEmployee(GetInt32(reader, 10));
                        bEntry.Date = GetDateTime(reader, 11);
                        bEntry.WageType = GetInt32(reader, 12);
                        bEntry.Description = GetString(reader, 13);
                        bEntry.Count = GetDecimal(reader, 14);
                        bEntry.Unit = GetString(reader, 15);
                        bEntry.AmountPerUnit = GetDecimal(reader, 16);
                        bEntry.AdditionPercentage = GetDecimal(reader, 17);

                        // KS and KT are resolved only when their column is not null, so they keep
                        // their default value otherwise.
                        if (GetInt32Null(reader, 18).HasValue)
                            bEntry.KS = Lohn24.Instance.GetKostenstelle(GetInt32(reader, 18));
                        if (GetInt32Null(reader, 19).HasValue)
                            bEntry.KT = Lohn24.Instance.GetKostentraeger(GetInt32(reader, 19));
                        bEntry.Message = GetStringNull(reader, 20);
                        bEntry.DocumentCount = GetInt32(reader, 21);
                        // A null FromImport counts as false.
                        bEntry.FromImport = GetBoolNull(reader, 22) == true;

                        bulkEditEntries.Add(bEntry);
                    }
                    reader.Close();
                }
            }
            return bulkEditEntries;
        }

        /// <summary>
        /// Gets the last month where are not transfered bulkeditentries
        /// </summary>
        /// <returns>Returns a datetime with year and month if there are bulk edit entries in the database, else it is null</returns>
        public override DateTime? GetMonthWithUntransferedBulkEditEntries()
        {
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Ascending order makes the first row the earliest year and month that still has
                // an entry without a TransferDate.
                comm.CommandText = "SELECT YearValue, MonthValue FROM BulkEditEntry WHERE TransferDate IS NULL ORDER BY YearValue, MonthValue";
                using (DbDataReader reader = comm.ExecuteReader())
                    if (reader.Read())
                        return new DateTime(GetInt32(reader, 0), GetInt32(reader, 1), 1);
            }

            return null;
        }

        /// <summary>
        /// Gets the proposed wage types for an employee
        /// </summary>
        /// <param name="employee">Employee of which the proposed wage types shoul'd be gotten</param>
        /// <returns>A list with proposed wage types</returns>
        public override List<WageType> GetProposedWageTypes(Employee employee)
        {
            // An empty list is returned when Util.Assert reports true for the null check, and also
            // whenever employee is null, whatever Assert returned.
            if (Util.Assert(employee != null) || employee == null)
                return new List<WageType>();

            List<int> numbers = new List<int>();
            DbConnection lohnConn = this.OpenLohnConnection();
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = lohnConn;
                comm.CommandType = System.Data.CommandType.Text;
                // UNION merges the wage type numbers from the template table and the recurring
                // table and drops duplicates between them.
                comm.CommandText = "SELECT Lohnart_Nummer FROM Lohnjournal_Vorlage WHERE Personal_ID = " + employee.ID.ToString() + " UNION SELECT Lohnart_Nummer FROM Lohnjournal_wiederkehrend WHERE Personal_ID = " + employee.ID.ToString();
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                        numbers.Add(GetInt32(reader, 0));
                    reader.Close();
                }
            }
            List<WageType> wageTypes = new List<WageType>();
            // GetWageTypes reloads both catalogs on every call; the result keeps its order, and
            // every wage type whose number is in the set is kept, including custom types that
            // share a number.
            foreach (WageType type in GetWageTypes())
            {
                if (numbers.Contains(type.Number))
                    wageTypes.Add(type);
            }
            return wageTypes;
        }

        /// <summary>
        /// Gets a table with the basic attendance for a specified employee
        /// </summary>
        /// <param name="employee">Employee of which the basic attendence should be gotten</param>
        /// <returns>A table with day as key</returns>
        public override Dictionary<string, AttendanceTime> GetBasicAttendanceForEmployee(Employee employee)
        {
            Dictionary<string, AttendanceTime> atPerDay = new Dictionary<string, AttendanceTime>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // employee is used without a null check, so a null argument throws here.
                comm.CommandText = "SELECT EmployeeID, Day, StartTime1, EndTime1, StartTime2, EndTime2 FROM AttendanceBasicTime WHERE EmployeeID = " + employee.ID.ToString();
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AttendanceTime at = new AttendanceTime();
                        at.Employee_ID = GetInt32(reader, 0);
                        // FromTime comes from StartTime1 and ToTime from EndTime2, while the pause
                        // runs from EndTime1 to StartTime2, so the gap between the two time blocks
                        // is the pause.
                        at.FromTime = GetDateTime(reader, 2);
                        at.ToTime = GetDateTimeNull(reader, 5);
                        at.FromTimePause = GetDateTimeNull(reader, 3);
                        at.ToTimePause = GetDateTimeNull(reader, 4);
                        // The Day text is the key; Dictionary.Add throws when the same day appears
                        // twice for the employee or when Day is null.
                        atPerDay.Add(GetStringNull(reader, 1), at);
                    }
                    reader.Close();
                }
            }
            return atPerDay;
        }

        /// <summary>
        /// Gets the attendance times for a year
        /// </summary>
        /// <param name="year">Specifies the year where the attendance times should be gotten</param>
        /// <param name="version">Version of the table</param>
        /// <returns></returns>
        public override LinkedList<AttendanceTime> GetAttendanceTimeForYear(int year, out DateTime? version)
        {
            LinkedList<AttendanceTime> atList = new LinkedList<AttendanceTime>();
            string processName = null;
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // The range runs from the first to the last day of the year, both inclusive; the
                // rows come back in ID order.
                comm.CommandText = "SELECT ID, Employee_ID, DayAttendance, FromTime, ToTime, Hours, FromTimePause, ToTimePause, LunchHour, Transfered, Message, Printed, Activity, QuickEntry, DayEnded FROM AttendanceTime WHERE DayAttendance >= " + GetSqlDateTime(new DateTime(year, 1, 1)) + " AND DayAttendance <= " + GetSqlDateTime(new DateTime(year, 12, 31)) + " ORDER BY ID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AttendanceTime at = new AttendanceTime();
                        at.ID = GetInt32(reader, 0);
                        at.Employee_ID = GetInt32(reader, 1);
                        at.Day = GetDateTime(reader, 2);
                        at.FromTime = GetDateTime(reader, 3);
                        at.ToTime = GetDateTimeNull(reader, 4);
                        // Null Hours and LunchHour become 0.
                        at.Hour = GetDecimalNull(reader, 5) ?? 0;
                        at.FromTimePause = GetDateTimeNull(reader, 6);
                        at.ToTimePause = GetDateTimeNull(reader, 7);
                        at.LunchHour = GetDecimalNull(reader, 8) ?? 0;
                        at.Transfered = reader.GetBoolean(9);
                        at.Message = GetStringNull(reader, 10);
                        at.Printed = reader.GetBoolean(11);
                        // A null Activity falls back to the fixed text given here.
                        at.Activity = GetStringNull(reader, 12) ?? "Arbeit";
                        // QuickEntry and DayEnded are checked for null first, so a missing value
                        // reads as false instead of failing in GetBoolean.
                        at.QuickEntry = !reader.IsDBNull(13) && reader.GetBoolean(13);
                        at.DayEnded = !reader.IsDBNull(14) && reader.GetBoolean(14);

                        atList.AddLast(at);
                    }
                    reader.Close();
                }
            }
            // The version is read after the data, on its own connection, from the last change
            // recorded for attendance times; it is null when none is recorded.
            this.GetLastChangeMade(out version, out processName, DatabaseBridge.DbWatchType.AttendanceTime);
            return atList;
        }

        /// <summary>
        /// Get the absences of the specified year
        /// </summary>
        /// <param name="year">Specifies the year</param>
        /// <returns></returns>
        public override List<DayAbsenceInfo> GetAbsenceForCurrentYear(int year)
        {
            List<DayAbsenceInfo> daiList = new List<DayAbsenceInfo>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // An absence is included when its year range covers the requested year, so an
                // absence running from year Y-1 into Y is returned for both years.
                comm.CommandText = "SELECT Type, EmployeeID, StartDay, EndDay FromLohn FROM Absence WHERE (StartYear <= " + year.ToString() + " AND EndYear >= " + year.ToString() + ")";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DayAbsenceInfo dai = new DayAbsenceInfo();
                        dai.ID = GetInt32(reader, 0);
                        dai.EmployeeID = GetInt32(reader, 1);
                        // From and To take the start and end day of the absence.
                        dai.From = GetDateTime(reader, 2);
                        dai.To = GetDateTime(reader, 3);
                        daiList.Add(dai);
                    }
                    reader.Close();
                }
            }

            return daiList;
        }



        /// <summary>
        /// Get the absences of the specified month
        /// </summary>
        /// <param name="year">Specifies the year</param>
        /// <returns></returns>
        public override List<DayAbsenceInfo> GetAbsenceForCurrentMonth(int year, int month)
        {
            string strMonth;
            // The month is padded to two digits so it matches the two digit text that strftime
            // gives; month 3 becomes "03".
            if (month < 10)
                strMonth = "0" + month.ToString();
            else
                strMonth = month.ToString();

            List<DayAbsenceInfo> daiList = new List<DayAbsenceInfo>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Only the month of StartDay is compared, together with the year range, so an
                // absence that starts in an earlier month and runs into this one isn't returned.
                comm.CommandText = "SELECT Type, EmployeeID, StartDay, EndDay, StartDayPart, EndDayPart, strftime('%m', StartDay) as Month FROM Absence WHERE (StartYear <= " + year.ToString() + " AND EndYear >= " + year.ToString() + " AND Month = '" + strMonth + "')";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DayAbsenceInfo dai = new DayAbsenceInfo();
                        dai.ID = GetInt32(reader, 0);
                        dai.EmployeeID = GetInt32(reader, 1);
                        dai.From = GetDateTime(reader, 2);
                        dai.To = GetDateTime(reader, 3);
                        dai.StartDayPart = GetDecimal(reader, 4);
                        dai.EndDayPart = GetDecimal(reader, 5);
                        daiList.Add(dai);
                    }
                    reader.Close();
                }
            }

            return daiList;
        }

        /// <summary>
        /// Gets the attendance time for the current year
        /// </summary>
        /// <param name="year">current year</param>
        /// <returns>A list which contains the attendance times</returns>
        public override List<AttendanceTime> GetAttendanceTimeForCurrentYear(int year)
        {
            List<AttendanceTime> atList = new List<AttendanceTime>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Same range and mapping as GetAttendanceTimeForYear, but without QuickEntry,
                // DayEnded or a version, and the rows go into a List.
                comm.CommandText = "SELECT ID, Employee_ID, DayAttendance, FromTime, ToTime, Hours, FromTimePause, ToTimePause, LunchHour, Transfered, Message, Printed, Activity FROM AttendanceTime WHERE DayAttendance >= " + GetSqlDateTime(new DateTime(year, 1, 1)) + " AND DayAttendance <= " + GetSqlDateTime(new DateTime(year, 12, 31)) + " ORDER BY ID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AttendanceTime at = new AttendanceTime();
                        at.ID = GetInt32(reader, 0);
                        at.Employee_ID = GetInt32(reader, 1);
                        at.Day = GetDateTime(reader, 2);
                        at.FromTime = GetDateTime(reader, 3);
                        at.ToTime = GetDateTimeNull(reader, 4);
                        at.Hour = GetDecimalNull(reader, 5) ?? 0;
                        at.FromTimePause = GetDateTimeNull(reader, 6);
                        at.ToTimePause = GetDateTimeNull(reader, 7);
                        at.LunchHour = GetDecimalNull(reader, 8) ?? 0;
                        at.Transfered = reader.GetBoolean(9);
                        at.Message = GetStringNull(reader, 10);
                        at.Printed = reader.GetBoolean(11);
                        at.Activity = GetStringNull(reader, 12) ?? "Arbeit";

                        atList.Add(at);
                    }
                    reader.Close();
                }
            }
            return atList;
        }

        /// <summary>
        /// Gets the attendance time for the current month
        /// </summary>
        /// <param name="year">current year</param>
        /// <param name="month">current month</param>
        /// <returns>A list which contains the attendance times</returns>
        public override List<AttendanceTime> GetAttendanceTimeForCurrentMonth(int year, int month)
        {
            string strMonth;
            if (month < 10)
                strMonth = "0" + month.ToString();
            else
                strMonth = month.ToString();

            // Builds the month-year key that strftime('%m-%Y') gives; month 3 of year Y becomes
            // "03-Y".
            string monthStr = strMonth + "-" + year.ToString();


            List<AttendanceTime> atList = new List<AttendanceTime>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Rows are matched by formatting DayAttendance as text, so only rows whose stored
                // date strftime can parse are found.
                comm.CommandText = "SELECT ID, Employee_ID, DayAttendance, FromTime, ToTime, Hours, FromTimePause, ToTimePause, LunchHour, Transfered, Message, Printed, Activity FROM AttendanceTime WHERE strftime('%m-%Y',DayAttendance) = '" + monthStr + "' ORDER BY ID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AttendanceTime at = new AttendanceTime();
                        at.ID = GetInt32(reader, 0);
                        at.Employee_ID = GetInt32(reader, 1);
                        at.Day = GetDateTime(reader, 2);
                        at.FromTime = GetDateTime(reader, 3);
                        at.ToTime = GetDateTimeNull(reader, 4);
                        at.Hour = GetDecimalNull(reader, 5) ?? 0;
                        at.FromTimePause = GetDateTimeNull(reader, 6);
                        at.ToTimePause = GetDateTimeNull(reader, 7);
                        at.LunchHour = GetDecimalNull(reader, 8) ?? 0;
                        at.Transfered = reader.GetBoolean(9);
                        at.Message = GetStringNull(reader, 10);
                        at.Printed = reader.GetBoolean(11);
                        at.Activity = GetStringNull(reader, 12) ?? "Arbeit";

                        atList.Add(at);
                    }
                    reader.Close();
                }
            }
            return atList;
        }

        /// <summary>
        /// Gets all AttendanceTimes that are not transfered yet
        /// </summary>
        /// <returns>A dictionary with employeeId, with a other dictionary with year+month, with linkedlist with attendancetimes</returns>
        public override Dictionary<int, Dictionary<string, LinkedList<AttendanceTime>>> GetToSendAttendanceTime()
        {
            Dictionary<int, Dictionary<string, LinkedList<AttendanceTime>>> sendAttendanceTimesDict = new Dictionary<int, Dictionary<string, LinkedList<AttendanceTime>>>();
            LinkedList<AttendanceTime> attendanceTimes = new LinkedList<AttendanceTime>();
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Ascending day order carries over into each per-month list built below.
                comm.CommandText = "SELECT ID, Employee_ID, DayAttendance, Message FROM AttendanceTime WHERE Transfered = 0 ORDER BY DayAttendance";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AttendanceTime at = new AttendanceTime();
                        at.ID = GetInt32(reader, 0);
                        at.Employee_ID = GetInt32(reader, 1);
                        at.Day = GetDateTime(reader, 2);
                        at.Message = GetStringNull(reader, 3);
                        attendanceTimes.AddLast(at);
                    }
                    reader.Close();
                }
            }
            foreach (AttendanceTime at in attendanceTimes)
            {
                // The month key is the year followed by a two digit month, so month 3 of year Y
                // gives the key Y followed by "03".
                string yearMonth = at.Day.Year.ToString() + at.Day.Month.ToString("00");
                // An inner dictionary is created the first time an employee appears; after that
                // each entry is appended to its year-month list, which is created when first
                // needed.
                if (!sendAttendanceTimesDict.ContainsKey(at.Employee_ID))
                    sendAttendanceTimesDict.Add(at.Employee_ID, new Dictionary<string,LinkedList<AttendanceTime>>());
                if (sendAttendanceTimesDict.ContainsKey(at.Employee_ID))
                {
                    if (sendAttendanceTimesDict[at.Employee_ID].ContainsKey(yearMonth))
                        sendAttendanceTimesDict[at.Employee_ID][yearMonth].AddLast(at);
                    else
                    {
                        sendAttendanceTimesDict[at.Employee_ID].Add(yearMonth, new LinkedList<AttendanceTime>());
                        sendAttendanceTimesDict[at.Employee_ID][yearMonth].AddLast(at);
                    }
                }
            }

            return sendAttendanceTimesDict;
        }

        /// <summary>
        /// Get the DayAbsenceInfo for the current year
        /// </summary>
        /// <param name="year"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public override LinkedList<DayAbsenceInfo> GetDayAbsenceInfoForYear(int year, out DateTime? version)
        {
            LinkedList<DayAbsenceInfo> daiList = new LinkedList<DayAbsenceInfo>();
            string processName = null;
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Same yearly range as the attendance loader, but over the DayAbs column of
                // DayAbsenceInfo.
                comm.CommandText = "SELECT ID, Info, EmployeeID, DayAbs, FromTime, ToTime FROM DayAbsenceInfo WHERE DayAbs >= " + GetSqlDateTime(new DateTime(year, 1, 1)) + " AND DayAbs <= " + GetSqlDateTime(new DateTime(year, 12, 31)) + " ORDER BY ID";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DayAbsenceInfo dai = new DayAbsenceInfo();
                        dai.ID = GetInt32(reader, 0);
                        dai.Info = GetStringNull(reader, 1);
                        dai.EmployeeID = GetInt32(reader, 2);
                        dai.DayAbs = GetDateTime(reader, 3);
                        dai.From = GetDateTime(reader, 4);
                        dai.To = GetDateTime(reader, 5);

                        daiList.AddLast(dai);
                    }
                    reader.Close();
                }
            }
            // The version comes from the last recorded change for DayAbsenceInfo and is read after
            // the data.
            this.GetLastChangeMade(out version, out processName, DatabaseBridge.DbWatchType.DayAbsenceInfo);
            return daiList;
        }

        /// <summary>
        /// Changes the transfered status for all changes that are currently not transfered to transfered
        /// </summary>
        public override void UpdateNotSendedAttendanceTime()
        {
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                comm.CommandType = System.Data.CommandType.Text;
                // Every row still marked 0 at the time of the update is marked, including rows
                // written after GetToSendAttendanceTime read its list.
                comm.CommandText = "UPDATE AttendanceTime SET Transfered = 1 WHERE Transfered = 0";
                comm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the hotline info from the database
        /// </summary>
        /// <returns>The hotlina info or null if no info is in the database</returns>
        public override HotlineInfo GetHotlineInfo()
        {
            HotlineInfo hotlineInfoField = null;
            using (DbConnection conn = this.OpenConnection("lohn24"))
            using (DbCommand comm = this.GetNewCommandObject())
            {
                comm.Connection = conn;
                // Only the first row is read; with an empty table the method returns null.
                comm.CommandText = "SELECT Name1, Name2, Street, StreetNumber, City, Postcode, Phone, Mail, Bank, IBAN, BIC, AccountOwner, LANRAVANCustomerNumber FROM Hotline";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Indexing the reader and calling ToString turns a DBNull value into an
                        // empty string, so no field here is ever null.
                        hotlineInfoField = new HotlineInfo
                        {
                            Name1 = reader[0].ToString(),
                            Name2 = reader[1].ToString(),
                            Street = reader[2].ToString(),
                            StreetNumber = reader[3].ToString(),
                            City = reader[4].ToString(),
                            Postcode = reader[5].ToString(),
                            Phone = reader[6].ToString(),
                            Mail = reader[7].ToString(),
                            Bank = reader[8].ToString(),
                            IBAN = reader[9].ToString(),
                            BIC = reader[10].ToString(),
                            AccountOwner = reader[11].ToString(),
                            CustomerNumberHotline = reader[12].ToString()
                        };
                    }
                }
            }
            return hotlineInfoField;
        }

        /// <summary>
        /// Get Items to display as trees from lohnarchiv table
        /// </summary>
        /// <returns>the list of nodes to display to the treeview</returns>
        public override List<LohnArchivTreeNodes> GetLohnArchivTreeNodes(int year)
        {
            List<LohnArchivTreeNodes> archivPath = new List<LohnArchivTreeNodes>();

            // The connection is chosen by year; when none is returned for that year the empty list
            // comes back without a query.
            DbConnection lohnConn = this.OpenLohnConnection(year);
            if (lohnConn == null)
                return archivPath;
            using (DbCommand comm = this.GetNewCommandObject())
            {
                if (!this.GetAllLohnYears().Contains(year))
                    year = this.LastAvailableYear;
                comm.Connection = lohnConn;
                comm.CommandType = System.Data.CommandType.Text;
                // Only archive groups whose ID starts with "2." are loaded, and their Parent
                // values give the tree structure to the caller.
                comm.CommandText = "SELECT ID, Parent, Bezeichnung, DokErlaubt FROM Archivgruppen WHERE ID LIKE '2.%'";
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // ID, ParentID and Name become empty strings for null columns, while
                        // DocAllowed is read through ReaderExtension.GetNBoolean.
                        LohnArchivTreeNodes tvLeft = new LohnArchivTreeNodes { ID = reader[0].ToString(), ParentID = reader[1].ToString(), Name = reader[2].ToString(), DocAllowed = ReaderExtension.GetNBoolean(reader, 3) };
                        archivPath.Add(tvLeft);
                    }
                }
            }


            return archivPath;
        }
    }
}
