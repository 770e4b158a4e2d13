/*
 * Reads client-level data for the payroll front end from several ADO.NET connections: the "lohn24"
 * application database, the payroll ("Lohn") database, the client ("Mandant") database, the
 * constants ("Konstanten") database and per-year "lohn" databases. Each loader opens a connection,
 * runs one or more text commands and maps the rows into domain objects. GetMandant keeps its
 * result in the m_Mandant and m_UsedLohnConForMandant fields so repeat calls skip the queries.
 * GetLoginUsers merges payroll employees, free employees and stored accounts into one sorted login
 * list. The remaining methods fill option objects, user rights and lookup lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.Database {
	public abstract partial class AdoNetDB : DatabaseBridge {
		/// <summary>
		/// Checks the criteria for log entys against the given values.
		/// </summary>
		private static bool CheckLogEntyCriterias(DateTime date, string userLogin, int? userPersID, ChangeType type, DateTime? start, DateTime? end, ICollection<ChangeType> changeTypes, LoginUser loginUser) {
			// An entry passes only if its date is strictly after start; an entry exactly at start
			// is rejected.
			if (start != null && start.Value >= date)
				return false;

			// The end bound admits one extra day: with end at midnight of day D, entries up to and
			// including midnight of D+1 pass, and anything later fails.
			if (end != null) {
				if (end.Value.AddDays(1).CompareTo(date) < 0)
					return false;
			}

			// A given loginUser filters on both the person ID and the login name, so an entry must
			// match both to pass.
			if (loginUser != null && userPersID != loginUser.PersonID)
				return false;

			if (loginUser != null && userLogin != loginUser.Login) {
				return false;
			}

			// A null or empty changeTypes collection means no type filter.
			if (changeTypes != null && changeTypes.Count > 0 && !changeTypes.Contains(type))
				return false;

			return true;
		}

		public override MandantOptions LoadMandantOptions() {
			// Properties with no matching Options row keep the values the MandantOptions
			// constructor gives them.
			MandantOptions mandantOptions = new MandantOptions();
			using(DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.CommandType = CommandType.Text;
					command.Connection = connection;
					command.CommandText = "SELECT Name, ValueString, ValueInt, ValueBool, ValueDateTime FROM Options";
					using (DbDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							// The Name column picks the property by reflection, and names with no
							// public property are skipped. The property type then chooses the
							// source column: int, enum and Color come from ValueInt (2), bool from
							// ValueBool (3), DateTime from ValueDateTime (4), and arrays, lists
							// and everything else from ValueString (1).
							PropertyInfo prop = mandantOptions.GetType().GetProperty(reader[0].ToString(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.Static);
							if (prop == null)
								continue;
							else if (prop.PropertyType == typeof(int))
								prop.SetValue(mandantOptions, GetInt32(reader, 2), null);
							else if (prop.PropertyType.IsEnum)
								prop.SetValue(mandantOptions, Enum.ToObject(prop.PropertyType, GetInt32(reader, 2)), null);
							else if (prop.PropertyType == typeof(bool))
								prop.SetValue(mandantOptions, reader.GetBoolean(3), null);
							else if (prop.PropertyType == typeof(DateTime))
								prop.SetValue(mandantOptions, GetDateTime(reader, 4), null);
							else if (prop.PropertyType == typeof(Color))
								prop.SetValue(mandantOptions, Color.FromArgb(GetInt32(reader, 2)), null);
							else if (prop.PropertyType == typeof(bool[]))
								prop.SetValue(mandantOptions, GetBoolArray(reader, 1), null);
							else if (prop.PropertyType == typeof(List<CustomAbsence>)) {
								// Each list item is one custom absence, with its fields joined by
								// the literal separator used in the Split below.
								List<CustomAbsence> absences;
								List<string> optionsSplitten = GetStringList(reader, 1);
								absences = new List<CustomAbsence>(optionsSplitten.Count);
								foreach (string s in optionsSplitten) {
									try {
										// At least five parts are needed (ID, parent ID, title,
										// ARGB color, clickable flag). A sixth part, if present,
										// is the absence state.
										string[] optionen = s.Split(new string[] { "|$%x#?" }, StringSplitOptions.None);
										CustomAbsence absence = new CustomAbsence();
										absence.ID = Convert.ToInt32(optionen[0]);
										absence.ParentID = Convert.ToInt32(optionen[1]);
										absence.Title = optionen[2];
										absence.Color = Color.FromArgb(Convert.ToInt32(optionen[3]));
										// Clickable is true only for the exact text "1"; any other
										// value counts as false.
										absence.Clickable = optionen[4] == "1";
										if (optionen.Count() > 5)
											absence.AbsenceState = optionen[5];
										absences.Add(absence);
									}
									catch (Exception ex) {
										// A malformed item is logged and left out, and the other
										// items still load.
										Util.LogException(ex);
									}
								}
								prop.SetValue(mandantOptions, absences, null);
							}
							else if (prop.PropertyType == typeof(Dictionary<int, DateTime>)) {
								Dictionary<int, DateTime> dict;
								// Each item is a key and a date joined by the same separator as
								// the absence list.
								List<string> optionentam = GetStringList(reader, 1);
								dict = new Dictionary<int, DateTime>();
								foreach (string s in optionentam) {
									try {
										string[] optionen = s.Split(new string[] { "|$%x#?" }, StringSplitOptions.None);
										// Dictionary.Add throws on a repeated key. Together with
										// parse failures, such items are swallowed silently and
										// dropped.
										dict.Add(Convert.ToInt32(optionen[0]), Convert.ToDateTime(optionen[1]));
									}
									catch { }
								}
								prop.SetValue(mandantOptions, dict, null);
							}
							else
								prop.SetValue(mandantOptions, Convert.ChangeType(reader[1], prop.PropertyType), null);
						}
						// The reader is closed explicitly here, even though the using block would
						// also dispose it.
						reader.Close();
					}
				}
			}

			return mandantOptions;
		}

		public override Mandant GetMandant() {
			Mandant mandant = null;

			// The Lohn connection's connection string is the cache key, so switching to another
			// payroll database forces a reload.
			DbConnection lohnCon = OpenLohnConnection();

			// A cached client is returned only when the same Lohn connection string was used last
			// time and a client was actually stored.
			if (m_UsedLohnConForMandant != null && m_UsedLohnConForMandant.ConnectionString == lohnCon.ConnectionString && m_Mandant != null) {
				return m_Mandant;
			}

			mandant = new Mandant();

			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					// Only the first Codes row is used. If the table is empty, OfficeID and
					// MandantID keep their defaults.
					command.CommandText = "SELECT OfficeID, MandantID FROM Codes";
					using (DbDataReader reader = command.ExecuteReader()) {
						if (reader.Read()) {
							mandant.OfficeID = Convert.ToInt32(reader[0].ToString()); ;
							mandant.MandantID = Convert.ToInt32(reader[1].ToString());
						}
					}


					DbConnection dbMandant = OpenMandantConnection();
					// The EMail column may not exist in Firmenangaben, so its presence is checked
					// first and the column is removed from the query text when missing.
					bool containsEmail = CheckIfColumnExits("Firmenangaben", "EMail", dbMandant, "mandant");
					// One command object is reused across the lohn24, client and Lohn connections
					// by reassigning its Connection before each query.
					command.Connection = dbMandant;
					if (command.Connection != null) {
						command.CommandType = CommandType.Text;
						command.CommandText = "SELECT Nummer, Name1, Name2, Stra_e, Hausnummer, LK, PLZ, Ort, Plz_Postfach, Postfach, Telefon, Fax, Bundesland, Kurzname, Betriebsnummer, Zahlstellennr, EMail FROM Firmenangaben";
						if (!containsEmail)
							command.CommandText = command.CommandText.Replace(", EMail", "");
						using (DbDataReader reader = command.ExecuteReader()) {
							if (reader.Read()) {
								mandant.LohnID = GetInt32(reader, 0);
								mandant.Name1 = GetString(reader, 1);
								mandant.Name2 = GetString(reader, 2);
								mandant.Street = GetString(reader, 3);
								mandant.StreetNumber = GetString(reader, 4);
								mandant.Country = GetString(reader, 5);
								mandant.ZipCode = GetString(reader, 6);
								mandant.City = GetString(reader, 7);
								mandant.ZipCodePostOfficeBox = GetString(reader, 8);
								mandant.PostOfficeBox = GetString(reader, 9);
								mandant.Phone = GetString(reader, 10);
								mandant.Fax = GetString(reader, 11);
								mandant.State = GetString(reader, 12);

								mandant.ShortName = GetString(reader, 13);
								mandant.CompanyNumber = GetString(reader, 14);
								mandant.PayOfficeNumber = GetString(reader, 15);
								if (containsEmail)
									mandant.EMail = GetString(reader, 16);

								// Firmenangaben must hold exactly one row. A second row shows a
								// warning and returns null without updating the cache, so the next
								// call runs the queries again.
								if (reader.Read()) {
									MessageBox.Show("Achtung! Fehler beim Import. Bitte verständigen Sie Ihren Dienstleister.");
									return null;
								}
							}
						}

						// Additional company numbers are matched on LohnID, which was read from
						// the Firmenangaben row above.
						command.CommandText = "SELECT Betriebsnummer, Name1, Name2, Stra_e, Hausnummer, Plz, Ort, Bundesland, LK, Plz_Postfach, Postfach FROM Abweichende_Betriebsnummern WHERE Mandant = " + mandant.LohnID.ToString();
						using (DbDataReader reader = command.ExecuteReader()) {
							while (reader.Read()) {
								Mandant.AdditionalCompanyNumber anz = new Mandant.AdditionalCompanyNumber();
								anz.CompanyNumber = GetString(reader, 0);
								anz.Name1 = GetString(reader, 1);
								anz.Name2 = GetString(reader, 2);
								anz.Street = GetString(reader, 3);
								anz.StreetNumber = GetString(reader, 4);
								anz.ZipCode = GetString(reader, 5);
								anz.City = GetString(reader, 6);
								anz.State = GetString(reader, 7);
								anz.Country = GetString(reader, 8);
								anz.ZipCodePostOfficeBox = GetString(reader, 9);
								anz.PostOfficeBox = GetString(reader, 10);
								mandant.AdditionalCompanyNumbers.Add(anz);
							}
						}
					}

					// Bank accounts and the branch data come from the Lohn connection and are
					// skipped entirely when it is null.
					if (lohnCon != null) {
						command.Connection = lohnCon;
						// Clearing first keeps the list to exactly the rows of this query.
						mandant.BankAccounts.Clear();
						command.CommandText = "SELECT Ort, Name, BLZ, Kontonummer, PLZ, Stra_e, IBAN, BIC FROM Hausbanken";
						using (DbDataReader reader = command.ExecuteReader()) {
							while (reader.Read()) {
								Mandant.BankAccount ba = new Mandant.BankAccount();
								ba.City = GetString(reader, 0);
								ba.BankName = GetString(reader, 1);
								ba.BankNumber = GetString(reader, 2);
								ba.AccountNumber = GetString(reader, 3);
								ba.ZipCode = GetString(reader, 4);
								ba.Street = GetString(reader, 5);
								ba.BankIBAN = GetString(reader, 6);
								ba.BankBIC = GetString(reader, 7);
								mandant.BankAccounts.Add(ba);
							}
							reader.Close();
						}

						// The branch row is looked up by MandantID from Codes. Its mail address is
						// used only when Firmenangaben gave no non-blank email.
						command.CommandText = "SELECT NAME, Mail FROM D24_FILIALEN WHERE Filial_ID = " + mandant.MandantID.ToString();
						using (DbDataReader reader = command.ExecuteReader()) {
							if (reader.Read()) {
								mandant.Filialname = reader[0].ToString();
								if (string.IsNullOrWhiteSpace(mandant.EMail))
									mandant.EMail = reader[1].ToString();
							}
							reader.Close();
						}

					}
				}
			}
			// The cache is written only after all queries succeed, and always together with the
			// connection it came from.
			m_UsedLohnConForMandant = lohnCon;
			m_Mandant = mandant;
			return mandant;
		}

		public override List<LoginUser> GetLoginUsers() {
			List<LoginUser> result = new List<LoginUser>();
			// blockedIDs collects every payroll ID already handled, whether as a user or as a
			// predecessor, so each person appears once. It also decides later whether a stored
			// account is attached to an existing entry.
			List<int> blockedIDs = new List<int>();

			using (DbConnection connection = OpenConnection("lohn24")) {
				DbConnection connectionLohn = OpenLohnConnection();
				using (DbCommand commandLohn = GetNewCommandObject()) {
					commandLohn.Connection = connectionLohn;
					commandLohn.CommandType = CommandType.Text;

					// Get all employees from the BAP 
					commandLohn.CommandText = "SELECT Name, Vorname, ID, ID_vorher, Lohnnummer FROM Angaben_zur_Person ORDER BY CAST(monat AS INTEGER) DESC";
					using (DbDataReader readerLohn = commandLohn.ExecuteReader()) {

						while (readerLohn.Read()) {
							// Example: rows C (ID_vorher B), B (ID_vorher A) and A (ID_vorher -1),
							// with C read first. C's loop adds B and A to PrevIDs and to
							// blockedIDs, and C itself is blocked at the end. Rows B and A are
							// then skipped.
							if (!blockedIDs.Contains(GetInt32(readerLohn, 2))) {
								LoginUser user = new LoginUser();
								user.Login = "";
								user.Password = "";
								user.Name = readerLohn[0].ToString() + ", " + readerLohn[1].ToString();
								user.PersonID = GetInt32(readerLohn, 2);

								int old = GetInt32(readerLohn, 3);
								user.PrevIDs = new List<int?>();
								// The loop walks the ID_vorher chain one lookup at a time. It ends
								// when a predecessor reads as -1 or when no row exists for it.
								while (old != -1) {
									user.PrevIDs.Add(old);
									using (DbCommand commandLohn2 = GetNewCommandObject()) {
										commandLohn2.Connection = connectionLohn;
										commandLohn2.CommandType = CommandType.Text;
										commandLohn2.CommandText = "SELECT ID, ID_vorher FROM Angaben_zur_Person WHERE ID = " + GetSqlInt32Null(old);
										using (DbDataReader readerLohn2 = commandLohn2.ExecuteReader()) {
											if (readerLohn2.Read()) {
												old = GetInt32(readerLohn2, 1);
												int pseudoId = GetInt32(readerLohn2, 0);
												// A predecessor that is already blocked may already
												// be in the result as its own user. Any such entry
												// is removed so that only the newest ID stays.
												if (blockedIDs.Contains(pseudoId)) {
													//Den ersteintrag löschen
													for (int i = 0; i < result.Count; i++) {
														if (result[i].PersonID == pseudoId) {
															result.RemoveAt(i);
															--i;
														}
													}
												}
												else
													blockedIDs.Add(pseudoId);
											}
											else
												old = -1;
										}
									}
								}
								user.SalaryNumber = GetString(readerLohn, 4);
								blockedIDs.Add((int)user.PersonID);
								result.Add(user);
							}
						}
					}
					// Conditions and business data are loaded for LastAvailableYear through the
					// same command object, which is still on the Lohn connection at this point.
					List<Employee> employees = new List<Employee>();

					int year = Lohn24.Instance.CurrentYear;
					int month = Lohn24.Instance.CurrentMonth;
					foreach (LoginUser user in result) {
						Employee employee = new Employee(LastAvailableYear);
						employee.IsLoading = true;
						employee.ID = (int)user.PersonID;
						LoadConditions(employee, commandLohn, LastAvailableYear);
						LoadBusinessRelevantData(employee, commandLohn);
						employee.IsLoading = false;
						employees.Add(employee);
					}

					// The filter below runs with the application's current month set to today's
					// calendar month. The saved year and month are restored afterwards.
					Lohn24.Instance.SetCurrentMonth(DateTime.Now.Year, DateTime.Now.Month, true);
					foreach (Employee employee in employees) {
						// Employees without conditions, or whose category is NoSalary or
						// NotActive, are dropped. Their IDs stay in blockedIDs.
						if (employee.Conditions == null || employee.TypeCategory == Employee.EmployeeTypeCategory.NoSalary || employee.TypeCategory == Employee.EmployeeTypeCategory.NotActive) {
							foreach (LoginUser user in result) {
								if (user.PersonID == employee.ID) {
									// The break right after Remove keeps the enumeration of result
									// from continuing on a modified list.
									result.Remove(user);
									break;
								}
							}
						}
					}
					Lohn24.Instance.SetCurrentMonth(year, month, true);

					// Get all free employees from the lohn24 database and convert them into users
					commandLohn.Connection = connection;
					// From here the command runs against the lohn24 connection.
					commandLohn.CommandType = CommandType.Text;
					// Free employees are added as anonymous users with salary number "FM". Their
					// IDs are not added to blockedIDs.
					commandLohn.CommandText = "SELECT LastName, FirstName, ID, Lohnnummer FROM FreeEmployee";
					using (DbDataReader reader = commandLohn.ExecuteReader()) {
						while (reader.Read()) {
							LoginUser user = new LoginUser();
							user.Login = "";
							user.Password = "";
							user.Name = reader[0].ToString() + ", " + reader[1].ToString();
							user.PersonID = GetInt32(reader, 2);
							user.IsAnon = true;
							user.PrevIDs = new List<int?>();
							user.SalaryNumber = "FM";
							result.Add(user);
						}
						reader.Close();
					}

					// Get all useraccounts from the database
					commandLohn.CommandText = "SELECT Login, PW, Name, PersonID FROM Users";
					using (DbDataReader reader = commandLohn.ExecuteReader()) {
						while (reader.Read()) {
							// An account whose login is "0" is skipped.
							if (reader[0].ToString() == "0")
								continue;
							int? persIDTemp = GetInt32Null(reader, 3);
							// An account linked to a blocked payroll ID gives its credentials to
							// the first matching entry. If that ID belongs to a filtered-out
							// employee or to a predecessor, no entry matches and the account is
							// dropped.
							if (persIDTemp != null && blockedIDs.Contains((int)persIDTemp)) {
								foreach (LoginUser user in result) {
									if (user.PersonID == persIDTemp) {
										user.Login = reader[0].ToString();
										user.Password = reader[1].ToString();
										user.IsAnon = false;
										break;
									}
								}
							}
							else {
								// Accounts without a person ID, or with an ID not yet blocked,
								// become standalone users. Blocking their ID makes a later account
								// with the same ID attach to this one instead of adding a
								// duplicate.
								int id = 0;
								LoginUser user = new LoginUser();
								user.Login = reader[id++].ToString();
								user.Password = reader[id++].ToString();
								user.Name = reader[id++].ToString();
								user.PersonID = GetInt32Null(reader, id);
								user.PrevIDs = new List<int?>();
								if (user.PersonID != null)
									blockedIDs.Add((int)user.PersonID);
								result.Add(user);
							}
						}
						reader.Close();
					}
				}
			}

			// The final order comes from LoginUser's own comparison.
			result.Sort();

			return result;
		}

		public override List<User> GetUsers() {
			List<User> result = new List<User>();

			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					// Users are read into the list first, and their rights are loaded only after
					// this reader is disposed, so only one reader is open on the connection at a
					// time.
					command.CommandText = "SELECT Login, PW, Name, PersonID, LastMenuID, LastSubMenuID FROM Users ORDER BY Name";
					using (DbDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							int index = 0;
							User user = new User();
							string login = reader[index++].ToString();
							user.Login = login;
							user.Password = reader[index++].ToString();
							user.Name = reader[index++].ToString();
							user.PersonID = GetInt32Null(reader, index++);
							user.LastMenuID = GetInt32(reader, index++);
							user.LastSubMenuID = GetInt32(reader, index++);
							result.Add(user);
						}
					}

					foreach (User user in result) {
						using (DbCommand command2 = GetNewCommandObject()) {
							command2.Connection = connection;
							command2.CommandType = CommandType.Text;
							// The login is passed as a parameter, and a null login is sent as
							// DBNull. Users with no UserRights row keep their default rights.
							command2.CommandText = "SELECT CreateUser, Attendance, Illness, Vacation, VacationPlanned, CustomAbsence, EnterHours, EditPerson, EditSallary, ShortNote, WorkingHours, CompanyData, Archiv, SendData, ReceiveData, Pay, ViewBirthdays, ViewAge, NewEmployee, News, Log, BookingVoucher, QuickAttendance FROM UserRights WHERE UserLogin = @UserLogin";
							DbParameter loginParameter = command2.CreateParameter();
							loginParameter.ParameterName = "@UserLogin";
							loginParameter.Value = (object)user.Login ?? DBNull.Value;
							command2.Parameters.Add(loginParameter);
							using (DbDataReader reader2 = command2.ExecuteReader()) {
								if (reader2.Read()) {
									// Values are read by position, so the SELECT column order must
									// match this sequence. For example, the EnterHours column
									// fills RightBulkEdit.
									int index = 0;
									user.RightCreateUser = reader2.GetBoolean(index++);
									user.RightAttendance = GetIntList(reader2, index++);
									user.RightIllness = GetIntList(reader2, index++);
									user.RightVacation = GetIntList(reader2, index++);
									user.RightVacationPlanned = GetIntList(reader2, index++);
									user.RightCustomAbsence = GetIntList(reader2, index++);
									user.RightBulkEdit = GetIntList(reader2, index++);
									user.RightEditPerson = GetIntList(reader2, index++);
									user.RightEditSallary = GetIntList(reader2, index++);
									user.RightShortNote = reader2.GetBoolean(index++);
									user.RightWorkingHours = reader2.GetBoolean(index++);
									user.RightEditCompanyData = reader2.GetBoolean(index++);
									user.RightArchiv = GetStringList(reader2, index++);
									user.RightSendData = reader2.GetBoolean(index++);
									user.RightReceiveData = reader2.GetBoolean(index++);
									user.RightPay = reader2.GetBoolean(index++);
									user.RightViewBirthdays = reader2.GetBoolean(index++);
									user.RightViewAge = reader2.GetBoolean(index++);
									user.RightNewEmployee = reader2.GetBoolean(index++);
									user.RightNews = reader2.GetBoolean(index++);
									user.RightLog = reader2.GetBoolean(index++);
									user.RightBookingVoucher = reader2.GetBoolean(index++);
									user.RightQuickAttendance = GetIntList(reader2, index++);
								}
							}
						}
					}
				}
			}

			return result;
		}

		public override string GetMandantID() {
			string mandantid = null;

			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					// Returns the first row's MandantID as text, or null when Codes is empty.
					command.CommandText = "SELECT MandantID FROM Codes";
					using (DbDataReader reader = command.ExecuteReader()) {
						if (reader.Read())
							mandantid = reader[0].ToString();
					}
				}
			}

			return mandantid;
		}

		/// <summary>
		/// Gets the MandantCode.
		/// </summary>
		public override string GetMandantCode() {
			string mandantcode = null;
			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					// Returns the first row's MandantCode as text, or null when Codes is empty.
					command.CommandText = "SELECT MandantCode FROM Codes";
					using (DbDataReader reader = command.ExecuteReader()) {
						if (reader.Read())
							mandantcode = reader[0].ToString();
					}
				}
			}
			return mandantcode;
		}

		public override string GetOfficeID() {
			string officeid = null;

			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.Connection = connection;
					command.CommandType = CommandType.Text;
					// Returns the first row's OfficeID as text, or null when Codes is empty.
					command.CommandText = "SELECT OfficeID FROM Codes";
					using (DbDataReader reader = command.ExecuteReader()) {
						if (reader.Read())
							officeid = reader[0].ToString();
					}
				}
			}

			return officeid;
		}

		/// <summary>
		/// Returns the list of nations.
		/// </summary>
		public override LinkedList<string> GetNations() {
			LinkedList<string> result = new LinkedList<string>();

			DbConnection connection = OpenKonstantenConnection();
			using (DbCommand command = GetNewCommandObject()) {
				command.Connection = connection;
				command.CommandType = CommandType.Text;
				// Each entry is the Nationalit_t text, followed by the vehicle code in parentheses
				// when that code is non-empty.
				command.CommandText = "SELECT Staat, KFZ_Kennzeichen, Nationalit_t FROM Nationalit_ten";
				using (DbDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						string s = reader[2].ToString();
						if (string.IsNullOrWhiteSpace(s)) {
							s = reader[2].ToString();
						}
						if (String.IsNullOrEmpty(reader[1].ToString()))
							result.AddLast(s);
						else
							result.AddLast(s + " (" + reader[1].ToString() + ")");
					}
					// The connection from OpenKonstantenConnection is not wrapped in a using block
					// here. Only the command and reader are disposed.
					reader.Close();
				}
			}

			return result;
		}

		public override LinkedList<string> GetNationalities() {
			LinkedList<string> result = new LinkedList<string>();
			DbConnection connection = OpenKonstantenConnection();
			using (DbCommand command = GetNewCommandObject()) {
				command.Connection = connection;
				command.CommandType = CommandType.Text;
				command.CommandText = "SELECT Staat, KFZ_Kennzeichen, Nationalit_t FROM Nationalit_ten";
				using (DbDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Uses the Staat name and falls back to Nationalit_t when Staat is blank.
						// The vehicle code does not change the output.
						string s = reader[0].ToString();
						if (string.IsNullOrWhiteSpace(s)) {
							s = reader[2].ToString();
						}
						if (String.IsNullOrEmpty(reader[1].ToString()))
							result.AddLast(s);
						else
							result.AddLast(s);
					}
					reader.Close();
				}
			}

			return result;
		}


		/// <summary>
		/// Returns the federal states.
		/// </summary>
		public override List<string> GetStates() {
			// The federal states come from the Bundesland column of the Bundesl_nder constants
			// table, through GetConstantStrings.
			return GetConstantStrings("Bundesl_nder", "Bundesland");
		}

		public override List<string> GetFamilyStates() {
			// A fixed list with no database access, returned in the order shown as a new list on
			// each call.
			return new List<string>() { "ledig", "verheiratet", "getrennt lebend", "geschieden", "verwitwet", "verpartnert", "entpartnert", "partnerhinterblieben", "unbekannt" };
		}

		public override LinkedList<string> GetJobTitles() {
			LinkedList<string> result = new LinkedList<string>();

			DbConnection connection = OpenLohnConnection();

			using (DbCommand command = GetNewCommandObject()) {
				command.CommandType = CommandType.Text;
				command.Connection = connection;
				// DISTINCT removes repeated titles. A NULL value becomes an empty string through
				// DBNull's ToString.
				command.CommandText = "SELECT DISTINCT Berufbezeichnung FROM Betriebsrelevante_Daten";
				using (DbDataReader reader = command.ExecuteReader()) {
					while (reader.Read())
						result.AddLast(reader[0].ToString());
				}
			}

			return result;
		}

		public override LinkedList<string> GetDepartments() {
			LinkedList<string> result = new LinkedList<string>();

			DbConnection connection = OpenLohnConnection();

			using (DbCommand command = GetNewCommandObject()) {
				command.CommandType = CommandType.Text;
				command.Connection = connection;
				// Same as the job titles, but for the Abteilung column of the same table.
				command.CommandText = "SELECT DISTINCT Abteilung FROM Betriebsrelevante_Daten";
				using (DbDataReader reader = command.ExecuteReader()) {
					while (reader.Read())
						result.AddLast(reader[0].ToString());
					reader.Close();
				}
			}

			return result;
		}

		public override SortedList<WorkingHours, object> GetWorkingHours(int id) {
			// SortedList orders the entries with the WorkingHours comparison, so the result is
			// ordered no matter what order the rows are read in.
			SortedList<WorkingHours, object> result = new SortedList<WorkingHours, object>();

			using (DbConnection connection = OpenConnection("lohn24")) {
				using (DbCommand command = GetNewCommandObject()) {
					command.CommandType = CommandType.Text;
					command.Connection = connection;
					// The DayOff column is selected, but column 5 is not read below.
					command.CommandText = "SELECT Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue, DayOff FROM WorkingHours WHERE ID = " + id.ToString();
					using (DbDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							WorkingHours wh = new WorkingHours();
							wh.ID = id;
							// The stored weekday is cast directly to DayOfWeek, where 0 is Sunday
							// and 6 is Saturday.
							wh.Weekday = (DayOfWeek)GetInt32(reader, 0);
							wh.SetStartTimeString(reader[1].ToString(), false);
							wh.SetEndTimeString(reader[2].ToString(), false);
							wh.SetStartTimeString(reader[3].ToString(), true);
							wh.SetEndTimeString(reader[4].ToString(), true);

							// When the entry has no pause, both pause times are reset to "00:00".
							if (!wh.HasPause) {
								wh.SetStartTimeString("00:00", true);
								wh.SetEndTimeString("00:00", true);
							}
							// SortedList.Add throws on a key that compares equal to an existing
							// one. Such duplicates are ignored here, so the first row for a key
							// wins.
							try {
								result.Add(wh, null);
							}
							catch (Exception) {
							}
						}
						reader.Close();
					}

					// Second level of fallback: with no rows of its own, a non-template id takes
					// the template rows stored under ID -1. Those rows are relabelled with the
					// requested id and marked IsDefault.
					if (result.Count == 0 && id != -1) {
						command.CommandText = "SELECT Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue FROM WorkingHours WHERE ID = -1";
						using (DbDataReader reader = command.ExecuteReader()) {
							while (reader.Read()) {
								WorkingHours wh = new WorkingHours();
								wh.ID = id;
								wh.IsDefault = false;
								wh.Weekday = (DayOfWeek)GetInt32(reader, 0);
								wh.SetStartTimeString(reader[1].ToString(), false);
								wh.SetEndTimeString(reader[2].ToString(), false);
								wh.SetStartTimeString(reader[3].ToString(), true);
								wh.SetEndTimeString(reader[4].ToString(), true);
								wh.IsDefault = true;

								if (!wh.HasPause) {
									wh.SetStartTimeString("00:00", true);
									wh.SetEndTimeString("00:00", true);
								}

								// Unlike the first query, a duplicate key here is not caught.
								result.Add(wh, null);
							}
							reader.Close();
						}
					}
				}
			}

			// Last level of fallback, used when neither the id nor the template has rows: Monday
			// to Friday, 08:00 to 17:00, with a pause from 12:00 to 13:00.
			if (result.Count == 0) { // Dann die Standard-Werte einfügen
				for (int i = 1; i <= 5; ++i) { // Mo - FR
					WorkingHours wh = new WorkingHours();
					wh.ID = id;
					// With i from 1 to 5, the cast gives Monday through Friday.
					wh.Weekday = (DayOfWeek)i;
					wh.IsDefault = true;
					wh.SetStartTimeString("08:00", false);
					wh.SetEndTimeString("17:00", false);
					wh.SetStartTimeString("12:00", true);
					wh.SetEndTimeString("13:00", true);
					result.Add(wh, null);
				}
			}

			return result;
		}

		public override Dictionary<DayOfWeek, int> GetVacationDays(int employeeID, int currentYear) {
			Dictionary<DayOfWeek, int> result = new Dictionary<DayOfWeek, int>();

			// Reads from the per-year database whose name is "lohn" followed by the year, for
			// example "lohn" plus 2023 gives "lohn2023".
			using (DbConnection connection = OpenConnection("lohn" + currentYear.ToString())) {
				using (DbCommand command = GetNewCommandObject()) {
					command.CommandType = CommandType.Text;
					command.Connection = connection;
					// The join on the per-ID MAX(Monat) keeps only the employee's latest month in
					// Arbeitszeitkonto.
					command.CommandText = "SELECT a.Sonntag, a.Montag, a.Dienstag, a.Mittwoch, a.Donnerstag, a.Freitag, a.Samstag, MAX(a.Monat) FROM Arbeitszeitkonto a INNER JOIN " +
					"(SELECT ID, MAX(Monat) Monat FROM Arbeitszeitkonto WHERE ID='" + employeeID + "' GROUP BY ID) b ON a.ID = b.ID AND a.Monat = b.Monat " +
					"WHERE a.ID='" + employeeID + "'";
					using (DbDataReader reader = command.ExecuteReader()) {
						while (reader.Read()) {
							// Each positive value is divided by 60 twice with integer division, so
							// 28800 becomes 8 and 27000 becomes 7. Zero or negative values give 0.
							// The keys run from Sunday to Saturday, matching the SELECT column
							// order.
							result.Add(DayOfWeek.Sunday, GetInt32(reader, 0) > 0 ? GetInt32(reader, 0) / 60 / 60 : 0);
							result.Add(DayOfWeek.Monday, GetInt32(reader, 1) > 0 ? GetInt32(reader, 1) / 60 / 60 : 0);
							result.Add(DayOfWeek.Tuesday, GetInt32(reader, 2) > 0 ? GetInt32(reader, 2) / 60 / 60 : 0);
							result.Add(DayOfWeek.Wednesday, GetInt32(reader, 3) > 0 ? GetInt32(reader, 3) / 60 / 60 : 0);
							result.Add(DayOfWeek.Thursday, GetInt32(reader, 4) > 0 ? GetInt32(reader, 4) / 60 / 60 : 0);
							result.Add(DayOfWeek.Friday, GetInt32(reader, 5) > 0 ? GetInt32(reader, 5) / 60 / 60 : 0);
							result.Add(DayOfWeek.Saturday, GetInt32(reader, 6) > 0 ? GetInt32(reader, 6) / 60 / 60 : 0);
						}
					}
				}
			}

			// If the employee has no row, an empty dictionary is returned.
			return result;
		}
	}
}
