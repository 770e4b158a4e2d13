/*
 * Both buttons only hand work to the shared Lohn24 instance: receiving asks it to check online for
 * waiting data, and reading in passes it the file picked in the open dialog. The layout is a
 * PageControls table with a label row, a button row and an empty filler row.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.DataManagement
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Daten empfangen": fetches the payroll data and documents waiting on the D24
    /// server, or reads a delivery that came as a file.
    /// </summary>
    public class ReceiveDataForm : ContentForm
    {
        private Button buttonReceive;
        private OpenFileDialog openFileDialog;

        public ReceiveDataForm()
        {
            InitializeComponent();
        }

        public override void SetStartFocus()
        {
            buttonReceive.Focus();
        }

        private void buttonReceive_Click(object sender, EventArgs e)
        {
            Lohn24.Instance.CheckForDataOnline(false);
        }

        private void buttonReadIn_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog reads nothing in.
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                Lohn24.Instance.IncludeLohnDataFromFile(openFileDialog.FileName);
        }

        private void InitializeComponent()
        {
            this.openFileDialog = new OpenFileDialog();
            this.buttonReceive = PageControls.Button(Resources.IDC_RECEIVE_BUTTON, this.buttonReceive_Click);

            TableLayoutPanel table = PageControls.Table(Resources.IDS_MENU_DATA_RECEIVE, 0);
            PageControls.AddRow(table, 40, PageControls.Label(Resources.IDS_MENU_DATA_RECEIVE_TOOLTIP));
            PageControls.AddRow(table, 35, PageControls.Buttons(this.buttonReceive,
                PageControls.Button(Resources.IDS_READIN_BUTTON, this.buttonReadIn_Click)));
            PageControls.AddRow(table, 0);
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "ReceiveDataForm";
            this.Text = Resources.IDS_MENU_DATA_RECEIVE;
            this.ResumeLayout(false);
        }
    }
}
