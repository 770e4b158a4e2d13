/*
 * Edits how the employee is paid and the bank details. A combo box offers every payment type, and
 * eight text fields are filled from the employee. CreateChange gathers them all into one
 * PaymentDataChange.
 */
using System;
using Lanravan.Lohn24.Changes;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// How the employee is paid and the bank account; saved as a PaymentDataChange.
	/// </summary>
	public class EditPaymentDataForm : EditDataEditForm
	{
		private readonly EnterToTabComboBox comboBoxPaymentType;
		private readonly EnterToTabTextBox textBoxReceiver;
		private readonly EnterToTabTextBox textBoxIBAN;
		private readonly EnterToTabTextBox textBoxBIC;
		private readonly EnterToTabTextBox textBoxBankName;
		private readonly EnterToTabTextBox textBoxBankCity;
		private readonly EnterToTabTextBox textBoxAccountNumber;
		private readonly EnterToTabTextBox textBoxBankCode;
		private readonly EnterToTabTextBox textBoxTransferReason;

		public EditPaymentDataForm(Employee employee)
			: base(employee)
		{
			// The combo box lists every value of Employee.PaymentTypeEnum and starts on the
			// employee's PaymentTypeValue.
			comboBoxPaymentType = AddChoice("Zahlungsart", employee.PaymentTypeValue, Enum.GetValues(typeof(Employee.PaymentTypeEnum)));
			textBoxReceiver = AddText("Empfänger", employee.BankReceiver);
			textBoxIBAN = AddText("IBAN", employee.BankIBAN);
			textBoxBIC = AddText("BIC", employee.BankBIC);
			textBoxBankName = AddText("Bank", employee.BankName);
			textBoxBankCity = AddText("Ort der Bank", employee.BankCity);
			textBoxAccountNumber = AddText("Kontonummer", employee.BankAccountNumber);
			textBoxBankCode = AddText("Bankleitzahl", employee.BankCode);
			textBoxTransferReason = AddText("Verwendungszweck", employee.BankTransferReason);
		}

		protected override Change CreateChange()
		{
			PaymentDataChange change = new PaymentDataChange();
			// PaymentType is set only when IsChanged reports the combo box as altered; otherwise
			// it stays as the new object holds it. The cast to the nullable enum gives null when
			// no item is selected. Each text field goes through NewText instead.
			if (IsChanged(comboBoxPaymentType))
			{
				change.PaymentType = (Employee.PaymentTypeEnum?)comboBoxPaymentType.SelectedItem;
			}
			change.BankReceiver = NewText(textBoxReceiver);
			change.BankIBAN = NewText(textBoxIBAN);
			change.BankBIC = NewText(textBoxBIC);
			change.BankName = NewText(textBoxBankName);
			change.BankCity = NewText(textBoxBankCity);
			change.BankAccountNumber = NewText(textBoxAccountNumber);
			change.BankCode = NewText(textBoxBankCode);
			change.BankTransferReason = NewText(textBoxTransferReason);
			return change;
		}
	}
}
