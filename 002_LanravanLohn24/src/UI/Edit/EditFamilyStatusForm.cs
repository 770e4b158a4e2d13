/*
 * Edits the employee's family status in one text field filled from the employee, and turns it
 * through NewText into a FamilyStatusChange.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The employee's family status; saved as a FamilyStatusChange.
	/// </summary>
	public class EditFamilyStatusForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxFamilyStatus;

		public EditFamilyStatusForm(Employee employee)
			: base(employee)
		{
			textBoxFamilyStatus = AddText("Familienstand", employee.FamilyStatus);
		}

		protected override Change CreateChange()
		{
			FamilyStatusChange change = new FamilyStatusChange();
			change.FamilyStatus = NewText(textBoxFamilyStatus);
			return change;
		}
	}
}
