/*
 * Shows a fixed confirmation text with two buttons created with DialogResult Yes and No, so the
 * caller reads the answer from the returned result.
 */
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Asks the user to confirm the hours of the period just shown in the control report; Yes
    /// when they are confirmed and shall go to the payroll office, No otherwise.
    /// </summary>
    public class HourControlDialog : Dialog
    {
        private Label labelText;
        private Button buttonYes;
        private Button buttonNo;

        public HourControlDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enter confirms via AcceptButton and Escape answers No via CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelText = AttendanceDialog.CreateLabel("Hiermit wird bestätigt, dass die im Kontrollbericht gezeigten Stunden vollständig und richtig erfasst sind.\n\n" +
                "Die Bestätigung wird mit dem Bericht als Veränderung für das Lohnbüro gespeichert.", 12, 12, 356);
            this.labelText.Size = new Size(356, 80);
            this.buttonYes = AttendanceDialog.CreateButton("&Bestätigen", 162, 100, DialogResult.Yes);
            this.buttonNo = AttendanceDialog.CreateButton("&Abbrechen", 268, 100, DialogResult.No);
            this.SuspendLayout();
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonNo;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 137);
            this.Controls.AddRange(new Control[] { this.labelText, this.buttonYes, this.buttonNo });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "HourControlDialog";
            this.Text = "Kontrollbestätigung der Stunden";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
