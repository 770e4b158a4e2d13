/*
 * Lists the online-booked times of one employee on one day in a read-only list. It filters
 * Lohn24.Instance.OnlineAttendance by salary number and day, and shows activity, begin, end, order
 * and note per entry.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Objekte;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// Lists the hours an employee booked online on a day (Lohn24.OnlineAttendance, used while
    /// StundenTEST is set): activity, begin, end, order and note.
    /// </summary>
    public class AttendanceOnlineDialog : Dialog
    {
        private Label labelEmployee;
        private ListView listViewTimes;
        private Button buttonClose;

        public AttendanceOnlineDialog(DateTime day, Employee employee)
        {
            InitializeComponent();
            labelEmployee.Text = "[" + employee.SalaryNumber + "] " + employee.Name + ", " + day.ToString("ddd, dd.MM.yyyy");
            int salaryNumber;
            // Numbers are compared as integers, so "007" and "7" match. A salary number that is
            // not numeric leaves 0.
            int.TryParse(employee.SalaryNumber, out salaryNumber);
            foreach (OnlineAttendanceTime time in Lohn24.Instance.OnlineAttendance)
            {
                int number;
                // Entries with a non-numeric persnr, another employee or another day are skipped.
                // The begin must hold a value.
                if (!int.TryParse(time.persnr, out number) || number != salaryNumber || time.beginnDT.Value.Date != day.Date)
                    continue;
                ListViewItem item = new ListViewItem(time.taetigkeit);
                item.SubItems.Add(time.beginnDT.Value.ToString("HH:mm"));
                // An entry without an end shows as still running.
                item.SubItems.Add(time.HasNoEndTime ? "läuft" : time.endeDT.Value.ToString("HH:mm"));
                item.SubItems.Add(time.auftrag ?? "");
                item.SubItems.Add(time.notiz ?? "");
                listViewTimes.Items.Add(item);
            }
        }

        private void InitializeComponent()
        {
            this.labelEmployee = AttendanceDialog.CreateLabel("", 12, 12, 456);
            this.labelEmployee.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.listViewTimes = new ListView();
            this.listViewTimes.View = View.Details;
            this.listViewTimes.FullRowSelect = true;
            this.listViewTimes.Location = new Point(12, 36);
            this.listViewTimes.Size = new Size(456, 200);
            this.listViewTimes.Columns.Add("Tätigkeit", 110);
            this.listViewTimes.Columns.Add("Beginn", 60);
            this.listViewTimes.Columns.Add("Ende", 60);
            this.listViewTimes.Columns.Add("Auftrag", 100);
            this.listViewTimes.Columns.Add("Notiz", 120);
            this.buttonClose = AttendanceDialog.CreateButton("&Schließen", 368, 246, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 283);
            this.Controls.AddRange(new Control[] { this.labelEmployee, this.listViewTimes, this.buttonClose });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "AttendanceOnlineDialog";
            this.Text = "Online-Stunden";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
