/*
 * Fills read-only text fields with the employee's business data. CanSave being false makes
 * AddField disable every field and the base class hide its scan, import and save buttons.
 */
namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Shows the employee's business data; nothing is saved here.
	/// </summary>
	public class BusinessRelevantForm : EditDataEditForm
	{
		public BusinessRelevantForm(Employee employee)
			: base(employee)
		{
			AddText("Personalnummer", employee.SalaryNumber);
			AddText("Abteilung", employee.Department);
			AddText("Tätigkeit", employee.JobTitle);
			AddText("Betriebsnummer", employee.CompanyNumber);
			// Dates use the short date format of the current culture, and a missing date shows as
			// an empty field.
			AddText("Eintritt", employee.Entrance.HasValue ? employee.Entrance.Value.ToString("d") : "");
			AddText("Austritt", employee.Leave.HasValue ? employee.Leave.Value.ToString("d") : "");
			AddText("Beschäftigungsart", employee.Type.Description);
			AddText("Krankenkasse", employee.HealthInsurance);
			AddText("Steuerklasse", employee.TaxClass);
		}

		protected override bool CanSave
		{
			get { return false; }
		}
	}
}
