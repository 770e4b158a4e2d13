/*
 * Shows a dialog that asks how pending payments are to be made: cash, cheque or SEPA transfer,
 * with pay date, bank account, cheque number, execution date and print options. The constructor
 * fills the bank list from the Mandant's accounts and then applies active bank-account add and
 * remove changes. Load restores the last used bank and payment type from the stored options, or
 * closes with Cancel when there is no bank. The CheckedChanged handler keeps the visible fields in
 * step with the chosen payment type. The Start click validates the input, saves the choices to the
 * options and closes with OK, after which callers read the result properties.
 */
namespace Lanravan.Lohn24.UI.News
{
    using System;
    using System.Windows.Forms;

    using Lanravan.Lohn24.Properties;
    using Lanravan.UI;
    using Lanravan.UI.Controls;

    /// <summary>
    /// This dialog provides the functions needed for payments. It asks
    /// for payment type, pay date etc. Also it asks whether protocol and
    /// receipt are to be printed.
    /// </summary>
    public class PaymentDialog : Dialog
    {
        /// <summary>
        /// Possible payment types.
        /// </summary>
        /// <remarks>
        /// Parameters are exposed as integers in other applications and must
        /// not be changed.
        /// </remarks>
        public enum PaymentTypeEnum
        {
            /// <summary>
            /// Pay employee in cash.
            /// </summary>
            Cash = 0,
            /// <summary>
            /// Transfer payments via manual input of ITSG.
            /// </summary>
            Transfer = 1,
            /// <summary>
            /// Pay employee by check.
            /// </summary>
            Check = 2,
            /// <summary>
            /// Payment done via DTA-File.
            /// </summary>
            DTA = 3,
            /// <summary>
            /// Payment is done via online banking with ITSG authorisation
            /// </summary>
            OnlineBanking = 4,
            /// <summary>
            /// Payment is done via ISO20022 SEPA Transfer ITSG
            /// </summary>
            SEPA = 5
        }

        /// <summary>
        /// Compares employee payment and news payment types.
        /// </summary>
        public class PaymentTypeComparer
        {
            /// <summary>
            /// Compares employee payment and news payment types.
            /// </summary>
            /// <param name="employeePaymentType">
            /// The employee's payment type.
            /// </param>
            /// <param name="newsPaymentType">
            /// The payment type of the payment dialog's type.
            /// </param>
            /// <returns>
            /// Boolean indicating match.
            /// </returns>
            public static bool Equals(
                Lanravan.Lohn24.Employee.PaymentTypeEnum? employeePaymentType,
                PaymentTypeEnum newsPaymentType)
            {
                // A null employee payment type never matches, so this returns false for it.
                return employeePaymentType.HasValue &&
                    Equals(employeePaymentType.Value, newsPaymentType);
            }

