namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Shows what the employee's class of risk follows from (activity and department). The change
	/// type has no change class, so nothing is saved here.
	/// </summary>
	public class EditClassOfRiskForm : EditDataEditForm
	{
		public EditClassOfRiskForm(Employee employee)
			: base(employee)
		{
			AddText("Tätigkeit", employee.JobTitle);
			AddText("Abteilung", employee.Department);
			AddText("Betriebsnummer", employee.CompanyNumber);
		}

		protected override bool CanSave
		{
			get { return false; }
		}
	}
}
