/*
 * Searches the client's employees and free employees again on every change of the search text, and
 * lists the hits. The list box and m_Found are filled in step, so a selected index picks out the
 * employee whose Details are shown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Controls.AttendanceControl;

namespace Lanravan.Lohn24.UI
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Finds employees and free employees of the client by a part of the name or the start of the
    /// salary number and shows the details of the chosen one.
    /// </summary>
    public class SearchDialog : Dialog
    {
        /// <summary>
        /// Index i here belongs to list item i; listBoxFound_SelectedIndexChanged relies on this.
        /// </summary>
        private readonly List<Employee> m_Found = new List<Employee>();
        private TextBox textBoxSearch;
        private ListBox listBoxFound;
        private TextBox textBoxDetails;
        private Button buttonClose;

        public SearchDialog()
        {
            InitializeComponent();
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Each change starts again from empty, so hits from the previous text never remain.
            m_Found.Clear();
            listBoxFound.Items.Clear();
            textBoxDetails.Text = "";
            string text = textBoxSearch.Text.Trim();
            // Text that is empty or only whitespace shows no hits.
            if (text.Length == 0)
                return;
            List<Employee> all = new List<Employee>();
            if (Lohn24.Instance.Employees != null)
                all.AddRange(Lohn24.Instance.Employees);
            if (Lohn24.Instance.FreeEmployees != null)
                all.AddRange(Lohn24.Instance.FreeEmployees);
            foreach (Employee employee in all)
            {
                // A null name or salary number counts as empty. The name matches anywhere,
                // ignoring case; the salary number only at its start, so "12" finds "1234" but not
                // "3124".
                if ((employee.Name ?? "").IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase) >= 0
                    || (employee.SalaryNumber ?? "").StartsWith(text))
                {
                    m_Found.Add(employee);
                    listBoxFound.Items.Add("[" + employee.SalaryNumber + "] " + employee.Name);
                }
            }
            // Selecting the first hit raises SelectedIndexChanged, which fills the details right
            // away.
            if (listBoxFound.Items.Count > 0)
                listBoxFound.SelectedIndex = 0;
        }

        private void listBoxFound_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxDetails.Text = listBoxFound.SelectedIndex >= 0 ? m_Found[listBoxFound.SelectedIndex].Details : "";
        }

        private void InitializeComponent()
        {
            this.textBoxSearch = new TextBox();
            this.textBoxSearch.Location = new Point(12, 12);
            this.textBoxSearch.Size = new Size(456, 21);
            this.textBoxSearch.TabIndex = 0;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            this.listBoxFound = new ListBox();
            this.listBoxFound.Location = new Point(12, 42);
            this.listBoxFound.Size = new Size(200, 250);
            this.listBoxFound.TabIndex = 1;
            this.listBoxFound.SelectedIndexChanged += new System.EventHandler(this.listBoxFound_SelectedIndexChanged);
            this.textBoxDetails = new TextBox();
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.ReadOnly = true;
            this.textBoxDetails.ScrollBars = ScrollBars.Vertical;
            this.textBoxDetails.Location = new Point(220, 42);
            this.textBoxDetails.Size = new Size(248, 250);
            this.textBoxDetails.TabIndex = 2;
            this.buttonClose = AttendanceDialog.CreateButton("&Schließen", 368, 302, DialogResult.Cancel);
            this.SuspendLayout();
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(480, 339);
            this.Controls.AddRange(new Control[] { this.textBoxSearch, this.listBoxFound, this.textBoxDetails, this.buttonClose });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "SearchDialog";
            this.Text = "Suche nach Mitarbeiter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
