/*
 * Shows an employee's contact data as read-only text built once in the constructor. The street and
 * zip/city lines are always written, even when empty, while the supplement and each phone, mail
 * and emergency line appear only when they have a value.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Shows an employee's contact data: address, private and business phone numbers and mail
    /// addresses, and the emergency contact.
    /// </summary>
    public class ContactDataForm : Dialog
    {
        private Label labelName;
        private TextBox textBoxData;
        private Button buttonClose;

        public ContactDataForm(Employee employee)
        {
            InitializeComponent();
            labelName.Text = "[" + employee.SalaryNumber + "] " + employee.Name;
            StringBuilder text = new StringBuilder();
            text.AppendLine("Anschrift:");
            text.AppendLine("  " + employee.Address1Street + " " + employee.Address1StreetNumber);
            // The supplement line is left out entirely when empty, so no blank indented line
            // appears.
            if (!string.IsNullOrEmpty(employee.Address1Supplement))
                text.AppendLine("  " + employee.Address1Supplement);
            text.AppendLine("  " + employee.Address1ZipCode + " " + employee.Address1City);
            text.AppendLine();
            AppendLine(text, "Telefon", employee.Address1Phone);
            AppendLine(text, "Telefon 2", employee.Address2Phone);
            AppendLine(text, "Mobil", employee.AddressMobil);
            AppendLine(text, "E-Mail", employee.EMail);
            AppendLine(text, "Telefon Firma", employee.Business1Phone);
            AppendLine(text, "Telefon Firma 2", employee.Business2Phone);
            AppendLine(text, "Mobil Firma", employee.BusinessMobile);
            AppendLine(text, "E-Mail Firma", employee.BusinessEMail);
            AppendLine(text, "Notfallkontakt", employee.EmergContact);
            textBoxData.Text = text.ToString();
        }

        /// <summary>
        /// Null or empty values add nothing, so a missing number also leaves out its caption.
        /// </summary>
        private static void AppendLine(StringBuilder text, string caption, string value)
        {
            if (!string.IsNullOrEmpty(value))
                text.AppendLine(caption + ": " + value);
        }

        /// <summary>
        /// The text box is multiline and read-only with a vertical scrollbar; the only button is
        /// the CancelButton, so Escape closes as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelName = AttendanceDialog.CreateLabel("", 12, 12, 356);
            this.labelName.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.textBoxData = new TextBox();
            this.textBoxData.Multiline = true;
            this.textBoxData.ReadOnly = true;
            this.textBoxData.ScrollBars = ScrollBars.Vertical;
            this.textBoxData.Location = new Point(12, 36);
            this.textBoxData.Size = new Size(356, 220);
            this.buttonClose = AttendanceDialog.CreateButton("&Schließen", 268, 266, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 303);
            this.Controls.AddRange(new Control[] { this.labelName, this.textBoxData, this.buttonClose });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "ContactDataForm";
            this.Text = "Kontaktdaten";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
