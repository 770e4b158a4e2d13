/*
 * Fills an EditDataEditForm with text rows of the employee's data and turns saving off through
 * CanSave.
 */
namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Shows the employee's personal data and both addresses; nothing is saved here.
	/// </summary>
	public class AddressForm : EditDataEditForm
	{
		public AddressForm(Employee employee)
			: base(employee)
		{
			AddText("Name", employee.LongName);
			AddText("Geburtsdatum", employee.DateOfBirth.HasValue ? employee.DateOfBirth.Value.ToString("d") : "");
			AddText("Staatsangehörigkeit", employee.Nationality);
			AddText("Familienstand", employee.FamilyStatus);
			AddText("Adresse", employee.AddressOneLine);
			// Trim removes the spaces and commas left at the ends by empty parts; for example,
			// with all parts empty the joined " ,  " trims to an empty string.
			AddText("2. Adresse", (employee.Address2Street + " " + employee.Address2StreetNumber + ", " + employee.Address2ZipCode + " " + employee.Address2City).Trim(' ', ','));
			AddText("Telefon", employee.Address1Phone);
			AddText("E-Mail", employee.EMail);
		}

		protected override bool CanSave
		{
			get { return false; }
		}
	}
}
