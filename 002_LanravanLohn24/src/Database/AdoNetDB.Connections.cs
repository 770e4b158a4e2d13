/*
 * Stores free employees and per-employee settings in the "lohn24" database, and merges absence
 * records from a per-year payroll database with locally recorded changes. Each call opens its own
 * connection and builds its SQL as text from values passed through the GetSql* helpers.
 * UpdateAbsenceFromLohnDATA reads employee IDs from the payroll file and replays ordered vacation
 * and illness change rows. In that replay, override rows trim or drop earlier matching absences,
 * and the remaining ranges become Absence objects that are saved per employee. AdoNetFileDB turns
 * logical database names into files under MandantPath, using an extension its subclass supplies,
 * and finds the payroll years present on disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Lanravan.Lohn24.Database
{
	public abstract partial class AdoNetDB : DatabaseBridge
	{
		#region Methods

		/// <summary>
		/// An ID of -1 marks an employee not yet stored, so it is inserted and given the new row
		/// ID. Any other ID updates the existing row with the same columns.
		/// </summary>
		public override void SaveFreeEmployees(Employee empl)
		{
			using (DbCommand SqlAccess = this.GetNewCommandObject())
			using (DbConnection con = SqlAccess.Connection = this.OpenConnection("lohn24"))
			{
				SqlAccess.CommandType = CommandType.Text;

				try
				{
					if (empl.ID == (-1))
					{
						string strSex = string.Empty;
						// Each of the three named enum values maps to its own letter, and any
						// other value is stored as "X".
						switch (empl.Sex)
						{
							case Employee.SexEnum.Female: strSex = "W"; break;
							case Employee.SexEnum.Male: strSex = "M"; break;
							case Employee.SexEnum.Miscellaneous: strSex = "D"; break;
							default: strSex = "X"; break;
						}
						// The employee's Entrance date is written to the AdsFrom column, and
						// OnlyEmerg goes through the nullable boolean helper.
						SqlAccess.CommandText = "INSERT INTO FreeEmployee (Lohnnummer, FirstName, LastName, Nationality, Title, Sex, AddressStreet, AddressStreetNumber, AddressSupplement," +
							"AddressCity, AddressZipCode, AddressState, AddressCountry, Phone1, Mobile, EMail, OnlyEmerg, BusinessPhone1, BusinessPhone2, BusinessMobile," +
							"BusinessEMail, Department, AdsFrom) VALUES (" +
							this.GetSqlString(empl.SalaryNumber) + ", " + this.GetSqlString(empl.FirstName) + ", " + this.GetSqlString(empl.LastName) + ", " +
							this.GetSqlString(empl.Nationality) + ", " + this.GetSqlString(empl.Title) + ", " + this.GetSqlString(strSex) + ", " +
							this.GetSqlString(empl.Address1Street) + ", " + this.GetSqlString(empl.Address1StreetNumber) + ", " + this.GetSqlString(empl.Address1Supplement) + ", " +
							this.GetSqlString(empl.Address1City) + ", " + this.GetSqlString(empl.Address1ZipCode) + ", " + this.GetSqlString(empl.Address1State) + ", " +
							this.GetSqlString(empl.Address1Country) + ", " + this.GetSqlString(empl.Address1Phone) + ", " + this.GetSqlString(empl.AddressMobil) + ", " +
							this.GetSqlString(empl.EMail) + ", " + this.GetSqlBooleanNull(empl.OnlyEmerg) + ", " + this.GetSqlString(empl.Business1Phone) + ", " +
							this.GetSqlString(empl.Business2Phone) + ", " + this.GetSqlString(empl.BusinessMobile) + ", " +  this.GetSqlString(empl.BusinessEMail) + ", " +
							this.GetSqlString(empl.Department) + ", " + this.GetSqlDateTimeNull(empl.Entrance) + ")";
						SqlAccess.ExecuteNonQuery();
						
						// SQLite's last_insert_rowid() reports the last insert on the same
						// connection, so it must run on this connection right after the INSERT.
						SqlAccess.CommandText = "SELECT last_insert_rowid()";
						object obj = SqlAccess.ExecuteScalar();
						// Writing the ID back means a later save of the same object takes the
						// UPDATE branch.
						empl.ID = Convert.ToInt32(obj);
					}
					else
					{
						string strSex = string.Empty;
						switch (empl.Sex)
						{
							case Employee.SexEnum.Female: strSex = "W"; break;
							case Employee.SexEnum.Male: strSex = "M"; break;
							case Employee.SexEnum.Miscellaneous: strSex = "D"; break;
							default: strSex = "X"; break;
						}
						SqlAccess.CommandText = "UPDATE FreeEmployee SET Lohnnummer = " + this.GetSqlString(empl.SalaryNumber) +
							", FirstName = " + this.GetSqlString(empl.FirstName) + "," +
							" LastName = " + this.GetSqlString(empl.LastName) + " , Nationality = " + this.GetSqlString(empl.Nationality) +
							" , Title = " + this.GetSqlString(empl.Title) + "  , Sex = " + this.GetSqlString(strSex) +
							" , AddressStreet = " + this.GetSqlString(empl.Address1Street) + " , AddressStreetNumber = " + this.GetSqlString(empl.Address1StreetNumber) +
							" , AddressSupplement = " + this.GetSqlString(empl.Address1Supplement) + " , AddressCity = " + this.GetSqlString(empl.Address1City) +
							" , AddressZipCode = " + this.GetSqlString(empl.Address1ZipCode) + " , AddressState = " + this.GetSqlString(empl.Address1State) +
							" , AddressCountry = " + this.GetSqlString(empl.Address1Country) + " , Phone1 = " + this.GetSqlString(empl.Address1Phone) +
							" , Mobile = " + this.GetSqlString(empl.AddressMobil) + " , EMail = " + this.GetSqlString(empl.EMail) +
							" , OnlyEmerg = " + this.GetSqlBooleanNull(empl.OnlyEmerg) + " , BusinessPhone1 = " + this.GetSqlString(empl.Business1Phone) +
							" , BusinessPhone2 = " + this.GetSqlString(empl.Business2Phone) + " , BusinessMobile = " + this.GetSqlString(empl.BusinessMobile) +
							" , BusinessEMail = " + this.GetSqlString(empl.BusinessEMail) +
							" , Department = " + this.GetSqlString(empl.Department) + 
							" , AdsFrom = " + this.GetSqlDateTimeNull(empl.Entrance) + " WHERE ID = " + this.GetSqlInt32Null(empl.ID);
						SqlAccess.ExecuteNonQuery();
					}
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// The row is deleted first, and the employee is then removed from the in-memory
		/// FreeEmployees list. If the DELETE throws, the list keeps the employee.
		/// </summary>
		public override void DeleteFreeEmployees(Employee empl)
		{
			using (DbCommand SqlAccess = this.GetNewCommandObject())
			using (DbConnection con = SqlAccess.Connection = this.OpenConnection("lohn24"))
			{
				SqlAccess.CommandType = CommandType.Text;

				SqlAccess.CommandText = "DELETE FROM FreeEmployee WHERE ID = " + this.GetSqlInt32Null(empl.ID);
				SqlAccess.ExecuteNonQuery();
			}
			Lohn24.Instance.FreeEmployees.Remove(empl);
		}

		/// <summary>
		/// Replaces the employee's settings row with a DELETE followed by an INSERT inside one
		/// transaction. If anything throws before Commit, disposing the transaction undoes the
		/// DELETE.
		/// </summary>
		public override void SaveEmployeeSettings(Employee empl)
		{
			string strPayedHoursCreated = string.Empty;
			if (empl.PayedHoursCreated.Count > 0)
			{
				// Each entry is written as key, "|$&", value, "&$|". For example {"A":3,"B":5}
				// becomes "A|$&3&$|B|$&5&$|", and an empty dictionary stores an empty string.
				foreach (KeyValuePair<string, int> kvp in empl.PayedHoursCreated)
					strPayedHoursCreated += kvp.Key + "|$&" + kvp.Value.ToString() + "&$|";
			}

			// The transaction is begun before the command exists, so the command must be given
			// both Connection and Transaction before it runs.
			using (DbConnection con = this.OpenConnection("lohn24"))
			using (DbTransaction tra = con.BeginTransaction())
			using (DbCommand cmd = this.GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = con;
				cmd.Transaction = tra;
				cmd.CommandText = "DELETE FROM EmployeeSettings WHERE ID = " + empl.ID.ToString();
				cmd.ExecuteNonQuery();

				cmd.CommandText = "INSERT INTO EmployeeSettings (ID, DayOff, PayedInHours, HomeOffice, PayedHoursCreated) VALUES (" + empl.ID.ToString() + ", " +
				  this.GetSqlBoolean(empl.WeekOff) + ", " + this.GetSqlBoolean(empl.PayedInHours) + ", " + this.GetSqlBoolean(empl.HomeOffice) + ", " + this.GetSqlString(strPayedHoursCreated) + ")";
				cmd.ExecuteNonQuery();

				tra.Commit();
			}
		}

		/// <summary>
		/// Returns false only when no payroll file exists for the year; otherwise it returns true.
		/// Absences for each employee are rebuilt from two change tables and saved. An exception
		/// while reading one employee skips that employee, and the others still proceed.
		/// </summary>
		public override bool UpdateAbsenceFromLohnDATA(int year)
		{
			// Tuple(int type, DateTime StartDay, decimal StartDayPart, DateTime EndDay, decimal EndDayPart, decimal VacationDays)
			Dictionary<Employee, List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>>> dicAbsences = new Dictionary<Employee, List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>>>();
			// Returns null when no payroll file exists for the year; nothing is updated then.
			DbConnection conLohnDb = this.OpenLohnConnection(year);
			if (conLohnDb == null)
				return false;
			using (DbConnection conLohn24 = this.OpenConnection("lohn24"))
			using (DbCommand cmd = this.GetNewCommandObject())
			{
				// This command reads from the payroll connection, which includes the D24_Changes
				// query below.
				cmd.Connection = conLohnDb;
				cmd.CommandType = System.Data.CommandType.Text;

				// An ID that appears more than once is added to the list only once.
				cmd.CommandText = "SELECT ID FROM Angaben_zur_Person";
				List<int> lstEmployees = new List<int>();
				using (DbDataReader myReader = cmd.ExecuteReader())
				{
					while (myReader.Read())
					{
						if (!lstEmployees.Contains(myReader.GetInt32(0)))
							lstEmployees.Add(myReader.GetInt32(0));
					}
				}
				foreach (int i in lstEmployees)
				{
					try
					{
						// lastChanged ends as the highest change ID read, so the second query
						// fetches only rows with a larger ID. If no rows were read it stays -1,
						// and then every row qualifies.
						int lastChanged = -1;
						List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>> result = new List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>>();
						List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>> temp = new List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>>();
						// check Lohn24 database for changes and load all data
						cmd.CommandText = "SELECT Type, Value1, Value2, Value3, Value4, Value5, ID FROM D24_Changes WHERE YearValue = " + this.GetSqlInt32Null(year) + " AND DeleteDate IS NULL AND DoneDate NOT NULL AND Employee = " + this.GetSqlInt32Null(i) + " AND Type IN (2, 3, 17, 18) ORDER BY ID";
						using (DbDataReader myReader = cmd.ExecuteReader())
						{
							while (myReader.Read())
							{
								int iType = myReader.GetInt32(0);
								// The tuple holds type, start day, start part, end day, end part
								// and days, with a null Value5 read as 0.
								Tuple<int, DateTime, decimal, DateTime, decimal, decimal> newTemplate = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(iType, myReader.GetDateTime(1), myReader.GetDecimal(2), myReader.GetDateTime(3), myReader.GetDecimal(4), (this.GetDecimalNull(myReader, 5) ?? 0M));
								if (lastChanged < myReader.GetInt32(6))
									lastChanged = myReader.GetInt32(6);
								// Override rows are never added to result; they only reshape
								// earlier matching absences. Vacation overrides act on vacation
								// entries, and emergency leave overrides act on illness entries.
								// Take an absence from 1 to 10 March. An override from 1 to 10
								// drops it. An override from 1 to 4 moves its start to 5 March
								// with start part 0. An override from 6 to 10 moves its end to 5
								// March with end part 1. Any other overlap leaves the absence
								// unchanged.
								if (iType == ((int)(Absence.OverrideType.VacationOverride)) || iType == ((int)(Absence.OverrideType.EmergencyLeaveOverride)))
								{
									// temp is scratch space reused for every override row, and
									// result is rebuilt from it afterwards.
									temp.Clear();
									foreach (Tuple<int, DateTime, decimal, DateTime, decimal, decimal> item in result)
									{
										if ((iType == ((int)(Absence.OverrideType.VacationOverride)) && item.Item1 == ((int)(AbsenceType.Vacation))) ||
											(iType == ((int)(Absence.OverrideType.EmergencyLeaveOverride)) && item.Item1 == ((int)(AbsenceType.Illness))))
										{
											// complete override
											if ((item.Item2.Date == newTemplate.Item2.Date) && (item.Item4.Date == newTemplate.Item4.Date))
												continue;
											else if ((newTemplate.Item2.Date == item.Item2.Date) && (newTemplate.Item4.Date <= item.Item4.Date))
											{
												// partial override start
												DateTime newStartDate = newTemplate.Item4.AddDays(1);
												Tuple<int, DateTime, decimal, DateTime, decimal, decimal> tuple = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(item.Item1, newStartDate, 0M, item.Item4, item.Item5, 0M);
												temp.Add(tuple);
											}
											else if ((newTemplate.Item2.Date > item.Item2.Date) && (newTemplate.Item4.Date == item.Item4.Date))
											{
												// partial override end
												DateTime endDate = newTemplate.Item2.AddDays(-1);
												Tuple<int, DateTime, decimal, DateTime, decimal, decimal> tuple = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(item.Item1, item.Item2, item.Item3, endDate, 1M, 0M);
												temp.Add(tuple);
											}
											else
												temp.Add(item);
										}
										else
											temp.Add(item);
									}
									result.Clear();
									result.AddRange(temp.ToArray());
								}
								else
									result.Add(newTemplate);
							}
						}

						// A new Employee for the year carries the ID and serves as this employee's
						// key in dicAbsences.
						Employee empl = new Employee(year);
						empl.ID = i;
						using (DbCommand cmdLohn24 = this.GetNewCommandObject())
						{
							// The second query runs on the lohn24 connection against the Changes
							// table, starting after the highest ID seen in the payroll changes.
							cmdLohn24.Connection = conLohn24;
							cmdLohn24.CommandType = System.Data.CommandType.Text;
							// check Desktop24 database for changes and only load new data
							cmdLohn24.CommandText = "SELECT Type, Value1, Value2, Value3, Value4, Value5, ID FROM Changes WHERE YearValue = " + this.GetSqlInt32Null(year) + " AND DeleteDate IS NULL AND Employee = " + this.GetSqlInt32Null(i) + " AND ID > " + this.GetSqlInt32Null(lastChanged) + " AND Type IN (2, 3, 17, 18) ORDER BY ID";
							// add changes to existing template
							using (DbDataReader myReader = cmdLohn24.ExecuteReader())
							{
								while (myReader.Read())
								{
									int iType = myReader.GetInt32(0);
									// As in the first query, a null Value5 is read as 0; for
									// non-override rows the tuple is rebuilt below with
									// a null-safe Value5.
									Tuple<int, DateTime, decimal, DateTime, decimal, decimal> newTemplate = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(myReader.GetInt32(0), myReader.GetDateTime(1), myReader.GetDecimal(2), myReader.GetDateTime(3), myReader.GetDecimal(4), (this.GetDecimalNull(myReader, 5) ?? 0M));
									if (lastChanged < myReader.GetInt32(6))
										lastChanged = myReader.GetInt32(6);
									// The same override rules as in the first loop apply, now to
									// the combined list.
									if (iType == ((int)(Absence.OverrideType.VacationOverride)) || iType == ((int)(Absence.OverrideType.EmergencyLeaveOverride)))
									{
										temp.Clear();
										foreach (Tuple<int, DateTime, decimal, DateTime, decimal, decimal> item in result)
										{
											if ((iType == ((int)(Absence.OverrideType.VacationOverride)) && item.Item1 == ((int)(AbsenceType.Vacation))) ||
												(iType == ((int)(Absence.OverrideType.EmergencyLeaveOverride)) && item.Item1 == ((int)(AbsenceType.Illness))))
											{
												// complete override
												if ((item.Item2.Date == newTemplate.Item2.Date) && (item.Item4.Date == newTemplate.Item4.Date))
													continue;
												else if ((newTemplate.Item2.Date == item.Item2.Date) && (newTemplate.Item4.Date <= item.Item4.Date))
												{
													// partial override start
													DateTime newStartDate = newTemplate.Item4.AddDays(1);
													Tuple<int, DateTime, decimal, DateTime, decimal, decimal> tuple = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(item.Item1, newStartDate, 0M, item.Item4, item.Item5, 0M);
													temp.Add(tuple);
												}
												else if ((newTemplate.Item2.Date > item.Item2.Date) && (newTemplate.Item4.Date == item.Item4.Date))
												{
													// partial override end
													DateTime endDate = newTemplate.Item2.AddDays(-1);
													Tuple<int, DateTime, decimal, DateTime, decimal, decimal> tuple = new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(item.Item1, item.Item2, item.Item3, endDate, 1M, 0M);
													temp.Add(tuple);
												}
												else
													temp.Add(item);
											}
											else
												temp.Add(item);
										}
										result.Clear();
										result.AddRange(temp.ToArray());
									}
									else
										result.Add(new Tuple<int, DateTime, decimal, DateTime, decimal, decimal>(iType, myReader.GetDateTime(1), myReader.GetDecimal(2), myReader.GetDateTime(3), myReader.GetDecimal(4), (this.GetDecimalNull(myReader, 5) ?? 0M)));
								}
							}
							// load old absences in employee (without lohn) and build new template list
							this.LoadAbsence(empl, year, cmdLohn24);
						}
						dicAbsences.Add(empl, result);
					}
					catch (Exception)
					{
					}
				}
			}
			// This runs after every reader and connection above is closed, and turns each
			// remaining tuple into an Absence.
			foreach (KeyValuePair<Employee, List<Tuple<int, DateTime, decimal, DateTime, decimal, decimal>>> kvp in dicAbsences)
			{
				foreach (Tuple<int, DateTime, decimal, DateTime, decimal, decimal> tuple in kvp.Value)
				{
					Absence absence = new Absence();
					absence.StartDay = tuple.Item2;
					absence.StartDayPart = tuple.Item3;
					absence.EndDay = tuple.Item4;
					absence.EndDayPart = tuple.Item5;
					// The day count is recalculated through the employee's
					// GetCalculatedVacationDays instead of being taken from the tuple's sixth
					// field.
					absence.Value = kvp.Key.GetCalculatedVacationDays(absence);
					absence.FromLohn = true;
					// Only the Vacation and Illness types become absences; tuples of any other
					// type are skipped.
					if (tuple.Item1 == ((int)(AbsenceType.Vacation)))
						absence.Type = AbsenceType.Vacation;
					else if (tuple.Item1 == ((int)(AbsenceType.Illness)))
						absence.Type = AbsenceType.Illness;
					else
						continue;
					kvp.Key.AddLohnAbsence(absence);
				}
				// Absences are saved once per employee, even when the employee's list is empty.
				kvp.Key.SaveAbsences();
			}
			return true;
		}

		#endregion

		#region Variables

		/// <summary>
		/// Objects used only as lock targets; because they are internal, code anywhere in the
		/// assembly can lock on them.
		/// </summary>
		internal object conditionLock = new object();
		internal object employTypeLock = new object();
		internal object payMentLockCheckForColumn = new object();
        #endregion
        #region Methods
        /// <summary>
        /// Holds one attendance row; Hours and LunchHour are nullable so a missing value stays
        /// distinct from zero.
        /// </summary>
        private struct AttendanceRangeRow
        {
            public int Id;
            public DateTime DayAttendance;
            public DateTime FromTime;
            public DateTime ToTime;
            public decimal? Hours;
            public decimal? LunchHour;
        }
        #endregion
    }

	/// <summary>
	/// Implements the connection hooks for databases stored as files. A subclass supplies the file
	/// extension and the functions that open file and memory connections.
	/// </summary>
	public abstract class AdoNetFileDB: AdoNetDB
	{
		#region abstract methods

		protected abstract string GetDbFileExtension();
		protected abstract System.Data.Common.DbConnection OpenFileDbConnection(string strFileName);
		protected abstract System.Data.Common.DbConnection OpenMemoryDbConnection(string strFileName);

		#endregion

		#region overrided methods

		protected override System.Data.Common.DbConnection OpenConnection(string strDbName)
		{
			// If MandantPath were "C:\M" and the extension ".db", "lohn24" would open
			// "C:\M\lohn24.db".
			string paths = MandantPath + @"\" + strDbName + this.GetDbFileExtension();
			return this.OpenFileDbConnection(paths);
		}

		protected override System.Data.Common.DbConnection OpenEmptyDbConnection()
		{
			// The empty database file is looked up in the application's startup folder, not under
			// MandantPath.
			return this.OpenFileDbConnection(System.Windows.Forms.Application.StartupPath + @"\empty" + this.GetDbFileExtension());
		}

		protected override System.Data.Common.DbConnection OpenLohnConnection()
		{
			// Opens the payroll database for LastAvailableYear, and returns null if that year's
			// file is missing.
			return this.OpenLohnConnection(this.LastAvailableYear);
		}

		protected override System.Data.Common.DbConnection OpenMandantConnection()
		{
			// The mandanten and konstanten databases go through the memory hook with just their
			// bare names, not a path.
			return this.OpenMemoryDbConnection("mandanten");
		}

		protected override System.Data.Common.DbConnection OpenKonstantenConnection()
		{
			return this.OpenMemoryDbConnection("konstanten");
		}

		protected override DbConnection OpenLohnConnection(int year)
		{
			// The file's existence is checked under MandantPath, but the memory opener receives
			// only "lohn" followed by the year. A missing file returns null, which
			// UpdateAbsenceFromLohnDATA checks for.
			if (System.IO.File.Exists(MandantPath + @"\lohn" + year.ToString() + GetDbFileExtension()))
				return this.OpenMemoryDbConnection("lohn" + year.ToString());
			else 
				return null;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Rebuilds the m_AvailableLohnYears cache from the payroll files on disk and returns the
		/// years in ascending order. The directory is created first, so a missing folder gives an
		/// empty result.
		/// </summary>
		public override List<int> GetAvailableLohnYears()
		{
			m_AvailableLohnYears = new LinkedList<int>();

			string[] files;
			Util.CreateDirectory(MandantPath);
			// Each "?" matches one character, so only names with four characters after "lohn" are
			// listed.
			files = Util.GetFiles(MandantPath, "lohn????" + this.GetDbFileExtension());

			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				string name = System.IO.Path.GetFileName(file);

				int year;
				// The checks accept a name only if it has exactly the length of "lohn" plus four
				// characters plus the extension, and those four characters parse as an integer.
				// For example "lohn2023" with the extension gives 2023, while "lohnabcd" is
				// rejected.
				if (file.EndsWith(this.GetDbFileExtension()) && name != null && name.Length == ("lohn0000" + this.GetDbFileExtension()).Length &&
					int.TryParse(name.Substring(4, 4), out year))
				{
					// The final order does not depend on where each year is inserted here, because
					// the list is sorted below.
					LinkedListNode<int> node = m_AvailableLohnYears.First;
					while (node != null)
					{
						if (node.Value > year)
							break;
						node = node.Next;
					}
					if (node == null)
						m_AvailableLohnYears.AddLast(year);
					else
						m_AvailableLohnYears.AddAfter(node, year);
				}
			}

			// The years are copied out, sorted ascending, and written back, so the cache and the
			// returned list hold the same ordered years.
			List<int> lstResult = new List<int>(m_AvailableLohnYears);
			lstResult.Sort();
			m_AvailableLohnYears = new LinkedList<int>(lstResult);
			return lstResult;
		}

		#endregion
	}
}
