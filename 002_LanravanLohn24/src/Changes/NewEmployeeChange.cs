/*
 * Collects everything the entry form captures for a brand-new employee into one NewEmployeeJson
 * object, so the whole record can be stored and loaded as one unit. Each field is exposed as a
 * pass-through property. Reading or writing any property touches only newEmployee, and none of
 * these setters compare values or raise change notifications. ChangedValuesText summarises only
 * the identity, birth, address, entry and job fields. ToString puts a fixed heading before that
 * summary and the base status text. The permission check looks only at the current user's
 * new-employee right.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// A new employee for the payroll office. Its data is newEmployee, stored whole in the JSON
    /// column; the properties below read and write that object (Phone2 is the mobile number under
    /// the name the older rows use). SavedXML keeps the state of the entry form.
    /// </summary>
    public class NewEmployeeChange : Change
    {
        /// <summary>
        /// Every property below dereferences this object without a null check, so it must stay
        /// non-null; replacing it swaps all values at once.
        /// </summary>
        public NewEmployeeJson newEmployee = new NewEmployeeJson();

        /// <summary>
        /// Separate from newEmployee: no property below writes it, and ChangedValuesText does not
        /// show it.
        /// </summary>
        public string SavedXML { get; set; }

        public override ChangeType Type { get { return ChangeType.NewEmployeeChange; } }

        public override Bitmap IconNonStatic { get { return NewEmployeeChange.Icon; } }

        public static Bitmap Icon { get { return Resources.UserPlus; } }

        /// <summary>
        /// From here on each property is a bare getter and setter on newEmployee, with no
        /// validation or notification on this side.
        /// </summary>
        public string SalaryID
        {
            get { return newEmployee.SalaryID; }
            set { newEmployee.SalaryID = value; }
        }

        /// <summary>
        /// ChangedValuesText prints FirstName before Name on the same line.
        /// </summary>
        public string Name
        {
            get { return newEmployee.Name; }
            set { newEmployee.Name = value; }
        }

        public string FirstName
        {
            get { return newEmployee.FirstName; }
            set { newEmployee.FirstName = value; }
        }

        public string Title
        {
            get { return newEmployee.Title; }
            set { newEmployee.Title = value; }
        }

        public string Sex
        {
            get { return newEmployee.Sex; }
            set { newEmployee.Sex = value; }
        }

        public string Street
        {
            get { return newEmployee.Street; }
            set { newEmployee.Street = value; }
        }

        public string StreetNumber
        {
            get { return newEmployee.StreetNumber; }
            set { newEmployee.StreetNumber = value; }
        }

        public string ZipCode
        {
            get { return newEmployee.ZipCode; }
            set { newEmployee.ZipCode = value; }
        }

        public string City
        {
            get { return newEmployee.City; }
            set { newEmployee.City = value; }
        }

        public string State
        {
            get { return newEmployee.State; }
            set { newEmployee.State = value; }
        }

        public string Nationality
        {
            get { return newEmployee.Nationality; }
            set { newEmployee.Nationality = value; }
        }

        public string FamilyStatus
        {
            get { return newEmployee.FamilyStatus; }
            set { newEmployee.FamilyStatus = value; }
        }

        /// <summary>
        /// Nullable, so a null count stays distinct from zero; nothing here checks it against the
        /// entries in ChildrenInfo.
        /// </summary>
        public int? Children
        {
            get { return newEmployee.Children; }
            set { newEmployee.Children = value; }
        }

        /// <summary>
        /// This class neither creates nor replaces the list on its own; it forwards whatever
        /// newEmployee holds.
        /// </summary>
        public List<ChildrenInfoChangeJson> ChildrenInfo
        {
            get { return newEmployee.ChildrenInfo; }
            set { newEmployee.ChildrenInfo = value; }
        }

        /// <summary>
        /// Phone and Mobile are separate values; Phone2 further down is a second name for Mobile,
        /// not for Phone.
        /// </summary>
        public string Phone
        {
            get { return newEmployee.Phone; }
            set { newEmployee.Phone = value; }
        }

        public string Mobile
        {
            get { return newEmployee.Mobile; }
            set { newEmployee.Mobile = value; }
        }

        public string BirthName
        {
            get { return newEmployee.BirthName; }
            set { newEmployee.BirthName = value; }
        }

        public string BirthCity
        {
            get { return newEmployee.BirthCity; }
            set { newEmployee.BirthCity = value; }
        }

        public string BirthCountry
        {
            get { return newEmployee.BirthCountry; }
            set { newEmployee.BirthCountry = value; }
        }

        /// <summary>
        /// While null, ChangedValuesText leaves out the birth date line.
        /// </summary>
        public DateTime? BirthDate
        {
            get { return newEmployee.BirthDate; }
            set { newEmployee.BirthDate = value; }
        }

        public string PrivateMail
        {
            get { return newEmployee.PrivateMail; }
            set { newEmployee.PrivateMail = value; }
        }

        /// <summary>
        /// A plain bool has no unset state, so an untouched flag and an explicit false look the
        /// same.
        /// </summary>
        public bool SendDocsViaMail
        {
            get { return newEmployee.SendDocsViaMail; }
            set { newEmployee.SendDocsViaMail = value; }
        }

        public string EmergencyContact
        {
            get { return newEmployee.EmergencyContact; }
            set { newEmployee.EmergencyContact = value; }
        }

        public bool ContactInEmergency
        {
            get { return newEmployee.ContactInEmergency; }
            set { newEmployee.ContactInEmergency = value; }
        }

        /// <summary>
        /// As with BirthDate, a null EntryDate drops the Eintritt line from ChangedValuesText.
        /// </summary>
        public DateTime? EntryDate
        {
            get { return newEmployee.EntryDate; }
            set { newEmployee.EntryDate = value; }
        }

        public string Department
        {
            get { return newEmployee.Department; }
            set { newEmployee.Department = value; }
        }

        public string EmployedAs
        {
            get { return newEmployee.EmployedAs; }
            set { newEmployee.EmployedAs = value; }
        }

        public string HazardClasses
        {
            get { return newEmployee.HazardClasses; }
            set { newEmployee.HazardClasses = value; }
        }

        public string DeviatingCompanyNumber
        {
            get { return newEmployee.DeviatingCompanyNumber; }
            set { newEmployee.DeviatingCompanyNumber = value; }
        }

        /// <summary>
        /// The tax data from here to MonthlyAddedAmount are strings, so this class does no numeric
        /// parsing or range check on them.
        /// </summary>
        public string TaxClass
        {
            get { return newEmployee.TaxClass; }
            set { newEmployee.TaxClass = value; }
        }

        public string TaxFaktor
        {
            get { return newEmployee.TaxFaktor; }
            set { newEmployee.TaxFaktor = value; }
        }

        public string ChildrenTaxExemption
        {
            get { return newEmployee.ChildrenTaxExemption; }
            set { newEmployee.ChildrenTaxExemption = value; }
        }

        public string Denomination
        {
            get { return newEmployee.Denomination; }
            set { newEmployee.Denomination = value; }
        }

        public string DenominationSpouse
        {
            get { return newEmployee.DenominationSpouse; }
            set { newEmployee.DenominationSpouse = value; }
        }

        public string IdentificationNumber
        {
            get { return newEmployee.IdentificationNumber; }
            set { newEmployee.IdentificationNumber = value; }
        }

        public string MonthlyExemption
        {
            get { return newEmployee.MonthlyExemption; }
            set { newEmployee.MonthlyExemption = value; }
        }

        public string YearlyExemption
        {
            get { return newEmployee.YearlyExemption; }
            set { newEmployee.YearlyExemption = value; }
        }

        public string MonthlyAddedAmount
        {
            get { return newEmployee.MonthlyAddedAmount; }
            set { newEmployee.MonthlyAddedAmount = value; }
        }

        public bool FirstEmploymentThisYear
        {
            get { return newEmployee.FirstEmploymentThisYear; }
            set { newEmployee.FirstEmploymentThisYear = value; }
        }

        public bool YouthVolunteerService
        {
            get { return newEmployee.YouthVolunteerService; }
            set { newEmployee.YouthVolunteerService = value; }
        }

        public bool TransitionalEmployment
        {
            get { return newEmployee.TransitionalEmployment; }
            set { newEmployee.TransitionalEmployment = value; }
        }

        public bool RVBasedOnActualWage
        {
            get { return newEmployee.RVBasedOnActualWage; }
            set { newEmployee.RVBasedOnActualWage = value; }
        }

        public bool MultipleEmployment
        {
            get { return newEmployee.MultipleEmployment; }
            set { newEmployee.MultipleEmployment = value; }
        }

        public bool Parent
        {
            get { return newEmployee.Parent; }
            set { newEmployee.Parent = value; }
        }

        public string EmployeeType
        {
            get { return newEmployee.EmployeeType; }
            set { newEmployee.EmployeeType = value; }
        }

        public string EmployeeGroup
        {
            get { return newEmployee.EmployeeGroup; }
            set { newEmployee.EmployeeGroup = value; }
        }

        public bool WithRVIncrease
        {
            get { return newEmployee.WithRVIncrease; }
            set { newEmployee.WithRVIncrease = value; }
        }

        /// <summary>
        /// None of the flags are checked against each other here: PensionInsuranceNumberAvailable
        /// false together with a PensionInsuranceNumber is stored exactly as given.
        /// </summary>
        public bool PensionInsuranceNumberAvailable
        {
            get { return newEmployee.PensionInsuranceNumberAvailable; }
            set { newEmployee.PensionInsuranceNumberAvailable = value; }
        }

        public string PensionInsuranceNumber
        {
            get { return newEmployee.PensionInsuranceNumber; }
            set { newEmployee.PensionInsuranceNumber = value; }
        }

        public string Graduation
        {
            get { return newEmployee.Graduation; }
            set { newEmployee.Graduation = value; }
        }

        public string Qualification
        {
            get { return newEmployee.Qualification; }
            set { newEmployee.Qualification = value; }
        }

        public string ProfessionalPensionScheme
        {
            get { return newEmployee.ProfessionalPensionScheme; }
            set { newEmployee.ProfessionalPensionScheme = value; }
        }

        public string JobDescription
        {
            get { return newEmployee.JobDescription; }
            set { newEmployee.JobDescription = value; }
        }

        public string HealthInsurance
        {
            get { return newEmployee.HealthInsurance; }
            set { newEmployee.HealthInsurance = value; }
        }

        public bool VoluntarilyInsured
        {
            get { return newEmployee.VoluntarilyInsured; }
            set { newEmployee.VoluntarilyInsured = value; }
        }

        public string Payer
        {
            get { return newEmployee.Payer; }
            set { newEmployee.Payer = value; }
        }

        public bool ReducedKVRate
        {
            get { return newEmployee.ReducedKVRate; }
            set { newEmployee.ReducedKVRate = value; }
        }

        public bool PrivatelyInsured
        {
            get { return newEmployee.PrivatelyInsured; }
            set { newEmployee.PrivatelyInsured = value; }
        }

        /// <summary>
        /// Contribution amounts such as MonthlyKVRate are also plain strings, stored as entered.
        /// </summary>
        public string MonthlyKVRate
        {
            get { return newEmployee.MonthlyKVRate; }
            set { newEmployee.MonthlyKVRate = value; }
        }

        public string MonthlyPVRate
        {
            get { return newEmployee.MonthlyPVRate; }
            set { newEmployee.MonthlyPVRate = value; }
        }

        public string MonthlyKVBasicCare
        {
            get { return newEmployee.MonthlyKVBasicCare; }
            set { newEmployee.MonthlyKVBasicCare = value; }
        }

        public string MonthlyPVBasicCare
        {
            get { return newEmployee.MonthlyPVBasicCare; }
            set { newEmployee.MonthlyPVBasicCare = value; }
        }

        public string WeeklyWorkdays
        {
            get { return newEmployee.WeeklyWorkdays; }
            set { newEmployee.WeeklyWorkdays = value; }
        }

        public string HoursPerWeek
        {
            get { return newEmployee.HoursPerWeek; }
            set { newEmployee.HoursPerWeek = value; }
        }

        public string VacationDaysPerYear
        {
            get { return newEmployee.VacationDaysPerYear; }
            set { newEmployee.VacationDaysPerYear = value; }
        }

        public string Particularities
        {
            get { return newEmployee.Particularities; }
            set { newEmployee.Particularities = value; }
        }

        public string Payment
        {
            get { return newEmployee.Payment; }
            set { newEmployee.Payment = value; }
        }

        /// <summary>
        /// Nullable, so a form without a chosen payment type stores null rather than the enum's
        /// first member.
        /// </summary>
        public Employee.PaymentTypeEnum? PaymentType
        {
            get { return newEmployee.PaymentType; }
            set { newEmployee.PaymentType = value; }
        }

        public string BankName
        {
            get { return newEmployee.BankName; }
            set { newEmployee.BankName = value; }
        }

        public string BankIBAN
        {
            get { return newEmployee.BankIBAN; }
            set { newEmployee.BankIBAN = value; }
        }

        public string BankBIC
        {
            get { return newEmployee.BankBIC; }
            set { newEmployee.BankBIC = value; }
        }

        public string KStKT
        {
            get { return newEmployee.KStKT; }
            set { newEmployee.KStKT = value; }
        }
        /// <summary>
        /// Both accessors go through Mobile, so writing Phone2 overwrites Mobile and reading either
        /// name returns the same value; there is no separate storage.
        /// </summary>
        public string Phone2
        {
            get { return Mobile; }
            set { Mobile = value; }
        }

        /// <summary>
        /// Leaves newEmployee as the object created by its field initializer.
        /// </summary>
        public NewEmployeeChange()
        {
        }

        /// <summary>
        /// Passes the stored record's metadata to Change; the employee data is not a parameter and
        /// has to be placed in newEmployee separately.
        /// </summary>
        public NewEmployeeChange(int id, int year, int month, int documentCount, string creator, string creatorLogin, int? creatorPersonID, DateTime creationDate)
            : base(id, year, month, documentCount, creator, creatorLogin, creatorPersonID, creationDate)
        {
        }

        /// <summary>
        /// Builds the summary from a fixed subset of fields in a fixed order: number, name, birth
        /// date, address, entry date, job title.
        /// </summary>
        public override string ChangedValuesText
        {
            get
            {
                string s = "";
                // The number line is skipped only for null; an empty SalaryID still prints the
                // label with nothing after it.
                if (SalaryID != null)
                    s += "Personalnummer: " + SalaryID + "\r\n";
                // Always written, even with both name parts null: concatenating null adds empty
                // text, so an unnamed record prints "Name:" followed by two spaces.
                s += "Name: " + FirstName + " " + Name + "\r\n";
                // In this custom format the dots are literal, so the output has two-digit day and
                // month and a four-digit year regardless of the culture's date separator.
                if (BirthDate.HasValue)
                    s += "Geburtsdatum: " + BirthDate.Value.ToString("dd.MM.yyyy") + "\r\n";
                // Printed when either Street or City is set, and missing parts become empty text.
                // A record with only zip code and city therefore prints "Adresse:", two spaces, a
                // comma, the zip code and the city.
                if (Street != null || City != null)
                    s += "Adresse: " + Street + " " + StreetNumber + ", " + ZipCode + " " + City + "\r\n";
                if (EntryDate.HasValue)
                    s += "Eintritt: " + EntryDate.Value.ToString("dd.MM.yyyy") + "\r\n";
                // Department, HazardClasses and the other job fields are not part of the summary;
                // only EmployedAs is shown.
                if (EmployedAs != null)
                    s += "Beschäftigt als: " + EmployedAs + "\r\n";
                return s;
            }
        }

        /// <summary>
        /// No employee name is inserted through a resource format here; the heading is a fixed
        /// literal, and the name line comes from ChangedValuesText.
        /// </summary>
        public override string ToString()
        {
            return "Neuer Mitarbeiter:\r\n\n" + ChangedValuesText + GetChangeStatusString();
        }

        /// <summary>
        /// Does not look at EmployeeID: any user with the new-employee right passes, whatever the
        /// record contains.
        /// </summary>
        public override bool CurrentUserHasRight()
        {
            return Lohn24.Instance.CurrentUser.RightNewEmployee;
        }
    }
}
