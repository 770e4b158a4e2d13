/*
 * Edits one free employee on a page built from the s_TextFields table, where each entry yields a
 * label and a text box. SelectedEmployee and Save copy between those boxes and the Employee
 * properties by reflection. SelectedEmployee also takes a snapshot string of all inputs, and
 * MadeChanges compares it with the current inputs. Save writes the fields back, stores the
 * employee and re-selects it so the snapshot matches again. CanClose uses this to ask about
 * unsaved edits before the page is left.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// The data of one free employee, as the FreeEmployee table keeps it. With no employee
    /// selected the fields make a new one.
    /// </summary>
    public class EditFreeEmployeeForm : ContentForm
    {
        /// <summary>
        /// Caption and Employee property of each text field, in the order shown.
        /// </summary>
        private static readonly string[][] s_TextFields =
        {
            new[] { "Personalnummer", "SalaryNumber" },
            new[] { "Titel", "Title" },
            new[] { "Vorname", "FirstName" },
            new[] { "Nachname", "LastName" },
            new[] { "Nationalität", "Nationality" },
            new[] { "Straße", "Address1Street" },
            new[] { "Hausnummer", "Address1StreetNumber" },
            new[] { "Adresszusatz", "Address1Supplement" },
            new[] { "PLZ", "Address1ZipCode" },
            new[] { "Ort", "Address1City" },
            new[] { "Bundesland", "Address1State" },
            new[] { "Land", "Address1Country" },
            new[] { "Telefon", "Address1Phone" },
            new[] { "Mobil", "AddressMobil" },
            new[] { "E-Mail", "EMail" },
            new[] { "Telefon geschäftlich 1", "Business1Phone" },
            new[] { "Telefon geschäftlich 2", "Business2Phone" },
            new[] { "Mobil geschäftlich", "BusinessMobile" },
            new[] { "E-Mail geschäftlich", "BusinessEMail" },
            new[] { "Abteilung", "Department" },
        };

        private Employee m_Employee;
        private string m_LoadedValues = "";
        private BlockHeader blockHeader;
        /// <summary>
        /// Parallel to s_TextFields: textBoxes[i] edits the property named in s_TextFields[i][1].
        /// </summary>
        private TextBox[] textBoxes;
        private ComboBox comboBoxSex;
        private CheckBox checkBoxOnlyEmerg;
        private DateTextBox dateTextBoxEntrance;

        public EditFreeEmployeeForm()
        {
            InitializeComponent();
            SelectedEmployee(null);
        }

        /// <summary>
        /// Shows the employee's data, or empty fields for a new one (null).
        /// </summary>
        public void SelectedEmployee(Employee employee)
        {
            m_Employee = employee;
            blockHeader.Text = employee == null ? Resources.IDS_MENU_EXTRAS_FREE_EMPLOYEE : employee.Name;
            // Values are read by reflection and cast to string, and Save sets them the same way,
            // so every listed property must be a string property of Employee.
            for (int i = 0; i < s_TextFields.Length; i++)
                textBoxes[i].Text = employee == null ? "" : (string)typeof(Employee).GetProperty(s_TextFields[i][1]).GetValue(employee, null);
            // The combo index is used as the numeric value of Employee.SexEnum here and in Save,
            // so the item order must follow that enum.
            comboBoxSex.SelectedIndex = (int)(employee == null ? Employee.SexEnum.Unknown : employee.Sex);
            checkBoxOnlyEmerg.Checked = employee != null && employee.OnlyEmerg == true;
            dateTextBoxEntrance.Value = employee == null ? null : employee.Entrance;
            // The snapshot is taken after all fields are filled, so loading itself never counts as
            // a change.
            m_LoadedValues = CurrentValues();
        }

        private string CurrentValues()
        {
            // Joins the sex index, emergency flag, date and every text box with "|" in a fixed
            // order, so two calls on unchanged fields give the same string.
            string values = comboBoxSex.SelectedIndex + "|" + checkBoxOnlyEmerg.Checked + "|" + dateTextBoxEntrance.Value;
            foreach (TextBox textBox in textBoxes)
                values += "|" + textBox.Text;
            return values;
        }

        public bool MadeChanges()
        {
            return CurrentValues() != m_LoadedValues;
        }

        /// <summary>
        /// Writes the fields into the employee (a new one when none is selected) and stores it.
        /// </summary>
        public bool Save()
        {
            Employee employee = m_Employee;
            // Nothing is selected, so a new free employee with ID -1 is created from the fields.
            if (employee == null)
            {
                employee = new Employee(Lohn24.Instance.CurrentYear);
                employee.ID = -1;
                employee.IsFreeEmployee = true;
            }
            for (int i = 0; i < s_TextFields.Length; i++)
                typeof(Employee).GetProperty(s_TextFields[i][1]).SetValue(employee, textBoxes[i].Text, null);
            employee.Sex = (Employee.SexEnum)comboBoxSex.SelectedIndex;
            employee.OnlyEmerg = checkBoxOnlyEmerg.Checked;
            employee.Entrance = dateTextBoxEntrance.Value;
            // A free employee's entrance is the date of its one condition, as the database layer
            // reads it; the condition is a copy, since the read shares one among them all.
            if (dateTextBoxEntrance.Value.HasValue)
            {
                // The first existing condition lends its name, description and groups to the copy;
                // otherwise they come from an empty condition. With no date, Conditions stays
                // unchanged.
                Employee.Condition condition = employee.Conditions != null && employee.Conditions.Count > 0 ? employee.Conditions.First.Value : new Employee.Condition();
                employee.Conditions = new LinkedList<Employee.Condition>(new[] { new Employee.Condition { Date = dateTextBoxEntrance.Value.Value, Name = condition.Name, Description = condition.Description, MainGroup = condition.MainGroup, SubGroup = condition.SubGroup } });
            }
            Lohn24.Instance.SaveFreeEmployee(employee);
            // Re-selecting refreshes the header and the snapshot, so MadeChanges is false right
            // after saving.
            SelectedEmployee(employee);
            return true;
        }

        public override bool CanClose()
        {
            if (!MadeChanges())
                return true;
            // Yes saves and closes, No drops the edits, and Cancel or closing the box keeps the
            // page open.
            switch (MessageBoxEx.Show(this, Resources.IDS_SAVE_CHANGES_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return Save();
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        public override void SetStartFocus()
        {
            // The first text field, Personalnummer, gets the focus.
            textBoxes[0].Focus();
        }

        /// <summary>
        /// Rows are added in this order: sex, the text fields in table order, the emergency check
        /// box, the entry date, then a final row of height 0.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel table = PageControls.Table("", 180, 0);
            this.blockHeader = (BlockHeader)table.GetControlFromPosition(0, 0);
            this.textBoxes = new TextBox[s_TextFields.Length];
            this.comboBoxSex = PageControls.ComboBox("männlich", "weiblich", "unbekannt", "divers");
            this.checkBoxOnlyEmerg = PageControls.CheckBox("Private Nummern nur im Notfall");
            this.dateTextBoxEntrance = new DateTextBox { Format = "d", EnterIsTab = true, BackColor = PageControls.InputColor, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill };

            PageControls.AddRow(table, 27, PageControls.Label("Geschlecht:"), this.comboBoxSex);
            for (int i = 0; i < s_TextFields.Length; i++)
            {
                this.textBoxes[i] = PageControls.TextBox();
                PageControls.AddRow(table, 27, PageControls.Label(s_TextFields[i][0] + ":"), this.textBoxes[i]);
            }
            PageControls.AddRow(table, 27, null, this.checkBoxOnlyEmerg);
            PageControls.AddRow(table, 27, PageControls.Label("Beginn der Tätigkeit:"), this.dateTextBoxEntrance);
            PageControls.AddRow(table, 0);
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "EditFreeEmployeeForm";
            this.Text = Resources.IDS_MENU_EXTRAS_FREE_EMPLOYEE;
            this.ResumeLayout(false);
        }
    }
}
