/*
 * Asks for confirmation before deleting a free employee, with its name as the window title; the
 * answer is kept in DR as well as in DialogResult.
 */
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Asks whether the named free employee is to be deleted. DR is OK when the user confirms
    /// and stays Abort otherwise, closing the window included.
    /// </summary>
    public class DeleteForm : Dialog
    {
        public DialogResult DR = DialogResult.Abort;

        public DeleteForm(string name)
        {
            InitializeComponent(name);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            DR = DialogResult.OK;
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only DialogResult changes here; DR keeps its Abort default.
            DialogResult = DialogResult.Abort;
        }

        private void InitializeComponent(string name)
        {
            TableLayoutPanel table = PageControls.Table(name, 0);
            table.AutoScroll = false;
            PageControls.AddRow(table, 45, PageControls.Label(Resources.IDS_DELETE_ENTRY_QUESTION));
            PageControls.AddRow(table, 35, PageControls.Buttons(
                PageControls.Button("&Löschen", this.buttonDelete_Click),
                PageControls.Button("&Abbrechen", this.buttonCancel_Click)));
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(380, 110);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(table);
            this.Name = "DeleteForm";
            this.Text = name;
            this.ResumeLayout(false);
        }
    }
}
