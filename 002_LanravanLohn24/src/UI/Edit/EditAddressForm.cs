/*
 * Shows the employee's name and address in editable boxes and turns the boxes the user altered
 * into one AddressChange, which the base class's Save registers.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Name and address of an employee; saved as an AddressChange.
	/// </summary>
	public class EditAddressForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxTitle;
		private readonly EnterToTabTextBox textBoxFirstName;
		private readonly EnterToTabTextBox textBoxLastName;
		private readonly EnterToTabTextBox textBoxStreet;
		private readonly EnterToTabTextBox textBoxStreetNumber;
		private readonly EnterToTabTextBox textBoxSupplement;
		private readonly EnterToTabTextBox textBoxZipCode;
		private readonly EnterToTabTextBox textBoxCity;
		private readonly EnterToTabTextBox textBoxState;
		private readonly EnterToTabTextBox textBoxCountry;

		public EditAddressForm(Employee employee)
			: base(employee)
		{
			// A null value from the employee shows as "", and that becomes the box's remembered
			// text.
			textBoxTitle = AddText("Titel", employee.Title);
			textBoxFirstName = AddText("Vorname", employee.FirstName);
			textBoxLastName = AddText("Nachname", employee.LastName);
			textBoxStreet = AddText("Straße", employee.Address1Street);
			textBoxStreetNumber = AddText("Hausnummer", employee.Address1StreetNumber);
			textBoxSupplement = AddText("Adresszusatz", employee.Address1Supplement);
			textBoxZipCode = AddText("Postleitzahl", employee.Address1ZipCode);
			textBoxCity = AddText("Ort", employee.Address1City);
			textBoxState = AddText("Bundesland", employee.Address1State);
			textBoxCountry = AddText("Land", employee.Address1Country);
		}

		protected override Change CreateChange()
		{
			// Each property is null when its box kept its shown text and holds the new text
			// otherwise. Clearing a filled box gives "", not null, so an erased street is sent as
			// empty while an untouched one is left out.
			AddressChange change = new AddressChange();
			change.Title = NewText(textBoxTitle);
			change.FirstName = NewText(textBoxFirstName);
			change.LastName = NewText(textBoxLastName);
			change.Address1Street = NewText(textBoxStreet);
			change.Address1StreetNumber = NewText(textBoxStreetNumber);
			change.Address1Supplement = NewText(textBoxSupplement);
			change.Address1ZipCode = NewText(textBoxZipCode);
			change.Address1City = NewText(textBoxCity);
			change.Address1State = NewText(textBoxState);
			change.Address1Country = NewText(textBoxCountry);
			// The change is returned even when nothing was altered, because Save returns before
			// calling this unless Modified is true.
			return change;
		}
	}
}
