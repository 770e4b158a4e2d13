namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Shows the employee's kind of employment. The change type has no change class, so nothing
	/// is saved here.
	/// </summary>
	public class EditMultipleEmploymentsForm : EditDataEditForm
	{
		public EditMultipleEmploymentsForm(Employee employee)
			: base(employee)
		{
			AddText("Beschäftigungsart", employee.Type.Description);
			AddText("Personengruppe", employee.PersonGroupKey);
			AddText("Eintritt", employee.Entrance.HasValue ? employee.Entrance.Value.ToString("d") : "");
		}

		protected override bool CanSave
		{
			get { return false; }
		}
	}
}
