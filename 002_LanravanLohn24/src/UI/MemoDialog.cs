/*
 * Shows an editable multi-line memo and an optional check box. The caller reads Memo and Publish
 * after the dialog closes. The OK and Cancel buttons come from AttendanceDialog's button factory
 * and close the dialog with their results.
 */
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Controls.AttendanceControl;

namespace Lanravan.Lohn24.UI
{
    /// <summary>
    /// Edits the memo of an absence. With showPublish the user can choose whether the memo is
    /// passed on to the payroll office (Publish), starting from publish.
    /// </summary>
    public class MemoDialog : Dialog
    {
        private TextBox textBoxMemo;
        private CheckBox checkBoxPublish;
        private Button buttonOK;
        private Button buttonCancel;

        public MemoDialog(string memo, bool showPublish, bool publish)
        {
            InitializeComponent();
            // A null memo is shown as empty.
            textBoxMemo.Text = memo ?? "";
            checkBoxPublish.Visible = showPublish;
            // When the box is hidden, Publish returns the given value unchanged.
            checkBoxPublish.Checked = publish;
        }

        public string Memo
        {
            get { return textBoxMemo.Text; }
        }

        public bool Publish
        {
            get { return checkBoxPublish.Checked; }
        }

        private void InitializeComponent()
        {
            this.textBoxMemo = new TextBox();
            this.textBoxMemo.Multiline = true;
            this.textBoxMemo.AcceptsReturn = true;
            this.textBoxMemo.ScrollBars = ScrollBars.Vertical;
            this.textBoxMemo.Location = new Point(12, 12);
            this.textBoxMemo.Size = new Size(356, 140);
            this.textBoxMemo.TabIndex = 0;
            this.checkBoxPublish = new CheckBox();
            this.checkBoxPublish.Text = "Notiz an das &Lohnbüro übermitteln";
            this.checkBoxPublish.Location = new Point(12, 160);
            this.checkBoxPublish.Size = new Size(356, 20);
            this.checkBoxPublish.TabIndex = 1;
            this.buttonOK = AttendanceDialog.CreateButton("&OK", 162, 190, DialogResult.OK);
            this.buttonOK.TabIndex = 2;
            this.buttonCancel = AttendanceDialog.CreateButton("&Abbrechen", 268, 190, DialogResult.Cancel);
            this.buttonCancel.TabIndex = 3;
            this.SuspendLayout();
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(380, 227);
            this.Controls.AddRange(new Control[] { this.textBoxMemo, this.checkBoxPublish, this.buttonOK, this.buttonCancel });
            this.Font = new Font("Microsoft Sans Serif", 9F);
            this.Name = "MemoDialog";
            this.Text = "Notiz";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
