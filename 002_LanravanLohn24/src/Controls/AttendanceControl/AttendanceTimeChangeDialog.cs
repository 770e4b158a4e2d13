using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Shown before an attendance time is changed whose month's hours were already confirmed (an
    /// AttendanceTimeChange was made, noted in the employee's PayedHoursCreated). Only a user with
    /// the right to create users may change it anyway.
    /// </summary>
    public class AttendanceTimeChangeDialog : Dialog
    {
        private Label labelText;
        private Button buttonChange;
        private Button buttonCancel;

        public AttendanceTimeChangeDialog(Employee employee, string periode)
        {
            InitializeComponent();
            labelText.Text = "Die Stunden von \"" + employee.Name + "\" für " + periode + " wurden bereits bestätigt.\n\n" +
                (Lohn24.Instance.CurrentUser.RightCreateUser
                    ? "Eine geänderte Anwesenheitszeit muss erneut bestätigt werden."
                    : "Nur ein Supervisor kann Anwesenheitszeiten eines bestätigten Monats ändern.");
            buttonChange.Enabled = Lohn24.Instance.CurrentUser.RightCreateUser;
        }

        /// <summary>
        /// True when the attendance time may be changed: its month is not confirmed for the
        /// employee, or (unless silent) the user chose to change it anyway.
        /// </summary>
        public static bool ATCDialogIsFree(AttendanceTime time, int employeeID, bool silent)
        {
            Employee employee = Lohn24.Instance.GetEmployee(employeeID);
            // The key has the form "MM/yyyy", as AskForWorkingHourConfirmation writes it.
            string periode = string.Format("{0:00}", time.Day.Month) + "/" + time.Day.Year;
            if (employee == null || employee.PayedHoursCreated == null || !employee.PayedHoursCreated.ContainsKey(periode))
                return true;
            if (silent)
                return false;
            using (AttendanceTimeChangeDialog dialog = new AttendanceTimeChangeDialog(employee, periode))
            {
                return dialog.ShowDialog() == DialogResult.OK;
            }
        }

        private void InitializeComponent()
        {
            this.labelText = AttendanceDialog.CreateLabel("", 12, 12, 356);
            this.labelText.Size = new Size(356, 70);
            this.buttonChange = AttendanceDialog.CreateButton("&Trotzdem ändern", 142, 90, DialogResult.OK);
            this.buttonChange.Size = new Size(120, 25);
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 268, 90, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 127);
            this.Controls.AddRange(new Control[] { this.labelText, this.buttonChange, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AttendanceTimeChangeDialog";
            this.Text = "Bestätigte Stunden";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