            private static bool Equals(
                Lanravan.Lohn24.Employee.PaymentTypeEnum employeePaymentType,
                PaymentTypeEnum newsPaymentType)
            {
                // Maps the dialog's payment type onto the employee's type. SEPA, OnlineBanking and
                // DTA all count as a match only for an employee whose type is DTA; Cash, Transfer
                // and Check each need the same employee type.
                switch (newsPaymentType)
                {
                    case PaymentTypeEnum.Cash:
                        return employeePaymentType ==
                            Lanravan.Lohn24.Employee.PaymentTypeEnum.Cash;
                    case PaymentTypeEnum.Transfer:
                        return employeePaymentType ==
                            Lanravan.Lohn24.Employee.PaymentTypeEnum.Transfer;
                    case PaymentTypeEnum.Check:
                        return employeePaymentType ==
                            Lanravan.Lohn24.Employee.PaymentTypeEnum.Check;
                    case PaymentTypeEnum.SEPA:
                    case PaymentTypeEnum.OnlineBanking:
                    case PaymentTypeEnum.DTA:
                        return employeePaymentType ==
                            Lanravan.Lohn24.Employee.PaymentTypeEnum.DTA;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Set while SEPA is selected and its execution date box has been cleared. It makes
        /// ExecutionDate return the fixed date below instead of falling back to PayDate.
        /// </summary>
        private bool noExecutionDate = false;

        #region Eigenschaften

        /// <summary>
        /// Gets the selected payment type.
        /// </summary>
        public PaymentTypeEnum PaymentType
        {
            // Only three types can come from the radio buttons. Anything that is neither cash nor
            // cheque is reported as SEPA, so Transfer, DTA and OnlineBanking are never returned
            // here.
            get
            {
                if (radioButtonCash.Checked)
                    return PaymentTypeEnum.Cash;
                if (radioButtonCheck.Checked)
                    return PaymentTypeEnum.Check;
                return PaymentTypeEnum.SEPA;
            }
        }

        /// <summary>
        /// Gets the selected pay date.
        /// </summary>
        public System.DateTime PayDate
        {
            get
            {
                // Falls back to the current date and time when Util.Assert returns true for the
                // has-value check or the pay date box is empty. buttonStart_Click refuses to close
                // with an empty pay date.
                if (Util.Assert(textBoxPayDate.Value.HasValue) ||
                    !textBoxPayDate.Value.HasValue)
                    return System.DateTime.Now;
                return textBoxPayDate.Value.Value;
            }
        }

        /// <summary>
        /// Gets the selected execution date.
        /// </summary>
        public System.DateTime ExecutionDate
        {
            get
            {
                // An empty execution date resolves in two ways: to the fixed date while
                // noExecutionDate is set, otherwise to PayDate.
                if (!textBoxExecutionDate.Value.HasValue)
                {
                    if (noExecutionDate)
                    {
                        return new System.DateTime(1999, 1, 1);
                    }
                    return PayDate;
                }
                    
                return textBoxExecutionDate.Value.Value;
            }
        } 
        

        /// <summary>
        /// Gets the selected bank account.
        /// </summary>
        public Mandant.BankAccount BankAccount
        {
            get
            {
                // Returns null when Util.Assert returns true for the type check, so callers must
                // handle a null bank.
                if (Util.Assert(this.comboBank.SelectedItem is Mandant.BankAccount))
                    return null;
                return (Mandant.BankAccount)this.comboBank.SelectedItem;
            }
        }

        /// <summary>
        /// True when the HBCI check box is ticked; that box is shown only for SEPA.
        /// </summary>
        public bool TransferViaHBCI
        {
            get
            {
                return checkBoxViaHBCI.Checked;
            }
        }

        /// <summary>
        /// True when the instant-transfer check box is ticked. While it is ticked, the execution
        /// date box is disabled.
        /// </summary>
        public bool Instant
        {
            get
            {
                return checkBoxInstant.Checked;
            }
        }

        /// <summary>
        /// Gets the selected check number.
        /// </summary>
        public int CheckNumber
        {
            get
            {
                // Yields 0 when Util.Assert returns true for the has-value check. Otherwise the
                // box's value is cast to int, and the box's MaxLength of 9 digits keeps it in int
                // range.
                if (Util.Assert(textBoxCheckNumber.Value.HasValue))
                    return 0;
                return (int)textBoxCheckNumber.Value.Value;
            }
        }

        /// <summary>
        /// Gets whether print receipt is checked on.
        /// </summary>
        public bool PrintReceipt
        {
            get
            {
                return checkBoxReceipt.Checked;
            }
        }


        /// <summary>
        /// Gets whether print protocol is checked on.
        /// </summary>
        public bool PrintProtocol
        {
            get
            {
                return checkBoxProtocol.Checked;
            }
        }
        #endregion //Eigenschaften

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PaymentDialog():base()
        {
            //
            // Required for Windows Forms Component Designer support
            //

            InitializeComponent();

            // Both dates start as today at midnight. For SEPA, the CheckedChanged call at the end
            // of the constructor clears the execution date again.
            this.textBoxExecutionDate.Value = DateTime.Now.Date;
            this.textBoxPayDate.Value = DateTime.Now.Date;


            // The list holds the stored accounts first, so the changes below can add to them and
            // remove from them in the order they appear.
            comboBank.Items.AddRange(Lohn24.Instance.Mandant.BankAccounts.ToArray());
            foreach (Changes.Change c in Lohn24.Instance.Changes)
            {
                // An active add change becomes a new BankAccount built from the change's fields
                // and appended to the list.
                if (c is Changes.BankAccountAddChange && c.IsActive)
                {
                    Mandant.BankAccount ba = new Mandant.BankAccount();
                    ba.AccountNumber = ((Changes.BankAccountAddChange)c).AccountNumber;
                    ba.BankName = ((Changes.BankAccountAddChange)c).BankName;
                    ba.BankNumber = ((Changes.BankAccountAddChange)c).BankNumber;
                    ba.City = ((Changes.BankAccountAddChange)c).City;
                    ba.BankIBAN = ((Changes.BankAccountAddChange)c).BankIBAN;
                    ba.BankBIC = ((Changes.BankAccountAddChange)c).BankBIC;
                    this.comboBank.Items.Add(ba);
                }
                else if (c is Changes.BankAccountRemoveChange && c.IsActive)
                {
                    // An active remove change drops the first listed account with the same IBAN,
                    // which can be one added by an earlier change. The break ends the loop right
                    // after Remove, so the enumeration never continues over the changed
                    // collection.
                    foreach (object ba in this.comboBank.Items)
                    {
                        if (((Mandant.BankAccount)ba).BankIBAN ==
                            ((Changes.BankAccountRemoveChange)c).BankIBAN)
                        {
                            this.comboBank.Items.Remove(ba);
                            break;
                        }
                    }
                }
            }

            // SetStyle is protected, so it is reached through reflection. Turning on the standard
            // click and double-click styles lets the MouseDoubleClick handlers attached below fire
            // on these radio buttons. If the method is not found, this step is skipped and
            // double-clicking does nothing extra.
            System.Reflection.MethodInfo m = typeof(RadioButton).GetMethod("SetStyle", 
            System.Reflection.BindingFlags.Instance | 
            System.Reflection.BindingFlags.NonPublic);
            if (m != null) {
                object[] parameters = new object[] { 
            ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true };
                m.Invoke(radioButtonCash, parameters);
                m.Invoke(radioButtonCheck, parameters);
                m.Invoke(radioButtonSEPA, parameters);
            }
            radioButtonCash.MouseDoubleClick += 
                new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDoubleClick);
            radioButtonCheck.MouseDoubleClick +=
                new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDoubleClick);
            radioButtonSEPA.MouseDoubleClick += 
                new System.Windows.Forms.MouseEventHandler(this.radioButton_MouseDoubleClick);

            // Runs the visibility logic once for the radio button checked in the designer, because
            // setting Checked there raises no handler for the SEPA button.
            radioButton_CheckedChanged(null, System.EventArgs.Empty);
        }

