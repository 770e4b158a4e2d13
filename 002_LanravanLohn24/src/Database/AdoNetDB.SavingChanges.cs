/*
 * Saves payroll change records, working hours, vacation plans and attendance days into the
 * "lohn24" database by building SQL text and running it over an opened connection. SaveChangeAsNew
 * writes one Changes row whose first columns are shared by every change and whose 31 trailing
 * columns (Value1 to Value30 and JSON) are filled per change type and padded with NULL.
 * SaveChangeAsNew and SaveAttendance retry failed transactions when RetryAfterSQLFailed accepts
 * the exception. SaveWorkingHours and SaveVacationPlan wrap a delete and reinsert in one
 * transaction. Every save method calls SetLastChangeMade only after its work has committed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Lanravan.Lohn24.Changes;
using Newtonsoft.Json;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// Stores the change as a fresh Changes row and writes the new row ID back into change.ID.
        /// If the change already has an ID other than -1, the old row is deleted in the same
        /// transaction before the insert, so the record is replaced rather than duplicated. Payment
        /// changes also get their cost split rows rewritten.
        /// </summary>
        public override void SaveChangeAsNew(Lanravan.Lohn24.Changes.Change change)
        {
            // One connection serves every attempt; each pass of the loop below opens its own
            // command and transaction on it.
            using (DbConnection db = this.OpenConnection("lohn24"))
            {
                // Counts retries already taken. With the check runsCount < 3 in the catch block,
                // the save runs at most four times: attempts 1 to 3 may each fail and retry, and a
                // fourth failure is thrown.
                int runsCount = 0;
                // Kept so that a rolled-back attempt can put back the ID it started with.
                // change.ID is overwritten before the commit, so a failure after that point would
                // otherwise leave a row ID that no longer exists.
                int originalID = change.ID;
                // Leaves only through the return after a successful commit or through the throw in
                // the catch block.
                while (true)
                {
                    using (DbCommand com = this.GetNewCommandObject())
                    {
                        // The transaction covers the delete, the insert, reading the new ID and
                        // the PaymentChangeKSKT rows, so either all of them are kept or none are.
                        using (DbTransaction t = db.BeginTransaction())
                        {
                            try
                            {
                                com.Connection = db;
                                com.Transaction = t;
                                com.CommandType = CommandType.Text;
                                // -1 marks a change that has never been stored. Any other ID means
                                // an earlier row exists and must go before the replacement is
                                // inserted.
                                if (change.ID != -1)
                                {
                                    com.CommandText = "DELETE FROM Changes WHERE ID='" + change.ID.ToString() + "'";
                                    com.ExecuteNonQuery();
                                }

                                // Fills the 25 fixed columns from Type to Message. The text
                                // deliberately ends with ", " so that the type-specific values
                                // below can be appended directly. The VALUES list still needs
                                // exactly 31 more entries, one for each of Value1 to Value30 and
                                // JSON.
                                com.CommandText = "INSERT INTO Changes (Type, YearValue, MonthValue, DocumentsCount, SinceDate, Creator, CreatorLogin, CreatorPersonID, CreationDate, Sender, SenderLogin, SenderPersonID, SendDate, LohnUser, DoneDate, Receiver, ReceiverLogin, ReceiverPersonID, ReceivedDate, Deleter, DeleterLogin, DeleterPersonID, DeleteDate, Employee, Message, Value1, Value2, Value3, Value4, Value5, Value6, Value7, Value8, Value9, Value10, Value11, Value12, Value13, Value14, Value15, Value16, Value17, Value18, Value19, Value20, Value21, Value22, Value23, Value24, Value25, Value26, Value27, Value28, Value29, Value30, JSON) VALUES (" + ((int)change.Type).ToString() + ", " + change.Year.ToString() + ", " + change.Month.ToString() + ", " + change.DocumentsCount.ToString() + ", " + GetSqlDateTimeNull(change.SinceDate) + ", " + GetSqlString(change.Creator) + ", " + GetSqlString(change.CreatorLogin) + ", " + GetSqlInt32Null(change.CreatorPersonID)
                                     + ", " + GetSqlDateTime(change.CreationDate) + ", " + GetSqlString(change.Sender) + ", " + GetSqlString(change.SenderLogin) + ", " + GetSqlInt32Null(change.SenderPersonID) + ", " + GetSqlDateTimeNull(change.SendDate) + ", " + GetSqlString(change.LohnUser) + ", " + GetSqlDateTimeNull(change.DoneDate) + ", " + GetSqlString(change.Receiver) + ", " + GetSqlString(change.ReceiverLogin) + ", " + GetSqlInt32Null(change.ReceiverPersonID) + ", " + GetSqlDateTimeNull(change.ReceivedDate)
                                     + ", " + GetSqlString(change.Deleter) + ", " + GetSqlString(change.DeleterLogin) + ", " + GetSqlInt32Null(change.DeleterPersonID) + ", " + GetSqlDateTimeNull(change.DeleteDate) + ", " + GetSqlInt32Null(change.EmployeeID) + ", " + GetSqlString(change.Message) + ", ";

                                // Holds the ready-made SQL text for each extra value, in column
                                // order starting at Value1. The switch always assigns it, so the
                                // padding loop can rely on it.
                                string[] additionals;
                                switch (change.Type)
                                {
                                    case ChangeType.ShortNoteChange:
                                        ShortNoteChange shortNoteChange = (ShortNoteChange)change;
                                        // Fills Value1 and Value2. The remaining 29 columns are
                                        // padded with NULL further down.
                                        additionals = new string[] { GetSqlString(shortNoteChange.ArchivUnderID), GetSqlString(shortNoteChange.ArchivUnderIDText) };
                                        break;
                                    case ChangeType.AddressChange:
                                        AddressChange addressChange = (AddressChange)change;
                                        // Produces 20 values, so Value1 to Value20 are filled and
                                        // 11 NULLs follow. Address2Type is written as its enum
                                        // number in quotes, or as unquoted NULL when it has no
                                        // value.
                                        additionals = new string[] { GetSqlString(addressChange.Title), GetSqlString(addressChange.FirstName), GetSqlString(addressChange.LastName), GetSqlString(addressChange.EMail), GetSqlString(addressChange.Address1Country), GetSqlString(addressChange.Address1State), GetSqlString(addressChange.Address1Street), GetSqlString(addressChange.Address1StreetNumber), GetSqlString(addressChange.Address1Supplement), GetSqlString(addressChange.Address1ZipCode), GetSqlString(addressChange.Address1City), GetSqlString(addressChange.Address1Phone),
                                        GetSqlString(addressChange.Address2Country), GetSqlString(addressChange.Address2Street), GetSqlString(addressChange.Address2StreetNumber), GetSqlString(addressChange.Address2Supplement), GetSqlString(addressChange.Address2ZipCode), GetSqlString(addressChange.Address2City), GetSqlString(addressChange.Address2Phone), (addressChange.Address2Type.HasValue ? "'" + ((int)addressChange.Address2Type.Value).ToString() + "'" : "NULL") };
                                        break;
                                    case ChangeType.ContactDataChange:
                                        ContactDataChange contactDataChange = (ContactDataChange)change;
                                        // OnlyEmerg is nullable, so it goes through
                                        // GetSqlBooleanNull rather than a fixed "1" or "0".
                                        additionals = new string[] { GetSqlString(contactDataChange.Address1Phone), GetSqlString(contactDataChange.Address2Phone), GetSqlString(contactDataChange.AddressMobile), GetSqlString(contactDataChange.EMail), GetSqlString(contactDataChange.EmergContact), GetSqlBooleanNull(contactDataChange.OnlyEmerg), GetSqlString(contactDataChange.Business1Phone), GetSqlString(contactDataChange.Business2Phone), GetSqlString(contactDataChange.BusinessMobile), GetSqlString(contactDataChange.BusinessEMail) };
                                        break;
                                    case ChangeType.NationalityChange:
                                        additionals = new string[] { GetSqlString(((NationalityChange)change).Nationality) };
                                        break;
                                    case ChangeType.FamilyStatusChange:
                                        additionals = new string[] { GetSqlString(((FamilyStatusChange)change).FamilyStatus) };
                                        break;
                                    case ChangeType.VacationAddChange:
                                        VacationAddChange vacationAddChange = (VacationAddChange)change;
                                        // Days uses GetSqlDecimal, not the Null variant, because
                                        // it is not optional here. The same five columns are used
                                        // by VacationRemoveChange just below.
                                        additionals = new string[] { GetSqlDateTimeNull(vacationAddChange.StartDay), GetSqlDecimalNull(vacationAddChange.StartDayPart), GetSqlDateTimeNull(vacationAddChange.EndDay), GetSqlDecimalNull(vacationAddChange.EndDayPart), GetSqlDecimal(vacationAddChange.Days) };
                                        break;
                                    case ChangeType.VacationRemoveChange:
                                        VacationRemoveChange vacationRemoveChange = (VacationRemoveChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(vacationRemoveChange.StartDay), GetSqlDecimalNull(vacationRemoveChange.StartDayPart), GetSqlDateTimeNull(vacationRemoveChange.EndDay), GetSqlDecimalNull(vacationRemoveChange.EndDayPart), GetSqlDecimal(vacationRemoveChange.Days) };
                                        break;
                                    case ChangeType.IllnessAddChange:
                                        IllnessAddChange illnessAddChange = (IllnessAddChange)change;
                                        // The flag WasWorkingAtFirstDay is written as a bare 1 or
                                        // 0 in Value5, and the doctor visit date goes into Value6.
                                        additionals = new string[] { GetSqlDateTimeNull(illnessAddChange.StartDay), GetSqlDecimalNull(illnessAddChange.StartDayPart), GetSqlDateTimeNull(illnessAddChange.EndDay), GetSqlDecimalNull(illnessAddChange.EndDayPart), (illnessAddChange.WasWorkingAtFirstDay ? "1" : "0"), GetSqlDateTimeNull(illnessAddChange.VisitDoctorDay) };
                                        break;
                                    case ChangeType.IllnessRemoveChange:
                                        IllnessRemoveChange illnessRemoveChange = (IllnessRemoveChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(illnessRemoveChange.StartDay), GetSqlDecimalNull(illnessRemoveChange.StartDayPart), GetSqlDateTimeNull(illnessRemoveChange.EndDay), GetSqlDecimalNull(illnessRemoveChange.EndDayPart) };
                                        break;
                                    case ChangeType.TimesAbsentAddChange:
                                        TimesAbsentAddChange timesAbsentAddChange = (TimesAbsentAddChange)change;
                                        // Both fields are read through Condition, so the change
                                        // must carry a Condition object when it is saved.
                                        additionals = new string[] { GetSqlString(timesAbsentAddChange.Condition.Name), GetSqlDateTimeNull(timesAbsentAddChange.Condition.Date) };
                                        break;
                                    case ChangeType.TimesAbsentRemoveChange:
                                        TimesAbsentRemoveChange timesAbsentRemoveChange = (TimesAbsentRemoveChange)change;
                                        additionals = new string[] { GetSqlString(timesAbsentRemoveChange.Condition.Name), GetSqlDateTimeNull(timesAbsentRemoveChange.Condition.Date) };
                                        break;
                                    case ChangeType.EntranceLeaveChange:
                                        EntranceLeaveChange entranceLeaveChange = (EntranceLeaveChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(entranceLeaveChange.Entrance), GetSqlDateTimeNull(entranceLeaveChange.Leave) };
                                        break;
                                    case ChangeType.KSKTAddChange:
                                        KSKTAddChange kSKTAddChange = (KSKTAddChange)change;
                                        // KS must be set because its ID is read without a check.
                                        // KT may be null and is then written as NULL. Both IDs go
                                        // in as unquoted numbers.
                                        additionals = new string[] { kSKTAddChange.KSKTPartition.KS.ID.ToString(), (kSKTAddChange.KSKTPartition.KT == null ? "NULL" : kSKTAddChange.KSKTPartition.KT.ID.ToString()), GetSqlDecimalNull(kSKTAddChange.KSKTPartition.Percentage) };
                                        break;
                                    case ChangeType.KSKTRemoveChange:
                                        KSKTRemoveChange kSKTRemoveChange = (KSKTRemoveChange)change;
                                        additionals = new string[] { kSKTRemoveChange.KSKTPartition.KS.ID.ToString(), (kSKTRemoveChange.KSKTPartition.KT == null ? "NULL" : kSKTRemoveChange.KSKTPartition.KT.ID.ToString()), GetSqlDecimalNull(kSKTRemoveChange.KSKTPartition.Percentage) };
                                        break;
                                    case ChangeType.TaxCardChange:
                                        TaxCardChange taxCardChange = (TaxCardChange)change;
                                        additionals = new string[] { GetSqlString(taxCardChange.TaxClass), GetSqlString(taxCardChange.Confession), GetSqlString(taxCardChange.ConfessionSpouse), GetSqlDecimalNull(taxCardChange.ChildrenExemption), GetSqlDecimalNull(taxCardChange.MonthlyExemption), GetSqlDecimalNull(taxCardChange.YearlyExemption), GetSqlDecimalNull(taxCardChange.Factor) };
                                        break;
                                    case ChangeType.HealthInsuranceChange:
                                        HealthInsuranceChange healthInsuranceChange = (HealthInsuranceChange)change;
                                        additionals = new string[] { GetSqlString(healthInsuranceChange.HealthInsurance), GetSqlString(healthInsuranceChange.HealthInsuranceCity) };
                                        break;
                                    case ChangeType.PrivateInsuranceBonusChange:
                                        PrivateInsuranceBonusChange privateInsuranceBonusChange = (PrivateInsuranceBonusChange)change;
                                        additionals = new string[] { GetSqlDecimalNull(privateInsuranceBonusChange.PrivateHealthInsuranceBonus), GetSqlDecimalNull(privateInsuranceBonusChange.PrivateNursingInsuranceBonus), GetSqlDecimalNull(privateInsuranceBonusChange.PrivateHealthInsuranceBasis), GetSqlDecimalNull(privateInsuranceBonusChange.PrivateNursingInsuranceBasis) };
                                        break;
                                    case ChangeType.PaymentDataChange:
                                        PaymentDataChange paymentDataChange = (PaymentDataChange)change;
                                        string strPaymentType = "NULL";
                                        // PaymentType is written as its enum number without
                                        // quotes, or as NULL when unset. For example, an enum
                                        // value of 2 becomes the text 2 in Value7.
                                        if (paymentDataChange.PaymentType.HasValue)
                                        {
                                            strPaymentType = ((int)(paymentDataChange.PaymentType.Value)).ToString();
                                        }
                                        // Nine values: the six bank fields, the payment type in
                                        // Value7, then IBAN and BIC in Value8 and Value9.
                                        additionals = new string[] { GetSqlString(paymentDataChange.BankAccountNumber), GetSqlString(paymentDataChange.BankCode), GetSqlString(paymentDataChange.BankName), GetSqlString(paymentDataChange.BankReceiver), GetSqlString(paymentDataChange.BankCity), GetSqlString(paymentDataChange.BankTransferReason), strPaymentType, GetSqlString(paymentDataChange.BankIBAN), GetSqlString(paymentDataChange.BankBIC) };
                                        break;
                                    case ChangeType.BusinessRelevantDataChange:
                                        BusinessRelevantDataChange businessRelevantDataChange = (BusinessRelevantDataChange)change;
                                        additionals = new string[] { GetSqlString(businessRelevantDataChange.Department), GetSqlString(businessRelevantDataChange.JobTitle), GetSqlString(businessRelevantDataChange.CompanyNumber) };
                                        break;
                                    case ChangeType.VacationDocumentChange:
                                        VacationDocumentChange vacationDocumentChange = (VacationDocumentChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(vacationDocumentChange.StartDay), GetSqlDecimalNull(vacationDocumentChange.StartDayPart), GetSqlDateTimeNull(vacationDocumentChange.EndDay), GetSqlDecimalNull(vacationDocumentChange.EndDayPart) };
                                        break;
                                    case ChangeType.IllnessDocumentChange:
                                        IllnessDocumentChange illnessDocumentChange = (IllnessDocumentChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(illnessDocumentChange.StartDay), GetSqlDecimalNull(illnessDocumentChange.StartDayPart), GetSqlDateTimeNull(illnessDocumentChange.EndDay), GetSqlDecimalNull(illnessDocumentChange.EndDayPart) };
                                        break;
                                    case ChangeType.CompanyDataChange:
                                        CompanyDataChange companyDataChange = (CompanyDataChange)change;
                                        additionals = new string[] { GetSqlString(companyDataChange.Name1), GetSqlString(companyDataChange.Name2), GetSqlString(companyDataChange.ShortName), GetSqlString(companyDataChange.Street), GetSqlString(companyDataChange.StreetNumber), GetSqlString(companyDataChange.ZipCode), GetSqlString(companyDataChange.City), GetSqlString(companyDataChange.State), GetSqlString(companyDataChange.Country), GetSqlString(companyDataChange.ZipCodePostOfficeBox), GetSqlString(companyDataChange.PostOfficeBox), GetSqlString(companyDataChange.Phone), GetSqlString(companyDataChange.Fax), GetSqlString(companyDataChange.PayOfficeNumber) };
                                        break;
                                    case ChangeType.AdditionalCompanyNumberChange:
                                        AdditionalCompanyNumberChange additionalCompanyNumberChange = (AdditionalCompanyNumberChange)change;
                                        additionals = new string[] { GetSqlString(additionalCompanyNumberChange.Name1), GetSqlString(additionalCompanyNumberChange.Name2), GetSqlString(additionalCompanyNumberChange.Street), GetSqlString(additionalCompanyNumberChange.StreetNumber), GetSqlString(additionalCompanyNumberChange.ZipCode), GetSqlString(additionalCompanyNumberChange.City), GetSqlString(additionalCompanyNumberChange.State), GetSqlString(additionalCompanyNumberChange.Country), GetSqlString(additionalCompanyNumberChange.ZipCodePostOfficeBox), GetSqlString(additionalCompanyNumberChange.PostOfficeBox), GetSqlString(additionalCompanyNumberChange.CompanyNumber) };
                                        break;
                                    case ChangeType.BankAccountAddChange:
                                        BankAccountAddChange bankAccountAddChange = (BankAccountAddChange)change;
                                        additionals = new string[] { GetSqlString(bankAccountAddChange.City), GetSqlString(bankAccountAddChange.BankName), GetSqlString(bankAccountAddChange.BankNumber), GetSqlString(bankAccountAddChange.AccountNumber), GetSqlString(bankAccountAddChange.BankIBAN), GetSqlString(bankAccountAddChange.BankBIC) };
                                        break;
                                    case ChangeType.BankAccountRemoveChange:
                                        BankAccountRemoveChange bankAccountRemoveChange = (BankAccountRemoveChange)change;
                                        additionals = new string[] { GetSqlString(bankAccountRemoveChange.City), GetSqlString(bankAccountRemoveChange.BankName), GetSqlString(bankAccountRemoveChange.BankNumber), GetSqlString(bankAccountRemoveChange.AccountNumber), GetSqlString(bankAccountRemoveChange.BankIBAN), GetSqlString(bankAccountRemoveChange.BankBIC) };
                                        break;
                                    case ChangeType.SalaryPaymentTextChange:
                                        SalaryPaymentTextChange salaryPaymentTextChange = (SalaryPaymentTextChange)change;
                                        additionals = new string[] { GetSqlString(salaryPaymentTextChange.SalaryPaymentText), GetSqlBooleanNull(salaryPaymentTextChange.SalaryPaymentTextIsRecurring) };
                                        break;
                                    case ChangeType.NewEmployeeChange:
                                        NewEmployeeChange newEmployeeChange = (NewEmployeeChange)change;
                                        // Serializes the whole employee object with
                                        // Newtonsoft.Json. Each single quote is doubled so that
                                        // the JSON stays inside one SQL string literal: a name
                                        // like O'Neil becomes O''Neil in the statement.
                                        string strEmployeeJsonOnly = "'" + JsonConvert.SerializeObject(newEmployeeChange.newEmployee).Replace("'", "''") + "'";
                                        string strPaymentType2 = "NULL";
                                        if (newEmployeeChange.PaymentType.HasValue)
                                        {
                                            strPaymentType2 = ((int)(newEmployeeChange.PaymentType.Value)).ToString();
                                        }
                                        // This is the one case that supplies all 31 values. There
                                        // are 30 Value columns, some of them fixed NULLs at
                                        // Value20, Value21, Value28 and Value29, plus the
                                        // serialized employee in the JSON column. Because of this,
                                        // the padding loop adds nothing for this type.
                                        additionals = new string[] { GetSqlString(newEmployeeChange.SalaryID), GetSqlString(newEmployeeChange.Name), GetSqlString(newEmployeeChange.FirstName), GetSqlString(newEmployeeChange.Title), GetSqlString(newEmployeeChange.Sex), GetSqlString(newEmployeeChange.PrivateMail), GetSqlString(newEmployeeChange.Street), GetSqlString(newEmployeeChange.StreetNumber), GetSqlString(newEmployeeChange.ZipCode), GetSqlString(newEmployeeChange.City), GetSqlString(newEmployeeChange.State), GetSqlString(newEmployeeChange.FamilyStatus), GetSqlString(newEmployeeChange.Nationality), GetSqlInt32Null(newEmployeeChange.Children), GetSqlString(newEmployeeChange.BirthName), GetSqlString(newEmployeeChange.BirthCity), GetSqlString(newEmployeeChange.BirthCountry), GetSqlDateTimeNull(newEmployeeChange.BirthDate), strPaymentType2, "NULL", "NULL", GetSqlString(newEmployeeChange.BankName), GetSqlString(newEmployeeChange.Phone), GetSqlString(newEmployeeChange.Mobile), GetSqlString(newEmployeeChange.BankIBAN), GetSqlString(newEmployeeChange.BankBIC), GetSqlString(newEmployeeChange.KStKT), "NULL", "NULL", GetSqlString(newEmployeeChange.SavedXML), strEmployeeJsonOnly };
                                        break;
                                    case ChangeType.PaymentChange:
                                        SalaryChange salaryChange = (SalaryChange)change;
                                        // Recurring is written with its own ToString text.
                                        // FromBulkEdit and FromLohnJornal are written as bare 1 or
                                        // 0. The cost split list is not stored here; it goes into
                                        // PaymentChangeKSKT after the insert.
                                        additionals = new string[] { GetSqlInt32Null(salaryChange.PaymentID), GetSqlInt32Null(salaryChange.WageType), GetSqlString(salaryChange.WageTypeDescription), GetSqlDecimalNull(salaryChange.Count), GetSqlString(salaryChange.Unit), GetSqlDecimalNull(salaryChange.AmountPerUnit), GetSqlDecimalNull(salaryChange.AdditionalPercent), salaryChange.Recurring.ToString(), (salaryChange.FromBulkEdit ? "1" : "0"), (salaryChange.FromLohnJornal ? "1" : "0") };
                                        break;
                                    case ChangeType.VacationDaysChange:
                                        VacationDaysChange vacationDaysChange = (VacationDaysChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(vacationDaysChange.StartDay), GetSqlDecimalNull(vacationDaysChange.StartDayPart), GetSqlDateTimeNull(vacationDaysChange.EndDay), GetSqlDecimalNull(vacationDaysChange.EndDayPart), GetSqlDecimal(vacationDaysChange.OldVacationDays), GetSqlDecimal(vacationDaysChange.NewVacationDays) };
                                        break;
                                    case ChangeType.AttendanceTimeChange:
                                        AttendanceTimeChange attendanceTimeChange = (AttendanceTimeChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(attendanceTimeChange.FromDate), GetSqlDateTimeNull(attendanceTimeChange.ToDate), GetSqlDecimal(attendanceTimeChange.HoursWork), GetSqlDecimal(attendanceTimeChange.HoursVacation), GetSqlDecimal(attendanceTimeChange.HoursIllness), GetSqlDecimal(attendanceTimeChange.HoursHoliday) };
                                        break;
                                    case ChangeType.CustomAbsenceAdd:
                                        CustomAbsenceAddChange customAbsenceAddChange = (CustomAbsenceAddChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(customAbsenceAddChange.StartDay), GetSqlDecimalNull(customAbsenceAddChange.StartDayPart), GetSqlDateTimeNull(customAbsenceAddChange.EndDay), GetSqlDecimalNull(customAbsenceAddChange.EndDayPart), GetSqlDecimal(customAbsenceAddChange.Days), GetSqlString(customAbsenceAddChange.AbsenceState) };
                                        break;
                                    case ChangeType.CustomAbsenceRemove:
                                        CustomAbsenceRemoveChange customAbsenceRemoveChange = (CustomAbsenceRemoveChange)change;
                                        additionals = new string[] { GetSqlDateTimeNull(customAbsenceRemoveChange.StartDay), GetSqlDecimalNull(customAbsenceRemoveChange.StartDayPart), GetSqlDateTimeNull(customAbsenceRemoveChange.EndDay), GetSqlDecimalNull(customAbsenceRemoveChange.EndDayPart), GetSqlDecimal(customAbsenceRemoveChange.Days), GetSqlString(customAbsenceRemoveChange.AbsenceState) };
                                        break;
                                    case ChangeType.ChildrenInfoChange:
                                        ChildrenInfoChange childrenInfoChange = (ChildrenInfoChange)change;
                                        List<string> children = new List<string>();
                                        // Each child becomes one value, so the child count decides
                                        // how many Value columns are filled, starting at Value1.
                                        // An empty list leaves all 31 columns to the padding loop.
                                        for (int i = 0; i < (childrenInfoChange.m_List.Count); i++)
                                        {
                                            // Each child is serialized on its own and wrapped in
                                            // square brackets, so that every column holds a
                                            // one-element JSON array. Single quotes are doubled
                                            // for the SQL literal.
                                            string strChildOnly = "'[" + JsonConvert.SerializeObject(childrenInfoChange.m_List[i]).Replace("'", "''") + "]'";
                                            children.Add(strChildOnly);
                                        }
                                        additionals = children.ToArray();
                                        break;
                                    // An unhandled type trips the assertion. If execution
                                    // continues past it, the row is stored with only the shared
                                    // columns and 31 NULLs.
                                    default:
                                        Util.Assert(false);
                                        additionals = new string[] { };
                                        break;
                                }

                                // Joins the values with ", " but puts no separator after the last
                                // one. The padding loop therefore supplies the leading comma for
                                // each NULL it adds.
                                for (int i = 0; i < additionals.Length; i++)
                                {
                                    com.CommandText += additionals[i];
                                    if (i < additionals.Length - 1)
                                    {
                                        com.CommandText += ", ";
                                    }
                                }
                                // Pads up to 31 entries. For a ShortNoteChange, additionals has 2
                                // entries, so i runs from 2 to 30 and appends 29 ", NULL" strings,
                                // giving 31 values in total.
                                for (int i = additionals.Length; i < 31; i++)
                                {
                                    // i is 0 only when no extra values were produced. The text
                                    // then still ends with the ", " written after Message, so the
                                    // first NULL must not add another comma.
                                    if (i == 0)
                                    {
                                        com.CommandText += " NULL";
                                    }
                                    else
                                    {
                                        com.CommandText += ", NULL";
                                    }
                                }
                                // The statement now lists 56 values, 25 shared and 31 extra, to
                                // match the 56 named columns.
                                com.CommandText += ")";
                                com.ExecuteNonQuery();
                                // last_insert_rowid() is an SQLite function that returns the row
                                // ID of the insert just run on this same connection. That is why
                                // it runs on the same command before anything else is inserted.
                                com.CommandText = "SELECT last_insert_rowid()";
                                Object obj = com.ExecuteScalar();
                                // The ID is set before the commit so the PaymentChangeKSKT rows
                                // below can refer to it. If a later step fails, the catch block
                                // restores the original ID.
                                change.ID = Convert.ToInt32(obj);

                                // Payment changes keep their cost split in a separate table keyed
                                // by the change ID. That table can only be written once the new ID
                                // is known.
                                if (change.Type == ChangeType.PaymentChange)
                                {
                                    SalaryChange salaryChange = (SalaryChange)change;
                                    com.Connection = db;
                                    com.CommandType = CommandType.Text;
                                    // Removes any rows already keyed to this ID before writing the
                                    // current list. A second save of the same change therefore
                                    // leaves only the latest split.
                                    com.CommandText = "DELETE FROM PaymentChangeKSKT WHERE ChangeID = " + change.ID.ToString();
                                    com.ExecuteNonQuery();
                                    // A null list stores no split rows. An empty list does the
                                    // same.
                                    if (salaryChange.KsKt != null)
                                    {
                                        foreach (KSKTPartitionAbsolute item in salaryChange.KsKt)
                                        {
                                            // One row per split entry. A missing KS or KT is
                                            // written as NULL through a null int, and Amount
                                            // through GetSqlDecimalNull.
                                            com.CommandText = "INSERT INTO PaymentChangeKSKT (ChangeID, KS_ID, KT_ID, Amount) VALUES (" + change.ID.ToString() + ", " + GetSqlInt32Null(item.KS == null ? (int?)null : item.KS.ID) + ", " + GetSqlInt32Null(item.KT == null ? (int?)null : item.KT.ID) + ", " + GetSqlDecimalNull(item.Amount) + ")";
                                            com.ExecuteNonQuery();
                                        }
                                    }
                                }
                                // Reached only when every statement above succeeded.
                                t.Commit();
                            }
                            catch (Exception ex)
                            {
                                // Undoes the delete and insert of this attempt, so a retry starts
                                // from the same database state as the first attempt.
                                t.Rollback();
                                // Restoring the ID matters for a retry: the retry must delete the
                                // original row again, not the row ID handed out by the rolled-back
                                // insert.
                                change.ID = originalID;
                                // Retries only when RetryAfterSQLFailed accepts the exception and
                                // fewer than three retries have been made. continue disposes this
                                // attempt's transaction and command and builds the statement again
                                // from the start.
                                if (runsCount < 3 && RetryAfterSQLFailed(ex))
                                {
                                    runsCount++;
                                    continue;
                                }
                                // Any other failure goes to the caller. SetLastChangeMade is then
                                // not called, and change.ID keeps its original value.
                                throw ex;
                            }
                            // Runs only after a successful commit, marking that stored changes
                            // have been modified.
                            this.SetLastChangeMade(DbWatchType.Change);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets OfficeID to the new value in every row of the Codes table, because the update has
        /// no WHERE clause. A null newID is stored as an empty string. Unlike the other saves, this
        /// method uses no transaction and does not call SetLastChangeMade.
        /// </summary>
        public override void ChangeCustomerID(string newID)
        {
            using (DbConnection db = this.OpenConnection("lohn24"))
            {
                using (DbCommand com = this.GetNewCommandObject())
                {
                    com.CommandType = CommandType.Text;
                    com.Connection = db;
                    DbParameter officeIdParameter = com.CreateParameter();
                    officeIdParameter.ParameterName = "@OfficeID";
                    // Coalescing to an empty string keeps a null newID from being passed to the
                    // parameter as null.
                    officeIdParameter.Value = newID ?? string.Empty;
                    com.Parameters.Add(officeIdParameter);
                    com.CommandText = "UPDATE Codes SET OfficeID = @OfficeID";
                    com.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces the whole weekly working-hours set for one ID: it deletes every stored row for
        /// that ID and inserts one row per list entry inside a single transaction. An empty list
        /// leaves the ID with no rows.
        /// </summary>
        public override void SaveWorkingHours(IEnumerable<WorkingHours> list, int id)
        {
            try
            {
                // If anything below throws, the transaction is disposed without Commit, so the
                // delete is not kept either.
                using (DbConnection db = this.OpenConnection("lohn24"))
                {
                    using (DbTransaction t = db.BeginTransaction())
                    {
                        using (DbCommand com = this.GetNewCommandObject())
                        {
                            com.CommandType = CommandType.Text;
                            com.Connection = db;
                            com.Transaction = t;
                            // Removing first makes the list the complete new set, so weekdays
                            // missing from the list no longer keep old values.
                            com.CommandText = "DELETE FROM WorkingHours WHERE ID = " + id.ToString();
                            com.ExecuteNonQuery();
                            foreach (WorkingHours item in list)
                            {
                                // GetStartTimeString and GetEndTimeString with false give the
                                // working start and end. The same calls with true give the pause
                                // start and end, and the results fill StartValue, EndValue,
                                // StartPauseValue and EndPauseValue in that order.
                                com.CommandText = "INSERT INTO WorkingHours (ID, Weekday, StartValue, EndValue, StartPauseValue, EndPauseValue) VALUES (" + id.ToString() + ", " + ((int)item.Weekday).ToString() + ", '" + item.GetStartTimeString(false) + "', '" + item.GetEndTimeString(false) + "', '" + item.GetStartTimeString(true) + "', '" + item.GetEndTimeString(true) + "') ";
                                com.ExecuteNonQuery();
                            }
                        }
                        // Commits only after every row was inserted, so either the old or the new
                        // set remains, never a partial mix.
                        t.Commit();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            // This runs only after the save succeeded, because errors in the block above are
            // passed on to the caller.
            this.SetLastChangeMade(DbWatchType.Attendance);
        }

        /// <summary>
        /// Replaces the per-weekday vacation days for one ID in a single transaction. The old rows
        /// are deleted and one row is written for each entry in the list. There is no retry: a
        /// failure propagates to the caller, leaves the transaction uncommitted, and skips
        /// SetLastChangeMade.
        /// </summary>
        public override void SaveVacationPlan(IEnumerable<VacationPlan> list, int id)
        {
            // The connection, transaction and command are each disposed by their using blocks in
            // reverse order, whether or not the save succeeds.
            using (DbConnection db = this.OpenConnection("lohn24"))
            {
                using (DbTransaction t = db.BeginTransaction())
                {
                    using (DbCommand com = this.GetNewCommandObject())
                    {
                        com.CommandType = CommandType.Text;
                        com.Connection = db;
                        com.Transaction = t;
                        // Clears every weekday for the ID, so the list must hold the full plan and
                        // not just the days that changed.
                        com.CommandText = "DELETE FROM VacationPlan WHERE ID = " + id.ToString();
                        com.ExecuteNonQuery();
                        foreach (VacationPlan item in list)
                        {
                            // Weekday is stored as its enum number. VacationDays goes through
                            // GetSqlDecimal, so each entry must have a value.
                            com.CommandText = "INSERT INTO VacationPlan (ID, Weekday, Days) VALUES (" + id.ToString() + ", " + ((int)item.Weekday).ToString() + ", " + GetSqlDecimal(item.VacationDays) + ")";
                            com.ExecuteNonQuery();
                        }
                    }
                    // Without reaching this line nothing of the delete or inserts is kept.
                    t.Commit();
                }
            }
            // Uses the same watch type as working hours and attendance, so all three kinds of save
            // are signalled the same way.
            this.SetLastChangeMade(DbWatchType.Attendance);
        }

        /// <summary>
        /// Replaces the attendance rows of one ID for one calendar day. It stores one row per entry
        /// whose Start differs from End, or one zero row if no entry qualifies. A failed attempt is
        /// rolled back and retried under the same rule as SaveChangeAsNew.
        /// </summary>
        public override void SaveAttendance(int id, DateTime day, List<Attendance> newAttendanceList)
        {
            using (DbConnection db = this.OpenConnection("lohn24"))
            {
                // Allows at most three retries, so at most four attempts in total, before the
                // exception is thrown.
                int runsCount = 0;
                while (true)
                {
                    using (DbTransaction t = db.BeginTransaction())
                    {
                        using (DbCommand com = this.GetNewCommandObject())
                        {
                            try
                            {
                                com.CommandType = CommandType.Text;
                                com.Connection = db;
                                com.Transaction = t;
                                // day.Date drops the time part, so rows stored for that calendar
                                // day are removed whatever time-of-day the caller passed.
                                com.CommandText = "DELETE FROM Attendance WHERE ID = " + id.ToString() + " AND DayValue = " + GetSqlDateTimeNull(day.Date);
                                com.ExecuteNonQuery();
                                // Records whether any real entry was written, so the zero row is
                                // added only when nothing else was stored for the day.
                                bool madeImport = false;
                                if (newAttendanceList != null)
                                {
                                    foreach (Attendance item in newAttendanceList)
                                    {
                                        // Entries with equal Start and End are skipped. For
                                        // example, an entry with Hour 8, Start 0 and End 0 stores
                                        // nothing.
                                        if (item.Start != item.End)
                                        {
                                            com.CommandText = "INSERT INTO Attendance (ID, DayValue, YearValue, HourValue, StartValue, EndValue) VALUES (" + id.ToString() + ", " + GetSqlDateTimeNull(day.Date) + ", " + day.Date.Year.ToString() + ", " + item.Hour.ToString() + ", " + item.Start.ToString() + ", " + item.End.ToString() + ")";
                                            com.ExecuteNonQuery();
                                            madeImport = true;
                                        }
                                    }
                                }
                                // A null list, an empty list, or a list where every entry was
                                // skipped still leaves one row with hour, start and end all 0. The
                                // day therefore keeps a row after it has been saved.
                                if (madeImport == false)
                                {
                                    com.CommandText = "INSERT INTO Attendance (ID, DayValue, YearValue, HourValue, StartValue, EndValue) VALUES (" + id.ToString() + ", " + GetSqlDateTimeNull(day.Date) + ", " + day.Date.Year.ToString() + ", 0, 0, 0)";
                                    com.ExecuteNonQuery();
                                }
                                // Commits the delete and all inserts together. On success the code
                                // falls through to the break below.
                                t.Commit();
                            }
                            catch (Exception ex)
                            {
                                t.Rollback();
                                // Same limit as in SaveChangeAsNew: a retry happens only when
                                // fewer than three have been made and RetryAfterSQLFailed accepts
                                // the exception. continue starts a new transaction and command on
                                // the same connection.
                                if (runsCount < 3 && RetryAfterSQLFailed(ex))
                                {
                                    runsCount++;
                                    continue;
                                }
                                throw ex;
                            }
                        }
                    }
                    // Ends the retry loop after a commit. Failures either continue the loop or
                    // throw before reaching this line.
                    break;
                }
            }
            // Runs after the connection is disposed, and only when the attendance was committed.
            this.SetLastChangeMade(DbWatchType.Attendance);
        }
    }
}
