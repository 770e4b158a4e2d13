namespace Lanravan.Lohn24.UI
{
    partial class EnterLicenceDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label3;
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemMove = new System.Windows.Forms.ToolStripMenuItem();
            this.editCode = new Lanravan.UI.Controls.EnterToTabTextBox();
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label1;
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.proxyEinstellungenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(EnterLicenceDialog));
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ContextMenuStrip = this.contextMenu;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            label3.Location = new System.Drawing.Point(46, 116);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(465, 90);
            label3.TabIndex = 24;
            label3.Text = resourceManager.GetString("label3.Text");
            label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemMove,
            this.toolStripSeparator1,
            this.proxyEinstellungenToolStripMenuItem});
            this.contextMenu.Name = "contextMenuNew";
            this.contextMenu.Size = new System.Drawing.Size(363, 76);
            // 
            // menuItemMove
            // 
            this.menuItemMove.Name = "menuItemMove";
            this.menuItemMove.Size = new System.Drawing.Size(362, 22);
            this.menuItemMove.Text = "Daten aus alter LANVITRA Lohn-Installation importieren";
            this.menuItemMove.Click += new System.EventHandler(this.menuItemMove_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ContextMenuStrip = this.contextMenu;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            label2.Location = new System.Drawing.Point(129, 249);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(119, 15);
            label2.TabIndex = 23;
            label2.Text = "Aktivierungscode:";
            // 
            // label1
            // 
            label1.ContextMenuStrip = this.contextMenu;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold);
            label1.Location = new System.Drawing.Point(15, 38);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(508, 42);
            label1.TabIndex = 22;
            label1.Text = "LANVITRA Lohn - Aktivierungscode";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // editCode
            // 
            this.editCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
            this.editCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.editCode.EnterIsTab = true;
            this.editCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.editCode.Location = new System.Drawing.Point(248, 246);
            this.editCode.Name = "editCode";
            this.editCode.Size = new System.Drawing.Size(150, 21);
            this.editCode.TabIndex = 19;
            this.editCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.editCode.WantsDefault = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(15, 349);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(150, 25);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(373, 349);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(150, 25);
            this.buttonSave.TabIndex = 20;
            this.buttonSave.Text = "Start";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // folderBrowser
            // 
            this.folderBrowser.Description = "Bitte wählen Sie den Ordner der LANVITRA Lohn-Kopie aus dessen Buchhaltung dieser I" +
    "nstanz hinzugefügt werden soll.";
            this.folderBrowser.ShowNewFolderButton = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(359, 6);
            // 
            // proxyEinstellungenToolStripMenuItem
            // 
            this.proxyEinstellungenToolStripMenuItem.Name = "proxyEinstellungenToolStripMenuItem";
            this.proxyEinstellungenToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
            this.proxyEinstellungenToolStripMenuItem.Text = "Proxy-Einstellungen";
            this.proxyEinstellungenToolStripMenuItem.Click += new System.EventHandler(this.proxyEinstellungenToolStripMenuItem_Click);
            // 
            // EnterLicenceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.editCode);
            this.Controls.Add(label3);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Name = "EnterLicenceDialog";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LANVITRA Lohn - Aktivierungscodeeingabe";
            this.Controls.SetChildIndex(this.buttonSave, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(label1, 0);
            this.Controls.SetChildIndex(label2, 0);
            this.Controls.SetChildIndex(label3, 0);
            this.Controls.SetChildIndex(this.editCode, 0);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Lanravan.UI.Controls.EnterToTabTextBox editCode;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItemMove;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem proxyEinstellungenToolStripMenuItem;
    }
}
