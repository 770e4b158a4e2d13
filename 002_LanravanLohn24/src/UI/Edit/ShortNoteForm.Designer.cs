namespace Lanravan.Lohn24.UI.Edit
{
    partial class ShortNoteForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableMessage = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxArchivUnderID = new Lanravan.UI.Controls.EnterToTabComboBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.blockHeaderMessage = new Lanravan.UI.Controls.BlockHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxEmployees = new Lanravan.UI.Controls.EnterToTabComboBox();
            this.buttonScan = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.labelDocumentsIcon = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tableMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMessage
            // 
            this.tableMessage.BackColor = System.Drawing.Color.White;
            this.tableMessage.ColumnCount = 4;
            this.tableMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 97F));
            this.tableMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMessage.Controls.Add(this.label2, 0, 2);
            this.tableMessage.Controls.Add(this.comboBoxArchivUnderID, 2, 2);
            this.tableMessage.Controls.Add(this.textBoxMessage, 0, 3);
            this.tableMessage.Controls.Add(this.blockHeaderMessage, 0, 0);
            this.tableMessage.Controls.Add(this.label1, 0, 1);
            this.tableMessage.Controls.Add(this.comboBoxEmployees, 3, 1);
            this.tableMessage.Controls.Add(this.buttonScan, 0, 4);
            this.tableMessage.Controls.Add(this.buttonSave, 3, 4);
            this.tableMessage.Controls.Add(this.buttonImport, 1, 4);
            this.tableMessage.Controls.Add(this.labelDocumentsIcon, 2, 4);
            this.tableMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMessage.Location = new System.Drawing.Point(0, 0);
            this.tableMessage.Margin = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.tableMessage.MinimumSize = new System.Drawing.Size(0, 150);
            this.tableMessage.Name = "tableMessage";
            this.tableMessage.RowCount = 5;
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableMessage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableMessage.Size = new System.Drawing.Size(575, 350);
            this.tableMessage.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.tableMessage.SetColumnSpan(this.label2, 3);
            this.label2.Location = new System.Drawing.Point(3, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 15);
            this.label2.TabIndex = 55;
            this.label2.Text = "Direkt archivieren unter:";
            // 
            // comboBoxArchivUnderID
            // 
            this.comboBoxArchivUnderID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBoxArchivUnderID.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBoxArchivUnderID.DisplayMember = "Name";
            this.comboBoxArchivUnderID.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.comboBoxArchivUnderID.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxArchivUnderID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArchivUnderID.EnterIsTab = true;
            this.comboBoxArchivUnderID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxArchivUnderID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxArchivUnderID.FormattingEnabled = true;
            this.comboBoxArchivUnderID.Location = new System.Drawing.Point(244, 54);
            this.comboBoxArchivUnderID.Name = "comboBoxArchivUnderID";
            this.comboBoxArchivUnderID.Size = new System.Drawing.Size(328, 22);
            this.comboBoxArchivUnderID.TabIndex = 54;
            this.comboBoxArchivUnderID.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxArchivUnderID_DrawItem);
            this.comboBoxArchivUnderID.SelectedIndexChanged += new System.EventHandler(this.comboBoxArchivUnderID_SelectedIndexChanged);
            // 
            // textBoxMessage
            // 
            this.tableMessage.SetColumnSpan(this.textBoxMessage, 4);
            this.textBoxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMessage.Location = new System.Drawing.Point(3, 82);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(569, 230);
            this.textBoxMessage.TabIndex = 4;
            // 
            // blockHeaderMessage
            // 
            this.blockHeaderMessage.AutoSize = true;
            this.blockHeaderMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
            this.tableMessage.SetColumnSpan(this.blockHeaderMessage, 4);
            this.blockHeaderMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockHeaderMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockHeaderMessage.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.blockHeaderMessage.ForeColor = System.Drawing.Color.White;
            this.blockHeaderMessage.Location = new System.Drawing.Point(0, 0);
            this.blockHeaderMessage.Margin = new System.Windows.Forms.Padding(0);
            this.blockHeaderMessage.Name = "blockHeaderMessage";
            this.blockHeaderMessage.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeaderMessage.Size = new System.Drawing.Size(575, 21);
            this.blockHeaderMessage.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.blockHeaderMessage.TabIndex = 51;
            this.blockHeaderMessage.Text = "Erinnerung für Lohnbuchhalter hinzufügen";
            this.blockHeaderMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blockHeaderMessage.TextCenter = "";
            this.blockHeaderMessage.TextRight = "";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.tableMessage.SetColumnSpan(this.label1, 3);
            this.label1.Location = new System.Drawing.Point(3, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "Notiz bezieht sich auf Arbeitnehmer:";
            // 
            // comboBoxEmployees
            // 
            this.comboBoxEmployees.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBoxEmployees.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.comboBoxEmployees.DisplayMember = "Name";
            this.comboBoxEmployees.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.comboBoxEmployees.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEmployees.EnterIsTab = true;
            this.comboBoxEmployees.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxEmployees.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxEmployees.FormattingEnabled = true;
            this.comboBoxEmployees.Location = new System.Drawing.Point(244, 24);
            this.comboBoxEmployees.Name = "comboBoxEmployees";
            this.comboBoxEmployees.Size = new System.Drawing.Size(328, 23);
            this.comboBoxEmployees.Sorted = true;
            this.comboBoxEmployees.TabIndex = 3;
            this.comboBoxEmployees.SelectedValueChanged += new System.EventHandler(this.comboBoxEmployees_SelectedValueChanged);
            // 
            // buttonScan
            // 
            this.buttonScan.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonScan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonScan.FlatAppearance.BorderSize = 0;
            this.buttonScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonScan.ForeColor = System.Drawing.Color.White;
            this.buttonScan.Location = new System.Drawing.Point(3, 320);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(89, 25);
            this.buttonScan.TabIndex = 52;
            this.buttonScan.Text = "Scannen";
            this.toolTip.SetToolTip(this.buttonScan, "Dokument scannen [F8]");
            this.buttonScan.UseVisualStyleBackColor = false;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(410, 320);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(162, 25);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Speichern";
            this.toolTip.SetToolTip(this.buttonSave, "Änderungen übernehmen [F9]");
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonImport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonImport.FlatAppearance.BorderSize = 0;
            this.buttonImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonImport.ForeColor = System.Drawing.Color.White;
            this.buttonImport.Location = new System.Drawing.Point(103, 320);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(89, 25);
            this.buttonImport.TabIndex = 52;
            this.buttonImport.Text = "Importieren";
            this.toolTip.SetToolTip(this.buttonImport, "Dokument importieren [F7]");
            this.buttonImport.UseVisualStyleBackColor = false;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // labelDocumentsIcon
            // 
            this.labelDocumentsIcon.AutoSize = true;
            this.labelDocumentsIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelDocumentsIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDocumentsIcon.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
            this.labelDocumentsIcon.Location = new System.Drawing.Point(200, 315);
            this.labelDocumentsIcon.Name = "labelDocumentsIcon";
            this.labelDocumentsIcon.Size = new System.Drawing.Size(38, 35);
            this.labelDocumentsIcon.TabIndex = 53;
            this.labelDocumentsIcon.Text = "15";
            this.labelDocumentsIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDocumentsIcon.Visible = false;
            this.labelDocumentsIcon.Click += new System.EventHandler(this.labelDocumentsIcon_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "*.*";
            this.openFileDialog.Multiselect = true;
            // 
            // ShortNoteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 350);
            this.Controls.Add(this.tableMessage);
            this.Name = "ShortNoteForm";
            this.Text = "ShortNoticeForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ShortNoteForm_FormClosed);
            this.tableMessage.ResumeLayout(false);
            this.tableMessage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxMessage;
        private Lanravan.UI.Controls.BlockHeader blockHeaderMessage;
        private System.Windows.Forms.Button buttonScan;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label labelDocumentsIcon;
        private System.Windows.Forms.TableLayoutPanel tableMessage;
        private System.Windows.Forms.Label label1;
        private Lanravan.UI.Controls.EnterToTabComboBox comboBoxEmployees;
        private Lanravan.UI.Controls.EnterToTabComboBox comboBoxArchivUnderID;
        private System.Windows.Forms.Label label2;
    }
}
