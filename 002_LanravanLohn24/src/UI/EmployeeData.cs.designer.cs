namespace Lanravan.Lohn24.UI
{
	partial class EmployeeDataContainerForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableData;
		private Lanravan.UI.Controls.BlockHeader blockHeaderData;
		private System.Windows.Forms.Label labelInfo;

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
			this.tableData = new System.Windows.Forms.TableLayoutPanel();
			this.labelInfo = new System.Windows.Forms.Label();
			this.blockHeaderData = new Lanravan.UI.Controls.BlockHeader();
			this.tableData.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableData
			// 
			this.tableData.AutoScroll = true;
			this.tableData.BackColor = System.Drawing.Color.White;
			this.tableData.ColumnCount = 1;
			this.tableData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableData.Controls.Add(this.labelInfo, 0, 2);
			this.tableData.Controls.Add(this.blockHeaderData, 0, 0);
			this.tableData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableData.Location = new System.Drawing.Point(0, 0);
			this.tableData.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
			this.tableData.Name = "tableData";
			this.tableData.RowCount = 3;
			this.tableData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this.tableData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
			this.tableData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableData.Size = new System.Drawing.Size(641, 510);
			this.tableData.TabIndex = 5;
			// 
			// labelInfo
			// 
			this.labelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelInfo.Location = new System.Drawing.Point(3, 21);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(635, 489);
			this.labelInfo.TabIndex = 54;
			this.labelInfo.Text = "Bitte wählen Sie unten den zu bearbeitenden Arbeiter aus.";
			this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// blockHeaderData
			// 
			this.blockHeaderData.AutoSize = true;
			this.blockHeaderData.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
			this.blockHeaderData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.blockHeaderData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.blockHeaderData.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.blockHeaderData.ForeColor = System.Drawing.Color.White;
			this.blockHeaderData.Location = new System.Drawing.Point(0, 0);
			this.blockHeaderData.Margin = new System.Windows.Forms.Padding(0);
			this.blockHeaderData.Name = "blockHeaderData";
			this.blockHeaderData.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.blockHeaderData.Size = new System.Drawing.Size(641, 21);
			this.blockHeaderData.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.blockHeaderData.TabIndex = 51;
			this.blockHeaderData.Text = "Kein Arbeitnehmer ausgewählt";
			this.blockHeaderData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.blockHeaderData.TextRight = "";
			// 
			// EmployeeDataContainerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(641, 510);
			this.Controls.Add(this.tableData);
			this.Name = "EmployeeDataContainerForm";
			this.Text = "EmployeeDataContainerForm";
			this.tableData.ResumeLayout(false);
			this.tableData.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
