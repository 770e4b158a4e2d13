/*
 * Edits the employee's nationality in one text field filled from the employee, and turns it
 * through NewText into a NationalityChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's nationality; saved as a NationalityChange.
	/// </summary>
	public class EditNationalityForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxNationality;

		public EditNationalityForm(Employee employee)
			: base(employee)
		{
			textBoxNationality = AddText("Staatsangehörigkeit", employee.Nationality);
		}

		protected override Change CreateChange()
		{
			NationalityChange change = new NationalityChange();
			change.Nationality = NewText(textBoxNationality);
			return change;
		}
	}
}
