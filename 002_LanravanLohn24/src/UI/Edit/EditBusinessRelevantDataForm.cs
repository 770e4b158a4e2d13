/*
 * Edits department, job title and company number, and saves only the altered ones as a
 * BusinessRelevantDataChange through the base class's Save.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Department, job title and company number; saved as a BusinessRelevantDataChange.
	/// </summary>
	public class EditBusinessRelevantDataForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxDepartment;
		private readonly EnterToTabTextBox textBoxJobTitle;
		private readonly EnterToTabTextBox textBoxCompanyNumber;

		public EditBusinessRelevantDataForm(Employee employee)
			: base(employee)
		{
			textBoxDepartment = AddText("Abteilung", employee.Department);
			textBoxJobTitle = AddText("Tätigkeit", employee.JobTitle);
			textBoxCompanyNumber = AddText("Betriebsnummer", employee.CompanyNumber);
		}

		protected override Change CreateChange()
		{
			BusinessRelevantDataChange change = new BusinessRelevantDataChange();
			// Unaltered boxes give null, so editing only the job title yields a change with
			// Department and CompanyNumber null.
			change.Department = NewText(textBoxDepartment);
			change.JobTitle = NewText(textBoxJobTitle);
			change.CompanyNumber = NewText(textBoxCompanyNumber);
			return change;
		}
	}
}
