/*
 * Converts between the editing categories in EmployeeDataType and the change kinds in ChangeType,
 * in both directions. The two maps are not inverses: the reverse direction folds each Add/Remove
 * pair and PaymentDummy onto one category, while the forward direction always picks the Add or
 * plain variant. So a round trip can change the value; for example, TimesAbsentRemoveChange goes
 * to EditTimesAbsent and comes back as TimesAbsentAddChange. Values that neither switch lists fall
 * back to the None member of the target enum.
 */
using Lanravan.Lohn24.Changes;
namespace Lanravan.Lohn24
{
    public static class EmployeeDataTypeHelper
    {
        /// <summary>
        /// Returns exactly one change kind per editing category; where ChangeType has Add and
        /// Remove variants, only the Add variant is ever produced here.
        /// </summary>
        public static ChangeType GetCorrespondingChangeType(EmployeeDataType edt)
        {
            switch (edt)
            {
                case EmployeeDataType.EditAddress: return ChangeType.AddressChange;
                case EmployeeDataType.EditContactData: return ChangeType.ContactDataChange;
                case EmployeeDataType.EditNationality: return ChangeType.NationalityChange;
                case EmployeeDataType.EditFamilyStatus: return ChangeType.FamilyStatusChange;
                // Only TimesAbsentAddChange comes back from this category, although the reverse
                // map also accepts TimesAbsentRemoveChange. The same holds for the KSKT and
                // ClassOfRisk cases below.
                case EmployeeDataType.EditTimesAbsent: return ChangeType.TimesAbsentAddChange;
                case EmployeeDataType.EditEnterLeave: return ChangeType.EntranceLeaveChange;
                case EmployeeDataType.EditBusinessRelevantData: return ChangeType.BusinessRelevantDataChange;
                case EmployeeDataType.EditKSKT: return ChangeType.KSKTAddChange;
                case EmployeeDataType.EditClassOfRisk: return ChangeType.ClassOfRiskAddChange;
                case EmployeeDataType.EditTaxCard: return ChangeType.TaxCardChange;
                case EmployeeDataType.EditChangeHealthInsurance: return ChangeType.HealthInsuranceChange;
                case EmployeeDataType.EditMultipleEmployments: return ChangeType.MultipleEmploymentsChange;
                case EmployeeDataType.EditPrivateInsuranceBonus: return ChangeType.PrivateInsuranceBonusChange;
                case EmployeeDataType.EditChildrenInfo: return ChangeType.ChildrenInfoChange;
                case EmployeeDataType.EditPaymentData: return ChangeType.PaymentDataChange;
                case EmployeeDataType.EditSalaryPaymentText: return ChangeType.SalaryPaymentTextChange;
                case EmployeeDataType.EditPayment: return ChangeType.PaymentChange;
                case EmployeeDataType.Note: return ChangeType.ShortNoteChange;
                // Any category not listed above, including EmployeeDataType.None, maps to
                // ChangeType.None rather than throwing.
                default: return ChangeType.None;
            }
        }

        /// <summary>
        /// Several change kinds can map to the same category, so callers that group changes by
        /// category get the add and remove entries together.
        /// </summary>
        public static EmployeeDataType GetCorrespondingDataType(ChangeType cdt)
        {
            switch (cdt)
            {
                case ChangeType.AddressChange: return EmployeeDataType.EditAddress;
                case ChangeType.ContactDataChange: return EmployeeDataType.EditContactData;
                case ChangeType.NationalityChange: return EmployeeDataType.EditNationality;
                case ChangeType.FamilyStatusChange: return EmployeeDataType.EditFamilyStatus;
                // Adding and removing absence times both open the same absence editing category.
                case ChangeType.TimesAbsentAddChange: 
                case ChangeType.TimesAbsentRemoveChange: 
                    return EmployeeDataType.EditTimesAbsent;
                case ChangeType.EntranceLeaveChange: return EmployeeDataType.EditEnterLeave;
                case ChangeType.BusinessRelevantDataChange: return EmployeeDataType.EditBusinessRelevantData;
                case ChangeType.KSKTAddChange: 
                case ChangeType.KSKTRemoveChange: 
                    return EmployeeDataType.EditKSKT;
                case ChangeType.ClassOfRiskAddChange: 
                case ChangeType.ClassOfRiskRemoveChange: 
                    return EmployeeDataType.EditClassOfRisk;
                case ChangeType.TaxCardChange: return EmployeeDataType.EditTaxCard;
                case ChangeType.HealthInsuranceChange: return EmployeeDataType.EditChangeHealthInsurance;
                case ChangeType.MultipleEmploymentsChange: return EmployeeDataType.EditMultipleEmployments;
                case ChangeType.PrivateInsuranceBonusChange: return EmployeeDataType.EditPrivateInsuranceBonus;
                case ChangeType.ChildrenInfoChange: return EmployeeDataType.EditChildrenInfo;
                case ChangeType.PaymentDataChange: return EmployeeDataType.EditPaymentData;
                case ChangeType.SalaryPaymentTextChange: return EmployeeDataType.EditSalaryPaymentText;
                case ChangeType.PaymentChange: return EmployeeDataType.EditPayment;
                // PaymentDummy shares EditPayment with PaymentChange, but the forward map turns
                // EditPayment back into PaymentChange only.
                case ChangeType.PaymentDummy: return EmployeeDataType.EditPayment;
                case ChangeType.ShortNoteChange: return EmployeeDataType.Note;
                // Unlisted change kinds yield EmployeeDataType.None, so callers can test for None
                // instead of catching an exception.
                default: return EmployeeDataType.None;
            }
        }
    }
}
