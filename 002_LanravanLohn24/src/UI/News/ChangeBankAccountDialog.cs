/*
 * Collects a receiver's IBAN and BIC for a payment, prefilled by the caller. OK closes the dialog
 * only when the IBAN passes the checksum test; only the IBAN is validated. Both values are
 * normalized on read, so the caller gets an upper-case IBAN without spaces and a trimmed
 * upper-case BIC.
 */
namespace Lanravan.Lohn24.UI.News
{
    using System;
    using System.Windows.Forms;

    using Lanravan.Lohn24.Properties;
    using Lanravan.UI;

    /// <summary>
    /// Asks for the IBAN and BIC of a payment's receiver. An old account number and bank code,
    /// where the caller has them, are shown for reference.
    /// </summary>
    public class ChangeBankAccountDialog : Dialog
    {
        public string BankIBAN
        {
            // Spaces are dropped, so input grouped in blocks of four is checked and returned as
            // one string. MaxLength 42 leaves room for 8 separating spaces around the 34
            // characters allowed.
            get { return textBoxIBAN.Text.Replace(" ", "").ToUpperInvariant(); }
        }

        public string BankBIC
        {
            get { return textBoxBIC.Text.Trim().ToUpperInvariant(); }
        }

        public ChangeBankAccountDialog(string name, string accountNumber, string bankCode, string iban, string bic)
        {
            InitializeComponent();
            labelName.Text = name;
            // The old account line is shown when either part is present; otherwise labelOld stays
            // empty.
            if (!string.IsNullOrEmpty(accountNumber) || !string.IsNullOrEmpty(bankCode))
                labelOld.Text = "Konto " + accountNumber + ", BLZ " + bankCode;
            textBoxIBAN.Text = iban;
            textBoxBIC.Text = bic;
        }

        /// <summary>
        /// The IBAN check of ISO 13616: the first four characters moved to the end, letters as
        /// 10 to 35, the number taken modulo 97 gives 1.
        /// </summary>
        internal static bool IsValidIBAN(string iban)
        {
            // Lengths outside 15 to 34 fail before any arithmetic.
            if (string.IsNullOrEmpty(iban) || iban.Length < 15 || iban.Length > 34)
                return false;
            // The remainder is folded in one character at a time, so the number of up to 68 digits
            // never has to be held whole. A letter adds two digits, hence the factor 100. For
            // example, 'B' counts as 11, so a rest of 5 becomes (500 + 11) % 97 = 26. Lower-case
            // letters and other characters return false.
            int rest = 0;
            foreach (char c in iban.Substring(4) + iban.Substring(0, 4))
            {
                if (c >= '0' && c <= '9')
                    rest = (rest * 10 + (c - '0')) % 97;
                else if (c >= 'A' && c <= 'Z')
                    rest = (rest * 100 + (c - 'A' + 10)) % 97;
                else
                    return false;
            }
            return rest == 1;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (!IsValidIBAN(BankIBAN))
            {
                MessageBoxEx.Show(this, Resources.IDS_IBAN_INVALID, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxIBAN.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.labelOld = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxIBAN = new Lanravan.UI.Controls.EnterToTabTextBox();
            this.textBoxBIC = new Lanravan.UI.Controls.EnterToTabTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderColorPanel1
            // 
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.labelName);
            this.borderColorPanel1.Controls.Add(this.labelOld);
            this.borderColorPanel1.Controls.Add(this.label1);
            this.borderColorPanel1.Controls.Add(this.label2);
            this.borderColorPanel1.Controls.Add(this.textBoxIBAN);
            this.borderColorPanel1.Controls.Add(this.textBoxBIC);
            this.borderColorPanel1.Location = new System.Drawing.Point(13, 13);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(400, 120);
            this.borderColorPanel1.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(10, 10);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(378, 18);
            // 
            // labelOld
            // 
            this.labelOld.Location = new System.Drawing.Point(10, 30);
            this.labelOld.Name = "labelOld";
            this.labelOld.Size = new System.Drawing.Size(378, 18);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 58);
            this.label1.Name = "label1";
            this.label1.Text = "IBAN:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 88);
            this.label2.Name = "label2";
            this.label2.Text = "BIC:";
            // 
            // textBoxIBAN
            // 
            this.textBoxIBAN.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.textBoxIBAN.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxIBAN.EnterIsTab = true;
            this.textBoxIBAN.Location = new System.Drawing.Point(70, 55);
            this.textBoxIBAN.MaxLength = 42;
            this.textBoxIBAN.Name = "textBoxIBAN";
            this.textBoxIBAN.Size = new System.Drawing.Size(318, 21);
            this.textBoxIBAN.TabIndex = 0;
            // 
            // textBoxBIC
            // 
            this.textBoxBIC.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.textBoxBIC.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxBIC.EnterIsTab = true;
            this.textBoxBIC.Location = new System.Drawing.Point(70, 85);
            this.textBoxBIC.MaxLength = 11;
            this.textBoxBIC.Name = "textBoxBIC";
            this.textBoxBIC.Size = new System.Drawing.Size(120, 21);
            this.textBoxBIC.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.ForeColor = System.Drawing.Color.White;
            this.buttonOK.Location = new System.Drawing.Point(207, 142);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 25);
            this.buttonOK.TabIndex = 2;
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
            this.buttonCancel.Location = new System.Drawing.Point(313, 142);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // ChangeBankAccountDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(426, 178);
            this.Controls.Add(this.borderColorPanel1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "ChangeBankAccountDialog";
            this.Text = Resources.IDS_CHANGE_BANK_TITLE_TEXT;
            this.borderColorPanel1.ResumeLayout(false);
            this.borderColorPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelOld;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Lanravan.UI.Controls.EnterToTabTextBox textBoxIBAN;
        private Lanravan.UI.Controls.EnterToTabTextBox textBoxBIC;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
