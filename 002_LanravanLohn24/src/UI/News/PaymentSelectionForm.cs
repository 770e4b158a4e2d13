/*
 * Builds a payment filter from a maturity-date range, a payment-type combo and seven receiver-type
 * checkboxes, then raises PaymentFilterSelected so the hosting window can reload its list.
 * Resetting the controls or closing the old-payments dialog raises the same event with a null
 * filter in place of a PaymentFilter. The Pay button only raises PaymentExecuteRequest; the form
 * holds no payments itself. F2, F6 and F8 arriving through KeyDownParent click Show, Delete and
 * Pay.
 */
using static Lanravan.Lohn24.Employee;
using static Lanravan.Lohn24.Payment;
using System;
using System.Windows.Forms;
using Lanravan.Lohn24.EventArgs;
using static Lanravan.Lohn24.Lohn24;

namespace Lanravan.Lohn24.UI.News
{
	using EventArgs = System.EventArgs;
	public class PaymentSelectionForm : ContentForm
	{
		#region Members
		private System.ComponentModel.IContainer components=null;
		Lanravan.UI.Controls.BlockHeader blockHeader1;
        protected Lanravan.UI.Controls.EnterToTabComboBox comboPaymentType;
        private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button buttonPay;
		private Lanravan.UI.Controls.DateTextBox editMaturityTo;
		private Lanravan.UI.Controls.DateTextBox editMaturityFrom;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button buttonShow;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Label labelFaellig;
        private System.Windows.Forms.CheckBox checkBoxType0;
        private System.Windows.Forms.CheckBox checkBoxType1;
        private System.Windows.Forms.CheckBox checkBoxType2;
        private System.Windows.Forms.CheckBox checkBoxType6;
        private System.Windows.Forms.CheckBox checkBoxType5;
        private System.Windows.Forms.CheckBox checkBoxType4;
        private System.Windows.Forms.CheckBox checkBoxType3;
        private System.Windows.Forms.Button buttonOldPayments;
		#endregion

		#region Constructor - Finalize
		public PaymentSelectionForm()
		{
			InitializeComponent();

            // initialize Paytmenttypes
            String[] names = Enum.GetNames(typeof(Employee.PaymentTypeEnum));

            // The "all" entry is added first and selected, so each enum name lands at its GetNames
            // position plus one. buttonShow_Click undoes this by subtracting one, which matches
            // only while the enum values run 0, 1, 2… in declaration order.
            comboPaymentType.SelectedIndex = comboPaymentType.Items.Add(Properties.Resources.IDS_ALL_ITEM);
            foreach (String name in names)
				comboPaymentType.Items.Add(ResManager.GetString("PaymentType"+name));
		}
		#endregion 

