namespace Lanravan.Lohn24.UI.News
{
    partial class PaymentListForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBox = new System.Windows.Forms.ListBox();
            this.labelPaymentType = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.labelReceiver = new System.Windows.Forms.Label();
            this.labelMaturityDate = new System.Windows.Forms.Label();
            this.labelAmount = new System.Windows.Forms.Label();
            this.blockHeader = new Lanravan.UI.Controls.BlockHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemShowDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemChangePaymentType = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCash = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDTA = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemChangeAmount = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditBankAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSingleExecute = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPaySelected = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemMarkAsPayed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemUnselect = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSEPA = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemSortName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.listBox.FormattingEnabled = true;
            this.listBox.HorizontalScrollbar = true;
            this.listBox.IntegralHeight = false;
            this.listBox.ItemHeight = 22;
            this.listBox.Location = new System.Drawing.Point(0, 67);
            this.listBox.Margin = new System.Windows.Forms.Padding(0);
            this.listBox.Name = "listBox";
            this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBox.Size = new System.Drawing.Size(540, 302);
            this.listBox.TabIndex = 12;
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            this.listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox_KeyDown);
            this.listBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseDown);
            this.listBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseUp);
            // 
            // labelPaymentType
            // 
            this.labelPaymentType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.labelPaymentType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelPaymentType.Location = new System.Drawing.Point(160, 46);
            this.labelPaymentType.Name = "labelPaymentType";
            this.labelPaymentType.Size = new System.Drawing.Size(76, 21);
            this.labelPaymentType.TabIndex = 19;
            this.labelPaymentType.Text = "Zahlungsart";
            this.labelPaymentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelText
            // 
            this.labelText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.labelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelText.Location = new System.Drawing.Point(386, 46);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(154, 21);
            this.labelText.TabIndex = 18;
            this.labelText.Text = "Verwendungszweck";
            this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelReceiver
            // 
            this.labelReceiver.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.labelReceiver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelReceiver.Location = new System.Drawing.Point(236, 46);
            this.labelReceiver.Name = "labelReceiver";
            this.labelReceiver.Size = new System.Drawing.Size(150, 21);
            this.labelReceiver.TabIndex = 17;
            this.labelReceiver.Text = "Empfänger";
            this.labelReceiver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMaturityDate
            // 
            this.labelMaturityDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.labelMaturityDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelMaturityDate.Location = new System.Drawing.Point(93, 46);
            this.labelMaturityDate.Name = "labelMaturityDate";
            this.labelMaturityDate.Size = new System.Drawing.Size(67, 21);
            this.labelMaturityDate.TabIndex = 16;
            this.labelMaturityDate.Text = "Fällig";
            this.labelMaturityDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAmount
            // 
            this.labelAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.labelAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.labelAmount.Location = new System.Drawing.Point(0, 46);
            this.labelAmount.Name = "labelAmount";
            this.labelAmount.Size = new System.Drawing.Size(93, 21);
            this.labelAmount.TabIndex = 15;
            this.labelAmount.Text = " Betrag";
            this.labelAmount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // blockHeader
            // 
            this.blockHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
            this.blockHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.blockHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockHeader.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockHeader.ForeColor = System.Drawing.Color.White;
            this.blockHeader.Location = new System.Drawing.Point(0, 0);
            this.blockHeader.Margin = new System.Windows.Forms.Padding(0);
            this.blockHeader.Name = "blockHeader";
            this.blockHeader.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeader.Size = new System.Drawing.Size(540, 21);
            this.blockHeader.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.blockHeader.TabIndex = 13;
            this.blockHeader.Text = "Zahlungsselektion";
            this.blockHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blockHeader.TextCenter = "";
            this.blockHeader.TextRight = "";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemShowDocument,
            this.menuItemChangePaymentType,
            this.menuItemChangeAmount,
            this.menuItemEditBankAccount,
            this.toolStripSeparator,
            this.menuItemSingleExecute,
            this.menuItemPaySelected,
            this.menuItemMarkAsPayed,
            this.toolStripSeparator1,
            this.menuItemUnselect,
            this.menuItemDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(277, 214);
            // 
            // menuItemShowDocument
            // 
            this.menuItemShowDocument.Name = "menuItemShowDocument";
            this.menuItemShowDocument.Size = new System.Drawing.Size(276, 22);
            this.menuItemShowDocument.Text = "&Beleg anzeigen";
            this.menuItemShowDocument.Click += new System.EventHandler(this.menuItemShowDocument_Click);
            // 
            // menuItemChangePaymentType
            // 
            this.menuItemChangePaymentType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCash,
            this.menuItemTransfer,
            this.menuItemCheck,
            this.menuItemDTA});
            this.menuItemChangePaymentType.Name = "menuItemChangePaymentType";
            this.menuItemChangePaymentType.Size = new System.Drawing.Size(276, 22);
            this.menuItemChangePaymentType.Text = "Zahlungsart ändern";
            // 
            // menuItemCash
            // 
            this.menuItemCash.Name = "menuItemCash";
            this.menuItemCash.Size = new System.Drawing.Size(182, 22);
            this.menuItemCash.Text = "Barzahlung";
            this.menuItemCash.Click += new System.EventHandler(this.menuItemCash_Click);
            // 
            // menuItemTransfer
            // 
            this.menuItemTransfer.Name = "menuItemTransfer";
            this.menuItemTransfer.Size = new System.Drawing.Size(182, 22);
            this.menuItemTransfer.Text = "Überweisung";
            this.menuItemTransfer.Click += new System.EventHandler(this.menuItemTransfer_Click);
            // 
            // menuItemCheck
            // 
            this.menuItemCheck.Name = "menuItemCheck";
            this.menuItemCheck.Size = new System.Drawing.Size(182, 22);
            this.menuItemCheck.Text = "Scheck";
            this.menuItemCheck.Click += new System.EventHandler(this.menuItemCheck_Click);
            // 
            // menuItemDTA
            // 
            this.menuItemDTA.Name = "menuItemDTA";
            this.menuItemDTA.Size = new System.Drawing.Size(182, 22);
            this.menuItemDTA.Text = "DTA/Online-Banking";
            this.menuItemDTA.Click += new System.EventHandler(this.menuItemDTA_Click);
            // 
            // menuItemChangeAmount
            // 
            this.menuItemChangeAmount.Name = "menuItemChangeAmount";
            this.menuItemChangeAmount.Size = new System.Drawing.Size(276, 22);
            this.menuItemChangeAmount.Text = "Betrag ändern";
            this.menuItemChangeAmount.Click += new System.EventHandler(this.menuItemChangeAmount_Click);
            // 
            // menuItemEditBankAccount
            // 
            this.menuItemEditBankAccount.Name = "menuItemEditBankAccount";
            this.menuItemEditBankAccount.Size = new System.Drawing.Size(276, 22);
            this.menuItemEditBankAccount.Text = "&Bankkonto bearbeiten";
            this.menuItemEditBankAccount.Click += new System.EventHandler(this.menuItemEditBankAccount_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(273, 6);
            // 
            // menuItemSingleExecute
            // 
            this.menuItemSingleExecute.Name = "menuItemSingleExecute";
            this.menuItemSingleExecute.Size = new System.Drawing.Size(276, 22);
            this.menuItemSingleExecute.Text = "Nur diese Zahlung ausführen";
            this.menuItemSingleExecute.Click += new System.EventHandler(this.menuItemSingleExecute_Click);
            // 
            // menuItemPaySelected
            // 
            this.menuItemPaySelected.Name = "menuItemPaySelected";
            this.menuItemPaySelected.Size = new System.Drawing.Size(276, 22);
            this.menuItemPaySelected.Text = "Nur die markierten Zahlung ausführen";
            this.menuItemPaySelected.Click += new System.EventHandler(this.menuItemPaySelected_Click);
            // 
            // menuItemMarkAsPayed
            // 
            this.menuItemMarkAsPayed.Name = "menuItemMarkAsPayed";
            this.menuItemMarkAsPayed.Size = new System.Drawing.Size(276, 22);
            this.menuItemMarkAsPayed.Text = "Als bezahlt &markieren";
            this.menuItemMarkAsPayed.Click += new System.EventHandler(this.menuItemMarkAsPayed_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(273, 6);
            // 
            // menuItemUnselect
            // 
            this.menuItemUnselect.Name = "menuItemUnselect";
            this.menuItemUnselect.Size = new System.Drawing.Size(276, 22);
            this.menuItemUnselect.Text = "Markierungen a&ufheben";
            this.menuItemUnselect.Click += new System.EventHandler(this.menuItemUnselect_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Name = "menuItemDelete";
            this.menuItemDelete.Size = new System.Drawing.Size(276, 22);
            this.menuItemDelete.Text = "Alle markierten Elemente &entfernen";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemSEPA
            // 
            this.menuItemSEPA.Name = "menuItemSEPA";
            this.menuItemSEPA.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonSort,
            this.toolStripSeparator8});
            this.toolStrip1.Location = new System.Drawing.Point(0, 21);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(540, 25);
            this.toolStrip1.TabIndex = 55;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButtonSort
            // 
            this.toolStripDropDownButtonSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSortName,
            this.toolStripMenuItemSortNumber});
            this.toolStripDropDownButtonSort.Image = global::Lanravan.Lohn24.Properties.Resources.Sort;
            this.toolStripDropDownButtonSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonSort.Name = "toolStripDropDownButtonSort";
            this.toolStripDropDownButtonSort.Size = new System.Drawing.Size(60, 22);
            this.toolStripDropDownButtonSort.Text = "Sort.";
            this.toolStripDropDownButtonSort.ToolTipText = "Wählen Sie die Sortierung der Arbeitnehmer [Strg-S]";
            // 
            // toolStripMenuItemSortName
            // 
            this.toolStripMenuItemSortName.Checked = true;
            this.toolStripMenuItemSortName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemSortName.Name = "toolStripMenuItemSortName";
            this.toolStripMenuItemSortName.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemSortName.Text = "Name";
            this.toolStripMenuItemSortName.Click += new System.EventHandler(this.toolStripMenuItemSortName_Click);
            // 
            // toolStripMenuItemSortNumber
            // 
            this.toolStripMenuItemSortNumber.Name = "toolStripMenuItemSortNumber";
            this.toolStripMenuItemSortNumber.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemSortNumber.Text = "Personalnummer";
            this.toolStripMenuItemSortNumber.Click += new System.EventHandler(this.toolStripMenuItemSortNumber_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // PaymentListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 353);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.labelPaymentType);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelReceiver);
            this.Controls.Add(this.labelMaturityDate);
            this.Controls.Add(this.labelAmount);
            this.Controls.Add(this.blockHeader);
            this.Name = "PaymentListForm";
            this.Text = "PaymentListForm";
            this.ClientSizeChanged += new System.EventHandler(this.PaymentListForm_ClientSizeChanged);
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Label labelPaymentType;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelReceiver;
        private System.Windows.Forms.Label labelMaturityDate;
        private System.Windows.Forms.Label labelAmount;
        private Lanravan.UI.Controls.BlockHeader blockHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemShowDocument;
        private System.Windows.Forms.ToolStripMenuItem menuItemChangePaymentType;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditBankAccount;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuItemSingleExecute;
        private System.Windows.Forms.ToolStripMenuItem menuItemPaySelected;
        private System.Windows.Forms.ToolStripMenuItem menuItemMarkAsPayed;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemUnselect;
        private System.Windows.Forms.ToolStripMenuItem menuItemDelete;
        private System.Windows.Forms.ToolStripMenuItem menuItemCash;
        private System.Windows.Forms.ToolStripMenuItem menuItemTransfer;
        private System.Windows.Forms.ToolStripMenuItem menuItemCheck;
        private System.Windows.Forms.ToolStripMenuItem menuItemDTA;
        private System.Windows.Forms.ToolStripMenuItem menuItemChangeAmount;
        private System.Windows.Forms.ToolStripMenuItem menuItemSEPA;
        private System.Windows.Forms.ToolStrip toolStrip1;
        protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSort;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortName;
        protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortNumber;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;


        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
