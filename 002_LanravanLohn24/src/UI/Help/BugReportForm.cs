using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Help
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Fehlerbericht": sends a bug report to the payroll office without an error
    /// having happened; the screenshot shows the program as the user sees it now.
    /// </summary>
    public class BugReportForm : ContentForm
    {
        private Button buttonSend;

        public BugReportForm()
        {
            InitializeComponent();
        }

        public override void SetStartFocus()
        {
            buttonSend.Focus();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            Program.CreateScreenshot();
            Program.SendBugReport(false);
        }

        private void InitializeComponent()
        {
            this.buttonSend = PageControls.Button(Resources.IDS_MENU_BUG_REPORT_TOOLTIP, this.buttonSend_Click);

            TableLayoutPanel table = PageControls.Table(Resources.IDS_MENU_BUG_REPORT, 0);
            PageControls.AddRow(table, 50, PageControls.Label(Resources.IDS_BUG_REPORT_INFO));
            PageControls.AddRow(table, 35, this.buttonSend);
            PageControls.AddRow(table, 0);
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "BugReportForm";
            this.Text = Resources.IDS_MENU_BUG_REPORT;
            this.ResumeLayout(false);
        }
    }
}
