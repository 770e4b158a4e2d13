namespace Lanravan.Lohn24
{
  /// <summary>
  /// Categories of employee data: None, then Address, ContactData and BusinessRelevanat, then Edit
  /// values for each editable section, such as address, tax card, payment and worktime, and finally
  /// Note.
  /// </summary>
  public enum EmployeeDataType
  {
    None,
    Address,
    ContactData,
    BusinessRelevanat,
    EditAddress,
    EditContactData,
    EditNationality,
    EditFamilyStatus,
    EditTimesAbsent,
    EditEnterLeave,
    EditKSKT,
    EditClassOfRisk,
    EditTaxCard,
    EditChangeHealthInsurance,
    EditMultipleEmployments,
    EditPrivateInsuranceBonus,
    EditChildrenInfo,
    EditPaymentData,
    EditSalaryPaymentText,
    EditBusinessRelevantData,
    EditPayment,
    EditPaymentAttendanceTime,
    EditWorktime,
    Note,
  }
}
