/*
 * Shows the employee's private and business contact data for editing and builds a
 * ContactDataChange from the fields the user altered, with null standing for each untouched one.
 */
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Phone numbers, e-mail addresses and emergency contact; saved as a ContactDataChange.
	/// </summary>
	public class EditContactDataForm : EditDataEditForm
	{
		private readonly EnterToTabTextBox textBoxPhone1;
		private readonly EnterToTabTextBox textBoxPhone2;
		private readonly EnterToTabTextBox textBoxMobile;
		private readonly EnterToTabTextBox textBoxEMail;
		private readonly EnterToTabTextBox textBoxEmergContact;
		private readonly CheckBox checkBoxOnlyEmerg;
		private readonly EnterToTabTextBox textBoxBusiness1Phone;
		private readonly EnterToTabTextBox textBoxBusiness2Phone;
		private readonly EnterToTabTextBox textBoxBusinessMobile;
		private readonly EnterToTabTextBox textBoxBusinessEMail;

		public EditContactDataForm(Employee employee)
			: base(employee)
		{
			// Some values come from accessor methods and others from plain properties. Either way,
			// the shown text becomes the box's remembered text for comparison.
			textBoxPhone1 = AddText("Telefon privat", employee.GetAddress1Phone(Employee.PropertyType.Current, false));
			textBoxPhone2 = AddText("Telefon (2. Adresse)", employee.GetAddress2Phone(Employee.PropertyType.Current, false));
			textBoxMobile = AddText("Mobil privat", employee.AddressMobil);
			textBoxEMail = AddText("E-Mail privat", employee.GetEMail(Employee.PropertyType.Current, false));
			textBoxEmergContact = AddText("Notfallkontakt", employee.EmergContact);
			// AddCheck stores the initial state in Tag, which IsChanged compares against.
			checkBoxOnlyEmerg = AddCheck("Nur im Notfall kontaktieren", employee.GetEmergOnly(Employee.PropertyType.Current));
			textBoxBusiness1Phone = AddText("Telefon dienstlich", employee.Business1Phone);
			textBoxBusiness2Phone = AddText("Telefon dienstlich 2", employee.Business2Phone);
			textBoxBusinessMobile = AddText("Mobil dienstlich", employee.BusinessMobile);
			textBoxBusinessEMail = AddText("E-Mail dienstlich", employee.BusinessEMail);
		}

		protected override Change CreateChange()
		{
			// Save calls this only after Modified has found an altered text box or a toggled check
			// box.
			ContactDataChange change = new ContactDataChange();
			change.Address1Phone = NewText(textBoxPhone1);
			change.Address2Phone = NewText(textBoxPhone2);
			change.AddressMobile = NewText(textBoxMobile);
			change.EMail = NewText(textBoxEMail);
			change.EmergContact = NewText(textBoxEmergContact);
			// This is null unless the box ends in a different state from its initial one. Shown
			// unchecked and then checked gives true, while checked and unchecked again gives null.
			change.OnlyEmerg = NewCheck(checkBoxOnlyEmerg);
			change.Business1Phone = NewText(textBoxBusiness1Phone);
			change.Business2Phone = NewText(textBoxBusiness2Phone);
			change.BusinessMobile = NewText(textBoxBusinessMobile);
			change.BusinessEMail = NewText(textBoxBusinessEMail);
			return change;
		}
	}
}
