/*
 * Edits four amounts for private health and nursing insurance: the two bonuses and the two bases.
 * The number fields are filled from the employee, and CreateChange passes each one through
 * NewNumber into one PrivateInsuranceBonusChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Private health and nursing insurance bonuses and bases; saved as a
	/// PrivateInsuranceBonusChange.
	/// </summary>
	public class EditPrivateInsuranceBonusForm : EditDataEditForm
	{
		private readonly UnitTextBox textBoxHealthBonus;
		private readonly UnitTextBox textBoxNursingBonus;
		private readonly UnitTextBox textBoxHealthBasis;
		private readonly UnitTextBox textBoxNursingBasis;

		public EditPrivateInsuranceBonusForm(Employee employee)
			: base(employee)
		{
			textBoxHealthBonus = AddNumber("Zuschuss private Krankenversicherung", employee.PrivateHealthInsuranceBonus);
			textBoxNursingBonus = AddNumber("Zuschuss private Pflegeversicherung", employee.PrivateNursingInsuranceBonus);
			textBoxHealthBasis = AddNumber("Beitrag private Krankenversicherung", employee.PrivateHealthInsuranceBasis);
			textBoxNursingBasis = AddNumber("Beitrag private Pflegeversicherung", employee.PrivateNursingInsuranceBasis);
		}

		protected override Change CreateChange()
		{
			// Each property of the change is filled from the number field with the matching name,
			// so the change carries all four values in the form that NewNumber returns.
			PrivateInsuranceBonusChange change = new PrivateInsuranceBonusChange();
			change.PrivateHealthInsuranceBonus = NewNumber(textBoxHealthBonus);
			change.PrivateNursingInsuranceBonus = NewNumber(textBoxNursingBonus);
			change.PrivateHealthInsuranceBasis = NewNumber(textBoxHealthBasis);
			change.PrivateNursingInsuranceBasis = NewNumber(textBoxNursingBasis);
			return change;
		}
	}
}
