/*
 * Lists, once in the constructor, the confirmation state of each employee paid by the hour or
 * subject to the minimum wage for one period. An employee counts as confirmed when
 * PayedHoursCreated holds the period key, whose value is the ID of the change, and that change's
 * status is looked up among the employee's current attendance time changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
    /// <summary>
    /// The state of the control confirmations of hours for the month of date: for each employee
    /// paid by the hour or subject to the minimum wage, whether the hours are confirmed, by which
    /// change and how far that change got on its way to the payroll office.
    /// </summary>
    public class ControlStateDialog : Dialog
    {
        private Label labelPeriode;
        private ListView listViewState;
        private Button buttonClose;

        public ControlStateDialog(DateTime date, List<Employee> employees)
        {
            InitializeComponent();
            // The key is the two-digit month, a slash and the year; month 3 gives "03/" followed
            // by the year, and it must match the keys in PayedHoursCreated.
            string periode = string.Format("{0:00}", date.Month) + "/" + date.Year;
            labelPeriode.Text = "Kontrollbestätigung der Stunden, Periode " + periode;
            foreach (Employee employee in employees)
            {
                if (!employee.IsMindLohnPflichtig && !employee.PayedInHours)
                    continue;
                ListViewItem item = new ListViewItem(employee.SalaryNumber);
                item.SubItems.Add(employee.Name);
                int changeID;
                // A null PayedHoursCreated or a missing period key makes the row open.
                if (employee.PayedHoursCreated != null && employee.PayedHoursCreated.TryGetValue(periode, out changeID))
                {
                    // When the change is not found among the current changes, the row still reads
                    // confirmed but the status column stays empty.
                    Change change = employee.GetCurrentChanges(ChangeType.AttendanceTimeChange, true).FirstOrDefault(ch => ch.ID == changeID);
                    item.SubItems.Add("bestätigt");
                    // The status text comes from the resource "ChangeStatus" plus the status name,
                    // falling back to the status name itself when the resource is missing.
                    item.SubItems.Add(change == null ? "" : Lohn24.ResManager.GetString("ChangeStatus" + change.Status) ?? change.Status.ToString());
                }
                else
                {
                    item.SubItems.Add("offen");
                    item.SubItems.Add("");
                    // Open rows are shown in red so unconfirmed employees stand out.
                    item.ForeColor = Color.Firebrick;
                }
                listViewState.Items.Add(item);
            }
        }

        private void InitializeComponent()
        {
            this.labelPeriode = AttendanceDialog.CreateLabel("", 12, 12, 456);
            this.labelPeriode.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            this.listViewState = new ListView();
            this.listViewState.View = View.Details;
            this.listViewState.FullRowSelect = true;
            this.listViewState.Location = new Point(12, 36);
            this.listViewState.Size = new Size(456, 260);
            this.listViewState.Columns.Add("Pers.-Nr.", 70);
            this.listViewState.Columns.Add("Name", 190);
            this.listViewState.Columns.Add("Stunden", 80);
            this.listViewState.Columns.Add("Versand", 100);
            this.buttonClose = AttendanceDialog.CreateButton("&Schließen", 368, 306, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 343);
            this.Controls.AddRange(new Control[] { this.labelPeriode, this.listViewState, this.buttonClose });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "ControlStateDialog";
            this.Text = "Status Kontrollversand";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
