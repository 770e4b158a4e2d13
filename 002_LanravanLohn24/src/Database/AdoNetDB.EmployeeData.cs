/*
 * Loads an employee's per-month payroll records from a year's payroll database into an Employee
 * object, and answers other queries against the payroll, mandant and lohn24 databases. The private
 * Load methods all take a caller-supplied DbCommand on an open connection, overwrite its
 * CommandText and read every row for the employee's ID. Several of them set CurrentEmployeeMonth
 * from the row's Monat column before the other fields, so each row's values are assigned while its
 * own month is current. Most public methods obtain their own connection and command, and several
 * catch exceptions and fall back to an empty string, null, false or zero instead of throwing.
 */
using Lanravan;
using Lanravan.Lohn24;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.UI.Archiv;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database
{
    /// <summary>
    /// Datenbankschicht für alle ADO.NET unterstützenden Datenbanken(Elektr. Lohndaten, Mandantenadministration)
    /// </summary>
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        #region New Private Load-Methods
        /// <summary>
        /// Reads every Sozialversicherungsrelevante_Daten row for the employee. For each row it
        /// sets the month from Monat, then assigns employee type, health insurance and the four
        /// private insurance amounts. There is no ORDER BY, so rows are applied in the order the
        /// database returns them. The caller's command is reused and its CommandText replaced, so
        /// any earlier reader on it must already be closed.
        /// </summary>
        private void LoadSocialSecurityRelevantData(Employee newEmployee, DbCommand cmd)
        {
            // get data from "Sozialversicherungsrelevante Daten"
            cmd.CommandText = "SELECT Monat, Personal_Art_Status, Krankenkasse, Zusch_sse_Freiw_KV, Zusch_sse_Freiw_PV, KV_Beitrag_privat, PV_Beitrag_privat FROM Sozialversicherungsrelevante_Daten WHERE ID='" + newEmployee.ID.ToString() + "'";

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The integer in column 1 is mapped to the EmployeeType enum through
                    // GetEmployeeType rather than cast directly.
                    Employee.EmployeeType employeeTypeValue = this.GetEmployeeType(this.GetInt32(reader, 1));

                    newEmployee.CurrentEmployeeMonth = this.GetInt32(reader, 0);
                    newEmployee.Type = employeeTypeValue;
                    newEmployee.HealthInsurance = reader[2].ToString();

                    // Columns 3 to 6 are read with GetDecimalNull and stored as nullable values,
                    // while HealthInsurance above is taken as plain text via ToString.
                    newEmployee.PrivateHealthInsuranceBonus = this.GetDecimalNull(reader, 3);
                    newEmployee.PrivateNursingInsuranceBonus = this.GetDecimalNull(reader, 4);
                    newEmployee.PrivateHealthInsuranceBasis = this.GetDecimalNull(reader, 5);
                    newEmployee.PrivateNursingInsuranceBasis = this.GetDecimalNull(reader, 6);
                }
            }
        }

        /// <summary>
        /// Returns the KinderPflV text from the employee's row with the highest MONAT on the
        /// current payroll connection; ORDER BY MONAT DESC with LIMIT 1 picks that single row. With
        /// no matching row the result stays the empty string it starts as.
        /// </summary>
        public override string GetKinderPflVData(Employee employee, int currentYear)
        {
            string res = "";
            // Any exception, from opening the connection through reading, is caught and the value
            // read so far is returned, normally the empty string.
            try
            {
                DbConnection lohnConnection = this.OpenLohnConnection();
                using (DbCommand cmd = GetNewCommandObject())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = lohnConnection;

                    cmd.CommandText =
                        @"SELECT KinderPflV FROM Sozialversicherungsrelevante_Daten WHERE ID='" + employee.ID.ToString() +
                        "' ORDER BY MONAT DESC LIMIT 1";

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            res = reader[0].ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return res;
            }
            return res;
        }

        /// <summary>
        /// Loads the employee's Zustand rows ordered by their von date and groups them by Monat
        /// into one linked list per month. The schema checked is "lohn" followed by the year, so
        /// year 2020 gives "lohn2020". When that year's Zustand table has a Geloescht column, only
        /// rows with Geloescht = 0 are loaded; otherwise all rows are loaded.
        /// </summary>
        private void LoadConditions(Employee newEmployee, DbCommand cmd, int year)
        {
            if (CheckIfColumnExits("Zustand", "Geloescht", cmd.Connection, "lohn" + year.ToString()) == true)
            {
                cmd.CommandText = "SELECT Monat, von, Zustand FROM Zustand WHERE ID='" + newEmployee.ID.ToString() + "' AND Geloescht = 0 ORDER BY von";
            }
            else
            {
                cmd.CommandText = "SELECT Monat, von, Zustand FROM Zustand WHERE ID='" + newEmployee.ID.ToString() + "' ORDER BY von";
            }

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                // Because rows arrive sorted by von, each month's list keeps its conditions in
                // date order.
                Dictionary<int, LinkedList<Employee.Condition>> conditionsDictionary = new Dictionary<int, LinkedList<Employee.Condition>>();
                while (reader.Read())
                {
                    // The condition object is built from the text in column 2 via GetCondition,
                    // and its Date is then set from the von column.
                    Employee.Condition condition = GetCondition(reader[2].ToString());
                    condition.Date = GetDateTime(reader, 1);

                    int month = GetInt32(reader, 0);
                    // The first row for a month creates that month's list, and later rows for the
                    // same month append to it.
                    if (conditionsDictionary.ContainsKey(month) == true)
                    {
                        conditionsDictionary[month].AddLast(condition);
                    }
                    else
                    {
                        conditionsDictionary.Add(month, new LinkedList<Employee.Condition>());
                        conditionsDictionary[month].AddLast(condition);
                    }
                }
                reader.Close();

                foreach (KeyValuePair<int, LinkedList<Employee.Condition>> conditionkey in conditionsDictionary)
                {
                    int keyMonth = conditionkey.Key;
                    // Conditions stored under Monat 0 are treated as January, because month 0
                    // becomes 1 before the list is assigned. If both month 0 and month 1 exist,
                    // both lists are assigned under month 1. The one assigned last depends on
                    // Dictionary enumeration order, which is not guaranteed.
                    if (keyMonth == 0)
                    {
                        keyMonth = 1;
                    }

                    // The month is set before Conditions so that the list is assigned while that
                    // month is current.
                    newEmployee.CurrentEmployeeMonth = keyMonth;
                    newEmployee.Conditions = conditionkey.Value;
                }
            }
        }

        /// <summary>
        /// Reads Betriebsrelevante_Daten per month: entry and leave dates as nullable dates, plus
        /// department, job title and the deviating company number. Each row sets its month first.
        /// </summary>
        private void LoadBusinessRelevantData(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = "SELECT Eintritt, Austritt, Monat, Abteilung, Berufbezeichnung, Abweichende_Betriebsnr FROM Betriebsrelevante_Daten WHERE ID='" + newEmployee.ID.ToString() + "'";

            using (DbDataReader reader = cmd.ExecuteReader())
            {

                while (reader.Read())
                {
                    newEmployee.CurrentEmployeeMonth = GetInt32(reader, 2);
                    newEmployee.Entrance = GetDateTimeNull(reader, 0);
                    newEmployee.Leave = GetDateTimeNull(reader, 1);
                    newEmployee.Department = GetString(reader, 3);
                    newEmployee.JobTitle = GetString(reader, 4);
                    newEmployee.CompanyNumber = GetString(reader, 5);
                }
            }
        }

        /// <summary>
        /// Unlike the other loaders, this one does not set the employee's month. For each row it
        /// calls SetCurrentMonth on the shared Lohn24.Instance with the row's Monat and then sets
        /// PersonGroupKey, so the call touches application-wide state, not only this employee.
        /// </summary>
        private void LoadInsuranceRelevantData(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = "SELECT Monat, Personengruppe FROM Sozialversicherungsrelevante_Daten WHERE ID='" + newEmployee.ID.ToString() + "'";

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Lohn24.Instance.SetCurrentMonth(GetInt32(reader, 0), true);
                    newEmployee.PersonGroupKey = GetString(reader, 1);
                }
            }
        }

        /// <summary>
        /// Loads payroll journal entries in two passes. The first reads Lohnjournal left-joined to
        /// Lohnjournal_Wiederkehrend on both the recurring ID and the employee ID, so non-recurring
        /// entries are kept too. Each row is appended as a SalaryDummy to the list for its month.
        /// The second pass queries KSTLohndatenaufteilung for every entry, and it runs only after
        /// the first reader is disposed because both passes share one command and connection.
        /// </summary>
        private void LoadSalaries(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = "SELECT Lohnjournal.Monat, Lohnjournal.DM_pro_Einheit, Lohnjournal.Menge, Lohnjournal.Personal_ID, Lohnjournal.Zu_Ab_Prozent, Lohnjournal.Hinweis, Lohnjournal.ID, Lohnjournal_Wiederkehrend.Zeitpunkt, Lohnjournal.Lohnart_Nummer, Lohnjournal.Lohnart_Bezeichnung, Lohnjournal.Einheit FROM Lohnjournal LEFT JOIN Lohnjournal_Wiederkehrend ON (Lohnjournal.Wiederkehrend_id = Lohnjournal_Wiederkehrend.ID AND Lohnjournal.Personal_ID = Lohnjournal_wiederkehrend.Personal_ID) WHERE Lohnjournal.Personal_ID='" + newEmployee.ID.ToString() + "'";

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    SalaryDummy salaryDummy = new SalaryDummy(newEmployee.Year, this.GetInt32(reader, 0));

                    // DM_pro_Einheit is stored as an integer number of hundredths, so a stored
                    // 1250 becomes 12.50m. Count and AdditionalPercent are taken as decimals
                    // without scaling.
                    salaryDummy.AmountPerUnit = new decimal?((decimal)this.GetInt32(reader, 1) / 100M);
                    salaryDummy.Count = new decimal?(this.GetDecimal(reader, 2));
                    salaryDummy.EmployeeID = new int?(this.GetInt32(reader, 3));
                    salaryDummy.AdditionalPercent = new decimal?(this.GetDecimal(reader, 4));
                    salaryDummy.Message = reader[5].ToString();
                    salaryDummy.PaymentID = this.GetInt32(reader, 6);
                    // Recurring is taken from the Zeitpunkt column of the joined recurring row.
                    salaryDummy.Recurring = this.GetInt32(reader, 7);
                    salaryDummy.WageType = new int?(GetInt32(reader, 8));
                    salaryDummy.WageTypeDescription = reader[9].ToString();
                    salaryDummy.Unit = reader[10].ToString();
                    // Monat is used as a one-based index into Salaries, so Monat 3 appends to the
                    // list at index 2.
                    newEmployee.Salaries[GetInt32(reader, 0) - 1].AddLast(salaryDummy);
                }
            }

            foreach (LinkedList<SalaryDummy> list in newEmployee.Salaries)
            {
                foreach (SalaryDummy sal in list)
                {
                    // Runs one query per salary entry, matched on the entry's PaymentID, Month and
                    // EmployeeID, so an employee with 40 entries causes 40 queries.
                    cmd.CommandText = "SELECT KST, KT, Betrag FROM KSTLohndatenaufteilung WHERE Lohnart_ID=" + sal.PaymentID + " AND Monat = " + sal.Month + " AND Personal_ID = " + sal.EmployeeID;
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        List<KSKTPartitionAbsolute> ksktList = new List<KSKTPartitionAbsolute>();
                        while (reader.Read())
                        {
                            KSKTPartitionAbsolute kskt = new KSKTPartitionAbsolute();
                            // KST and KT are stored as text. Each is parsed to an integer and
                            // resolved through Lohn24.Instance only when the parse yields a value;
                            // otherwise the field keeps its default.
                            if (GetInt32NullFromString(reader, 0).HasValue == true)
                            {
                                kskt.KS = Lohn24.Instance.GetKostenstelle(GetInt32FromString(reader, 0));
                            }

                            if (GetInt32NullFromString(reader, 1).HasValue == true)
                            {
                                kskt.KT = Lohn24.Instance.GetKostentraeger(GetInt32FromString(reader, 1));
                            }

                            if (GetDecimalNull(reader, 2).HasValue == true)
                            {
                                // Betrag is scaled like AmountPerUnit, so a stored 5000 becomes
                                // 50.00m.
                                kskt.Amount = this.GetDecimal(reader, 2) / 100M;
                            }

                            // A row is added even when all three of its columns were empty.
                            ksktList.Add(kskt);
                        }

                        // KsKt is replaced on every entry, with an empty list when no rows match.
                        sal.KsKt = ksktList;
                    }
                }
            }
        }

        /// <summary>
        /// Loads payout data per month: alternative recipient, city, transfer reason, bank, bank
        /// code, account, payout type and, where the table has them, IBAN and BIC.
        /// </summary>
        private void LoadPaymentData(Employee newEmployee, DbCommand cmd, int year)
        {
            cmd.CommandText = "SELECT AbwEmpf_ngerName, AbwEmpf_ngerOrt, Verwendungszweck1, an_Bank, an_BLZ, an_Konto, Auszahlungsart, Monat, IBAN, BIC FROM Auszahlungsdaten WHERE ID='" + newEmployee.ID.ToString() + "'";

            // When the year's Auszahlungsdaten table has no IBAN column, the text ", IBAN, BIC" is
            // cut from the select list so the query still runs on that table. This depends on that
            // exact substring appearing in the SELECT above.
            if (CheckIfColumnExits("Auszahlungsdaten", "IBAN", cmd.Connection, "lohn" + year.ToString()) == true)
            {
                cmd.ExecuteNonQuery();
            }
            else
            {
                cmd.CommandText = cmd.CommandText.Replace(", IBAN, BIC", "");
            }


            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    newEmployee.CurrentEmployeeMonth = GetInt32(reader, 7);
                    newEmployee.BankReceiver = reader[0].ToString();
                    newEmployee.BankCity = reader[1].ToString();
                    newEmployee.BankTransferReason = reader[2].ToString();
                    newEmployee.BankName = reader[3].ToString();
                    newEmployee.BankCode = reader[4].ToString();
                    newEmployee.BankAccountNumber = reader[5].ToString();
                    // The integer is cast directly to PaymentTypeEnum. C# accepts a number with no
                    // matching enum member, which then simply has no name.
                    newEmployee.PaymentTypeValue = (Employee.PaymentTypeEnum)GetInt32(reader, 6);

                    // FieldCount is 10 when IBAN and BIC were selected and 8 without them, so this
                    // test tells which form of the query ran.
                    if (reader.FieldCount > 8)
                    {
                        newEmployee.BankIBAN = reader[8].ToString();
                        newEmployee.BankBIC = reader[9].ToString();
                    }
                }
            }
        }



        /// <summary>
        /// Reads Sonstige_Daten per month, setting the month first. Abrechnungstext goes into
        /// SalaryPaymentText and Text_wiederkehrend is read as a boolean.
        /// </summary>
        private void LoadMiscellaneousData(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = @"SELECT Monat, Abrechnungstext, Text_wiederkehrend FROM Sonstige_Daten WHERE ID='" + newEmployee.ID.ToString() + "'";

            using (DbDataReader reader = cmd.ExecuteReader())
            {

                while (reader.Read())
                {
                    newEmployee.CurrentEmployeeMonth = GetInt32(reader, 0);
                    newEmployee.SalaryPaymentText = reader[1].ToString();
                    newEmployee.SalaryPaymentTextIsRecurring = reader.GetBoolean(2);
                }
            }
        }

        /// <summary>
        /// Loads the absences whose StartYear to EndYear range includes the given year; for
        /// example, an absence running from year - 1 to year is included. The absence query runs on
        /// the caller's command. The per-absence document query uses its own command on a separate
        /// lohn24 connection, since the absence reader stays open while document rows are read.
        /// Absences are stored in a SortedList keyed by start time, so AbsenceList comes out
        /// ordered by start.
        /// </summary>
        private void LoadAbsence(Employee newEmployee, int year, DbCommand cmd)
        {
            using (DbConnection connLocal = this.OpenConnection("lohn24"))
            {
                using (DbCommand cmdLocal = this.GetNewCommandObject())
                {
                    cmdLocal.Connection = connLocal;
                    cmdLocal.CommandType = CommandType.Text;

                    cmd.CommandText = "SELECT Type, StartDay, StartDayPart, EndDay, EndDayPart, Memo, Title, Color, Value, FirstDayAtWorkIllness, AbsenceState, FromLohn FROM Absence WHERE EmployeeID = '" + newEmployee.ID.ToString() + "' AND (StartYear <= " + year.ToString() + " AND EndYear >= " + year.ToString() + ")";
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {

                        SortedList<DateTime, Absence> absenceList = new SortedList<DateTime, Absence>();
                        while (reader.Read())
                        {
                            List<string> DocumentList = new List<string>();
                            // Documents are matched on employee, absence type, start day and start
                            // day part. The day and part are turned into SQL literals by
                            // GetSqlDateTimeNull and GetSqlDecimalNull.
                            cmdLocal.CommandText = "SELECT FileName FROM AbsenceDocument WHERE EmployeeID=" + newEmployee.ID.ToString() + " AND Type=" + this.GetInt32(reader, 0).ToString() + " AND StartDay=" + this.GetSqlDateTimeNull(new DateTime?(this.GetDateTime(reader, 1))) + " AND StartDayPart=" + this.GetSqlDecimalNull(new decimal?(this.GetDecimal(reader, 2)));

                            using (DbDataReader localReader = cmdLocal.ExecuteReader())
                            {

                                while (localReader.Read())
                                {
                                    DocumentList.Add(GetString(localReader, 0));
                                }
                            }

                            Absence absence = new Absence((AbsenceType)this.GetInt32(reader, 0), this.GetDateTime(reader, 1), this.GetDecimal(reader, 2), this.GetDateTime(reader, 3), this.GetDecimal(reader, 4), this.GetDecimalNull(reader, 8), DocumentList);
                            // A NULL FromLohn becomes false through GetValueOrDefault.
                            absence.FromLohn = this.GetBoolNull(reader, 11).GetValueOrDefault();

                            absence.Memo = reader[5].ToString();
                            absence.CustomTitle = reader[6].ToString();

                            // LohnAbsenceState is set only when column 10 is not NULL; otherwise
                            // it keeps whatever the Absence constructor left.
                            if (!(reader.IsDBNull(10)))
                            {
                                absence.LohnAbsenceState = reader[10].ToString();
                            }

                            // Color holds an HTML color string such as "#FF0000", which
                            // ColorTranslator.FromHtml turns into red. A NULL column gives an
                            // empty string via ToString, so CustomColor stays unset.
                            if (string.IsNullOrEmpty(reader[7].ToString()) == false)
                            {
                                absence.CustomColor = new Color?(ColorTranslator.FromHtml(reader[7].ToString()));
                            }

                            // Any failure reading column 9, such as a NULL value, falls back to
                            // false.
                            try
                            {
                                absence.FirstDayAtWorkIllness = reader.GetBoolean(9);
                            }
                            catch
                            {
                                absence.FirstDayAtWorkIllness = false;
                            }

                            // The key is StartDay plus StartDayPart times 60 minutes, so
                            // StartDayPart 0.5 gives StartDay plus 30 minutes. SortedList.Add
                            // throws ArgumentException on a duplicate key, so two absences with
                            // the same start day and part cannot both be added.
                            absenceList.Add(absence.StartDay.AddMinutes((int)(60m * absence.StartDayPart)), absence);
                        }

                        // The list is replaced rather than merged, and it is empty when no absence
                        // matches.
                        newEmployee.AbsenceList = absenceList;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the year's attendance rows into a dictionary of per-day lists. The first row seen
        /// for a day creates that day's entry, but it goes into the list only when hour, start or
        /// end is non-zero; later rows for the same day are always added. For example, rows (0,0,0)
        /// then (8,0,0) leave only the second, and a lone all-zero row leaves the day as a key with
        /// an empty list.
        /// </summary>
        private void LoadAttendancies(Employee newEmployee, int year, DbCommand cmd)
        {
            cmd.CommandText = "SELECT DayValue, HourValue, StartValue, EndValue FROM Attendance WHERE ID='" + newEmployee.ID.ToString() + "' AND YearValue=" + year.ToString();

            using (DbDataReader reader = cmd.ExecuteReader())
            {
                Dictionary<DateTime, List<Attendance>> attendances = new Dictionary<DateTime, List<Attendance>>();

                while (reader.Read())
                {
                    DateTime day = this.GetDateTime(reader, 0);
                    Attendance attendance = new Attendance(day, this.GetInt32(reader, 1), this.GetInt32(reader, 2), this.GetInt32(reader, 3));
                    if (attendances.ContainsKey(day))
                    {
                        attendances[day].Add(attendance);
                    }
                    else
                    {
                        List<Attendance> list = new List<Attendance>();
                        if (attendance.Hour != 0 || attendance.Start != 0 || attendance.End != 0)
                        {
                            list.Add(attendance);
                        }

                        attendances[day] = list;
                    }
                }

                // AttendanceList is replaced as a whole by the dictionary built above.
                newEmployee.AttendanceList = attendances;
            }
        }
        #endregion

        /// <summary>
        /// Builds an ID-to-label map over all available payroll years, visiting
        /// m_AvailableLohnYears in its own order and each year's rows ordered by Monat. An existing
        /// ID is removed and added again, so the label from the last row read wins: the latest
        /// month within a year, and the last year visited overall. Labels look like "[Lohnnummer]
        /// Name, Vorname", so Lohnnummer 1001 gives a label starting "[1001] ".
        /// </summary>
        public override Dictionary<int, string> GetAllAvailableEmployees()
        {
            Dictionary<int, string> allEmployees = new Dictionary<int, string>();

            foreach (int year in m_AvailableLohnYears)
            {
                DbConnection LohnConnection = this.OpenLohnConnection(year);
                using (DbCommand cmd = GetNewCommandObject())
                {
                    cmd.Connection = LohnConnection;
                    cmd.CommandType = CommandType.Text;

                    cmd.CommandText = "SELECT ID, Lohnnummer, Name, Vorname FROM Angaben_zur_Person ORDER BY Monat";

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Removing and then adding has the same effect as assigning through
                            // the indexer: the newer row replaces the older label.
                            if (allEmployees.ContainsKey(GetInt32(reader, 0)) == true)
                            {
                                allEmployees.Remove(GetInt32(reader, 0));
                            }
                            allEmployees.Add(GetInt32(reader, 0), "[" + reader[1] + "] " + reader[2] + ", " + reader[3]);
                        }
                    }
                }
            }
            return allEmployees;
        }

        /// <summary>
        /// Works like GetAllAvailableEmployees but only on the current payroll connection, so each
        /// ID keeps the label from its highest-Monat row.
        /// </summary>
        public override Dictionary<int, string> GetAllAvailableEmployeesCurrentYear()
        {
            Dictionary<int, string> allEmployees = new Dictionary<int, string>();

            DbConnection LohnConnection = this.OpenLohnConnection();
            using (DbCommand cmd = GetNewCommandObject())
            {
                cmd.Connection = LohnConnection;
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "SELECT ID, Lohnnummer, Name, Vorname FROM Angaben_zur_Person ORDER BY Monat";

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (allEmployees.ContainsKey(GetInt32(reader, 0)) == true)
                        {
                            allEmployees.Remove(GetInt32(reader, 0));
                        }
                        allEmployees.Add(GetInt32(reader, 0), "[" + reader[1] + "] " + reader[2] + ", " + reader[3]);
                    }
                }
            }
            return allEmployees;
        }

        /// <summary>
        /// Turns changes into log entries, one per recorded event, so a change can yield up to four
        /// entries: creation, sending, receipt and deletion. An entry is produced only if its event
        /// is requested in action, its date is present where nullable, and CheckLogEntyCriterias
        /// accepts its date, user and type against the filters. Changes the current user has no
        /// right to are skipped, and the result is sorted with LogEntry's default ordering.
        /// </summary>
        public override List<LogEntry> GetLog(DateTime? start, DateTime? end, List<ChangeType> changeTypes, LoginUser loginUser, ChangeAction action, out bool limitReached)
        {
            List<LogEntry> logData = new List<LogEntry>();

            DateTime? LatestPeriode;
            LinkedList<Change> changeList = this.GetChanges(true, -1, start, end, changeTypes, loginUser, out LatestPeriode,
                                                            false);

            // limitReached is true from 501 changes upward. It counts the raw result of
            // GetChanges, before the rights and criteria checks.
            limitReached = changeList.Count > 500;

            foreach (Change ch in changeList)
            {
                if (ch.CurrentUserHasRight() == false)
                {
                    continue;
                }

                // action is tested as a bit set, so Create | Delete produces only creation and
                // deletion entries.
                if ((action & ChangeAction.Create) == ChangeAction.Create)
                {
                    if (CheckLogEntyCriterias(ch.CreationDate, ch.CreatorLogin, ch.CreatorPersonID, ch.Type, start, end, changeTypes, loginUser))
                    {
                        LogEntry entry = new LogEntry();
                        entry.Change = ch;
                        entry.Time = ch.CreationDate;
                        entry.User = ch.Creator;
                        entry.LogAction = LogAction.Create;
                        logData.Add(entry);
                    }
                }
                if ((action & ChangeAction.Send) == ChangeAction.Send)
                {
                    if (ch.SendDate.HasValue == true)
                    {
                        if (CheckLogEntyCriterias(ch.SendDate.Value, ch.SenderLogin, ch.SenderPersonID, ch.Type, start, end, changeTypes, loginUser))
                        {
                            LogEntry entry = new LogEntry();
                            entry.Change = ch;
                            entry.Time = ch.SendDate.Value;
                            entry.User = ch.Sender;
                            entry.LogAction = LogAction.Send;
                            logData.Add(entry);
                        }
                    }
                }
                if ((action & ChangeAction.Receive) == ChangeAction.Receive)
                {
                    if (ch.ReceivedDate.HasValue == true)
                    {
                        if (CheckLogEntyCriterias(ch.ReceivedDate.Value, ch.ReceiverLogin, ch.ReceiverPersonID, ch.Type, start, end, changeTypes, loginUser))
                        {
                            LogEntry entry = new LogEntry();
                            entry.Change = ch;
                            entry.Time = ch.ReceivedDate.Value;
                            entry.User = ch.Receiver;
                            entry.LogAction = LogAction.Receive;
                            logData.Add(entry);
                        }
                    }
                }
                if ((action & ChangeAction.Delete) == ChangeAction.Delete)
                {
                    if (ch.DeleteDate.HasValue == true)
                    {
                        if (CheckLogEntyCriterias(ch.DeleteDate.Value, ch.DeleterLogin, ch.DeleterPersonID, ch.Type, start, end, changeTypes, loginUser))
                        {
                            LogEntry entry = new LogEntry();
                            entry.Change = ch;
                            entry.Time = ch.DeleteDate.Value;
                            entry.User = ch.Deleter;
                            entry.LogAction = LogAction.Delete;
                            logData.Add(entry);
                        }
                    }
                }
            }
            logData.Sort();
            return logData;
        }

        /// <summary>
        /// Returns the D24_Changes rows that have a DoneDate and the current mandant's FilialID,
        /// excluding Type 38. If the year has no payroll connection, the empty list is returned
        /// without querying.
        /// </summary>
        public override List<DoneChange> GetDoneChanges(int year)
        {
            List<DoneChange> doneChanges = new List<DoneChange>();
            DbConnection LohnConnection = this.OpenLohnConnection(year);

            if (LohnConnection == null)
            {
                return doneChanges;
            }

            using (DbCommand cmd = this.GetNewCommandObject())
            {
                cmd.Connection = LohnConnection;
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "SELECT ID, Type, CreationDate, LohnUser, DoneDate FROM D24_Changes WHERE DoneDate IS NOT NULL AND FilialID = " + this.GetSqlInt32Null(Lohn24.Instance.MandantIntID) + " AND Type != 38";

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DoneChange done = new DoneChange();
                        done.ID = this.GetInt32(reader, 0);
                        done.Type = this.GetInt32(reader, 1);
                        done.CreationDate = this.GetDateTime(reader, 2);
                        done.LohnUser = this.GetString(reader, 3);
                        done.DoneDate = this.GetDateTime(reader, 4);
                        doneChanges.Add(done);
                    }
                }
            }

            return doneChanges;
        }

        /// <summary>
        /// Returns true only when the 'KK-Beitragsnachweis gedruckt' job is recorded in
        /// erledigungen, joined to firmenangaben by Nummer, for both the month of date and the
        /// month after it. AddMonths carries over the year, so a December date also checks January
        /// of the next year. Any exception is logged via Util.LogException and the result is false.
        /// </summary>
        public override bool IsPeriodeDone(DateTime date)
        {
            DbConnection MandantConnection = this.OpenMandantConnection();
            using (DbCommand cmd = this.GetNewCommandObject())
            {
                try
                {
                    cmd.Connection = MandantConnection;
                    cmd.CommandType = CommandType.Text;

                    cmd.CommandText = "SELECT DISTINCT er.Jahr, er.Monat FROM erledigungen er JOIN firmenangaben fa ON er.Nummer == fa.Nummer WHERE er.Job = 'KK-Beitragsnachweis gedruckt' AND er.Jahr = " + GetSqlInt32Null(date.Year) + " AND er.Monat = " + GetSqlInt32Null(date.Month) + " ORDER BY er.Jahr, er.Monat";

                    bool firstDone = false;
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            firstDone = true;
                        }
                    }

                    // When the first month is not done, the second query is skipped.
                    if (firstDone == false)
                    {
                        return false;
                    }

                    bool secondDone = false;
                    DateTime secondDate = date.AddMonths(1);

                    cmd.CommandText = "SELECT DISTINCT er.Jahr, er.Monat FROM erledigungen er JOIN firmenangaben fa ON er.Nummer == fa.Nummer WHERE er.Job = 'KK-Beitragsnachweis gedruckt' AND er.Jahr = " + GetSqlInt32Null(secondDate.Year) + " AND er.Monat = " + GetSqlInt32Null(secondDate.Month);
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            secondDone = true;
                        }
                    }

                    if (firstDone && secondDone)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Util.LogException(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the INI entry mandant.d24lastexportlohndirekt, whose value is expected as two
        /// parts separated by '|'. The parts are joined with a space and parsed by DateTime.Parse
        /// using the current culture. A missing row, a value without '|', or an unparsable value
        /// gives null.
        /// </summary>
        public override DateTime? GetLastLohn24DirektSended(int year)
        {
            DbConnection LohnConnection = this.OpenLohnConnection(year);
            using (DbCommand cmd = this.GetNewCommandObject())
            {
                cmd.Connection = LohnConnection;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT IniValue FROM INI WHERE IniKey == 'mandant.d24lastexportlohndirekt'";

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        if (reader.Read() == true)
                        {
                            string ret = reader[0].ToString();

                            return DateTime.Parse(ret.Split(new char[] { '|' })[0] + " " + ret.Split(new char[] { '|' })[1]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Reads the INI entry mandant.d24direktversandmandant. Any value other than the text "0"
        /// counts as true, including NULL, whose ToString is empty. No row, or an exception while
        /// reading, gives false.
        /// </summary>
        public override bool GetLohnDirektMandantVersand(int year)
        {
            DbConnection LohnConnection = this.OpenLohnConnection(year);
            using (DbCommand cmd = this.GetNewCommandObject())
            {
                cmd.Connection = LohnConnection;
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT IniValue FROM INI WHERE IniKey == 'mandant.d24direktversandmandant'";

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        if (reader.Read() == true)
                        {
                            return reader[0].ToString() != "0";
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the archive documents below a tree node that the current user may see and whose
        /// file exists in the archive folder of its year. First it gathers parent IDs: a node
        /// tagged with an int uses every Archivgruppen ID, an ArchivTreeNode whose ID starts with
        /// "2.-" uses its children's IDs, and any other ArchivTreeNode uses its own ID. A node with
        /// any other tag adds no IDs and yields 0.
        /// </summary>
        public override int GetDocCountOfArchivNode(TreeNode node, int year)
        {
            DbConnection LohnConnection = this.OpenLohnConnection(year);
            if (LohnConnection == null)
                return 0;
            using (DbCommand cmd = GetNewCommandObject())
            {
                cmd.Connection = LohnConnection;
                cmd.CommandType = CommandType.Text;

                List<string> IdList = new List<string>();
                if (node.Tag is int) //Root
                {
                    cmd.CommandText = "SELECT ID From Archivgruppen";
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                IdList.Add(reader[0].ToString());
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                else if (node.Tag is ArchivTreeNode)
                {
                    if (((ArchivTreeNode)node.Tag).ID.StartsWith("2.-")) //Betrieblich
                    {
                        cmd.CommandText = "SELECT Count(ID) From Archivdokumente WHERE ";
                        foreach (TreeNode n in node.Nodes)
                        {
                            if (n.Tag is ArchivTreeNode)
                            {
                                IdList.Add(((ArchivTreeNode)n.Tag).ID);
                            }
                        }
                    }
                    else
                    {
                        ArchivTreeNode node2 = (ArchivTreeNode)node.Tag;
                        IdList.Add(node2.ID);
                    }
                }

                cmd.CommandText = "SELECT ID, aus_MonatJahr, Filename, Parent From Archivdokumente WHERE ";
                int SQLCMDBeforeParentCheck = cmd.CommandText.Length;

                List<string> firstCheckIdList = new List<string>();
                foreach (string s in IdList)
                {
                    // For IDs like "2.5.3", variants whose second segment is padded with leading
                    // zeros up to six digits are added: id 5 gives "2.5.3", "2.05.3" through
                    // "2.000005.3", six in all, while id 1234 gives only lengths 4 to 6, three
                    // variants. The segment is parsed as an integer first, so "2.05.3" and "2.5.3"
                    // produce the same variants.
                    if (s.StartsWith("2.") && !s.StartsWith("2.*"))
                    {
                        string[] sArr = s.Split('.');
                        int id = int.Parse(sArr[1]);
                        string idCheck = id.ToString();

                        for (int i = 0; i < 6; i++) //max lenght of id with trailing "0"
                        {
                            if (idCheck.Length <= 6)
                            {
                                string newID = string.Empty;
                                for (int o = 0; o < sArr.Length; o++)
                                {
                                    if (o == 1)//Datum
                                    {
                                        newID = newID + idCheck + ".";
                                    }
                                    else
                                    {
                                        newID = newID + sArr[o] + '.';
                                    }
                                }
                                newID = newID.Remove(newID.Length - 1);
                                idCheck = "0" + idCheck;
                                if (!firstCheckIdList.Contains(newID))
                                {
                                    firstCheckIdList.Add(newID);
                                }
                            }
                        }
                    }
                }

                foreach (string s in firstCheckIdList)  //bei der datenbankverwendung von access wird führender "0" in einer zahl ignoriert. führende "0" erzeugen keine gültigen Archivelemente, wurden aber noch in der DB gehalten bis diese geladen werden
                {
                    if (!IdList.Contains(s))
                    {
                        IdList.Add(s);
                    }
                }
                foreach (string s in IdList)
                {
                    // Each ID adds two conditions: the ID itself, and anything below it followed
                    // by a dot. '*' is turned into the SQL LIKE wildcard '%'. For "2.5" this
                    // yields Parent = '2.5' OR Parent Like '2.5.%'.
                    cmd.CommandText = cmd.CommandText + "Parent = " + GetSqlString(s.Replace('*', '%')) + " OR ";
                    cmd.CommandText = cmd.CommandText + "Parent Like " + GetSqlString(s.Replace('*', '%') + ".%") + " OR ";
                }
                // With no IDs, the text would end right after WHERE, so 0 is returned before
                // querying.
                if ((IdList.Count == 0 && firstCheckIdList.Count == 0) || SQLCMDBeforeParentCheck == cmd.CommandText.Length)
                {
                    return 0;
                }
                // Removes the trailing " OR " left after the last condition, which is four
                // characters long.
                cmd.CommandText = cmd.CommandText.Remove(cmd.CommandText.Length - 4);

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        int docNum = 0;
                        while (reader.Read())
                        {
                            string Parent = reader[3].ToString();
                            // Rows whose parent the user has no archive right for, checked as year
                            // + "_" + Parent, are not counted.
                            if (Lohn24.Instance.CurrentUser.HasRightArchiv(year + "_" + Parent) == false)
                            {
                                continue;
                            }

                            bool FileExists = false;

                            try
                            {
                                string Yeari = reader[1].ToString();
                                string filename = reader[2].ToString();

                                // aus_MonatJahr is expected as four characters, month then
                                // two-digit year. Any other length is replaced by month 01 of the
                                // requested year, so year 2021 gives "0121". Only the last two
                                // digits are then expanded to a full year by Util.MakeFullYear.
                                if (Yeari.Length != 4)
                                {
                                    Yeari = "01" + year.ToString().Substring(2);
                                }

                                int YearI = Util.MakeFullYear(Convert.ToInt32(Yeari.Substring(2)));

                                if (this.GetAllLohnYears().Contains(YearI) == false)
                                {
                                    //das Jahr ist nicht mehr in den Datenbanken verfügbar. Dokumentenobjekt nicht setzen. Dadurch wird verhindert dass der User ein nicht vorhandenes Dokument versucht anzuzeigen
                                    continue;
                                }
                                string Path = Lohn24.Instance.ArchivPath + YearI.ToString() + @"\";
                                List<string> Files = new List<string>();
                                // A document counts once if at least one file named filename,
                                // followed by "-" and any suffix, exists in that year's archive
                                // folder. The extra StartsWith check compares the file name
                                // without its directory.
                                foreach (string file in Util.GetFiles(Path, filename + @"-*.*"))
                                {
                                    if (System.IO.Path.GetFileName(file).StartsWith(filename))
                                    {
                                        FileExists = true;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                                // A row that fails anywhere above, for example on a non-numeric
                                // year part, is skipped rather than counted.
                                continue;
                            }

                            if (FileExists)
                            {
                                docNum++;
                            }
                        }
                        return docNum;
                    }
                    catch (Exception)
                    {
                        // An exception while reading rows makes the whole count 0, not the partial
                        // total.
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the years in the lohn24 Changes table that still hold a change which is not
        /// deleted and either not sent, or sent but not yet received. GROUP BY returns each such
        /// year once.
        /// </summary>
        public override List<int> GetAvailableSendReceivableChangeYears()
        {
            List<int> availableSendReceivableChangeYears = new List<int>();
            using (DbConnection LohnConnection = OpenConnection("lohn24"))
            {
                using (DbCommand cmd = GetNewCommandObject())
                {
                    cmd.Connection = LohnConnection;
                    cmd.CommandType = CommandType.Text;

                    cmd.CommandText = "SELECT YearValue FROM Changes WHERE (SendDate IS NULL AND DeleteDate IS NULL) OR (SendDate IS NOT NULL AND DeleteDate IS NULL AND ReceivedDate IS NULL)" +
                                        "GROUP BY YearValue";

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            availableSendReceivableChangeYears.Add(this.GetInt32(reader, 0));
                        }
                    }
                }
            }

            return availableSendReceivableChangeYears;
        }
    }
}