        /// <summary>
        /// Does DoubleClick on the OK button if one of the payment type radiobuttons 
        /// is double clicked.
        /// </summary>
        private void radioButton_MouseDoubleClick(
            object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            // A double-click on a payment type both selects it and starts the payment, with the
            // same validation as the Start button.
            this.buttonStart.PerformClick();
        }

        /// <summary>
        /// Checks the pay date and a cheque's number, stores the chosen bank, payment type and
        /// print options and closes the dialog.
        /// </summary>
        private void buttonStart_Click(object sender, System.EventArgs e)
        {
            // Checks run in order: the pay date, then the cheque number for cheque payments, then
            // the bank. A missing cheque number only moves the focus and shows no message.
            if (!this.textBoxPayDate.Value.HasValue)
            {
                MessageBoxEx.Show(
                    this,
                    Resources.IDS_ENTER_PAY_DATE,
                    Resources.IDS_INPUT_ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                this.textBoxPayDate.Focus();
                return;
            }
            if (this.radioButtonCheck.Checked && !this.textBoxCheckNumber.Value.HasValue)
            {
                this.textBoxCheckNumber.Focus();
                return;
            }
            if (Util.Assert(this.comboBank.SelectedItem is Mandant.BankAccount))
                return;

            Mandant.BankAccount bank = (Mandant.BankAccount)this.comboBank.SelectedItem;
            // Stored as account number, a '|' and the bank number. PaymentDialog_Load splits this
            // string at the first '|' to find the bank again.
            Lohn24.UserOptions.LastUsedBankForPayment =
                bank.AccountNumber + "|" + bank.BankNumber;
            // The enum value is stored as an int and cast back in PaymentDialog_Load, where any
            // value other than Cash or Check selects SEPA.
            Lohn24.UserOptions.LastUsedPaymentType = (int)PaymentType;
            Lohn24.UserOptions.Save();

            // The print options are saved only for cash payments, because only then are the
            // receipt and protocol boxes shown.
            if (PaymentType == PaymentTypeEnum.Cash)
            {
                Lohn24.MandantOptions.LastUsedPrintCashReceipt = this.checkBoxReceipt.Checked;
                Lohn24.MandantOptions.LastUsedPrintCashProtocol = this.checkBoxProtocol.Checked;
                Lohn24.MandantOptions.Save();
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Synchronize to input fields at changed so that the check number
        /// field is only editable when the payment type is set to "check".
        /// The bank dropdown is hidden and the print options are shown
        /// when cash is checked on.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // Cash shows the print options and hides the bank. Cheque shows the cheque number.
            // SEPA shows the execution date, HBCI and instant boxes.
            this.checkBoxReceipt.Visible = this.radioButtonCash.Checked;
            this.checkBoxProtocol.Visible = this.radioButtonCash.Checked;
            this.labelBank.Visible = !this.radioButtonCash.Checked;
            this.comboBank.Visible = !this.radioButtonCash.Checked;
            this.labelCheckNumber.Visible = this.radioButtonCheck.Checked;
            this.textBoxCheckNumber.Visible = this.radioButtonCheck.Checked;
            this.labelExecutionDate.Visible = this.radioButtonSEPA.Checked;
            this.textBoxExecutionDate.Visible = this.radioButtonSEPA.Checked;
            this.checkBoxViaHBCI.Visible = this.radioButtonSEPA.Checked;
            this.checkBoxInstant.Visible = this.radioButtonSEPA.Checked;

            // This also runs when the instant box is toggled, so each such toggle clears the
            // execution date again. The box is then enabled only while instant is unticked.
            if (this.radioButtonSEPA.Checked)
            {
                this.textBoxExecutionDate.Value = null;
                noExecutionDate = true;
                this.textBoxExecutionDate.Enabled = !this.checkBoxInstant.Checked;
            }
            else if (this.textBoxExecutionDate.Value == null)
            {
                // Leaving SEPA with an empty execution date refills it with now and clears the
                // flag, so ExecutionDate falls back to this value instead of the fixed date.
                this.textBoxExecutionDate.Value = DateTime.Now;
                noExecutionDate = false;
            }
        }
      
        /// <summary>
        /// Do application UI initialization when loading form.
        /// </summary>
        private void PaymentDialog_Load(object sender, System.EventArgs e)
        {
            // With no bank account there is nothing to pay from, so the dialog closes itself with
            // Cancel before it is used.
            if (this.comboBank.Items.Count == 0)
            {
                MessageBoxEx.Show(
                    this,
                    Resources.IDS_NO_COMPANY_BANK_FOR_PAYMENT,
                    Resources.IDS_ERROR, 
                    MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            bool foundBank = false;
            string lastBank = Lohn24.UserOptions.LastUsedBankForPayment;
          

            // Example: a stored "123|456" gives account number "123" and bank number "456". The
            // bank is found only if both parts match an entry.
            if (!String.IsNullOrEmpty(lastBank) && !Util.Assert(lastBank.Contains("|")))
            {
                string accountNumber = lastBank.Substring(0, lastBank.IndexOf('|'));
                string bankNumber = lastBank.Substring(lastBank.IndexOf('|') + 1);
                foreach (object bank in this.comboBank.Items)
                {
                    if (!Util.Assert(bank is Mandant.BankAccount) &&
                        accountNumber == ((Mandant.BankAccount)bank).AccountNumber && 
                        bankNumber == ((Mandant.BankAccount)bank).BankNumber)
                    {
                        this.comboBank.SelectedItem = bank;
                        foundBank = true;
                        break;
                    }
                }
            }
            // Setting SelectedIndex or SelectedItem raises comboBank_SelectedIndexChanged, which
            // fills in the cheque number for the chosen bank.
            if (!foundBank)
                this.comboBank.SelectedIndex = 0;

            // Checking a radio button raises CheckedChanged, which sets which fields are visible.
            // Unknown stored values fall to SEPA.
            switch ((PaymentTypeEnum)Lohn24.UserOptions.LastUsedPaymentType)
            {
                case PaymentTypeEnum.Cash:
                    this.radioButtonCash.Checked = true;
                    break;
                case PaymentTypeEnum.Check:
                    this.radioButtonCheck.Checked = true;
                    break;
                default:
                    this.radioButtonSEPA.Checked = true;
                    break;
            }
            // The print options are restored from the Mandant options every time, even when cash
            // is not selected.
            this.checkBoxReceipt.Checked = Lohn24.MandantOptions.LastUsedPrintCashReceipt;
            this.checkBoxProtocol.Checked = Lohn24.MandantOptions.LastUsedPrintCashProtocol;
        }

        /// <summary>
        /// The selected index of the bank dropdown changes, so do
        /// the input dropdowns to accomodate.
        /// </summary>
        private void comboBank_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Without a bank account selected, the cheque number is left as it is.
            if (Util.Assert(this.comboBank.SelectedItem is Mandant.BankAccount))
                return;
            int lastCheckNumber = Lohn24.Instance.
                GetLastCheckNumber((Mandant.BankAccount)this.comboBank.SelectedItem);
            // When the bank has no earlier cheque number, the current year times 10000 plus 1 is
            // used, so the year's digits followed by 0001.
            if (lastCheckNumber == 0)
                lastCheckNumber = System.DateTime.Now.Year * 10000 + 1; // fake some previous checknumber
            this.textBoxCheckNumber.Value = lastCheckNumber;
        }

        /// <summary>
        /// User can accept by hitting F9.
        /// </summary>
        private void PaymentDialog_KeyDown(
            object sender,
            System.Windows.Forms.KeyEventArgs e)
        {
            // F9 goes through PerformClick, so it runs the same validation as the Start button,
            // and marking the key handled stops further processing of it.
            if (e.KeyCode == Keys.F9)
            {
                this.buttonStart.PerformClick();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Generated by designer editor.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only a dispose from code releases the designer's component container; the base class
            // then disposes the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Generated by designer editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
            this.checkBoxInstant = new System.Windows.Forms.CheckBox();
            this.checkBoxViaHBCI = new System.Windows.Forms.CheckBox();
            this.radioButtonSEPA = new System.Windows.Forms.RadioButton();
            this.checkBoxProtocol = new System.Windows.Forms.CheckBox();
            this.checkBoxReceipt = new System.Windows.Forms.CheckBox();
            this.radioButtonCash = new System.Windows.Forms.RadioButton();
            this.textBoxCheckNumber = new Lanravan.UI.Controls.UnitTextBox();
            this.labelCheckNumber = new System.Windows.Forms.Label();
            this.labelExecutionDate = new System.Windows.Forms.Label();
            this.textBoxExecutionDate = new Lanravan.UI.Controls.DateTextBox();
            this.comboBank = new Lanravan.UI.Controls.EnterToTabComboBox();
            this.labelBank = new System.Windows.Forms.Label();
            this.textBoxPayDate = new Lanravan.UI.Controls.DateTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonCheck = new System.Windows.Forms.RadioButton();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.buttonStart = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderColorPanel1
            // 
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.checkBoxInstant);
            this.borderColorPanel1.Controls.Add(this.checkBoxViaHBCI);
            this.borderColorPanel1.Controls.Add(this.radioButtonSEPA);
            this.borderColorPanel1.Controls.Add(this.checkBoxProtocol);
            this.borderColorPanel1.Controls.Add(this.checkBoxReceipt);
            this.borderColorPanel1.Controls.Add(this.radioButtonCash);
            this.borderColorPanel1.Controls.Add(this.textBoxCheckNumber);
            this.borderColorPanel1.Controls.Add(this.labelCheckNumber);
            this.borderColorPanel1.Controls.Add(this.labelExecutionDate);
            this.borderColorPanel1.Controls.Add(this.textBoxExecutionDate);
            this.borderColorPanel1.Controls.Add(this.comboBank);
            this.borderColorPanel1.Controls.Add(this.labelBank);
            this.borderColorPanel1.Controls.Add(this.textBoxPayDate);
            this.borderColorPanel1.Controls.Add(this.label1);
            this.borderColorPanel1.Controls.Add(this.radioButtonCheck);
            this.borderColorPanel1.Controls.Add(this.labelInfo);
            this.borderColorPanel1.Location = new System.Drawing.Point(13, 33);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(513, 309);
            this.borderColorPanel1.TabIndex = 14;
            // 
            // checkBoxInstant
            // 
            this.checkBoxInstant.AutoSize = true;
            this.checkBoxInstant.Location = new System.Drawing.Point(114, 271);
            this.checkBoxInstant.Name = "checkBoxInstant";
            this.checkBoxInstant.Size = new System.Drawing.Size(129, 19);
            this.checkBoxInstant.TabIndex = 41;
            this.checkBoxInstant.Text = "Sofortüberweisung";
            this.checkBoxInstant.UseVisualStyleBackColor = true;
            this.checkBoxInstant.Visible = false;
            this.checkBoxInstant.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // checkBoxViaHBCI
            // 
            this.checkBoxViaHBCI.AutoSize = true;
            this.checkBoxViaHBCI.Location = new System.Drawing.Point(114, 246);
            this.checkBoxViaHBCI.Name = "checkBoxViaHBCI";
            this.checkBoxViaHBCI.Size = new System.Drawing.Size(170, 19);
            this.checkBoxViaHBCI.TabIndex = 40;
            this.checkBoxViaHBCI.Text = "mit HBCI direkt übertragen";
            this.checkBoxViaHBCI.UseVisualStyleBackColor = true;
            this.checkBoxViaHBCI.Visible = false;
            // 
            // radioButtonSEPA
            // 
            this.radioButtonSEPA.AutoSize = true;
            this.radioButtonSEPA.Checked = true;
            this.radioButtonSEPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.radioButtonSEPA.Location = new System.Drawing.Point(114, 221);
            this.radioButtonSEPA.Name = "radioButtonSEPA";
            this.radioButtonSEPA.Size = new System.Drawing.Size(133, 19);
            this.radioButtonSEPA.TabIndex = 39;
            this.radioButtonSEPA.TabStop = true;
            this.radioButtonSEPA.Text = "SEPA-Überweisung";
            this.radioButtonSEPA.UseVisualStyleBackColor = true;
            // 
            // checkBoxProtocol
            // 
            this.checkBoxProtocol.AutoSize = true;
            this.checkBoxProtocol.Location = new System.Drawing.Point(381, 172);
            this.checkBoxProtocol.Name = "checkBoxProtocol";
            this.checkBoxProtocol.Size = new System.Drawing.Size(74, 19);
            this.checkBoxProtocol.TabIndex = 37;
            this.checkBoxProtocol.Text = "Protokoll";
            this.checkBoxProtocol.UseVisualStyleBackColor = true;
            this.checkBoxProtocol.Visible = false;
            // 
            // checkBoxReceipt
            // 
            this.checkBoxReceipt.AutoSize = true;
            this.checkBoxReceipt.Location = new System.Drawing.Point(303, 171);
            this.checkBoxReceipt.Name = "checkBoxReceipt";
            this.checkBoxReceipt.Size = new System.Drawing.Size(72, 19);
            this.checkBoxReceipt.TabIndex = 36;
            this.checkBoxReceipt.Text = "Quittung";
            this.checkBoxReceipt.UseVisualStyleBackColor = true;
            this.checkBoxReceipt.Visible = false;
            // 
            // radioButtonCash
            // 
            this.radioButtonCash.AutoSize = true;
            this.radioButtonCash.Location = new System.Drawing.Point(114, 171);
            this.radioButtonCash.Name = "radioButtonCash";
            this.radioButtonCash.Size = new System.Drawing.Size(88, 19);
            this.radioButtonCash.TabIndex = 35;
            this.radioButtonCash.TabStop = true;
            this.radioButtonCash.Text = "Barzahlung";
            this.radioButtonCash.UseVisualStyleBackColor = true;
            this.radioButtonCash.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // textBoxCheckNumber
            // 
            this.textBoxCheckNumber.AllowNegative = false;
            this.textBoxCheckNumber.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.textBoxCheckNumber.DecimalSeparator = ",";
            this.textBoxCheckNumber.DefaultAdd = 0;
            this.textBoxCheckNumber.EnterIsTab = true;
            this.textBoxCheckNumber.EnteringCents = false;
            this.textBoxCheckNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxCheckNumber.GroupSeparator = "";
            this.textBoxCheckNumber.IsCurrency = false;
            this.textBoxCheckNumber.Location = new System.Drawing.Point(381, 195);
            this.textBoxCheckNumber.MaxLength = 9;
            this.textBoxCheckNumber.Name = "textBoxCheckNumber";
            this.textBoxCheckNumber.Round = false;
            this.textBoxCheckNumber.Size = new System.Drawing.Size(100, 21);
            this.textBoxCheckNumber.TabIndex = 9;
            this.textBoxCheckNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxCheckNumber.Visible = false;
            this.textBoxCheckNumber.WantsDefault = false;
            // 
            // labelCheckNumber
            // 
            this.labelCheckNumber.AutoSize = true;
            this.labelCheckNumber.Location = new System.Drawing.Point(273, 198);
            this.labelCheckNumber.Name = "labelCheckNumber";
            this.labelCheckNumber.Size = new System.Drawing.Size(102, 15);
            this.labelCheckNumber.TabIndex = 34;
            this.labelCheckNumber.Text = "letzte Scheck-Nr.:";
            this.labelCheckNumber.Visible = false;
            // 
            // labelExecutionDate
            // 
            this.labelExecutionDate.AutoSize = true;
            this.labelExecutionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelExecutionDate.Location = new System.Drawing.Point(262, 80);
            this.labelExecutionDate.Name = "labelExecutionDate";
            this.labelExecutionDate.Size = new System.Drawing.Size(113, 15);
            this.labelExecutionDate.TabIndex = 33;
            this.labelExecutionDate.Text = "Ausführungsdatum:";
            this.labelExecutionDate.Visible = false;
            // 
            // textBoxExecutionDate
            // 
            this.textBoxExecutionDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.textBoxExecutionDate.EnterIsTab = true;
            this.textBoxExecutionDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxExecutionDate.Format = "d";
            this.textBoxExecutionDate.Location = new System.Drawing.Point(381, 77);
            this.textBoxExecutionDate.Name = "textBoxExecutionDate";
            this.textBoxExecutionDate.ReferenceDate = null;
            this.textBoxExecutionDate.Size = new System.Drawing.Size(100, 21);
            this.textBoxExecutionDate.TabIndex = 1;
            this.textBoxExecutionDate.Value = null;
            this.textBoxExecutionDate.Visible = false;
            this.textBoxExecutionDate.WantsDefault = false;
            // 
            // comboBank
            // 
            this.comboBank.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBank.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBank.EnterIsTab = true;
            this.comboBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBank.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.comboBank.FormattingEnabled = true;
            this.comboBank.Location = new System.Drawing.Point(114, 109);
            this.comboBank.Name = "comboBank";
            this.comboBank.Size = new System.Drawing.Size(367, 23);
            this.comboBank.TabIndex = 2;
            this.comboBank.SelectedIndexChanged += new System.EventHandler(this.comboBank_SelectedIndexChanged);
            // 
            // labelBank
            // 
            this.labelBank.AutoSize = true;
            this.labelBank.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelBank.Location = new System.Drawing.Point(70, 112);
            this.labelBank.Name = "labelBank";
            this.labelBank.Size = new System.Drawing.Size(38, 15);
            this.labelBank.TabIndex = 17;
            this.labelBank.Text = "Bank:";
            // 
            // textBoxPayDate
            // 
            this.textBoxPayDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.textBoxPayDate.EnterIsTab = true;
            this.textBoxPayDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.textBoxPayDate.Format = "d";
            this.textBoxPayDate.Location = new System.Drawing.Point(114, 77);
            this.textBoxPayDate.Name = "textBoxPayDate";
            this.textBoxPayDate.ReferenceDate = null;
            this.textBoxPayDate.Size = new System.Drawing.Size(100, 21);
            this.textBoxPayDate.TabIndex = 0;
            this.textBoxPayDate.Value = null;
            this.textBoxPayDate.WantsDefault = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label1.Location = new System.Drawing.Point(30, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 15);
            this.label1.TabIndex = 15;
            this.label1.Text = "Zahlungstag:";
            // 
            // radioButtonCheck
            // 
            this.radioButtonCheck.AutoSize = true;
            this.radioButtonCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.radioButtonCheck.Location = new System.Drawing.Point(114, 196);
            this.radioButtonCheck.Name = "radioButtonCheck";
            this.radioButtonCheck.Size = new System.Drawing.Size(132, 19);
            this.radioButtonCheck.TabIndex = 4;
            this.radioButtonCheck.TabStop = true;
            this.radioButtonCheck.Text = "Zahlung als Scheck";
            this.radioButtonCheck.UseVisualStyleBackColor = true;
            this.radioButtonCheck.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(4, 20);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(502, 23);
            this.labelInfo.TabIndex = 8;
            this.labelInfo.Text = "Bitte wählen Sie nun Ihre gewünschte Zahlungsart aus:";
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(426, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // buttonStart
            // 
            this.buttonStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonStart.FlatAppearance.BorderSize = 0;
            this.buttonStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStart.ForeColor = System.Drawing.Color.White;
            this.buttonStart.Location = new System.Drawing.Point(320, 350);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(100, 25);
            this.buttonStart.TabIndex = 15;
            this.buttonStart.Text = "&Start";
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "DTAUS1";
            // 
            // PaymentDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.Controls.Add(this.borderColorPanel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStart);
            this.Name = "PaymentDialog";
            this.Text = "Zahlungen ausführen";
            this.Load += new System.EventHandler(this.PaymentDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PaymentDialog_KeyDown);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.borderColorPanel1, 0);
            this.borderColorPanel1.ResumeLayout(false);
            this.borderColorPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Container for the designer's non-visual components, released in Dispose when it is not
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private Lanravan.UI.Controls.UnitTextBox textBoxCheckNumber;
        private System.Windows.Forms.Label labelCheckNumber;
        private System.Windows.Forms.Label labelExecutionDate;
        private Lanravan.UI.Controls.DateTextBox textBoxExecutionDate;
        private Lanravan.UI.Controls.EnterToTabComboBox comboBank;
        private System.Windows.Forms.Label labelBank;
        private Lanravan.UI.Controls.DateTextBox textBoxPayDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonCheck;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.RadioButton radioButtonCash;
        private System.Windows.Forms.CheckBox checkBoxProtocol;
        private System.Windows.Forms.CheckBox checkBoxReceipt;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.RadioButton radioButtonSEPA;
        private System.Windows.Forms.CheckBox checkBoxViaHBCI;
        private System.Windows.Forms.CheckBox checkBoxInstant;
    }
}
