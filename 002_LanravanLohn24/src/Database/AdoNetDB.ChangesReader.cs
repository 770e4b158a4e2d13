/*
 * Loads stored change records from the Changes table and turns each row into a typed Change
 * object. GetChanges builds one SELECT from its filter arguments and reads the rows on one
 * connection. For each row it first fills the common header columns. Unless only the main body is
 * wanted, it then reads the type-specific fields from the thirty Value cells or from the JSON
 * column. Payment changes also read their KS/KT shares from PaymentChangeKSKT on a second
 * connection while the first reader stays open. A row that fails to convert is logged, shown to
 * the user and skipped, and GetLastChangeMade then reports the latest change version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using System.Data;
using Lanravan.UI;
using Lanravan.Lohn24.Changes;
using Newtonsoft.Json;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// Returns the matching changes in CreationDate order. A year of -1 means any year, null
        /// start and end mean no date window, a null or empty changeTypes means every type, and a
        /// null loginUser means every user. With mainBodyOnly set, only header columns 0 to 25 are
        /// mapped and the Value and JSON cells are ignored. Errors while opening connections or
        /// running the main query are not caught here and reach the caller; only per-row conversion
        /// errors are handled inside.
        /// </summary>
        private LinkedList<Change> GetChanges(bool includeDeleted, int year, DateTime? start, DateTime? end, List<ChangeType> changeTypes, LoginUser loginUser, out DateTime? version, bool mainBodyOnly = false)
        {
            // Rows are appended as they are read, so the list keeps the ORDER BY CreationDate
            // order of the query; rows that fail to convert never reach it.
            var ret = new LinkedList<Change>();

            // Receives the user name that GetLastChangeMade reports at the end; the method does
            // not return it to the caller.
            string userName;
            {
                // Two connections to the same database. con1 serves the main reader over Changes.
                // con2 serves the nested PaymentChangeKSKT query, which runs for each payment
                // change while the main reader is still open. The using blocks dispose the
                // command, then con2, then con1 once all rows are read.
                using (var con1 = this.OpenConnection("lohn24")) // connection must be opened otherwise the reader will close the SAME(!) connection that is used (by this thread) below to read other Changes !
                using (var con2 = this.OpenConnection("lohn24"))
                using (var cmd = this.GetNewCommandObject())
                {
                    // The main query runs only on con1, which keeps con2 free for the nested
                    // per-row reads.
                    cmd.Connection = con1;
                    cmd.CommandType = CommandType.Text;
                    // The column order here sets the reader indices used below. Columns 0 to 8 go
                    // into Change.GetNewObject, 9 to 25 are mapped one after another through
                    // fieldOffset, Value1 to Value30 land at 26 to 55, and JSON is at 56.
                    // Inserting or moving a column shifts every hard-coded index, including 55 and
                    // 56 in the new-employee case.
                    cmd.CommandText =   "SELECT "+
                                        "ID, " + //0
                                        "Type, " + //1
                                        "YearValue, " + //2
                                        "MonthValue, " +//3
                                        "DocumentsCount, " +//4
                                        "Creator, " + //5
                                        "CreatorLogin, "+ //6
                                        "CreatorPersonID, "+ //7
                                        "CreationDate, " + //8
                                        "SinceDate, " +//9
                                        "Sender, " +//10
                                        "SenderLogin, " +//11
                                        "SenderPersonID, "+ //12
                                        "SendDate, " +//13
                                        "LohnUser, " +//14
                                        "DoneDate, " +//15
                                        "Receiver, " +//16
                                        "ReceiverLogin, "+ //17
                                        "ReceiverPersonID, "+ //18
                                        "ReceivedDate, " +//19
                                        "Deleter, " +//20
                                        "DeleterLogin, "+ //21
                                        "DeleterPersonID, "+ //22
                                        "DeleteDate, " +//23
                                        "Employee, " + //24
                                        "Message,"; //25
                    // Each pass appends "ValueN, ". The trailing comma after Value30 is followed
                    // by the JSON column, so the select list closes without a stray comma.
                    for (int i = 1; i <= 30; i++)
                    {
                        cmd.CommandText += "Value" + i + ", ";//26-55 (all 30 values must always be retrieved, otherwise changes reject it)
                    }
                    // WHERE 1 is always true, so every optional filter below can start with AND no
                    // matter which of them are present.
                    cmd.CommandText += " JSON FROM Changes WHERE 1 "; //56

                    // Without includeDeleted, rows that have any DeleteDate are excluded; with it,
                    // deleted and live rows come back together.
                    if (!includeDeleted)
                    {
                        cmd.CommandText += " AND DeleteDate is NULL ";
                    }

                    // -1 stands for all years. Any other value, including 0, adds an exact
                    // YearValue match.
                    if (year != -1)
                    {
                        // GetSqlInt32Null turns the year into SQL text; like every value in this
                        // query, it is concatenated into the command string.
                        cmd.CommandText += " AND YearValue = " + this.GetSqlInt32Null(year);
                    }

                    // With a start and no end, a row matches when any of its four dates (created,
                    // received, sent, deleted) is at or after start. Each date is tested for NULL
                    // separately, so a row that has only a CreationDate can still match through
                    // it.
                    if (start != null && end == null)
                    {
                        cmd.CommandText += " AND (";
                        cmd.CommandText += "    (CreationDate IS NOT NULL AND CreationDate >= " + GetSqlDateTime(start.Value) + ")";
                        cmd.CommandText += " OR (ReceivedDate IS NOT NULL AND ReceivedDate >= " + GetSqlDateTime(start.Value) + ")";
                        cmd.CommandText += " OR (SendDate IS NOT NULL AND SendDate >= " + GetSqlDateTime(start.Value) + ")";
                        cmd.CommandText += " OR (DeleteDate IS NOT NULL AND DeleteDate >= " + GetSqlDateTime(start.Value) + ")";
                        cmd.CommandText += ")";
                    }
                    else if (start != null)
                    {
                        // With both bounds set, each of the four dates is checked against the
                        // closed range from start to midnight at the beginning of the day after
                        // end. end.Value.Date.AddDays(1) drops the time of end, so an end at 14:30
                        // still covers all of that day. A value exactly at that following midnight
                        // also matches because the test is <=. start is used with its time as
                        // given, without rounding.
                        cmd.CommandText += " AND (";
                        cmd.CommandText += "    (CreationDate IS NOT NULL AND CreationDate >= " + GetSqlDateTime(start.Value) + " AND CreationDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (ReceivedDate IS NOT NULL AND ReceivedDate >= " + GetSqlDateTime(start.Value) + " AND ReceivedDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (SendDate IS NOT NULL AND SendDate >= " + GetSqlDateTime(start.Value) + " AND SendDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (DeleteDate IS NOT NULL AND DeleteDate >= " + GetSqlDateTime(start.Value) + " AND DeleteDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += ")";
                    }
                    else if (end != null)
                    {
                        // With an end and no start, a row matches when any of the four dates is at
                        // or before midnight after the end day. The day is rounded the same way as
                        // above, and there is no lower bound.
                        cmd.CommandText += " AND (";
                        cmd.CommandText += "    (CreationDate IS NOT NULL AND CreationDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (ReceivedDate IS NOT NULL AND ReceivedDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (SendDate IS NOT NULL AND SendDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += " OR (DeleteDate IS NOT NULL AND DeleteDate <= " + GetSqlDateTime(end.Value.Date.AddDays(1)) + ")";
                        cmd.CommandText += ")";
                    }

                    // An empty list is treated like null: it means no type filter, not a filter
                    // that matches nothing.
                    if (changeTypes != null && changeTypes.Count > 0)
                    {
                        cmd.CommandText += " AND (Type IN (";
                        foreach (var type in changeTypes)
                        {
                            // Types go into the SQL as their integer enum values, which have to
                            // match what the Type column stores.
                            cmd.CommandText += (int)type + ", ";
                        }
                        // Removes the trailing ", " left by the loop. For two types with values 3
                        // and 7, the loop builds "Type IN (3, 7, ", this line cuts it to "Type IN
                        // (3, 7", and the next line closes it as "Type IN (3, 7))".
                        cmd.CommandText = cmd.CommandText.Substring(0, cmd.CommandText.Length - 2);
                        cmd.CommandText += "))";
                    }

                    // A user filter keeps only changes in which that user acted as creator,
                    // receiver, sender or deleter. The four alternatives share one parenthesised
                    // group so they combine correctly with the earlier AND terms.
                    if (loginUser != null)
                    {
                        cmd.CommandText += " AND (";
                        // A PersonID takes precedence when present; the login is not consulted in
                        // that case.
                        if (loginUser.PersonID != null)
                        {
                            // PersonID is nullable, and its value is concatenated as a plain
                            // number.
                            cmd.CommandText += "    CreatorPersonID = " + loginUser.PersonID.Value;
                            cmd.CommandText += " OR ReceiverPersonID = " + loginUser.PersonID.Value;
                            cmd.CommandText += " OR SenderPersonID = " + loginUser.PersonID.Value;
                            cmd.CommandText += " OR DeleterPersonID = " + loginUser.PersonID.Value;
                        }
                        else if (Util.Assert(!String.IsNullOrEmpty(loginUser.Login)))
                        {
                            // Without a PersonID, the branch taken depends on the value
                            // Util.Assert returns for the non-empty-login check. This branch
                            // produces "AND (1)", which leaves the result unfiltered by user.
                            cmd.CommandText += "1";//se vor aduce toate mesajele.
                        }
                        else
                        {
                            // The login goes through GetSqlString, so it is embedded as an SQL
                            // string literal and compared against all four login columns.
                            cmd.CommandText += "    CreatorLogin = " + GetSqlString(loginUser.Login);
                            cmd.CommandText += " OR ReceiverLogin = " + GetSqlString(loginUser.Login);
                            cmd.CommandText += " OR SenderLogin = " + GetSqlString(loginUser.Login);
                            cmd.CommandText += " OR DeleterLogin = " + GetSqlString(loginUser.Login);
                        }
                        cmd.CommandText += ")";
                    }

                    // This sort gives the returned list its order. Rows with the same CreationDate
                    // come back in whatever order the database chooses.
                    cmd.CommandText += " ORDER BY CreationDate";

                    // Only queries that include deleted rows are capped; a query over live rows
                    // alone returns every matching row.
                    if (includeDeleted)
                    {
                        // Since the cap is one above 500, a caller seeing 501 entries can tell
                        // that more rows may exist than were returned.
                        cmd.CommandText += " LIMIT 501"; //we only need 500,but let's retrieve something above mas (for checks just in case)
                    }

                    // This reader stays open for the whole loop, which is why the nested query for
                    // payment changes has to use con2.
                    using (var r = cmd.ExecuteReader())
                    {
                        // Each row is handled in its own try block, so one row that fails to
                        // convert does not stop the rest from loading.
                        while (r.Read())
                        {
                            try
                            {
                                // Change.GetNewObject chooses the concrete subclass from the Type
                                // column (index 1). It also receives the ID, year, month, document
                                // count and the creator columns, indices 0 to 8 except 1.
                                var ch = Change.GetNewObject((ChangeType)this.GetInt32(r, 1), GetInt32(r, 0), GetInt32(r, 2), GetInt32(r, 3), GetInt32(r, 4), GetString(r, 5), GetString(r, 6), GetInt32Null(r, 7), GetDateTime(r, 8));

                                // fieldOffset walks header columns 9 to 25 in select order. After
                                // the Message read it stands at 26, the Value1 cell, which is
                                // where every type-specific case below starts.
                                var fieldOffset = 9;
                                // SinceDate and the send, done, receive and delete dates are read
                                // as nullable; a change that was never sent, received or deleted
                                // keeps null there.
                                ch.SinceDate = GetDateTimeNull(r, fieldOffset++);
                                ch.Sender = GetString(r, fieldOffset++);
                                ch.SenderLogin = GetString(r, fieldOffset++);
                                ch.SenderPersonID = GetInt32Null(r, fieldOffset++);
                                ch.SendDate = GetDateTimeNull(r, fieldOffset++);
                                ch.LohnUser = GetString(r, fieldOffset++);
                                ch.DoneDate = GetDateTimeNull(r, fieldOffset++);
                                ch.Receiver = GetString(r, fieldOffset++);
                                ch.ReceiverLogin = GetString(r, fieldOffset++);
                                ch.ReceiverPersonID = GetInt32Null(r, fieldOffset++);
                                ch.ReceivedDate = GetDateTimeNull(r, fieldOffset++);
                                ch.Deleter = GetString(r, fieldOffset++);
                                ch.DeleterLogin = GetString(r, fieldOffset++);
                                ch.DeleterPersonID = GetInt32Null(r, fieldOffset++);
                                ch.DeleteDate = GetDateTimeNull(r, fieldOffset++);
                                // Column 24, named Employee, supplies the EmployeeID.
                                ch.EmployeeID = GetInt32Null(r, fieldOffset++);
                                ch.Message = GetString(r, fieldOffset++);

                                // With mainBodyOnly the whole switch is skipped. No Value cells
                                // are parsed, no JSON is deserialised and no PaymentChangeKSKT
                                // query runs, even though those columns were still selected.
                                if (!mainBodyOnly)
                                {
                                    // Each case reads Value1, Value2 and onward in the order its
                                    // change type uses, advancing fieldOffset after each read.
                                    // Each case casts ch with as. If GetNewObject produced a
                                    // different class, the cast yields null, the first assignment
                                    // throws, and the catch below drops the row.
                                    switch (ch.Type)
                                    {
                                        // Short notes use Value1 for the archive ID and Value2 for
                                        // its text.
                                        case ChangeType.ShortNoteChange:
                                            var shortNote = (ch as ShortNoteChange);
                                            shortNote.ArchivUnderID = this.GetStringNull(r, fieldOffset++);
                                            shortNote.ArchivUnderIDText = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        // Address changes use Value1 to Value20. The second
                                        // address has no state cell, so its fields follow straight
                                        // after Address1Phone. Address2Type comes from Value20 as
                                        // a number stored as text and is cast to the enum.
                                        case ChangeType.AddressChange:
                                            var address = (ch as AddressChange);
                                            address.Title = this.GetStringNull(r, fieldOffset++);
                                            address.FirstName = this.GetStringNull(r, fieldOffset++);
                                            address.LastName = this.GetStringNull(r, fieldOffset++);
                                            address.EMail = this.GetStringNull(r, fieldOffset++);
                                            address.Address1Country = this.GetStringNull(r, fieldOffset++);
                                            address.Address1State = this.GetStringNull(r, fieldOffset++);
                                            address.Address1Street = this.GetStringNull(r, fieldOffset++);
                                            address.Address1StreetNumber = this.GetStringNull(r, fieldOffset++);
                                            address.Address1Supplement = this.GetStringNull(r, fieldOffset++);
                                            address.Address1ZipCode = this.GetStringNull(r, fieldOffset++);
                                            address.Address1City = this.GetStringNull(r, fieldOffset++);
                                            address.Address1Phone = this.GetStringNull(r, fieldOffset++);
                                            address.Address2Country = this.GetStringNull(r, fieldOffset++);
                                            address.Address2Street = this.GetStringNull(r, fieldOffset++);
                                            address.Address2StreetNumber = this.GetStringNull(r, fieldOffset++);
                                            address.Address2Supplement = this.GetStringNull(r, fieldOffset++);
                                            address.Address2ZipCode = this.GetStringNull(r, fieldOffset++);
                                            address.Address2City = this.GetStringNull(r, fieldOffset++);
                                            address.Address2Phone = this.GetStringNull(r, fieldOffset++);
                                            // This is the last read of the case, so fieldOffset is
                                            // not advanced.
                                            address.Address2Type = (Employee.AddressType?)this.GetInt32NullFromString(r, fieldOffset);
                                            break;

                                        // Contact data uses Value1 to Value10; Value6 is the
                                        // nullable OnlyEmerg flag, and the rest are text.
                                        case ChangeType.ContactDataChange:
                                            var contactData = (ch as ContactDataChange);
                                            contactData.Address1Phone = this.GetStringNull(r, fieldOffset++);
                                            contactData.Address2Phone = this.GetStringNull(r, fieldOffset++);
                                            contactData.AddressMobile = this.GetStringNull(r, fieldOffset++);
                                            contactData.EMail = this.GetStringNull(r, fieldOffset++);
                                            contactData.EmergContact = this.GetStringNull(r, fieldOffset++);
                                            contactData.OnlyEmerg = this.GetBoolNull(r, fieldOffset++);
                                            contactData.Business1Phone = this.GetStringNull(r, fieldOffset++);
                                            contactData.Business2Phone = this.GetStringNull(r, fieldOffset++);
                                            contactData.BusinessMobile = this.GetStringNull(r, fieldOffset++);
                                            contactData.BusinessEMail = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        // Nationality changes, like family status changes below,
                                        // use only Value1.
                                        case ChangeType.NationalityChange:
                                            (ch as NationalityChange).Nationality = this.GetStringNull(r, fieldOffset++);
                                            break;

                                        case ChangeType.FamilyStatusChange:
                                            (ch as FamilyStatusChange).FamilyStatus = this.GetStringNull(r, fieldOffset++);
                                            break;

                                        // Vacation entries use Value1 to Value5: start day and its
                                        // part, end day and its part, then the day count.
                                        case ChangeType.VacationAddChange:
                                            var vacationAdd = (ch as VacationAddChange);
                                            vacationAdd.StartDay = this.GetDateTime(r, fieldOffset++);
                                            vacationAdd.StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            vacationAdd.EndDay = this.GetDateTime(r, fieldOffset++);
                                            vacationAdd.EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            // A stored count in Value5 wins. When Value5 is NULL,
                                            // the count is recomputed through
                                            // ch.Employee.GetCalculatedVacationDays for this
                                            // entry, or becomes 0 when ch.Employee is null. A
                                            // stored 0 therefore stays 0, while a missing value
                                            // may turn into a computed one.
                                            decimal? daysNew = this.GetDecimalNull(r, fieldOffset++);
                                            vacationAdd.Days = !daysNew.HasValue ? (ch.Employee == null) ? 0 : ch.Employee.GetCalculatedVacationDays(vacationAdd) : daysNew.Value; break;

                                        // Uses the same five-cell layout and the same fallback for
                                        // a missing day count as the add case above.
                                        case ChangeType.VacationRemoveChange:
                                            var vacationRemove = (ch as VacationRemoveChange);
                                            vacationRemove.StartDay = this.GetDateTime(r, fieldOffset++);
                                            vacationRemove.StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            vacationRemove.EndDay = this.GetDateTime(r, fieldOffset++);
                                            vacationRemove.EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            decimal? daysOld = this.GetDecimalNull(r, fieldOffset++);
                                            vacationRemove.Days = !daysOld.HasValue ? (ch.Employee == null) ? 0 : ch.Employee.GetCalculatedVacationDays(vacationRemove) : daysOld.Value; break;

                                        // Illness additions use Value1 to Value6. Value5 (working
                                        // on the first day) and Value6 (doctor visit date) are
                                        // extra compared with the removal case below.
                                        case ChangeType.IllnessAddChange:
                                            (ch as IllnessAddChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessAddChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as IllnessAddChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessAddChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            // Value5 is read as text. Any non-empty value other
                                            // than "0" counts as true, so "1" or "True" give true,
                                            // while NULL, "" and "0" give false.
                                            var wasWorkingAtFirstDay = this.GetStringNull(r, fieldOffset++);
                                            (ch as IllnessAddChange).WasWorkingAtFirstDay = !String.IsNullOrEmpty(wasWorkingAtFirstDay) && wasWorkingAtFirstDay != "0"; 
                                            (ch as IllnessAddChange).VisitDoctorDay = this.GetDateTimeNull(r, fieldOffset++);
                                            break;
                                        // Illness removals use only the four range cells, Value1
                                        // to Value4.
                                        case ChangeType.IllnessRemoveChange:
                                            (ch as IllnessRemoveChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessRemoveChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as IllnessRemoveChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessRemoveChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            break;

                                        case ChangeType.TimesAbsentAddChange:
                                            // Value1 is passed as text to GetCondition, which
                                            // supplies the condition object. The indexer yields
                                            // DBNull for a NULL cell, and DBNull.ToString() gives
                                            // an empty string. Value2 then sets the condition's
                                            // Date.
                                            var addAbsent = this.GetCondition(r[fieldOffset++].ToString());
                                            addAbsent.Date = this.GetDateTime(r, fieldOffset++);
                                            (ch as TimesAbsentAddChange).Condition = addAbsent;
                                            break;

                                        case ChangeType.TimesAbsentRemoveChange:
                                            // Uses the same two-cell layout as the add case:
                                            // condition text in Value1, date in Value2.
                                            var removeAbsent = this.GetCondition(r[fieldOffset++].ToString());
                                            removeAbsent.Date = this.GetDateTime(r, fieldOffset++);
                                            (ch as TimesAbsentRemoveChange).Condition = removeAbsent;
                                            break;

                                        // Entrance and leave are both optional dates, in Value1
                                        // and Value2.
                                        case ChangeType.EntranceLeaveChange:
                                            (ch as EntranceLeaveChange).Entrance = this.GetDateTimeNull(r, fieldOffset++);
                                            (ch as EntranceLeaveChange).Leave = this.GetDateTimeNull(r, fieldOffset++);
                                            break;

                                        // Value1 holds the KS ID as text and is read as required,
                                        // Value2 holds an optional KT ID, and Value3 holds the
                                        // percentage. Both IDs are resolved through
                                        // Lohn24.Instance, so the referenced objects come from
                                        // that shared instance rather than from this query.
                                        case ChangeType.KSKTAddChange:
                                            var KSKTAdd = new KSKTPartition();
                                            KSKTAdd.KS = Lohn24.Instance.GetKostenstelle(this.GetInt32FromString(r, fieldOffset++));
                                            var tempKTAdd = this.GetInt32NullFromString(r, fieldOffset++);
                                            // Without a KT ID, the partition's KT keeps whatever
                                            // KSKTPartition starts with.
                                            if (tempKTAdd != null)
                                                KSKTAdd.KT = Lohn24.Instance.GetKostentraeger(tempKTAdd.Value);
                                            KSKTAdd.Percentage = this.GetDecimal(r, fieldOffset++);
                                            (ch as KSKTAddChange).KSKTPartition = KSKTAdd;
                                            break;

                                        // Uses the same three-cell layout as the add case; the
                                        // percentage is the last read and does not advance
                                        // fieldOffset.
                                        case ChangeType.KSKTRemoveChange:
                                            var KSKTRmv = new KSKTPartition();
                                            KSKTRmv.KS = Lohn24.Instance.GetKostenstelle(this.GetInt32FromString(r, fieldOffset++));
                                            var tempKTRmv = this.GetInt32NullFromString(r, fieldOffset++);
                                            if (tempKTRmv != null)
                                                KSKTRmv.KT = Lohn24.Instance.GetKostentraeger(tempKTRmv.Value);
                                            KSKTRmv.Percentage = this.GetDecimal(r, fieldOffset);
                                            (ch as KSKTRemoveChange).KSKTPartition = KSKTRmv;
                                            break;

                                        // Tax card data uses Value1 to Value7: tax class and the
                                        // two confession cells as text, then four nullable
                                        // decimals.
                                        case ChangeType.TaxCardChange:
                                            (ch as TaxCardChange).TaxClass = this.GetStringNull(r, fieldOffset++);
                                            (ch as TaxCardChange).Confession = this.GetStringNull(r, fieldOffset++);
                                            (ch as TaxCardChange).ConfessionSpouse = this.GetStringNull(r, fieldOffset++);
                                            (ch as TaxCardChange).ChildrenExemption = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as TaxCardChange).MonthlyExemption = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as TaxCardChange).YearlyExemption = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as TaxCardChange).Factor = this.GetDecimalNull(r, fieldOffset++);
                                            break;

                                        // Health insurance uses Value1 for the name and Value2 for
                                        // the city.
                                        case ChangeType.HealthInsuranceChange:
                                            (ch as HealthInsuranceChange).HealthInsurance = this.GetStringNull(r, fieldOffset++);
                                            (ch as HealthInsuranceChange).HealthInsuranceCity = this.GetStringNull(r, fieldOffset++);
                                            break;

                                        // Reads four nullable decimals from Value1 to Value4: the
                                        // two bonuses, then the two bases.
                                        case ChangeType.PrivateInsuranceBonusChange:
                                            (ch as PrivateInsuranceBonusChange).PrivateHealthInsuranceBonus = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as PrivateInsuranceBonusChange).PrivateNursingInsuranceBonus = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as PrivateInsuranceBonusChange).PrivateHealthInsuranceBasis = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as PrivateInsuranceBonusChange).PrivateNursingInsuranceBasis = this.GetDecimalNull(r, fieldOffset++);
                                            break;

                                        // Payment data uses Value1 to Value9. Value7 is the
                                        // payment type, stored as a number in text form and cast
                                        // to the nullable enum; a C# enum cast does not reject
                                        // numbers that have no named member.
                                        case ChangeType.PaymentDataChange:
                                            (ch as PaymentDataChange).BankAccountNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankCode = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankName = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankReceiver = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankCity = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankTransferReason = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).PaymentType = (Employee.PaymentTypeEnum?)this.GetInt32NullFromString(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankIBAN = this.GetStringNull(r, fieldOffset++);
                                            (ch as PaymentDataChange).BankBIC = this.GetStringNull(r, fieldOffset++);
                                            break;

                                        // Reads three text cells: department, job title and
                                        // company number.
                                        case ChangeType.BusinessRelevantDataChange:
                                            (ch as BusinessRelevantDataChange).Department = this.GetStringNull(r, fieldOffset++);
                                            (ch as BusinessRelevantDataChange).JobTitle = this.GetStringNull(r, fieldOffset++);
                                            (ch as BusinessRelevantDataChange).CompanyNumber = this.GetStringNull(r, fieldOffset++);
                                            break;

                                        // Vacation and illness document changes carry only the
                                        // date range, in Value1 to Value4.
                                        case ChangeType.VacationDocumentChange:
                                            (ch as VacationDocumentChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as VacationDocumentChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as VacationDocumentChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as VacationDocumentChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            break;
                                        case ChangeType.IllnessDocumentChange:
                                            (ch as IllnessDocumentChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessDocumentChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as IllnessDocumentChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as IllnessDocumentChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            break;
                                        // Company data uses Value1 to Value14, all read as
                                        // nullable text.
                                        case ChangeType.CompanyDataChange:
                                            (ch as CompanyDataChange).Name1 = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).Name2 = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).ShortName = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).Street = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).StreetNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).ZipCode = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).City = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).State = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).Country = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).ZipCodePostOfficeBox = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).PostOfficeBox = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).Phone = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).Fax = this.GetStringNull(r, fieldOffset++);
                                            (ch as CompanyDataChange).PayOfficeNumber = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        // Uses Value1 to Value11 in the same order as company
                                        // data, but without short name, phone, fax and pay office
                                        // number, and with the company number last.
                                        case ChangeType.AdditionalCompanyNumberChange:
                                            (ch as AdditionalCompanyNumberChange).Name1 = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).Name2 = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).Street = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).StreetNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).ZipCode = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).City = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).State = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).Country = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).ZipCodePostOfficeBox = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).PostOfficeBox = this.GetStringNull(r, fieldOffset++);
                                            (ch as AdditionalCompanyNumberChange).CompanyNumber = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        // Bank accounts use Value1 to Value6, and the add and
                                        // remove cases share the same layout.
                                        case ChangeType.BankAccountAddChange:
                                            (ch as BankAccountAddChange).City = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountAddChange).BankName = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountAddChange).BankNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountAddChange).AccountNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountAddChange).BankIBAN = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountAddChange).BankBIC = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        case ChangeType.BankAccountRemoveChange:
                                            (ch as BankAccountRemoveChange).City = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountRemoveChange).BankName = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountRemoveChange).BankNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountRemoveChange).AccountNumber = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountRemoveChange).BankIBAN = this.GetStringNull(r, fieldOffset++);
                                            (ch as BankAccountRemoveChange).BankBIC = this.GetStringNull(r, fieldOffset++);
                                            break;
                                        // Value1 holds the text and Value2 the nullable recurring
                                        // flag.
                                        case ChangeType.SalaryPaymentTextChange:
                                            (ch as SalaryPaymentTextChange).SalaryPaymentText = this.GetStringNull(r, fieldOffset++);
                                            (ch as SalaryPaymentTextChange).SalaryPaymentTextIsRecurring = this.GetBoolNull(r, fieldOffset++);
                                            break;
                                        // New-hire changes come in two storage forms. Older rows
                                        // have an empty JSON column (index 56) and keep their
                                        // fields in the Value cells. Newer rows carry the whole
                                        // record as JSON in column 56, and of their Value cells
                                        // only Value30 is read.
                                        case ChangeType.NewEmployeeChange:
                                            // Column 56 is read by its hard-coded index rather
                                            // than through fieldOffset. A NULL or empty value
                                            // selects the Value-cell path below.
                                            string newEmployeeJSONString = this.GetString(r, 56);
                                            // The saved entry form is in Value30 (index 55) in both forms.
                                            (ch as NewEmployeeChange).SavedXML = this.GetStringNull(r, 55);
                                            // Older layout: Value1 to Value19, then Value22 to
                                            // Value27 for bank, phone and KStKT data. The two
                                            // pairs of bare increments step over Value20/Value21
                                            // and Value28/Value29 without reading them.
                                            // fieldOffset therefore ends at 55, the Value30 cell
                                            // already read into SavedXML.
                                            if (String.IsNullOrEmpty(newEmployeeJSONString))
                                            {
                                                (ch as NewEmployeeChange).SalaryID = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Name = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).FirstName = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Title = this.GetStringNull(r, fieldOffset++);
                                                // Sex is normalised. A single-character value is
                                                // kept as is. Longer values map "True" to "M" and
                                                // anything else, such as "False", to "W". NULL or
                                                // whitespace leaves Sex unset.
                                                var sex = this.GetStringNull(r, fieldOffset++);
                                                if (!String.IsNullOrWhiteSpace(sex))
                                                {
                                                    (ch as NewEmployeeChange).Sex = (sex.Length == 1) ? sex : (sex.Equals("True") || sex.Equals("1")) ? "M" : "W";
                                                }
                                                (ch as NewEmployeeChange).PrivateMail = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Street = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).StreetNumber = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).ZipCode = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).City = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).State = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).FamilyStatus = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Nationality = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Children = this.GetInt32NullFromString(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BirthName = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BirthCity = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BirthCountry = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BirthDate = this.GetDateTimeNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).PaymentType = (Employee.PaymentTypeEnum?)this.GetInt32NullFromString(r, fieldOffset++);
                                                // Steps over Value20 and Value21.
                                                fieldOffset++;
                                                fieldOffset++;
                                                (ch as NewEmployeeChange).BankName = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Phone = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).Phone2 = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BankIBAN = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).BankBIC = this.GetStringNull(r, fieldOffset++);
                                                (ch as NewEmployeeChange).KStKT = this.GetStringNull(r, fieldOffset++);
                                                // Steps over Value28 and Value29, leaving
                                                // fieldOffset at 55.
                                                fieldOffset++;
                                                fieldOffset++;
                                                // Leaves the switch for older-layout rows, so the
                                                // JSON path below runs only when column 56 has
                                                // content.
                                                break;
                                            }
                                            // Newer layout: column 56 is deserialised with
                                            // Json.NET into a NewEmployeeJson, and malformed JSON
                                            // throws and drops the row through the catch. The
                                            // result is copied field by field into a fresh
                                            // NewEmployeeJson stored as newEmployee. The flat
                                            // properties of the change are then filled from that
                                            // copy.
                                            var newEmployeeFromJson = Newtonsoft.Json.JsonConvert.DeserializeObject<NewEmployeeJson>(newEmployeeJSONString);
                                            (ch as NewEmployeeChange).newEmployee = new NewEmployeeJson()
                                            {
                                                SalaryID = newEmployeeFromJson.SalaryID,
                                                Name = newEmployeeFromJson.Name,
                                                FirstName = newEmployeeFromJson.FirstName,
                                                Title = newEmployeeFromJson.Title,
                                                Sex = newEmployeeFromJson.Sex,
                                                Street = newEmployeeFromJson.Street,
                                                StreetNumber = newEmployeeFromJson.StreetNumber,
                                                ZipCode = newEmployeeFromJson.ZipCode,
                                                City = newEmployeeFromJson.City,
                                                State = newEmployeeFromJson.State,
                                                Nationality = newEmployeeFromJson.Nationality,
                                                BirthDate = newEmployeeFromJson.BirthDate,
                                                FamilyStatus = newEmployeeFromJson.FamilyStatus,
                                                Children = newEmployeeFromJson.Children,
                                                ChildrenInfo = newEmployeeFromJson.ChildrenInfo,
                                                BirthName = newEmployeeFromJson.BirthName,
                                                BirthCountry = newEmployeeFromJson.BirthCountry,
                                                BirthCity = newEmployeeFromJson.BirthCity,
                                                Phone = newEmployeeFromJson.Phone,
                                                Mobile = newEmployeeFromJson.Mobile,
                                                PrivateMail = newEmployeeFromJson.PrivateMail,
                                                SendDocsViaMail = newEmployeeFromJson.SendDocsViaMail,
                                                EmergencyContact = newEmployeeFromJson.EmergencyContact,
                                                ContactInEmergency = newEmployeeFromJson.ContactInEmergency,
                                                EntryDate = newEmployeeFromJson.EntryDate,
                                                Department = newEmployeeFromJson.Department,
                                                EmployedAs = newEmployeeFromJson.EmployedAs,
                                                HazardClasses = newEmployeeFromJson.HazardClasses,
                                                DeviatingCompanyNumber = newEmployeeFromJson.DeviatingCompanyNumber,
                                                KStKT = newEmployeeFromJson.KStKT,
                                                TaxClass = newEmployeeFromJson.TaxClass,
                                                TaxFaktor = newEmployeeFromJson.TaxFaktor,
                                                ChildrenTaxExemption = newEmployeeFromJson.ChildrenTaxExemption,
                                                Denomination = newEmployeeFromJson.Denomination,
                                                DenominationSpouse = newEmployeeFromJson.DenominationSpouse,
                                                IdentificationNumber = newEmployeeFromJson.IdentificationNumber,
                                                MonthlyExemption = newEmployeeFromJson.MonthlyExemption,
                                                YearlyExemption = newEmployeeFromJson.YearlyExemption,
                                                MonthlyAddedAmount = newEmployeeFromJson.MonthlyAddedAmount,
                                                FirstEmploymentThisYear = newEmployeeFromJson.FirstEmploymentThisYear,
                                                YouthVolunteerService = newEmployeeFromJson.YouthVolunteerService,
                                                TransitionalEmployment = newEmployeeFromJson.TransitionalEmployment,
                                                RVBasedOnActualWage = newEmployeeFromJson.RVBasedOnActualWage,
                                                MultipleEmployment = newEmployeeFromJson.MultipleEmployment,
                                                Parent = newEmployeeFromJson.Parent,
                                                EmployeeType = newEmployeeFromJson.EmployeeType,
                                                EmployeeGroup = newEmployeeFromJson.EmployeeGroup,
                                                WithRVIncrease = newEmployeeFromJson.WithRVIncrease,
                                                PensionInsuranceNumberAvailable = newEmployeeFromJson.PensionInsuranceNumberAvailable,
                                                PensionInsuranceNumber = newEmployeeFromJson.PensionInsuranceNumber,
                                                Graduation = newEmployeeFromJson.Graduation,
                                                Qualification = newEmployeeFromJson.Qualification,
                                                JobDescription = newEmployeeFromJson.JobDescription,
                                                ProfessionalPensionScheme = newEmployeeFromJson.ProfessionalPensionScheme,
                                                HealthInsurance = newEmployeeFromJson.HealthInsurance,
                                                VoluntarilyInsured = newEmployeeFromJson.VoluntarilyInsured,
                                                Payer = newEmployeeFromJson.Payer,
                                                ReducedKVRate = newEmployeeFromJson.ReducedKVRate,
                                                PrivatelyInsured = newEmployeeFromJson.PrivatelyInsured,
                                                MonthlyKVRate = newEmployeeFromJson.MonthlyKVRate,
                                                MonthlyPVRate = newEmployeeFromJson.MonthlyPVRate,
                                                MonthlyKVBasicCare = newEmployeeFromJson.MonthlyKVBasicCare,
                                                MonthlyPVBasicCare = newEmployeeFromJson.MonthlyPVBasicCare,
                                                WeeklyWorkdays = newEmployeeFromJson.WeeklyWorkdays,
                                                HoursPerWeek = newEmployeeFromJson.HoursPerWeek,
                                                VacationDaysPerYear = newEmployeeFromJson.VacationDaysPerYear,
                                                Particularities = newEmployeeFromJson.Particularities,
                                                Payment = newEmployeeFromJson.Payment,
                                                PaymentType = newEmployeeFromJson.PaymentType,
                                                BankName = newEmployeeFromJson.BankName,
                                                BankIBAN = newEmployeeFromJson.BankIBAN,
                                                BankBIC = newEmployeeFromJson.BankBIC,
                                                Message = newEmployeeFromJson.Message
                                            };
                                            (ch as NewEmployeeChange).SalaryID = (ch as NewEmployeeChange).newEmployee.SalaryID;
                                            (ch as NewEmployeeChange).Name = (ch as NewEmployeeChange).newEmployee.Name;
                                            (ch as NewEmployeeChange).FirstName = (ch as NewEmployeeChange).newEmployee.FirstName;
                                            (ch as NewEmployeeChange).Title = (ch as NewEmployeeChange).newEmployee.Title;
                                            // Applies the same Sex normalisation as the older
                                            // layout, here to the JSON value: single characters
                                            // are kept, "True" becomes "M", other longer values
                                            // become "W".
                                            var sex2 = (ch as NewEmployeeChange).newEmployee.Sex;
                                            if (!String.IsNullOrWhiteSpace(sex2))
                                            {
                                                (ch as NewEmployeeChange).Sex = (sex2.Length == 1) ? sex2 : (sex2.Equals("True") || sex2.Equals("1")) ? "M" : "W";
                                            }
                                            (ch as NewEmployeeChange).Street = (ch as NewEmployeeChange).newEmployee.Street;
                                            (ch as NewEmployeeChange).StreetNumber = (ch as NewEmployeeChange).newEmployee.StreetNumber;
                                            (ch as NewEmployeeChange).ZipCode = (ch as NewEmployeeChange).newEmployee.ZipCode;
                                            (ch as NewEmployeeChange).City = (ch as NewEmployeeChange).newEmployee.City;
                                            (ch as NewEmployeeChange).State = (ch as NewEmployeeChange).newEmployee.State;
                                            (ch as NewEmployeeChange).FamilyStatus = (ch as NewEmployeeChange).newEmployee.FamilyStatus;
                                            (ch as NewEmployeeChange).Nationality = (ch as NewEmployeeChange).newEmployee.Nationality;
                                            (ch as NewEmployeeChange).Children = (ch as NewEmployeeChange).newEmployee.Children;
                                            (ch as NewEmployeeChange).ChildrenInfo = (ch as NewEmployeeChange).newEmployee.ChildrenInfo;
                                            (ch as NewEmployeeChange).BirthName = (ch as NewEmployeeChange).newEmployee.BirthName;
                                            (ch as NewEmployeeChange).BirthCity = (ch as NewEmployeeChange).newEmployee.BirthCity;
                                            (ch as NewEmployeeChange).BirthCountry = (ch as NewEmployeeChange).newEmployee.BirthCountry;
                                            (ch as NewEmployeeChange).BirthDate = (ch as NewEmployeeChange).newEmployee.BirthDate;
                                            (ch as NewEmployeeChange).Phone = (ch as NewEmployeeChange).newEmployee.Phone;
                                            (ch as NewEmployeeChange).Mobile = (ch as NewEmployeeChange).newEmployee.Mobile;
                                            (ch as NewEmployeeChange).PrivateMail = (ch as NewEmployeeChange).newEmployee.PrivateMail;
                                            (ch as NewEmployeeChange).SendDocsViaMail = (ch as NewEmployeeChange).newEmployee.SendDocsViaMail;
                                            (ch as NewEmployeeChange).EmergencyContact = (ch as NewEmployeeChange).newEmployee.EmergencyContact;
                                            (ch as NewEmployeeChange).ContactInEmergency = (ch as NewEmployeeChange).newEmployee.ContactInEmergency;
                                            (ch as NewEmployeeChange).EntryDate = (ch as NewEmployeeChange).newEmployee.EntryDate;
                                            (ch as NewEmployeeChange).Department = (ch as NewEmployeeChange).newEmployee.Department;
                                            (ch as NewEmployeeChange).EmployedAs = (ch as NewEmployeeChange).newEmployee.EmployedAs;
                                            (ch as NewEmployeeChange).HazardClasses = (ch as NewEmployeeChange).newEmployee.HazardClasses;
                                            (ch as NewEmployeeChange).DeviatingCompanyNumber = (ch as NewEmployeeChange).newEmployee.DeviatingCompanyNumber;
                                            (ch as NewEmployeeChange).TaxClass = (ch as NewEmployeeChange).newEmployee.TaxClass;
                                            (ch as NewEmployeeChange).TaxFaktor = (ch as NewEmployeeChange).newEmployee.TaxFaktor;
                                            (ch as NewEmployeeChange).ChildrenTaxExemption = (ch as NewEmployeeChange).newEmployee.ChildrenTaxExemption;
                                            (ch as NewEmployeeChange).Denomination = (ch as NewEmployeeChange).newEmployee.Denomination;
                                            (ch as NewEmployeeChange).DenominationSpouse = (ch as NewEmployeeChange).newEmployee.DenominationSpouse;
                                            (ch as NewEmployeeChange).MonthlyExemption = (ch as NewEmployeeChange).newEmployee.MonthlyExemption;
                                            (ch as NewEmployeeChange).YearlyExemption = (ch as NewEmployeeChange).newEmployee.YearlyExemption;
                                            (ch as NewEmployeeChange).MonthlyAddedAmount = (ch as NewEmployeeChange).newEmployee.MonthlyAddedAmount;
                                            (ch as NewEmployeeChange).FirstEmploymentThisYear = (ch as NewEmployeeChange).newEmployee.FirstEmploymentThisYear;
                                            (ch as NewEmployeeChange).YouthVolunteerService = (ch as NewEmployeeChange).newEmployee.YouthVolunteerService;
                                            (ch as NewEmployeeChange).TransitionalEmployment = (ch as NewEmployeeChange).newEmployee.TransitionalEmployment;
                                            (ch as NewEmployeeChange).RVBasedOnActualWage = (ch as NewEmployeeChange).newEmployee.RVBasedOnActualWage;
                                            (ch as NewEmployeeChange).MultipleEmployment = (ch as NewEmployeeChange).newEmployee.MultipleEmployment;
                                            (ch as NewEmployeeChange).Parent = (ch as NewEmployeeChange).newEmployee.Parent;
                                            (ch as NewEmployeeChange).EmployeeType = (ch as NewEmployeeChange).newEmployee.EmployeeType;
                                            (ch as NewEmployeeChange).EmployeeGroup = (ch as NewEmployeeChange).newEmployee.EmployeeGroup;
                                            (ch as NewEmployeeChange).PensionInsuranceNumberAvailable = (ch as NewEmployeeChange).newEmployee.PensionInsuranceNumberAvailable;
                                            (ch as NewEmployeeChange).PensionInsuranceNumber = (ch as NewEmployeeChange).newEmployee.PensionInsuranceNumber;
                                            (ch as NewEmployeeChange).Graduation = (ch as NewEmployeeChange).newEmployee.Graduation;
                                            (ch as NewEmployeeChange).Qualification = (ch as NewEmployeeChange).newEmployee.Qualification;
                                            (ch as NewEmployeeChange).ProfessionalPensionScheme = (ch as NewEmployeeChange).newEmployee.ProfessionalPensionScheme;
                                            (ch as NewEmployeeChange).JobDescription = (ch as NewEmployeeChange).newEmployee.JobDescription;
                                            (ch as NewEmployeeChange).HealthInsurance = (ch as NewEmployeeChange).newEmployee.HealthInsurance;
                                            (ch as NewEmployeeChange).VoluntarilyInsured = (ch as NewEmployeeChange).newEmployee.VoluntarilyInsured;
                                            (ch as NewEmployeeChange).Payer = (ch as NewEmployeeChange).newEmployee.Payer;
                                            (ch as NewEmployeeChange).ReducedKVRate = (ch as NewEmployeeChange).newEmployee.ReducedKVRate;
                                            (ch as NewEmployeeChange).PrivatelyInsured = (ch as NewEmployeeChange).newEmployee.PrivatelyInsured;
                                            (ch as NewEmployeeChange).MonthlyKVRate = (ch as NewEmployeeChange).newEmployee.MonthlyKVRate;
                                            (ch as NewEmployeeChange).MonthlyPVRate = (ch as NewEmployeeChange).newEmployee.MonthlyPVRate;
                                            (ch as NewEmployeeChange).MonthlyKVBasicCare = (ch as NewEmployeeChange).newEmployee.MonthlyKVBasicCare;
                                            (ch as NewEmployeeChange).MonthlyPVBasicCare = (ch as NewEmployeeChange).newEmployee.MonthlyPVBasicCare;
                                            (ch as NewEmployeeChange).WeeklyWorkdays = (ch as NewEmployeeChange).newEmployee.WeeklyWorkdays;
                                            (ch as NewEmployeeChange).HoursPerWeek = (ch as NewEmployeeChange).newEmployee.HoursPerWeek;
                                            (ch as NewEmployeeChange).VacationDaysPerYear = (ch as NewEmployeeChange).newEmployee.VacationDaysPerYear;
                                            (ch as NewEmployeeChange).Particularities = (ch as NewEmployeeChange).newEmployee.Particularities;
                                            (ch as NewEmployeeChange).Payment = (ch as NewEmployeeChange).newEmployee.Payment;
                                            (ch as NewEmployeeChange).PaymentType = (ch as NewEmployeeChange).newEmployee.PaymentType;
                                            (ch as NewEmployeeChange).BankName = (ch as NewEmployeeChange).newEmployee.BankName;
                                            (ch as NewEmployeeChange).BankIBAN = (ch as NewEmployeeChange).newEmployee.BankIBAN;
                                            (ch as NewEmployeeChange).BankBIC = (ch as NewEmployeeChange).newEmployee.BankBIC;
                                            (ch as NewEmployeeChange).Message = (ch as NewEmployeeChange).newEmployee.Message;
                                            (ch as NewEmployeeChange).KStKT = (ch as NewEmployeeChange).newEmployee.KStKT;
                                            break;
                                        // Payment changes are read as SalaryChange and use Value1
                                        // to Value10. In order: payment ID, wage type and its
                                        // description, count, unit, amount per unit, additional
                                        // percent, the recurring value, then two nullable flags.
                                        case ChangeType.PaymentChange:
                                            (ch as SalaryChange).PaymentID = this.GetInt32FromString(r, fieldOffset++);
                                            (ch as SalaryChange).WageType = this.GetInt32NullFromString(r, fieldOffset++);
                                            (ch as SalaryChange).WageTypeDescription = this.GetStringNull(r, fieldOffset++);
                                            (ch as SalaryChange).Count = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as SalaryChange).Unit = this.GetStringNull(r, fieldOffset++);
                                            (ch as SalaryChange).AmountPerUnit = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as SalaryChange).AdditionalPercent = this.GetDecimalNull(r, fieldOffset++);
                                            (ch as SalaryChange).Recurring = this.GetInt32FromString(r, fieldOffset++);
                                            // For both flags, NULL and false map to false; only a
                                            // stored true sets them.
                                            var bulkEdit = this.GetBoolNull(r, fieldOffset++);
                                            (ch as SalaryChange).FromBulkEdit = bulkEdit!=null && bulkEdit.Value ? true : false;
                                            var fromLohnJornal = this.GetBoolNull(r, fieldOffset++);
                                            (ch as SalaryChange).FromLohnJornal = fromLohnJornal != null && fromLohnJornal.Value;
                                            // A payment's KS/KT split is stored in
                                            // PaymentChangeKSKT, one row per share, keyed by this
                                            // change's ID. It is read on con2 because con1 still
                                            // has the main reader open. A payment with no such
                                            // rows gets an empty list, not null.
                                            var ksktoldCommandPaymentChange = new List<KSKTPartitionAbsolute>() ;
                                            using (var cmdoldPaymentKSKTChange = this.GetNewCommandObject())
                                            {
                                                cmdoldPaymentKSKTChange.Connection = con2;
                                                cmdoldPaymentKSKTChange.CommandType = CommandType.Text;
                                                // The change ID comes from the main row as an
                                                // integer and is concatenated into the SQL text.
                                                cmdoldPaymentKSKTChange.CommandText = "SELECT KS_ID, KT_ID, Amount " +
                                                                                      "FROM PaymentChangeKSKT " +
                                                                                      "WHERE ChangeID = " + ch.ID.ToString();
                                                using (var rold = cmdoldPaymentKSKTChange.ExecuteReader())
                                                {
                                                    while (rold.Read())
                                                    {
                                                        // Each column is optional. A NULL KS or KT ID leaves
                                                        // that reference unset, and a NULL amount leaves
                                                        // Amount at the value a new KSKTPartitionAbsolute
                                                        // starts with.
                                                        KSKTPartitionAbsolute KSKTChangeOld = new KSKTPartitionAbsolute();
                                                        // After the null check passes,
                                                        // GetInt32NullFromString is called again on the same
                                                        // cell to get the value.
                                                        if (GetInt32NullFromString(rold, 0) != null)
                                                            KSKTChangeOld.KS = Lohn24.Instance.GetKostenstelle(
                                                                                                        GetInt32NullFromString(rold, 0).Value);
                                                        if (GetInt32NullFromString(rold, 1) != null)
                                                            KSKTChangeOld.KT = Lohn24.Instance.GetKostentraeger(
                                                                                                        GetInt32NullFromString(rold, 1).Value);

                                                        if (GetDecimalNull(rold, 2) != null)
                                                            KSKTChangeOld.Amount = GetDecimalNull(rold, 2).Value;

                                                        // Shares are added in the order the database returns
                                                        // them, since this query has no ORDER BY.
                                                        ksktoldCommandPaymentChange.Add(KSKTChangeOld); 
                                                    }
                                                }
                                            }
                                            (ch as SalaryChange).KsKt = ksktoldCommandPaymentChange;
                                            break;
                                        // Value1 to Value6 hold the range cells, followed by the
                                        // old and new vacation day counts.
                                        case ChangeType.VacationDaysChange:
                                            (ch as VacationDaysChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as VacationDaysChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as VacationDaysChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as VacationDaysChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as VacationDaysChange).OldVacationDays = this.GetDecimal(r, fieldOffset++);
                                            (ch as VacationDaysChange).NewVacationDays = this.GetDecimal(r, fieldOffset++);
                                            break;

                                        // Value1 to Value6 hold the from and to dates, then hours
                                        // of work, vacation, illness and holiday.
                                        case ChangeType.AttendanceTimeChange:
                                            (ch as AttendanceTimeChange).FromDate = this.GetDateTime(r, fieldOffset++);
                                            (ch as AttendanceTimeChange).ToDate = this.GetDateTime(r, fieldOffset++);
                                            (ch as AttendanceTimeChange).HoursWork = this.GetDecimal(r, fieldOffset++);
                                            (ch as AttendanceTimeChange).HoursVacation = this.GetDecimal(r, fieldOffset++);
                                            (ch as AttendanceTimeChange).HoursIllness = this.GetDecimal(r, fieldOffset++);
                                            (ch as AttendanceTimeChange).HoursHoliday = this.GetDecimal(r, fieldOffset++);
                                            break;

                                        // Value1 to Value6 hold the range cells, the day count
                                        // (NULL read as 0) and the absence state text.
                                        case ChangeType.CustomAbsenceAdd:
                                            (ch as CustomAbsenceAddChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as CustomAbsenceAddChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as CustomAbsenceAddChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as CustomAbsenceAddChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as CustomAbsenceAddChange).Days = this.GetDecimalNull(r, fieldOffset++).GetValueOrDefault(); 
                                            (ch as CustomAbsenceAddChange).AbsenceState = this.GetString(r, fieldOffset++);
                                            break;

                                        // Uses the same layout as the custom absence addition,
                                        // with a NULL day count again read as 0.
                                        case ChangeType.CustomAbsenceRemove:
                                            (ch as CustomAbsenceRemoveChange).StartDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as CustomAbsenceRemoveChange).StartDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as CustomAbsenceRemoveChange).EndDay = this.GetDateTime(r, fieldOffset++);
                                            (ch as CustomAbsenceRemoveChange).EndDayPart = this.GetDecimal(r, fieldOffset++);
                                            (ch as CustomAbsenceRemoveChange).Days = this.GetDecimalNull(r, fieldOffset++).GetValueOrDefault();
                                            (ch as CustomAbsenceRemoveChange).AbsenceState = this.GetString(r, fieldOffset++); 
                                            break;
                                        // Children info spreads over all thirty Value cells. With
                                        // the constant at 10, i runs from 26 to 26 + 10*3 - 1 =
                                        // 55, that is Value1 to Value30, and fieldOffset is not
                                        // moved. Empty cells are skipped, so the list holds only
                                        // the filled cells, in cell order.
                                        case ChangeType.ChildrenInfoChange:
                                            const int noMaximumNrChildren = 10;
                                            for (int i = fieldOffset; i <= fieldOffset + noMaximumNrChildren*3-1; i++) //30 cells
                                            {
                                                // Each filled cell holds a one-element JSON array.
                                                // Substring(1, Length-2) strips the outer brackets
                                                // so the cell can be deserialised as a single
                                                // object: [{...}] becomes {...}. A filled cell of
                                                // one character makes Substring throw, and any cell
                                                // that fails to deserialise drops the whole change.
                                                string childrenInfoString = this.GetString(r, i);
                                                if (!string.IsNullOrEmpty(childrenInfoString))
                                                {
                                                    //child cell is of type [{....}]
                                                    var childrenInfoJsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ChildrenInfoChangeJson>(childrenInfoString.Substring(1, childrenInfoString.Length-2));
                                                    (ch as ChildrenInfoChange).m_List.Add(new ChildrenInfoChangeJson()
                                                    {
                                                        Name = childrenInfoJsonObject.Name,
                                                        Vorname = childrenInfoJsonObject.Vorname,
                                                        GebDatum = childrenInfoJsonObject.GebDatum,
                                                        StID = childrenInfoJsonObject.StID,
                                                        Nachweis = childrenInfoJsonObject.Nachweis
                                                    });
                                                }
                                                    
                                            }
                                            break;


                                        // A type with no case here keeps only its header fields.
                                        // Util.Assert(false) is called, and the change is then
                                        // still added to the list.
                                        default:
                                            Util.Assert(false);
                                            break;
                                    }
                                }
                                // Reached only when every read for this row has succeeded.
                                ret.AddLast(ch);
                            }
                            catch (Exception e)
                            {
                                // Conversion errors are logged and shown in a modal message box
                                // with the exception text, one box per failing row. The row is
                                // left out and reading goes on with the next one.
                                Util.LogException(e);
                                MessageBoxEx.Show(Resources.IDS_READING_CHANGE_EXCEPTION + "\r\n\r\n" +  e, Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Error);
                            }
                        }
                    }
                }
            }
            // Runs after both connections are disposed, whether or not any row was read, as long
            // as the query itself succeeded. version receives what GetLastChangeMade reports for
            // DbWatchType.Change.
            GetLastChangeMade(out version, out userName, DbWatchType.Change);
            return ret;
        }


    }
}
