/*
 * Reads change records and constant lookup strings through ADO.NET. Each public change query
 * forwards to one eight-argument GetChanges overload, varying only the deleted flag, year,
 * change-type list and last flag. GetDoneableChanges then keeps only changes whose status is Send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.Database {
	/// <summary>
	/// Extends DatabaseBridge with ADO.NET specific implementations of 
	/// the abstract methods in DatabaseBridge.
	/// </summary>
	public abstract partial class AdoNetDB : DatabaseBridge {
		#region Load and Save

		#region Konstanten

		/// <summary>
		/// Returns the first column of every row as a string, in reader order; an empty table
		/// yields an empty list.
		/// </summary>
		private List<string> GetConstantStrings(string table, string column) {
			List<string> ret = new List<string>();

			DbConnection connection = OpenKonstantenConnection();

			using (DbCommand cmd = GetNewCommandObject()) {
				cmd.Connection = connection;
				cmd.CommandType = CommandType.Text;
				// Table and column are concatenated into the SQL text as given, so both must be
				// valid identifiers.
				cmd.CommandText = "SELECT " + column + " FROM " + table;
				using (DbDataReader reader = cmd.ExecuteReader()) { 
					while (reader.Read()) {
						ret.Add(reader[0].ToString());
					}
					reader.Close();
				}
			}
			return ret;
		}

		#endregion

		#endregion

		#region Changes

		/// <inheritdoc />
		public override LinkedList<Change> GetChanges(out DateTime? version) {
			return GetChanges(false, -1, null, null, null, null, out version, false);
		}

		/// <inheritdoc />
		public override LinkedList<Change> GetChanges(bool includeDeleted) {
			DateTime? version;
			return GetChanges(includeDeleted, -1, null, null, null, null, out version, false);
		}

		/// <inheritdoc />
		public override LinkedList<Change> GetChanges(bool includeDeleted, ChangeType changeType) {
			DateTime? version;
			// Wraps the single type in a one-element list for the type filter argument.
			return GetChanges(includeDeleted, -1, null, null, new List<ChangeType>{changeType}, null, out version, false);
		}

		/// <inheritdoc />
		public override LinkedList<Change> GetDoneableChanges() {
			DateTime? version;
			// Passes true as the final argument, unlike the other overloads, before filtering by
			// status.
			LinkedList<Change> allChanges = GetChanges(false, -1, null, null, null, null, out version, true);
			LinkedList<Change> doneableChanges = new LinkedList<Change>();
			foreach (Change change in allChanges) {
				if (change.Status == ChangeStatus.Send) {
					doneableChanges.AddLast(change);
				}
			}
			return doneableChanges;
		}

		/// <inheritdoc />
		public override LinkedList<Change> GetChangesForYear(int year, out DateTime? version) {
			// Same call as the version-returning overload, but with the given year instead of -1.
			return GetChanges(false, year, null, null, null, null, out version, false);
		}
		#endregion
	}
}
