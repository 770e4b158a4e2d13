/*
 * Edits one employee's tax card values. The constructor creates seven fields through the base
 * form's helpers and fills them from the employee. CreateChange then copies each field into a new
 * TaxCardChange. Text fields are read with NewText and numeric ones with NewNumber, so the field
 * kind chosen in the constructor must match the change property it feeds.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The tax card values; saved as a TaxCardChange.
	/// </summary>
	public class EditTaxCardForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxTaxClass;
		private readonly UnitTextBox textBoxFactor;
		private readonly UnitTextBox textBoxChildrenExemption;
		private readonly UnitTextBox textBoxMonthlyExemption;
		private readonly UnitTextBox textBoxYearlyExemption;
		private readonly EnterToTabTextBox textBoxConfession;
		private readonly EnterToTabTextBox textBoxConfessionSpouse;

		public EditTaxCardForm(Employee employee)
			: base(employee)
		{
			textBoxTaxClass = AddText("Steuerklasse", employee.TaxClass);
			// The factor and the three exemptions are numbers, so they use UnitTextBox fields and
			// are read back with NewNumber.
			textBoxFactor = AddNumber("Faktor", employee.TaxCardFactor);
			textBoxChildrenExemption = AddNumber("Kinderfreibetrag", employee.ChildrenExemption);
			textBoxMonthlyExemption = AddNumber("Freibetrag monatlich", employee.MonthlyExemption);
			textBoxYearlyExemption = AddNumber("Freibetrag jährlich", employee.YearlyExemption);
			textBoxConfession = AddText("Konfession", employee.Confession);
			textBoxConfessionSpouse = AddText("Konfession Ehegatte", employee.ConfessionSpouse);
		}

		protected override Change CreateChange()
		{
			TaxCardChange change = new TaxCardChange();
			change.TaxClass = NewText(textBoxTaxClass);
			change.Factor = NewNumber(textBoxFactor);
			change.ChildrenExemption = NewNumber(textBoxChildrenExemption);
			change.MonthlyExemption = NewNumber(textBoxMonthlyExemption);
			change.YearlyExemption = NewNumber(textBoxYearlyExemption);
			change.Confession = NewText(textBoxConfession);
			change.ConfessionSpouse = NewText(textBoxConfessionSpouse);
			return change;
		}
	}
}