		#region Event Handler
		private void buttonShow_Click(object sender, System.EventArgs e)
		{
			PaymentFilter filter=new PaymentFilter();
			filter.From=editMaturityFrom.Value;
			// The To value is an exclusive upper bound: a chosen end day D becomes midnight of
			// D+1, so payments due any time on D still pass.
			filter.To=editMaturityTo.Value;
			// add one day that the end day will be included
			if (filter.To!=null)
				filter.To=filter.To.Value.AddDays(1);
			// check if a payment type is selected - 0 means alle so no selection is true
			if (comboPaymentType.SelectedIndex==0)
				filter.PaymentType=null;
			else
				filter.PaymentType=(PaymentTypeEnum)(comboPaymentType.SelectedIndex-1);

            // ReceiverType für Permutation generieren
            filter.ReceiverType = null;
            // Each line tests for null before OR-ing because a lifted | with a null operand yields
            // null and would drop the flag. With Worker and TaxOffice checked, the result is
            // Worker | TaxOffice. With nothing checked it stays null, meaning no receiver
            // restriction.
            if(checkBoxType0.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.Employed : filter.ReceiverType | Payment.ReceiverType.Employed;
            if(checkBoxType1.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.Worker : filter.ReceiverType | Payment.ReceiverType.Worker;
            if(checkBoxType2.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.Assistend : filter.ReceiverType | Payment.ReceiverType.Assistend;
            if(checkBoxType3.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.HealthInsurance : filter.ReceiverType | Payment.ReceiverType.HealthInsurance;
            if(checkBoxType4.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.TaxOffice : filter.ReceiverType | Payment.ReceiverType.TaxOffice;
            if(checkBoxType5.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.Other : filter.ReceiverType | Payment.ReceiverType.Other;
            if(checkBoxType6.Checked) filter.ReceiverType = filter.ReceiverType == null ? Payment.ReceiverType.Manual : filter.ReceiverType | Payment.ReceiverType.Manual;

            // send to parent window
            if (PaymentFilterSelected!=null)
				PaymentFilterSelected(this,new PaymentFilterEventArg(filter));
		}

		/// <summary>
		/// After every control is cleared, the event carries a null filter instead of an empty
		/// PaymentFilter, so handlers must accept null.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
            checkBoxType0.Checked = false;
            checkBoxType1.Checked = false;
            checkBoxType2.Checked = false;
            checkBoxType3.Checked = false;
            checkBoxType4.Checked = false;
            checkBoxType5.Checked = false;
            checkBoxType6.Checked = false;
            comboPaymentType.SelectedIndex=0;
			editMaturityFrom.Value=null;
			editMaturityTo.Value=null;
			if (PaymentFilterSelected!=null)
				PaymentFilterSelected(this,new PaymentFilterEventArg(null));
		}

		/// <summary>
		/// The event argument carries a null list; which payments get executed is left entirely to
		/// the handler.
		/// </summary>
		private void buttonPay_Click(object sender, System.EventArgs e)
		{
			if (PaymentExecuteRequest!=null)
				PaymentExecuteRequest(this,new PaymentListEventArg(null));
		}
		#endregion
		
		#region Properties
		#endregion

		#region Members
		#endregion

		#region Methods
		#endregion

		#region Events
		/// <summary>
		/// Both events are raised only when a handler is attached; with none, the buttons do
		/// nothing visible.
		/// </summary>
		public event EventHandler<PaymentFilterEventArg> PaymentFilterSelected;
		public event EventHandler<PaymentListEventArg> PaymentExecuteRequest;
		#endregion

		#region internal structs
		/// <summary>
		/// Each null field means that criterion is not restricted. buttonShow_Click always assigns
		/// all four fields before the filter leaves the form.
		/// </summary>
		public class PaymentFilter
		{
			public DateTime? From;
			public DateTime? To;
			public PaymentTypeEnum? PaymentType;
            public ReceiverType? ReceiverType;
		}
		#endregion

        /// <summary>
        /// Pins the lower buttons to the bottom with 5-pixel gaps, using the outer Height rather
        /// than ClientSize. With Height 255 and 25-pixel buttons, Pay, Show and Delete get Top 225
        /// and buttonOldPayments gets Top 195.
        /// </summary>
        private void PaymentSelectionForm_SizeChanged(object sender, EventArgs e)
        {
            buttonOldPayments.Top = this.Height - buttonPay.Height - 5 - buttonOldPayments.Height - 5;
            buttonPay.Top = this.Height -    buttonPay.Height - 5;
            buttonShow.Top = this.Height -   buttonShow.Height - 5;
            buttonDelete.Top = this.Height - buttonDelete.Height - 5;
        }

        /// <summary>
        /// The base handler runs first. Each key then clicks at most one button, and PerformClick
        /// goes through the same Click handlers as the mouse.
        /// </summary>
        public override void KeyDownParent(object sender, KeyEventArgs e)
        {
            base.KeyDownParent(sender, e);
            if (e.KeyCode == Keys.F2) {
                buttonShow.PerformClick();
                return;
            }
            if (e.KeyCode == Keys.F6) {
                buttonDelete.PerformClick();
                return;
            }
            if (e.KeyCode == Keys.F8) {
                buttonPay.PerformClick();
            }

        }

        /// <summary>
        /// ShowDialog blocks, so the refresh is raised only after the dialog closes. The
        /// checkboxes, combo and dates keep their values but are not applied to that refresh.
        /// </summary>
        private void buttonOldPayments_Click(object sender, EventArgs e) {
            OldPaymentDialog dialog = new OldPaymentDialog();
            dialog.ShowDialog();
            // after close dialog, show all open payments again
            if(PaymentFilterSelected!=null)
            PaymentFilterSelected(this,new PaymentFilterEventArg(null));
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only the designer container is released, and only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
	
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonPay = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonShow = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelFaellig = new System.Windows.Forms.Label();
            this.checkBoxType0 = new System.Windows.Forms.CheckBox();
            this.checkBoxType1 = new System.Windows.Forms.CheckBox();
            this.checkBoxType2 = new System.Windows.Forms.CheckBox();
            this.checkBoxType6 = new System.Windows.Forms.CheckBox();
            this.checkBoxType5 = new System.Windows.Forms.CheckBox();
            this.checkBoxType4 = new System.Windows.Forms.CheckBox();
            this.checkBoxType3 = new System.Windows.Forms.CheckBox();
            this.buttonOldPayments = new System.Windows.Forms.Button();
            this.comboPaymentType = new Lanravan.UI.Controls.EnterToTabComboBox();
            this.editMaturityTo = new Lanravan.UI.Controls.DateTextBox();
            this.editMaturityFrom = new Lanravan.UI.Controls.DateTextBox();
            this.blockHeader1 = new Lanravan.UI.Controls.BlockHeader();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.label4.Location = new System.Drawing.Point(9, 76);
            this.label4.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(312, 1);
            this.label4.TabIndex = 150;
            this.label4.Visible = false;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 58);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(315, 21);
            this.label6.TabIndex = 151;
            this.label6.Text = "Hinterlegte Zahlungsart";
            this.label6.Visible = false;
            // 
            // buttonPay
            // 
            this.buttonPay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonPay.FlatAppearance.BorderSize = 0;
            this.buttonPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPay.ForeColor = System.Drawing.Color.White;
            this.buttonPay.Location = new System.Drawing.Point(12, 222);
            this.buttonPay.Name = "buttonPay";
            this.buttonPay.Size = new System.Drawing.Size(163, 25);
            this.buttonPay.TabIndex = 145;
            this.buttonPay.Text = "&Zahlungen ausführen";
            this.toolTip.SetToolTip(this.buttonPay, "Alle unten stehenden Zahlungen ausführen [F8]");
            this.buttonPay.UseVisualStyleBackColor = false;
            this.buttonPay.Click += new System.EventHandler(this.buttonPay_Click);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.label3.Location = new System.Drawing.Point(9, 51);
            this.label3.Margin = new System.Windows.Forms.Padding(9, 0, 9, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(312, 1);
            this.label3.TabIndex = 146;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 33);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(228, 21);
            this.label5.TabIndex = 147;
            this.label5.Text = "Fälligkeitsdatum";
            // 
            // buttonShow
            // 
            this.buttonShow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonShow.FlatAppearance.BorderSize = 0;
            this.buttonShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonShow.ForeColor = System.Drawing.Color.White;
            this.buttonShow.Location = new System.Drawing.Point(224, 222);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(150, 25);
            this.buttonShow.TabIndex = 143;
            this.buttonShow.Text = "Selektion &starten";
            this.toolTip.SetToolTip(this.buttonShow, "Füllt die untere Liste mit allen offenen\r\nZahlungen die den oben angegebenen\r\nSuchk" +
        "ritereien entsprechen [F2]");
            this.buttonShow.UseVisualStyleBackColor = false;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelete.ForeColor = System.Drawing.Color.White;
            this.buttonDelete.Location = new System.Drawing.Point(380, 222);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(150, 25);
            this.buttonDelete.TabIndex = 144;
            this.buttonDelete.Text = "&Alle zeigen";
            this.toolTip.SetToolTip(this.buttonDelete, "Selektion entfernen und wieder alle offenen Zahlungen anzeigen [F6]");
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // labelFaellig
            // 
            this.labelFaellig.Location = new System.Drawing.Point(162, 33);
            this.labelFaellig.Margin = new System.Windows.Forms.Padding(0);
            this.labelFaellig.Name = "labelFaellig";
            this.labelFaellig.Size = new System.Drawing.Size(159, 21);
            this.labelFaellig.TabIndex = 148;
            this.labelFaellig.Text = "von, bis";
            this.labelFaellig.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBoxType0
            // 
            this.checkBoxType0.AutoSize = true;
            this.checkBoxType0.Location = new System.Drawing.Point(224, 103);
            this.checkBoxType0.Name = "checkBoxType0";
            this.checkBoxType0.Size = new System.Drawing.Size(86, 19);
            this.checkBoxType0.TabIndex = 155;
            this.checkBoxType0.Text = "Angestellte";
            this.checkBoxType0.UseVisualStyleBackColor = true;
            // 
            // checkBoxType1
            // 
            this.checkBoxType1.AutoSize = true;
            this.checkBoxType1.Location = new System.Drawing.Point(224, 128);
            this.checkBoxType1.Name = "checkBoxType1";
            this.checkBoxType1.Size = new System.Drawing.Size(68, 19);
            this.checkBoxType1.TabIndex = 156;
            this.checkBoxType1.Text = "Arbeiter";
            this.checkBoxType1.UseVisualStyleBackColor = true;
            // 
            // checkBoxType2
            // 
            this.checkBoxType2.AutoSize = true;
            this.checkBoxType2.Location = new System.Drawing.Point(224, 153);
            this.checkBoxType2.Name = "checkBoxType2";
            this.checkBoxType2.Size = new System.Drawing.Size(76, 19);
            this.checkBoxType2.TabIndex = 157;
            this.checkBoxType2.Text = "Aushilfen";
            this.checkBoxType2.UseVisualStyleBackColor = true;
            // 
            // checkBoxType6
            // 
            this.checkBoxType6.AutoSize = true;
            this.checkBoxType6.Location = new System.Drawing.Point(380, 178);
            this.checkBoxType6.Name = "checkBoxType6";
            this.checkBoxType6.Size = new System.Drawing.Size(137, 19);
            this.checkBoxType6.TabIndex = 158;
            this.checkBoxType6.Text = "Zusätzliche Einträge";
            this.checkBoxType6.UseVisualStyleBackColor = true;
            // 
            // checkBoxType5
            // 
            this.checkBoxType5.AutoSize = true;
            this.checkBoxType5.Location = new System.Drawing.Point(380, 153);
            this.checkBoxType5.Name = "checkBoxType5";
            this.checkBoxType5.Size = new System.Drawing.Size(74, 19);
            this.checkBoxType5.TabIndex = 159;
            this.checkBoxType5.Text = "Sonstige";
            this.checkBoxType5.UseVisualStyleBackColor = true;
            // 
            // checkBoxType4
            // 
            this.checkBoxType4.AutoSize = true;
            this.checkBoxType4.Location = new System.Drawing.Point(380, 128);
            this.checkBoxType4.Name = "checkBoxType4";
            this.checkBoxType4.Size = new System.Drawing.Size(95, 19);
            this.checkBoxType4.TabIndex = 160;
            this.checkBoxType4.Text = "Finanzämter";
            this.checkBoxType4.UseVisualStyleBackColor = true;
            // 
            // checkBoxType3
            // 
            this.checkBoxType3.AutoSize = true;
            this.checkBoxType3.Location = new System.Drawing.Point(380, 103);
            this.checkBoxType3.Name = "checkBoxType3";
            this.checkBoxType3.Size = new System.Drawing.Size(111, 19);
            this.checkBoxType3.TabIndex = 161;
            this.checkBoxType3.Text = "Krankenkassen";
            this.checkBoxType3.UseVisualStyleBackColor = true;
            // 
            // buttonOldPayments
            // 
            this.buttonOldPayments.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonOldPayments.FlatAppearance.BorderSize = 0;
            this.buttonOldPayments.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOldPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOldPayments.ForeColor = System.Drawing.Color.White;
            this.buttonOldPayments.Location = new System.Drawing.Point(12, 191);
            this.buttonOldPayments.Name = "buttonOldPayments";
            this.buttonOldPayments.Size = new System.Drawing.Size(163, 25);
            this.buttonOldPayments.TabIndex = 162;
            this.buttonOldPayments.Text = "alte Zahlungen anzeigen";
            this.toolTip.SetToolTip(this.buttonOldPayments, "Alle unten stehenden Zahlungen ausführen [F8]");
            this.buttonOldPayments.UseVisualStyleBackColor = false;
            this.buttonOldPayments.Click += new System.EventHandler(this.buttonOldPayments_Click);
            // 
            // comboPaymentType
            // 
            this.comboPaymentType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboPaymentType.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboPaymentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPaymentType.EnterIsTab = true;
            this.comboPaymentType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboPaymentType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboPaymentType.FormattingEnabled = true;
            this.comboPaymentType.Location = new System.Drawing.Point(328, 53);
            this.comboPaymentType.Name = "comboPaymentType";
            this.comboPaymentType.Size = new System.Drawing.Size(202, 23);
            this.comboPaymentType.TabIndex = 154;
            this.comboPaymentType.Visible = false;
            // 
            // editMaturityTo
            // 
            this.editMaturityTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.editMaturityTo.EnterIsTab = true;
            this.editMaturityTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.editMaturityTo.Format = "d";
            this.editMaturityTo.Location = new System.Drawing.Point(430, 30);
            this.editMaturityTo.Name = "editMaturityTo";
            this.editMaturityTo.ReferenceDate = null;
            this.editMaturityTo.Size = new System.Drawing.Size(100, 21);
            this.editMaturityTo.TabIndex = 140;
            this.editMaturityTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.editMaturityTo.Value = null;
            this.editMaturityTo.WantsDefault = false;
            // 
            // editMaturityFrom
            // 
            this.editMaturityFrom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.editMaturityFrom.EnterIsTab = true;
            this.editMaturityFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.editMaturityFrom.Format = "d";
            this.editMaturityFrom.Location = new System.Drawing.Point(328, 30);
            this.editMaturityFrom.Name = "editMaturityFrom";
            this.editMaturityFrom.ReferenceDate = null;
            this.editMaturityFrom.Size = new System.Drawing.Size(100, 21);
            this.editMaturityFrom.TabIndex = 139;
            this.editMaturityFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.editMaturityFrom.Value = null;
            this.editMaturityFrom.WantsDefault = false;
            // 
            // blockHeader1
            // 
            this.blockHeader1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
            this.blockHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.blockHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockHeader1.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.blockHeader1.ForeColor = System.Drawing.Color.White;
            this.blockHeader1.Location = new System.Drawing.Point(0, 0);
            this.blockHeader1.Margin = new System.Windows.Forms.Padding(0);
            this.blockHeader1.Name = "blockHeader1";
            this.blockHeader1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeader1.Size = new System.Drawing.Size(537, 21);
            this.blockHeader1.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.blockHeader1.TabIndex = 116;
            this.blockHeader1.Text = "Zahlungsliste filtern";
            this.blockHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blockHeader1.TextCenter = "";
            this.blockHeader1.TextRight = "";
            // 
            // PaymentSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(537, 255);
            this.Controls.Add(this.buttonOldPayments);
            this.Controls.Add(this.checkBoxType3);
            this.Controls.Add(this.checkBoxType4);
            this.Controls.Add(this.checkBoxType5);
            this.Controls.Add(this.checkBoxType6);
            this.Controls.Add(this.checkBoxType2);
            this.Controls.Add(this.checkBoxType1);
            this.Controls.Add(this.checkBoxType0);
            this.Controls.Add(this.comboPaymentType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonPay);
            this.Controls.Add(this.editMaturityTo);
            this.Controls.Add(this.editMaturityFrom);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.labelFaellig);
            this.Controls.Add(this.blockHeader1);
            this.Name = "PaymentSelectionForm";
            this.Text = "PaymentSelectionForm";
            this.SizeChanged += new System.EventHandler(this.PaymentSelectionForm_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
