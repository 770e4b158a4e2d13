/*
 * Holds one employee's payroll master data for one year as twelve month slots per data group,
 * along with absences, attendance, changes and vacation figures. Most getters resolve their value
 * through GetDataSetProperty: unsent (New) changes first, then sent changes, then the nearest
 * filled month slot that the Current* properties pick. Setters must first create the current
 * month's slot through the matching Prepare method and then write into it. Absence edits split,
 * merge and reinsert entries in a list sorted by start, and report each step as a change to
 * Lohn24.Instance. CurrentEmployeeMonth is read almost everywhere; it uses a private field while
 * IsLoading is set and the application's global month otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanravan;
using Lanravan.UI;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Objekte;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// Employees sort by their display Name through CompareTo. An employee whose Name is empty
    /// compares as equal to any other employee. A non-Employee argument makes this instance sort
    /// after it.
    /// </summary>
    public class Employee : IComparable
    {
        #region Employment types

        /// <summary>
        /// This is a value type, so the Type getter returns a copy. Changing a field of that copy
        /// leaves the stored data unchanged; to change it, assign a whole struct through the Type
        /// setter. TypeCategory compares Status with the literal strings "Angestellter" and
        /// "Arbeiter".
        /// </summary>
        public struct EmployeeType
        {
            public string Description;
            public string Key;
            public int Number;
            public string Status;
            public string StatusDescription;
        }

        #endregion

        #region Enums

        public enum IdTypeEnum
        {
            InternalID,
            SalaryID
        }

        /// <summary>
        /// Sex reads as Male when no month has a personal data slot.
        /// </summary>
        public enum SexEnum
        {
            Male,
            Female,
            Unknown,
            Miscellaneous
        }

        /// <summary>
        /// Stored per month in PaymentData.PaymentType. GetPaymentType returns it as a nullable
        /// value, so a missing data set gives null.
        /// </summary>
        public enum PaymentTypeEnum
        {
            Cash,
            Transfer,
            Check,
            DTA,
            SEPA
        }

        /// <summary>
        /// TypeCategory returns only NoSalary, NotActive, Employed or Assistend. All and
        /// FreeEmployed are not produced there.
        /// </summary>
        public enum EmployeeTypeCategory
        {
            All,
            Employed,
            Assistend,
            NotActive,
            NoSalary,
            FreeEmployed
        }

        /// <summary>
        /// The explicit values matter because GetAddress2Type turns a missing value into the
        /// default 0, which is SecondaryResidence.
        /// </summary>
        public enum AddressType : int
        {
            SecondaryResidence = 0,
            HomeAddress = 1,
            AddressForService = 2,
            Subtenancy = 3
        }

        /// <summary>
        /// Selects the change stage in GetDataSetProperty. Old reads sent changes, then the stored
        /// data. New reads only unsent changes. Current prefers unsent changes, then sent ones,
        /// then the stored data.
        /// </summary>
        public enum PropertyType
        {
            Old,
            New,
            Current
        }

        #endregion

        #region General functions

        /// <summary>
        /// A dated employment condition with numeric main and sub group codes. CompareTo orders by
        /// Date alone, while Equals also requires the same Name, MainGroup and SubGroup. So two
        /// conditions can sort as equal without being equal.
        /// </summary>
        public class Condition : IComparable
        {
            public DateTime Date;
            public string Description;
            public int MainGroup;
            public string Name;
            public int SubGroup;

            public int CompareTo(object obj)
            {
                if (obj is Condition)
                {
                    return this.Date.CompareTo(((Condition)obj).Date);
                }
                // This instance sorts before anything that is not a Condition.
                return -1;
            }

            public override string ToString()
            {
                // Shown as the date in day.month.four-digit-year form, followed by a colon, a
                // space and the Name.
                return (this.Date.ToString("dd.MM.yyyy") + ": " + this.Name);
            }

            public override bool Equals(object obj)
            {
                if (!(obj is Condition))
                {
                    return false;
                }
                Condition condition = (Condition)obj;
                return (((this.Date == condition.Date) && (this.Name == condition.Name)) && ((this.MainGroup == condition.MainGroup) && (this.SubGroup == condition.SubGroup)));
            }

            public override int GetHashCode()
            {
                // Only Date and Name feed the hash. Equal conditions share both, so equal objects
                // hash alike.
                return (this.Date.GetHashCode() + this.Name.GetHashCode());
            }

            public bool RepresentsWorking
            {
                get
                {
                    // True only for MainGroup 10 with SubGroup 0, 3 or 5. Every other code pair
                    // returns false, including MainGroup 10 with any other sub group.
                    return ((this.MainGroup == 10) && ((this.SubGroup == 0) || (this.SubGroup == 3) || (this.SubGroup == 5)));
                }
            }
        }

        /// <summary>
        /// A per-month record that GetDataSetProperty reads through reflection on public fields, by
        /// name. Each field name must stay identical to the string its getter passes (for example
        /// "Department"). The members must also stay fields, because the lookup uses GetField.
        /// </summary>
        protected class BusinessRelevantData
        {
            public string Department;
            public DateTime? Entrance;
            public string JobTitle;
            public DateTime? Leave;
            public string CompanyNumber;
        }

        protected class InsuranceRelevantData
        {
            public string PersonGroupKey;
        }

        /// <summary>
        /// Personal, address and contact data per month. The same name-based reflection rule
        /// applies: GetDataSetProperty finds these public fields by the exact strings used in the
        /// Get... methods.
        /// </summary>
        protected class EmployeeData
        {
            public string Address1City;
            public string Address1Country;
            public string Address1State;
            public string Address1Street;
            public string Address1StreetNumber;
            public string Address1Supplement;
            public string Address1ZipCode;
            public string Address2City;
            public string Address2Country;
            public string Address2State;
            public string Address2Street;
            public string Address2StreetNumber;
            public string Address2Supplement;
            public AddressType Address2Type;
            public string Address2ZipCode;
            public string BirthName;
            public string BirthPlace;
            public int Children;
            public string CountryOfBirth;
            public DateTime? DateOfBirth;
            public string FamilyStatus;
            public string FirstName;
            public string Language;
            public string LastName;
            public string Nationality;
            public string SalaryNumber;
            public string SecondNationality;
            public SexEnum Sex;
            public string Title;

            // Kontakt
            public string Address1Phone;
            public string Address2Phone;
            public string AddressMobile;
            public string EMail;
            public bool? OnlyEmerg;
            public string EmergContact;
            public string Business1Phone;
            public string Business2Phone;
            public string BusinessMobile;
            public string BusinessEMail;
            public bool LohnDirekt;
            public string LohnDirektPassword;
        }

        /// <summary>
        /// Bank and payment details per month. CurrentPaymentDataSet picks this slot without the
        /// year adjustment that the other data groups use.
        /// </summary>
        protected class PaymentData
        {
            public string BankAccountNumber;
            public string BankCity;
            public string BankCode;
            public string BankName;
            public string BankReceiver;
            public string BankTransferReason;
            public string BankIBAN;
            public string BankBIC;
            public PaymentTypeEnum PaymentType;
        }

        /// <summary>
        /// The Type property reads Type directly. The other fields go through the change lookup by
        /// their field names.
        /// </summary>
        protected class SocialSecurityRelevantData
        {
            public EmployeeType Type;
            public string HealthInsurance;
            public Decimal? PrivateHealthInsuranceBonus;
            public Decimal? PrivateNursingInsuranceBonus;
            public Decimal? PrivateHealthInsuranceBasis;
            public Decimal? PrivateNursingInsuranceBasis;
        }

        /// <summary>
        /// Tax card values per month. GetTaxCardFactor reads the field named "Factor", which the
        /// public TaxCardFactor property wraps.
        /// </summary>
        protected class TaxCardData
        {
            public Decimal? ChildrenExemption;
            public string Confession;
            public string ConfessionSpouse;
            public Decimal? MonthlyExemption;
            public string TaxClass;
            public Decimal? YearlyExemption;
            public Decimal? Factor;
        }

        protected class MiscellaneousData
        {
            public string SalaryPaymentText;
            public bool? SalaryPaymentTextIsRecurring;
        }

        /// <summary>
        /// Vacation entitlement and per-weekday hours. PreviousYear, PerYear and
        /// MindLohnKeinePrüfung are read straight from the slot, without any change lookup.
        /// HoursPerDays stays null until it is set.
        /// </summary>
        protected class WorkingTimeData
        {
            public Decimal PreviousYear;
            public Decimal PerYear;
            public bool MindLohnKeinePrüfung;
            public Dictionary<DayOfWeek, int> HoursPerDays;
        }

        /// <summary>
        /// Monthly vacation counters. VacationDaysPerYearTotal adds up ExtraVacation for every
        /// month up to the viewed one. Taken and TakenInMonth are read only from the resolved month
        /// slot.
        /// </summary>
        protected class MonthlyValuesData
        {
            public Decimal Taken;
            public Decimal TakenInMonth;
            public Decimal ExtraVacation;
        }

        /// <summary>
        /// Checks if a changeable property has been changed by a current change.
        /// </summary>
        /// <param name="type">Change type to check</param>
        /// <param name="property">Property to check</param>
        /// <returns>The property from a current change or null if this property has not changed.</returns>
        protected object GetLastSendChangeProperty(ChangeType type, string property)
        {
            // Sent changes are read for the employee's own month, and the last matching change
            // that holds the value wins. A change type without the property returns null.
            if (!m_Changes.ContainsKey(Lohn24.Instance.CurrentYear))
            {
                return null; // no changes known for the current year..
            }

            object result = null;
            // The list is chosen by CurrentEmployeeMonth, so that value must be 1 to 12. The year
            // is the application's current year, not this employee's Year.
            foreach (Change test in m_Changes[Lohn24.Instance.CurrentYear][this.CurrentEmployeeMonth - 1])
            {
                if ((test.Type == type) && (test.Status == ChangeStatus.Send))
                {
                    // The property is looked up on the runtime type of each change. Only change
                    // classes that declare a property of this name can supply a value.
                    System.Reflection.PropertyInfo pi = test.GetType().GetProperty(property);
                    // If any matching change lacks the property, the whole lookup ends with null,
                    // and values already found are dropped.
                    if (Util.Assert(pi != null) || pi == null)
                        return null;

                    // A change holds only the values it changes (null: unchanged), so an earlier
                    // change's value stays unless a later one changes it again.
                    result = pi.GetValue(test, null) ?? result;
                }
            }
            // Null means that no sent change of this type set the property in that month.
            return result;
        }

        /// <summary>
        /// Checks if a changeable property has been changed by a current change.
        /// </summary>
        /// <param name="type">Change type to check</param>
        /// <param name="property">Property to check</param>
        /// <returns>The property from a current change or null if this property has not changed.</returns>
        protected object GetLastNewChangeProperty(ChangeType type, string property)
        {
            // Unlike the sent lookup, the month here is Lohn24.Instance.CurrentMonth rather than
            // CurrentEmployeeMonth. While IsLoading is set, the two lookups can therefore read
            // different months. Only changes with status New count, and a later non-null value
            // replaces an earlier one.
            if (!m_Changes.ContainsKey(Lohn24.Instance.CurrentYear))
            {
                return null; // no changes known for the current year..
            }

            object result = null;
            foreach (Change test in m_Changes[Lohn24.Instance.CurrentYear][Lohn24.Instance.CurrentMonth - 1])
            {
                if ((test.Type == type) && (test.Status == ChangeStatus.New))
                {
                    System.Reflection.PropertyInfo pi = test.GetType().GetProperty(property);
                    // A matching change that lacks the property ends the lookup with null.
                    if (Util.Assert(pi != null) || pi == null)
                        return null;

                    // A change holds only the values it changes (null: unchanged), so an earlier
                    // change's value stays unless a later one changes it again.
                    result = pi.GetValue(test, null) ?? result;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the property value from a data set. If a change for this type has been done, the
        /// new value will be returned.
        /// </summary>
        /// <param name="dataSet">data set to get the property from</param>
        /// <param name="pt">Old, new or current value</param>
        /// <param name="type">change type, if any</param>
        /// <param name="property">property to get</param>
        /// <returns>requested field or property</returns>
        protected object GetDataSetProperty(object dataSet, PropertyType pt, ChangeType type, string property)
        {
            // Trace for Current: if unsent changes set LastName to "B", "B" is returned. If not, a
            // sent change's value is used. If neither exists, the LastName field of the month slot
            // is returned. For New, the unsent result is returned even when it is null, so the
            // stored value never shows through. Old skips this block and starts with sent changes.
            if (pt != PropertyType.Old)
            {
                // NEW or CURRENT Änderungsstufe
                object result = GetLastNewChangeProperty(type, property);
                if (result != null || pt == PropertyType.New)
                    return result;

            }

            // OLD or CURRENT Änderungsstufe
            {
                // Reached by Old, and by Current when no unsent change had a value.
                object result = GetLastSendChangeProperty(type, property);
                if (result != null || pt == PropertyType.New)
                    return result;
            }

            // Letzter fallback auf Basisdaten
            if (dataSet == null)
            {
                return null;
            }

            // GetField finds only public fields, which is why the data classes use fields. A name
            // that matches nothing returns null.
            System.Reflection.FieldInfo pi = dataSet.GetType().GetField(property);
            if (Util.Assert(pi != null) || pi == null)
            {
                return null;
            }

            // The value comes back boxed. Callers cast it, for example to string or bool?, so the
            // cast must match the field's type.
            return pi.GetValue(dataSet);
        }

        protected void InsertAbsence(Absence absence, bool mergeDays)
        {
            // Passes updateChanges as true. A call such as InsertAbsence(abs, false) therefore
            // records an Add change but does not merge days.
            InsertAbsence(absence, true, mergeDays);
        }

        protected void InsertAbsence(Absence absence, bool updateChanges, bool mergeDays)
        {
            // Builds a list that holds just this absence. The loop below can handle several
            // entries and groups them by GroupID.
            LinkedList<Absence> result = new LinkedList<Absence>();

            // Value, the vacation days used, is recalculated from the working-day plan for any
            // absence with a LohnAbsenceState. It is recalculated again below for both vacation
            // types.
            if (!string.IsNullOrWhiteSpace(absence.LohnAbsenceState))
               absence.Value = GetCalculatedVacationDays(absence);

            if (absence.Type == AbsenceType.Illness || absence.Type == AbsenceType.Vacation || absence.Type == AbsenceType.VacationPlanned)
            {
                if (absence.Type == AbsenceType.VacationPlanned || absence.Type == AbsenceType.Vacation)
                    absence.Value = GetCalculatedVacationDays(absence);

                result.AddLast(absence);
            }
            else
            {
                // keep items together..
                result.AddLast(absence);
            }
            if (result.Count > 0 && absence.Type == AbsenceType.Illness)
            {
                result.First.Value.FirstDayAtWorkIllness = absence.FirstDayAtWorkIllness;
                result.First.Value.VisitDoctorDay = absence.VisitDoctorDay;
            }

            // Tracks the GroupIDs already announced in this call, so later entries of the same
            // group are flagged with IsGroupAdd.
            List<int> actualGroups = new List<int>();
            foreach (Absence currAbs in result)
            {
                // The key is StartDay plus floor(60 × StartDayPart) minutes; a start part of 0.5
                // gives StartDay + 30 minutes. A full-day absence and a half-day absence starting
                // on the same date therefore get different keys. A key that is already present is
                // not inserted and no change is recorded.
                if (!m_AbsenceList.ContainsKey(currAbs.StartDay.AddMinutes((double)(decimal.Floor(60 * currAbs.StartDayPart)))))
                {
                    m_AbsenceList.Add(currAbs.StartDay.AddMinutes((double)(decimal.Floor(60 * currAbs.StartDayPart))), currAbs);
                    if (updateChanges)
                    {
                        // The change describes this absence as an addition for this employee's ID,
                        // and mergeDays is passed on to Lohn24.Instance.AddChange. A null result
                        // from the factory records nothing.
                        MergeableChange newChange = MergeableChange.CreateMergableChange(currAbs, ID, AddOrRemove.Add);
                        if (newChange != null)
                        {
                            newChange.GroupID = currAbs.GroupID;
                            if (actualGroups.Contains(currAbs.GroupID))
                            { 
                                newChange.IsGroupAdd = true;
                            }
                            Lohn24.Instance.AddChange(newChange, mergeDays);
                            
                            // Only positive GroupIDs are tracked.
                            if (currAbs.GroupID > 0 && !actualGroups.Contains(currAbs.GroupID))
                            {
                                actualGroups.Add(currAbs.GroupID);
                            }
                            
                        }
                        

                    }
                }
                else { Util.Assert(false); }

            }

        }

        protected void DeleteAbsence(Absence absence)
        {
            DeleteAbsence(absence, true);
        }

        protected void DeleteAbsence(Absence absence, bool updateChanges)
        {
            // Uses the same key formula as InsertAbsence. If an absence's StartDay or StartDayPart
            // changed after it was inserted, it is not found here, and SortedList.Remove then does
            // nothing.
            m_AbsenceList.Remove(absence.StartDay.AddMinutes((double)(decimal.Floor(60 * absence.StartDayPart))));
            if (updateChanges)
            {
                // Records the removal even when nothing was removed from the list.
                Lohn24.Instance.AddChange(MergeableChange.CreateMergableChange(absence, ID, AddOrRemove.Remove));
            }

        }

        protected void ChangeAbsenceStart(Absence absence, DateTime startDay, decimal startDayPart)
        {
            // Only the date of the new start is kept; the part of the day comes from startDayPart.
            startDay = startDay.Date;
            // The absence must be removed under its old key before StartDay changes, because the
            // key is derived from the start.
            DeleteAbsence(absence);
            // A new start equal to the end (same day and part) would leave a zero-length span, so
            // the absence stays deleted.
            if ((absence.EndDay == startDay) && (absence.EndDayPart == startDayPart))
            {
                return;
            }
            absence.StartDay = startDay;
            absence.StartDayPart = startDayPart;
            // Uses the two-argument overload, so an Add change is recorded without merging.
            InsertAbsence(absence, false);
        }

        public List<Absence> GetAbsences(DateTime day)
        {
            // Returns null only when the list itself is null. A day with no absence gives an empty
            // list.
            if (m_AbsenceList == null) { return null; }
            List<Absence> result = new List<Absence>();
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                // The list is sorted by start key, so the scan stops at the first absence that
                // starts after the day. Every earlier absence that ends on or after the day covers
                // it.
                if (abs.Key.Date > day.Date) { break; }
                if (abs.Value.EndDay.Date >= day.Date)
                {
                    result.Add(abs.Value);
                }
            }
            return result;
        }

        public void AddAbsence(Absence absence, bool mergeDays, int daysToPrevAbs)
        {
            // An absence that starts before Entrance or ends after Leave is refused with a message
            // box, and nothing changes. An unknown Entrance reads as DateTime(1,1,1), so it never
            // blocks.
            if ((EntranceNotNull > absence.StartDay) || ((Leave.HasValue) && (Leave.Value < absence.EndDay)))
            {
                MessageBoxEx.Show(Resources.IDS_EMPLOYEE_NOT_AVAILABLE_IN_DATE_RANGE, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
                return;
            }
            List<Absence> affectedAbsences = new List<Absence>();
            List<Absence> toInsert = new List<Absence>();
            toInsert.Add(absence);
            // Finds every stored absence that overlaps the new one. Touching ends do not count as
            // overlaps. An absence ending on the new start day with an EndDayPart not greater than
            // the new StartDayPart is skipped. One starting on the new end day at or after the new
            // EndDayPart ends the scan.
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                Absence absInList = abs.Value;
                if (absInList.StartDay > absence.EndDay) { break; }
                if ((absInList.StartDay == absence.EndDay) && (absInList.StartDayPart >= absence.EndDayPart)) { break; }
                if (absInList.EndDay < absence.StartDay) { continue; }
                if ((absInList.EndDay == absence.StartDay) && (absInList.EndDayPart <= absence.StartDayPart)) { continue; }
                affectedAbsences.Add(absInList);
                // The part of an overlapped absence that lies before the new one survives with its
                // own type. Example: existing absence Monday 0 to Friday 1, new absence Wednesday
                // 0 to Wednesday 1. The new start part is 0, so this part ends on Tuesday with
                // part 1. With a new start part of 0.5, it would end on Wednesday at 0.5.
                if ((absInList.StartDay < absence.StartDay) || ((absInList.StartDay == absence.StartDay) && (absInList.StartDayPart < absence.StartDayPart)))
                {
                    Absence beforePart = new Absence();
                    beforePart.CopyFrom(absInList);
                    beforePart.EndDay = (absence.StartDayPart == decimal.Zero) ? absence.StartDay.AddDays(-1) : absence.StartDay;
                    beforePart.EndDayPart = (absence.StartDayPart == decimal.Zero) ? decimal.One : absence.StartDayPart;

                    // The shortened piece covers fewer working days, so its vacation Value is
                    // recalculated.
                    if (beforePart.Type == AbsenceType.Vacation || beforePart.Type == AbsenceType.VacationPlanned
                    || !string.IsNullOrWhiteSpace(beforePart.LohnAbsenceState))
                        beforePart.Value = GetCalculatedVacationDays(beforePart);

                    toInsert.Add(beforePart);
                }
                // Same example: the new end part is 1, so the remainder restarts on Thursday at
                // part 0 and keeps its original end, Friday at part 1.
                if ((absInList.EndDay > absence.EndDay) || ((absInList.EndDay == absence.EndDay) && (absInList.EndDayPart > absence.EndDayPart)))
                {
                    Absence afterPart = new Absence();
                    afterPart.CopyFrom(absInList);
                    afterPart.StartDay = (absence.EndDayPart == decimal.One) ? absence.EndDay.AddDays(1) : absence.EndDay;
                    afterPart.StartDayPart = (absence.EndDayPart == decimal.One) ? decimal.Zero : absence.EndDayPart;

                    if (afterPart.Type == AbsenceType.Vacation || afterPart.Type == AbsenceType.VacationPlanned
                    || !string.IsNullOrWhiteSpace(afterPart.LohnAbsenceState))
                        afterPart.Value = GetCalculatedVacationDays(afterPart);

                    toInsert.Add(afterPart);
                }
            }
            // The user is asked to carry documents over only in one case. No overlapped absence
            // was split (toInsert holds just the new absence), and an overlapped absence of the
            // same type has documents. On Yes, the files of those absences are appended to the new
            // absence.
            if (toInsert.Count == 1 && affectedAbsences.Any(abs => abs.HasDocuments && abs.Type == toInsert[0].Type) &&
                                        DialogResult.Yes == MessageBoxEx.Show("In diesem Zeitraum befindet sich Dokumente. Wollen Sie diese übernehmen?",
                                                                 "Dokument/e vorhanden", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                foreach (Absence currAbs in affectedAbsences)
                {
                    if (currAbs.Type == toInsert[0].Type)
                    {
                        toInsert[0].AppendDocumentFiles(currAbs.DocumentFiles);
                    }
                }
            }
            // Old entries are deleted with Remove changes before the pieces are inserted with Add
            // changes, so the new absence can take a key that an overlapped absence held.
            foreach (Absence abs in affectedAbsences)
            {
                DeleteAbsence(abs, true);
            }
            foreach (Absence abs in toInsert)
            {
                InsertAbsence(abs, false);
            }
            // An optional second pass that joins the new absence with a preceding absence of the
            // same type. A daysToPrevAbs of -1 disables the search. Otherwise the candidate is the
            // first absence that ends exactly daysToPrevAbs days before the new start.
            if (mergeDays)
            {
                affectedAbsences.Clear();
                toInsert.Clear();
                Absence prev = null;
                //Suche Vorherige einträge die gleichen Typen haben
                List<Absence> absToCheck = new List<Absence>();
                Absence finded = (daysToPrevAbs != -1 ? AbsenceList.Values.FirstOrDefault(abs => abs.EndDay == absence.StartDay.AddDays(-daysToPrevAbs)) : null);
                // The two-element list is walked pairwise. A null candidate first becomes prev and
                // is then replaced by the new absence, so nothing merges.
                absToCheck.Add(finded);
                absToCheck.Add(absence);
                foreach (Absence abs in absToCheck)
                {
                    if (prev == null)
                    {
                        prev = abs;
                        continue;
                    }
                    // Custom and ProfessionalSchool absences are not merged when both have an
                    // empty LohnAbsenceState; the new absence simply becomes prev.
                    if ((abs.Type == AbsenceType.Custom || abs.Type == AbsenceType.ProfessionalSchool) && 
                        (string.IsNullOrWhiteSpace(abs.LohnAbsenceState) && abs.LohnAbsenceState == prev.LohnAbsenceState))
                        prev = abs;

                    else if (abs.Type == prev.Type && abs.LohnAbsenceState == prev.LohnAbsenceState)
                    {

                        // Adjacent means one of two things. The new absence starts on prev's end
                        // day, no later than prev's end part. Or it starts daysToPrevAbs days
                        // after prev's end with a full-day boundary: prev ends at 1 and the new
                        // absence starts at 0.
                        if ((abs.StartDay == prev.EndDay && abs.StartDayPart <= prev.EndDayPart) ||
                            (abs.StartDay == prev.EndDay.AddDays(daysToPrevAbs) && abs.StartDayPart == decimal.Zero && prev.EndDayPart == decimal.One))
                        {
                            if ((prev.HasDocuments && prev.Type == AbsenceType.Illness && !mergeDays) || (abs.HasDocuments && abs.Type == AbsenceType.Illness && !mergeDays))
                            {
                                prev = abs;
                                continue;
                            }
                            affectedAbsences.Add(abs);
                            if (toInsert.Contains(prev))
                            {
                                toInsert.Remove(prev);
                            }
                            else
                            {
                                affectedAbsences.Add(prev);
                            }
                            // The merged absence copies prev, runs from prev's start to the new
                            // end, and collects the documents and memos of both. Value is the sum,
                            // with a missing prev Value counted as 0: prev 2 and new 1.5 give 3.5.
                            Absence merged = new Absence();
                            merged.CopyFrom(prev);
                            merged.Type = prev.Type;
                            merged.StartDay = prev.StartDay;
                            merged.StartDayPart = prev.StartDayPart;
                            merged.EndDay = abs.EndDay;
                            merged.EndDayPart = abs.EndDayPart;
                            merged.AppendDocumentAndMemoFrom(prev);
                            merged.AppendDocumentAndMemoFrom(abs);
                            merged.Value = prev.Value;
                            if (abs.Value != null)
                                merged.Value = (merged.Value ?? 0) + abs.Value;
                            toInsert.Add(merged);
                            prev = merged;
                            continue;
                        }
                    }
                    prev = abs;
                }
                // The parts are deleted without change records. The merged absence is then
                // inserted with an Add change, and mergeDays is passed on.
                foreach (Absence abs in affectedAbsences)
                {
                    DeleteAbsence(abs, false);
                }
                foreach (Absence abs in toInsert)
                {
                    InsertAbsence(abs, true, mergeDays);
                }
            }
        }

        public void AddLohnAbsence(Absence absence)
        {
            // Inserts only when the new absence's dates touch no stored absence. The three tests
            // catch an absence lying inside a stored one, one starting before and reaching a
            // stored start, and one starting inside and running past a stored end. Any hit returns
            // without inserting or reporting anything. The comparison uses dates only, so half-day
            // parts are ignored.
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                Absence absInList = abs.Value;



                if (absence.StartDay.Date >= absInList.StartDay.Date && absence.EndDay.Date <= absInList.EndDay.Date)
                    return;

                if (absence.StartDay.Date < absInList.StartDay.Date && absence.EndDay.Date >= absInList.StartDay.Date)
                {
                    return;
                }
                if (absence.StartDay.Date <= absInList.EndDay.Date && absence.EndDay.Date > absInList.EndDay.Date)
                {
                    return;
                }
            }
            // Records an Add change without merging.
            InsertAbsence(absence, false);


        }

        public void SaveAbsences()
        {
            // Hands the whole sorted list to Lohn24.Instance.ReplaceAbsences. The document and
            // memo methods call this after changing an absence in place.
            Lohn24.Instance.ReplaceAbsences(ID, m_AbsenceList);
        }

        public void RemoveAbsence(DateTime startDay, DateTime endDay)
        {
            if (m_AbsenceList == null) { return; }
            // The range is whole days from startDay to endDay inclusive; day parts are not
            // considered for the range.
            startDay = startDay.Date;
            endDay = endDay.Date;
            List<Absence> affectedAbsences = new List<Absence>();
            List<Absence> toInsert = new List<Absence>();
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                Absence absInList = abs.Value;
                // The list is sorted by start, so the scan stops at the first absence that starts
                // after the range.
                if (absInList.StartDay.Date > endDay) { break; }
                if (absInList.EndDay < startDay) { continue; }
                affectedAbsences.Add(absInList);
                // Keeps the part before the range. Example: stored absence Monday to Friday, range
                // Wednesday to Wednesday. This piece runs from the original Monday start to
                // Tuesday at part 1. The next piece runs from Thursday at part 0 to the original
                // Friday end.
                if (absInList.StartDay.Date < startDay)
                {
                    Absence beforePart = new Absence(absInList.Type, absInList.StartDay, absInList.StartDayPart, startDay.AddDays(-1), decimal.One, null, null);
                    beforePart.FirstDayAtWorkIllness = absInList.FirstDayAtWorkIllness;
                    beforePart.LohnAbsenceState = absInList.LohnAbsenceState;
                    if (absInList.Type == AbsenceType.Vacation || absInList.Type == AbsenceType.VacationPlanned ||
																	  !(String.IsNullOrWhiteSpace(absInList.LohnAbsenceState)))
                        beforePart.Value = GetCalculatedVacationDays(beforePart);
                    // Extra properties, documents and the memo carry over to each remaining piece.
                    beforePart.CopyExtraPropertiesFrom(absInList);
                    beforePart.AppendDocumentAndMemoFrom(absInList);

                    toInsert.Add(beforePart);

                }
                if (absInList.EndDay.Date > endDay)
                {
                    // The piece after the range starts at part 0 of the following day and keeps
                    // the original end day and end part.
                    Absence afterEnd = new Absence(absInList.Type, (endDay.AddDays(1)), decimal.Zero, absInList.EndDay, absInList.EndDayPart, null, null);
                    afterEnd.LohnAbsenceState = absInList.LohnAbsenceState;
                    if (absInList.Type == AbsenceType.Vacation || absInList.Type == AbsenceType.VacationPlanned  ||
																	!string.IsNullOrWhiteSpace(absInList.LohnAbsenceState))
                        afterEnd.Value = GetCalculatedVacationDays(afterEnd);

                    afterEnd.CopyExtraPropertiesFrom(absInList);
                    afterEnd.AppendDocumentAndMemoFrom(absInList);

                    toInsert.Add(afterEnd);

                }
            }
            // Overlapped absences are deleted with Remove changes first. The remaining pieces are
            // then inserted with Add changes, without merging.
            foreach (Absence abs in affectedAbsences)
            {
                DeleteAbsence(abs);
            }
            foreach (Absence abs in toInsert)
            {
                InsertAbsence(abs, false);
            }
        }

        public void RemoveAbsence(Absence absence)
        {
            // Removes the absence under its start key and records a Remove change; nothing is
            // split.
            DeleteAbsence(absence);
        }

        public void MoveDocumentInAbsence(string file, bool nextNotPrevious)
        {
            // Acts on the first absence whose DocumentFiles contain the file, and swaps the file
            // with its neighbour: the next one when nextNotPrevious is true, otherwise the
            // previous one. At either end of the list no swap happens, but the absences are still
            // saved and a document change is still recorded. A file found in no absence throws.
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                Absence absToChange = abs.Value;
                if (absToChange.DocumentFiles != null && absToChange.DocumentFiles.Contains(file))
                {
                    int pos = absToChange.DocumentFiles.IndexOf(file);
                    if (nextNotPrevious)
                    {
                        if (pos < absToChange.DocumentFiles.Count - 1)
                        {
                            string swap = absToChange.DocumentFiles[pos + 1];
                            absToChange.DocumentFiles[pos + 1] = file;
                            absToChange.DocumentFiles[pos] = swap;
                        }
                    }
                    else
                    {
                        if (pos > 0)
                        {
                            string swap = absToChange.DocumentFiles[pos - 1];
                            absToChange.DocumentFiles[pos - 1] = file;
                            absToChange.DocumentFiles[pos] = swap;
                        }
                    }
                    SaveAbsences();
                    UpdateDocumentChange(absToChange);
                    return;
                }
            }
            throw new Exception("File not found");
        }

        public void DeleteDocumentFromAbsence(string file)
        {
            foreach (KeyValuePair<DateTime, Absence> abs in m_AbsenceList)
            {
                Absence absToChange = abs.Value;
                // Remove returns true only when the file was in this absence's list. The first
                // absence that held the file is saved and gets a document change. If no absence
                // held it, an exception is thrown.
                if (absToChange.DocumentFiles != null && absToChange.DocumentFiles.Remove(file))
                {
                    SaveAbsences();
                    UpdateDocumentChange(absToChange);
                    return;
                }
            }
            throw new Exception("File not found");
        }

        public void AddDocumentsToAbsence(Absence absence, string[] newDocuments)
        {
            // Returns early when Util.Assert returns true for the check that this exact absence
            // object is in the list.
            if (Util.Assert(m_AbsenceList.ContainsValue(absence)))
            {
                return;
            }
            // Documents are stored in a folder named after the employee ID under
            // Lohn24.DocumentPath.
            Util.CreateDirectory(Lohn24.DocumentPath + ID.ToString());
            string fileS = absence.Type.ToString();
            int n = 0;
            // n is the first batch number for which no file named <type>_<n>_... exists yet.
            // Example: with Illness_0_0 and Illness_0_1 already present, n becomes 1. Two new
            // files are then named Illness_1_0 and Illness_1_1, each with its extension.
            while (Lanravan.Util.GetFiles(Lohn24.DocumentPath + ID.ToString(), fileS + "_" + n.ToString() + "_*.*").Length > 0)
            {
                n++;
            }
            int i = 0;
            string[] files = new string[newDocuments.Length];
            foreach (string newDoc in newDocuments)
            {
                string extension = Lanravan.Util.GetExtensionWithDAT(newDoc);
                files[i] = fileS + "_" + n.ToString() + "_" + i.ToString() + extension;
                // Each document is copied from the temporary file that Util.EnCryptFileToTempFile
                // returns, overwriting any file with the same name.
                Lanravan.Util.CopyOverwriteFile(Util.EnCryptFileToTempFile(newDoc), Lohn24.DocumentPath + ID.ToString() + @"\" + files[i]);
                i++;
            }

            // Wichtig, damit die Daten für die Abrechnung sichtbar werden..
            if (!string.IsNullOrWhiteSpace(absence.LohnAbsenceState))
            {
                // For absences with a LohnAbsenceState, the change log gets a Remove of the
                // absence before the documents are attached and an Add after, so both states are
                // recorded.
                Lohn24.Instance.AddChange(MergeableChange.CreateMergableChange(absence, ID, AddOrRemove.Remove));
            }

            absence.AppendDocumentFiles(files);

            if (!string.IsNullOrWhiteSpace(absence.LohnAbsenceState))
            {
                Lohn24.Instance.AddChange(MergeableChange.CreateMergableChange(absence, ID, AddOrRemove.Add));
            }
            
            // A document change is recorded for illness and vacation absences, then the list is
            // saved.
            UpdateDocumentChange(absence);
            SaveAbsences();
        }

        public void ChangeVacationDaysValue(Absence absence, decimal newValue) 
        {
            if (Util.Assert(m_AbsenceList.ContainsValue(absence)))
            {
                return;
            }

            // The change is dated to the absence's start year and month and records the old and
            // new day counts; a missing old Value counts as 0. Example: old 3, new 2.5. Once such
            // a change is active in this employee's change lists, it lowers VacationDaysUnsend by
            // 0.5. For last year's changes, it raises VacationDaysPreviousYear by 0.5 instead.
            VacationDaysChange change = (VacationDaysChange)Change.GetNewObject(ChangeType.VacationDaysChange, -1, absence.StartDay.Year,
                absence.StartDay.Month, 0, Lohn24.Instance.CurrentUser.Name, Lohn24.Instance.CurrentUser.Login, Lohn24.Instance.CurrentUser.PersonID,
                DateTime.Now);
            change.StartDay = absence.StartDay;
            change.StartDayPart = absence.StartDayPart;
            change.EndDay = absence.EndDay;
            change.EndDayPart = absence.EndDayPart;
            change.AddAbsenceDocuments(absence, this.ID);
            change.Message = absence.Memo;
            change.OldVacationDays = absence.Value ?? 0;
            change.NewVacationDays = newValue;
            change.EmployeeID = this.ID;
            Lohn24.Instance.AddChange(change);

            // The absence itself is updated only after the change is recorded, and
            // Lohn24.Instance.UpdateAbsenceValue receives the new value.
            absence.Value = newValue;
            Lohn24.Instance.UpdateAbsenceValue(ID, absence);

        }

        private void UpdateDocumentChange(Absence absence)
        {
            // Only Illness and Vacation absences produce a document change. Any other type,
            // VacationPlanned included, records nothing. The change carries the absence span, its
            // documents and its memo.
            switch(absence.Type)
            {
                case AbsenceType.Illness:
                        IllnessDocumentChange change = (IllnessDocumentChange)Change.GetNewObject(ChangeType.IllnessDocumentChange, -1, absence.StartDay.Year,
                            absence.StartDay.Month, 0, Lohn24.Instance.CurrentUser.Name, Lohn24.Instance.CurrentUser.Login, Lohn24.Instance.CurrentUser.PersonID,
                            DateTime.Now);
                        change.StartDay = absence.StartDay;
                        change.StartDayPart = absence.StartDayPart;
                        change.EndDay = absence.EndDay;
                        change.EndDayPart = absence.EndDayPart;
                        change.AddAbsenceDocuments(absence, this.ID);
                        change.Message = absence.Memo;
                        change.EmployeeID = this.ID;
                        Lohn24.Instance.AddChange(change);
                    break;
                case AbsenceType.Vacation:
                        VacationDocumentChange Change2 = (VacationDocumentChange)Change.GetNewObject(ChangeType.VacationDocumentChange, -1, absence.StartDay.Year,
                            absence.StartDay.Month, 0, Lohn24.Instance.CurrentUser.Name, Lohn24.Instance.CurrentUser.Login, Lohn24.Instance.CurrentUser.PersonID,
                            DateTime.Now);
                        Change2.StartDay = absence.StartDay;
                        Change2.StartDayPart = absence.StartDayPart;
                        Change2.EndDay = absence.EndDay;
                        Change2.EndDayPart = absence.EndDayPart;
                        Change2.AddAbsenceDocuments(absence, this.ID);
                        Change2.Message = absence.Memo;
                        Change2.EmployeeID = this.ID;
                        Lohn24.Instance.AddChange(Change2);
                    break;
            }
        }

        public void AddMemoToAbsence(Absence absence, string memo, bool memoForAccountant)
        {
            if (Util.Assert(m_AbsenceList.ContainsValue(absence)))
            {
                return;
            }

            bool wasMemoForAccountant = absence.MemoForAccountant;
            // The Remove/Add pair is written when the memo is for the accountant either before or
            // after the edit. Changing a flagged memo to an unflagged one still records both
            // steps, so the withdrawal is visible.
            bool willBeMemofoAccountant = wasMemoForAccountant | memoForAccountant;

			if (willBeMemofoAccountant)
			{
				Lohn24.Instance.AddChange(MergeableChange.CreateMergableChange(absence, ID, AddOrRemove.Remove));
			}

			// Memo and flag change between the two change records, so the Remove carries the old
			// state and the Add carries the new one.
			absence.Memo = memo;
            absence.MemoForAccountant = memoForAccountant;

            if (willBeMemofoAccountant)
            {
                Lohn24.Instance.AddChange(MergeableChange.CreateMergableChange(absence, ID, AddOrRemove.Add));
            }
            
            SaveAbsences();
        }

        public void SetAttendance(List<Attendance> newAttendanceList, DateTime day)
        {
            // The day must be a bare date, and every entry must be non-null and belong to that
            // day.
            Util.Assert(day == day.Date);
            if (newAttendanceList != null)
                foreach (var node in newAttendanceList)
                    Util.Assert(node!=null && node.Day==day);

            // The day's previous list is replaced as a whole, then stored through
            // Lohn24.Instance.SaveAttendance.
            if (m_AttendanceDict.ContainsKey(day))
            {
                m_AttendanceDict.Remove(day);
            }
            m_AttendanceDict.Add(day, newAttendanceList);

            Lohn24.Instance.SaveAttendance(ID, day, newAttendanceList);
        }

        public bool HasToWork(DateTime day)
        {
            // Public holidays of the day's year never count as work days. Otherwise the day counts
            // when that weekday's working-hours blocks add up to more than zero minutes.
            if (Holidays.GetInstance(day.Year).isHoliday(day))
            {
                return false;
            }
            double thisDay = 0;
            foreach (WorkingHours wh in this.WorkingHoursList)
            {
                if (day.DayOfWeek == wh.Weekday)
                {
                    thisDay += (wh.EndTime - wh.StartTime).TotalMinutes;
                }
            }
            return (thisDay > 0);
        }

        public bool HasToWorkWithoutHoliday(DateTime day)
        {
            // Same weekday test as HasToWork, but public holidays still count as work days.
            double thisDay = 0;
            foreach (WorkingHours wh in this.WorkingHoursList)
            {
                if (day.DayOfWeek == wh.Weekday)
                {
                    thisDay += (wh.EndTime - wh.StartTime).TotalMinutes;
                }
            }
            return (thisDay > 0);
        }

        public IEnumerable<Attendance> GetAttendance(DateTime day, int hour)
        {
            // Absences are taken into account.
            return GetAttendance(day, hour, false);
        }

        public LinkedList<Attendance> GetAttendance(DateTime day, int hour, bool ignoreAbsence)
        {
            // day is expected to have no seconds part; the dictionary lookups below use it exactly
            // as given.
            Util.Assert(day.TimeOfDay.Seconds == 0);
            LinkedList<Attendance> result = new LinkedList<Attendance>();
            // Recorded attendance for the day takes priority completely and is filtered to the
            // hour. Planned hours are derived only when nothing is recorded and the day is not a
            // public holiday.
            if (m_AttendanceDict.ContainsKey(day)) //Von Arbeitnehmer 
            {
                foreach (Attendance attObj in m_AttendanceDict[day])
                {
                    if (attObj.Hour == hour)
                    {
                        result.AddLast(attObj);
                    }
                }
            }
            else if (!Holidays.GetInstance(day.Year).isHoliday(day))
            {
                int absenceMinutes = 0;
                bool startIsBeginning = false;
                // Sums, over all absences covering the day, the share of the 1440-minute day that
                // each takes. startIsBeginning becomes true when any of them begins at the start
                // of the day, including multi-day absences clipped to this day.
                if (!ignoreAbsence)
                {
                    List<Absence> absences = GetAbsences(day);
                    if (absences != null) // ARbeitnehmer hat Urlaub oder Krank
                    {
                        foreach (Absence abs in absences)
                        {
                            decimal endDayPart = (abs.EndDay.Date > day.Date) ? decimal.One : abs.EndDayPart;
                            decimal startDayPart = (abs.StartDay.Date < day.Date) ? decimal.Zero : abs.StartDayPart;
                            // Each absence covering the day adds (EndDayPart - StartDayPart) *
                            // 1440 minutes. Multi-day absences are clipped to this day.
                            absenceMinutes += (int)((endDayPart - startDayPart) * 60 * 24);
                            if (startDayPart == decimal.Zero)
                            {
                                startIsBeginning = true;
                            }
                        }
                    }
                }

                // Planned gross minutes for this weekday, summed over all working-hours blocks.
                int plannedTimeOfDay = 0;
                foreach (WorkingHours wh in this.WorkingHoursList)
                {
                    if (day.DayOfWeek == wh.Weekday)
                    {
                        // bruttostunden
                        TimeSpan worksPerDay = wh.EndTime - wh.StartTime;
                        plannedTimeOfDay += (int)worksPerDay.TotalMinutes;
                    }
                }

                // The working minutes left after scaling by the absent share. Example: one block
                // from 08:00 to 16:00 (480 minutes) and a half-day absence of 720 minutes give 480
                // − 480 × 0.5 = 240.
                int cropLeft = plannedTimeOfDay - (int)(plannedTimeOfDay * (absenceMinutes / (double)1440));
                int timeWorked = 0;

                // nettostunden
                foreach (WorkingHours wh in this.WorkingHoursList)
                {
                    if (day.DayOfWeek == wh.Weekday)
                    {
                        // Covers two cases: no absence, or an absence later in the day. Work is
                        // placed from the first block onward and cut after cropLeft minutes. In
                        // the example, with the absence from part 0.5 to 1, worksTo becomes 16:00
                        // − 240 minutes = 12:00, so hours 8 to 11 get attendance.
                        if (!startIsBeginning || absenceMinutes == 0)
                        {
                            TimeSpan worksPerDay = wh.EndTime - wh.StartTime;
                            timeWorked += (int)worksPerDay.TotalMinutes;
                            DateTime worksTo = wh.EndTime;
                            if (timeWorked > cropLeft)
                            {
                                worksTo = worksTo.AddMinutes(cropLeft - timeWorked);
                            }
                            if (wh.StartTime.Hour <= hour)
                            {
                                // A block counts for the hour when it starts at or before the hour
                                // and ends after the hour has begun. A block ending exactly on the
                                // hour does not cover that hour.
                                if ((worksTo.Hour > hour) || ((worksTo.Hour == hour) && (worksTo.Minute > 0)))
                                {
                                    // These are minutes within the hour. A block starting at 08:30
                                    // gives start 30 for hour 8, and an end at 12:15 gives end 15
                                    // for hour 12.
                                    int start = 0;
                                    int end = 60;
                                    if (wh.StartTime.Hour == hour)
                                    {
                                        start = wh.StartTime.Minute;
                                    }
                                    if (worksTo.Hour == hour)
                                    {
                                        end = worksTo.Minute;
                                    }
                                    result.AddLast(new Attendance(day, hour, start, end));
                                }
                            }
                            // Blocks after the one that reached cropLeft are not used.
                            if (timeWorked > cropLeft)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Here the absence starts the day. Blocks are skipped until the absent
                            // working minutes (planned − cropLeft) are used up, and the first
                            // remaining block starts late. In the example, with the absence from
                            // part 0 to 0.5, worksFrom becomes 08:00 + 240 minutes = 12:00, so
                            // hours 12 to 15 get attendance.
                            TimeSpan worksPerDay = wh.EndTime - wh.StartTime;
                            timeWorked += (int)worksPerDay.TotalMinutes;
                            if (timeWorked >= plannedTimeOfDay - cropLeft)
                            {
                                DateTime worksFrom = wh.StartTime;
                                if ((timeWorked - (int)worksPerDay.TotalMinutes) < plannedTimeOfDay - cropLeft)
                                {
                                    worksFrom = worksFrom.AddMinutes(plannedTimeOfDay - cropLeft - (timeWorked - (int)worksPerDay.TotalMinutes));
                                }
                                if (worksFrom.Hour <= hour)
                                {
                                    if ((wh.EndTime.Hour > hour) || ((wh.EndTime.Hour == hour) && (wh.EndTime.Minute > 0)))
                                    {
                                        int start = 0;
                                        int end = 60;
                                        if (worksFrom.Hour == hour)
                                        {
                                            start = worksFrom.Minute;
                                        }
                                        if (wh.EndTime.Hour == hour)
                                        {
                                            end = wh.EndTime.Minute;
                                        }
                                        result.AddLast(new Attendance(day, hour, start, end));
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return result;
        }

        public LinkedList<AttendanceSpan> GetAttendanceSpans(DateTime day)
        {
            // Looks both backward and forward across midnight.
            return GetAttendanceSpans(day, true, true);
        }

        /// <summary>
        /// Liefert entsprechend Attendance eine Zeitspanne verbunden mit der Arbeitszeit
        /// </summary>
        public LinkedList<AttendanceSpan> GetAttendanceSpans(DateTime day, bool lookBack, bool lookForward)
        {
            LinkedList<AttendanceSpan> result = new LinkedList<AttendanceSpan>();
            SortedList<DateTime, DateTime> sortedIntervalls = new SortedList<DateTime, DateTime>();
            // Collects every attendance minute range of the day as start-to-end pairs, sorted by
            // start. Empty ranges are skipped, and a second range with the same start is dropped.
            // A range running to the end of hour 23 ends at the next midnight.
            for (int hour = 0; hour < 24; hour++)
            {
                foreach (Attendance att in GetAttendance(day.Date, hour))
                {
                    DateTime start = att.Day.Date.AddHours(att.Hour).AddMinutes(att.Start);
                    DateTime end = att.Day.Date.AddHours(att.Hour).AddMinutes(att.End);
                    if (start == end) { continue; }
                    if (!sortedIntervalls.ContainsKey(start))
                    {
                        sortedIntervalls.Add(start, end);
                    }
                }
            }
            // Joins backward when day is passed as a bare date. If the day has a range starting at
            // midnight, and the previous day has a span ending at that midnight, the range is
            // re-keyed to start at that span's start. The recursive call only looks backward, so
            // the two directions never call each other in a loop. The first day of January is not
            // joined to the previous year.
            if (lookBack)
            {
                if ((day.Day != 1) || ((day.Month != 1)))
                {
                    if (sortedIntervalls.ContainsKey(day))
                    {
                        foreach (AttendanceSpan peek in GetAttendanceSpans(day.AddDays(-1), true, false))
                        {
                            if (peek.End == day)
                            {
                                DateTime end = sortedIntervalls[day];
                                sortedIntervalls.Remove(day);
                                sortedIntervalls.Add(peek.Start, end);
                            }
                        }
                    }
                }
            }
            // Joins forward when the last range ends at the next midnight: that range is extended
            // to the end of the next day's span starting there. The recursive call only looks
            // forward. The last day of December is not joined to the next year.
            if (lookForward)
            {
                if ((day.Day != 31) || (day.Month != 12))
                {
                    if ((sortedIntervalls.Count > 0) && (sortedIntervalls.Values[sortedIntervalls.Count - 1] == day.AddDays(1)))
                    {
                        foreach (AttendanceSpan peek in GetAttendanceSpans(day.AddDays(1), false, true))
                        {
                            if (peek.Start == day.AddDays(1))
                            {
                                sortedIntervalls[sortedIntervalls.Keys[sortedIntervalls.Count - 1]] = peek.End;
                                break;
                            }
                        }
                    }
                }
            }
            // Merges overlapping or touching ranges into spans. A new span starts only when a
            // range begins after the current span's end, so 08:00–12:00 and 12:00–16:00 form one
            // span, 08:00–16:00.
            DateTime? spanStart = null;
            DateTime? spanEnd = null;
            foreach (KeyValuePair<DateTime, DateTime> pair in sortedIntervalls)
            {
                if (spanEnd.HasValue)
                {
                    if (pair.Key > spanEnd)
                    {
                        result.AddLast(new AttendanceSpan(spanStart.Value, spanEnd.Value));
                        spanStart = pair.Key;
                    }
                }
                if (!spanStart.HasValue)
                {
                    spanStart = pair.Key;
                }
                spanEnd = pair.Value;
            }
            if (spanEnd.HasValue)
            {
                result.AddLast(new AttendanceSpan(spanStart.Value, spanEnd.Value));
            }
            return result;
        }

        /// <summary>
        /// Removes all AttendanceTime of this employee
        /// </summary>
        public void RemoveAllAttendanceTime()
        {
            // Clears every day's stored attendance times. Online entries are not kept in this
            // list; the getters add them again while StundenTEST is set.
            m_AttendanceTimeList.Clear();
        }

        /// <summary>
        /// Returns list of all AttendanceTimes for the given day
        /// </summary>
        /// <param name="day">day to get a attendance time</param>
        /// <returns>list of attendantTimes</returns>
        public LinkedList<AttendanceTime> GetAttendanceTimeForDay(DateTime day)
        {
            LinkedList<AttendanceTime> lstAtd = new LinkedList<AttendanceTime>();
            if (m_AttendanceTimeList.ContainsKey(day))
            {
                foreach (AttendanceTime _time in m_AttendanceTimeList[day])
                {
                    lstAtd.AddLast(_time);
                }
            }
            // With Lohn24.StundenTEST set, online attendance entries that begin on the day are
            // appended with ID -99. An entry matches when its persnr equals SalaryNumber as
            // integers, so leading zeros do not matter. int.Parse throws for a non-numeric persnr
            // or SalaryNumber.
            if (Lohn24.StundenTEST)
            {
                foreach (var item in Lohn24.Instance.OnlineAttendance.Where(oa => int.Parse(oa.persnr) == int.Parse(SalaryNumber) && oa.beginnDT.Value.Date == day.Date))
                {
                    lstAtd.AddLast(new AttendanceTime() { ID = -99, Day = item.beginnDT.Value.Date, FromTime = item.beginnDT.Value,
                        ToTime = item.endeDT.Value, Activity = item.taetigkeit , Employee_ID = ID });
                }
            }
            return lstAtd;
        }

        public List<AttendanceTime> GetAttendanceTimeList(DateTime day, int hour)
        {
            LinkedList<AttendanceTime> lstAtd = new LinkedList<AttendanceTime>();
            if (m_AttendanceTimeList.ContainsKey(day))
            {
                foreach (AttendanceTime _time in m_AttendanceTimeList[day])
                {
                    lstAtd.AddLast(_time);
                }
            }
            // Here online entries are added only when no stored entry exists for the day.
            if (Lohn24.StundenTEST && (!m_AttendanceTimeList.ContainsKey(day) || m_AttendanceTimeList[day].Count == 0))
            {
                foreach (var item in Lohn24.Instance.OnlineAttendance.Where(oa => int.Parse(oa.persnr) == int.Parse(SalaryNumber) && oa.beginnDT.Value.Date == day.Date))
                {
                    lstAtd.AddLast(new AttendanceTime()
                    {
                        ID = -99,
                        Day = item.beginnDT.Value.Date,
                        FromTime = item.beginnDT.Value,
                        ToTime = item.endeDT.Value,
                        Activity = item.taetigkeit,
                        Employee_ID = ID
                    });
                }
            }

            // Keeps entries whose start hour is at or before the hour and whose end hour is at or
            // after it, with both ends inclusive. An entry from 08:15 to 10:00 matches hours 8, 9
            // and 10.
            return (from item in lstAtd where hour >= item.FromTime.Hour && hour <= item.ToTime.Value.Hour select item).ToList();
        }

        /// <summary>
        /// Adds a attendance to the day dictionary
        /// </summary>
        public void AddAttendanceTime(AttendanceTime _time)
        {
            // The day's list is created on first use. Entries are appended without a duplicate
            // check and are keyed by the exact Day value.
            if (!m_AttendanceTimeList.ContainsKey(_time.Day))
            {
                m_AttendanceTimeList.Add(_time.Day, new LinkedList<AttendanceTime>());
            }
            if (m_AttendanceTimeList.ContainsKey(_time.Day))
            {
                m_AttendanceTimeList[_time.Day].AddLast(_time);
            }
        }

        /// <summary>
        /// Removes the attendance time from the list
        /// </summary>
        /// <param name="_time">attendance time to remove</param>
        public void RemoveAttendanceTime(AttendanceTime _time)
        {
            if (m_AttendanceTimeList.ContainsKey(_time.Day))
            {
                // LinkedList.Remove deletes only the first entry equal to the argument. An unknown
                // day or entry is ignored.
                if (m_AttendanceTimeList[_time.Day].Contains(_time))
                {
                    m_AttendanceTimeList[_time.Day].Remove(_time);
                }
            }
        }

        public void UpdateAttendanceTime(AttendanceTime time)
        {
            if (!m_AttendanceTimeList.ContainsKey(time.Day))
                return;

            // Replaces, in place, the first entry of that day with the same ID, keeping its
            // position. A time whose Day has changed is looked up under the new day. If nothing
            // matches, everything stays unchanged.
            LinkedListNode<AttendanceTime> row = m_AttendanceTimeList[time.Day].First;
            while (row != null)
            {
                if (row.Value.ID == time.ID)
                {
                    row.Value = time;
                    break;
                }
                row = row.Next;
            }
        }

        /// <summary>
        /// Removes all DayAbsenceInfo
        /// </summary>
        public void RemoveAllDayAbsenceInfo()
        {
            m_DayAbsenceInfoList.Clear();
        }

        /// <summary>
        /// Retrieve Infos from DayAbsenceInfo
        /// </summary>
        /// <param name="day">day to get from</param>
        /// <returns>list of DayAbsenceInfo for the day</returns>
        public LinkedList<DayAbsenceInfo> GetDayAbsenceInfo(DateTime day)
        {
            // Returns the stored list itself, so changes made by the caller change the employee's
            // data. An unknown day gives a fresh empty list that is not stored.
            if (m_DayAbsenceInfoList.ContainsKey(day))
            {
                return m_DayAbsenceInfoList[day];
            }
            else
                return new LinkedList<DayAbsenceInfo>();
        }

        public DayAbsenceInfo GetDayAbsenceInfo(DateTime day, int hour)
        {
            LinkedList<DayAbsenceInfo> lstAbsInfo = new LinkedList<DayAbsenceInfo>();
            if (m_DayAbsenceInfoList.ContainsKey(day))
            {
                lstAbsInfo = m_DayAbsenceInfoList[day];
            }
            foreach (DayAbsenceInfo info in lstAbsInfo)
            {
                // The hour range includes the start and excludes the end: info from 08:00 to 12:00
                // covers hours 8 to 11. The first matching entry is returned, or null if none
                // matches.
                if (hour >= info.From.Hour && hour < info.To.Hour)
                {
                    return (info);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a DayAbsenceInfo to the day dictionary
        /// </summary>
        public void AddDayAbsenceInfo(DayAbsenceInfo _info)
        {
            // Keyed by DayAbs. The list is created on first use, and entries are appended without
            // a duplicate check.
            if (!m_DayAbsenceInfoList.ContainsKey(_info.DayAbs))
            {
                m_DayAbsenceInfoList.Add(_info.DayAbs, new LinkedList<DayAbsenceInfo>());
            }
            if (m_DayAbsenceInfoList.ContainsKey(_info.DayAbs))
            {
                m_DayAbsenceInfoList[_info.DayAbs].AddLast(_info);
            }
        }

        /// <summary>
        /// Removes the DayAbsenceInfo from the list
        /// </summary>
        /// <param name="_info">DayAbsenceInfo to remove</param>
        public void RemoveDayAbsenceInfo(DayAbsenceInfo _info)
        {
            if (m_DayAbsenceInfoList.ContainsKey(_info.DayAbs))
            {
                if (m_DayAbsenceInfoList[_info.DayAbs].Contains(_info))
                {
                    m_DayAbsenceInfoList[_info.DayAbs].Remove(_info);
                }
            }
        }

        public LinkedList<Change> GetCurrentChanges(ChangeType type)
        {
            // Returns unsent (New) changes only.
            return this.GetCurrentChanges(type, ChangeStatus.New);
        }

        public LinkedList<Change> GetCurrentChanges(ChangeType type, ChangeStatus status)
        {
            LinkedList<Change> changes = new LinkedList<Change>();
            // Scans the application's global change list, not this employee's m_Changes. A change
            // with no EmployeeID never matches. The month is CurrentEmployeeMonth and the year is
            // the application's current year.
            foreach (Change ch in Lohn24.Instance.Changes)
            {
                int? employID = ch.EmployeeID;
                int id = this.ID;
                if (((employID.GetValueOrDefault() == id) && employID.HasValue) && ((((ch.Month == this.CurrentEmployeeMonth) &&
                    (ch.Year == Lohn24.Instance.CurrentYear)) &&
                    (ch.Type == type)) && (ch.Status == status)))
                {
                    changes.AddLast(ch);
                }
            }
            return changes;
        }

        public LinkedList<Change> GetCurrentChanges(ChangeType type, bool allChanges)
        {
            LinkedList<Change> changes = new LinkedList<Change>();
            foreach (Change ch in Lohn24.Instance.Changes)
            {
                int? employID = ch.EmployeeID;
                int id = this.ID;
                if (((employID.GetValueOrDefault() == id) && employID.HasValue) && (((ch.Month == this.CurrentEmployeeMonth) &&
                    (ch.Year == Lohn24.Instance.CurrentYear)) &&
                    (ch.Type == type)))
                {
                    // allChanges accepts New, Send and Received; without it only New is accepted.
                    // Changes with any other status are never returned.
                    if (allChanges && ((ch.Status == ChangeStatus.New) || (ch.Status == ChangeStatus.Send) || (ch.Status == ChangeStatus.Received)))
                    {
                        changes.AddLast(ch);
                    }
                    else if (!allChanges && (ch.Status == ChangeStatus.New))
                    {
                        changes.AddLast(ch);
                    }
                }
            }
            return changes;
        }



        public void AddChange(Change newChange)
        {
            // A year's entry is created on first use as twelve empty lists, one per month at index
            // month − 1, so Month must be 1 to 12.
            if (!m_Changes.ContainsKey(newChange.Year))
            {
                m_Changes.Add(newChange.Year, new LinkedList<Change>[12]);
                for (int z = 0; z < 12; z++)
                {
                    m_Changes[newChange.Year][z] = new LinkedList<Change>();
                }
            }
            // Contains uses Equals, so a change already present in that month is not added a
            // second time.
            if (!m_Changes[newChange.Year][newChange.Month - 1].Contains(newChange))
            {
                m_Changes[newChange.Year][newChange.Month - 1].AddLast(newChange);
            }
        }

        public void RemoveAllChanges()
        {
            m_Changes.Clear();
        }

        public void RemoveChange(Change oldChange)
        {
            // Returns without removing when Util.Assert returns true for either check: the year is
            // known, and the change is present in its month.
            if (Util.Assert(m_Changes.ContainsKey(oldChange.Year)) || Util.Assert(m_Changes[oldChange.Year][oldChange.Month - 1].Contains(oldChange)))
            {
                return;
            }
            m_Changes[oldChange.Year][oldChange.Month - 1].Remove(oldChange);
        }

        public void LockMonth(int month)
        {
            // Each key is stored once. IsLocked builds keys from the year's digits followed by the
            // month's digits, without padding.
            if (m_LockedMonths.Contains(month))
            {
                return;
            }
            m_LockedMonths.Add(month);
        }

        public bool MonthIsLocked(int month)
        {
            return m_LockedMonths.Contains(month);
        }

        #endregion

        #region Public

        public override string ToString()
        {
            return (this.Name);
        }

        public int CompareTo(object obj)
        {
            if (obj is Employee)
            {
                if (string.IsNullOrEmpty(this.Name))
                {
                    return 0;
                }
                // string.CompareTo is culture-sensitive, so the order follows the current culture.
                return this.Name.CompareTo(((Employee)obj).Name);
            }
            return 1;
        }

        public void SaveEmployeeSettings()
        {
            Lohn24.Instance.SaveEmployeeSettings(this);
        }

        /// <summary>
        /// While true, CurrentEmployeeMonth reads and writes _currentEmployeeMonth. Data for any
        /// month can then be filled without moving the application's current month.
        /// </summary>
        public bool IsLoading;
        private int _currentEmployeeMonth;
        public bool IsFreeEmployee;
        public bool IsTempEmployee;
        public int ID;
        public int PreviousID;
        public Employee PreviousEmployee;
        public Employee LaterEmployee;
        /// <summary>
        /// The year this instance holds. When it differs from the application's current year, the
        /// Current* properties read December data (earlier year) or January data (later year).
        /// </summary>
        public readonly int Year;

        public int CurrentEmployeeMonth
        {
            get
            {
                if (this.IsLoading)
                {
                    return this._currentEmployeeMonth;
                }
                else
                {
                    return Lohn24.Instance.CurrentMonth;
                }
            }
            // Outside loading, the setter changes Lohn24.Instance.CurrentMonth. That value is
            // global, so it also shifts the month seen by every other employee.
            set
            {
                if (this.IsLoading)
                {
                    this._currentEmployeeMonth = value;
                }
                else
                {
                    Lohn24.Instance.CurrentMonth = value;
                }
            }
        }

        public bool IsMindLohnPflichtig
        {
            get
            {
                // True only when the check is not switched off and PersonGroupKey is "109" or
                // "110". With no working-time data, MindLohnKeinePrüfung reads true, so the result
                // is false.
                return (!MindLohnKeinePrüfung && (this.PersonGroupKey == "109" || this.PersonGroupKey == "110"));
            }
        }

        protected EmployeeData CurrentDataSet
        {
            get
            {
                // If Util.Assert returns true for the 1 to 12 check, the month is reset to today's
                // month. Outside loading, this writes the global current month.
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                // The starting slot is the current month. It is December when this employee's Year
                // is before the application's year, and January when it is after.
                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Falls back to the nearest earlier filled month, then, if there is none, to the
                // first filled later month. Example: with slots filled for March and July only,
                // current month May gives March and current month February also gives March. With
                // only July filled, May gives July. With no slot at all, the result is null.
                while ((this.m_Data[n] == null) && (n > 0))
                {
                    n--;
                }
                if (this.m_Data[n] == null)
                    for (; (this.m_Data[n] == null) && (n < 11); n++) { }

                Util.Assert(this.m_Data[n] != null);
                return this.m_Data[n];
            }
        }

        protected LinkedList<Condition> CurrentConditionsSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same month search as CurrentDataSet, over the condition lists. The result is
                // null when no month has a list.
                while ((this.m_Conditions[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_Conditions[n] == null)
                    for (; (this.m_Conditions[n] == null) && (n < 11); n++) { }

                return this.m_Conditions[n];
            }
        }

        protected BusinessRelevantData CurrentBusinessRelevantDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search: nearest earlier filled month first, then the first later one.
                while ((this.m_BusinessRelevantData[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_BusinessRelevantData[n] == null)
                    for (; (this.m_BusinessRelevantData[n] == null) && (n<11); n++) { }

                return this.m_BusinessRelevantData[n];
            }
        }

        protected InsuranceRelevantData CurrentInsuranceRelevantDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the insurance data.
                while ((this.m_InsuranceRelevantData[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_InsuranceRelevantData[n] == null)
                    for (; (this.m_InsuranceRelevantData[n] == null) && (n<11); n++) { }

                return this.m_InsuranceRelevantData[n];
            }
        }

        protected SocialSecurityRelevantData CurrentSocialSecurityRelevantDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the social security data.
                while ((this.m_SocialSecurityRelevantData[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_SocialSecurityRelevantData[n] == null)
                    for (; (this.m_SocialSecurityRelevantData[n] == null) &&
                        (n<11); n++) { }

                return this.m_SocialSecurityRelevantData[n];
            }
        }

        protected TaxCardData CurrentTaxCardDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the tax card data.
                while ((this.m_TaxCardData[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_TaxCardData[n] == null)
                    for (; (this.m_TaxCardData[n] == null) &&
                        (n<11); n++) { }

                return this.m_TaxCardData[n];
            }
        }

        protected PaymentData CurrentPaymentDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                // Daten parse auch andere Monate um noch einen Wert von Konten zu finden, die da sind
                int n = this.CurrentEmployeeMonth - 1;
                // Unlike the other data groups, the employee's Year is not consulted; the search
                // always starts at CurrentEmployeeMonth.
                while ((this.m_PaymentData[n] == null) && (n > 0))
                {
                    n--;
                }

                if (this.m_PaymentData[n] == null)
                    for (; this.m_PaymentData[n] == null && n < 11; n++) { }

                return this.m_PaymentData[n];
            }
        }

        protected MiscellaneousData CurrentMiscellaneousDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the miscellaneous data.
                while ((this.m_MiscellaneousData[n] == null) && (n > 0))
                {
                    n--;
                }
                if (this.m_MiscellaneousData[n] == null)
                    for (; (this.m_MiscellaneousData[n] == null) && (n < 11); n++) { }
                return this.m_MiscellaneousData[n];
            }
        }

        protected WorkingTimeData CurrentWorkingTimeDataSet
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the working-time data.
                while ((this.m_WorkingTimeData[n] == null) && (n > 0))
                {
                    n--;
                }
                if (this.m_WorkingTimeData[n] == null)
                    for (; (this.m_WorkingTimeData[n] == null) && (n < 11); n++) { }
                return this.m_WorkingTimeData[n];
            }
        }

        protected MonthlyValuesData CurrentMonthlyValuesData
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                int n = this.CurrentEmployeeMonth - 1;
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    n = 11;
                }
                else if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    n = 0;
                }
                // Same search as CurrentDataSet, applied to the monthly vacation counters.
                while ((this.m_MonthlyValuesData[n] == null) && (n > 0))
                {
                    n--;
                }
                if (this.m_MonthlyValuesData[n] == null)
                    for (; (this.m_MonthlyValuesData[n] == null) && (n < 11); n++) { }
                return this.m_MonthlyValuesData[n];
            }
        }

        #endregion

        #region Dynamic properties

        public string Name
        {
            get
            {
                // Reads the stored month slot directly, without unsent or sent changes. With no
                // slot, or with both names empty, the internal ID is shown. Otherwise the result
                // is "Last, First", or whichever of the two names exists.
                if (((this.CurrentDataSet == null) || (string.IsNullOrEmpty(this.CurrentDataSet.LastName) && string.IsNullOrEmpty(this.CurrentDataSet.FirstName))))
                {
                    return this.ID.ToString();
                }
                if (string.IsNullOrEmpty(this.CurrentDataSet.LastName))
                {
                    return this.CurrentDataSet.FirstName;
                }
                if (string.IsNullOrEmpty(this.CurrentDataSet.FirstName))
                {
                    return this.CurrentDataSet.LastName;
                }
                return (this.CurrentDataSet.LastName + ", " + this.CurrentDataSet.FirstName);
            }
        }

        public string LongName
        {
            get
            {
                // Format: "[SalaryNumber] Name - address line".
                return "[" + this.SalaryNumber + "] " + this.Name + " - " + this.AddressOneLine;
            }
        }

        public string AddressOneLine
        {
            get
            {
                var result = "";
                // Street and number come first, then " - " and the zip code with the city, for
                // example "Main St 5 - 12345 Town". A zip code of one character or less reads as
                // empty through Address1ZipCode.
                if (!string.IsNullOrEmpty(Address1Street))
                {
                    result = Address1Street;
                    if (!string.IsNullOrEmpty(Address1StreetNumber))
                    {
                        result += " " + Address1StreetNumber;
                    }
                }
                else if (!string.IsNullOrEmpty(Address1StreetNumber))
                {
                    if (!string.IsNullOrEmpty(result)) { result += " - "; }
                    result += Address1StreetNumber;
                }
                if (!string.IsNullOrEmpty(Address1ZipCode))
                {
                    if (!string.IsNullOrEmpty(result)) { result += " - "; }
                    result += Address1ZipCode;
                    if (!string.IsNullOrEmpty(Address1City))
                    {
                        result += " " + Address1City;
                    }
                }
                else if (!string.IsNullOrEmpty(Address1City))
                {
                    result += Address1City;
                }
                return result;
            }
        }

        public string Details
        {
            get
            {
                // Multi-line text with German labels. The birth date uses the current culture's
                // short date pattern, and "unbekannt" is shown when the birth date is missing.
                return ("Name: " + this.Name + "\r\nPersonalnummer: " + this.SalaryNumber + "\r\nInterne ID: " + this.ID.ToString() + "\r\nAdresse: " +
                    this.AddressOneLine + "\r\nGeburtsdatum: " + (!this.DateOfBirth.HasValue ? "unbekannt" : this.DateOfBirth.Value.ToString("d")) + "\r\nE-Mail: " + this.EMail);
            }
        }

        public bool IsLocked
        {
            get
            {
                if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
                {
                    this.CurrentEmployeeMonth = DateTime.Now.Month;
                }

                // An employee from an earlier year than the application's current year is never
                // locked; one from a later year always is.
                if (this.Year < Lohn24.Instance.CurrentYear)
                {
                    return false;
                }
                if (this.Year > Lohn24.Instance.CurrentYear)
                {
                    return true;
                }
                // The key joins year and month as text: month 3 appends "3" and month 11 appends
                // "11". It matches keys passed to LockMonth in the same form.
                return this.MonthIsLocked(int.Parse(Lohn24.Instance.CurrentYear.ToString() + this.CurrentEmployeeMonth.ToString()));
            }
        }

        public EmployeeTypeCategory TypeCategory
        {
            get
            {
                // The reference date is the first of the viewed month in the application's current
                // year. It is the present moment instead when UseCurrentDateForTypeCategory is set
                // and the viewed month is today's month.
                DateTime today = DateTime.Now;
                DateTime firstOfCurrentMonth = new DateTime(Lohn24.Instance.CurrentYear, this.CurrentEmployeeMonth, 1);
                if (Lohn24.Instance.UseCurrentDateForTypeCategory && (Lohn24.Instance.CurrentYear == today.Year) && (this.CurrentEmployeeMonth == today.Month))
                {
                    firstOfCurrentMonth = today;
                }
                DateTime? mayBeLeave = Leave;
                DateTime firstWhereNot;

                // firstWhereNot ends the window. It is the present moment in the first case,
                // otherwise the first day of the next month.
                firstWhereNot = firstOfCurrentMonth == today ? today : firstOfCurrentMonth.AddMonths(1);
                // Someone who left before the reference date, or whose entrance is at or after the
                // end of the window, gets NoSalary.
                if ((mayBeLeave.HasValue && (mayBeLeave.Value < firstOfCurrentMonth)) || EntranceNotNull >= firstWhereNot)
                {
                    return EmployeeTypeCategory.NoSalary;
                }
                bool working = true;
                bool isFreeEmployee = false;
                if (this.Conditions == null)
                {
                    return EmployeeTypeCategory.NotActive;
                }

                // Conditions are walked in list order. While the employee counts as working, the
                // first condition on or after the reference date stops the walk, so a condition
                // inside the month cannot switch working off. While not working, conditions before
                // the end of the window are still read, so a return to work inside the month
                // counts. MainGroup 10 to 12 means working, except MainGroup 11 with SubGroup 1,
                // which marks a free employee who is not working.
                foreach (Condition condition in this.Conditions)
                {
                    if ((condition.Date >= firstOfCurrentMonth) && working)
                    {
                        break;
                    }
                    if (condition.Date >= firstWhereNot)
                    {
                        break;
                    }
                    working = (condition.MainGroup >= 10) && (condition.MainGroup <= 12);
                    if ((condition.MainGroup == 11) && (condition.SubGroup == 1))
                    {
                        working = false;
                        isFreeEmployee = true;
                    }
                }
                // A free employee gets NoSalary and any other non-working employee gets NotActive.
                // A working employee with Status "Angestellter" or "Arbeiter" gets Employed, and
                // any other working status gets Assistend.
                if (!working && isFreeEmployee)
                {
                    return EmployeeTypeCategory.NoSalary;
                }
                if (!working)
                {
                    return EmployeeTypeCategory.NotActive;
                }
                if ((this.Type.Status == "Angestellter") || (this.Type.Status == "Arbeiter"))
                {
                    return EmployeeTypeCategory.Employed;
                }
                return EmployeeTypeCategory.Assistend;
            }
        }

        public decimal TotalSalary
        {
            get
            {
                decimal sum = 0;
                // Adds the Sum of each current payment for the viewed month, skipping null sums.
                foreach (SalaryChange sc in this.GetCurrentPayments())
                {
                    if (sc.Sum != null)
                    {
                        sum += (decimal)sc.Sum;
                    }
                }
                return sum;
            }
        }

        #endregion

        #region Employee Functions

        /********************* ADDRESS *********************/
        #region Address
        public string Title
        {
            get { return GetTitle(PropertyType.Current); }
            set
            {
                // All personal data setters follow this pattern. Under a lock on m_Data,
                // PrepareCurrentDataSet creates an empty slot for the current month if none
                // exists, then only one field is written. The other fields of a newly created slot
                // start empty, and the getters read this slot for the month instead of an earlier
                // one.
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Title = value;
                }
            }
        }

        public string FirstName
        {
            get { return GetFirstName(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].FirstName = value;
                }
            }
        }

        public string LastName
        {
            get { return GetLastName(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].LastName = value;
                }
            }
        }

        public string TitleName
        {
            get
            {
                // Title and LastName joined by a space; a missing title leaves a leading space.
                return Title + " " + LastName;
            }
        }

        public string Address1State
        {
            get { return GetAddress1State(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1State = value;
                }
            }
        }

        public string Address1Street
        {
            get { return GetAddress1Street(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1Street = value;
                }
            }
        }

        public string Address1StreetNumber
        {
            get { return GetAddress1StreetNumber(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1StreetNumber = value;
                }
            }
        }

        public string Address1ZipCode
        {
            get
            {
                string result = GetAddress1ZipCode(PropertyType.Current);
                // A value of zero or one character reads as an empty string.
                if (string.IsNullOrEmpty(result) || result.Length <= 1) { return ""; }
                return result;
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                }

                this.m_Data[this.CurrentEmployeeMonth - 1].Address1ZipCode = value;
            }
        }

        public string Address1City
        {
            get { return GetAddress1City(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1City = value;
                }
            }
        }

        public string Address1Country
        {
            get { return GetAddress1Country(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1Country = value;
                }
            }
        }

        // Kontaktdaten nur privat für hauptadresse
        public string Address1Phone
        {
            get { return GetAddress1Phone(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1Phone = value;
                }
            }
        }

        public string Address1Supplement
        {
            get { return GetAddress1Supplement(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address1Supplement = value;
                }
            }
        }

        public AddressType Address2Type
        {
            get { return GetAddress2Type(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2Type = value;
                }
            }
        }

        public string Address2Street
        {
            get { return GetAddress2Street(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2Street = value; 
                }
            }
        }

        public string Address2StreetNumber
        {
            get { return GetAddress2StreetNumber(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2StreetNumber = value;
                }
            }
        }

        public string Address2ZipCode
        {
            get
            {
                string result = GetAddress2ZipCode(PropertyType.Current);
                if (string.IsNullOrEmpty(result) || result.Length <= 1) { return ""; }
                return result;
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2ZipCode = value;
                }
            }
        }

        public string Address2City
        {
            get { return GetAddress2City(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2City = value;
                }
            }
        }

        public string Address2Country
        {
            get { return GetAddress2Country(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2Country = value;
                }
            }
        }

        public string Address2Phone
        {
            get { return GetAddress2Phone(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2Phone = value;
                }
            }
        }

        public string Address2Supplement
        {
            get { return GetAddress2Supplement(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Address2Supplement = value;
                }
            }
        }

        public string SalaryNumber
        {
            get
            {
                // Read from the stored slot without any change lookup; "0" when no slot exists.
                if (this.CurrentDataSet != null)
                {
                    return this.CurrentDataSet.SalaryNumber;
                }
                else { return "0"; }
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    // When Util.Assert returns true for the non-null check, "0" is stored instead
                    // of null.
                    if (Util.Assert(value != null)) {  value = "0"; }
                    this.m_Data[this.CurrentEmployeeMonth - 1].SalaryNumber = value;
                }
            }
        }

        public string EMail
        {
            get { return GetEMail(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].EMail = value;
                }
            }
        }
        #endregion Address

        /********************* PERSONNEL *********************/
        #region Personnel
        public string Nationality
        {
            get { return GetNationality(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Nationality = value;
                }
            }
        }

        public string SecondNationality
        {
            get
            {
                // This and several of the following personal fields read the stored slot directly,
                // without any change lookup. With no slot they give null, 0 or Male.
                return (this.CurrentDataSet != null ? this.CurrentDataSet.SecondNationality : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].SecondNationality = value;
                }
            }
        }

        public string Language
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.Language : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Language = value;
                }
            }
        }

        public int Children
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.Children : 0);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Children = value;
                }
            }
        }

        public DateTime? DateOfBirth
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.DateOfBirth : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].DateOfBirth = value;
                }
            }
        }

        public string CountryOfBirth
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.CountryOfBirth : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].CountryOfBirth = value;
                }
            }
        }

        public string BirthPlace
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.BirthPlace : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].BirthPlace = value;
                }
            }
        }

        public string BirthName
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.BirthName : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].BirthName = value;
                }
            }
        }

        public string FamilyStatus
        {
            get { return GetFamilyStatus(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();

                    this.m_Data[this.CurrentEmployeeMonth - 1].FamilyStatus = value;
                }
            }
        }

        public SexEnum Sex
        {
            get
            {
                return (this.CurrentDataSet != null ? this.CurrentDataSet.Sex : SexEnum.Male);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Sex = value;
                }
            }
        }
        #endregion Personnel

        /********************* BUSINESS CONTACT/NOTIFICATION *********************/
        #region Contact

        // Privatkontakt
        public string AddressMobil
        {
            // The getter resolves through contact data changes; the setter writes the
            // AddressMobile field of the month slot.
            get { return GetAddressMobile(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].AddressMobile = value;
                }
            }
        }

        public string EmergContact
        {
            get { return GetEmergContact(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].EmergContact = value;
                }
            }
        }

        public bool? OnlyEmerg
        {
            get
            {
                // Read from the slot directly. GetEmergOnly gives the change-aware value, with
                // null read as false.
                return (this.CurrentDataSet != null ? this.CurrentDataSet.OnlyEmerg : null);
            }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].OnlyEmerg = value;
                }
            }
        }

        // Geschäftskontakt
        public string Business1Phone
        {
            get { return GetBusiness1Phone(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Business1Phone = value;
                }
            }
        }

        public string Business2Phone
        {
            get { return GetBusiness2Phone(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].Business2Phone = value;
                }
            }
        }

        public string BusinessMobile
        {
            get { return GetBusinessMobile(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].BusinessMobile = value;
                }
            }
        }

        public string BusinessEMail
        {
            get { return GetBusinessEMail(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].BusinessEMail = value;
                }
            }
        }

        public bool LohnDirekt
        {
            get { return GetLohnDirekt(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].LohnDirekt = value;
                }
            }
        }
        public string LohnDirektPassword
        {
            get { return GetLohnDirektPassword(PropertyType.Current); }
            set
            {
                lock (this.m_Data)
                {
                    PrepareCurrentDataSet();
                    this.m_Data[this.CurrentEmployeeMonth - 1].LohnDirektPassword = value;
                }
            }
        }

        public string GetEmergContact(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "EmergContact");
        }

        public bool GetEmergOnly(PropertyType pt)
        {
            // A missing value reads as false.
            bool? value = (bool?)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "OnlyEmerg");
            return (value.HasValue ? value.Value : false);
        }

        public string GetBusiness1Phone(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "Business1Phone");
        }

        public string GetBusiness2Phone(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "Business2Phone");
        }

        public string GetAddressMobile(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "AddressMobile");
        }

        public string GetBusinessMobile(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "BusinessMobile");
        }

        public string GetBusinessEMail(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.ContactDataChange, "BusinessEMail");
        }

        public bool GetLohnDirekt(PropertyType pt)
        {
            // A missing value reads as false.
            return ((bool?)GetDataSetProperty(CurrentDataSet, pt, ChangeType.None, "LohnDirekt")).GetValueOrDefault();
        }
        public string GetLohnDirektPassword(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.None, "LohnDirektPassword");
        }
        #endregion Contact

        /********************* LOAD *********************/
        #region Load

        #region Title
        public string GetTitle(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Title");
        }
        #endregion
        #region Address

        public string GetFirstName(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "FirstName");
        }
        public string GetLastName(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "LastName");
        }

        public string GetAddress1State(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1State");
        }

        public string GetAddress1Street(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1Street");
        }

        public string GetAddress1StreetNumber(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1StreetNumber");
        }

        public string GetAddress1ZipCode(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1ZipCode");
        }

        public string GetAddress1City(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1City");
        }

        public string GetAddress1Country(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1Country");
        }

        public string GetAddress1Phone(PropertyType pt, bool old=true)
        {
            // old selects change type value 4, otherwise value 34. Address2Phone and EMail use the
            // same switch.
            return (string)GetDataSetProperty(CurrentDataSet, pt, (ChangeType)(old ? 4 : 34), "Address1Phone");
        }

        public string GetAddress1Supplement(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address1Supplement");
        }

        public AddressType GetAddress2Type(PropertyType pt)
        {
            // A missing value reads as the enum default, SecondaryResidence.
            return ((AddressType?)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2Type")).GetValueOrDefault();
        }

        public string GetAddress2Street(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2Street");
        }

        public string GetAddress2StreetNumber(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2StreetNumber");
        }

        public string GetAddress2ZipCode(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2ZipCode");
        }

        public string GetAddress2City(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2City");
        }

        public string GetAddress2Country(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2Country");
        }

        public string GetAddress2Phone(PropertyType pt, bool old=true)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, (ChangeType)(old ? 4 : 34), "Address2Phone");
        }

        public string GetAddress2Supplement(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.AddressChange, "Address2Supplement");
        }

        public string GetEMail(PropertyType pt, bool old=true)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, (ChangeType)(old ? 4 : 34), "EMail");
        }
        #endregion Address
        #region Personnel
        public string GetNationality(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.NationalityChange, "Nationality");
        }

        public string GetFamilyStatus(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentDataSet, pt, ChangeType.FamilyStatusChange, "FamilyStatus");
        }
        #endregion Personnel

        #region Working

        public string Department
        {
            get { return GetDepartment(PropertyType.Current); }
            set
            {
                // The working data setters follow the same slot pattern as the personal data, but
                // without a lock. PrepareCurrentBusinessRelevantDataSet creates the month slot,
                // then one field is written.
                PrepareCurrentBusinessRelevantDataSet();
                m_BusinessRelevantData[this.CurrentEmployeeMonth - 1].Department = value;
            }
        }

        public string JobTitle
        {
            get { return GetJobTitle(PropertyType.Current); }
            set
            {
                PrepareCurrentBusinessRelevantDataSet();
                m_BusinessRelevantData[this.CurrentEmployeeMonth - 1].JobTitle = value;
            }
        }

        public string CompanyNumber
        {
            get { return GetCompanyNumber(PropertyType.Current); }
            set
            {
                PrepareCurrentBusinessRelevantDataSet();
                m_BusinessRelevantData[this.CurrentEmployeeMonth - 1].CompanyNumber = value;
            }
        }

        public DateTime? Entrance
        {
            get { return GetEntrance(PropertyType.Current); }
            set
            {
                PrepareCurrentBusinessRelevantDataSet();
                m_BusinessRelevantData[this.CurrentEmployeeMonth - 1].Entrance = value;
            }
        }

        public DateTime EntranceNotNull
        {
            get
            {
                // An unknown entrance becomes DateTime(1,1,1), the earliest possible value, so a
                // test such as EntranceNotNull > day is false for every day.
                var result=GetEntrance(PropertyType.Current);
                if (result == null) { return new DateTime(1, 1, 1); }
                return result.GetValueOrDefault();
            }
        }

        public DateTime? Leave
        {
            get { return GetLeave(PropertyType.Current); }
            set
            {
                PrepareCurrentBusinessRelevantDataSet();
                m_BusinessRelevantData[this.CurrentEmployeeMonth - 1].Leave = value;
            }
        }

        public LinkedList<Condition> Conditions
        {
            get { return CurrentConditionsSet; }
            set
            {
                // Replaces the current month's condition list with the given items, in their
                // order.
                PrepareCurrentConditionsDataSet();
                m_Conditions[this.CurrentEmployeeMonth - 1].Clear();
                foreach (Condition x in value)
                {
                    m_Conditions[this.CurrentEmployeeMonth - 1].AddLast(x);
                }
            }
        }

        public Condition GetConditionAtDate(DateTime date)
        {
            // Returns the last condition in list order dated on or before the date, compared by
            // date only. If none qualifies, an empty new Condition comes back rather than null.
            // Null comes back only when there is no condition list at all.
            Condition result = new Condition();
            if (Conditions == null) { return null; }
            foreach (Condition test in this.Conditions)
            {
                if (test.Date.Date <= date.Date)
                {
                    result = test;
                }
            }
            return result;
        }

        public string GetDepartment(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentBusinessRelevantDataSet, pt, ChangeType.BusinessRelevantDataChange, "Department");
        }

        public string GetJobTitle(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentBusinessRelevantDataSet, pt, ChangeType.BusinessRelevantDataChange, "JobTitle");
        }

        public string GetCompanyNumber(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentBusinessRelevantDataSet, pt, ChangeType.BusinessRelevantDataChange, "CompanyNumber");
        }

        public DateTime? GetEntrance(PropertyType pt)
        {
            DateTime? result = null;
            try
            {
                if ((this.Conditions != null) && (this.Conditions.Count > 0))
                {
                    // Starts from the first condition's date. A stored or changed Entrance
                    // replaces it only when it is later than the last condition's date. Without
                    // conditions, the Entrance value is ignored and the result is null.
                    result = this.Conditions.First.Value.Date;
                }
                DateTime? xEntrance = (DateTime?)GetDataSetProperty(CurrentBusinessRelevantDataSet, pt, ChangeType.EntranceLeaveChange, "Entrance");
                if ((xEntrance != null) && (Conditions != null) && (Conditions.Count > 0))
                {
                    if (xEntrance.GetValueOrDefault().Date > Conditions.Last.Value.Date)
                    {
                        result = xEntrance;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception leaves the result as it was found so far.
            return result;
        }

        public DateTime? GetLeave(PropertyType pt)
        {
            DateTime? result = null;
            try
            {
                // When the last condition has MainGroup 11 or 12, Leave is that condition's date
                // for SubGroup 1 and the day before it otherwise. The stored value and changes are
                // consulted only when there is no such condition. A null Conditions list throws
                // here and ends in the catch, giving null.
                if (this.Conditions.Count > 0)
                {
                    if (this.Conditions.Last.Value.MainGroup == 11 || this.Conditions.Last.Value.MainGroup == 12)
                    {
                        if (this.Conditions.Last.Value.SubGroup == 1)
                        {
                            result = this.Conditions.Last.Value.Date;
                        }
                        else
                        {
                            result = this.Conditions.Last.Value.Date.AddDays(-1);
                        }
                    }
                }
                if (result == null)
                {
                    result = (DateTime?)GetDataSetProperty(CurrentBusinessRelevantDataSet, pt, ChangeType.EntranceLeaveChange, "Leave");
                }
            }
            catch (Exception)
            {
            }
            return result;
        }


        #endregion

        #region Insurance

        public string PersonGroupKey
        {
            get { return GetPersonGroupKey(PropertyType.Current); }
            set
            {
                PrepareCurrentInsuranceRelevantDataSet();
                m_InsuranceRelevantData[this.CurrentEmployeeMonth - 1].PersonGroupKey = value;
            }
        }

        public string GetPersonGroupKey(PropertyType pt)
        {
            // Looks up changes of type None before the stored value.
            return (string)GetDataSetProperty(CurrentInsuranceRelevantDataSet, pt, ChangeType.None, "PersonGroupKey");
        }

        public EmployeeType Type
        {
            get
            {
                // With no slot, a default struct with null strings and Number 0 is returned.
                if (this.CurrentSocialSecurityRelevantDataSet == null)
                {
                    return new EmployeeType();
                }
                return this.CurrentSocialSecurityRelevantDataSet.Type;
            }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].Type = value;
            }
        }

        public string HealthInsurance
        {
            get { return GetHealthInsurance(PropertyType.Current); }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].HealthInsurance = value;
            }
        }

        public string GetHealthInsurance(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentSocialSecurityRelevantDataSet, pt, ChangeType.HealthInsuranceChange, "HealthInsurance");
        }

        public Decimal? PrivateHealthInsuranceBonus
        {
            get { return GetPrivateHealthInsuranceBonus(PropertyType.Current); }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].PrivateHealthInsuranceBonus = value;
            }
        }

        public Decimal? PrivateNursingInsuranceBonus
        {
            get { return GetPrivateNursingInsuranceBonus(PropertyType.Current); }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].PrivateNursingInsuranceBonus = value;
            }
        }

        public Decimal? PrivateHealthInsuranceBasis
        {
            get { return GetPrivateHealthInsuranceBasis(PropertyType.Current); }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].PrivateHealthInsuranceBasis = value;
            }
        }

        public Decimal? PrivateNursingInsuranceBasis
        {
            get { return GetPrivateNursingInsuranceBasis(PropertyType.Current); }
            set
            {
                PrepareCurrentSocialSecurityRelevantDataSet();
                m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1].PrivateNursingInsuranceBasis = value;
            }
        }

        public Decimal? GetPrivateHealthInsuranceBonus(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentSocialSecurityRelevantDataSet, pt, ChangeType.PrivateInsuranceBonusChange, "PrivateHealthInsuranceBonus");
        }

        public Decimal? GetPrivateNursingInsuranceBonus(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentSocialSecurityRelevantDataSet, pt, ChangeType.PrivateInsuranceBonusChange, "PrivateNursingInsuranceBonus");
        }

        public Decimal? GetPrivateHealthInsuranceBasis(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentSocialSecurityRelevantDataSet, pt, ChangeType.PrivateInsuranceBonusChange, "PrivateHealthInsuranceBasis");
        }

        public Decimal? GetPrivateNursingInsuranceBasis(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentSocialSecurityRelevantDataSet, pt, ChangeType.PrivateInsuranceBonusChange, "PrivateNursingInsuranceBasis");
        }

        #endregion

        #region Taxcard

        public string TaxClass
        {
            get { return GetTaxClass(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].TaxClass = value;
            }
        }

        public Decimal? ChildrenExemption
        {
            get { return GetChildrenExemption(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].ChildrenExemption = value;
            }
        }

        public Decimal? MonthlyExemption
        {
            get { return GetMonthlyExemption(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].MonthlyExemption = value;
            }
        }

        public Decimal? YearlyExemption
        {
            get { return GetYearlyExemption(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].YearlyExemption = value;
            }
        }

        public Decimal? TaxCardFactor
        {
            get { return GetTaxCardFactor(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].Factor = value;
            }
        }

        public string Confession
        {
            get { return GetConfession(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].Confession = value;
            }
        }

        public string ConfessionSpouse
        {
            get { return GetConfessionSpouse(PropertyType.Current); }
            set
            {
                PrepareCurrentTaxCardDataSet();
                m_TaxCardData[this.CurrentEmployeeMonth - 1].ConfessionSpouse = value;
            }
        }

        public string GetTaxClass(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "TaxClass");
        }

        public Decimal? GetChildrenExemption(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "ChildrenExemption");
        }

        public Decimal? GetMonthlyExemption(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "MonthlyExemption");
        }

        public Decimal? GetYearlyExemption(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "YearlyExemption");
        }

        public Decimal? GetTaxCardFactor(PropertyType pt)
        {
            return (Decimal?)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "Factor");
        }

        public string GetConfession(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "Confession");
        }

        public string GetConfessionSpouse(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentTaxCardDataSet, pt, ChangeType.TaxCardChange, "ConfessionSpouse");
        }

        #endregion

        #region Miscellaneous

        public string SalaryPaymentText
        {
            get { return GetSalaryPaymentText(PropertyType.Current); }
            set
            {
                PrepareCurrentMiscellaneousDataSet();
                m_MiscellaneousData[this.CurrentEmployeeMonth - 1].SalaryPaymentText = value;
            }
        }

        public string GetSalaryPaymentText(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentMiscellaneousDataSet, pt, ChangeType.SalaryPaymentTextChange, "SalaryPaymentText");
        }

        public bool? SalaryPaymentTextIsRecurring
        {
            get { return GetSalaryPaymentTextIsRecurring(PropertyType.Current); }
            set
            {
                PrepareCurrentMiscellaneousDataSet();
                m_MiscellaneousData[this.CurrentEmployeeMonth - 1].SalaryPaymentTextIsRecurring = value;
            }
        }

        public bool? GetSalaryPaymentTextIsRecurring(PropertyType pt)
        {
            return (bool?)GetDataSetProperty(CurrentMiscellaneousDataSet, pt, ChangeType.SalaryPaymentTextChange, "SalaryPaymentTextIsRecurring");
        }

        public decimal VacationDaysPreviousYear
        {
            get
            {
                var workingTimeData = this.CurrentWorkingTimeDataSet;
                decimal takenAdjustment = decimal.Zero;
                // Adjusts last year's carried-over days by last year's active vacation changes in
                // any month. An added vacation lowers the carry-over, a removed one raises it, and
                // a days change adds old minus new. Example: PreviousYear 5, a VacationAddChange
                // of 2 and a VacationDaysChange from 2 to 1.5 give 5 − 2 + 0.5 = 3.5.
                foreach (KeyValuePair<int, LinkedList<Change>[]> kvp in this.m_Changes)
                {
                    if (Lohn24.Instance.CurrentYear - 1 != kvp.Key) { continue; } // Nur für letztes Jahr werden diese Änderungen interessieren
                    foreach (LinkedList<Change> yci in kvp.Value)
                    {
                        foreach (Change ch in yci)
                        {
                            if (!ch.IsActive) { continue; }
                            if (ch is VacationAddChange)
                            {
                                takenAdjustment -= ((VacationAddChange)ch).Days;
                            }
                            else if (ch is VacationRemoveChange)
                            {
                                takenAdjustment += ((VacationRemoveChange)ch).Days;
                            }
                            else if (ch is VacationDaysChange)// Neue änderung wo es noch Urlaubstage gibt im letzten Jahr
                            {
                                takenAdjustment = takenAdjustment + ((VacationDaysChange)ch).OldVacationDays - ((VacationDaysChange)ch).NewVacationDays;
                            }
                        }
                    }
                }

                return ((workingTimeData != null ? workingTimeData.PreviousYear : decimal.Zero) + takenAdjustment);
            }
            set
            {
                // The setter writes the working-time slot of the current month;
                // PrepareCurrentVacationDataSet creates it if it is missing.
                PrepareCurrentVacationDataSet();
                m_WorkingTimeData[this.CurrentEmployeeMonth - 1].PreviousYear = value;
            }
        }

        public Dictionary<DayOfWeek, int> HoursPerDaysLOHN
        {
            get
            {
                var workingTimeData = this.CurrentWorkingTimeDataSet;
                if (workingTimeData == null)
                {
                    return new Dictionary<DayOfWeek, int>();
                }
                // Returns the stored dictionary itself, which is null until set. Only a missing
                // slot yields a new empty dictionary.
                return workingTimeData.HoursPerDays;
            }
            set
            {
                PrepareCurrentVacationDataSet();
                m_WorkingTimeData[this.CurrentEmployeeMonth - 1].HoursPerDays = value;
            }
        }

        public decimal VacationDaysPerYear
        {
            get
            {
                var workingTimeData = this.CurrentWorkingTimeDataSet;
                if (workingTimeData == null)
                {
                    return decimal.Zero;
                }
                return workingTimeData.PerYear;
            }
            set
            {
                PrepareCurrentVacationDataSet();
                m_WorkingTimeData[this.CurrentEmployeeMonth - 1].PerYear = value;
            }
        }

        public bool MindLohnKeinePrüfung
        {
            get
            {
                var workingTimeData = this.CurrentWorkingTimeDataSet;
                if (workingTimeData == null)
                {
                    // Without working-time data, the check counts as switched off.
                    return true;
                }
                return workingTimeData.MindLohnKeinePrüfung;
            }
            set
            {
                PrepareCurrentVacationDataSet();
                m_WorkingTimeData[this.CurrentEmployeeMonth - 1].MindLohnKeinePrüfung = value;
            }
        }

        public decimal VacationDaysPerYearTotal
        {
            get
            {
                decimal result = this.VacationDaysPerYear;
                // Adds ExtraVacation for every month from January up to the viewed month. Example:
                // PerYear 24, 1 extra day in February and 0.5 in April, viewed month March → 25.
                for (int i = 0; i < this.CurrentEmployeeMonth; i++)
                {
                    if (this.m_MonthlyValuesData[i] != null)
                    {
                        result += this.m_MonthlyValuesData[i].ExtraVacation;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the amount of vacation days allowed
        /// </summary>
        public decimal VacationDaysAllowed
        {
            get
            {
                return this.VacationDaysPerYearTotal + this.VacationDaysPreviousYear;
            }
        }

        public decimal VacationDaysLeft
        {
            get
            {
                // Example: allowed 28.5, Taken 10, unsent 2 and planned 3 → 13.5 left.
                return this.VacationDaysAllowed - this.VacationDaysTakenTotal;
            }
        }

        public decimal VacationDaysTakenInMonth
        {
            get
            {
                var monthlyData = this.CurrentMonthlyValuesData;
                if (monthlyData == null)
                {
                    return decimal.Zero;
                }
                return monthlyData.TakenInMonth;
            }
            set
            {
                PrepareCurrentMonthlyValuesData();
                m_MonthlyValuesData[this.CurrentEmployeeMonth - 1].TakenInMonth = value;
            }
        }

        public decimal VacationDaysTaken
        {
            get
            {
                var monthlyData = this.CurrentMonthlyValuesData;
                if (monthlyData == null)
                {
                    return decimal.Zero;
                }
                return monthlyData.Taken;
            }
            set
            {
                PrepareCurrentMonthlyValuesData();
                m_MonthlyValuesData[this.CurrentEmployeeMonth - 1].Taken = value;
            }
        }

        public decimal VacationDaysExtra
        {
            get
            {
                var monthlyData = this.CurrentMonthlyValuesData;
                if (monthlyData == null)
                {
                    return decimal.Zero;
                }
                return monthlyData.ExtraVacation;
            }
            set
            {
                PrepareCurrentMonthlyValuesData();
                m_MonthlyValuesData[this.CurrentEmployeeMonth - 1].ExtraVacation = value;
            }
        }

        public decimal VacationDaysTakenTotal
        {
            get
            {
                var monthlyData = this.CurrentMonthlyValuesData;
                decimal taken = decimal.Zero;

                if (monthlyData != null)
                {
                    taken = monthlyData.Taken;
                }
                // The total is three parts: Taken from the viewed month's slot, current-year
                // changes up to the application's current month, and all planned vacation of the
                // current year.
                taken += this.VacationDaysUnsend;
                taken += this.VacationDaysPlaned;
                return taken;
            }
        }

        public decimal VacationDaysUnsend
        {
            get
            {
                decimal sum = decimal.Zero;
                foreach (KeyValuePair<int, LinkedList<Change>[]> kvp in this.m_Changes)
                {
                    if (Lohn24.Instance.CurrentYear != kvp.Key) { continue; } // Gibt keine neuen Changes für das jahr
                    foreach (LinkedList<Change> yci in kvp.Value)
                    {
                        foreach (Change ch in yci)
                        {
                            if (!ch.IsActive) { continue; }
                            // Only active changes of the application's current year count, up to
                            // Lohn24.Instance.CurrentMonth rather than CurrentEmployeeMonth.
                            // Additions add their days, removals subtract them, and a days change
                            // adds new minus old.
                            if (ch.Month > Lohn24.Instance.CurrentMonth) { continue; }
                            if (ch is VacationAddChange)
                            {
                                sum += ((VacationAddChange)ch).Days;
                            }
                            else if (ch is VacationRemoveChange)
                            {
                                sum -= ((VacationRemoveChange)ch).Days;
                            }
                            else if (ch is VacationDaysChange) // neuer urlaubstag
                            {
                                sum = sum - ((VacationDaysChange)ch).OldVacationDays + ((VacationDaysChange)ch).NewVacationDays;
                            }

                        }

                    }
                }
                return sum;
            }
        }

        public decimal VacationDaysPlaned
        {
            get
            {
                decimal sum = decimal.Zero;
                foreach (KeyValuePair<DateTime, Absence> absInList in this.m_AbsenceList)
                {
                    if (absInList.Value.Type == AbsenceType.VacationPlanned)
                    {
                        // Every planned vacation whose start key falls in the current year counts,
                        // whatever its month. An absence without a Value is skipped.
                        if (absInList.Key.Year == Lohn24.Instance.CurrentYear &&
                             !Util.Assert(absInList.Value.Value != null) && absInList.Value.Value != null)
                        {
                            sum += ((decimal)absInList.Value.Value);
                        }
                    }
                }
                return sum;
            }
        }

        public decimal VacationDaysPlanedMonthly
        {
            get
            {
                decimal sum = decimal.Zero;
                foreach (KeyValuePair<DateTime, Absence> absInList in this.m_AbsenceList)
                {
                    if (absInList.Value.Type == AbsenceType.VacationPlanned)
                    {
                        if (absInList.Key.Year == Lohn24.Instance.CurrentYear)
                        {
                            // Limited to planned vacation starting in or before the viewed month.
                            if (absInList.Key.Month <= CurrentEmployeeMonth &&
                                !Util.Assert(absInList.Value.Value != null) && absInList.Value.Value != null)
                            {
                                sum += ((decimal)absInList.Value.Value);
                            }
                        }
                    }
                }
                return sum;
            }
        }

        #endregion

        #region PaymentDate

        public string BankAccountNumber
        {
            get { return GetBankAccountNumber(PropertyType.Current); }
            set
            {
                // The payment setters use the same slot pattern on the current month's payment
                // data.
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankAccountNumber = value;
            }
        }

        public string BankCode
        {
            get { return GetBankCode(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankCode = value;
            }
        }
        public string BankName
        {
            get { return GetBankName(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankName = value;
            }
        }
        public string BankReceiver
        {
            get { return GetBankReceiver(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankReceiver = value;
            }
        }
        public string BankCity
        {
            get { return GetBankCity(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankCity = value;
            }
        }
        public string BankTransferReason
        {
            get { return GetBankTransferReason(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankTransferReason = value;
            }
        }

        public string BankIBAN
        {
            get { return GetBankIBAN(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankIBAN = value;
            }
        }

        public string BankBIC
        {
            get { return GetBankBIC(PropertyType.Current); }
            set
            {
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].BankBIC = value;
            }
        }

        public PaymentTypeEnum? PaymentTypeValue
        {
            get { return GetPaymentType(PropertyType.Current); }
            set
            {
                // A null value is ignored, so this setter never clears the payment type.
                if (Util.Assert(value.HasValue) || !value.HasValue) { return; }
                PreparePaymentDataSet();
                this.m_PaymentData[this.CurrentEmployeeMonth - 1].PaymentType = value.Value;
            }
        }

        public string GetBankAccountNumber(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankAccountNumber");
        }

        public string GetBankCode(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankCode");
        }

        public string GetBankName(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankName");
        }

        public string GetBankReceiver(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankReceiver");
        }

        public string GetBankCity(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankCity");
        }

        public string GetBankTransferReason(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankTransferReason");
        }

        public PaymentTypeEnum? GetPaymentType(PropertyType pt)
        {
            return (PaymentTypeEnum?)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "PaymentType");
        }

        public string GetBankIBAN(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankIBAN");
        }

        public string GetBankBIC(PropertyType pt)
        {
            return (string)GetDataSetProperty(CurrentPaymentDataSet, pt, ChangeType.PaymentDataChange, "BankBIC");
        }
        #endregion

        #endregion

        #endregion

        #region Working hours and vacation plan


        public decimal VacationDaysTagenTillDay(DateTime day)
        {
            // Always zero, whatever the day.
            return decimal.Zero;
        }

        /// <summary>
        /// A cache filled on first use from Lohn24.Instance.GetWorkingHours(ID).Keys; null means it
        /// is not loaded.
        /// </summary>
        private List<WorkingHours> m_WorkingHoursList;

        public void ResetWorkingHoursList()
        {
            m_WorkingHoursList = null;
        }

        public List<WorkingHours> WorkingHoursList
        {
            get
            {
                if (m_WorkingHoursList == null)
                {
                    m_WorkingHoursList = new List<WorkingHours>();
                    foreach (WorkingHours wh in Lohn24.Instance.GetWorkingHours(this.ID).Keys)
                    {
                        m_WorkingHoursList.Add(wh);
                    }
                }
                // Returns a copy, so callers that add or remove entries leave the cache alone.
                // AllWorkingHours returns the cache itself.
                return m_WorkingHoursList.ToList<WorkingHours>();
            }
        }

          public List<WorkingHours> AllWorkingHours
        {
            get
            {
                if (m_WorkingHoursList == null)
                {
                    m_WorkingHoursList = new List<WorkingHours>();
                    foreach (WorkingHours wh in Lohn24.Instance.GetWorkingHours(this.ID).Keys)
                    {
                        m_WorkingHoursList.Add(wh);
                    }
                }
                return m_WorkingHoursList;
            }
        }


        public void AddWorkingHour(WorkingHours wh)
        {
            // Adds to the cache itself. The cache must already be loaded through WorkingHoursList
            // or AllWorkingHours; after ResetWorkingHoursList it is null again.
            m_WorkingHoursList.Add(wh);
        }

        /// <summary>
        /// A cache loaded on first access from Lohn24.Instance.GetVacationPlan(ID).Keys;
        /// ResetVacationPlanList forces a reload.
        /// </summary>
        private List<VacationPlan> m_VacationPlanList;

        public void ResetVacationPlanList()
        {
            m_VacationPlanList = null;
        }

        public List<VacationPlan> VacationPlanList
        {
            get
            {
                if (m_VacationPlanList == null)
                {
                    m_VacationPlanList = new List<VacationPlan>();
                    foreach (VacationPlan vp in Lohn24.Instance.GetVacationPlan(this.ID).Keys)
                    {
                        m_VacationPlanList.Add(vp);
                    }
                }
                return m_VacationPlanList;
            }
        }

        public decimal GetCalculatedVacationDays(MergeableChange change)
        {
            return GetCalculatedVacationDays(change.StartDay, change.StartDayPart, change.EndDay, change.EndDayPart);
        }

        public decimal GetCalculatedVacationDays(Absence absence)
        {
            return GetCalculatedVacationDays(absence.StartDay, absence.StartDayPart, absence.EndDay, absence.EndDayPart);
        }

        /// <summary>
        /// Ermittelt wieviel urlaub für den Zeitraum genommen wird
        /// </summary>
        /// <param name="start">Datum start der Absence</param>
        /// <param name="startDayPart">0 geht über den ganzen tag oder nur der inhalt der datumvariabel übernehmen, oder 0.5</param>
        /// <param name="end">Datum ende der Absence</param>
        /// <param name="endDayPart">1 geht bis 24 uhr sonst 0.5</param>
        /// <returns>wieviel Urlaub verbraucht wird</returns>
        public decimal GetCalculatedVacationDays(DateTime start, decimal startDayPart, DateTime end, decimal endDayPart)
        {
            decimal result = decimal.Zero;

            // Reversed dates are swapped, but the day parts are not swapped with them.
            if (end < start)
            {
                DateTime tmp = end;
                end = start;
                start = tmp;
            }
            // A day in the span counts only when HasToWork is true, so days without working hours
            // and public holidays use no vacation. The first VacationPlan entry for the weekday
            // supplies the day's weight.
            for (int i = 0; i <= (end - start).TotalDays; i++)
            {
                if (this.HasToWork(start.AddDays(i)))
                {
                    foreach (VacationPlan vp in this.VacationPlanList)
                    {
                        if (vp.Weekday == start.AddDays(i).DayOfWeek)
                        {
                            // First day: weight × (1 − startDayPart). Single day: weight ×
                            // (endDayPart − startDayPart). Last day: weight × endDayPart. Days in
                            // between: the full weight. Example with weight 1 for every weekday:
                            // Wednesday at 0.5 to Friday at 1 gives 0.5 + 1 + 1 = 2.5, and one day
                            // from 0 to 0.5 gives 0.5.
                            if (i == 0)
                            {
                                if (end == start)
                                {
                                    result += vp.VacationDays * (1 - startDayPart - (1 - endDayPart));
                                    break;
                                }
                                else
                                {
                                    result += vp.VacationDays * (1 - startDayPart);
                                    break;
                                }
                            }
                            else if (i == (end - start).TotalDays)
                            {
                                result += vp.VacationDays * endDayPart;
                                break;
                            }
                            else
                            {
                                result += vp.VacationDays;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Recorded attendance per date. In GetAttendance, a day present here replaces the
        /// attendance derived from working hours.
        /// </summary>
        private Dictionary<DateTime, List<Attendance>> m_AttendanceDict = new Dictionary<DateTime, List<Attendance>>();

        public Dictionary<DateTime, List<Attendance>> AttendanceList
        {
            get
            {
                return m_AttendanceDict;
            }
            set
            {
                m_AttendanceDict = value;
            }
        }


        /// <summary>
        /// Absences keyed by start date plus floor(60 × StartDayPart) minutes. The scans in
        /// GetAbsences, AddAbsence and RemoveAbsence rely on this sorted order to stop early.
        /// </summary>
        private SortedList<DateTime, Absence> m_AbsenceList = new SortedList<DateTime, Absence>();

        public SortedList<DateTime, Absence> AbsenceList
        {
            get
            {
                return m_AbsenceList;
            }
            // Replacing the list swaps the whole collection that the absence methods work on.
            set
            {
                m_AbsenceList = value;
            }
        }

		private List<KSKTPartition> m_KSKTPartition;
		public List<KSKTPartition> KSKTPartition
		{
			get
			{
				return m_KSKTPartition;
			}
			set
			{
				m_KSKTPartition = value;
			}
		}

        /// <summary>
        /// Each data group has twelve month slots at index month − 1. A null slot means no data for
        /// that month and is resolved by the Current* properties.
        /// </summary>
        private readonly BusinessRelevantData[] m_BusinessRelevantData = new BusinessRelevantData[12];
        private readonly InsuranceRelevantData[] m_InsuranceRelevantData = new InsuranceRelevantData[12];
        private readonly LinkedList<Condition>[] m_Conditions = new LinkedList<Condition>[12];
        private LinkedList<SalaryDummy>[] m_Salaries = new LinkedList<SalaryDummy>[12];
        /// <summary>
        /// Changes per year, each year holding twelve month lists. AddChange fills it; the change
        /// lookups and the vacation sums read it.
        /// </summary>
        private readonly SortedDictionary<int, LinkedList<Change>[]> m_Changes = new SortedDictionary<int, LinkedList<Change>[]>();
        /// <summary>
        /// Attendance times per day, with each day's list created on first use by
        /// AddAttendanceTime.
        /// </summary>
        private readonly Dictionary<DateTime, LinkedList<AttendanceTime>> m_AttendanceTimeList = new Dictionary<DateTime, LinkedList<AttendanceTime>>();
        private readonly Dictionary<DateTime, LinkedList<DayAbsenceInfo>> m_DayAbsenceInfoList = new Dictionary<DateTime, LinkedList<DayAbsenceInfo>>();

        public LinkedList<SalaryDummy>[] Salaries
        {
            get { return m_Salaries; }
            set { m_Salaries = value; }
        }

        private string _personalPicture=null;
        public string PersonalPicture
        {
            get { return _personalPicture; }
            set { _personalPicture = value; }
        }
        // EmployeeData
        private readonly EmployeeData[] m_Data = new EmployeeData[12];
        /// <summary>
        /// Lock keys built from the year's digits and the month's digits; see IsLocked.
        /// </summary>
        private readonly List<int> m_LockedMonths = new List<int>();
        private readonly PaymentData[] m_PaymentData = new PaymentData[12]; // index is month of data..
        private readonly SocialSecurityRelevantData[] m_SocialSecurityRelevantData = new SocialSecurityRelevantData[12]; // index is month of data..
        private readonly TaxCardData[] m_TaxCardData = new TaxCardData[12]; // index is month of data..
        private readonly MiscellaneousData[] m_MiscellaneousData = new MiscellaneousData[12];
        private readonly WorkingTimeData[] m_WorkingTimeData = new WorkingTimeData[12];
        private readonly MonthlyValuesData[] m_MonthlyValuesData = new MonthlyValuesData[12];

        public Employee(int iYear)
        {
            // Only the salary lists are created here. The other month slots stay null until a
            // setter prepares them or loading fills them.
            Year = iYear;
            PayedHoursCreated = new Dictionary<string, int>();
            for (int i = 0; i < 12; i++)
            {
                this.m_Salaries[i] = new LinkedList<SalaryDummy>();
            }
        }

        public bool WeekOff;
       
        public bool PayedInHours;
        public bool HomeOffice;
        public Dictionary<string, int> PayedHoursCreated;

        /// <summary>
        /// Each Prepare method applies the same month check as the getters and creates an empty
        /// slot for the current month if it is missing. A setter must call it before indexing the
        /// array, whose slot would otherwise be null.
        /// </summary>
        private void PrepareCurrentDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_Data[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_Data[this.CurrentEmployeeMonth - 1] = new EmployeeData();
            }
        }

        private void PrepareCurrentConditionsDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_Conditions[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_Conditions[this.CurrentEmployeeMonth - 1] = new LinkedList<Condition>();
            }
        }

        private void PrepareCurrentBusinessRelevantDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_BusinessRelevantData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_BusinessRelevantData[this.CurrentEmployeeMonth - 1] = new BusinessRelevantData();
            }
        }

        private void PrepareCurrentInsuranceRelevantDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_InsuranceRelevantData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_InsuranceRelevantData[this.CurrentEmployeeMonth - 1] = new InsuranceRelevantData();
            }
        }

        private void PrepareCurrentSocialSecurityRelevantDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_SocialSecurityRelevantData[this.CurrentEmployeeMonth - 1] = new SocialSecurityRelevantData();
            }
        }

        private void PrepareCurrentTaxCardDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_TaxCardData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_TaxCardData[this.CurrentEmployeeMonth - 1] = new TaxCardData();
            }
        }

        private void PreparePaymentDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_PaymentData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_PaymentData[this.CurrentEmployeeMonth - 1] = new PaymentData();
            }
        }

        private void PrepareCurrentMiscellaneousDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_MiscellaneousData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_MiscellaneousData[this.CurrentEmployeeMonth - 1] = new MiscellaneousData();
            }
        }

        private void PrepareCurrentVacationDataSet()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_WorkingTimeData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_WorkingTimeData[this.CurrentEmployeeMonth - 1] = new WorkingTimeData();
            }
        }

        private void PrepareCurrentMonthlyValuesData()
        {
            if (Util.Assert((this.CurrentEmployeeMonth > 0) && (this.CurrentEmployeeMonth <= 12)))
            {
                this.CurrentEmployeeMonth = DateTime.Now.Month;
            }
            if (this.m_MonthlyValuesData[this.CurrentEmployeeMonth - 1] == null)
            {
                this.m_MonthlyValuesData[this.CurrentEmployeeMonth - 1] = new MonthlyValuesData();
            }
        }

        #endregion

        #region private

        internal IEnumerable<SalaryChange> GetCurrentPayments()
        {
            LinkedList<SalaryChange> result = new LinkedList<SalaryChange>();
            List<SalaryChange> usedChanges = new List<SalaryChange>();
            // First pass over this employee's changes for the viewed month. SalaryChanges with
            // PaymentID −1 are new payments and go straight into the result; the others belong to
            // existing payments.
            if (this.m_Changes.ContainsKey(Lohn24.Instance.CurrentYear))
            {
                foreach (Change ch in this.m_Changes[Lohn24.Instance.CurrentYear][this.CurrentEmployeeMonth - 1])
                {
                    if (ch is SalaryChange)
                    {
                        if (((SalaryChange)ch).PaymentID == -1)
                        {
                            result.AddLast((SalaryChange)ch);
                        }
                        else
                        {
                            usedChanges.Add((SalaryChange)ch);
                        }
                    }
                }
            }
            // Existing payments are added only when this employee's Year is the application's
            // current year.
            if (this.Year == Lohn24.Instance.CurrentYear)
            {
                foreach (SalaryDummy sal in this.Salaries[this.CurrentEmployeeMonth - 1])
                {
                    SalaryChange change = null;
                    // For each stored payment, the changes with the same PaymentID are checked:
                    // the first unsent match is used, otherwise the last match. Without any match,
                    // the stored payment itself is listed.
                    foreach (SalaryChange uc in usedChanges)
                    {
                        if (uc.PaymentID == sal.PaymentID)
                        {
                            change = uc;
                            if (!uc.SendDate.HasValue) { break; }
                        }
                    }
                    result.AddLast(change ?? sal);
                }
            }
            return result;
        }
        #endregion
    }
}
