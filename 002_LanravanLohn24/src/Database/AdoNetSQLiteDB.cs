/*
 * Provides the SQLite storage layer for one data folder. It creates the folder's database files
 * from templates, opens file connections (rekeying a file whose encryption does not match the
 * current crypt setting) and cached in-memory copies, and converts reader values to .NET types and
 * .NET values to SQL literal text. Schema upgrades go through ReorganizeDB, which runs
 * ReorganizeDBDelegate on a progress dialog: very old files are rebuilt from the empty template
 * with their shared columns copied over, then per-version changes are applied and DBVersion is
 * stamped. The Get* readers and GetSql* writers are paired, so list and flag columns stored as
 * comma-joined text must be written and read through matching methods. Every instance shares one
 * static cache of column lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Database
{
    /// <summary>
    /// SQLite implementation of the file database base class. Each instance is bound to one folder
    /// through MandantPath, which holds lohn24.db3 and AttendanceTimeLog.db3.
    /// </summary>
    public class AdoNetSQLiteDB : AdoNetFileDB
    {
        /// <summary>
        /// Column-existence cache shared by all instances. The outer key is the table name, ':' and
        /// the lower-cased connection string plus an optional folder suffix; the inner key is the
        /// column name as passed in. CheckIfColumnExits creates it lazily and only ever adds
        /// entries, so a value stays as first found for the life of the process.
        /// </summary>
        private static Dictionary<string, Dictionary<string, bool>> m_dictColumnExists;

        /// <summary>
        /// Binds the instance to dbPath and makes sure its database files exist, copying templates
        /// from the program folder where they are missing.
        /// </summary>
        public AdoNetSQLiteDB(string dbPath)
          : base()
        {
            // MandantPath must be set before the existence checks below, because every target path
            // is built from it.
            this.MandantPath = dbPath;
            if (!File.Exists(Application.StartupPath + @"\empty" + this.GetDbFileExtension()))
            {
                // Without the empty template the user sees an error and the process ends with exit
                // code 0 instead of throwing, so callers never receive a half-built instance.
                MessageBoxEx.Show(Resources.IDS_EMPTY_DB_NOT_FOUND, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                System.Environment.Exit(0);
            }
            // A folder without lohn24.db3 gets a fresh copy of the empty template; an existing
            // file is left as it is.
            if (!File.Exists(this.MandantPath + @"\lohn24" + this.GetDbFileExtension()))
            {
                File.Copy(Application.StartupPath + @"\empty" + this.GetDbFileExtension(), this.MandantPath + @"\lohn24" + this.GetDbFileExtension());
            }
            // The attendance file comes from its own template in the program folder, and the
            // source's existence is not checked first, so File.Copy throws if that template is
            // absent.
            if (!File.Exists(this.MandantPath + @"\AttendanceTimeLog" + this.GetDbFileExtension()))
            {
                File.Copy(Application.StartupPath + @"\AttendanceTimeLog" + this.GetDbFileExtension(), this.MandantPath + @"\AttendanceTimeLog" + this.GetDbFileExtension());
            }
            // The returned list is discarded here.
            this.GetAvailableLohnYears();
        }

        /// <summary>
        /// Closes every pooled in-memory copy and drops the pool, so a later OpenMemoryDbConnection
        /// starts a new pool and copies the files from disk again.
        /// </summary>
        public override void Dispose()
        {
            if (this.memoryConnectionPool != null)
            {
                foreach (KeyValuePair<string, DbConnection> pair in this.memoryConnectionPool)
                {
                    DbConnection connection = pair.Value;
                    AdoNetFileDB.CloseDbConnection(ref connection);
                }
            }
            this.memoryConnectionPool = null;
        }

        /// <summary>
        /// Factory hook the base class uses to get SQLite-typed commands.
        /// </summary>
        protected override DbCommand GetNewCommandObject()
        {
            return (DbCommand)new SQLiteCommand();
        }

        /// <summary>
        /// hCon must be a SQLiteConnection; any other connection type throws InvalidCastException
        /// at the cast.
        /// </summary>
        protected override DbDataAdapter GetDbDataAdapter(string strSQL, DbConnection hCon)
        {
            return (DbDataAdapter)new SQLiteDataAdapter(strSQL, (SQLiteConnection)hCon);
        }

        /// <summary>
        /// This overload nulls only its own parameter, so the caller's variable still points at the
        /// now closed connection.
        /// </summary>
        private static void CloseDBConnection(DbConnection con)
        {
            AdoNetSQLiteDB.CloseDBConnection(ref con);
        }

        /// <summary>
        /// Closes and disposes the connection and sets the caller's variable to null through ref,
        /// so it cannot be reused by mistake. A null connection returns at once.
        /// </summary>
        private static void CloseDBConnection(ref DbConnection con)
        {
            if (con == null)
                return;
            con.Close();
            con.Dispose();
            con = (DbConnection)null;
            // The forced collection and the wait for finalizers both finish before returning.
            // ReorganizeDBDelegate moves the update file right after calling this, and
            // DoSpecialVersionReorganization reopens the same files after each close.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Opens an existing file with the key that matches DatabaseBridge.NoCrypt. If that fails,
        /// it opens the file with the opposite setting and rekeys it, so after a successful return
        /// the file's encryption matches the current setting. The method returns null when
        /// Util.Assert, given whether the file exists, returns true.
        /// </summary>
        protected override DbConnection OpenFileDbConnection(string pathToDB)
        {
            if (Util.Assert(File.Exists(pathToDB)))
                return (DbConnection)null;
            // FailIfMissing makes Open throw instead of silently creating an empty database at a
            // wrong path.
            SQLiteConnectionStringBuilder stringBuilder = new SQLiteConnectionStringBuilder()
            {
                DataSource = pathToDB,
                FailIfMissing = true
            };
            if (!DatabaseBridge.NoCrypt)
                stringBuilder.Password = Util.GetDBPassword();
            // The connection string carries the password, so the retry below has to build a new
            // connection from an updated builder rather than reuse this one.
            SQLiteConnection cn = new SQLiteConnection(stringBuilder.ConnectionString, true);
            try
            {
                cn.Open();
                // Opening alone does not read the file. Reading the schema version forces the
                // first page read, so a wrong or missing key shows up here as SQLiteException
                // rather than at a later query.
                using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA schema_version;", cn))
                    ((DbCommand)cmd).ExecuteScalar();
            }
            catch (SQLiteException)
            {
                // Second try with the other key. For example, with NoCrypt set, a file that is
                // still encrypted is opened with the password and then rekeyed to an empty
                // password, which stores it unencrypted from then on.
                if (DatabaseBridge.NoCrypt)
                    stringBuilder.Password = Util.GetDBPassword();
                else
                    stringBuilder.Password = (string)null;
                cn = new SQLiteConnection(stringBuilder.ConnectionString, true);
                try
                {
                    cn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("PRAGMA schema_version;", cn))
                        ((DbCommand)cmd).ExecuteScalar();
                    // ChangePassword with an empty string removes the encryption, and with the
                    // password it encrypts the file, bringing the file in line with the current
                    // setting.
                    cn.ChangePassword(DatabaseBridge.NoCrypt ? "" : Util.GetDBPassword());
                }
                catch (Exception)
                {
                    // If both keys fail, the user sees the file path in an error message and the
                    // exception propagates to the caller.
                    MessageBoxEx.Show(string.Format(Resources.IDS_DATABASE_ERROR, (object)pathToDB), Resources.IDS_ERROR, MessageBoxIcon.Hand);
                    throw;
                }
            }
            return (DbConnection)cn;
        }

        /// <summary>
        /// Returns the cached in-memory copy of the named database, creating it on the first
        /// request by copying the whole file into a ':memory:' connection. The disk connection is
        /// disposed right after the copy, so later work on the returned connection touches only the
        /// memory copy.
        /// </summary>
        protected override DbConnection OpenMemoryDbConnection(string strFileName)
        {
            // The pool is created lazily and is set back to null by Dispose.
            if (this.memoryConnectionPool == null)
                this.memoryConnectionPool = new Dictionary<string, DbConnection>();
            if (!this.memoryConnectionPool.ContainsKey(strFileName))
            {
                try
                {
                    using (SQLiteConnection sqLiteConnection = (SQLiteConnection)this.OpenConnection(strFileName))
                    {
                        if (sqLiteConnection != null)
                        {
                            SQLiteConnection cn = new SQLiteConnection("Data Source=:memory:");
                            ((DbConnection)cn).Open();
                            // A page count of -1 copies all pages in one step, with no progress
                            // callback and no retry delay.
                            sqLiteConnection.BackupDatabase((SQLiteConnection)cn, "main", "main", -1, (SQLiteBackupCallback)null, 0);
                            // Pooled under the name passed in, so later requests with the same
                            // name return this same connection.
                            this.memoryConnectionPool.Add(strFileName, (DbConnection)cn);
                        }
                        else
                            return (DbConnection)null;
                    }
                }
                catch (Exception ex)
                {
                    // Errors during the copy are only logged, and no pool entry is added for this
                    // name.
                    Util.Log.WriteMessage("Im MemDBOpen" + ex.Message);
                }
            }
            return this.memoryConnectionPool[strFileName];
        }

        /// <summary>
        /// The constructor builds its template and database paths with this extension.
        /// </summary>
        protected override string GetDbFileExtension()
        {
            return ".db3";
        }

        /// <summary>
        /// Returns null for a database NULL and otherwise the value's ToString text, so numbers and
        /// dates come back in their .NET string form.
        /// </summary>
        protected override string GetStringNull(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return (string)null;
            return reader[index].ToString();
        }

        /// <summary>
        /// Maps NULL to an empty string for callers that do not distinguish missing text.
        /// </summary>
        protected override string GetString(DbDataReader reader, int index)
        {
            string stringNull = this.GetStringNull(reader, index);
            if (stringNull == null)
                return "";
            return stringNull;
        }

        /// <summary>
        /// Reads flags stored either as text or as numbers. 'True' and '1' give true, any other
        /// non-null value such as 'False', '0' or '2' gives false, and NULL gives null.
        /// </summary>
        protected override bool? GetBoolNull(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return new bool?();
            if (!(reader[index].ToString() == "True"))
                return new bool?(reader[index].ToString() == "1");
            return new bool?(true);
        }

        /// <summary>
        /// GetInt32 reads the integer through the provider, and GetInt32 below maps NULL to 0.
        /// </summary>
        protected override int? GetInt32Null(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return new int?();
            return new int?(reader.GetInt32(index));
        }

        protected override int GetInt32(DbDataReader reader, int index)
        {
            int? int32Null = this.GetInt32Null(reader, index);
            if (!int32Null.HasValue)
                return 0;
            return int32Null.Value;
        }

        /// <summary>
        /// Parses integers stored as text. NULL and empty text both give null, while non-numeric
        /// text makes Convert.ToInt32 throw FormatException.
        /// </summary>
        protected override int? GetInt32NullFromString(DbDataReader reader, int index)
        {
            string stringNull = this.GetStringNull(reader, index);
            if (!string.IsNullOrEmpty(stringNull))
                return new int?(Convert.ToInt32(stringNull));
            return new int?();
        }

        /// <summary>
        /// The non-empty check goes through Util.Assert, and when that call returns true the result
        /// is 0 instead of a parse.
        /// </summary>
        protected override int GetInt32FromString(DbDataReader reader, int index)
        {
            string stringNull = this.GetStringNull(reader, index);
            if (Util.Assert(!string.IsNullOrEmpty(stringNull)))
                return 0;
            return Convert.ToInt32(stringNull);
        }

        /// <summary>
        /// NULL maps to Employed, and stored codes 0 to 6 map to the named receiver types. Any
        /// other number is cast straight to the enum, so unknown codes come through as undefined
        /// enum values rather than failing.
        /// </summary>
        protected override Payment.ReceiverType GetPaymentReceiverType(DbDataReader reader, int index)
        {
            int? int32Null = this.GetInt32Null(reader, index);
            if (!int32Null.HasValue)
                return Payment.ReceiverType.Employed;
            switch (int32Null.Value)
            {
                case 0:
                    return Payment.ReceiverType.Employed;
                case 1:
                    return Payment.ReceiverType.Worker;
                case 2:
                    return Payment.ReceiverType.Assistend;
                case 3:
                    return Payment.ReceiverType.HealthInsurance;
                case 4:
                    return Payment.ReceiverType.TaxOffice;
                case 5:
                    return Payment.ReceiverType.Other;
                case 6:
                    return Payment.ReceiverType.Manual;
                default:
                    return (Payment.ReceiverType)int32Null.Value;
            }
        }

        /// <summary>
        /// Any read error is written to the console and reported as null, so GetDecimal turns an
        /// unreadable value into 0.
        /// </summary>
        protected override Decimal? GetDecimalNull(DbDataReader reader, int index)
        {
            try
            {
                if (reader.IsDBNull(index))
                    return new Decimal?();
                return new Decimal?(reader.GetDecimal(index));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new Decimal?();
            }
        }

        /// <summary>
        /// Returns 0 for both NULL and unreadable values, so a caller cannot tell them apart from a
        /// stored zero.
        /// </summary>
        protected override Decimal GetDecimal(DbDataReader reader, int index)
        {
            Decimal? decimalNull = this.GetDecimalNull(reader, index);
            if (!decimalNull.HasValue)
                return new Decimal(0);
            return decimalNull.Value;
        }

        /// <summary>
        /// Relies on the provider to parse the stored date; see GetSqlDateTime for the format this
        /// class writes.
        /// </summary>
        protected override DateTime? GetDateTimeNull(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return new DateTime?();
            return new DateTime?(reader.GetDateTime(index));
        }

        /// <summary>
        /// A NULL date returns DateTime.Now rather than throwing; Util.Assert is called with the
        /// has-value check first.
        /// </summary>
        protected override DateTime GetDateTime(DbDataReader reader, int index)
        {
            DateTime? dateTimeNull = this.GetDateTimeNull(reader, index);
            if (Util.Assert(dateTimeNull.HasValue) || !dateTimeNull.HasValue)
                return DateTime.Now;
            return dateTimeNull.Value;
        }

        /// <summary>
        /// Parses a comma-separated text list of integers. For ' 1, 2,,3' the split drops the empty
        /// part and yields '1', ' 2' and '3', each trimmed before parsing. A part is added only
        /// when Util.Assert, given the parse result, returns false. NULL or empty text gives an
        /// empty list, never null.
        /// </summary>
        protected override List<int> GetIntList(DbDataReader reader, int index)
        {
            List<int> list = new List<int>();
            if (reader.IsDBNull(index) || string.IsNullOrEmpty(reader[index].ToString()))
                return list;
            foreach (string s in reader[index].ToString().Split(new char[1]
            {
        ','
            }, StringSplitOptions.RemoveEmptyEntries))
            {
                int result;
                if (!Util.Assert(int.TryParse(s.Trim(), out result)))
                    list.Add(result);
            }
            return list;
        }

        /// <summary>
        /// Reverses GetSqlStringList. Escaped commas are swapped for a marker before splitting on
        /// ',', then restored as plain commas, and a backslash-quote becomes a quote. For example,
        /// stored text a\,b,it\'s gives the items 'a,b' and 'it's'. Empty parts are dropped, so
        /// empty strings do not survive a round trip.
        /// </summary>
        protected override List<string> GetStringList(DbDataReader reader, int index)
        {
            List<string> list = new List<string>();
            if (reader.IsDBNull(index) || string.IsNullOrEmpty(reader[index].ToString()))
                return list;
            string str = reader[index].ToString();
            // The marker must not occur in stored data, or it would be turned into a comma after
            // the split.
            str = str.Replace("\\,", "@we§$%fer2345");
            char[] separator = new char[1] { ',' };
            foreach (string strB2 in str.Split(separator, StringSplitOptions.RemoveEmptyEntries))
            {
                string entry = strB2.Replace("@we§$%fer2345", ",");
                entry = entry.Replace("\\'", "'");
                list.Add(entry);
            }
            return list;
        }

        /// <summary>
        /// Unlike the other list readers, NULL or empty text returns null rather than an empty
        /// array. Each number above 0 is true, so '1,0,2' gives true, false, true.
        /// </summary>
        protected override bool[] GetBoolArray(DbDataReader reader, int index)
        {
            if (reader.IsDBNull(index) || string.IsNullOrEmpty(reader[index].ToString()))
                return (bool[])null;
            List<bool> list = new List<bool>();
            foreach (string s in reader[index].ToString().Split(new char[1]
            {
        ','
            }, StringSplitOptions.RemoveEmptyEntries))
            {
                int result;
                if (!Util.Assert(int.TryParse(s.Trim(), out result)))
                    list.Add(result > 0);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Quotes a string as an SQL literal, doubling embedded quotes, so O'Neil becomes
        /// 'O''Neil'. Null becomes the unquoted keyword NULL.
        /// </summary>
        protected override string GetSqlString(string str)
        {
            if (str != null)
                return "'" + str.Replace("'", "''") + "'";
            return "NULL";
        }

        /// <summary>
        /// Booleans are written as the numbers 1 and 0, which GetBoolNull reads back through its
        /// '1' case.
        /// </summary>
        protected override string GetSqlBoolean(bool value)
        {
            if (!value)
                return "0";
            return "1";
        }

        /// <summary>
        /// The nullable variants of this and the writers below map a missing value to the unquoted
        /// keyword NULL and otherwise delegate.
        /// </summary>
        protected override string GetSqlBooleanNull(bool? value)
        {
            if (!value.HasValue)
                return "NULL";
            return this.GetSqlBoolean(value.Value);
        }

        /// <summary>
        /// Writes dates in the invariant sortable pattern yyyy-MM-ddTHH:mm:ss. The text sorts in
        /// date order and does not depend on the user's culture; fractional seconds are dropped.
        /// </summary>
        protected override string GetSqlDateTime(DateTime dt)
        {
            return "'" + dt.ToString("s", (IFormatProvider)DateTimeFormatInfo.InvariantInfo) + "'";
        }

        protected override string GetSqlDateTimeNull(DateTime? dt)
        {
            if (!dt.HasValue)
                return "NULL";
            return this.GetSqlDateTime(dt.Value);
        }

        /// <summary>
        /// The en-US culture forces a dot as the decimal separator, so 1234.5m becomes '1234.5'
        /// whatever the user's culture; the value is written as quoted text.
        /// </summary>
        protected override string GetSqlDecimal(Decimal dec)
        {
            return "'" + dec.ToString((IFormatProvider)new System.Globalization.CultureInfo("en-US")) + "'";
        }

        protected override string GetSqlDecimalNull(Decimal? dec)
        {
            if (!dec.HasValue)
                return "NULL";
            return this.GetSqlDecimal(dec.Value);
        }

        /// <summary>
        /// Integers are written unquoted.
        /// </summary>
        protected override string GetSqlInt32Null(int? num)
        {
            if (num.HasValue)
                return num.Value.ToString();
            return "NULL";
        }

        /// <summary>
        /// Writes the list as one quoted text value for GetIntList, so [3, 5] becomes '3,5'. A null
        /// or empty list becomes '' (empty text), not NULL.
        /// </summary>
        protected override string GetSqlIntList(List<int> list)
        {
            string str = "";
            if (list != null && list.Count > 0)
            {
                foreach (int value in list)
                    str = str + value.ToString() + ",";
                // Cuts off the trailing comma left by the loop.
                str = str.Substring(0, str.Length - 1);
            }
            return "'" + str + "'";
        }

        /// <summary>
        /// Each item has its commas escaped as \, and its quotes as \' before the items are joined
        /// with commas, and the whole text then gets SQL quote doubling. For example, ['a,b',
        /// "it's"] becomes a\,b,it\'s and then the literal 'a\,b,it\''s', which GetStringList turns
        /// back into the two items.
        /// </summary>
        protected override string GetSqlStringList(List<string> list)
        {
            string str = "";
            if (list != null && list.Count > 0)
            {
                foreach (string value in list)
                {
                    string escaped = value.Replace(",", "\\,");
                    escaped = escaped.Replace("'", "\\'");
                    str = str + escaped + ",";
                }
                str = str.Substring(0, str.Length - 1);
            }
            return "'" + str.Replace("'", "''") + "'";
        }

        /// <summary>
        /// [true, false, true] becomes '1,0,1'. Null or empty input gives '', which GetBoolArray
        /// reads back as null.
        /// </summary>
        protected override string GetSqlBoolArray(bool[] list)
        {
            string str = "";
            if (list != null && list.Length > 0)
            {
                foreach (bool flag in list)
                    str = str + (flag ? "1" : "0") + ",";
                str = str.Substring(0, str.Length - 1);
            }
            return "'" + str + "'";
        }

        /// <summary>
        /// Runs VACUUM on the given file, rebuilding it and releasing free pages. Any exception,
        /// including one raised while opening the file, is swallowed and reported as false.
        /// </summary>
        public override bool CompaqSQLiteDB(string dbFile)
        {
            try
            {
                using (DbConnection connection = this.OpenFileDbConnection(dbFile))
                {
                    using (DbCommand newCommandObject = this.GetNewCommandObject())
                    {
                        newCommandObject.Connection = connection;
                        newCommandObject.CommandType = CommandType.Text;
                        newCommandObject.CommandText = "VACUUM";
                        newCommandObject.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans the program folder for subfolders whose names parse as an int and that contain
        /// lohn24.db3, and opens each one as a database. A folder is listed only if it has a
        /// non-empty ID and at least one year. A folder with an ID but no years shows an error box
        /// and is skipped.
        /// </summary>
        public static LinkedList<DatabaseBridge> GetLohnBuchalungsDBsImpl()
        {
            LinkedList<DatabaseBridge> linkedList = new LinkedList<DatabaseBridge>();
            foreach (string directory in Directory.GetDirectories(Application.StartupPath))
            {
                int result;
                if (int.TryParse(Path.GetFileName(directory), out result) && File.Exists(directory + "\\lohn24.db3"))
                {
                    // Constructing the instance may copy template files into the folder.
                    AdoNetSQLiteDB adoNetSqLiteDb = new AdoNetSQLiteDB(directory);
                    if (!string.IsNullOrEmpty(adoNetSqLiteDb.GetL24ID()))
                    {
                        if (adoNetSqLiteDb.GetAvailableLohnYears().Count > 0)
                            linkedList.AddLast((DatabaseBridge)adoNetSqLiteDb);
                        else
                            MessageBoxEx.Show((Form)null, Resources.IDS_NO_LOHN_DATA_FOUND, Resources.IDS_DB_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            return linkedList;
        }

        /// <summary>
        /// Reads the first row of DBVersion. An empty table counts as version 0, which makes
        /// ReorganizeDBDelegate run every upgrade step.
        /// </summary>
        private int GetCurrentDBVersion()
        {
            using (DbConnection connection = this.OpenConnection("lohn24"))
            {
                using (DbCommand command = (DbCommand)new SQLiteCommand())
                {
                    command.Connection = connection;
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT Version FROM DBVersion";
                    using (DbDataReader reader = command.ExecuteReader())
                        return !reader.Read() ? 0 : reader.GetInt32(0);
                }
            }
        }

        /// <summary>
        /// True only for an exact match, so a file newer than the program also counts as not up to
        /// date.
        /// </summary>
        public override bool IsDBVersionUpToDate()
        {
            return this.GetCurrentDBVersion() == AdoNetSQLiteDB.DBVersion;
        }

        /// <summary>
        /// Upgrade routine run by the progress dialog; it returns a boxed bool that ReorganizeDB
        /// reads back. Versions below 44 are first rebuilt from the empty template. After that,
        /// every step whose threshold is above the version read at the start runs in ascending
        /// order, and DBVersion is set last.
        /// </summary>
        private object ReorganizeDBDelegate(object[] none)
        {
            ProgressThreadDialog.RaiseUpdateProgress(0, Resources.IDS_REORGANIZING_DB_TASK, 0);
            // Read once at the start. The rebuild does not change this value, so after a rebuild
            // every later step with a higher threshold also runs.
            int currentDbVersion = this.GetCurrentDBVersion();
            if (currentDbVersion < 44)
            {
                // The rebuild targets a fresh copy of the empty template in the temp folder:
                // table1 is that new file and dbConnection1 holds the current data.
                Util.CopyOverwriteFile(Application.StartupPath + "\\empty.db3", Lohn24.GetTempPath() + "update.db3");
                DbConnection table1 = this.OpenFileDbConnection(Lohn24.GetTempPath() + "update.db3");
                using (DbConnection dbConnection1 = this.OpenConnection("lohn24"))
                {
                    using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                    {
                        sqLiteCommand.Connection = (SQLiteConnection)table1;
                        ((DbCommand)sqLiteCommand).CommandType = CommandType.Text;
                        // Collects the table and column names of the new schema. Only tables and
                        // columns present in both the old and the new file are copied later.
                        DataTable schema1 = table1.GetSchema("Tables", new string[4]
                        {
              (string) null,
              (string) null,
              (string) null,
              "TABLE"
                        });
                        ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_ANALYSE_NEW_DB_TASK, 0);
                        Dictionary<string, List<string>> dictionary1 = new Dictionary<string, List<string>>();
                        int num1 = 0;
                        foreach (DataRow row1 in schema1.Rows)
                        {
                            string tableName = row1["TABLE_NAME"].ToString();
                            DataTable schema2 = table1.GetSchema("Columns", new string[4]
                            {
                (string) null,
                (string) null,
                tableName,
                (string) null
                            });
                            List<string> list = new List<string>();
                            foreach (DataRow row2 in schema2.Rows)
                                list.Add(row2["COLUMN_NAME"].ToString());
                            dictionary1.Add(tableName, list);
                            ProgressThreadDialog.RaiseUpdateProgress(1, (long)++num1, (long)schema1.Rows.Count);
                        }
                        // The new file's triggers are saved and dropped before copying so that the
                        // bulk INSERTs do not fire them; they are recreated from their saved SQL
                        // after the copy.
                        Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                        ((DbCommand)sqLiteCommand).CommandText = "SELECT name, sql FROM sqlite_master WHERE type = 'trigger'";
                        using (SQLiteDataReader sqLiteDataReader = sqLiteCommand.ExecuteReader())
                        {
                            while (((DbDataReader)sqLiteDataReader).Read())
                                dictionary2.Add(((DbDataReader)sqLiteDataReader)[0].ToString(), ((DbDataReader)sqLiteDataReader)[1].ToString());
                            ((DbDataReader)sqLiteDataReader).Close();
                        }
                        foreach (KeyValuePair<string, string> keyValuePair in dictionary2)
                        {
                            ((DbCommand)sqLiteCommand).CommandText = "DROP TRIGGER " + keyValuePair.Key;
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                        // Old-format fixes run now, before the copy. Some of them change rows in
                        // the current lohn24 file so the copied data already has the new form, and
                        // one writes directly into update.db3.
                        this.DoSpecialVersionReorganization();
                        DataTable schema3 = dbConnection1.GetSchema("Tables", new string[4]
                        {
              (string) null,
              (string) null,
              (string) null,
              "TABLE"
                        });
                        ProgressThreadDialog.RaiseUpdateProgress(0, 33);
                        // Attaching the current file as schema Lohn24 on the new connection lets
                        // each table be copied with a single INSERT ... SELECT statement.
                        ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_CONVERTING_DATA_TASK, 0);
                        ((DbCommand)sqLiteCommand).CommandText = "ATTACH " + this.GetSqlString(this.MandantPath + "\\lohn24.db3") + " AS Lohn24";
                        ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        num1 = 0;
                        foreach (DataRow row1 in schema3.Rows)
                        {
                            string tableName1 = row1["TABLE_NAME"].ToString();
                            // DBVersion is not copied, so the new file keeps the template's
                            // version row until the final UPDATE.
                            if (!(tableName1 == "DBVersion"))
                            {
                                // Old tables missing from the new schema are dropped from the
                                // data, and old columns missing from the new table are left out.
                                if (dictionary1.ContainsKey(tableName1))
                                {
                                    string str1 = "INSERT INTO " + tableName1 + " (";
                                    string str2 = "SELECT ";
                                    DataTable schema4 = dbConnection1.GetSchema("Columns", new string[4]
                                    {
                    (string) null,
                    (string) null,
                    tableName1,
                    (string) null
                                    });
                                    // flag stays false when no column is shared, and such a table
                                    // is skipped. For table T with common columns A and B the
                                    // statement is INSERT INTO T ([A], [B]) SELECT [A], [B] FROM
                                    // Lohn24.T; new columns not in the old table take their
                                    // defaults.
                                    bool flag = false;
                                    checked
                                    {
                                        foreach (DataRow row2 in schema4.Rows)
                                        {
                                            string columnName = row2["COLUMN_NAME"].ToString();
                                            if (dictionary1[tableName1].Contains(columnName))
                                            {
                                                str1 = str1 + "[" + columnName + "], ";
                                                str2 = str2 + "[" + columnName + "], ";
                                                flag = true;
                                            }
                                        }
                                        if (!flag) { continue; }
                                        str2 = str2.Replace(" Memo, ", " [Memo], ");
                                        str1 = str1.Replace(" Memo, ", " [Memo], ");
                                        str2 = str2.Replace(" Position, ", " [Position], ");
                                        str1 = str1.Replace(" Position, ", " [Position], ");
                                        // Cuts the trailing ', ' left by the loop from both column
                                        // lists.
                                        string str = str1.Substring(0, str1.Length - 2);
                                        string selectString = str2.Substring(0, str2.Length - 2);
                                        ((DbCommand)sqLiteCommand).CommandText = str + ") " + selectString + " FROM Lohn24." + tableName1;
                                        ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                                    }
                                }
                                // Progress counts every old table except DBVersion, including
                                // tables that were skipped.
                                ProgressThreadDialog.RaiseUpdateProgress(1, (long)++num1, (long)schema3.Rows.Count);
                            }
                        }
                        ((DbCommand)sqLiteCommand).CommandText = "DETACH Lohn24";
                        ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        // After the copy, rows with CreateUser = 1 get every right: bit columns
                        // are set to 1 and text columns other than UserLogin are set to '-1'.
                        DataTable schema5 = table1.GetSchema("Columns", new string[4]
                        {
              (string) null,
              (string) null,
              "UserRights",
              (string) null
                        });
                        foreach (DataRow row in schema5.Rows)
                        {
                            string columnName = row["COLUMN_NAME"].ToString();
                            if (row["DATA_TYPE"].ToString() == "bit")
                            {
                                ((DbCommand)sqLiteCommand).CommandText = "UPDATE UserRights SET " + columnName + " = 1 WHERE CreateUser = 1";
                                ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            }
                            else if (columnName != "UserLogin" && row["DATA_TYPE"].ToString() == "text")
                            {
                                ((DbCommand)sqLiteCommand).CommandText = "UPDATE UserRights SET " + columnName + " = '-1' WHERE CreateUser = 1";
                                ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            }
                        }
                        // Recreates the triggers dropped before the copy, now that the data is in
                        // place.
                        foreach (KeyValuePair<string, string> keyValuePair in dictionary2)
                        {
                            ((DbCommand)sqLiteCommand).CommandText = keyValuePair.Value;
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                        ProgressThreadDialog.RaiseUpdateProgress(0, 66);
                        ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_COPYING_NEW_DB_TASK, 0);
                    }
                }
                // File swap. The current file becomes lohn24.bak, replacing an older backup, and
                // the new connection is closed so that its file can be moved. The temp file then
                // becomes lohn24.db3. The using block above has already closed the connection to
                // the current file.
                try
                {
                    Util.MoveOverwriteFile(this.MandantPath + "\\lohn24.db3", this.MandantPath + "\\lohn24.bak");
                    ProgressThreadDialog.RaiseUpdateProgress(1, 45);
                    AdoNetSQLiteDB.CloseDBConnection(ref table1);
                    Util.MoveOverwriteFile(Lohn24.GetTempPath() + "update.db3", this.MandantPath + "\\lohn24.db3");
                    ProgressThreadDialog.RaiseUpdateProgress(1, 90);
                }
                catch (Exception ex)
                {
                    // A failed move shows the message and ends the upgrade with false before any
                    // per-version step runs.
                    MessageBoxEx.Show(Resources.IDS_REORGAIZATION_IO_ERROR + "\n" + ex.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return (object)false;
                }
                ProgressThreadDialog.RaiseUpdateProgress(0, 100);
                ProgressThreadDialog.RaiseUpdateProgress(1, 100);
            }
            // Per-version steps run on the current file, which is the rebuilt one if a rebuild
            // ran. Each step runs when the starting version is below its threshold.
            try
            {
                using (SQLiteConnection sqLiteConnection = (SQLiteConnection)this.OpenConnection("lohn24"))
                {
                    ProgressThreadDialog.RaiseUpdateProgress(0, 50);
                    ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_COPYING_NEW_DB_TASK, 50);
                    // Adds the Attendance right if it is missing and seeds it from VacationPlanned
                    // for every user.
                    if (currentDbVersion < 45)
                    {
                        if (!this.CheckIfColumnExits("UserRights", "Attendance", (DbConnection)sqLiteConnection, ""))
                            this.AlterTableAdd((DbConnection)sqLiteConnection, "UserRights", new Tuple<string, string>("Attendance", "Text"));
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "UPDATE UserRights SET Attendance = VacationPlanned";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    // Column additions check first because the file may already have the column,
                    // for example from the template after a rebuild, and ALTER TABLE ADD COLUMN
                    // fails on a duplicate name.
                    if (currentDbVersion < 46 && !this.CheckIfColumnExits("NewsFiles", "nodirectsend", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "NewsFiles", new Tuple<string, string>("nodirectsend", "BOOLEAN"));
                    if (currentDbVersion < 47 && !this.CheckIfColumnExits("Absence", "FromLohn", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "Absence", new Tuple<string, string>("FromLohn", "BOOLEAN"));
                    if (currentDbVersion < 49 && !this.CheckIfColumnExits("AttendanceTime", "Activity", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "AttendanceTime", new Tuple<string, string>("Activity", "TEXT"));
                    if (currentDbVersion < 51 && !this.CheckIfColumnExits("EmployeeSettings", "HomeOffice", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "EmployeeSettings", new Tuple<string, string>("HomeOffice", "BOOLEAN"));
                    // Runs only when GetOfficeID returns '12003', and then removes the saved
                    // SelectedHolidayState option.
                    if (currentDbVersion < 52 && this.GetOfficeID() == "12003")
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "DELETE FROM Options WHERE NAME = " + this.GetSqlString("SelectedHolidayState");
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    if (currentDbVersion < 53 && !this.CheckIfColumnExits("BulkEditEntry", "FromImport", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "BulkEditEntry", new Tuple<string, string>("FromImport", "BOOLEAN"));
                    // The three WorkingHours columns are added without an existence check, so this
                    // step relies on them not being present yet.
                    if (currentDbVersion < 58)
                    {
                        this.AlterCreateTable((DbConnection)sqLiteConnection, "Schichten");
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "WorkingHours", new Tuple<string, string>("DayID", "INTEGER"));
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "WorkingHours", new Tuple<string, string>("WHType", "INTEGER"));
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "WorkingHours", new Tuple<string, string>("WHColor", "INTEGER"));
                    }
                    // SQLite cannot change a primary key in place, so the table is rebuilt: create
                    // a copy with the new key, copy the rows, drop the original and rename the
                    // copy.
                    if (currentDbVersion < 59)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "CREATE TABLE WorkingHours_Copy ( ID INTEGER NOT NULL,Weekday         INTEGER NOT NULL, StartValue TEXT,EndValue        TEXT,StartPauseValue TEXT,EndPauseValue   TEXT,DayOff BIT,DayID           INTEGER,WHType INTEGER,WHColor         INTEGER,PRIMARY KEY(ID, Weekday, StartValue, WHType))";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "INSERT INTO WorkingHours_Copy (ID, Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue, DayOff, DayID, WHType, WHColor) SELECT ID, Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue, DayOff, DayID, WHType, WHColor FROM WorkingHours";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "DROP TABLE WorkingHours";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "ALTER TABLE WorkingHours_Copy RENAME TO WorkingHours";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    // Rebuilds WorkingHours again with the key (ID, Weekday, StartValue) and
                    // without DayID, WHType and WHColor. GROUP BY on the key keeps one row per key
                    // so that the INSERT does not hit duplicate keys, and any leftover copy table
                    // is dropped first.
                    if (currentDbVersion < 61)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "DROP TABLE IF EXISTS WorkingHours_Copy;";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "CREATE TABLE WorkingHours_Copy ( ID INTEGER NOT NULL,Weekday         INTEGER NOT NULL, StartValue TEXT,EndValue        TEXT,StartPauseValue TEXT,EndPauseValue   TEXT,DayOff BIT,PRIMARY KEY(ID, Weekday, StartValue))";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "INSERT INTO WorkingHours_Copy (ID, Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue, DayOff) SELECT ID, Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue, DayOff FROM WorkingHours GROUP BY ID, Weekday, StartValue;";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "DROP TABLE WorkingHours";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "ALTER TABLE WorkingHours_Copy RENAME TO WorkingHours";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    // Removes the Schichten table if it exists; IF EXISTS keeps this from failing
                    // when it was never created.
                    if (currentDbVersion < 62)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "DROP TABLE IF EXISTS Schichten";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    // INSERT OR IGNORE leaves any row that conflicts with an existing key alone,
                    // so these two options are only added where absent.
                    if (currentDbVersion < 63)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "INSERT OR IGNORE INTO UserOptions (UserLogin, Name, ValueString, ValueInt, ValueBool, ValueDateTime) VALUES ('SYS', 'AutoExportCalendarMonth', NULL, NULL, 0, NULL)";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                            ((DbCommand)sqLiteCommand).CommandText = "INSERT OR IGNORE INTO UserOptions (UserLogin, Name, ValueString, ValueInt, ValueBool, ValueDateTime) VALUES ('SYS', 'AutoExportCalendarYear', NULL, NULL, 0, NULL)";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    if (currentDbVersion < 64 && !this.CheckIfColumnExits("UserRights", "BookingVoucher", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "UserRights", new Tuple<string, string>("BookingVoucher", "BIT"));
                    // Copies each user's Log right into the BookingVoucher column added at the
                    // previous threshold.
                    if (currentDbVersion < 66)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "UPDATE UserRights SET BookingVoucher = Log";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    if (currentDbVersion < 67 && !this.CheckIfColumnExits("Changes", "JSON", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "Changes", new Tuple<string, string>("JSON", "text"));

                    if (currentDbVersion < 68 && !this.CheckIfColumnExits("UserRights", "QuickAttendance", (DbConnection)sqLiteConnection, ""))
                        this.AlterTableAdd((DbConnection)sqLiteConnection, "UserRights", new Tuple<string, string>("QuickAttendance", "text"));
                    // Seeds QuickAttendance from each user's Attendance right.
                    if (currentDbVersion < 69)
                    {
                        using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                        {
                            sqLiteCommand.Connection = sqLiteConnection;
                            ((DbCommand)sqLiteCommand).CommandText = "UPDATE UserRights SET QuickAttendance = Attendance";
                            ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        }
                    }
                    // Each attendance column is checked on its own, so a file that already has
                    // some of them gets only the missing ones.
                    if (currentDbVersion < 70)
                    {
                        if (!this.CheckIfColumnExits("AttendanceTime", "PCName", (DbConnection)sqLiteConnection, ""))
                            this.AlterTableAdd((DbConnection)sqLiteConnection, "AttendanceTime", new Tuple<string, string>("PCName", "TEXT"));
                        if (!this.CheckIfColumnExits("AttendanceTime", "QuickEntry", (DbConnection)sqLiteConnection, ""))
                            this.AlterTableAdd((DbConnection)sqLiteConnection, "AttendanceTime", new Tuple<string, string>("QuickEntry", "BIT"));
                        if (!this.CheckIfColumnExits("AttendanceTime", "DayEnded", (DbConnection)sqLiteConnection, ""))
                            this.AlterTableAdd((DbConnection)sqLiteConnection, "AttendanceTime", new Tuple<string, string>("DayEnded", "BIT"));
                    }
                    // Stamped only after every step above has succeeded. An exception in any step
                    // is logged, returns false and leaves the old version number, so the steps run
                    // again on the next attempt.
                    using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
                    {
                        sqLiteCommand.Connection = sqLiteConnection;
                        ((DbCommand)sqLiteCommand).CommandText = "UPDATE DBVersion SET Version = " + this.GetSqlInt32Null(new int?(AdoNetSQLiteDB.DBVersion));
                        ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Util.LogException(ex, false);
                return (object)false;
            }
            ProgressThreadDialog.RaiseUpdateProgress(0, 100);
            ProgressThreadDialog.RaiseUpdateProgress(1, 100);
            return (object)true;
        }

        /// <summary>
        /// Runs the upgrade on a progress dialog with two bars. The delegate's result is returned
        /// only when the dialog ends with status Done; any other ending gives false.
        /// </summary>
        public override bool ReorganizeDB()
        {
            ProgressThreadDialog.StartProgressThreadDialog(2, false, false, new ProgressThreadDialog.ProgressDialogStart(this.ReorganizeDBDelegate));
            if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Done)
                return (bool)ProgressThreadDialog.ReturnValue;
            return false;
        }

        /// <summary>
        /// Data fixes for very old versions, called from ReorganizeDBDelegate while lohn24 is still
        /// the old file and update.db3 is the fresh template. It reads the version again itself.
        /// </summary>
        private void DoSpecialVersionReorganization()
        {
            int currentDbVersion = this.GetCurrentDBVersion();
            // Merges up to three old custom absence settings into one string-list option. IDs
            // follow the non-empty entries, so if only entries 1 and 3 exist, 1 gets ID 0, 3 gets
            // ID 1 and the result is 'e1,e3'.
            if (currentDbVersion < 8)
            {
                int num = 0;
                string stringForOldCustomAbsence1 = this.GetStringForOldCustomAbsence(1, num);
                if (!string.IsNullOrEmpty(stringForOldCustomAbsence1))
                    ++num;
                string stringForOldCustomAbsence2 = this.GetStringForOldCustomAbsence(2, num);
                if (!string.IsNullOrEmpty(stringForOldCustomAbsence2))
                    ++num;
                string stringForOldCustomAbsence3 = this.GetStringForOldCustomAbsence(3, num);
                string str = stringForOldCustomAbsence1;
                // The comma logic joins only non-empty parts, so the result never has a leading,
                // trailing or doubled comma.
                if (!string.IsNullOrEmpty(stringForOldCustomAbsence1) && (!string.IsNullOrEmpty(stringForOldCustomAbsence2) || !string.IsNullOrEmpty(stringForOldCustomAbsence3)))
                    str += ",";
                string text1 = str + stringForOldCustomAbsence2;
                if (!string.IsNullOrEmpty(stringForOldCustomAbsence2) && !string.IsNullOrEmpty(stringForOldCustomAbsence3))
                    text1 += ",";
                string text2 = text1 + stringForOldCustomAbsence3;
                if (!string.IsNullOrEmpty(text2))
                {
                    using (DbCommand newCommandObject = this.GetNewCommandObject())
                    {
                        // The option is inserted into the new template file, not into the current
                        // one.
                        DbConnection connection = this.OpenFileDbConnection(Lohn24.GetTempPath() + "update.db3");
                        newCommandObject.Connection = connection;
                        newCommandObject.CommandType = CommandType.Text;
                        newCommandObject.CommandText = "INSERT INTO Options (Name, ValueString) VALUES ('CustomAbsences', " + this.GetSqlString(text2) + ")";
                        newCommandObject.ExecuteNonQuery();
                        AdoNetSQLiteDB.CloseDBConnection(ref connection);
                    }
                }
            }
            // Resets LastPaymentImportDate to a fixed date and sets ForceUpdatePayments to true,
            // updating the row if it exists and inserting it otherwise.
            if (currentDbVersion < 12)
            {
                using (DbCommand newCommandObject = this.GetNewCommandObject())
                {
                    DbConnection connection = this.OpenConnection("lohn24");
                    newCommandObject.Connection = connection;
                    newCommandObject.CommandType = CommandType.Text;
                    newCommandObject.CommandText = "UPDATE Options SET ValueDateTime = " + this.GetSqlDateTime(new DateTime(2013, 9, 1, 0, 0, 0)) + " WHERE Name = " + this.GetSqlString("LastPaymentImportDate");
                    newCommandObject.ExecuteNonQuery();
                    newCommandObject.CommandText = "SELECT ValueBool FROM Options WHERE Name = " + this.GetSqlString("ForceUpdatePayments");
                    DbDataReader dbDataReader = newCommandObject.ExecuteReader();
                    bool flag = dbDataReader.Read();
                    dbDataReader.Close();
                    if (flag)
                        newCommandObject.CommandText = "UPDATE Options SET ValueBool = " + this.GetSqlBoolean(true) + " WHERE Name = " + this.GetSqlString("ForceUpdatePayments");
                    else
                        newCommandObject.CommandText = "INSERT INTO Options (Name, ValueBool) VALUES (" + this.GetSqlString("ForceUpdatePayments") + ", " + this.GetSqlBoolean(true) + ")";
                    newCommandObject.ExecuteNonQuery();
                    AdoNetSQLiteDB.CloseDBConnection(ref connection);
                }
            }
            // Turns the single LastPaymentImportDate into a per-year list. Each lohnNNNN.db3 in
            // the folder adds one entry made of the year, a separator string and the date text, so
            // a folder with two year files gets two entries that share the same date. A missing
            // date defaults to a fixed early date.
            if (currentDbVersion < 21)
            {
                List<string> importDates = new List<string>();
                DateTime? lastImportDate = new DateTime?();
                using (DbCommand newCommandObject = this.GetNewCommandObject())
                {
                    DbConnection connection = this.OpenConnection("lohn24");
                    newCommandObject.Connection = connection;
                    newCommandObject.CommandType = CommandType.Text;
                    newCommandObject.CommandText = "SELECT ValueDateTime FROM Options WHERE Name = " + this.GetSqlString("LastPaymentImportDate");
                    using (DbDataReader reader = newCommandObject.ExecuteReader())
                    {
                        if (reader.Read())
                            lastImportDate = this.GetDateTimeNull(reader, 0);
                    }
                    AdoNetSQLiteDB.CloseDBConnection(ref connection);
                }
                if (!lastImportDate.HasValue)
                    lastImportDate = new DateTime?(new DateTime(1753, 1, 1));
                foreach (string file in Util.GetFiles(this.MandantPath, "lohn????.db3"))
                {
                    string fileName = Path.GetFileName(file);
                    int year;
                    // Only names of exactly the form lohnNNNN.db3 whose four digits parse to a
                    // positive number are taken.
                    if (file.EndsWith(".db3") && fileName != null && fileName.Length == "lohn0000.db3".Length && int.TryParse(fileName.Substring(4, 4), out year) && year > 0)
                        importDates.Add(year.ToString() + "|$%x#?" + lastImportDate.ToString());
                }
                using (DbCommand newCommandObject = this.GetNewCommandObject())
                {
                    DbConnection connection = this.OpenConnection("lohn24");
                    newCommandObject.Connection = connection;
                    newCommandObject.CommandType = CommandType.Text;
                    // The date column is cleared and the list is stored in ValueString through
                    // GetSqlStringList, so it has to be read back with GetStringList.
                    newCommandObject.CommandText = "UPDATE Options SET ValueDateTime = NULL, ValueString = " + this.GetSqlStringList(importDates) + " WHERE Name = " + this.GetSqlString("LastPaymentImportDate");
                    newCommandObject.ExecuteNonQuery();
                    AdoNetSQLiteDB.CloseDBConnection(ref connection);
                }
            }
            // Removes NewsFiles entries whose Archivdokumente row has 0 in Priorit_t; IDs with no
            // archive row are kept. Any error stops the cleanup silently and the connection is
            // still closed.
            if (currentDbVersion < 24)
            {
                DbConnection connection = this.OpenConnection("lohn24");
                try
                {
                    using (DbCommand newCommandObject = this.GetNewCommandObject())
                    {
                        newCommandObject.Connection = connection;
                        newCommandObject.CommandType = CommandType.Text;
                        newCommandObject.CommandText = "SELECT id from NewsFiles";
                        List<int> newsIds = new List<int>();
                        List<int> idsToDelete = new List<int>();
                        using (DbDataReader reader = newCommandObject.ExecuteReader())
                        {
                            while (reader.Read())
                                newsIds.Add(reader.GetInt32(0));
                        }
                        // IDs are collected first and their reader closed before the second
                        // database is queried.
                        DbConnection lohnConnection = this.OpenLohnConnection();
                        using (DbCommand lohnCommand = this.GetNewCommandObject())
                        {
                            lohnCommand.Connection = lohnConnection;
                            lohnCommand.CommandType = CommandType.Text;
                            foreach (int newsId in newsIds)
                            {
                                lohnCommand.CommandText = "SELECT Priorit_t FROM Archivdokumente WHERE ID = " + this.GetSqlInt32Null(new int?(newsId));
                                using (DbDataReader reader = lohnCommand.ExecuteReader())
                                {
                                    if (reader.Read() && this.GetInt32(reader, 0) == 0)
                                        idsToDelete.Add(newsId);
                                }
                            }
                        }
                        // Deletions run only after all lookups have finished.
                        foreach (int newsId in idsToDelete)
                        {
                            newCommandObject.CommandText = "DELETE FROM NewsFiles WHERE id = " + this.GetSqlInt32Null(new int?(newsId));
                            newCommandObject.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception)
                {
                }
                AdoNetSQLiteDB.CloseDBConnection(ref connection);
            }
        }

        /// <summary>
        /// Converts one old custom absence, number 1 to 3, when its ShowCustomNAbsence flag is
        /// true. It reads the color and title (defaulting to Gold, Plum or Moccasin and 'Abwesend
        /// (n)'), retypes its Absence rows from type 3 + number to type 3 with that title and
        /// color, and returns an encoded entry. It returns '' when the flag is missing or false.
        /// </summary>
        private string GetStringForOldCustomAbsence(int number, int newID)
        {
            using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
            {
                using (DbConnection dbConnection = this.OpenConnection("lohn24"))
                {
                    sqLiteCommand.Connection = (SQLiteConnection)dbConnection;
                    ((DbCommand)sqLiteCommand).CommandType = CommandType.Text;
                    ((DbCommand)sqLiteCommand).CommandText = "SELECT ValueBool FROM Options WHERE Name = 'ShowCustom" + number.ToString() + "Absence'";
                    SQLiteDataReader sqLiteDataReader = sqLiteCommand.ExecuteReader();
                    if (sqLiteDataReader.Read() && ((DbDataReader)sqLiteDataReader).GetBoolean(0))
                    {
                        ((DbDataReader)sqLiteDataReader).Close();
                        ((DbCommand)sqLiteCommand).CommandText = "SELECT ValueInt FROM Options WHERE Name = 'CellValueCustom" + number.ToString() + "Color'";
                        sqLiteDataReader = sqLiteCommand.ExecuteReader();
                        // Default color by number: 1 is Gold, 2 is Plum and any other is Moccasin,
                        // used when no stored color row exists.
                        int num = number == 1 ? Color.Gold.ToArgb() : (number == 2 ? Color.Plum.ToArgb() : Color.Moccasin.ToArgb());
                        if (sqLiteDataReader.Read())
                            num = ((DbDataReader)sqLiteDataReader).GetInt32(0);
                        ((DbDataReader)sqLiteDataReader).Close();
                        ((DbCommand)sqLiteCommand).CommandText = "SELECT ValueString FROM Options WHERE Name = 'CustomAbsense" + number.ToString() + "Title'";
                        sqLiteDataReader = sqLiteCommand.ExecuteReader();
                        string stringB = "Abwesend (" + number.ToString() + ")";
                        if (sqLiteDataReader.Read())
                            stringB = ((DbDataReader)sqLiteDataReader)[0].ToString();
                        ((DbDataReader)sqLiteDataReader).Close();
                        ((DbCommand)sqLiteCommand).CommandText = "UPDATE Absence SET Type=3, Title=" + this.GetSqlString(stringB) + ", Color=" + num.ToString() + " WHERE Type=" + (object)(3 + number);
                        ((DbCommand)sqLiteCommand).ExecuteNonQuery();
                        // The entry is new ID, -1, title, color and 1 joined by a separator
                        // string. Commas and quotes are escaped like GetSqlStringList items so
                        // that the caller can join entries with plain commas.
                        return (newID.ToString() + "|$%x#?-1|$%x#?" + stringB + "|$%x#?" + num.ToString() + "|$%x#?1").Replace(",", "\\,").Replace("'", "\\'");
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Prepares a copy of lohn24.db3 for sending and returns the path of the encrypted copy;
        /// the working file itself is never changed. In the copy, changes after the current year
        /// and month are deleted and unmatched changes of temporary employees become type 1
        /// messages with no employee.
        /// </summary>
        public override string GetDBFileForSending()
        {
            Util.CopyOverwriteFile(this.MandantPath + "\\lohn24.db3", Lohn24.GetTempPath() + "\\~Lohn24.db3");
            using (SQLiteConnection sqLiteConnection = (SQLiteConnection)this.OpenFileDbConnection(Lohn24.GetTempPath() + "\\~Lohn24.db3"))
            {
                using (DbCommand newCommandObject = this.GetNewCommandObject())
                {
                    newCommandObject.Connection = (DbConnection)sqLiteConnection;
                    newCommandObject.CommandType = CommandType.Text;
                    // Keeps changes up to the current month. With year Y and month M, rows of
                    // later years, and rows of year Y with a month above M, are removed.
                    newCommandObject.CommandText = "DELETE FROM Changes WHERE YearValue > " + this.GetSqlInt32Null(new int?(Lohn24.Instance.CurrentYear)) + " OR (YearValue == " + this.GetSqlInt32Null(new int?(Lohn24.Instance.CurrentYear)) + " AND MonthValue > " + this.GetSqlInt32Null(new int?(Lohn24.Instance.CurrentMonth)) + ")";
                    newCommandObject.ExecuteNonQuery();
                    foreach (Change sendableChange in Lohn24.Instance.SendableChanges)
                    {
                        if ((CompareAndMergeChanges.Result)sendableChange.Status == CompareAndMergeChanges.Result.NoMatch && sendableChange.Employee != null && sendableChange.Employee.IsTempEmployee)
                        {
                            newCommandObject.CommandText = "UPDATE Changes SET Type = " + this.GetSqlInt32Null(new int?(1)) + ", Message = " + this.GetSqlString(sendableChange.ChangedValuesText) + ", Employee = NULL WHERE ID = '" + (object)sendableChange.ID + "'";
                            newCommandObject.ExecuteNonQuery();
                        }
                    }
                }
                // Removing the SQLite password leaves a plain file for Util.EnCryptFileToTempFile
                // to encrypt; the unencrypted copy is deleted afterwards.
                if (!DatabaseBridge.NoCrypt)
                    sqLiteConnection.ChangePassword("");
            }
            string str = Util.EnCryptFileToTempFile(Lohn24.GetTempPath() + "\\~Lohn24.db3");
            Util.DeleteFile(Lohn24.GetTempPath() + "\\~Lohn24.db3", true);
            return str;
        }

        /// <summary>
        /// Tells whether the table has the column, comparing names case-insensitively and using the
        /// shared cache first. On a cache miss it queries the table and stores true or false. A
        /// conKey that is not blank is prefixed with MandantPath and appended to the key, so
        /// lookups for different folders get separate entries.
        /// </summary>
        public override bool CheckIfColumnExits(string table, string column, DbConnection connection, string conKey)
        {
            bool flag1 = false;
            bool flag2 = false;
            if (AdoNetSQLiteDB.m_dictColumnExists == null)
                AdoNetSQLiteDB.m_dictColumnExists = new Dictionary<string, Dictionary<string, bool>>();
            string str = conKey;
            if (!string.IsNullOrWhiteSpace(str))
                str = this.MandantPath + "\\" + str;
            // For table UserRights and connection string CS with a blank conKey, the key is
            // 'UserRights:' followed by CS in lower case.
            string key1 = table + ":" + connection.ConnectionString.ToLower() + str;
            if (AdoNetSQLiteDB.m_dictColumnExists.ContainsKey(key1))
            {
                Dictionary<string, bool> dictionary = AdoNetSQLiteDB.m_dictColumnExists[key1];
                if (dictionary.ContainsKey(column))
                {
                    bool flag3 = dictionary[column];
                    flag2 = true;
                    flag1 = flag3;
                }
            }
            if (!flag2)
            {
                DataTable dataTable = (DataTable)null;
                using (DbCommand newCommandObject = this.GetNewCommandObject())
                {
                    newCommandObject.CommandType = CommandType.Text;
                    newCommandObject.Connection = connection;
                    // WHERE 1 = 0 returns no rows, so only the column metadata is read. The table
                    // name goes into the SQL unquoted.
                    newCommandObject.CommandText = "SELECT *FROM " + table + " WHERE 1 = 0";
                    using (DbDataReader reader = newCommandObject.ExecuteReader())
                        dataTable = reader.GetSchemaTable();
                }
                checked
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower().Equals(column.ToLower()))
                        {
                            if (AdoNetSQLiteDB.m_dictColumnExists.ContainsKey(key1))
                            {
                                AdoNetSQLiteDB.m_dictColumnExists[key1].Add(column, true);
                            }
                            else
                            {
                                Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
                                dictionary.Add(column, true);
                                AdoNetSQLiteDB.m_dictColumnExists.Add(key1, dictionary);
                            }
                            flag1 = true;
                            break;
                        }
                    }
                    // A miss is cached as false too, so later calls for the same key and column
                    // skip the query.
                    if (!flag1)
                    {
                        if (AdoNetSQLiteDB.m_dictColumnExists.ContainsKey(key1))
                        {
                            AdoNetSQLiteDB.m_dictColumnExists[key1].Add(column, false);
                        }
                        else
                        {
                            Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
                            dictionary.Add(column, false);
                            AdoNetSQLiteDB.m_dictColumnExists.Add(key1, dictionary);
                        }
                    }
                }
            }
            return flag1;
        }

        /// <summary>
        /// Builds the statement by plain concatenation; for example, ("Activity", "TEXT") on
        /// AttendanceTime gives ALTER TABLE AttendanceTime ADD COLUMN Activity TEXT;.
        /// </summary>
        public override void AlterTableAdd(DbConnection con, string table, Tuple<string, string> column)
        {
            using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
            {
                sqLiteCommand.Connection = (SQLiteConnection)con;
                ((DbCommand)sqLiteCommand).CommandText = "ALTER TABLE " + table + " ADD COLUMN " + column.Item1 + " " + column.Item2 + ";";
                ((DbCommand)sqLiteCommand).ExecuteNonQuery();
            }
        }

        public override void AlterCreateTable(DbConnection con, string table)
        {
            // Only AttendanceBasicTime has a definition here; any other table name returns without
            // running SQL.
            if (!(table == "AttendanceBasicTime"))
                return;
            using (SQLiteCommand sqLiteCommand = new SQLiteCommand())
            {
                sqLiteCommand.Connection = (SQLiteConnection)con;
                ((DbCommand)sqLiteCommand).CommandText = "CREATE TABLE AttendanceBasicTime (ID INTEGER, EmployeeID INTEGER,  Day TEXT,  StartTime1 TEXT, EndTime1 INTEGER,  StartTime2 INTEGER,  EndTime2 INTEGER,  PRIMARY KEY(ID));";
                ((DbCommand)sqLiteCommand).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// SQLite result codes 5 (busy) and 6 (locked) mean another connection holds the file. The
        /// caller is told to retry after a 1.5 second pause, with pending UI messages processed in
        /// between. Any other exception gives false.
        /// </summary>
        public override bool RetryAfterSQLFailed(Exception exe)
        {
            if (exe is SQLiteException && (((SQLiteException)exe).ErrorCode == 6 || ((SQLiteException)exe).ErrorCode == 5))
            {
                System.Threading.Thread.Sleep(1500);
                Application.DoEvents();
                return true;
            }
            return false;
        }
    }
}
