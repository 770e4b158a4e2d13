/*
 * Subclasses supply provider-specific hooks, and the shared payment and year logic is built on
 * them. The hooks open connections, read typed values from a DbDataReader and format values as SQL
 * literal text. UpdatePayments first collects the local Payments rows of one year. It then reads
 * the Zahlungen table of that year's database and, inside one local transaction, updates matching
 * rows, inserts new ones and deletes unmatched ones. Finally it stores the newest change date in
 * MandantOptions. CreatePaymentDataSet flattens grouped payments into one DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database {
	public abstract partial class AdoNetDB : DatabaseBridge {
        private Dictionary<string, Employee.Condition> m_ConditionDetails;
        private DateTime? m_ConditionDetailsCacheTimestamp;
        private Dictionary<int, Employee.EmployeeType> m_EmployeeTypes;
        private DateTime? m_EmployeeTypesCacheTimestamp;

        private Mandant m_Mandant;

        private DbConnection m_UsedLohnConForMandant;

        /// <summary>
        /// Connection openers supplied by the subclass; UpdatePayments uses
        /// OpenConnection("lohn24") as the target and OpenLohnConnection(year) as the source.
        /// </summary>
        protected abstract DbConnection OpenConnection(string strDbName);
		protected abstract DbConnection OpenLohnConnection();
		protected abstract DbConnection OpenLohnConnection(int year);
		protected abstract DbConnection OpenMandantConnection();
		protected abstract DbConnection OpenKonstantenConnection();
		protected abstract DbConnection OpenEmptyDbConnection();
		protected abstract DbCommand GetNewCommandObject();
		protected abstract DbDataAdapter GetDbDataAdapter(string strSQL, DbConnection hCon);
		/// <summary>
		/// Typed column readers; the variants ending in Null return a nullable type.
		/// </summary>
		protected abstract string GetStringNull(DbDataReader reader, int index);
		protected abstract string GetString(DbDataReader reader, int index);
		protected abstract bool? GetBoolNull(DbDataReader reader, int index);
		protected abstract int? GetInt32Null(DbDataReader reader, int index);
		protected abstract int GetInt32(DbDataReader reader, int index);
		protected abstract int? GetInt32NullFromString(DbDataReader reader, int index);
		protected abstract int GetInt32FromString(DbDataReader reader, int index);
		protected abstract Payment.ReceiverType GetPaymentReceiverType(DbDataReader reader, int index);
		protected abstract decimal? GetDecimalNull(DbDataReader reader, int index);
		protected abstract decimal GetDecimal(DbDataReader reader, int index);
		protected abstract DateTime? GetDateTimeNull(DbDataReader reader, int index);
		protected abstract DateTime GetDateTime(DbDataReader reader, int index);
		protected abstract List<int> GetIntList(DbDataReader reader, int index);
		protected abstract List<string> GetStringList(DbDataReader reader, int index);
		protected abstract bool[] GetBoolArray(DbDataReader reader, int index);

		/// <summary>
		/// Formatters that turn values into SQL literal text, which UpdatePayments concatenates
		/// directly into UPDATE and INSERT statements.
		/// </summary>
		protected abstract string GetSqlString(string str);
		protected abstract string GetSqlBoolean(bool value);
		protected abstract string GetSqlBooleanNull(bool? value);
		protected abstract string GetSqlDateTime(DateTime dt);
		protected abstract string GetSqlDateTimeNull(DateTime? dt);
		protected abstract string GetSqlDecimal(decimal dec);
		protected abstract string GetSqlDecimalNull(decimal? dec);
		protected abstract string GetSqlInt32Null(int? num);
		protected abstract string GetSqlIntList(List<int> list);
		protected abstract string GetSqlStringList(List<string> list);
		protected abstract string GetSqlBoolArray(bool[] list);

        public override int LastAvailableYear {
			get {
				// Returns -1 when the year list is null, or when Util.Assert on the list being
				// non-empty yields true; otherwise it returns the value of the list's last node.
				if(Util.Assert(m_AvailableLohnYears != null && m_AvailableLohnYears.Count > 0) || m_AvailableLohnYears == null)
					return -1;

				return m_AvailableLohnYears.Last.Value;
			}
		}
		public override bool YearExists(int year) {
			// False for a null or empty list; otherwise Find searches the list for the year.
			return m_AvailableLohnYears != null && m_AvailableLohnYears.Count > 0 && m_AvailableLohnYears.Find(year) != null;
		}
		/// <summary>
		/// Takes the connection by ref so the caller's variable is set to null; a null argument
		/// does nothing. After closing, it forces a full garbage collection and waits for pending
		/// finalizers.
		/// </summary>
		protected static void CloseDbConnection(ref DbConnection hDB) {
			if(hDB != null) {
				hDB.Close();
				hDB = null;
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}
		/// <summary>
		/// Synchronizes the local Payments rows of the given year with the year's Zahlungen table.
		/// Only source rows changed after the stored last import date, or with no local match, are
		/// written.
		/// </summary>
		public override void UpdatePayments(int iLohnYear) {
			DateTime? newestImportDate = null;
			// Zuletzt eingelesentes Zahlungsdatum aus MandantOptions holen (wenn vorhanden)
			using(DbConnection dbCon = OpenConnection("lohn24")) {
				// Each tuple holds the local row's ID, Month, ReceiverTypeValue and Number;
				// matched entries are removed, and whatever remains at the end is deleted.
				List<Tuple<int, int, int, string>> paymentList = new List<Tuple<int, int, int, string>>();
				using(DbCommand cmd = GetNewCommandObject()) {
					cmd.Connection = dbCon;
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = "SELECT ID, Month, ReceiverTypeValue, Number FROM Payments WHERE Year = " + iLohnYear.ToString();
					using(DbDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read()) {
							paymentList.Add(
								new Tuple<int, int, int, string>(GetInt32(reader, 0), GetInt32(reader, 1), GetInt32(reader, 2), GetString(reader, 3))
							);
						}
					}
				}
				// If the year has no entry, TryGetValue sets lastImport to default(DateTime),
				// which overrides the 1753 value, so every matched source row counts as changed.
				DateTime lastImport = new DateTime(1753, 01, 01);
				Lohn24.MandantOptions.LastPaymentImportDate.TryGetValue(iLohnYear, out lastImport);

				DbConnection hCon2 = OpenLohnConnection(iLohnYear);
				using(DbCommand cmd = GetNewCommandObject()) {
					cmd.Connection = hCon2;
					cmd.CommandType = CommandType.Text;
					// When Util.Assert yields true for a missing connection, the method returns
					// before reading anything.
					if(Util.Assert(cmd.Connection != null))
						return;
					// The reader is accessed by index, so this column order is binding: 0 is the
					// change date, 1 the month, 11 the receiver type and 19 the number.
					cmd.CommandText = "SELECT Ge_ndert_am, Monat, Betrag, Zahlungsart, Konto, BLZ, Bank, Empf_nger, Verwendung, F_llig, Empf_nger_ID, Empf_nger_Typ, LK, Name1, Name2, Ort, PLZ, Stra_e, Schecknummer, Nummer, Bezahlt, DTA_Schl_ssel, IBAN, BIC FROM Zahlungen";
					// A trial run of the full query; if it throws, IBAN and BIC are dropped. The
					// reader then has 22 columns instead of 24, and the FieldCount checks below
					// write empty strings for those two fields.
					try {
						cmd.ExecuteNonQuery();
					} catch {
						// No IBAN/BIC (old Version)
						cmd.CommandText = cmd.CommandText.Replace(", IBAN, BIC", "");
					}
					using(DbDataReader reader = cmd.ExecuteReader()) {
						// Beim Runterladen werden die Daten lokal gespeichert und die zu löschenden aus paymentList entfernt.
						// Am Ende des Imports werden die noch darin enthaltenen Einträge gelöscht.
						using(DbCommand updateCmd = GetNewCommandObject()) {
							// Everything runs on the local connection in one transaction. Any
							// exception rolls back all updates, inserts and deletes, and clears
							// newestImportDate so the stored date stays unchanged.
							using(DbTransaction tx = dbCon.BeginTransaction()) {
								try {
									updateCmd.CommandType = CommandType.Text;
									updateCmd.Connection = dbCon;
									updateCmd.Transaction = tx;
									while(reader.Read()) {
										// Starts at 1 because column 0, the change date, is only
										// compared and not written; each i++ below advances
										// through the columns in query order.
										int i = 1;
										DateTime lodDate = GetDateTime(reader, 0);
										int month = GetInt32(reader, 1);
										int receiverType = GetInt32(reader, 11);
										string number = GetString(reader, 19);
										// A source row matches on month, receiver type and number,
										// and only the first local match is used. Since matches
										// are removed afterwards, a second source row with the
										// same key pairs with another local duplicate or is
										// inserted.
										Tuple<int, int, int, string> paymentRow = paymentList.Where(p => p.Item2 == month && p.Item3 == receiverType && p.Item4 == number).FirstOrDefault();
										// A matched row not changed since the last import is left
										// as it is. For example, with lastImport 2020-03-01 and a
										// change date of 2020-02-15 the row is kept and only
										// removed from the delete list.
										if(paymentRow != null && lodDate <= lastImport) {
											paymentList.Remove(paymentRow);
											continue;
										}
										// Keeps the latest change date among the rows actually
										// written.
										if(!newestImportDate.HasValue || lodDate > newestImportDate.Value)
											newestImportDate = lodDate;
										if(paymentRow != null) {
											// The amount is read as an integer count of hundredths
											// and divided by 100, so 12345 becomes 123.45. Bezahlt
											// is turned into the current time or NULL for PayedAt.
											int id = paymentRow.Item1;
											// Item2 Month
											// Item3 ReceiverTypeValue
											// Item4 Number
											updateCmd.CommandText = "UPDATE Payments SET" +
												" Month = " + GetInt32(reader, i++).ToString() +
												", Amount = " + GetSqlDecimal(new decimal(GetInt32(reader, i++) / 100f)) +
												", PaymentType = " + GetInt32(reader, i++).ToString() +
												", BankAccountNumber = " + GetSqlString(GetString(reader, i++)) +
												", BankCode = " + GetSqlString(GetString(reader, i++)) +
												", BankName = " + GetSqlString(GetString(reader, i++)) +
												", BankReceiver = " + GetSqlString(GetString(reader, i++)) +
												", BankTransferReason = " + GetSqlString(GetString(reader, i++)) +
												", MaturityDate = " + GetSqlDateTime(GetDateTime(reader, i++)) +
												", ReceiverID = " + GetInt32(reader, i++).ToString() +
												", ReceiverTypeValue = " + GetInt32(reader, i++).ToString() +
												", Country = " + GetSqlString(GetString(reader, i++)) +
												", Name1 = " + GetSqlString(GetString(reader, i++)) +
												", Name2 = " + GetSqlString(GetString(reader, i++)) +
												", City = " + GetSqlString(GetString(reader, i++)) +
												", ZipCode = " + GetSqlString(GetString(reader, i++)) +
												", Street = " + GetSqlString(GetString(reader, i++)) +
												", CheckNumber = " + GetSqlString(GetString(reader, i++)) +
												", Number = " + GetSqlString(GetString(reader, i++)) +
												", PayedAt = " + (reader.GetBoolean(i++) ? GetSqlDateTime(DateTime.Now) : "NULL") +
												", DTAKey = " + reader.GetInt32(i++).ToString() +
												", BankIBAN = " + GetSqlString(reader.FieldCount > i ? GetString(reader, i++) : "") +
												", BankBIC = " + GetSqlString(reader.FieldCount > i ? GetString(reader, i) : "") +
												" WHERE ID = " + id.ToString();
										} else {
											// Same column walk as the UPDATE, with the year added
											// as the first value; both branches must keep the
											// field order of the SELECT.
											updateCmd.CommandText = "INSERT INTO Payments (Year, Month, Amount, PaymentType, BankAccountNumber, BankCode, BankName, BankReceiver, BankTransferReason, MaturityDate, ReceiverID, ReceiverTypeValue, Country, Name1, Name2, City, ZipCode, Street, CheckNumber, Number, PayedAt, DTAKey, BankIBAN, BankBIC) VALUES (" +
												iLohnYear.ToString() + ", " + // Year
												GetInt32(reader, i++).ToString() + ", " + // Month
												GetSqlDecimal(new decimal(GetInt32(reader, i++) / 100f)) + ", " + // Amount
												GetInt32(reader, i++).ToString() + ", " + // PaymentType
												GetSqlString(GetString(reader, i++)) + ", " + // BankAccountNumber
												GetSqlString(GetString(reader, i++)) + ", " + // BankCode
												GetSqlString(GetString(reader, i++)) + ", " + // BankName
												GetSqlString(GetString(reader, i++)) + ", " + // BankReceiver
												GetSqlString(GetString(reader, i++)) + ", " + // BankTransferReason
												GetSqlDateTime(GetDateTime(reader, i++)) + ", " + // MaturityDate
												GetInt32(reader, i++).ToString() + ", " + // ReceiverID
												GetInt32(reader, i++).ToString() + ", " + // ReceiverTypeValue
												GetSqlString(GetString(reader, i++)) + ", " + // Country
												GetSqlString(GetString(reader, i++)) + ", " + // Name1
												GetSqlString(GetString(reader, i++)) + ", " + // Name2
												GetSqlString(GetString(reader, i++)) + ", " + // City
												GetSqlString(GetString(reader, i++)) + ", " + // ZipCode
												GetSqlString(GetString(reader, i++)) + ", " + // Street
												GetSqlString(GetString(reader, i++)) + ", " + // CheckNumber
												GetSqlString(GetString(reader, i++)) + ", " + // Number
												(reader.GetBoolean(i++) ? GetSqlDateTime(DateTime.Now) : "NULL") + ", " +
												GetInt32(reader, i++).ToString() + ", " + // DTAKey
												GetSqlString(reader.FieldCount > i ? GetString(reader, i++) : "") + ", " + // BankIBAN
												GetSqlString(reader.FieldCount > i ? GetString(reader, i++) : "") + // BankBIC
												")";
										}

										// Removing the match keeps this local row out of the final
										// delete pass.
										if(paymentRow != null)
											paymentList.Remove(paymentRow);

										updateCmd.ExecuteNonQuery();
									}
									// Alle nicht übernommenen Zahlungen (= noch in paymentList enthaltenen Zahlungen) löschen
									foreach(Tuple<int, int, int, string> tuple in paymentList) {
										// The local row for this year has no counterpart in the
										// source table, so it is deleted.
										updateCmd.CommandText = "DELETE FROM Payments WHERE ID = " + tuple.Item1.ToString();
										updateCmd.ExecuteNonQuery();
									}
									tx.Commit();
								} catch(Exception) {
									tx.Rollback();
									newestImportDate = null;
								}
							}
						}
						reader.Close();
					}
				}
				// The stored date moves only forward and only after a committed import; Save
				// persists the options.
				if(newestImportDate.HasValue && newestImportDate.Value > lastImport) {
					if(!Lohn24.MandantOptions.LastPaymentImportDate.ContainsKey(iLohnYear))
						Lohn24.MandantOptions.LastPaymentImportDate.Add(iLohnYear, newestImportDate.Value);
					else 
						Lohn24.MandantOptions.LastPaymentImportDate[iLohnYear] = newestImportDate.Value;
					Lohn24.MandantOptions.Save();
				}
				newestImportDate = null;
			}
		}

		/// <summary>
		/// Produces one DataTable with one row per payment across all receiver types; an empty
		/// dictionary yields a table with no rows.
		/// </summary>
		public override DataSet CreatePaymentDataSet(Dictionary<Payment.ReceiverType, LinkedList<Payment>> payments) {
			DataSet ds = new DataSet();
			DataTable table = new DataTable("OPZahlungHilfstabelle");
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Konto", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Strasse", typeof(string));
			table.Columns.Add("LK", typeof(string));
			table.Columns.Add("PLZ", typeof(string));
			table.Columns.Add("Ort", typeof(string));
			table.Columns.Add("Kontonummer", typeof(string));
			table.Columns.Add("BLZ", typeof(string));
			table.Columns.Add("Bank", typeof(string));
			table.Columns.Add("Betrag", typeof(decimal));
			table.Columns.Add("Verwendungszweck", typeof(string));
			table.Columns.Add("Belegnummer", typeof(string));
			table.Columns.Add("KundenNummer", typeof(string));
			table.Columns.Add("IBAN", typeof(string));
			table.Columns.Add("BIC", typeof(string));
			foreach(var pair in payments) {
				foreach(var payment in pair.Value) {
					// Values must stay in the order the columns were added. The payment ID fills
					// both ID and Konto, and Belegnummer and KundenNummer are left empty.
					table.Rows.Add(new object[] {
						payment.ID,
						payment.ID,
						payment.Name,
						payment.Street,
						payment.Country,
						payment.ZipCode,
						payment.City,
						payment.BankAccountNumber,
						payment.BankCode,
						payment.BankName,
						payment.Amount,
						payment.BankTransferReason,
						"",
						"",
						payment.BankIBAN,
						payment.BankBIC
					});
				}
			}
			ds.Tables.Add(table);
			return ds;
		}
	}
}
