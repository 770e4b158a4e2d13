/*
 * Collects the data of a person to be hired and stores it as a NewEmployeeChange holding the same
 * input twice. One copy is a NewEmployeeJson filled by reflection from the property names in
 * m_Fields; the other is an XML list of control-name/value pairs. LoadChange refills the fields
 * from the XML when it is present and otherwise from the JSON, and CreateChange writes both again.
 * The sex choice lives outside m_Fields and is stored as three boolean entries plus a one-letter
 * code. Saving over a stored change that is still New deletes the old one first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Edit sub-page 2: the data of an employee to be hired, saved as a NewEmployeeChange. The
	/// change carries the data as NewEmployeeJson and the form's state as a list of
	/// NewEmployeeXMLHelper entries keyed by the controls' names (which the temporary employees
	/// are built from); a saved change reopens here with its values.
	/// </summary>
	public class NewEmployeeForm : EditDataEditForm
	{
		/// <summary>
		/// Three parallel arrays indexed by the combo box position: the text shown, the XML key and
		/// the JSON code of the same choice.
		/// </summary>
		private static readonly string[] SexTexts = { "männlich", "weiblich", "divers" };
		private static readonly string[] SexKeys = { "radioButtonMale", "radioButtonFemale", "radioButtonMiscellaneous" };
		private static readonly string[] SexCodes = { "M", "W", "D" };

		/// <summary>
		/// Each field with the NewEmployeeJson property it holds (null: kept in the form state only).
		/// </summary>
		private readonly List<KeyValuePair<Control, string>> m_Fields = new List<KeyValuePair<Control, string>>();
		private readonly EnterToTabComboBox comboBoxSex;
		/// <summary>
		/// The change shown or last created; CreateChange checks it to replace a stored change that
		/// is still new.
		/// </summary>
		private NewEmployeeChange m_Change;

		public NewEmployeeForm()
			: base(null)
		{
			AddLine(Resources.IDS_MENU_NEW_EMPLOYEE);
			AddTextField("textBoxSalaryID", "Personalnummer", "SalaryID");
			AddTextField("textBoxTitle", "Titel", "Title");
			AddTextField("textBoxFirstName", "Vorname", "FirstName");
			AddTextField("textBoxName", "Nachname", "Name");
			comboBoxSex = AddChoice("Geschlecht", null, SexTexts);
			AddTextField("textBoxStreet", "Straße", "Street");
			AddTextField("textBoxStreetNumber", "Hausnummer", "StreetNumber");
			AddTextField("textBoxZipCode", "Postleitzahl", "ZipCode");
			AddTextField("textBoxCity", "Ort", "City");
			AddTextField("textBoxState", "Bundesland", "State");
			Bind(AddDate("Geburtsdatum", null), "textBoxBirthDate", "BirthDate");
			AddTextField("textBoxBirthName", "Geburtsname", "BirthName");
			AddTextField("textBoxBirthCity", "Geburtsort", "BirthCity");
			AddTextField("textBoxBirthCountry", "Geburtsland", "BirthCountry");
			AddTextField("textBoxNationality", "Staatsangehörigkeit", "Nationality");
			AddTextField("textBoxFamilyStatus", "Familienstand", "FamilyStatus");
			Bind(AddNumber("Kinder", null), "unitTextBoxChildren", "Children");
			AddTextField("textBoxPhone", "Telefon", "Phone");
			AddTextField("textBoxMobile", "Mobil", "Mobile");
			AddTextField("textBoxPrivateMail", "E-Mail privat", "PrivateMail");
			AddTextField("textBoxBEMail", "E-Mail dienstlich", null);
			Bind(AddDate("Eintritt", null), "textBoxEntrance", "EntryDate");
			// Offers each non-empty department of the existing employees once, in the order met;
			// the DropDown style still allows typing a new one.
			List<string> departments = new List<string>();
			foreach (Employee employee in Lohn24.Instance.Employees)
			{
				if (!string.IsNullOrEmpty(employee.Department) && !departments.Contains(employee.Department))
				{
					departments.Add(employee.Department);
				}
			}
			EnterToTabComboBox comboBoxDepartment = AddChoice("Abteilung", null, departments);
			comboBoxDepartment.DropDownStyle = ComboBoxStyle.DropDown;
			Bind(comboBoxDepartment, "comboBoxDepartment", "Department");
			AddTextField("textBoxEmployedAs", "Tätigkeit", "EmployedAs");
			AddTextField("textBoxTaxClass", "Steuerklasse", "TaxClass");
			AddTextField("textBoxIdentificationNumber", "Steuer-ID", "IdentificationNumber");
			AddTextField("textBoxHealthInsurance", "Krankenkasse", "HealthInsurance");
			AddTextField("textBoxHoursPerWeek", "Wochenstunden", "HoursPerWeek");
			Bind(AddNumber("Urlaubstage im Jahr", null), "unitTextBoxVacationDaysPerYear", "VacationDaysPerYear");
			AddTextField("textBoxBankName", "Bank", "BankName");
			AddTextField("textBoxBankIBAN", "IBAN", "BankIBAN");
			AddTextField("textBoxBankBIC", "BIC", "BankBIC");
			AddTextField("textBoxMessage", "Bemerkung", "Message");
		}

		private void AddTextField(string name, string label, string property)
		{
			Bind(AddText(label, ""), name, property);
		}

		/// <summary>
		/// The name is the key under which the value is written to and looked up in the XML state,
		/// so it must be unique among the fields.
		/// </summary>
		private void Bind(Control control, string name, string property)
		{
			control.Name = name;
			m_Fields.Add(new KeyValuePair<Control, string>(control, property));
		}

		/// <summary>
		/// Shows a saved new employee; saving again replaces its change while that is still new.
		/// </summary>
		public void LoadChange(NewEmployeeChange change)
		{
			m_Change = change;
			if (!string.IsNullOrWhiteSpace(change.SavedXML))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<NewEmployeeXMLHelper>));
				foreach (NewEmployeeXMLHelper entry in (List<NewEmployeeXMLHelper>)serializer.Deserialize(new StringReader(change.SavedXML)))
				{
					// The sex keys are not in m_Fields; the entry whose value is true picks the
					// combo index, so radioButtonFemale selects index 1, weiblich.
					int sex = Array.IndexOf(SexKeys, entry.Key);
					if (sex >= 0 && entry.Value is bool && (bool)entry.Value)
					{
						comboBoxSex.SelectedIndex = sex;
					}
					Control control = m_Fields.Find(f => f.Key.Name == entry.Key).Key;
					if (control != null)
					{
						SetValue(control, entry.Value);
					}
				}
			}
			else
			{
				// Without XML the JSON is read back. The sex code maps to its index, and an
				// unknown or null code gives -1, which leaves nothing selected.
				comboBoxSex.SelectedIndex = Array.IndexOf(SexCodes, change.newEmployee.Sex);
				foreach (KeyValuePair<Control, string> field in m_Fields)
				{
					if (field.Value != null)
					{
						SetValue(field.Key, typeof(NewEmployeeJson).GetProperty(field.Value).GetValue(change.newEmployee, null));
					}
				}
			}
			ResetFields();
		}

		private static void SetValue(Control control, object value)
		{
			if (control is DateTextBox)
			{
				((DateTextBox)control).Value = value is DateTime ? (DateTime?)value : null;
				// The XML state stores date boxes by their text, so a string value is shown
				// exactly as it was typed.
				if (value is string)
				{
					control.Text = (string)value;
				}
			}
			else if (control is UnitTextBox)
			{
				// Parses the value's text as a decimal in the current culture; null or unparsable
				// text clears the field.
				decimal number;
				((UnitTextBox)control).Value = value != null && decimal.TryParse(value.ToString(), out number) ? (decimal?)number : null;
			}
			else
			{
				control.Text = value == null ? "" : value.ToString();
			}
		}

		/// <summary>
		/// The field's value as the property's type wants it: dates and whole numbers as such,
		/// everything else as its text (null when empty).
		/// </summary>
		private static object GetValue(Control control, Type type)
		{
			if (control is DateTextBox)
			{
				return ((DateTextBox)control).Value;
			}
			// The cast requires every whole-number property to be bound to a UnitTextBox; the
			// decimal is truncated toward zero, so 2.7 becomes 2.
			if (type == typeof(int?))
			{
				decimal? number = ((UnitTextBox)control).Value;
				return number.HasValue ? (int?)decimal.ToInt32(number.Value) : null;
			}
			return control.Text.Length == 0 ? null : control.Text;
		}

		protected override bool CheckInput()
		{
			// First and last name must be non-blank after trimming; after that the user must
			// confirm, and No cancels the save.
			if (m_Fields.Find(f => f.Key.Name == "textBoxName").Key.Text.Trim().Length == 0
				|| m_Fields.Find(f => f.Key.Name == "textBoxFirstName").Key.Text.Trim().Length == 0)
			{
				MessageBoxEx.Show(this, "Bitte geben Sie Vor- und Nachnamen ein.", Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return MessageBoxEx.Show(this, Resources.IDS_CONFIRM_NEW_EMPLOYEE_SAVE, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		protected override Change CreateChange()
		{
			NewEmployeeJson json = new NewEmployeeJson();
			List<NewEmployeeXMLHelper> state = new List<NewEmployeeXMLHelper>();
			foreach (KeyValuePair<Control, string> field in m_Fields)
			{
				if (field.Value != null)
				{
					PropertyInfo property = typeof(NewEmployeeJson).GetProperty(field.Value);
					property.SetValue(json, GetValue(field.Key, property.PropertyType), null);
				}
				// Every field goes into the state, including those without a JSON property:
				// numbers as nullable decimals, all others as their text.
				object value = field.Key is UnitTextBox ? (object)((UnitTextBox)field.Key).Value : field.Key.Text;
				state.Add(new NewEmployeeXMLHelper() { Key = field.Key.Name, Value = value });
			}
			for (int i = 0; i < SexKeys.Length; i++)
			{
				state.Add(new NewEmployeeXMLHelper() { Key = SexKeys[i], Value = comboBoxSex.SelectedIndex == i });
			}
			// No selection (index -1) saves no sex code.
			json.Sex = comboBoxSex.SelectedIndex >= 0 ? SexCodes[comboBoxSex.SelectedIndex] : null;

			NewEmployeeChange change = new NewEmployeeChange();
			change.newEmployee = json;
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(List<NewEmployeeXMLHelper>)).Serialize(writer, state);
			change.SavedXML = writer.ToString();

			// A loaded change whose ID is not -1 and whose status is still New is deleted before
			// the new one is returned, so saving twice does not leave two changes.
			if (m_Change != null && m_Change.ID != -1 && m_Change.Status == ChangeStatus.New)
			{
				Lohn24.Instance.DeleteChange(m_Change);
			}
			m_Change = change;
			return change;
		}
	}
}
