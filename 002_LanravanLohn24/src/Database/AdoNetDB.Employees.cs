/*
 * Loads employee records and their payroll details from the per-year payroll databases and the
 * shared "lohn24" database, and finds archived payroll documents for a payment. GetEmployees reads
 * one row per person and month from the chosen year's database, folds rows with the same ID into
 * one Employee, then fills each employee from the other tables with the Load helpers on one shared
 * command. Attendance, absence and per-employee settings come from "lohn24" afterwards, and
 * predecessors and successors are linked last. Most readers first switch the global month through
 * Lohn24.Instance.SetCurrentMonth so that month-bound values land in the right month, and restore
 * the saved month before returning. GetFreeEmployees and GetNewEmployees build Employee objects in
 * the same way, from the FreeEmployee table and from unfinished new-employee change records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows.Forms;
using System.Data;
using System.IO;
using Lanravan.Lohn24.Changes;
using System.Xml.Serialization;

namespace Lanravan.Lohn24.Database
{
    public abstract partial class AdoNetDB : DatabaseBridge
    {
        /// <summary>
        /// Searches the available payroll years from the newest backwards and returns the salary
        /// number from the first year whose database holds this internal ID. For example, with
        /// years 2022, 2023 and 2024, an ID found only in 2023 queries 2024 first and then returns
        /// the 2023 value. If no year has the ID, the assertion fires and -1 is returned.
        /// </summary>
        public override long GetSalaryIDFromInternalID(int persID)
        {
            LinkedListNode<int> currYear = m_AvailableLohnYears.Last;
            while (currYear != null)
            {
                // The overload returns -1 when the year's database has no row for this ID, which
                // moves the search to the previous year.
                long val = GetSalaryIDFromInternalID(persID, currYear.Value);
                if (val != -1)
                    return val;

                currYear = currYear.Previous;
            }
            Util.Assert(false);
            return -1;
        }

        /// <summary>
        /// Reads the Lohnnummer of one internal ID from a single year's payroll database. It
        /// returns -1 when there is no matching row. Only the first row read is used.
        /// </summary>
        long GetSalaryIDFromInternalID(int persID, int dbYear)
        {
            long salaryID = -1;
            // The connection comes from OpenLohnConnection and is not disposed here. Only the
            // command and the reader are wrapped in using blocks.
            DbConnection m_conLohn = OpenLohnConnection(dbYear);
            using (DbCommand cmd = GetNewCommandObject())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = m_conLohn;

                if (Util.Assert(cmd.Connection != null))
                    return salaryID;

                cmd.CommandText = "SELECT Lohnnummer FROM Angaben_zur_Person WHERE ID = " + persID.ToString();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                        salaryID = Convert.ToInt64(GetString(reader, 0));

                    reader.Close();
                }
            }
            return salaryID;
        }

        /// <summary>
        /// Finds the archived files that belong to one payment. It first collects the archive file
        /// names from ArchivDokumente in the payment year's database, then matches them against
        /// files in the archive folder for that year. It returns null for a null payment or when no
        /// archive row matches. It returns an empty array when rows match but no files exist.
        /// </summary>
        public override string[] GetDocumentsForPayment(Payment payment)
        {
            if (payment == null)
                return null;

            List<string> archivNo = new List<string>();

            // Document type 0 with an empty parent is the default for receivers that are not
            // assistants, employees or workers.
            int docuType = 0;
            string parent = "";
            string month = payment.Month.ToString("00");
            // Month and two-digit year are joined month first. For example, March 2024 gives "03"
            // + "24" = "0324", the format compared against aus_MonatJahr.
            string yearMonth = month + (payment.Year % 100).ToString("00");
            if (payment.ReceiverTypeValue == Payment.ReceiverType.Assistend || payment.ReceiverTypeValue == Payment.ReceiverType.Employed || payment.ReceiverTypeValue == Payment.ReceiverType.Worker)
            {
                docuType = 1;
                // The parent key embeds the person's salary number for the payment year. For
                // example, salary number 1234 gives "2.1234.2.1". If that year has no row for the
                // receiver, the lookup returns -1 and the key becomes "2.-1.2.1".
                parent = "2." + GetSalaryIDFromInternalID(payment.ReceiverID, payment.Year) + ".2.1";
            }

            DbConnection conLohn = OpenLohnConnection(payment.Year);
            using (DbCommand cmdLohn = GetNewCommandObject())
            {
                cmdLohn.CommandType = System.Data.CommandType.Text;
                cmdLohn.Connection = conLohn;

                if (Util.Assert(cmdLohn.Connection != null))
                    return null;

                cmdLohn.CommandText = "SELECT Filename FROM ArchivDokumente WHERE Dokumenttyp = " + docuType + " AND Parent = '" + parent + "' AND aus_MonatJahr='" + yearMonth + "'";

                using (DbDataReader reader = cmdLohn.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        archivNo.Add(GetString(reader, 0));
                    }
                    reader.Close();
                }
            }

            if (archivNo.Count == 0)
                return null;

            List<string> returnPath = new List<string>();

            foreach (string curArchivNo in archivNo)
            {
                // The archive folder is the archive root with the payment year appended, for
                // example ArchivPath + "2024".
                string archivDir = Lohn24.Instance.ArchivPath + payment.Year;
                if (Directory.Exists(archivDir))
                    returnPath.AddRange(Util.GetFiles(archivDir, curArchivNo + "-???.*"));
            }

            string[] retArr = new string[returnPath.Count];
            returnPath.CopyTo(retArr);
            return retArr;
        }

        /// <summary>
        /// Convenience overload with no progress worker, so this load cannot be cancelled.
        /// </summary>
        public override List<Employee> GetEmployees(int year, out DateTime? version)
        {
            return GetEmployees(year, out version, null);
        }

        /// <summary>
        /// Builds the employee list for a year. Stage one reads person rows, stage two loads
        /// payroll details per employee, stage three loads attendance data from "lohn24", and stage
        /// four links predecessors. On cancellation it returns null and sets version to the current
        /// time. On success version is the time of the last attendance change. The global current
        /// month is changed during loading and is restored in the finally block on every exit path.
        /// </summary>
        public override List<Employee> GetEmployees(int year, out DateTime? version, BackgroundWorker worker)
        {
            // These save the global month and year so that the finally block can restore them
            // after the per-row SetCurrentMonth calls.
            int lastMonth = Lohn24.Instance.CurrentMonth;
            int realYear = Lohn24.Instance.CurrentYear;
            List<Employee> newEmployees = new List<Employee>();

            int dbYear = year;

            try
            {
            using (DbCommand cmdEmployee = GetNewCommandObject())
            {
                // get latest, available database year
                if (dbYear >= this.LastAvailableYear)
                    dbYear = this.LastAvailableYear;
                else
                {
                    // Takes the first available year at or after the requested one. For example,
                    // with the list 2021, 2023, 2024 and a request for 2022, the loop stops at
                    // 2023.
                    LinkedListNode<int> curYear = m_AvailableLohnYears.First;
                    for (; curYear != null; curYear = curYear.Next)
                    {
                        if (curYear.Value >= dbYear)
                            break;
                    }

                    // If no node is reached, the last available year is used.
                    if (curYear == null)
                        curYear = m_AvailableLohnYears.Last;

                    dbYear = curYear.Value;
                }

                DbConnection conLohn = OpenLohnConnection(dbYear);

                // Both column checks decide which optional column groups are appended to the
                // SELECT. The reading code below must consume columns in exactly the same order,
                // because it indexes them with a running counter.
                bool IsOnlyEmergColumnAvailable = CheckIfColumnExits("Angaben_zur_Person", "EmergencyContact", conLohn, "lohn" + dbYear.ToString());
                bool IsLohndirektColumnAvailable = CheckIfColumnExits("Angaben_zur_Person", "Lohndirekt", conLohn, "lohn" + dbYear.ToString());

                cmdEmployee.Connection = conLohn;
                cmdEmployee.CommandType = System.Data.CommandType.Text;
                cmdEmployee.CommandText = "SELECT ID, Monat, ID_vorher, Anzahl_Kinder, Email, Familienstand, Geburtsdatum, Geburtsland, Geburtsname, Geburtsort, Geschlecht, Lohnnummer, Name, Nationalit_t, Sprache, Titel, Vorname, weitere_Nationalit_t, Wohnsitz_Bundesland, Wohnsitz_Hausnummer, Wohnsitz_LK, Wohnsitz_Ort, Wohnsitz_PLZ, Wohnsitz_Stra_e, Wohnsitz_Telefon, Wohnsitz_Zusatz, Wohnsitz2_Art, Wohnsitz2_Hausnummer, Wohnsitz2_LK, Wohnsitz2_Ort, Wohnsitz2_PLZ, Wohnsitz2_Stra_e, Wohnsitz2_Telefon, Wohnsitz2_Zusatz" +
                    (IsOnlyEmergColumnAvailable ? ",Wohnsitz_Telefon, Wohnsitz_Telefon2, Wohnsitz_Handy, Email, EmergencyContact, ContactUse, Office_TelExtern, Office_TelIntern, Office_Handy, Office_Email" : "") +
                    (IsLohndirektColumnAvailable ? ",Lohndirekt, Lohndirekt_Passwort" : "") +
                    " FROM Angaben_zur_Person ORDER BY ID";

                using (DbDataReader reader = cmdEmployee.ExecuteReader())
                {
                    // Holds the employee built from the previous row. A following row with the
                    // same ID updates this object instead of creating a new one.
                    Employee lastEmployee = null;
                    while (reader.Read())
                    {
                        if (worker != null && worker.CancellationPending)
                        {
                            version = DateTime.Now;
                            return null;
                        }

                        int column = 0;

                        int personID = GetInt32(reader, column++);
                        Employee newEmployee;
                        if (lastEmployee != null && lastEmployee.ID == personID)
                        {
                            newEmployee = lastEmployee;
                        }
                        else
                        {
                            newEmployee = new Employee(dbYear);
                            newEmployee.ID = personID;
                        }
                        // IsLoading stays true until stage four, across all Load helpers.
                        newEmployee.IsLoading = true;
                        int month = GetInt32(reader, column++);
                        // Switches the global month to this row's month before any value is
                        // assigned, so each month row writes into its own month. The month is
                        // later restored from lastMonth and realYear.
                        Lohn24.Instance.SetCurrentMonth(year, month, true);
                        newEmployee.CurrentEmployeeMonth = month;
                        newEmployee.PreviousID = GetInt32(reader, column++);
                        newEmployee.Children = GetInt32(reader, column++);
                        newEmployee.EMail = GetString(reader, column++);
                        newEmployee.FamilyStatus = GetString(reader, column++);
                        newEmployee.DateOfBirth = GetDateTimeNull(reader, column++);
                        newEmployee.CountryOfBirth = GetString(reader, column++);
                        newEmployee.BirthName = GetString(reader, column++);
                        newEmployee.BirthPlace = GetString(reader, column++);
                        string strSex = GetString(reader, column++);
                        // Single-letter sex codes map to the enum. Any other value, including an
                        // empty one, becomes Unknown.
                        switch (strSex)
                        {
                            case "W": newEmployee.Sex = Employee.SexEnum.Female; break;
                            case "M": newEmployee.Sex = Employee.SexEnum.Male; break;
                            case "D": newEmployee.Sex = Employee.SexEnum.Miscellaneous; break;
                            default: newEmployee.Sex = Employee.SexEnum.Unknown; break;
                        }

                        newEmployee.SalaryNumber = GetString(reader, column++);
                        newEmployee.LastName = GetString(reader, column++);
                        newEmployee.Nationality = GetString(reader, column++);
                        newEmployee.Language = GetString(reader, column++);
                        newEmployee.Title = GetString(reader, column++);
                        newEmployee.FirstName = GetString(reader, column++);
                        newEmployee.SecondNationality = GetString(reader, column++);
                        newEmployee.Address1State = GetString(reader, column++);
                        newEmployee.Address1StreetNumber = GetString(reader, column++);
                        newEmployee.Address1Country = GetString(reader, column++);
                        newEmployee.Address1City = GetString(reader, column++);
                        newEmployee.Address1ZipCode = GetString(reader, column++);
                        newEmployee.Address1Street = GetString(reader, column++);
                        newEmployee.Address1Phone = GetString(reader, column++);
                        newEmployee.Address1Supplement = GetString(reader, column++);

                        if (worker != null && worker.CancellationPending)
                        {
                            version = DateTime.Now;
                            return null;
                        }

                        // A NULL address type defaults to SecondaryResidence. Other values are
                        // cast directly to the enum.
                        int? secType = GetInt32Null(reader, column++);
                        if (secType.HasValue)
                            newEmployee.Address2Type = (Employee.AddressType)secType.Value;
                        else
                            newEmployee.Address2Type = Employee.AddressType.SecondaryResidence;

                        newEmployee.Address2StreetNumber = GetString(reader, column++);
                        newEmployee.Address2Country = GetString(reader, column++);
                        newEmployee.Address2City = GetString(reader, column++);
                        newEmployee.Address2ZipCode = GetString(reader, column++);
                        newEmployee.Address2Street = GetString(reader, column++);
                        newEmployee.Address2Phone = GetString(reader, column++);
                        newEmployee.Address2Supplement = GetString(reader, column++);

                        // The optional contact block repeats Wohnsitz_Telefon and Email and then
                        // reads Wohnsitz_Telefon2. Address1Phone and EMail are therefore assigned
                        // again, and Address2Phone is replaced with Wohnsitz_Telefon2.
                        if (IsOnlyEmergColumnAvailable)
                        {
                            newEmployee.Address1Phone = GetString(reader, column++);
                            newEmployee.Address2Phone = GetString(reader, column++);
                            newEmployee.AddressMobil = GetString(reader, column++);
                            newEmployee.EMail = GetString(reader, column++);
                            newEmployee.EmergContact = GetString(reader, column++);
                            // ContactUse counts as true only when it equals 1.
                            newEmployee.OnlyEmerg = GetInt32(reader, column++) == 1;
                            newEmployee.Business1Phone = GetString(reader, column++);
                            newEmployee.Business2Phone = GetString(reader, column++);
                            newEmployee.BusinessMobile = GetString(reader, column++);
                            newEmployee.BusinessEMail = GetString(reader, column++);
                        }

                        if (IsLohndirektColumnAvailable)
                        {
                            // A NULL Lohndirekt value is treated as false.
                            newEmployee.LohnDirekt = GetBoolNull(reader, column++) ?? false;
                            newEmployee.LohnDirektPassword = GetString(reader, column++);
                        }

                        // The picture is looked up in DocumentPath\Bilder first. The archive's
                        // Bilder folder is tried only when the first folder does not exist. The
                        // first file returned is taken.
                        if (Directory.Exists(Lohn24.DocumentPath + "Bilder\\"))
                        {
                            // int.Parse drops leading zeros, so salary number "00123" searches for
                            // "123.*". A salary number that is not numeric makes int.Parse throw,
                            // and the method then leaves through the finally block.
                            foreach (string file in Directory.GetFiles(Lohn24.DocumentPath + "Bilder\\", int.Parse(newEmployee.SalaryNumber) + ".*"))
                            {
                                newEmployee.PersonalPicture = file;
                                break;
                            }
                        }
                        else if (Directory.Exists(Lohn24.Instance.ArchivPath + "Bilder\\"))
                        {
                            foreach (string file in Directory.GetFiles(Lohn24.Instance.ArchivPath + "Bilder\\", int.Parse(newEmployee.SalaryNumber) + ".*"))
                            {
                                newEmployee.PersonalPicture = file;
                                break;
                            }
                        }

                        if (worker != null && worker.CancellationPending)
                        {
                            version = DateTime.Now;
                            return null;
                        }

                        // Only the first row of each person adds the object to the list. Later
                        // rows for the same ID only update it.
                        if (newEmployee != lastEmployee)
                            newEmployees.Add(newEmployee);
                        lastEmployee = newEmployee;
                    }
                }

                CheckIfColumnExits("Zustand", "Geloescht", conLohn, "lohn" + dbYear.ToString());
                bool IsMindLohnCheckColumnAvailable = CheckIfColumnExits("Arbeitszeitkonto", "MindLohn_KeinePruefung", conLohn, "lohn" + dbYear.ToString());

                // Stage two uses one command object for every loader. Each loader replaces
                // CommandText before it runs.
                using (DbCommand cmd = GetNewCommandObject())
                {
                    foreach (Employee newEmployee in newEmployees)
                    {
                        // An exception in one loader skips the remaining loaders for that employee
                        // only. The loop then continues with the next employee.
                        try
                        {
                            cmd.Connection = conLohn;
                            cmd.CommandType = System.Data.CommandType.Text;

                            LoadBusinessRelevantData(newEmployee, cmd);
                            LoadConditions(newEmployee, cmd, dbYear);
                            LoadSocialSecurityRelevantData(newEmployee, cmd);
                            LoadLockedMonth(newEmployee, cmd, dbYear);
                            LoadKSKT(newEmployee, cmd);
                            LoadTaxCards(newEmployee, cmd);
                            LoadVacationData(newEmployee, cmd, dbYear);
                            LoadSalaries(newEmployee, cmd);
                            LoadInsuranceRelevantData(newEmployee, cmd);
                            // The lock serialises LoadPaymentData across all callers that share
                            // this instance.
                            lock (payMentLockCheckForColumn)
                            {
                                LoadPaymentData(newEmployee, cmd, dbYear);
                            }
                            LoadMiscellaneousData(newEmployee, cmd);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Stage three uses the shared "lohn24" database and the requested year, not the
                // resolved database year. This connection, unlike the payroll one, is disposed
                // when the block ends.
                using (DbConnection conLohn24 = OpenConnection("lohn24"))
                {
                    using (DbCommand cmd2 = GetNewCommandObject())
                    {
                        cmd2.Connection = conLohn24;
                        cmd2.CommandType = System.Data.CommandType.Text;
                        foreach (Employee newEmployee in newEmployees)
                        {
                            try
                            {
                                LoadAttendancies(newEmployee, year, cmd2);
                                LoadAbsence(newEmployee, year, cmd2);
                                LoadEmployeeSettings(newEmployee, conLohn24);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // Restores the global month saved on entry; it is restored again on every exit,
                // including cancellation and errors.
                Lohn24.Instance.SetCurrentMonth(realYear, lastMonth, true);

                // Stage four clears IsLoading and links each employee with a PreviousID other than
                // -1 to the employee whose ID matches, in both directions. The nested search is
                // quadratic in the list size and can be cancelled between comparisons.
                foreach (Employee newEmployee in newEmployees)
                {
                    newEmployee.IsLoading = false;
                    if (newEmployee.PreviousID != -1)
                    {
                        foreach (Employee emp in newEmployees)
                        {
                            if (worker != null && worker.CancellationPending)
                            {
                                version = DateTime.Now;
                                return null;
                            }

                            if (newEmployee.PreviousID == emp.ID)
                            {
                                newEmployee.PreviousEmployee = emp;
                                emp.LaterEmployee = newEmployee;
                                break;
                            }
                        }
                    }
                }
                string who;
                // The version returned to the caller is the time of the last attendance change,
                // not the time of this read.
                GetLastChangeMade(out version, out who, DbWatchType.Attendance);
                return newEmployees;
            }
            }
            finally
            {
                // Runs on every exit path, including the cancellation returns and exceptions, so
                // the global month never stays on the last row's month.
                Lohn24.Instance.SetCurrentMonth(realYear, lastMonth, true);
            }
        }

        /// <summary>
        /// Applies the EmployeeSettings row of one employee from the "lohn24" database. NULL flags
        /// become false. Columns are read by fixed position, with HomeOffice at index 3 read before
        /// PayedHoursCreated at index 2.
        /// </summary>
        void LoadEmployeeSettings(Employee newEmployee, DbConnection conLohn24)
        {
            using (DbCommand cmd = GetNewCommandObject())
            {
                cmd.Connection = conLohn24;
                cmd.CommandText = "SELECT DayOff, PayedInHours, PayedHoursCreated, HomeOffice FROM EmployeeSettings WHERE ID='" + newEmployee.ID.ToString() + "'";
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        newEmployee.WeekOff = GetBoolNull(reader, 0) ?? false;
                        newEmployee.PayedInHours = GetBoolNull(reader, 1) ?? false;
                        newEmployee.HomeOffice = GetBoolNull(reader, 3) ?? false;
                        string strPayedHoursCreated = GetStringNull(reader, 2);
                        if (!string.IsNullOrWhiteSpace(strPayedHoursCreated))
                        {
                            // PayedHoursCreated packs entries split by "&$|", and each entry holds
                            // a key and a count split by "|$&". For example, "A|$&5&$|B|$&3" adds
                            // A→5 and B→3. The count must parse as an Int32, or Convert.ToInt32
                            // throws.
                            foreach (string curHourData in strPayedHoursCreated.Split(new string[] { "&$|" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                string[] curHrData = curHourData.Split(new string[] { "|$&" }, StringSplitOptions.RemoveEmptyEntries);
                                newEmployee.PayedHoursCreated.Add(curHrData[0], Convert.ToInt32(curHrData[1]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds employees from the FreeEmployee table in "lohn24". Each one gets a "Beschäftigt"
        /// condition dated at the entrance and a fixed type of 0 / "Freier Mitarbeiter".
        /// Attendance, absence and settings are loaded for the saved current year. The global month
        /// is switched per row and restored before returning.
        /// </summary>
        public override List<Employee> GetFreeEmployees()
        {
            int savedMonth = Lohn24.Instance.CurrentMonth;
            int savedYear = Lohn24.Instance.CurrentYear;
            List<Employee> freeEmployees = new List<Employee>();
            using (DbCommand cmdEmployee = GetNewCommandObject())
            {
                using (DbConnection conLanravan = OpenConnection("lohn24"))
                {
                    cmdEmployee.Connection = conLanravan;
                    cmdEmployee.CommandType = System.Data.CommandType.Text;


                    cmdEmployee.CommandText = "SELECT AdsFrom, ID, Lohnnummer, FirstName, LastName, Nationality, Title, Sex, " +
                        "AddressStreet, AddressStreetNumber, AddressSupplement," +
                        "AddressCity, AddressZipCode, AddressState, AddressCountry, " +
                        "Phone1, Mobile, EMail, OnlyEmerg, BusinessPhone1, BusinessPhone2, BusinessMobile," +
                        "BusinessEMail, Department FROM FreeEmployee";

                    using (DbDataReader reader = cmdEmployee.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int column = 0;

                            // A NULL AdsFrom becomes 1 January of the current year. This date
                            // decides both the Employee year and the global month set for the row.
                            DateTime? beginDate = GetDateTimeNull(reader, column++);
                            if (!beginDate.HasValue)
                                beginDate = new DateTime(DateTime.Now.Year, 1, 1);

                            Employee newEmployee = new Employee(beginDate.Value.Year);
                            Lohn24.Instance.SetCurrentMonth(beginDate.Value.Year, beginDate.Value.Month, true);
                            newEmployee.Entrance = beginDate;
                            newEmployee.IsFreeEmployee = true;
                            newEmployee.ID = GetInt32(reader, column++);
                            newEmployee.SalaryNumber = GetString(reader, column++);
                            newEmployee.FirstName = GetString(reader, column++);
                            newEmployee.LastName = GetString(reader, column++);
                            newEmployee.Nationality = GetString(reader, column++);
                            newEmployee.Title = GetString(reader, column++);
                            string strSex = GetString(reader, column++);
                            switch (strSex)
                            {
                                case "W": newEmployee.Sex = Employee.SexEnum.Female; break;
                                case "M": newEmployee.Sex = Employee.SexEnum.Male; break;
                                case "D": newEmployee.Sex = Employee.SexEnum.Miscellaneous; break;
                                default: newEmployee.Sex = Employee.SexEnum.Unknown; break;
                            }
                            newEmployee.Address1Street = GetString(reader, column++);
                            newEmployee.Address1StreetNumber = GetString(reader, column++);
                            newEmployee.Address1Supplement = GetString(reader, column++);
                            newEmployee.Address1City = GetString(reader, column++);
                            newEmployee.Address1ZipCode = GetString(reader, column++);
                            newEmployee.Address1State = GetString(reader, column++);
                            newEmployee.Address1Country = GetString(reader, column++);
                            newEmployee.Address1Phone = GetString(reader, column++);
                            newEmployee.AddressMobil = GetString(reader, column++);
                            newEmployee.EMail = GetString(reader, column++);
                            // OnlyEmerg counts as true only when the stored value equals 1.
                            newEmployee.OnlyEmerg = GetInt32(reader, column++) == 1;
                            newEmployee.Business1Phone = GetString(reader, column++);
                            newEmployee.Business2Phone = GetString(reader, column++);
                            newEmployee.BusinessMobile = GetString(reader, column++);
                            newEmployee.BusinessEMail = GetString(reader, column++);
                            newEmployee.Department = GetString(reader, column++);

                            // The minimum-wage check flag is always set to true for free
                            // employees.
                            newEmployee.MindLohnKeinePrüfung = true;

                            using (DbCommand cmd = GetNewCommandObject())
                            {
                                cmd.Connection = conLanravan;
                                cmd.CommandType = System.Data.CommandType.Text;

                                // The requested year is the year that was current on entry, not
                                // the entrance year, because the global month was switched just
                                // above.
                                LoadAttendancies(newEmployee, savedYear, cmd);
                                LoadAbsence(newEmployee, savedYear, cmd);
                                LoadEmployeeSettings(newEmployee, conLanravan);
                            }

                            LinkedList<Employee.Condition> conditions = new LinkedList<Employee.Condition>();
                            conditions.AddFirst(GetCondition("Beschäftigt"));
                            if (newEmployee.Entrance.HasValue)
                                conditions.First.Value.Date = newEmployee.Entrance.Value;
                            newEmployee.Conditions = conditions;

                            Employee.EmployeeType newType = new Employee.EmployeeType();
                            newType.Number = 0;
                            newType.Status = "Freier Mitarbeiter";
                            newType.StatusDescription = "Freier Mitarbeiter";
                            newType.Key = "";
                            newType.Description = "Freier Mitarbeiter";
                            newEmployee.Type = newType;

                            freeEmployees.Add(newEmployee);
                        }
                    }
                }
            }
            Lohn24.Instance.SetCurrentMonth(savedYear, savedMonth, true);
            return freeEmployees;
        }

        /// <summary>
        /// Builds temporary employees from new-employee change records that have no DoneDate yet.
        /// Each one is filled from the change fields and from form values stored as XML, then gets
        /// attendance, absence and settings from "lohn24". The global month is restored at the end,
        /// but not in a finally block. The version is overwritten with the time of the last
        /// attendance change.
        /// </summary>
        public override List<Employee> GetNewEmployees(int year, out DateTime? version)
        {
            List<Employee> newEmployees = new List<Employee>();

            int tmpYear;
            bool wasChecked = false;

            int lastMonth = Lohn24.Instance.CurrentMonth;
            int realYear = Lohn24.Instance.CurrentYear;
            string who;
            DateTime? DoneDateTmp = null;

            tmpYear = year;

            DateTime? DoneDate_Start = null, DoneDate_End = null;
            List<Lanravan.Lohn24.Changes.ChangeType> list = new List<Lanravan.Lohn24.Changes.ChangeType>();
            list.Add(Changes.ChangeType.NewEmployeeChange);

            foreach (Lanravan.Lohn24.Changes.Change saveChange in GetChanges(wasChecked, tmpYear, DoneDate_Start, DoneDate_End, list, null, out version, false))
            {
                if (saveChange.Month <= Lohn24.Instance.CurrentMonth)
                {
                    DoneDateTmp = saveChange.DoneDate;
                    // A missing DoneDate marks a change that has not been completed yet. Completed
                    // changes are skipped.
                    if (!DoneDateTmp.HasValue) // NewEmployee
                    {
                        Lanravan.Lohn24.Changes.NewEmployeeChange newEmployeeChange = saveChange as Lanravan.Lohn24.Changes.NewEmployeeChange;
                        string strSave = newEmployeeChange.SavedXML;
                        if (!String.IsNullOrWhiteSpace(strSave))
                        {
                            // create new employee
                            TextReader reader = new StringReader(strSave);
                            XmlSerializer serializer = new XmlSerializer(typeof(List<NewEmployeeXMLHelper>));
                            // The XML is a list of helper entries keyed by form control names. The
                            // GetDateTime, GetBoolean, GetString and GetDecimal lookups below read
                            // them by those names.
                            List<NewEmployeeXMLHelper> XMLData = (List<NewEmployeeXMLHelper>)serializer.Deserialize(reader);

                            DateTime? saveEntrance = XMLData.GetDateTime("textBoxEntrance");
                            // The month is taken from the stored entrance date. Without one, it
                            // falls back to the first day of the month the change was created.
                            DateTime curMonth = saveEntrance != null ? saveEntrance.Value : new DateTime(newEmployeeChange.CreationDate.Year, newEmployeeChange.CreationDate.Month, 1);
                            Lohn24.Instance.SetCurrentMonth(curMonth.Year, curMonth.Month, true);

                            Employee newEmployee = new Employee(year);
                            newEmployee.IsLoading = true;
                            newEmployee.CurrentEmployeeMonth = curMonth.Month;
                            newEmployee.IsTempEmployee = true;

                            newEmployee.Type = new Employee.EmployeeType() { Status = "Angestellter", Description = "Angestellter", StatusDescription = "Angestellter" };

                            // The ID is the change ID negated. For example, change 17 gives
                            // employee ID -17.
                            newEmployee.ID = -newEmployeeChange.ID;
                            newEmployee.SalaryNumber = newEmployeeChange.SalaryID.ToString();
                            newEmployee.FirstName = newEmployeeChange.FirstName;
                            newEmployee.LastName = newEmployeeChange.Name;
                            LinkedList<Employee.Condition> conditions = new LinkedList<Employee.Condition>();
                            conditions.AddLast(GetCondition("Beschäftigt"));
                            newEmployee.Conditions = conditions;

                            // The radio buttons are checked in the order male, female,
                            // miscellaneous. The first one set wins, and with none set the sex is
                            // Unknown.
                            newEmployee.Sex = XMLData.GetBoolean("radioButtonMale") ? Employee.SexEnum.Male : (XMLData.GetBoolean("radioButtonFemale") ? Employee.SexEnum.Female : (XMLData.GetBoolean("radioButtonMiscellaneous") ? Employee.SexEnum.Miscellaneous : Employee.SexEnum.Unknown));
                            newEmployee.Nationality = newEmployeeChange.Nationality;
                            newEmployee.DateOfBirth = newEmployeeChange.BirthDate;
                            newEmployee.BirthName = newEmployeeChange.BirthName;
                            newEmployee.CountryOfBirth = newEmployeeChange.BirthCountry;
                            newEmployee.BirthPlace = newEmployeeChange.BirthCity;
                            newEmployee.BusinessEMail = XMLData.GetString("textBoxBEMail");
                            newEmployee.Department = XMLData.GetString("comboBoxDepartment");
                            newEmployee.Entrance = XMLData.GetDateTime("textBoxEntrance") ?? new DateTime(newEmployeeChange.CreationDate.Year, newEmployeeChange.CreationDate.Month, 1);
                            // The stored decimal is cast to decimal, so a missing entry that
                            // returns null makes the cast throw.
                            newEmployee.VacationDaysPerYear = (decimal)XMLData.GetDecimal("unitTextBoxVacationDaysPerYear");

                            newEmployees.Add(newEmployee);
                        }

                    }
                }
            }

            // This placeholder value is replaced by GetLastChangeMade at the end of the method.
            version = DateTime.Now;

            using (DbConnection conLohn24 = OpenConnection("lohn24"))
            {
                using (DbCommand cmd2 = GetNewCommandObject())
                {
                    cmd2.Connection = conLohn24;
                    cmd2.CommandType = System.Data.CommandType.Text;
                    foreach (Employee newEmployee in newEmployees)
                    {
                        try
                        {
                            LoadAttendancies(newEmployee, year, cmd2);
                            LoadAbsence(newEmployee, year, cmd2);
                            LoadEmployeeSettings(newEmployee, conLohn24);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            Lohn24.Instance.SetCurrentMonth(realYear, lastMonth, true);

            foreach (Employee newEmployee in newEmployees)
                newEmployee.IsLoading = false;

            GetLastChangeMade(out version, out who, DbWatchType.Attendance);

            return newEmployees;
        }

        /// <summary>
        /// Reads one tax row per month from Lohnsteuerdaten. Each row switches CurrentEmployeeMonth
        /// before assigning, so the values of every month row go to that month.
        /// </summary>
        void LoadTaxCards(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = "SELECT Monat, Steuerklasse, Kinderfreibetrag, Freibetrag_mon, Freibetrag_jahr, Konfession, Konfession_Ehegatte, Faktor_Klasse_IV FROM Lohnsteuerdaten WHERE ID='" + newEmployee.ID.ToString() + "'";
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    newEmployee.CurrentEmployeeMonth = GetInt32(reader, 0);
                    newEmployee.TaxClass = GetString(reader, 1);
                    newEmployee.ChildrenExemption = GetDecimal(reader, 2);
                    newEmployee.MonthlyExemption = GetDecimal(reader, 3);
                    newEmployee.YearlyExemption = GetDecimal(reader, 4);
                    newEmployee.Confession = GetString(reader, 5);
                    newEmployee.ConfessionSpouse = GetString(reader, 6);
                    newEmployee.TaxCardFactor = GetDecimal(reader, 7);
                }
            }
        }

        /// <summary>
        /// Loads vacation entitlement and weekly hours from Arbeitszeitkonto, then the monthly
        /// vacation counters from Monatswerte. Both reads use the shared command, one after the
        /// other, with the month switched per row.
        /// </summary>
        void LoadVacationData(Employee newEmployee, DbCommand cmd, int year)
        {
            bool IsMindLohnCheckColumnAvailable = CheckIfColumnExits("Arbeitszeitkonto", "MindLohn_KeinePruefung", cmd.Connection, "lohn" + year.ToString());

            cmd.CommandText = "SELECT Monat, Urlaub_gew_hrt, Urlaub_Tarif, Vorjahr, Sonntag, Montag, Dienstag, Mittwoch, Donnerstag, Freitag, Samstag" + (IsMindLohnCheckColumnAvailable ? ", MindLohn_KeinePruefung" : "") + " FROM Arbeitszeitkonto WHERE ID='" + newEmployee.ID.ToString() + "'";
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    newEmployee.CurrentEmployeeMonth = GetInt32(reader, 0);
                    newEmployee.VacationDaysPerYear = GetDecimalNull(reader, 1) ?? 0;
                    // A NULL or zero Urlaub_gew_hrt falls back to Urlaub_Tarif. If that is also
                    // NULL, the value is 0.
                    if (newEmployee.VacationDaysPerYear == 0)
                        newEmployee.VacationDaysPerYear = GetDecimalNull(reader, 2) ?? 0;
                    newEmployee.VacationDaysPreviousYear = GetDecimal(reader, 3);
                    Dictionary<DayOfWeek, int> HoursPerDaysLOHN = new Dictionary<DayOfWeek, int>();
                    // Daily values are stored in seconds and converted with integer division to
                    // whole hours. For example, 27000 s (7.5 h) gives 7, and 0 or negative values
                    // give 0.
                    HoursPerDaysLOHN.Add(DayOfWeek.Sunday, GetInt32(reader, 4) > 0 ? GetInt32(reader, 4) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Monday, GetInt32(reader, 5) > 0 ? GetInt32(reader, 5) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Tuesday, GetInt32(reader, 6) > 0 ? GetInt32(reader, 6) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Wednesday, GetInt32(reader, 7) > 0 ? GetInt32(reader, 7) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Thursday, GetInt32(reader, 8) > 0 ? GetInt32(reader, 8) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Friday, GetInt32(reader, 9) > 0 ? GetInt32(reader, 9) / 60 / 60 : 0);
                    HoursPerDaysLOHN.Add(DayOfWeek.Saturday, GetInt32(reader, 10) > 0 ? GetInt32(reader, 10) / 60 / 60 : 0);
                    newEmployee.HoursPerDaysLOHN = HoursPerDaysLOHN;
                    if (IsMindLohnCheckColumnAvailable)
                        newEmployee.MindLohnKeinePrüfung = !string.IsNullOrWhiteSpace(reader[11].ToString()) && reader.GetBoolean(11);
                }
            }

            cmd.CommandText = "SELECT Monat, Urlaub_Jahr, Urlaub_Periode, Urlaub_Zuschreibung FROM Monatswerte WHERE ID='" + newEmployee.ID.ToString() + "'";
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Rows with month 0 are skipped.
                    if (GetInt32(reader, 0) != 0)
                    {
                        newEmployee.CurrentEmployeeMonth = GetInt32(reader, 0);
                        newEmployee.VacationDaysTaken = GetDecimal(reader, 1);
                        newEmployee.VacationDaysTakenInMonth = GetDecimal(reader, 2);
                        newEmployee.VacationDaysExtra = GetDecimal(reader, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the employee's cost-centre split with the rows of Kostenstellenaufteilung, so
        /// the list is empty when there are no rows. The KS ID is always resolved, while a NULL KT
        /// becomes a null cost unit.
        /// </summary>
        void LoadKSKT(Employee newEmployee, DbCommand cmd)
        {
            cmd.CommandText = "SELECT Anteil, KST, KT FROM Kostenstellenaufteilung WHERE ID='" + newEmployee.ID.ToString() + "'";
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                List<KSKTPartition> list = new List<KSKTPartition>(1);
                while (reader.Read())
                {
                    KSKTPartition part = new KSKTPartition();
                    part.Percentage = GetDecimal(reader, 0);
                    part.KS = Lohn24.Instance.GetKostenstelle(GetInt32(reader, 1));
                    int? KT = GetInt32Null(reader, 2);
                    part.KT = KT == null ? null : Lohn24.Instance.GetKostentraeger((int)KT.Value);
                    list.Add(part);
                }
                reader.Close();
                newEmployee.KSKTPartition = list;
            }
        }

        /// <summary>
        /// Locks every month that has a completed "Lohnabrechnung für…" job in Erledigungen.
        /// </summary>
        void LoadLockedMonth(Employee newEmployee, DbCommand cmd, int year)
        {
            cmd.CommandText = "SELECT Monat FROM Erledigungen WHERE ID='" + newEmployee.ID.ToString() + "' AND Erledigt='1' AND Job LIKE 'Lohnabrechnung für%'";
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The key concatenates the year and the unpadded month before parsing. For
                    // example, 2024 and 3 give 20243, and 2024 and 12 give 202412.
                    int lockedMonth = int.Parse(year.ToString() + GetInt32(reader, 0).ToString());
                    newEmployee.LockMonth(lockedMonth);
                }
            }
        }
    }
}
