/*
 * Writes users, their rights, change records and a few settings to the "lohn24" database by
 * building SQL text from values formatted through the GetSql helpers and running it on a command
 * from GetNewCommandObject. Each method opens its own connection, so calls need no set order.
 * Writes that touch more than one row or table run inside a transaction with a retry loop: on
 * failure the transaction rolls back, and the whole step runs again while RetryAfterSQLFailed
 * accepts the exception, up to three times. Methods that alter Changes end by calling
 * SetLastChangeMade(DbWatchType.Change) once the connection is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        #region public override void UpdateNotPrintedAttendanceTime(List<int> listAttendanceID)
        /// <summary>
        /// Marks the given AttendanceTime rows as printed with a single UPDATE whose WHERE clause
        /// ORs one ID test per list entry.
        /// </summary>
        public override void UpdateNotPrintedAttendanceTime(List<int> listAttendanceID)
        {
            // The early return is needed because the statement below always reads the last
            // element, which would throw on an empty list.
            if (listAttendanceID.Count <= 0)
                return;

            using (var connection = OpenConnection("lohn24"))
            using (var cmd = GetNewCommandObject())
            {
                cmd.Connection = connection;
                cmd.CommandType = CommandType.Text;
                // The WHERE clause is finished only after the loop, so the text is never run with
                // a dangling keyword.
                cmd.CommandText = "UPDATE AttendanceTime SET Printed = 1 WHERE ";

                // Adds every ID but the last followed by " OR "; for IDs 5, 8, 9 this adds two
                // terms, and the last term below ends the clause without a trailing OR.
                for (var i = 0; i < listAttendanceID.Count - 1; i++)
                    cmd.CommandText += "ID = " + GetSqlInt32Null(listAttendanceID[i]) + " OR ";

                // With a single ID the loop above runs zero times and this term is the whole
                // condition.
                cmd.CommandText += "ID = " +
                                   GetSqlInt32Null(listAttendanceID[listAttendanceID.Count - 1]);
                cmd.ExecuteNonQuery();
            }

            // special-case: we don't set LastChangeMade since we don't need to
        }
        #endregion

        #region public override string GetINIValue(string iniKey)
        /// <summary>
        /// Looks up one INI row by key and returns its value as text, or null when no row matches.
        /// </summary>
        public override string GetINIValue(string iniKey)
        {
            using (var cmd = GetNewCommandObject())
            {
                var connection = OpenLohnConnection();
                cmd.Connection = connection;
                cmd.CommandType = CommandType.Text;
                // The key is turned into an SQL literal by GetSqlString, and the comparison is
                // exact.
                cmd.CommandText = "SELECT IniValue FROM INI WHERE IniKey=" +
                                  GetSqlString(iniKey);

                // Only the first matching row is read; a stored NULL comes back as an empty
                // string, because DBNull converts to string.Empty, not to null.
                using (var reader = cmd.ExecuteReader())
                    if (reader.Read())
                        return reader[0].ToString();
            }

            // Reached only when the reader found no row.
            return null;
        }
        #endregion

        #region public override void SetIdsAndCode(string officeID, string mandantID, string mandantCode)
        /// <summary>
        /// Keeps the Codes table as a single settings row: inserts it when the table is empty,
        /// otherwise overwrites it.
        /// </summary>
        public override void SetIdsAndCode(string officeID, string mandantID, string mandantCode)
        {
            using (var connection = OpenConnection("lohn24"))
            using (var cmd = GetNewCommandObject())
            {
                cmd.Connection = connection;
                cmd.CommandType = CommandType.Text;
                // ExecuteScalar returns the first column of the first row, or null when Codes has
                // no rows, which is all this query is used for.
                cmd.CommandText = "SELECT * FROM Codes";

                // Note that a row whose first column holds NULL yields DBNull, not null, and so
                // takes the update branch.
                if (cmd.ExecuteScalar() == null)
                {
                    cmd.CommandText = "INSERT INTO Codes (OfficeID, MandantID, MandantCode) " +
                                      "VALUES (" + GetSqlString(officeID) + ", " + GetSqlString(mandantID) + ", " +
                                      GetSqlString(mandantCode) + ")";

                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // The UPDATE has no WHERE clause, so it sets these three values on every row
                    // in Codes.
                    cmd.CommandText = "UPDATE Codes SET OfficeID = " + GetSqlString(officeID) + ", " +
                                      "MandantID = " + GetSqlString(mandantID) + ", MandantCode = " +
                                      GetSqlString(mandantCode);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region public override void DeleteUser(User user)
        /// <summary>
        /// Removes the Users row with the user's login; the result is checked through Util.Assert
        /// to be exactly one affected row.
        /// </summary>
        public override void DeleteUser(User user)
        {
            using (var connection = OpenConnection("lohn24"))
            using (var cmd = GetNewCommandObject())
            {
                cmd.Connection = connection;
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "DELETE FROM Users WHERE Login=" +
                                  GetSqlString(user.Login);

                // Rows in UserRights for this login are not touched here.
                Util.Assert(cmd.ExecuteNonQuery() == 1);
            }
        }
        #endregion

        #region public override void SaveUser(User user)
        /// <summary>
        /// Inserts or updates the Users row for user.Login and then replaces its UserRights row,
        /// all in one transaction so both tables change together.
        /// </summary>
        public override void SaveUser(User user)
        {
            // A user without a login is ignored, since the login is the key for both tables.
            if (string.IsNullOrEmpty(user.Login))
                return;

            // Decided once before the retry loop and not checked again on a retry.
            var userExists = false;

            using (var connection = OpenConnection("lohn24"))
            {
                using (var cmd = GetNewCommandObject())
                {
                    cmd.Connection = connection;
                    cmd.CommandType = CommandType.Text;

                    // check wether a user record with the given login exists already
                    cmd.CommandText = "SELECT Login FROM Users WHERE Login=" +
                                      GetSqlString(user.Login);

                    using (var reader = cmd.ExecuteReader())
                        userExists = reader.Read();
                }

                // Counts retries; with the test counter < 3 the write is tried at most four times
                // in all.
                var counter = 0;

                // Each pass gets a fresh command and transaction; only commit followed by return,
                // or a rethrow, leaves the loop.
                for (; ; )
                    using (var cmd = GetNewCommandObject())
                    using (var tran = connection.BeginTransaction())
                        try
                        {
                            cmd.Connection = connection;
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = tran;

                            // The Users write is expected to touch exactly one row in either
                            // branch, checked through Util.Assert.
                            if (userExists)
                            {
                                // A null PersonID is written as the SQL literal NULL; the menu IDs
                                // are written with ToString.
                                cmd.CommandText = "UPDATE Users SET PW = " + GetSqlString(user.Password) + ", " +
                                                  "Name = " + GetSqlString(user.Name) + ", " +
                                                  "PersonID = " + (user.PersonID == null ? "NULL" : user.PersonID.ToString()) + ", " +
                                                  "LastMenuID = " + user.LastMenuID.ToString() + ", " +
                                                  "LastSubMenuID = " + user.LastSubMenuID.ToString() + " " +
                                                  "WHERE Login=" + GetSqlString(user.Login);

                                Util.Assert(cmd.ExecuteNonQuery() == 1);
                            }
                            else
                            {
                                cmd.CommandText =
                                    "INSERT INTO Users (Login, PW, Name, PersonID, LastMenuID, LastSubMenuID) " +
                                    "VALUES (" +
                                    GetSqlString(user.Login) + ", " +
                                    GetSqlString(user.Password) + ", " +
                                    GetSqlString(user.Name) + ", " +
                                    (user.PersonID == null ? "NULL" : user.PersonID.ToString()) + ", " +
                                    user.LastMenuID.ToString() + ", " +
                                    user.LastSubMenuID.ToString() + ")";

                                Util.Assert(cmd.ExecuteNonQuery() == 1);
                            }

                            // Rights are replaced, not merged: the old row is deleted and a full
                            // new row inserted, so no stale rights remain for this login.
                            cmd.CommandText = "DELETE FROM UserRights WHERE UserLogin=" + GetSqlString(user.Login);
                            cmd.ExecuteNonQuery();

                            // Column order must match the values below; EnterHours takes
                            // RightBulkEdit and CompanyData takes RightEditCompanyData, while
                            // lists go through GetSqlIntList or GetSqlStringList and flags through
                            // GetSqlBoolean.
                            cmd.CommandText =
                                "INSERT INTO UserRights (UserLogin, CreateUser, Attendance, Illness, Vacation, VacationPlanned, CustomAbsence, EnterHours, EditPerson, EditSallary, ShortNote, WorkingHours, CompanyData, Archiv, SendData, ReceiveData, Pay, ViewBirthdays, ViewAge, NewEmployee, News, Log, BookingVoucher, QuickAttendance) " +
                                "VALUES (" +
                                GetSqlString(user.Login) + ", " +
                                GetSqlBoolean(user.RightCreateUser) + ", " +
                                GetSqlIntList(user.RightAttendance) + ", " +
                                GetSqlIntList(user.RightIllness) + ", " +
                                GetSqlIntList(user.RightVacation) + ", " +
                                GetSqlIntList(user.RightVacationPlanned) + ", " +
                                GetSqlIntList(user.RightCustomAbsence) + ", " +
                                GetSqlIntList(user.RightBulkEdit) + ", " +
                                GetSqlIntList(user.RightEditPerson) + ", " +
                                GetSqlIntList(user.RightEditSallary) + ", " +
                                GetSqlBoolean(user.RightShortNote) + ", " +
                                GetSqlBoolean(user.RightWorkingHours) + ", " +
                                GetSqlBoolean(user.RightEditCompanyData) + ", " +
                                GetSqlStringList(user.RightArchiv) + ", " +
                                GetSqlBoolean(user.RightSendData) + ", " +
                                GetSqlBoolean(user.RightReceiveData) + ", " +
                                GetSqlBoolean(user.RightPay) + ", " +
                                GetSqlBoolean(user.RightViewBirthdays) + ", " +
                                GetSqlBoolean(user.RightViewAge) + ", " +
                                GetSqlBoolean(user.RightNewEmployee) + ", " +
                                GetSqlBoolean(user.RightNews) + ", " +
                                GetSqlBoolean(user.RightLog) + ", " +
                                GetSqlBoolean(user.RightBookingVoucher) + ", " +
                                GetSqlIntList(user.RightQuickAttendance) + ")";

                            cmd.ExecuteNonQuery();

                            // Users and UserRights become visible together only at this commit.
                            tran.Commit();
                            return;
                        }catch(Exception ex)
                        {
                            // Rolling back undoes the Users write and the rights delete, so a
                            // retry starts from the state before this pass.
                            tran.Rollback();

                            // Retries only when fewer than three retries were made and
                            // RetryAfterSQLFailed accepts the exception.
                            if (counter < 3 && RetryAfterSQLFailed(ex))
                            {
                                counter++;
                                continue;
                            }

                            // Reached once retries are used up or the error is not one to retry.
                            throw ex;
                        }
            }
        }
        #endregion

        #region public override void DeleteChange(Change change)
        /// <summary>
        /// Marks one change as deleted by stamping the delete date and the current user's name,
        /// login and person ID; the row itself stays in Changes.
        /// </summary>
        public override void DeleteChange(Changes.Change change)
        {
            // The method stops here whenever Util.Assert returns true for the ID check, and then
            // nothing is written.
            if (Util.Assert(change.ID >= 0))
                return;

            using (var connection = OpenConnection("lohn24"))
            using (var cmd = GetNewCommandObject())
            {
                cmd.Connection = connection;
                cmd.CommandType = CommandType.Text;

                // DateTime.Now is taken at the time the text is built, and the deleter data comes
                // from Lohn24.Instance.CurrentUser.
                cmd.CommandText = "UPDATE Changes SET " +
                                  "DeleteDate = " + GetSqlDateTime(DateTime.Now) + ", " +
                                  "Deleter = " + GetSqlString(Lohn24.Instance.CurrentUser.Name) + ", " +
                                  "DeleterLogin = " + GetSqlString(Lohn24.Instance.CurrentUser.Login) + ", " +
                                  "DeleterPersonID = " + GetSqlInt32Null(Lohn24.Instance.CurrentUser.PersonID) + " " +
                                  "WHERE ID = " + change.ID.ToString();

                cmd.ExecuteNonQuery();
            }

            // Called after the connection is closed, so it runs only when the UPDATE did not
            // throw.
            SetLastChangeMade(DbWatchType.Change);
        }
        #endregion

        #region public override void DeleteChange(List<Change> changeList)
        /// <summary>
        /// Same stamping as the single-change overload, but all rows in one transaction, so either
        /// every change is marked deleted or none is.
        /// </summary>
        public override void DeleteChange(List<Changes.Change> changeList)
        {
            using (var connection = OpenConnection("lohn24"))
            {
                var counter = 0;

                // A failure rolls back the whole batch and a retry stamps every change again from
                // the start.
                for (; ; )
                using (var tran = connection.BeginTransaction())
                    try
                    {
                        using (var cmd = GetNewCommandObject())
                        {
                            cmd.Connection = connection;
                            cmd.CommandType = CommandType.Text;
                            cmd.Transaction = tran;

                            // An empty list commits an empty transaction, and SetLastChangeMade is
                            // still called below.
                            foreach (var change in changeList)
                            {
                                // DateTime.Now is read again for each change, so rows in one batch
                                // can carry slightly different delete dates.
                                cmd.CommandText =
                                    "UPDATE Changes SET " +
                                    "DeleteDate = " + GetSqlDateTime(DateTime.Now) + ", " +
                                    "Deleter = " + GetSqlString(Lohn24.Instance.CurrentUser.Name) + ", " +
                                    "DeleterLogin = " + GetSqlString(Lohn24.Instance.CurrentUser.Login) + ", " +
                                    "DeleterPersonID = " + GetSqlInt32Null(Lohn24.Instance.CurrentUser.PersonID) + " " +
                                    "WHERE ID = " + change.ID.ToString();

                                cmd.ExecuteNonQuery();
                            }

                            tran.Commit();
                        }
                        // Leaves the retry loop only after the commit succeeded.
                        break;
                    }catch(Exception ex)
                    {
                        tran.Rollback();

                        // Same retry rule as in SaveUser: at most three retries, each only when
                        // RetryAfterSQLFailed accepts the exception.
                        if (counter < 3 && RetryAfterSQLFailed(ex))
                        {
                            counter++;
                            continue;
                        }

                        throw ex;
                    }
            }

            // Runs once per batch, not once per change.
            SetLastChangeMade(DbWatchType.Change);
        }
        #endregion

        #region public override void UpdateChange(Change change)
        /// <summary>
        /// Writes every stored field of the change back to its row, overwriting all creator,
        /// sender, receiver and deleter data plus message, employee, month and year in one UPDATE.
        /// </summary>
        public override void UpdateChange(Changes.Change change)
        {
            // Guards against a change with ID -1; the method stops whenever Util.Assert returns
            // true for this check.
            if (Util.Assert(change.ID != -1))
                return;

            using (var connection = OpenConnection("lohn24"))
            {
                var counter = 0;

                // Same retry pattern as the other writes: fresh command and transaction each pass,
                // at most four attempts.
                for (;;)
                using (var cmd = GetNewCommandObject())
                using (var tran = connection.BeginTransaction())
                    try
                    {
                        cmd.Connection = connection;
                        cmd.Transaction = tran;
                        cmd.CommandType = CommandType.Text;

                        // Nullable IDs and dates go through the Null helpers, so unset values
                        // become SQL NULL; month and year are written with ToString, and the ID is
                        // compared as a quoted literal.
                        cmd.CommandText =
                            "UPDATE Changes SET " +
                            "Creator = " + GetSqlString(change.Creator) + ", " +
                            "CreatorLogin = " + GetSqlString(change.CreatorLogin) + ", " +
                            "CreatorPersonID = " + GetSqlInt32Null(change.CreatorPersonID) + ", " +
                            "CreationDate = " + GetSqlDateTime(change.CreationDate) + ", " +
                            "Sender = " + GetSqlString(change.Sender) + ", " +
                            "SenderLogin = " + GetSqlString(change.SenderLogin) + ", " +
                            "SenderPersonID = " + GetSqlInt32Null(change.SenderPersonID) + ", " +
                            "SendDate = " + GetSqlDateTimeNull(change.SendDate) + ", " +
                            "LohnUser = " + GetSqlString(change.LohnUser) + ", " +
                            "DoneDate = " + GetSqlDateTimeNull(change.DoneDate) + ", " +
                            "Receiver = " + GetSqlString(change.Receiver) + ", " +
                            "ReceiverLogin = " + GetSqlString(change.ReceiverLogin) + ", " +
                            "ReceiverPersonID = " + GetSqlInt32Null(change.ReceiverPersonID) + ", " +
                            "ReceivedDate = " + GetSqlDateTimeNull(change.ReceivedDate) + ", " +
                            "Deleter = " + GetSqlString(change.Deleter) + ", " +
                            "DeleterLogin = " + GetSqlString(change.DeleterLogin) + ", " +
                            "DeleterPersonID = " + GetSqlInt32Null(change.DeleterPersonID) + ", " +
                            "DeleteDate = " + GetSqlDateTimeNull(change.DeleteDate) + ", " +
                            "Employee = " + GetSqlInt32Null(change.EmployeeID) + ", " +
                            "Message = " + GetSqlString(change.Message) + ", " +
                            "MonthValue = " + change.Month.ToString() + ", " +
                            "YearValue = " + change.Year.ToString() + " " +
                            "WHERE ID='" + change.ID.ToString() + "'";

                        cmd.ExecuteNonQuery();

                        tran.Commit();
                        break;

                    }catch(Exception ex)
                    {
                        tran.Rollback();

                        if( counter < 3 && RetryAfterSQLFailed( ex ) )
                        {
                            counter++;
                            continue; // try again
                        }

                        // rethrow
                        throw ex;
                    }
            }

            // Reached only after a successful commit, since every failure path leaves by throwing.
            SetLastChangeMade(DbWatchType.Change);
        }
        #endregion


    }
}
