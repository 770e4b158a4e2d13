/*
 * Kinds of absence: illness, vacation, planned vacation, custom, professional school.
 */
namespace Lanravan.Lohn24
{
    public enum AbsenceType
    {
        Illness,
        Vacation,
        VacationPlanned,
        Custom,
        ProfessionalSchool
    }
}
