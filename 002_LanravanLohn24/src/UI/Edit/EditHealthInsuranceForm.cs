/*
 * Edits the health insurance name and its city, and turns both through NewText into one
 * HealthInsuranceChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The health insurance and its city; saved as a HealthInsuranceChange.
	/// </summary>
	public class EditHealthInsuranceForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxHealthInsurance;
		private readonly EnterToTabTextBox textBoxHealthInsuranceCity;

		public EditHealthInsuranceForm(Employee employee)
			: base(employee)
		{
			textBoxHealthInsurance = AddText("Krankenkasse", employee.HealthInsurance);
			// The city field always starts empty because no employee value fills it, while the
			// insurance name starts from employee.HealthInsurance.
			textBoxHealthInsuranceCity = AddText("Ort der Krankenkasse", "");
		}

		protected override Change CreateChange()
		{
			HealthInsuranceChange change = new HealthInsuranceChange();
			change.HealthInsurance = NewText(textBoxHealthInsurance);
			change.HealthInsuranceCity = NewText(textBoxHealthInsuranceCity);
			return change;
		}
	}
}
