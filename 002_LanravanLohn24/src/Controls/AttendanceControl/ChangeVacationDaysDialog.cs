/*
 * Lets the user override how many vacation days an absence counts. The box starts with the stored
 * value or, if none is stored, with the calculated days, which are also shown for comparison. OK
 * closes only for a non-negative number, and the caller reads NewValue afterwards; the dialog
 * itself changes neither the employee nor the absence.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Asks for the vacation days a vacation counts with, shown beside the days calculated from
    /// the working days; NewValue is the entered number.
    /// </summary>
    public class ChangeVacationDaysDialog : Dialog
    {
        private Label labelEmployee;
        private Label labelRange;
        private Label labelCalculated;
        private Label labelNewValue;
        private UnitTextBox unitTextBoxNewValue;
        private Button buttonOK;
        private Button buttonCancel;

        public ChangeVacationDaysDialog(Employee employee, Absence absence)
        {
            InitializeComponent();
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name;
            labelRange.Text = "Urlaub vom " + absence.StartDay.ToString("dd.MM.yyyy") + " bis " + absence.EndDay.ToString("dd.MM.yyyy");
            labelCalculated.Text = "Berechnete Urlaubstage: " + employee.GetCalculatedVacationDays(absence).ToString("0.##");
            // A null Value means no override is stored, so the calculated days are the starting
            // value.
            unitTextBoxNewValue.Value = absence.Value ?? employee.GetCalculatedVacationDays(absence);
        }

        public decimal NewValue
        {
            // Gives 0 for an empty box, but OK never closes with an empty one.
            get { return unitTextBoxNewValue.Value ?? 0m; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Besides AllowNegative on the box, an empty or negative value is rejected here before
            // OK is set.
            if (unitTextBoxNewValue.Value == null || unitTextBoxNewValue.Value < 0)
            {
                MessageBoxEx.Show(this, "Bitte die anzurechnenden Urlaubstage als Zahl eingeben.", "Eingabe prüfen", MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 316);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.labelRange = AttendanceDialog.CreateLabel("", 12, 34, 316);
            this.labelCalculated = AttendanceDialog.CreateLabel("", 12, 56, 316);
            this.labelNewValue = AttendanceDialog.CreateLabel("&Anzurechnende Tage:", 12, 87, 150);
            this.unitTextBoxNewValue = new UnitTextBox();
            this.unitTextBoxNewValue.AllowNegative = false;
            this.unitTextBoxNewValue.Location = new Point(168, 84);
            this.unitTextBoxNewValue.Size = new Size(80, 21);
            this.unitTextBoxNewValue.TabIndex = 0;
            this.buttonOK = AttendanceDialog.CreateButton("&OK", 122, 122, DialogResult.None);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 228, 122, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 2;
            this.SuspendLayout();
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(340, 159);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.labelRange, this.labelCalculated, this.labelNewValue,
                this.unitTextBoxNewValue, this.buttonOK, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "ChangeVacationDaysDialog";
            this.Text = "Anzurechnende Urlaubstage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
