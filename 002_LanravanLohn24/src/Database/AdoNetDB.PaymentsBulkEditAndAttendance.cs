/*
 * Writes payments, bulk-edit entries, attendance times, basic attendance schedules, day absence
 * info and hotline data to the database. SQL text is built by concatenating values through the
 * GetSql* helpers; only UpdateAttendanceTime binds parameters, via AddParam. Each public method
 * opens its own connection and disposes it before returning. After an insert, the generated key is
 * read back with SQLite's last_insert_rowid() on the same connection and stored on the object,
 * where an ID of -1 marks attendance and absence rows not yet saved. Most attendance and absence
 * writes end with SetLastChangeMade, which records per DbWatchType which process changed data and
 * when, and several attendance writes also log through SaveAttendanceTimeLog on a separate
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.Diagnostics;
using System.Threading;
using System.Linq;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// Overwrites only the Amount of the Payments row whose ID equals payment.ID and stamps
        /// LastChange with the local current time; all other payment columns keep their stored
        /// values.
        /// </summary>
        public override void SavePaymentsAmount(Payment payment)
        {
            // Connection and command live only for this call, and both are disposed when the block
            // ends, so nothing is shared between calls.
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText =
                    "UPDATE Payments SET Amount = " + GetSqlDecimal(payment.Amount) +
                    ", LastChange = " + GetSqlDateTime(DateTime.Now) +
                    " WHERE ID = " + payment.ID.ToString();
                _command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Writes the payment's PaymentType as its numeric value plus a fresh LastChange, and
        /// writes nothing at all when there is no type to store.
        /// </summary>
        public override void SavePaymentsPaymentType(Payment payment)
        {
            // The update runs only when PaymentType has a value and Util.Assert returns false; in
            // every other case the method returns before opening a connection.
            if (Util.Assert(payment.PaymentType.HasValue) || !payment.PaymentType.HasValue)
            {
                return;
            }
 
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
               _command.Connection = _conn;
               _command.CommandType = CommandType.Text;
               // The cast stores the enum's underlying integer, so an enum member whose value is 3
               // ends up in the column as 3, and renumbering the enum changes what stored rows
               // mean.
               _command.CommandText =
                   "UPDATE Payments SET PaymentType = " + ((int)payment.PaymentType.Value).ToString() +
                   ", LastChange = " + GetSqlDateTime(DateTime.Now) +
                   " WHERE ID = " + payment.ID.ToString();
               _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rewrites all four bank columns together from the same Payment object, so changing only
        /// the IBAN still overwrites BankCode, BankAccountNumber and BankBIC with whatever the
        /// object currently holds.
        /// </summary>
        public override void SavePaymentsBankAccount(Payment payment)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText =
                    "UPDATE Payments SET " +
                    "BankCode = " + GetSqlString(payment.BankCode) +
                    ", BankAccountNumber = " + GetSqlString(payment.BankAccountNumber) +
                    ", BankIBAN = " + GetSqlString(payment.BankIBAN) +
                    ", BankBIC = " + GetSqlString(payment.BankBIC) +
                    ", LastChange = " + GetSqlDateTime(DateTime.Now) +
                    " WHERE ID = " + payment.ID.ToString();
                _command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Replaces the LastChangeMade row for the given type with one holding the current process
        /// name and local time, trying up to three times with a one-second pause after each
        /// failure.
        /// </summary>
        public override void SetLastChangeMade(DbWatchType type)
        {
            // counter counts failed attempts; sucess is set only after the transaction has
            // committed.
            int counter = 0;
            bool sucess = false;
            using (var _conn = OpenConnection("lohn24"))
            {
                // With counter starting at 0 and increasing once per failure, the loop allows at
                // most three attempts; after the third failure it ends and the method returns
                // without raising any exception.
                while (counter < 3)
                {
                    try
                    {
                        // A new transaction is begun on each attempt, so the delete and the insert
                        // become visible together or not at all.
                        using (var tans = _conn.BeginTransaction())
                        {
                            using (var _command = GetNewCommandObject())
                            {
                                _command.Connection = _conn;
                                _command.CommandType = CommandType.Text;
                                _command.Transaction = tans;

                                // Removing existing rows for this type first leaves at most one
                                // row per type once the following insert runs.
                                _command.CommandText =
                                        "DELETE FROM LastChangeMade WHERE Type = " + GetSqlString(type.ToString());
                                _command.ExecuteNonQuery();

                                // type.ToString() gives the enum member's name, so rows are keyed
                                // by the name text rather than by a number.
                                _command.CommandText =
                                        "INSERT INTO LastChangeMade (Type, ProcessName, Time) " +
                                            "VALUES (" +
                                                GetSqlString(type.ToString()) + ", " +
                                                GetSqlString(Lohn24.GetProcessName()) + ", " +
                                                GetSqlDateTime(DateTime.Now) + ")";
                                _command.ExecuteNonQuery();
                            }

                            // Commit is the last step inside the try, so an exception from either
                            // statement skips it and leaves the transaction uncommitted.
                            tans.Commit();
                        }
                        sucess = true;
                    }
                    catch (Exception)
                    {
                        // Lock versuch maxium 3
                        if (counter < 3)
                        {
                            // The counter check is always true while the loop runs, so every
                            // caught exception costs one attempt and one second of sleep.
                            counter++;
                            System.Threading.Thread.Sleep(1000);
                        }
                    }

                    // Leaving the loop here is the only way out after a successful commit.
                    if (sucess)
                    {
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Inserts one BulkEditEntry and writes the generated row ID back into entry.ID.
        /// </summary>
        public override void AddBulkEditEntry(BulkEditEntry entry)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;

              // Creator, CreatorLogin, CreatorPersonID, CreationDate and FromImport are written
              // only here and in the list overload; SaveBulkEditEntry does not touch them. KS and
              // KT store the referenced object's ID, or NULL when the reference is null.
              // entry.Employee is dereferenced without a check, so it must be set.
              _command.CommandText =
                        "INSERT INTO BulkEditEntry " +
                            "(MonthValue, YearValue, " +
                            "Creator, CreatorLogin, CreatorPersonID, CreationDate, " +
                            "Employee, Date, " +
                            "WageType, Description, Count, Unit, AmountPerUnit, " +
                            "AdditionPercentage, KS, KT, Message, " +
                            "DocumentCount, FromImport) " +
                        "VALUES (" +
                            entry.Month.ToString() + ", " +
                            entry.Year.ToString() + ", " +
                            GetSqlString(entry.Creator) + ", " +
                            GetSqlString(entry.CreatorLogin) + ", " +
                            GetSqlInt32Null(entry.CreatorPersonID) + ", " +
                            GetSqlDateTime(entry.CreationDate) + ", " +
                            entry.Employee.ID.ToString() + ", " +
                            GetSqlDateTime(entry.Date) + ", " +
                            entry.WageType.ToString() + ", " +
                            GetSqlString(entry.Description) + ", " +
                            GetSqlDecimal(entry.Count) + ", " +
                            GetSqlString(entry.Unit) + ", " +
                            GetSqlDecimal(entry.AmountPerUnit) + ", " +
                            GetSqlDecimal(entry.AdditionPercentage) + ", " +
                            (entry.KS == null ? "NULL" : entry.KS.ID.ToString()) + ", " +
                            (entry.KT == null ? "NULL" : entry.KT.ID.ToString()) + ", " +
                            GetSqlString(entry.Message) + ", " +
                            GetSqlInt32Null(entry.DocumentCount) + ", " +
                            GetSqlBoolean(entry.FromImport) +")";
                // The insert must run on this same connection before the next query, because
                // last_insert_rowid() reports the last row inserted by the connection it runs on.
                _command.ExecuteNonQuery();

                _command.CommandText =
                    "SELECT last_insert_rowid()";
                object ret = _command.ExecuteScalar();
                // The scalar comes back as a 64-bit integer, and Convert.ToInt32 narrows it to the
                // int ID property.
                entry.ID = Convert.ToInt32(ret);
            }
        }

        /// <summary>
        /// Inserts every entry of the list inside one transaction and assigns each entry its new ID
        /// as it is inserted, with no retry.
        /// </summary>
        public override void AddBulkEditEntry(List<BulkEditEntry> entryList)
        {
            // The transaction is begun on the connection before the command is created, and the
            // command is attached to it below so every insert belongs to it.
            using (var _conn = OpenConnection("lohn24"))
            using (var tans = _conn.BeginTransaction())

            using (var _command = GetNewCommandObject()) 
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.Transaction = tans;

                // Rows are inserted in list order, so IDs are handed out in the same order. An
                // empty list begins and commits a transaction that contains no statements.
                foreach (BulkEditEntry entry in entryList) 
                {
                    _command.CommandText =
                            "INSERT INTO BulkEditEntry " +
                                "(MonthValue, YearValue, " +
                                "Creator, CreatorLogin, CreatorPersonID, CreationDate, " +
                                "Employee, Date, " +
                                "WageType, Description, Count, Unit, AmountPerUnit, " +
                                "AdditionPercentage, KS, KT, Message, " +
                                "DocumentCount, FromImport) " +
                            "VALUES (" +
                                entry.Month.ToString() + ", " +
                                entry.Year.ToString() + ", " +
                                GetSqlString(entry.Creator) + ", " +
                                GetSqlString(entry.CreatorLogin) + ", " +
                                GetSqlInt32Null(entry.CreatorPersonID) + ", " +
                                GetSqlDateTime(entry.CreationDate) + ", " +
                                entry.Employee.ID.ToString() + ", " +
                                GetSqlDateTime(entry.Date) + ", " +
                                entry.WageType.ToString() + ", " +
                                GetSqlString(entry.Description) + ", " +
                                GetSqlDecimal(entry.Count) + ", " +
                                GetSqlString(entry.Unit) + ", " +
                                GetSqlDecimal(entry.AmountPerUnit) + ", " +
                                GetSqlDecimal(entry.AdditionPercentage) + ", " +
                                (entry.KS == null ? "NULL" : entry.KS.ID.ToString()) + ", " +
                                (entry.KT == null ? "NULL" : entry.KT.ID.ToString()) + ", " +
                                GetSqlString(entry.Message) + ", " +
                                GetSqlInt32Null(entry.DocumentCount) + ", " +
                                GetSqlBoolean(entry.FromImport) + ")";
                        // The column list and value order match the single-entry overload exactly,
                        // so a column added to one must be added to both.
                        _command.ExecuteNonQuery();

                        _command.CommandText =
                            "SELECT last_insert_rowid()";
                        // Runs inside the open transaction on the same connection, so it returns
                        // the ID of the insert just above.
                        object ret = _command.ExecuteScalar();
                        entry.ID = Convert.ToInt32(ret);
                }

                // Only this commit makes the inserted rows permanent; an exception before it
                // leaves the transaction uncommitted when it is disposed.
                tans.Commit();
            }
        }

        /// <summary>
        /// Overwrites the editable fields of an existing entry, matched by entry.ID. Creator
        /// fields, CreationDate, FromImport and the Transfer columns keep their stored values.
        /// </summary>
        public override void SaveBulkEditEntry(BulkEditEntry entry)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText =
                        "UPDATE BulkEditEntry SET " +
                            "MonthValue = " + entry.Month.ToString() + ", " +
                            "YearValue = " + entry.Year.ToString() + ", " +
                            "Employee = " + entry.Employee.ID.ToString() + ", " +
                            "Date = " + GetSqlDateTime(entry.Date) + ", " +
                            "WageType = " + entry.WageType.ToString() + ", " +
                            "Description = " + GetSqlString(entry.Description) + ", " +
                            "Count = " + GetSqlDecimal(entry.Count) + ", " +
                            "Unit = " + GetSqlString(entry.Unit) + ", " +
                            "AmountPerUnit = " + GetSqlDecimal(entry.AmountPerUnit) + ", " +
                            "AdditionPercentage = " + GetSqlDecimal(entry.AdditionPercentage) + ", " +
                            "KS = " + (entry.KS == null ? "NULL" : entry.KS.ID.ToString()) + ", " +
                            "KT = " + (entry.KT == null ? "NULL" : entry.KT.ID.ToString()) + ", " +
                            "Message = " + GetSqlString(entry.Message) + ", " +
                            "DocumentCount = " + GetSqlInt32Null(entry.DocumentCount) + " " +
                        "WHERE ID = " + entry.ID.ToString();
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes only the five Transfer columns for the entry; the nullable helpers let a null
        /// PersonID, date or ChangeID be stored as SQL NULL.
        /// </summary>
        public override void UpdateTransferedBulkEditEntry(BulkEditEntry entry)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText =
                    "UPDATE BulkEditEntry " +
                    "SET TransferUser = " + GetSqlString(entry.TransferUser) +
                    ", TransferLogin = " + GetSqlString(entry.TransferLogin) +
                    ", TransferPersonID = " + GetSqlInt32Null(entry.TransferPersonID) +
                    ", TransferDate = " + GetSqlDateTimeNull(entry.TransferDate) +
                    ", TransferChangeID = " + GetSqlInt32Null(entry.TransferChangeID) +
                    " WHERE ID=" + entry.ID.ToString();
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the single row whose ID equals entry.ID; an ID that matches no row deletes
        /// nothing.
        /// </summary>
        public override void DeleteBulkEditEntry(BulkEditEntry entry)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText =
                        "DELETE FROM BulkEditEntry WHERE ID = " + entry.ID.ToString();
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes all listed entries in one transaction and repeats the whole batch when
        /// RetryAfterSQLFailed approves the exception, allowing up to four attempts.
        /// </summary>
        public override void DeleteBulkEditEntry(List<BulkEditEntry> entryList)
        {
            using (var _conn = OpenConnection("lohn24"))
            {
                // tryCount counts retries that were taken; a failure when it is already 3 is
                // rethrown, so at most one first try and three retries run.
                int tryCount = 0;
                while (true)
                {
                    // The using statement wraps the try statement, so each attempt gets a fresh
                    // transaction that is disposed before the next attempt or the rethrow.
                    using (var tans = _conn.BeginTransaction())
                    try
                    {
                        using (var _command = GetNewCommandObject())
                        {
                            _command.Connection = _conn;
                            _command.CommandType = CommandType.Text;
                            _command.Transaction = tans;

                            // One DELETE per entry, reusing the same command by replacing its
                            // text; an empty list commits an empty transaction.
                            foreach (BulkEditEntry entry in entryList)
                            {
                                _command.CommandText = 
                                    "DELETE FROM BulkEditEntry " +
                                    "WHERE ID = " + entry.ID.ToString();
                                _command.ExecuteNonQuery();
                            }

                            // The commit comes before the break, so the loop is left only after
                            // every delete has been committed.
                            tans.Commit();
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Rolling back first undoes deletes that had already run in this attempt,
                        // so a retry starts from the same data as the failed attempt.
                        tans.Rollback();
                        if (tryCount < 3)
                        {
                            // RetryAfterSQLFailed decides from the exception whether to try again;
                            // when it returns false, the exception is rethrown at once even if
                            // retries remain.
                            if (RetryAfterSQLFailed(ex))
                            {
                                tryCount++;
                                continue;
                            }
                        }

                        throw ex;
                    }

                }
            }
        }

        /// <summary>
        /// Deletes one attendance row by ID, writes a Delete log entry for it, and then updates the
        /// AttendanceTime change marker.
        /// </summary>
        public override void DeleteAttendanceTime(AttendanceTime time)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText = "Delete FROM AttendanceTime WHERE ID = " + GetSqlInt32Null(time.ID);
                _command.ExecuteNonQuery();
                // The log call runs after the delete and still reads time.ID and time.Employee_ID
                // from the object, which remain set although the row is gone.
                SaveAttendanceTimeLog(time, time.GetLogText(AttendanceTime.LogType.Delete));
            }
            
            // Called after the using block has disposed this connection; SetLastChangeMade opens
            // its own connection.
            SetLastChangeMade(DbWatchType.AttendanceTime);
        }

        /// <summary>
        /// Removes every AttendanceBasicTime row of the employee, across all days, in one
        /// statement.
        /// </summary>
        public override void RemoveBasicAttendances(Employee employee)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText = "DELETE FROM  AttendanceBasicTime WHERE EmployeeID = " + GetSqlInt32Null(employee.ID);
                _command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Inserts one basic attendance row for the employee and the given day text, without
        /// checking for an existing row, so saving the same day twice without
        /// RemoveBasicAttendances first stores two rows.
        /// </summary>
        public override void SaveBasicAttendance(AttendanceTime time, String day, Employee employee)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                // The four times are stored as two blocks around the pause: StartTime1 = FromTime,
                // EndTime1 = FromTimePause, StartTime2 = ToTimePause, EndTime2 = ToTime. For
                // example, 08:00–12:00 and 12:30–16:30 is stored as From 08:00, FromTimePause
                // 12:00, ToTimePause 12:30, To 16:30.
                _command.CommandText = "INSERT INTO AttendanceBasicTime (EmployeeID, Day, StartTime1, EndTime1, StartTime2, EndTime2) " +
                    "VALUES (" + GetSqlInt32Null(employee.ID)
                    + ", " + GetSqlString(day)
                    + ", " + GetSqlDateTimeNull(time.FromTime)
                    + ", " + GetSqlDateTimeNull(time.FromTimePause)
                    + ", " + GetSqlDateTimeNull(time.ToTimePause)
                    +  ", " + GetSqlDateTimeNull(time.ToTime) + ")";
                _command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts or updates every attendance time of the list in one transaction, where an ID of
        /// -1 means insert. The batch is retried as a whole when RetryAfterSQLFailed allows it.
        /// Unlike SaveAttendanceTime, this method writes no PCName, QuickEntry or DayEnded column
        /// and does not call SetLastChangeMade.
        /// </summary>
        public override void SaveAttendanceTimes(List<AttendanceTime> attendanceTimes)
        {
   
            using (var _conn = OpenConnection("lohn24"))
            {
                int tryCount = 0;
                // The new entries are captured once, before any attempt, because inserting
                // overwrites their ID; without this list, a retry could no longer tell which
                // objects were new.
                var newTimes = attendanceTimes.Where(t => t.ID == -1).ToList();
                while (true)
                {
                    // Command and transaction are created fresh on each attempt and disposed at
                    // the end of it, including when continue starts the next attempt.
                    using (var cmd = GetNewCommandObject())
                    using (var tans = _conn.BeginTransaction())
                    {
                        try
                        {
                            cmd.Connection = _conn;
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = tans;

                            attendanceTimes.ForEach(time =>
                            {
                                // Entries with any other ID are updated by that ID. Entries are
                                // handled in list order, and an exception from inside the lambda
                                // leaves ForEach and reaches the catch below.
                                if (time.ID == -1)
                                {
                                    cmd.CommandText = "INSERT INTO AttendanceTime " +
                                        "(Employee_ID, DayAttendance, FromTime, ToTime, Hours, FromTimePause, ToTimePause, LunchHour, Transfered, Message, Printed, Activity) " +
                                        "VALUES (" +
                                        GetSqlInt32Null(time.Employee_ID)
                                        + ", " + GetSqlDateTimeNull(time.Day)
                                        + ", " + GetSqlDateTimeNull(time.FromTime)
                                        + ", " + GetSqlDateTimeNull(time.ToTime)
                                        + ", " + GetSqlDecimalNull(time.Hour)
                                        + ", " + GetSqlDateTimeNull(time.FromTimePause)
                                        + ", " + GetSqlDateTimeNull(time.ToTimePause)
                                        + ", " + GetSqlDecimalNull(time.LunchHour)
                                        + ", " + GetSqlBooleanNull(time.Transfered)
                                        + ", " + GetSqlString(time.Message)
                                        + ", " + GetSqlBooleanNull(time.Printed)
                                        + ", " + GetSqlString(time.Activity)
                                        + ")";
                                    cmd.ExecuteNonQuery();
                                    
                                    // Same connection and transaction as the insert just above, so
                                    // the returned rowid belongs to that insert.
                                    cmd.CommandText = "SELECT last_insert_rowid()";
                                    object ret = cmd.ExecuteScalar();
                                    time.ID = Convert.ToInt32(ret);
                                    // The log row is written through SaveAttendanceTimeLog on its
                                    // own "AttendanceTimeLog" connection and committed there, so
                                    // it is not part of this transaction.
                                    SaveAttendanceTimeLog(time, time.GetLogText(AttendanceTime.LogType.AttendanceAdded));
                                }
                                else
                                {
                                    // Employee_ID is not among the updated columns, so an existing
                                    // attendance row keeps the employee it was inserted with.
                                    cmd.CommandText = "UPDATE AttendanceTime SET " +
                                        "DayAttendance = " + GetSqlDateTimeNull(time.Day) +
                                        ", FromTime = " + GetSqlDateTimeNull(time.FromTime) +
                                        ", ToTime = " + GetSqlDateTimeNull(time.ToTime) +
                                        ", Hours = " + GetSqlDecimalNull(time.Hour) +
                                        ", FromTimePause = " + GetSqlDateTimeNull(time.FromTimePause)  +
                                        ", ToTimePause = " + GetSqlDateTimeNull(time.ToTimePause)  +
                                        ", LunchHour = " + GetSqlDecimalNull(time.LunchHour) +
                                        ", Transfered = " + GetSqlBooleanNull(time.Transfered) +
                                        ", Message = " + GetSqlString(time.Message) +
                                        ", Printed = " + GetSqlBooleanNull(time.Printed) +
                                        ", Activity = " + GetSqlString(time.Activity) +
                                        " WHERE ID = " + GetSqlInt32Null(time.ID) ;
                                    cmd.ExecuteNonQuery();
                                }
                            });

                            // The commit and the break must stay together: the loop is left only
                            // after a successful commit.
                            tans.Commit();
                            break;
                        }
                        catch (Exception ex)
                        {
                            // Rollback discards the rows inserted in this attempt, so the IDs
                            // already written into those objects now refer to rows that no longer
                            // exist.
                            tans.Rollback();
                            // Resetting these IDs to -1 makes the retry insert them again instead
                            // of trying to update rows that were rolled back.
                            newTimes.ForEach(t => t.ID = -1);
                            // Allows up to three retries, four attempts in all; the exception is
                            // rethrown when the limit is reached or RetryAfterSQLFailed returns
                            // false.
                            if (tryCount < 3)
                            {
                                if (RetryAfterSQLFailed(ex))
                                {
                                    tryCount++;
                                    continue;
                                }
                            }

                            throw ex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a new attendance time (ID -1) or updates an existing one, including PCName,
        /// QuickEntry and DayEnded. Only inserts write a log entry; both paths end with
        /// SetLastChangeMade.
        /// </summary>
        public override void SaveAttendanceTime(AttendanceTime time)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;

                // Quick-Entry Duplikat verhindern:
                // Wenn schon ein QuickEntry existiert, benutze diesen
                if (time.ID == -1 && time.QuickEntry)
                {
                    // Looks for a QuickEntry row of the same employee and day; LIMIT 1 returns at
                    // most one ID even when several such rows exist.
                    _command.CommandText =
                        "SELECT ID FROM AttendanceTime WHERE Employee_ID = " + GetSqlInt32Null(time.Employee_ID) +
                        " AND DayAttendance = " + GetSqlDateTimeNull(time.Day) +
                        " AND QuickEntry = 1" +
                        " LIMIT 1";

                    object existing = _command.ExecuteScalar();
                    // ExecuteScalar yields null when no row matches and DBNull for a NULL value;
                    // only a real ID is taken over.
                    if (existing != null && existing != DBNull.Value)
                    {
                        // Adopting the found ID sends this object down the update path, so the
                        // existing quick entry is overwritten with this object's values instead of
                        // a second one being added.
                        time.ID = Convert.ToInt32(existing);
                    }
                }

                // Checked again because the quick-entry lookup above may have replaced -1 with an
                // existing ID.
                if (time.ID == -1)
                {
                    _command.CommandText = "INSERT INTO AttendanceTime " +
                        "(Employee_ID, DayAttendance, FromTime, ToTime, Hours, FromTimePause, ToTimePause, LunchHour, Transfered, Message, Printed, Activity, PCName, QuickEntry, DayEnded) " +
                        "VALUES (" +
                        GetSqlInt32Null(time.Employee_ID)
                        + ", " + GetSqlDateTimeNull(time.Day)
                        + ", " + GetSqlDateTimeNull(time.FromTime)
                        + ", " + GetSqlDateTimeNull(time.ToTime)
                        + ", " + GetSqlDecimalNull(time.Hour)
                        + ", " + GetSqlDateTimeNull(time.FromTimePause)
                        + ", " + GetSqlDateTimeNull(time.ToTimePause)
                        + ", " + GetSqlDecimalNull(time.LunchHour)
                        + ", " + GetSqlBooleanNull(time.Transfered)
                        + ", " + GetSqlString(time.Message)
                        + ", " + GetSqlBooleanNull(time.Printed)
                        + ", " + GetSqlString(time.Activity)
                        + ", " + GetSqlString(time.PCName)
                        + ", " + GetSqlBooleanNull(time.QuickEntry)
                        + ", " + GetSqlBooleanNull(time.DayEnded)
                        + ")";
                    _command.ExecuteNonQuery();
                    
                    _command.CommandText = "SELECT last_insert_rowid()";
                    object ret = _command.ExecuteScalar();
                    time.ID = Convert.ToInt32(ret);
                    // Runs after the ID has been assigned, so the log entry refers to the new row.
                    // The update path below writes no log entry.
                    SaveAttendanceTimeLog(time, time.GetLogText(AttendanceTime.LogType.AttendanceAdded));
                }
                else
                {
                    // As in SaveAttendanceTimes, Employee_ID is not rewritten, so an existing row
                    // keeps its employee.
                    _command.CommandText = "UPDATE AttendanceTime SET " +
                        "DayAttendance = " + GetSqlDateTimeNull(time.Day) +
                        ", FromTime = " + GetSqlDateTimeNull(time.FromTime) +
                        ", ToTime = " + GetSqlDateTimeNull(time.ToTime) +
                        ", Hours = " + GetSqlDecimalNull(time.Hour) +
                        ", FromTimePause = " + GetSqlDateTimeNull(time.FromTimePause) +
                        ", ToTimePause = " + GetSqlDateTimeNull(time.ToTimePause) +
                        ", LunchHour = " + GetSqlDecimalNull(time.LunchHour) +
                        ", Transfered = " + GetSqlBooleanNull(time.Transfered) +
                        ", Message = " + GetSqlString(time.Message) +
                        ", Printed = " + GetSqlBooleanNull(time.Printed) +
                        ", Activity = " + GetSqlString(time.Activity) +
                        ", PCName = " + GetSqlString(time.PCName) +
                        ", QuickEntry = " + GetSqlBooleanNull(time.QuickEntry) +
                        ", DayEnded = " + GetSqlBooleanNull(time.DayEnded) +
                        " WHERE ID = " + GetSqlInt32Null(time.ID);
                    _command.ExecuteNonQuery();
                }
            }

            // Runs after this method's connection has been disposed, once for both the insert and
            // the update path.
            SetLastChangeMade(DbWatchType.AttendanceTime);
        }

        /// <summary>
        /// Adds one named parameter to cmd. DateTime values are passed as text and null as DBNull;
        /// every other value is passed as given with the requested DbType.
        /// </summary>
        private static void AddParam(DbCommand cmd, string name, DbType type, object value)
        {
            var p = cmd.CreateParameter();
            p.ParameterName = name;

            // A DateTime? with a value boxes to a plain DateTime and matches here; a DateTime?
            // without a value boxes to null and takes the null branch.
            if (value is DateTime dtValue)
            {
                // The "s" pattern with invariant culture gives yyyy-MM-ddTHH:mm:ss, which drops
                // fractions of a second. The DbType becomes String whatever type was requested, so
                // these dates are stored as ISO text.
                string iso = dtValue.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo); // e.g. "2025-10-16T14:30:00"
                p.DbType = DbType.String;
                p.Value = iso;
            }
            else if (value == null)
            {
                // The requested type is still set for null, so the parameter carries a type
                // although its value is DBNull.
                p.DbType = type;
                p.Value = DBNull.Value;
            }
            else
            {
                p.DbType = type;
                p.Value = value;
            }

            cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Updates all editable columns of an existing attendance row through bound parameters,
        /// logs the change, and updates the AttendanceTime change marker.
        /// </summary>
        public override void UpdateAttendanceTime(AttendanceTime time)
        {
            // A null time or an ID of -99 ends the call before any connection is opened; no other
            // ID is checked.
            if (time == null || time.ID == -99)
                return;

            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;

                _command.CommandText = @"UPDATE AttendanceTime SET
                    DayAttendance = @DayAttendance,
                    FromTime      = @FromTime,
                    ToTime        = @ToTime,
                    Hours         = @Hours,
                    FromTimePause = @FromTimePause,
                    ToTimePause   = @ToTimePause,
                    LunchHour     = @LunchHour,
                    Transfered    = @Transfered,
                    Message       = @Message,
                    Printed       = @Printed,
                    Activity      = @Activity,
                    PCName        = @PCName,
                    QuickEntry    = @QuickEntry,
                    DayEnded      = @DayEnded
                  WHERE ID = @ID";

                // Add params instead of concatenating strings
                AddParam(_command, "@DayAttendance", DbType.DateTime, time.Day);
                // Each name given to AddParam must match a placeholder in the SQL text above; the
                // WHERE clause uses @ID, which is added last.
                AddParam(_command, "@FromTime", DbType.DateTime, time.FromTime);
                AddParam(_command, "@ToTime", DbType.DateTime, time.ToTime);
                AddParam(_command, "@Hours", DbType.Decimal, time.Hour);
                AddParam(_command, "@FromTimePause", DbType.DateTime, time.FromTimePause);
                AddParam(_command, "@ToTimePause", DbType.DateTime, time.ToTimePause);
                AddParam(_command, "@LunchHour", DbType.Decimal, time.LunchHour);
                AddParam(_command, "@Transfered", DbType.Boolean, time.Transfered);
                AddParam(_command, "@Message", DbType.String, time.Message);
                AddParam(_command, "@Printed", DbType.Boolean, time.Printed);
                AddParam(_command, "@Activity", DbType.String, time.Activity);
                AddParam(_command, "@PCName", DbType.String, time.PCName);
                AddParam(_command, "@QuickEntry", DbType.Boolean, time.QuickEntry);
                AddParam(_command, "@DayEnded", DbType.Boolean, time.DayEnded);
                // The ID value is used only to select the row and is not among the updated
                // columns; Employee_ID is not updated either.
                AddParam(_command, "@ID", DbType.Int32, time.ID);

                _command.ExecuteNonQuery();

                // Logged with the AttendanceChanged type after the update and before the
                // connection is disposed.
                SaveAttendanceTimeLog(time, time.GetLogText(AttendanceTime.LogType.AttendanceChanged));
            }

            SetLastChangeMade(DbWatchType.AttendanceTime);
        }


        /// <summary>
        /// Inserts new day absence info (ID -1) and stores its generated ID, or updates an existing
        /// row by ID; both paths then update the DayAbsenceInfo change marker.
        /// </summary>
        public override void SaveDayAbsenceInfo(DayAbsenceInfo info)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;

                if (info.ID == -1)
                {
                    // DayAbs.Date drops the time part, so all entries of one day share the same
                    // DayAbs value at midnight.
                    _command.CommandText = "INSERT INTO DayAbsenceInfo " +
                        "(Info, EmployeeID, DayAbs, FromTime, ToTime) " +
                        "VALUES (" +
                        GetSqlString(info.Info) +
                        ", " + GetSqlInt32Null(info.EmployeeID) +
                        ", " + GetSqlDateTimeNull(info.DayAbs.Date) +
                        ", " + GetSqlDateTimeNull(info.From) +
                        ", " + GetSqlDateTimeNull(info.To) +
                        ")";
                    _command.ExecuteNonQuery();

                    _command.CommandText = "SELECT last_insert_rowid()";
                    object ret = _command.ExecuteScalar();
                    // The new row ID is written back so that a later save of the same object takes
                    // the update path.
                    info.ID = Convert.ToInt32(ret);

                    SetLastChangeMade(DbWatchType.DayAbsenceInfo);
                }
                else
                {
                    // Only Info and the time range are updated; EmployeeID and DayAbs keep the
                    // values from the insert.
                    _command.CommandText = "UPDATE DayAbsenceInfo SET " +
                        "Info = " + GetSqlString(info.Info) +
                        ", FromTime = " + GetSqlDateTimeNull(info.From) +
                        ", ToTime = " + GetSqlDateTimeNull(info.To) +
                        " WHERE ID = " + GetSqlInt32Null(info.ID);
                    _command.ExecuteNonQuery();
                    // Both branches call SetLastChangeMade while this method's own connection is
                    // still open, unlike the attendance methods, which call it after disposing
                    // theirs.
                    SetLastChangeMade(DbWatchType.DayAbsenceInfo);
                }
            }
        }

        /// <summary>
        /// Deletes the row by ID and then updates the DayAbsenceInfo change marker; no log entry is
        /// written for day absence info.
        /// </summary>
        public override void DeleteDayAbsenceInfo(DayAbsenceInfo info)
        {
            using (var _conn = OpenConnection("lohn24"))
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.CommandText = "Delete FROM DayAbsenceInfo WHERE ID = " + GetSqlInt32Null(info.ID);
                _command.ExecuteNonQuery();
            }

            SetLastChangeMade(DbWatchType.DayAbsenceInfo);
        }


        /// <summary>
        /// Appends one row to LogAttendanceTime with the attendance and employee IDs, the given
        /// change text and the local current time.
        /// </summary>
        public override void SaveAttendanceTimeLog(AttendanceTime _time, string changeTypeText)
        {
            // Uses the "AttendanceTimeLog" connection instead of "lohn24", so the log row is
            // committed on its own and is not part of any transaction the caller has open.
            using (var _conn = OpenConnection("AttendanceTimeLog"))
            using (var tans = _conn.BeginTransaction())
            using (var _command = GetNewCommandObject())
            {
                _command.Connection = _conn;
                _command.CommandType = CommandType.Text;
                _command.Transaction = tans;
                // The attendance ID is read at call time, so callers that insert must call this
                // after the new ID has been stored on the object, as the insert paths above do.
                _command.CommandText = "INSERT INTO LogAttendanceTime (AttendID, EmplID, LogType, LogTime) " +
                    "VALUES (" + GetSqlInt32Null(_time.ID) +
                    ", " + GetSqlInt32Null(_time.Employee_ID) +
                    ", " + GetSqlString(changeTypeText)+ 
                    ", " + GetSqlDateTime(DateTime.Now) +
                    ")";
                _command.ExecuteNonQuery();
                tans.Commit();
            }
        }

        /// <summary>
        /// Replaces the whole Hotline table with a single row built from info.
        /// </summary>
        public override void SaveHotlineInfo(HotlineInfo info)
        {
            using (var _comm = GetNewCommandObject())
            using (var _conn = OpenConnection("lohn24"))
            {
                _comm.Connection = _conn;
                // Deleting every row first keeps the table at one row after the insert. The two
                // statements run without a transaction, so a failing insert leaves the table
                // empty.
                _comm.CommandText = "DELETE FROM Hotline";
                _comm.ExecuteNonQuery();

                // info.CustomerNumberHotline is stored in the LANRAVANCustomerNumber column; every
                // other property goes to the column of the same name.
                _comm.CommandText = "INSERT INTO Hotline (Name1, Name2, Street, StreetNumber, City, Postcode, Phone, Mail, Bank, IBAN, BIC, AccountOwner, LANRAVANCustomerNumber) VALUES (" + 
                    GetSqlString(info.Name1) + ", " +
                    GetSqlString(info.Name2) + ", " +
                    GetSqlString(info.Street) + ", " +
                    GetSqlString(info.StreetNumber) + ", " +
                    GetSqlString(info.City) + ", " +
                    GetSqlString(info.Postcode) + ", " + 
                    GetSqlString(info.Phone) + ", " +
                    GetSqlString(info.Mail) + ", " +
                    GetSqlString(info.Bank) + ", " +
                    GetSqlString(info.IBAN) + ", " +
                    GetSqlString(info.BIC) + ", " +
                    GetSqlString(info.AccountOwner) + ", " + 
                    GetSqlString(info.CustomerNumberHotline) + ")";
                _comm.ExecuteNonQuery();
            }
        }
    }
}
