/*
 * Shows a payment's receiver and transfer reason and prefills the amount field with the payment's
 * amount. OK closes the dialog only when the field holds a value. The field is a currency box with
 * comma and dot separators, set to disallow negatives and to round. The caller reads the result
 * through Amount.
 */
namespace Lanravan.Lohn24.UI.News
{
    using System;
    using System.Windows.Forms;

    using Lanravan.Lohn24.Properties;
    using Lanravan.UI;

    /// <summary>
    /// Asks for the new amount of one payment.
    /// </summary>
    public class ChangeAmountDialog : Dialog
    {
        /// <summary>
        /// The amount entered; only meaningful after OK.
        /// </summary>
        public decimal Amount
        {
            // An empty field reads as 0, which is why the OK handler checks HasValue rather than
            // the amount.
            get { return textBoxAmount.Value ?? 0m; }
        }

        public ChangeAmountDialog(Payment payment)
        {
            InitializeComponent();
            labelReceiver.Text = payment.Name;
            labelReason.Text = payment.BankTransferReason;
            textBoxAmount.Value = payment.Amount;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (!textBoxAmount.Value.HasValue)
            {
                MessageBoxEx.Show(this, Resources.IDS_ENTER_AMOUNT, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxAmount.Focus();
                return;
            }
            // buttonOK has no DialogResult of its own, so the result is set here after validation.
            // buttonCancel carries its Cancel result itself.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
            this.labelReceiver = new System.Windows.Forms.Label();
            this.labelReason = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAmount = new Lanravan.UI.Controls.UnitTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderColorPanel1
            // 
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.labelReceiver);
            this.borderColorPanel1.Controls.Add(this.labelReason);
            this.borderColorPanel1.Controls.Add(this.label1);
            this.borderColorPanel1.Controls.Add(this.textBoxAmount);
            this.borderColorPanel1.Location = new System.Drawing.Point(13, 13);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(360, 110);
            this.borderColorPanel1.TabIndex = 0;
            // 
            // labelReceiver
            // 
            this.labelReceiver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.labelReceiver.Location = new System.Drawing.Point(10, 10);
            this.labelReceiver.Name = "labelReceiver";
            this.labelReceiver.Size = new System.Drawing.Size(338, 18);
            // 
            // labelReason
            // 
            this.labelReason.Location = new System.Drawing.Point(10, 32);
            this.labelReason.Name = "labelReason";
            this.labelReason.Size = new System.Drawing.Size(338, 32);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 76);
            this.label1.Name = "label1";
            this.label1.Text = "Betrag:";
            // 
            // textBoxAmount
            // 
            this.textBoxAmount.AllowNegative = false;
            this.textBoxAmount.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.textBoxAmount.DecimalSeparator = ",";
            this.textBoxAmount.EnterIsTab = true;
            this.textBoxAmount.GroupSeparator = ".";
            this.textBoxAmount.IsCurrency = true;
            this.textBoxAmount.Location = new System.Drawing.Point(114, 73);
            this.textBoxAmount.Name = "textBoxAmount";
            this.textBoxAmount.Round = true;
            this.textBoxAmount.Size = new System.Drawing.Size(120, 21);
            this.textBoxAmount.TabIndex = 0;
            this.textBoxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAmount.WantsDefault = false;
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.ForeColor = System.Drawing.Color.White;
            this.buttonOK.Location = new System.Drawing.Point(167, 132);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 25);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(273, 132);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // ChangeAmountDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(386, 168);
            this.Controls.Add(this.borderColorPanel1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "ChangeAmountDialog";
            this.Text = Resources.IDS_CHANGE_AMOUNT_TITLE_TEXT;
            this.borderColorPanel1.ResumeLayout(false);
            this.borderColorPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private System.Windows.Forms.Label labelReceiver;
        private System.Windows.Forms.Label labelReason;
        private System.Windows.Forms.Label label1;
        private Lanravan.UI.Controls.UnitTextBox textBoxAmount;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
