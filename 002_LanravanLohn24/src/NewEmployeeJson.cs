/*
 * Flat data model of a new-employee record with personal, address, family, tax, insurance,
 * working-time and bank fields. Most values are plain strings, so rates, hours, exemptions and
 * counts arrive unparsed and callers must convert them. Only Children, BirthDate, EntryDate and
 * PaymentType are nullable, so "not given" can be told apart from zero or a default. The bool
 * flags cannot express that and stay false unless they are set.
 */
using System;
using System.Collections.Generic;

namespace Lanravan.Lohn24;

public class NewEmployeeJson
{
    public string SalaryID { get; set; }
    public string Name { get; set; }
    public string FirstName { get; set; }
    public string Title { get; set; }
    public string Sex { get; set; }
    public string Street { get; set; }
    public string StreetNumber { get; set; }
    public string ZipCode { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Nationality { get; set; }
    public string FamilyStatus { get; set; }
    /// <summary>
    /// This count is not checked against ChildrenInfo's length, so the two can disagree.
    /// </summary>
    public int? Children { get; set; }
    /// <summary>
    /// The list has no initializer, so it stays null until assigned; readers must check before
    /// iterating.
    /// </summary>
    public List<ChildrenInfoChangeJson> ChildrenInfo { get; set; }
    public string Phone { get; set; }
    public string Mobile { get; set; }
    public string BirthName { get; set; }
    public string BirthCity { get; set; }
    public string BirthCountry { get; set; }
    /// <summary>
    /// Typed as DateTime?, while GebDatum in ChildrenInfoChangeJson is kept as a string, so birth
    /// dates use two different formats in one record.
    /// </summary>
    public DateTime? BirthDate { get; set; }
    public string PrivateMail { get; set; }
    public bool SendDocsViaMail { get; set; }
    public string EmergencyContact { get; set; }
    public bool ContactInEmergency { get; set; }
    public DateTime? EntryDate { get; set; }
    public string Department { get; set; }
    public string EmployedAs { get; set; }
    public string HazardClasses { get; set; }
    public string DeviatingCompanyNumber { get; set; }
    public string TaxClass { get; set; }
    public string TaxFaktor { get; set; }
    public string ChildrenTaxExemption { get; set; }
    public string Denomination { get; set; }
    public string DenominationSpouse { get; set; }
    public string IdentificationNumber { get; set; }
    public string MonthlyExemption { get; set; }
    public string YearlyExemption { get; set; }
    public string MonthlyAddedAmount { get; set; }
    public bool FirstEmploymentThisYear { get; set; }
    public bool YouthVolunteerService { get; set; }
    public bool TransitionalEmployment { get; set; }
    public bool RVBasedOnActualWage { get; set; }
    public bool MultipleEmployment { get; set; }
    public bool Parent { get; set; }
    public string EmployeeType { get; set; }
    public string EmployeeGroup { get; set; }
    public bool WithRVIncrease { get; set; }
    /// <summary>
    /// Nothing here ties this flag to PensionInsuranceNumber, so a number can be present while the
    /// flag is false, or the reverse.
    /// </summary>
    public bool PensionInsuranceNumberAvailable { get; set; }
    public string PensionInsuranceNumber { get; set; }
    public string Graduation { get; set; }
    public string Qualification { get; set; }
    public string ProfessionalPensionScheme { get; set; }
    public string JobDescription { get; set; }
    public string HealthInsurance { get; set; }
    public bool VoluntarilyInsured { get; set; }
    public string Payer { get; set; }
    public bool ReducedKVRate { get; set; }
    public bool PrivatelyInsured { get; set; }
    public string MonthlyKVRate { get; set; }
    public string MonthlyPVRate { get; set; }
    public string MonthlyKVBasicCare { get; set; }
    public string MonthlyPVBasicCare { get; set; }
    public string WeeklyWorkdays { get; set; }
    public string HoursPerWeek { get; set; }
    public string VacationDaysPerYear { get; set; }
    public string Particularities { get; set; }
    public string Payment { get; set; }
    /// <summary>
    /// Uses the enum nested in Employee; null means no type was given. It is independent of the
    /// free-text Payment string above.
    /// </summary>
    public Employee.PaymentTypeEnum? PaymentType { get; set; }
    public string BankName { get; set; }
    public string BankIBAN { get; set; }
    public string BankBIC { get; set; }
    public string Message { get; set; }

    public string KStKT { get; set; } 
}
