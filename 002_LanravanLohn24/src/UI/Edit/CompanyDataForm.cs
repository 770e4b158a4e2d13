/*
 * Builds the company page from parallel name and label arrays, reading and writing values by
 * reflection under those names. The text boxes go through the base class's Save. CreateChanges
 * turns the altered boxes into changes, and ResetFields then makes the new texts the ones
 * compared. The bank buttons bypass Save: each one registers an add or remove change at once. The
 * list is then rebuilt from the client's accounts and the change list, so it shows the replayed
 * result rather than local edits.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Edit sub-page 3: the client's company data (saved as a CompanyDataChange), a further
	/// company number (AdditionalCompanyNumberChange) and the company's bank accounts (each added
	/// or removed one a BankAccountAdd/RemoveChange). The values shown are the client's with the
	/// pending changes applied in their order.
	/// </summary>
	public class CompanyDataForm : EditDataEditForm
	{
		/// <summary>
		/// Each name is both a public field of Mandant and a string property of CompanyDataChange.
		/// A name missing on either side makes GetField or GetProperty return null, and the
		/// reflection calls then throw. CompanyLabels must stay index-aligned with this array.
		/// </summary>
		private static readonly string[] CompanyFields = { "Name1", "Name2", "ShortName", "Street", "StreetNumber", "ZipCode", "City", "State", "Country", "ZipCodePostOfficeBox", "PostOfficeBox", "Phone", "Fax", "PayOfficeNumber" };
		private static readonly string[] CompanyLabels = { "Name", "Name 2", "Kurzname", "Straße", "Hausnummer", "Postleitzahl", "Ort", "Bundesland", "Land", "PLZ Postfach", "Postfach", "Telefon", "Fax", "Zahlstellennummer" };
		/// <summary>
		/// Index 0 must stay CompanyNumber, because CreateChanges reads box 0 as the number that
		/// decides whether a change is made and fills only indices 1 onward by reflection.
		/// </summary>
		private static readonly string[] NumberFields = { "CompanyNumber", "Name1", "Name2", "Street", "StreetNumber", "ZipCode", "City" };
		private static readonly string[] NumberLabels = { "Betriebsnummer", "Name", "Name 2", "Straße", "Hausnummer", "Postleitzahl", "Ort" };

		private readonly EnterToTabTextBox[] m_CompanyBoxes = new EnterToTabTextBox[CompanyFields.Length];
		private readonly EnterToTabTextBox[] m_NumberBoxes = new EnterToTabTextBox[NumberFields.Length];
		private readonly ListBox listBoxBankAccounts;
		private readonly EnterToTabTextBox textBoxBankName;
		private readonly EnterToTabTextBox textBoxBankCity;
		private readonly EnterToTabTextBox textBoxIBAN;
		private readonly EnterToTabTextBox textBoxBIC;

		public CompanyDataForm()
			: base(null)
		{
			Mandant mandant = Lohn24.Instance.Mandant;

			AddLine(Resources.IDS_MENU_EDIT_COMPANY);
			CompanyDataChange current = CurrentCompanyData(mandant);
			for (int i = 0; i < CompanyFields.Length; i++)
			{
				// The cast needs every listed property to be a string. A null value shows as an
				// empty box, since AddText turns null into "".
				m_CompanyBoxes[i] = AddText(CompanyLabels[i], (string)typeof(CompanyDataChange).GetProperty(CompanyFields[i]).GetValue(current, null));
			}

			AddLine("Weitere Betriebsnummern: " + string.Join(", ", mandant.AdditionalCompanyNumbers.ConvertAll(n => n.ToString()).ToArray()));
			for (int i = 0; i < NumberFields.Length; i++)
			{
				// The number boxes start empty, so their remembered text is "" and an untouched
				// box yields null from NewText.
				m_NumberBoxes[i] = AddText(NumberLabels[i], "");
			}

			AddLine("Bankverbindungen");
			listBoxBankAccounts = AddField("", new ListBox());
			listBoxBankAccounts.Height = 90;
			listBoxBankAccounts.FormattingEnabled = true;
			// Items are pairs of an account and the change that added it, null for the client's
			// own accounts. This handler shows only the account's text, not the pair's.
			listBoxBankAccounts.Format += (s, e) => e.Value = ((KeyValuePair<Mandant.BankAccount, Change>)e.ListItem).Key.ToString();
			textBoxBankName = AddText("Bank", "");
			textBoxBankCity = AddText("Ort der Bank", "");
			textBoxIBAN = AddText("IBAN", "");
			textBoxBIC = AddText("BIC", "");
			// A null Tag keeps the bank entry boxes out of Modified and ResetFields. Text typed
			// there never prompts a save on close and never becomes part of CreateChanges; only
			// the add button reads it.
			textBoxBankName.Tag = textBoxBankCity.Tag = textBoxIBAN.Tag = textBoxBIC.Tag = null;
			FlowLayoutPanel buttons = AddField("", new FlowLayoutPanel());
			buttons.AutoSize = true;
			Button add = new Button() { Text = "Bankverbindung hinzufügen", AutoSize = true };
			add.Click += buttonAddBank_Click;
			Button remove = new Button() { Text = "Bankverbindung entfernen", AutoSize = true };
			remove.Click += buttonRemoveBank_Click;
			buttons.Controls.Add(add);
			buttons.Controls.Add(remove);
			LoadBankAccounts();
		}

		protected override bool CanSave
		{
			// The base constructor also reads this, before this constructor's body runs, to hide
			// the buttons. AddField reads it too, so without the right every field is disabled,
			// including the bank list and the panel holding the bank buttons.
			get { return Lohn24.Instance.CurrentUser.RightEditCompanyData; }
		}

		/// <summary>
		/// The client's company data with the values of the active company data changes laid over
		/// it, in the changes' order.
		/// </summary>
		private static CompanyDataChange CurrentCompanyData(Mandant mandant)
		{
			CompanyDataChange current = new CompanyDataChange();
			foreach (string name in CompanyFields)
			{
				typeof(CompanyDataChange).GetProperty(name).SetValue(current, typeof(Mandant).GetField(name).GetValue(mandant), null);
			}
			// Later active changes overwrite earlier ones field by field, and a null field keeps
			// the earlier value. For example, stored City "A", then a change with City "B", then
			// one with City null, gives "B".
			foreach (Change change in Lohn24.Instance.Changes)
			{
				if (change is CompanyDataChange && change.IsActive)
				{
					foreach (string name in CompanyFields)
					{
						PropertyInfo property = typeof(CompanyDataChange).GetProperty(name);
						object value = property.GetValue(change, null);
						if (value != null)
						{
							property.SetValue(current, value, null);
						}
					}
				}
			}
			return current;
		}

		/// <summary>
		/// The client's accounts with the active additions and removals replayed, as the payment
		/// dialog offers them; an added account keeps its change.
		/// </summary>
		private void LoadBankAccounts()
		{
			// The list is rebuilt from scratch, so it reflects only the stored accounts and the
			// change list replayed in order.
			listBoxBankAccounts.Items.Clear();
			foreach (Mandant.BankAccount account in Lohn24.Instance.Mandant.BankAccounts)
			{
				listBoxBankAccounts.Items.Add(new KeyValuePair<Mandant.BankAccount, Change>(account, null));
			}
			foreach (Change change in Lohn24.Instance.Changes)
			{
				if (change is BankAccountAddChange && change.IsActive)
				{
					BankAccountAddChange add = (BankAccountAddChange)change;
					Mandant.BankAccount account = new Mandant.BankAccount() { BankName = add.BankName, City = add.City, BankIBAN = add.BankIBAN, BankBIC = add.BankBIC, BankNumber = add.BankNumber, AccountNumber = add.AccountNumber };
					// The added account carries its change, so removing it deletes that change
					// instead of adding a removal.
					listBoxBankAccounts.Items.Add(new KeyValuePair<Mandant.BankAccount, Change>(account, change));
				}
				else if (change is BankAccountRemoveChange && change.IsActive)
				{
					// A removal drops the first listed account with the same IBAN, whether stored
					// or added earlier. For example, stored A and B with the changes "add C" and
					// then "remove A" leave B and C. A removal with no match changes nothing.
					foreach (KeyValuePair<Mandant.BankAccount, Change> item in listBoxBankAccounts.Items)
					{
						if (item.Key.BankIBAN == ((BankAccountRemoveChange)change).BankIBAN)
						{
							listBoxBankAccounts.Items.Remove(item);
							break;
						}
					}
				}
			}
		}

		private void buttonAddBank_Click(object sender, System.EventArgs e)
		{
			// Bank name and IBAN must be non-blank and saving must be allowed. Otherwise the click
			// does nothing and the boxes keep their text.
			if (textBoxIBAN.Text.Trim().Length == 0 || textBoxBankName.Text.Trim().Length == 0 || !Lohn24.Instance.SavingChangeAllowed())
			{
				return;
			}
			BankAccountAddChange change = new BankAccountAddChange();
			change.BankName = textBoxBankName.Text.Trim();
			change.City = textBoxBankCity.Text.Trim();
			// The IBAN is stored without spaces and in upper case, so "de12 3456" becomes
			// "DE123456". LoadBankAccounts matches removals by exact IBAN string.
			change.BankIBAN = textBoxIBAN.Text.Replace(" ", "").ToUpper();
			change.BankBIC = textBoxBIC.Text.Trim();
			// Bank and account number are read back from an account holding only this IBAN, so
			// they are whatever Mandant.BankAccount gives for that IBAN.
			Mandant.BankAccount account = new Mandant.BankAccount() { BankIBAN = change.BankIBAN };
			change.BankNumber = account.BankNumber;
			change.AccountNumber = account.AccountNumber;
			// The change is registered at once, outside Save, so no documents are attached and the
			// text fields' remembered values stay as they are.
			Lohn24.Instance.AddChange(change);

			textBoxBankName.Text = textBoxBankCity.Text = textBoxIBAN.Text = textBoxBIC.Text = "";
			LoadBankAccounts();
		}

		private void buttonRemoveBank_Click(object sender, System.EventArgs e)
		{
			if (listBoxBankAccounts.SelectedItem == null || !Lohn24.Instance.SavingChangeAllowed())
			{
				return;
			}
			KeyValuePair<Mandant.BankAccount, Change> item = (KeyValuePair<Mandant.BankAccount, Change>)listBoxBankAccounts.SelectedItem;
			if (item.Value != null)
			{
				// An account that only a change added goes with that change, while it is unsent.
				if (item.Value.Status != ChangeStatus.New)
				{
					MessageBoxEx.Show(this, Resources.IDS_CANT_DELETE_SEND_BANK_CHANGE, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				Lohn24.Instance.DeleteChange(item.Value);
			}
			else
			{
				// A stored account is removed by a change carrying all of its data, and the reload
				// then drops it by its IBAN.
				BankAccountRemoveChange change = new BankAccountRemoveChange();
				change.BankName = item.Key.BankName;
				change.City = item.Key.City;
				change.BankIBAN = item.Key.BankIBAN;
				change.BankBIC = item.Key.BankBIC;
				change.BankNumber = item.Key.BankNumber;
				change.AccountNumber = item.Key.AccountNumber;
				Lohn24.Instance.AddChange(change);
			}
			LoadBankAccounts();
		}

		protected override IEnumerable<Change> CreateChanges()
		{
			// NewText leaves unaltered boxes null, so the change holds only the edited fields. It
			// is yielded only if at least one box was altered.
			CompanyDataChange company = new CompanyDataChange();
			bool companyChanged = false;
			for (int i = 0; i < CompanyFields.Length; i++)
			{
				string value = NewText(m_CompanyBoxes[i]);
				typeof(CompanyDataChange).GetProperty(CompanyFields[i]).SetValue(company, value, null);
				companyChanged |= value != null;
			}
			if (companyChanged)
			{
				// This change is yielded first, so when both changes are made, Save attaches the
				// documents to it.
				yield return company;
			}

			// An additional number is made only when box 0 has non-blank text. The other number
			// boxes give null unless typed into.
			if (m_NumberBoxes[0].Text.Trim().Length > 0)
			{
				AdditionalCompanyNumberChange number = new AdditionalCompanyNumberChange();
				number.CompanyNumber = m_NumberBoxes[0].Text.Trim();
				for (int i = 1; i < NumberFields.Length; i++)
				{
					typeof(AdditionalCompanyNumberChange).GetProperty(NumberFields[i]).SetValue(number, NewText(m_NumberBoxes[i]), null);
				}
				yield return number;
			}
		}

		protected override void ResetFields()
		{
			// The base call makes the company boxes' current text the compared text. The number
			// boxes are then emptied, with "" as their remembered text, ready for another number.
			base.ResetFields();
			foreach (EnterToTabTextBox box in m_NumberBoxes)
			{
				box.Text = "";
				box.Tag = "";
			}
		}
	}
}
