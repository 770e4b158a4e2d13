using System;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.UI.Controls;

namespace Lanravan.Lohn24.UI.SolvoNia
{
    partial class AktNoteDialog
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxMessage = new TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbMailTo = new EnterToTabComboBox();
            this.cbAbrechnungszeitraum = new EnterToTabComboBox();
            this.radioNoteToAN = new System.Windows.Forms.RadioButton();
            this.radioNoteDienstleister = new System.Windows.Forms.RadioButton();
            this.buttonScan = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.labelDocumentsIcon = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.labelDocText = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(425, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(319, 350);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 25);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "&Senden";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click); 
            // 
            // panel1
            //
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.textBoxMessage);
            this.panel1.Location = new System.Drawing.Point(12, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(512, 196);
            this.panel1.TabIndex = 0;

            // 
            // textBoxMessage
            //
            this.textBoxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMessage.Location = new System.Drawing.Point(0, 0);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(510, 194);
            this.textBoxMessage.TabIndex = 4;
            // 
            // panel2
            //
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.labelDocText);
            this.panel2.Controls.Add(this.cbMailTo);
            this.panel2.Controls.Add(this.cbAbrechnungszeitraum);
            this.panel2.Controls.Add(this.labelDocumentsIcon);
            this.panel2.Controls.Add(this.radioNoteToAN);
            this.panel2.Controls.Add(this.radioNoteDienstleister);
            this.panel2.Location = new System.Drawing.Point(12, 243);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(512, 102);
            this.panel2.TabIndex = 19;
            // 
            // cbMailTo
            //
            this.cbMailTo.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.cbMailTo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbMailTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMailTo.EnterIsTab = true;
            this.cbMailTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbMailTo.Location = new System.Drawing.Point(276, 38);
            this.cbMailTo.Name = "cbMailTo";
            this.cbMailTo.Size = new System.Drawing.Size(231, 22);
            this.cbMailTo.TabIndex = 1;
            this.cbMailTo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbMailTo_DrawItem);
            this.cbMailTo.SelectedIndexChanged += new System.EventHandler(this.cbMailTo_SelectedIndexChanged);
            this.cbMailTo.Click += new System.EventHandler(this.cbMailTo_Click);
            // 
            // cbAbrechnungszeitraum
            //
            this.cbAbrechnungszeitraum.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.cbAbrechnungszeitraum.EnterIsTab = true;
            this.cbAbrechnungszeitraum.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAbrechnungszeitraum.FormattingEnabled = true;
            this.cbAbrechnungszeitraum.Location = new System.Drawing.Point(276, 8);
            this.cbAbrechnungszeitraum.Name = "cbAbrechnungszeitraum";
            this.cbAbrechnungszeitraum.Size = new System.Drawing.Size(231, 23);
            this.cbAbrechnungszeitraum.TabIndex = 1;
            this.cbAbrechnungszeitraum.Click += new System.EventHandler(this.cbAbrechnungszeitraum_Click);
            // 
            // radioNoteToAN
            // 
            this.radioNoteToAN.AutoSize = true;
            this.radioNoteToAN.Location = new System.Drawing.Point(26, 39);
            this.radioNoteToAN.Name = "radioNoteToAN";
            this.radioNoteToAN.Size = new System.Drawing.Size(223, 19);
            this.radioNoteToAN.TabIndex = 0;
            this.radioNoteToAN.TabStop = true;
            this.radioNoteToAN.Text = "Erinnerung per Mail an Arbeitnehmer";
            this.radioNoteToAN.UseVisualStyleBackColor = true;
            // 
            // radioNoteDienstleister
            // 
            this.radioNoteDienstleister.AutoSize = true;
            this.radioNoteDienstleister.Location = new System.Drawing.Point(26, 9);
            this.radioNoteDienstleister.Name = "radioNoteDienstleister";
            this.radioNoteDienstleister.Size = new System.Drawing.Size(236, 19);
            this.radioNoteDienstleister.TabIndex = 0;
            this.radioNoteDienstleister.TabStop = true;
            this.radioNoteDienstleister.Text = "Erinnerung für Lohnbüro betrifft Periode";
            this.radioNoteDienstleister.UseVisualStyleBackColor = true;
            // 
            // buttonScan
            // 
            this.buttonScan.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonScan.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonScan.FlatAppearance.BorderSize = 0;
            this.buttonScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonScan.ForeColor = System.Drawing.Color.White;
            this.buttonScan.Location = new System.Drawing.Point(12, 350);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(100, 25);
            this.buttonScan.TabIndex = 52;
            this.buttonScan.Text = "Scannen";
            this.toolTip.SetToolTip(this.buttonScan, "Dokument scannen [F8]");
            this.buttonScan.UseVisualStyleBackColor = false;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonImport.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonImport.FlatAppearance.BorderSize = 0;
            this.buttonImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonImport.ForeColor = System.Drawing.Color.White;
            this.buttonImport.Location = new System.Drawing.Point(118, 350);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(100, 25);
            this.buttonImport.TabIndex = 52;
            this.buttonImport.Text = "Importieren";
            this.toolTip.SetToolTip(this.buttonImport, "Dokument importieren [F7]");
            this.buttonImport.UseVisualStyleBackColor = false;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // labelDocumentsIcon
            // 
            this.labelDocumentsIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelDocumentsIcon.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
            this.labelDocumentsIcon.Location = new System.Drawing.Point(269, 63);
            this.labelDocumentsIcon.Margin = new System.Windows.Forms.Padding(0);
            this.labelDocumentsIcon.Name = "labelDocumentsIcon";
            this.labelDocumentsIcon.Size = new System.Drawing.Size(26, 30);
            this.labelDocumentsIcon.TabIndex = 53;
            this.labelDocumentsIcon.Text = "0";
            this.labelDocumentsIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDocumentsIcon.Click += new System.EventHandler(this.labelDocumentsIcon_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "*.*";
            this.openFileDialog.Multiselect = true;
            // 
            // labelDocText
            // 
            this.labelDocText.AutoSize = true;
            this.labelDocText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelDocText.Location = new System.Drawing.Point(294, 71);
            this.labelDocText.Name = "labelDocText";
            this.labelDocText.Size = new System.Drawing.Size(71, 15);
            this.labelDocText.TabIndex = 54;
            this.labelDocText.Text = "Dokumente";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(42, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "Anlage/n zur Erinnerung";

            // 
            // AktNoteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonScan);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonSave);
            this.Name = "AktNoteDialog";
            this.Text = "Erinnerung";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AktNoteDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AktNoteDialog_FormClosed);
            this.Load += new System.EventHandler(this.AktNoteDialog_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AktNoteDialog_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AktNoteDialog_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDownParent);
            this.Controls.SetChildIndex(this.buttonSave, 0);
            this.Controls.SetChildIndex(this.buttonImport, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.buttonScan, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private Button buttonCancel;
        private Button buttonSave;
        private Panel panel1;
        private Panel panel2;
        private EnterToTabComboBox cbMailTo;
        private EnterToTabComboBox cbAbrechnungszeitraum;
        private RadioButton radioNoteToAN;
        private RadioButton radioNoteDienstleister;
        private TextBox textBoxMessage;
        private Button buttonScan;
        private Button buttonImport;
        private Label labelDocumentsIcon;
        private OpenFileDialog openFileDialog;
        private Label labelDocText;
        private Label label1;

        #endregion

        public class PeriodenSelect
        {
            public DateTime PeriodenDateTime;
            public int Month
            {
                get
                {
                    return this.PeriodenDateTime.Month;
                }
            }

            public int Year
            {
                get
                {
                    return this.PeriodenDateTime.Year;
                }
            }
            public string DisplayPeriode
            {
                get
                {
                    return this.PeriodenDateTime.ToString("yyyy-MM");
                }
            }
        }
    }
}
