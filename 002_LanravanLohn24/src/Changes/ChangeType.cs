namespace Lanravan.Lohn24.Changes
{
    /// <summary>
    /// Kind of a change record; stored as its number in Changes.Type and in the payroll side's
    /// D24_Changes.Type, so the numbers must not move. AddressChange = 4 and ContactDataChange = 34
    /// are fixed by Employee's phone and e-mail getters; 2, 3, 17 and 18 are the vacation and
    /// illness entries the payroll data exchange reads (UpdateAbsenceFromLohnDATA), and 38 is the
    /// type GetDoneChanges leaves out.
    /// </summary>
    public enum ChangeType
    {
        None = 0,
        ShortNoteChange = 1,
        VacationAddChange = 2,
        IllnessAddChange = 3,
        AddressChange = 4,
        NationalityChange = 5,
        FamilyStatusChange = 6,
        TimesAbsentAddChange = 7,
        TimesAbsentRemoveChange = 8,
        EntranceLeaveChange = 9,
        KSKTAddChange = 10,
        KSKTRemoveChange = 11,
        ClassOfRiskAddChange = 12,
        ClassOfRiskRemoveChange = 13,
        TaxCardChange = 14,
        HealthInsuranceChange = 15,
        MultipleEmploymentsChange = 16,
        VacationRemoveChange = 17,
        IllnessRemoveChange = 18,
        PrivateInsuranceBonusChange = 19,
        PaymentDataChange = 20,
        SalaryPaymentTextChange = 21,
        BusinessRelevantDataChange = 22,
        VacationDocumentChange = 23,
        IllnessDocumentChange = 24,
        CompanyDataChange = 25,
        AdditionalCompanyNumberChange = 26,
        BankAccountAddChange = 27,
        BankAccountRemoveChange = 28,
        NewEmployeeChange = 29,
        PaymentChange = 30,
        PaymentDummy = 31,
        PaymentHeaderDummy = 32,
        AttendanceTimeChange = 33,
        ContactDataChange = 34,
        ChildrenInfoChange = 35,
        CustomAbsenceAdd = 36,
        CustomAbsenceRemove = 37,
        IncapacityNoteAddedChange = 38,
        IncapacityNoteRemovedChange = 39,
        VacationDaysChange = 40
    }
}
