/*
 * Both send buttons go through Send: sending online passes a null folder, and the folder button
 * passes the path picked in the folder dialog; the note text goes along to Lohn24.SendData either
 * way.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.DataManagement
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Daten senden": the note that goes with the changes, and sending them to the
    /// payroll office online or into a folder.
    /// </summary>
    public class SendDataForm : ContentForm
    {
        private TextBox textBoxNote;
        private FolderBrowserDialog folderBrowserDialog;

        public SendDataForm()
        {
            InitializeComponent();
        }

        public override void SetStartFocus()
        {
            textBoxNote.Focus();
        }

        private void Send(string targetFolder)
        {
            // The note is cleared only when SendData reports success, so after a failed send it
            // stays for another try.
            if (Lohn24.Instance.SendData(textBoxNote.Text, targetFolder))
                textBoxNote.Text = "";
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            Send(null);
        }

        private void buttonSendToFolder_Click(object sender, EventArgs e)
        {
            // Cancelling the folder dialog sends nothing.
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                Send(folderBrowserDialog.SelectedPath);
        }

        private void InitializeComponent()
        {
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.textBoxNote = new TextBox();
            this.textBoxNote.Multiline = true;
            this.textBoxNote.ScrollBars = ScrollBars.Vertical;
            this.textBoxNote.Dock = DockStyle.Fill;
            this.textBoxNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);

            TableLayoutPanel table = PageControls.Table(Resources.IDS_MENU_DATA_SEND, 0);
            PageControls.AddRow(table, 40, PageControls.Label(Resources.IDS_SEND_NOTE_INFO));
            PageControls.AddRow(table, 0, this.textBoxNote);
            PageControls.AddRow(table, 35, PageControls.Buttons(
                PageControls.Button(Resources.IDC_SEND, this.buttonSend_Click),
                PageControls.Button("In Ordner speichern ...", this.buttonSendToFolder_Click)));
            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "SendDataForm";
            this.Text = Resources.IDS_MENU_DATA_SEND;
            this.ResumeLayout(false);
        }
    }
}
