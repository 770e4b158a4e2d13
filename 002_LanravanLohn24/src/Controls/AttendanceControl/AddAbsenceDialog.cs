/*
 * Collects one absence in a modal dialog: its kind, its first and last day, whether each of those
 * is whole or half, and for a custom absence a title and a colour. The first constructor offers
 * only the kinds the user may enter for one employee. The second fixes the kind and the days for
 * several employees. OK closes the dialog only after validation, so callers read the properties
 * once DialogResult is OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Asks for an absence: its kind, first and last day and whether these are whole or half
    /// days, and for an other absence its title and colour. With the second constructor kind and
    /// days are given (the selection in the array) and only title and colour are asked. The
    /// caller enters the absence from the properties.
    /// </summary>
    public class AddAbsenceDialog : Dialog
    {
        #region Fields

        /// <summary>
        /// In both arrays index 0 is a whole day and index 1 a half day; StartDayPart and
        /// EndDayPart read these indexes.
        /// </summary>
        private static readonly string[] m_StartParts = { "ganzer Tag", "ab Mittag" };
        private static readonly string[] m_EndParts = { "ganzer Tag", "bis Mittag" };

        /// <summary>
        /// Holds the kind for each combo box item at the same index; AddType is the only code that
        /// adds to either list.
        /// </summary>
        private readonly List<AbsenceType> m_Types = new List<AbsenceType>();
        /// <summary>
        /// The colour is kept across kind changes; CustomColor returns it only while the custom
        /// kind is selected.
        /// </summary>
        private Color m_CustomColor = CellValueCustom.StaticColor;

        private Label labelEmployees;
        private Label labelType;
        private ComboBox comboBoxType;
        private Label labelStart;
        private DateTextBox dateTextBoxStart;
        private ComboBox comboBoxStartPart;
        private Label labelEnd;
        private DateTextBox dateTextBoxEnd;
        private ComboBox comboBoxEndPart;
        private Label labelTitle;
        private TextBox textBoxTitle;
        private Button buttonColor;
        private Button buttonOK;
        private Button buttonCancel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// An absence of the employee, from date on; the kinds offered are those the user may
        /// enter for this employee.
        /// </summary>
        public AddAbsenceDialog(DateTime date, Employee employee)
        {
            InitializeComponent();
            labelEmployees.Text = "[" + employee.SalaryNumber + "] " + employee.Name;
            User user = Lohn24.Instance.CurrentUser;
            // Each kind is offered only with its own right for this employee, so the list can stay
            // empty.
            if (user.HasRightIllness(employee.ID))
                AddType(AbsenceType.Illness, "Krank");
            if (user.HasRightVacation(employee.ID))
                AddType(AbsenceType.Vacation, "Urlaub");
            if (user.HasRightVacationPlanned(employee.ID))
                AddType(AbsenceType.VacationPlanned, "Urlaub geplant");
            if (user.HasRightCustomAbsence(employee.ID))
                AddType(AbsenceType.Custom, "Sonstige Abwesenheit");
            // With no kind, the selection stays at -1 and OK refuses with the rights message.
            if (comboBoxType.Items.Count > 0)
                comboBoxType.SelectedIndex = 0;
            dateTextBoxStart.Value = date.Date;
            dateTextBoxEnd.Value = date.Date;
            comboBoxStartPart.SelectedIndex = 0;
            comboBoxEndPart.SelectedIndex = 0;
            // Setting SelectedIndex above already refreshed the custom fields through the event;
            // this call also covers an empty list.
            UpdateCustomFields();
        }

        /// <summary>
        /// An absence of the given kind and days for the employees; only title and colour are
        /// asked.
        /// </summary>
        public AddAbsenceDialog(DateTime startDay, decimal startDayPart, DateTime endDay, decimal endDayPart, AbsenceType type, List<Employee> employees)
        {
            InitializeComponent();
            List<string> names = new List<string>();
            foreach (Employee employee in employees)
                names.Add(employee.Name);
            labelEmployees.Text = string.Join(", ", names);
            // Except for Custom, the shown text is the enum member's name.
            AddType(type, type == AbsenceType.Custom ? "Sonstige Abwesenheit" : type.ToString());
            comboBoxType.SelectedIndex = 0;
            dateTextBoxStart.Value = startDay.Date;
            dateTextBoxEnd.Value = endDay.Date;
            // Any part above 0 selects ab Mittag and any part below 1 selects bis Mittag, so 0.5
            // maps back to 0.5.
            comboBoxStartPart.SelectedIndex = startDayPart > 0 ? 1 : 0;
            comboBoxEndPart.SelectedIndex = endDayPart < 1 ? 1 : 0;
            comboBoxType.Enabled = dateTextBoxStart.Enabled = dateTextBoxEnd.Enabled = comboBoxStartPart.Enabled = comboBoxEndPart.Enabled = false;
            UpdateCustomFields();
        }

        #endregion Constructors

        #region Properties

        public AbsenceType SelectedAbsenceType
        {
            // With nothing selected this falls back to Illness; buttonOK_Click checks the index
            // before relying on it.
            get { return comboBoxType.SelectedIndex >= 0 ? m_Types[comboBoxType.SelectedIndex] : AbsenceType.Illness; }
        }

        public Color? CustomColor
        {
            get { return SelectedAbsenceType == AbsenceType.Custom ? m_CustomColor : (Color?)null; }
        }

        public string CustomTitle
        {
            get { return SelectedAbsenceType == AbsenceType.Custom ? textBoxTitle.Text.Trim() : null; }
        }

        public DateTime StartDay
        {
            // An empty box falls back to today; OK rejects empty dates, so after OK this is always
            // the entered date.
            get { return dateTextBoxStart.Value ?? DateTime.Today; }
        }

        public DateTime EndDay
        {
            get { return dateTextBoxEnd.Value ?? StartDay; }
        }

        /// <summary>
        /// 0 for a whole first day, 0.5 when the absence starts at noon.
        /// </summary>
        public decimal StartDayPart
        {
            get { return comboBoxStartPart.SelectedIndex == 1 ? 0.5m : 0m; }
        }

        /// <summary>
        /// 1 for a whole last day, 0.5 when the absence ends at noon.
        /// </summary>
        public decimal EndDayPart
        {
            // A single whole day is therefore 0 to 1, and a morning only is 0 to 0.5.
            get { return comboBoxEndPart.SelectedIndex == 1 ? 0.5m : 1m; }
        }

        #endregion Properties

        #region Methods

        private void AddType(AbsenceType type, string text)
        {
            m_Types.Add(type);
            comboBoxType.Items.Add(text);
        }

        /// <summary>
        /// Runs after every kind or colour change, so the title and the colour button show only for
        /// a custom absence.
        /// </summary>
        private void UpdateCustomFields()
        {
            bool custom = SelectedAbsenceType == AbsenceType.Custom;
            labelTitle.Visible = textBoxTitle.Visible = buttonColor.Visible = custom;
            buttonColor.BackColor = m_CustomColor;
        }

        #endregion Methods

        #region Event handlers

        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCustomFields();
        }

        private void buttonColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = m_CustomColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_CustomColor = dialog.Color;
                    UpdateCustomFields();
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // CustomTitle is trimmed, so a title of only spaces counts as empty.
            string error = null;
            // The checks run in order and the first one that fails gives the message. On a single
            // day, from noon (0.5) to noon (0.5) fails because 0.5 <= 0.5, while 0 to 1 and 0.5 to
            // 1 pass.
            if (comboBoxType.SelectedIndex < 0)
                error = "Sie haben keine Rechte, für diesen Arbeitnehmer Abwesenheiten einzutragen.";
            else if (dateTextBoxStart.Value == null || dateTextBoxEnd.Value == null)
                error = "Bitte den ersten und den letzten Tag als Datum eingeben.";
            else if (EndDay < StartDay || (EndDay == StartDay && EndDayPart <= StartDayPart))
                error = "Der letzte Tag darf nicht vor dem ersten liegen.";
            else if (SelectedAbsenceType == AbsenceType.Custom && CustomTitle.Length == 0)
                error = "Bitte eine Bezeichnung der Abwesenheit eingeben.";
            if (error != null)
            {
                MessageBoxEx.Show(this, error, "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }
            // OK is set here because buttonOK was created with DialogResult.None, which keeps the
            // dialog open when validation fails.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion Event handlers

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelEmployees = AttendanceDialog.CreateLabel("", 12, 12, 356);
            this.labelEmployees.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelType = AttendanceDialog.CreateLabel("&Art:", 12, 43, 90);
            this.comboBoxType = new ComboBox();
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new Point(105, 40);
            this.comboBoxType.Size = new Size(263, 21);
            this.comboBoxType.TabIndex = 0;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            this.labelStart = AttendanceDialog.CreateLabel("&Von:", 12, 73, 90);
            this.dateTextBoxStart = new DateTextBox();
            this.dateTextBoxStart.Location = new Point(105, 70);
            this.dateTextBoxStart.Size = new Size(100, 21);
            this.dateTextBoxStart.TabIndex = 1;
            this.comboBoxStartPart = new ComboBox();
            this.comboBoxStartPart.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStartPart.Items.AddRange(m_StartParts);
            this.comboBoxStartPart.Location = new Point(215, 70);
            this.comboBoxStartPart.Size = new Size(153, 21);
            this.comboBoxStartPart.TabIndex = 2;
            this.labelEnd = AttendanceDialog.CreateLabel("&Bis:", 12, 103, 90);
            this.dateTextBoxEnd = new DateTextBox();
            this.dateTextBoxEnd.Location = new Point(105, 100);
            this.dateTextBoxEnd.Size = new Size(100, 21);
            this.dateTextBoxEnd.TabIndex = 3;
            this.comboBoxEndPart = new ComboBox();
            this.comboBoxEndPart.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEndPart.Items.AddRange(m_EndParts);
            this.comboBoxEndPart.Location = new Point(215, 100);
            this.comboBoxEndPart.Size = new Size(153, 21);
            this.comboBoxEndPart.TabIndex = 4;
            this.labelTitle = AttendanceDialog.CreateLabel("Bezei&chnung:", 12, 133, 90);
            this.textBoxTitle = new TextBox();
            this.textBoxTitle.Location = new Point(105, 130);
            this.textBoxTitle.Size = new Size(180, 21);
            this.textBoxTitle.TabIndex = 5;
            this.buttonColor = new Button();
            this.buttonColor.FlatStyle = FlatStyle.Flat;
            this.buttonColor.Location = new Point(295, 129);
            this.buttonColor.Size = new Size(73, 23);
            this.buttonColor.TabIndex = 6;
            this.buttonColor.Text = "&Farbe";
            this.buttonColor.UseVisualStyleBackColor = false;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            this.buttonOK = AttendanceDialog.CreateButton("&OK", 162, 170, DialogResult.None);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 268, 170, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 8;
            this.SuspendLayout();
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 207);
            this.Controls.AddRange(new Control[] { this.labelEmployees, this.labelType, this.comboBoxType, this.labelStart, this.dateTextBoxStart,
                this.comboBoxStartPart, this.labelEnd, this.dateTextBoxEnd, this.comboBoxEndPart, this.labelTitle, this.textBoxTitle,
                this.buttonColor, this.buttonOK, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AddAbsenceDialog";
            this.Text = "Abwesenheit eintragen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
