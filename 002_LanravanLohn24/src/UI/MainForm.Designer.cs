namespace Lanravan.Lohn24.UI
{
	partial class MainForm
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.ToolStripStatusLabel statusName;
		private System.Windows.Forms.ToolStripStatusLabel statusVersion;
		private System.Windows.Forms.ToolStripStatusLabel labelClock;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Timer timerClock;
        private System.Windows.Forms.ToolStripStatusLabel statusUser;
        private System.Windows.Forms.ToolStripStatusLabel statusLoginTyp;
        private System.Windows.Forms.ToolTip toolTip1;


		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (m_MainMenuForm != null)
					m_MainMenuForm.Dispose();

				if (m_ContentForm != null)
					m_ContentForm.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLoginTyp = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusName = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelClock = new System.Windows.Forms.ToolStripStatusLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.timerClock = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.statusLoginTyp,
            this.statusUser,
            this.statusName,
            this.statusVersion,
            this.labelClock});
            this.statusStrip.Location = new System.Drawing.Point(0, 646);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip.Size = new System.Drawing.Size(892, 24);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(705, 19);
            this.statusLabel.Spring = true;
            this.statusLabel.Text = "statusLabel";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusLoginTyp
            // 
            this.statusLoginTyp.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusLoginTyp.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.statusLoginTyp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.statusLoginTyp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.statusLoginTyp.Name = "statusLoginTyp";
            this.statusLoginTyp.Size = new System.Drawing.Size(4, 19);
            this.statusLoginTyp.Text = "Login Typ";
            this.statusLoginTyp.MouseEnter += new System.EventHandler(this.statusLoginTyp_MouseEnter);
            this.statusLoginTyp.MouseLeave += new System.EventHandler(this.statusLoginTyp_MouseLeave);
            // 
            // statusUser
            // 
            this.statusUser.AutoToolTip = true;
            this.statusUser.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusUser.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.statusUser.Name = "statusUser";
            this.statusUser.Size = new System.Drawing.Size(34, 19);
            this.statusUser.Text = "User";
            this.statusUser.ToolTipText = "test";
            // 
            // statusName
            // 
            this.statusName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusName.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.statusName.Name = "statusName";
            this.statusName.Size = new System.Drawing.Size(59, 19);
            this.statusName.Text = "Mandant";
            // 
            // statusVersion
            // 
            this.statusVersion.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.statusVersion.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.statusVersion.Name = "statusVersion";
            this.statusVersion.Size = new System.Drawing.Size(49, 19);
            this.statusVersion.Text = "Version";
            // 
            // labelClock
            // 
            this.labelClock.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.labelClock.Name = "labelClock";
            this.labelClock.Size = new System.Drawing.Size(26, 19);
            this.labelClock.Text = "Uhr";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(892, 646);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // timerClock
            // 
            this.timerClock.Enabled = true;
            this.timerClock.Interval = 5000;
            this.timerClock.Tick += new System.EventHandler(this.OnClockTick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.ClientSize = new System.Drawing.Size(892, 670);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LANVITRA Lohn";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
