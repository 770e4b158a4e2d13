namespace Lanravan.Lohn24.UI
{
    partial class PrintTabPage
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ListBox listBoxPrinting;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBoxSeperate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelDetail;
        private System.Windows.Forms.PictureBox pictureSeperateDetail;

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
            this.listBoxPrinting = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxSeperate = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureSeperateDetail = new System.Windows.Forms.PictureBox();
            this.labelDetail = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSeperate)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSeperateDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxPrinting
            // 
            this.listBoxPrinting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxPrinting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxPrinting.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxPrinting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxPrinting.ForeColor = System.Drawing.SystemColors.WindowText;
            this.listBoxPrinting.FormattingEnabled = true;
            this.listBoxPrinting.ItemHeight = 22;
            this.listBoxPrinting.Location = new System.Drawing.Point(11, 12);
            this.listBoxPrinting.Name = "listBoxPrinting";
            this.listBoxPrinting.Size = new System.Drawing.Size(486, 145);
            this.listBoxPrinting.TabIndex = 104;
            this.listBoxPrinting.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxPrinting_DrawItem);
            this.listBoxPrinting.SelectedIndexChanged += new System.EventHandler(this.listBoxPrinting_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(189, 207, 222);
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxSeperate, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.listBoxPrinting, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(508, 317);
            this.tableLayoutPanel1.TabIndex = 105;
            // 
            // pictureBoxSeperate
            // 
            this.pictureBoxSeperate.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pictureBoxSeperate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBoxSeperate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBoxSeperate, 3);
            this.pictureBoxSeperate.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBoxSeperate.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSeperate.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxSeperate.Name = "pictureBoxSeperate";
            this.pictureBoxSeperate.Size = new System.Drawing.Size(508, 2);
            this.pictureBoxSeperate.TabIndex = 105;
            this.pictureBoxSeperate.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.pictureSeperateDetail, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelDetail, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(11, 163);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(486, 145);
            this.tableLayoutPanel2.TabIndex = 106;
            // 
            // pictureSeperateDetail
            // 
            this.pictureSeperateDetail.BackColor = System.Drawing.Color.FromArgb(189, 207, 222);
            this.pictureSeperateDetail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureSeperateDetail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureSeperateDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureSeperateDetail.Location = new System.Drawing.Point(0, 20);
            this.pictureSeperateDetail.Margin = new System.Windows.Forms.Padding(0);
            this.pictureSeperateDetail.Name = "pictureSeperateDetail";
            this.pictureSeperateDetail.Size = new System.Drawing.Size(486, 2);
            this.pictureSeperateDetail.TabIndex = 106;
            this.pictureSeperateDetail.TabStop = false;
            // 
            // labelDetail
            // 
            this.labelDetail.AutoSize = true;
            this.labelDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDetail.Location = new System.Drawing.Point(3, 0);
            this.labelDetail.Name = "labelDetail";
            this.labelDetail.Size = new System.Drawing.Size(480, 20);
            this.labelDetail.TabIndex = 50;
            this.labelDetail.Text = "Details zu:";
            this.labelDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PrintTabPage
            // 
            this.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PrintTabPage";
            this.Size = new System.Drawing.Size(508, 317);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSeperate)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSeperateDetail)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
