/*
 * Lets the user edit one employee's pay-slip text and whether it repeats every month. The
 * constructor fills both fields from the employee, and CreateChange reads them back into a new
 * SalaryPaymentTextChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The text printed on the employee's pay slip; saved as a SalaryPaymentTextChange.
	/// </summary>
	public class EditSalaryPaymentTextForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxText;
		private readonly CheckBox checkBoxRecurring;

		public EditSalaryPaymentTextForm(Employee employee)
			: base(employee)
		{
			textBoxText = AddText("Text auf der Abrechnung", employee.SalaryPaymentText);
			textBoxText.Multiline = true;
			// The box takes several lines of text, so Enter must insert a line break here instead
			// of moving on to the next field.
			textBoxText.EnterIsTab = false;
			textBoxText.Height = 120;
			checkBoxRecurring = AddCheck("Jeden Monat wiederholen", employee.SalaryPaymentTextIsRecurring == true);
		}

		protected override Change CreateChange()
		{
			SalaryPaymentTextChange change = new SalaryPaymentTextChange();
			change.SalaryPaymentText = NewText(textBoxText);
			change.SalaryPaymentTextIsRecurring = NewCheck(checkBoxRecurring);
			return change;
		}
	}
}
