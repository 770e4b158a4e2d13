/*
 * Writes employee absences, client-wide and per-user option tables, news-file bookkeeping rows,
 * bank check numbers and payment-paid flags into the "lohn24" database. Each statement is plain
 * SQL text assembled from the GetSql* helpers. The multi-row writers run inside a transaction, and
 * most of them retry on failure: when RetryAfterSQLFailed accepts the exception they roll back and
 * start again, giving up to four attempts before rethrowing. ReplaceAbsences hands its
 * transaction-bound command to SaveAbsence, so every absence and document insert commits or rolls
 * back together. Options are stored by reflecting over the properties of the options object and
 * choosing a value column from each property's type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Drawing;

namespace Lanravan.Lohn24.Database
{
	/// <summary>
	/// Verschiedene gemeinsame Funktionen der ADO.NET-Datenbanken.
	/// </summary>
	public abstract partial class AdoNetDB : DatabaseBridge
	{

		#region Bridge-Funktionen
		/// <summary>
		/// Löscht eine Absence
		/// </summary>
		public override void DeleteAbsence(int employeeID, Absence absence)
		{
			// Identifies the row by employee, type, start and start-day part. For
			// ProfessionalSchool the start keeps its time of day (08:30 stays 08:30); every other
			// type is compared at midnight, matching how SaveAbsence stores it.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbCommand l24Cmd = GetNewCommandObject())
			{
				l24Cmd.CommandType = CommandType.Text;
				l24Cmd.Connection = l24Cn;
				l24Cmd.CommandText = "DELETE FROM Absence " +
					"WHERE EmployeeID = " + employeeID.ToString() + " " +
					"AND Type = " + ((int)absence.Type).ToString() + " " +
					"AND StartDay = " + (absence.Type == AbsenceType.ProfessionalSchool ? GetSqlDateTimeNull(absence.StartDay) : GetSqlDateTimeNull(absence.StartDay.Date)) + " " +
					"AND StartDayPart = " + GetSqlDecimalNull(absence.StartDayPart);
				// The change marker after this block is set only when the delete did not throw.
				l24Cmd.ExecuteNonQuery();
			}

			// Änderung.
			SetLastChangeMade(DbWatchType.Attendance);
		}

		/// <summary>
		/// Ändert den Wert einer Fremdzeit.
		/// </summary>
		public override void UpdateAbsenceValue(int employeeID, Absence absence)
		{
			// Uses the same four-part row key as DeleteAbsence. Only the Value column changes; a
			// row that does not match is left alone and no error is raised.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbCommand l24Cmd = GetNewCommandObject())
			{
				l24Cmd.CommandType = CommandType.Text;
				l24Cmd.Connection = l24Cn;
				l24Cmd.CommandText = "UPDATE Absence SET " +
					"value = " + GetSqlDecimalNull(absence.Value) + " "+
					"WHERE EmployeeID = " + employeeID.ToString() + " " +
					"AND Type = " + ((int)absence.Type).ToString() + " " +
					"AND StartDay = " + (absence.Type == AbsenceType.ProfessionalSchool ? GetSqlDateTimeNull(absence.StartDay) : GetSqlDateTimeNull(absence.StartDay.Date)) + " " +
					"AND StartDayPart = " + GetSqlDecimalNull(absence.StartDayPart);
				l24Cmd.ExecuteNonQuery();
			}

			// Änderung.
			SetLastChangeMade(DbWatchType.Attendance);
		}

		/// <summary>
		/// Ersetzt die gesamte Abwesenheiten und Urlaube eines Mitarbeiters durch eine neue Liste.
		/// </summary>
		public override void ReplaceAbsences(int employeeID, SortedList<DateTime, Absence> absenceList)
		{
			// With the check retries < 3, a first failure sets retries to 1, the second to 2 and
			// the third to 3. A fourth failure then fails the check and is rethrown, so there are
			// at most four attempts.
			int retries = 0;
			while (true)
			{
				// The connection, transaction and command are created inside the loop, so each
				// retry starts on a fresh connection.
				using (DbConnection l24Cn = OpenConnection("lohn24"))
				using (DbTransaction l24Tr = l24Cn.BeginTransaction())
				using (DbCommand l24Cmd = GetNewCommandObject())
				{
					try
					{
						List<Tuple<int, AbsenceType, DateTime, decimal>> writtenAbsenceList = new List<Tuple<int, AbsenceType, DateTime, decimal>>();
						l24Cmd.CommandType = CommandType.Text;
						l24Cmd.Connection = l24Cn;
						l24Cmd.Transaction = l24Tr;
						// Removes only the rows whose StartYear..EndYear range spans the current
						// year. Every entry of absenceList is then inserted, whatever its year.
						l24Cmd.CommandText = "DELETE FROM Absence WHERE EmployeeID = " + employeeID.ToString() + " AND StartYear <= " + Lohn24.Instance.CurrentYear.ToString() + " AND EndYear >= " + Lohn24.Instance.CurrentYear.ToString();
						l24Cmd.ExecuteNonQuery();

						// Neue Absenceses schreiben.
						bool errorWritten = false;
						// SortedList yields the entries in ascending start order.
						// writtenAbsenceList records the keys already inserted during this call,
						// so a repeated key is written only once.
						foreach (var kvp in absenceList)
						{
							try
							{
								var tuple = new Tuple<int, AbsenceType, DateTime, decimal>(employeeID, kvp.Value.Type, kvp.Value.StartDay, kvp.Value.StartDayPart);
								bool alreadyExits = false;
								foreach (var t in writtenAbsenceList)
								{
									// Compares the StartDay value including its time part, while
									// SaveAbsence stores non-ProfessionalSchool starts as the date
									// alone.
									if (t.Item1 == tuple.Item1 &&
										 t.Item2 == tuple.Item2 &&
										 t.Item3 == tuple.Item3 &&
										 t.Item4 == tuple.Item4)
									{
										alreadyExits = true;
										break;
									}
								}
								// continue also skips the SaveAbsence call below, so the first
								// entry with a given key wins.
								if (alreadyExits)
									continue;
								writtenAbsenceList.Add(tuple);
							}
							catch (Exception)
							{
								// If the duplicate check throws, the message is logged only once
								// per call and the entry is still saved.
								if (!errorWritten)
								{
									Util.Log.WriteMessage("Prüfung auf doppelte Absence hat nicht funktioniert.");
									errorWritten = true;
								}
							}
							// Passing the shared command keeps every insert inside l24Tr.
							SaveAbsence(employeeID, kvp.Value, l24Cmd);
						}
						// The transaction commits only after the delete and all inserts have
						// succeeded; break then leaves the retry loop, and SetLastChangeMade runs.
						l24Tr.Commit();
						break;
					}
					catch (Exception ex)
					{
						// Rolling back first undoes the delete, so the employee keeps the old rows
						// whenever an attempt fails.
						l24Tr.Rollback();
						if (retries < 3 && RetryAfterSQLFailed(ex))
						{
							retries++;
							// Nochmal versuchen
							continue;
						}

						// Reached when the exception is not retryable or all four attempts have
						// failed.
						throw ex;
					}
				}
			}

			// Änderung.
			SetLastChangeMade(DbWatchType.Attendance);
		}

		/// <summary>
		/// Writes one Absence row and one AbsenceDocument row per file name through the caller's
		/// command, reusing its connection and transaction. CommandText is overwritten on each
		/// statement, so callers must not rely on its previous value.
		/// </summary>
		private void SaveAbsence(int employeeID, Absence absence, DbCommand cmd)
		{
			// Only professional-school absences keep their time of day, other types store the date
			// alone. The document rows match on StartDay.Date, so they line up
			// with this row only where the stored start has no time part.
			string sqlStart = (absence.Type == AbsenceType.ProfessionalSchool ? GetSqlDateTimeNull(absence.StartDay) : GetSqlDateTimeNull(absence.StartDay.Date));
			string sqlEnd = (absence.Type == AbsenceType.ProfessionalSchool ? GetSqlDateTimeNull(absence.EndDay) : GetSqlDateTimeNull(absence.EndDay.Date));
			// StartYear and EndYear come from the DateTime years, and ReplaceAbsences filters on
			// those two columns. Title is stored only for Custom absences, other types get ''. The
			// color goes in as an HTML color string, or '' when CustomColor is null.
			cmd.CommandText = "INSERT INTO Absence (" +
					"EmployeeID, Type, StartDay, StartYear, StartDayPart, EndDay, EndYear, " +
					"EndDayPart, Memo, Title, Color, Value, FirstDayAtWorkIllness, AbsenceState, FromLohn) " +
					"VALUES (" +
					employeeID.ToString() + ", " +
					((int)absence.Type).ToString() + ", " +
					sqlStart + ", " +
					absence.StartDay.Year + ", " +
					GetSqlDecimalNull(absence.StartDayPart) + ", " +
					sqlEnd + ", " +
					absence.EndDay.Year + ", " +
					GetSqlDecimalNull(absence.EndDayPart) + ", " +
					GetSqlString(absence.Memo) + ", " +
					(absence.Type == AbsenceType.Custom ? GetSqlString(absence.Title) : "''") + ", " +
					(absence.CustomColor != null ? "'" + ColorTranslator.ToHtml(absence.CustomColor.Value) + "'" : "''") + ", " +
					GetSqlDecimalNull(absence.Value) + ", " +
					GetSqlBooleanNull(absence.FirstDayAtWorkIllness) + ", " +
					GetSqlString(absence.LohnAbsenceState) + ", " +
					GetSqlBooleanNull(absence.FromLohn) + ")";
			cmd.ExecuteNonQuery();

			// Dokumente speichern
			if (absence.DocumentFiles != null)
			{
				// A null DocumentFiles writes no document rows. Each row repeats the type and
				// start-day part of the absence so that it can be matched back to it.
				foreach (string fileName in absence.DocumentFiles)
				{
					cmd.CommandText = "INSERT INTO AbsenceDocument (" +
						"FileName, EmployeeID, Type, StartDay, StartDayPart) " +
						"VALUES (" +
						GetSqlString(fileName) + ", " +
						employeeID.ToString() + ", " +
						((int)absence.Type).ToString() + ", " +
						GetSqlDateTimeNull(absence.StartDay.Date) + ", " +
						GetSqlDecimalNull(absence.StartDayPart) + ")";
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Speichert die Optionen im Mandanten.
		/// </summary>
		public override void SaveMandantOptions()
		{
			// The second operand alone returns on a null MandantOptions, whatever Util.Assert
			// returns.
			if (Util.Assert(Lohn24.MandantOptions != null) || Lohn24.MandantOptions == null)
				return;

			// Optionen in der Mandanten-DB aktualisieren.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			{
				// Unlike ReplaceAbsences, one connection is opened for all attempts; each retry
				// only begins a new transaction on it.
				int retries = 0;
				while (true)
				{
					using (DbTransaction l24Tr = l24Cn.BeginTransaction())
					{
						try
						{
							// alle alten Optionen aus dem Eintrag entfernen
							using (DbCommand l24Cmd = GetNewCommandObject())
							{
								l24Cmd.CommandType = CommandType.Text;
								l24Cmd.Connection = l24Cn;
								l24Cmd.Transaction = l24Tr;

								// The table is wiped completely, so after a commit it holds
								// exactly one row per property of the current MandantOptions type.
								l24Cmd.CommandText = "DELETE FROM Options";
								l24Cmd.ExecuteNonQuery();

								// entsprechend der Property neu einfügen
								foreach (System.Reflection.PropertyInfo prop in Lohn24.MandantOptions.GetType().GetProperties())
								{
									// An enum is unboxed straight to int, which only succeeds for
									// enums whose underlying type is int. A Color is stored as its
									// ARGB integer in ValueInt.
									if (prop.PropertyType == typeof(int) || prop.PropertyType.IsEnum)
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueInt) VALUES (" + GetSqlString(prop.Name) + ", " + ((int)prop.GetValue(Lohn24.MandantOptions, null)).ToString() + ")";
									else if (prop.PropertyType == typeof(bool))
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueBool) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlBoolean((bool)prop.GetValue(Lohn24.MandantOptions, null)) + ")";
									else if (prop.PropertyType == typeof(DateTime))
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueDateTime) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlDateTimeNull((DateTime)prop.GetValue(Lohn24.MandantOptions, null)) + ")";
									else if (prop.PropertyType == typeof(Color))
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueInt) VALUES (" + GetSqlString(prop.Name) + ", " + ((Color)prop.GetValue(Lohn24.MandantOptions, null)).ToArgb().ToString() + ")";
									else if (prop.PropertyType == typeof(bool[]))
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueString) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlBoolArray((bool[])prop.GetValue(Lohn24.MandantOptions, null)) + ")";
									else if (prop.PropertyType == typeof(List<CustomAbsence>))
									{
										// Each custom absence becomes one string: ID, ParentID,
										// Title, ARGB color, 1 or 0 for Clickable, and
										// AbsenceState, joined by the fixed separator used here. A
										// Title containing that separator would split into extra
										// fields.
										List<string> list = new List<string>();
										foreach (CustomAbsence ca in (List<CustomAbsence>)prop.GetValue(Lohn24.MandantOptions, null))
											list.Add(ca.ID.ToString() + "|$%x#?" + ca.ParentID.ToString() + "|$%x#?" + ca.Title + "|$%x#?" + ca.Color.ToArgb().ToString() + "|$%x#?" + (ca.Clickable ? "1" : "0") + "|$%x#?" + ca.AbsenceState);
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueString) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlStringList(list) + ")";
									}
									else if (prop.PropertyType == typeof(Dictionary<int, DateTime>))
									{
										// Each entry is written as its key, the separator and
										// DateTime.ToString(), which formats with the current
										// culture.
										List<string> list = new List<string>();
										foreach (KeyValuePair<int, DateTime> kvp in (Dictionary<int, DateTime>)prop.GetValue(Lohn24.MandantOptions, null))
											list.Add(kvp.Key.ToString() + "|$%x#?" + kvp.Value.ToString());
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueString) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlStringList(list) + ")";
									}
									else
									{
										// Any other property type is stored as its ToString()
										// text, or passed as null when the value is null.
										object value = prop.GetValue(Lohn24.MandantOptions, null);
										l24Cmd.CommandText = "INSERT INTO Options (Name, ValueString) VALUES (" + GetSqlString(prop.Name) + ", " + GetSqlString(value == null ? null : value.ToString()) + ")";
									}

									l24Cmd.ExecuteNonQuery();
								}
							}
							// The commit follows the last insert, so a failure anywhere rolls back
							// the delete as well.
							l24Tr.Commit();
							break;
						}
						catch (Exception ex)
						{
							l24Tr.Rollback();
							if (retries < 3 && RetryAfterSQLFailed(ex))
							{
								retries++;
								// Nochmal versuchen
								continue;
							}
							throw ex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Speichert die Optionen des aktuellen Benutzers.
		/// </summary>
		public override void SaveCurrentUserOptions()
		{
			// Returns on a null CurrentUser through the second operand, whatever Util.Assert
			// returns.
			if (Util.Assert(Lohn24.Instance.CurrentUser != null) || Lohn24.Instance.CurrentUser == null)
				return;

			// Login ermitteln.
			var login = String.IsNullOrEmpty(Lohn24.Instance.CurrentUser.Login) ? Lohn24.Instance.CurrentUser.PersonID.ToString() : Lohn24.Instance.CurrentUser.Login;

			// Optionen in der Mandanten-DB aktualisieren.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			{
				// The rows are keyed by a login that falls back to the PersonID text when Login is
				// null or empty: an empty Login with PersonID 17 gives "17".
				int retries = 0;
				while (true)
				{
					using (DbTransaction l24Tr = l24Cn.BeginTransaction())
					{
						try
						{
							// alle alten Optionen aus dem Eintrag entfernen
							using (DbCommand l24Cmd = GetNewCommandObject())
							{
								l24Cmd.CommandType = CommandType.Text;
								l24Cmd.Connection = l24Cn;
								l24Cmd.Transaction = l24Tr;

								// Only this login's rows are removed; other users' options stay.
								l24Cmd.CommandText = "DELETE FROM UserOptions WHERE UserLogin = " + GetSqlString(login);
								l24Cmd.ExecuteNonQuery();

								// entsprechend der Property neu einfügen
								foreach (System.Reflection.PropertyInfo prop in Lohn24.UserOptions.GetType().GetProperties())
								{
									// An enum property always takes this branch, because IsEnum is
									// tested here first.
									if (prop.PropertyType == typeof(int) || prop.PropertyType.IsEnum)
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((int)prop.GetValue(Lohn24.UserOptions, null)).ToString() + ")";
									else if (prop.PropertyType == typeof(char) || prop.PropertyType.IsEnum)
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((int)(char)prop.GetValue(Lohn24.UserOptions, null)).ToString() + ")";
									else if (prop.PropertyType == typeof(bool))
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueBool) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlBoolean((bool)prop.GetValue(Lohn24.UserOptions, null)) + ")";
									else if (prop.PropertyType == typeof(DateTime))
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueDateTime) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlDateTimeNull((DateTime)prop.GetValue(Lohn24.UserOptions, null)) + ")";
									else if (prop.PropertyType == typeof(Color))
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((Color)prop.GetValue(Lohn24.UserOptions, null)).ToArgb().ToString() + ")";
									else if (prop.PropertyType == typeof(List<int>))
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlIntList((List<int>)prop.GetValue(Lohn24.UserOptions, null)) + ")";
									else if (prop.PropertyType == typeof(List<string>))
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlStringList((List<string>)prop.GetValue(Lohn24.UserOptions, null)) + ")";
									else if (prop.PropertyType == typeof(List<Employee.EmployeeTypeCategory>))
									{
										// A null list is written as an empty string. Otherwise
										// each category is cast to its int value and stored
										// through GetSqlIntList.
										List<Employee.EmployeeTypeCategory> list = (List<Employee.EmployeeTypeCategory>)prop.GetValue(Lohn24.UserOptions, null);
										if (list == null)
											l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", '')";
										else
										{
											List<int> result = new List<int>(list.Count);
											foreach (var li in list)
												result.Add((int)li);
											l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlIntList(result) + ")";
										}
									}
									else
									{
										// Any other type is stored as its ToString() text, or
										// null.
										object value = prop.GetValue(Lohn24.UserOptions, null);
										l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlString(value == null ? null : value.ToString()) + ")";
									}
									l24Cmd.ExecuteNonQuery();
								}
							}
							l24Tr.Commit();
							break;
						}
						catch (Exception ex)
						{
							l24Tr.Rollback();
							if (retries < 3 && RetryAfterSQLFailed(ex))
							{
								retries++;
								// Nochmal versuchen
								continue;
							}
							throw ex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Speichert die Optionen für den angegebenen User.
		/// </summary>
		public override void SaveUserOptions(User user)
		{
			// Login ermitteln.
			var login = String.IsNullOrEmpty(user.Login) ? user.PersonID.ToString() : user.Login;

			// Optionen in der Mandanten-DB aktualisieren.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbTransaction l24Tr = l24Cn.BeginTransaction())
			{
				// There is no retry loop here, so the first exception propagates and the
				// transaction is never committed. Only the login is taken from user; the property
				// values are read from Lohn24.UserOptions.
				using (DbCommand l24Cmd = GetNewCommandObject())
				{
					l24Cmd.CommandType = CommandType.Text;
					l24Cmd.Connection = l24Cn;
					l24Cmd.Transaction = l24Tr;

					// alle alten Optionen aus dem Eintrag entfernen
					l24Cmd.CommandText = "DELETE FROM UserOptions WHERE UserLogin = " + GetSqlString(login);
					l24Cmd.ExecuteNonQuery();

					// entsprechend der Property neu einfügen
					foreach (System.Reflection.PropertyInfo prop in Lohn24.UserOptions.GetType().GetProperties())
					{
						if (prop.PropertyType == typeof(int) || prop.PropertyType.IsEnum)
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((int)prop.GetValue(Lohn24.UserOptions, null)).ToString() + ")";
						else if (prop.PropertyType == typeof(char) || prop.PropertyType.IsEnum)
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((int)(char)prop.GetValue(Lohn24.UserOptions, null)).ToString() + ")";
						else if (prop.PropertyType == typeof(bool))
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueBool) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlBoolean((bool)prop.GetValue(Lohn24.UserOptions, null)) + ")";
						else if (prop.PropertyType == typeof(DateTime))
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueDateTime) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlDateTimeNull((DateTime)prop.GetValue(Lohn24.UserOptions, null)) + ")";
						else if (prop.PropertyType == typeof(Color))
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueInt) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + ((Color)prop.GetValue(Lohn24.UserOptions, null)).ToArgb().ToString() + ")";
						else if (prop.PropertyType == typeof(List<int>))
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlIntList((List<int>)prop.GetValue(Lohn24.UserOptions, null)) + ")";
						else if (prop.PropertyType == typeof(List<string>))
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlStringList((List<string>)prop.GetValue(Lohn24.UserOptions, null)) + ")";
						else if (prop.PropertyType == typeof(List<Employee.EmployeeTypeCategory>))
						{
							List<Employee.EmployeeTypeCategory> list = (List<Employee.EmployeeTypeCategory>)prop.GetValue(Lohn24.UserOptions, null);
							if (list == null)
								l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", '')";
							else
							{
								List<int> result = new List<int>(list.Count);
								foreach (var li in list)
									result.Add((int)li);
								l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlIntList(result) + ")";
							}
						}
						else
						{
							object value = prop.GetValue(Lohn24.UserOptions, null);
							l24Cmd.CommandText = "INSERT INTO UserOptions (UserLogin, Name, ValueString) VALUES (" + GetSqlString(login) + "," + GetSqlString(prop.Name) + ", " + GetSqlString(value == null ? null : value.ToString()) + ")";
						}
						l24Cmd.ExecuteNonQuery();
					}
				}
				// Commits only after the delete and every insert have run.
				l24Tr.Commit();
			}
		}

		/// <summary>
		/// Entfernt die angegebenen Dateien aus den NewsFiles.
		/// </summary>
		public override void ArchivNewsFiles(List<ArchivFile> archivFiles)
		{
			// Deletes each listed file's NewsFiles row by year and id, all in one transaction with
			// up to four attempts. An empty list commits an empty transaction.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			{
				int retries = 0;
				while (true)
				{
					using (DbTransaction l24Tr = l24Cn.BeginTransaction())
					{
						try
						{
							using (DbCommand l24Cmd = GetNewCommandObject())
							{
								l24Cmd.CommandType = CommandType.Text;
								l24Cmd.Connection = l24Cn;
								l24Cmd.Transaction = l24Tr;
								foreach (ArchivFile aFile in archivFiles)
								{
									l24Cmd.CommandText = "DELETE FROM NewsFiles WHERE year=" + aFile.Year + " AND id=" + aFile.ID.ToString();
									l24Cmd.ExecuteNonQuery();
								}
								// The commit happens inside the command's using block, before
								// break leaves the loop.
								l24Tr.Commit();
							}
							break;
						}
						catch (Exception ex)
						{
							l24Tr.Rollback();
							if (retries < 3 && RetryAfterSQLFailed(ex))
							{
								retries++;
								// Nochmal versuchen
								continue;
							}
							throw ex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Ändert den Wert des Archivevents in der Lohn-DB.
		/// </summary>
		public override void UpdateNewsFiles(List<ArchivFile> archivFiles)
		{
			// Each file's row, matched by year and id, gets its done flag; all files share one
			// transaction with the same retry rule as the other writers.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			{
				int retries = 0;
				while (true)
				{
					using (DbTransaction l24Tr = l24Cn.BeginTransaction())
					{
						try
						{
							using (DbCommand l24Cmd = GetNewCommandObject())
							{
								l24Cmd.CommandType = CommandType.Text;
								l24Cmd.Connection = l24Cn;
								l24Cmd.Transaction = l24Tr;
								foreach (ArchivFile aFile in archivFiles)
								{
									// nodirectsend is only ever set to true. A file with
									// NoD24DirektSend false leaves the stored value unchanged
									// instead of clearing it.
									l24Cmd.CommandText = "UPDATE NewsFiles SET done = " + GetSqlBoolean(aFile.Done) +
										(aFile.NoD24DirektSend ? ", nodirectsend = " + GetSqlBoolean(aFile.NoD24DirektSend) : "") +
										" WHERE year=" + aFile.Year + " AND id=" + aFile.ID.ToString();
									l24Cmd.ExecuteNonQuery();
								}
							}
							l24Tr.Commit();
							break;
						}
						catch (Exception ex)
						{
							l24Tr.Rollback();
							if (retries < 3 && RetryAfterSQLFailed(ex))
							{
								retries++;
								// Nochmal versuchen
								continue;
							}
							throw ex;
						}
					}
				}
			}
		}

		/// <summary>
		/// Fügt NewsFiles ein die brauchen aber noch nicht in der DB vorhanden sind.
		/// </summary>
		/// <param name="listNewArchivFiles">
		/// Key = CurrentYear
		/// Value = ID's
		/// </param>
		public override void InserNewNewsFiles(Dictionary<int, List<int>> listNewArchivFiles)
		{
			// Runs without a transaction. Each key is a year whose own Lohn database is asked for
			// the priority of each id, and a NewsFiles row is added only when one is missing.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbCommand l24Cmd = GetNewCommandObject())
			{
				l24Cmd.CommandType = CommandType.Text;
				l24Cmd.Connection = l24Cn;
				foreach (KeyValuePair<int, List<int>> kvp in listNewArchivFiles)
				{
					// This connection is per year and separate from l24Cn; reads go through it,
					// while the writes go through l24Cmd.
					DbConnection cn = OpenLohnConnection(kvp.Key);
					using (DbCommand newCmd = GetNewCommandObject())
					{
						newCmd.CommandType = CommandType.Text;
						newCmd.Connection = cn;
						// The ids of a year are processed only when Util.Assert returns false for
						// the non-null check; otherwise that year is skipped.
						if (!Util.Assert(newCmd.Connection != null))
						{
							foreach (int id in kvp.Value)
							{
								newCmd.CommandText = "SELECT Priorit_t FROM Archivdokumente WHERE id = " + id.ToString();
								using (DbDataReader reader = newCmd.ExecuteReader())
								{
									// An id with no Archivdokumente row returns no record and is
									// skipped.
									if (reader.Read())
									{
										ArchivFilePriorities prio = (ArchivFilePriorities)GetInt32(reader, 0);
										// Only documents with Print, View or Optional priority get
										// a NewsFiles entry; any other priority is ignored.
										if (prio == ArchivFilePriorities.Print || prio == ArchivFilePriorities.View || prio == ArchivFilePriorities.Optional)
										{
											l24Cmd.CommandText = "SELECT * FROM NewsFiles WHERE year = " + kvp.Key.ToString() + " AND id = " + id.ToString();
											// ExecuteScalar returns null when the query yields no
											// row, so an existing year/id pair is never inserted
											// twice and a repeated call adds nothing.
											if (l24Cmd.ExecuteScalar() == null)
											{
												l24Cmd.CommandText = "INSERT INTO NewsFiles (year, id, done) VALUES(" + kvp.Key.ToString() + ", " + id.ToString() + ", 0)";
												l24Cmd.ExecuteNonQuery();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Setzt die letzte Checknummer des angegebenen Bankkontos.
		/// </summary>
		public override void SetLastCheckNumber(Mandant.BankAccount bankAccount, int number)
		{
			// The checked condition requires both a non-empty bank number and a non-empty account
			// number; the method returns whenever Util.Assert reports true.
			if (Util.Assert(!String.IsNullOrEmpty(bankAccount.BankNumber) && !String.IsNullOrEmpty(bankAccount.AccountNumber)))
				return;

			// Deleting first and then inserting keeps one CheckNumbers row per bank and account
			// pair; the two statements run without a transaction.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbCommand l24Cmd = GetNewCommandObject())
			{
				l24Cmd.Connection = l24Cn;
				l24Cmd.CommandType = CommandType.Text;

				// Alten Wert löschen.
				l24Cmd.CommandText = "DELETE FROM CheckNumbers WHERE BankNumber LIKE " + GetSqlString(bankAccount.BankNumber) + " AND AccountNumber LIKE " + GetSqlString(bankAccount.AccountNumber);
				l24Cmd.ExecuteNonQuery();

				// Neuen Wert schreiben.
				l24Cmd.CommandText = "INSERT INTO CheckNumbers (BankNumber, AccountNumber, CheckNumber) VALUES (" + GetSqlString(bankAccount.BankNumber) + ", " + GetSqlString(bankAccount.AccountNumber) + ", " + number.ToString() + ")";
				l24Cmd.ExecuteNonQuery();
			}
		}
		#endregion

		#region Payment

		/// <summary>
		/// Als bezahlt markieren.
		/// </summary>
		public override void MarkPaymentsAsPayed(List<Payment> payments)
		{
			// Stamps each payment, by ID, with the current user's login, PersonID and the current
			// time in one transaction, without retry. CurrentUser must be non-null, since its
			// members are read for every row.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbTransaction l24Tr = l24Cn.BeginTransaction())
			{
				using (DbCommand l24Cmd = GetNewCommandObject())
				{
					l24Cmd.CommandType = CommandType.Text;
					l24Cmd.Connection = l24Cn;
					l24Cmd.Transaction = l24Tr;
					foreach (Payment pay in payments)
					{
						// DateTime.Now is read separately for PayedAt and LastChange, so the two
						// values can differ slightly.
						l24Cmd.CommandText = "UPDATE Payments SET " +
							"PayedFromLogin = " + GetSqlString(Lohn24.Instance.CurrentUser.Login) + ", " +
							"PayedFromPersonID = " + GetSqlInt32Null(Lohn24.Instance.CurrentUser.PersonID) + ", " +
							"PayedAt = " + GetSqlDateTime(DateTime.Now) + ", " +
							"LastChange = " + GetSqlDateTime(DateTime.Now) + " " +
							"WHERE ID = " + pay.ID.ToString();
						l24Cmd.ExecuteNonQuery();
					}
				}
				l24Tr.Commit();
			}
		}

		/// <summary>
		/// Zurückmarkieren.
		/// </summary>
		public override void MarkPaymentsAsUnPayed(List<Payment> payments)
		{
			// Clears the payer and paid-at columns back to NULL but still updates LastChange, all
			// in one transaction.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbTransaction l24Tr = l24Cn.BeginTransaction())
			{
				using (DbCommand l24Cmd = GetNewCommandObject())
				{
					l24Cmd.CommandType = CommandType.Text;
					l24Cmd.Connection = l24Cn;
					l24Cmd.Transaction = l24Tr;
					foreach (Payment pay in payments)
					{
						l24Cmd.CommandText = "UPDATE Payments SET " +
							"PayedFromLogin = NULL, " +
							"PayedFromPersonID = NULL, " +
							"PayedAt = NULL, " +
							"LastChange = " + GetSqlDateTime(DateTime.Now) + " " +
							"WHERE ID = " + pay.ID.ToString();
						l24Cmd.ExecuteNonQuery();
					}
				}
				l24Tr.Commit();
			}
		}

		/// <summary>
		/// Als bezahlt markieren.
		/// </summary>
		public override void MarkPaymentsAsPayed(Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments)
		{
			// Flattens the lists of every receiver type into one transaction; the dictionary key
			// is not written, only each payment's ID selects the row.
			using (DbConnection l24Cn = OpenConnection("lohn24"))
			using (DbTransaction l24Tr = l24Cn.BeginTransaction())
			{
				using (DbCommand l24Cmd = GetNewCommandObject())
				{
					l24Cmd.CommandType = CommandType.Text;
					l24Cmd.Connection = l24Cn;
					l24Cmd.Transaction = l24Tr;
					foreach (KeyValuePair<Payment.ReceiverType, LinkedList<Payment>> kvp in payments)
					{
						foreach (Payment pay in kvp.Value)
						{
							l24Cmd.CommandText = "UPDATE Payments SET " +
								"PayedFromLogin = " + GetSqlString(Lohn24.Instance.CurrentUser.Login) + ", " +
								"PayedFromPersonID = " + GetSqlInt32Null(Lohn24.Instance.CurrentUser.PersonID) + ", " +
								"PayedAt = " + GetSqlDateTime(DateTime.Now) + ", " +
								"LastChange = " + GetSqlDateTime(DateTime.Now) + " " +
								"WHERE ID = " + pay.ID.ToString();
							l24Cmd.ExecuteNonQuery();
						}
					}
				}
				l24Tr.Commit();
			}
		}
		#endregion
	}
}
