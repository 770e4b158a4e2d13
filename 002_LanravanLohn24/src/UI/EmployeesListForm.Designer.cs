namespace Lanravan.Lohn24.UI
{
    partial class EmployeesListForm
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
            Lohn24.Instance.ChangeDeleted -= Instance_ChangeDeleted;
            Lohn24.Instance.ChangeAdded -= Instance_ChangeAdded;
            Lohn24.Instance.CurrentMonthChanged -= Instance_CurrentMonthChanged;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TableLayoutPanel tableEmployees;
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("Daten zur Person");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("Betriebsbezogenen Daten");
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("Hans Wurst", 2, 2, new System.Windows.Forms.TreeNode[] {
            treeNode21,
            treeNode22});
            System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode("Hellen Wurst", 1, 1);
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("Angestellte", new System.Windows.Forms.TreeNode[] {
            treeNode23,
            treeNode24});
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("Hans Wurst", 7, 7);
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("Hellen Wurst", 8, 8);
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("Aushilfen", 9, 9, new System.Windows.Forms.TreeNode[] {
            treeNode26,
            treeNode27});
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("Hans Wurst", 3, 3);
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("Hellen Wurst", 4, 4);
            System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode("Nicht aktiv", 0, 0, new System.Windows.Forms.TreeNode[] {
            treeNode29,
            treeNode30});
            System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode("Hans Wurst", 3, 3);
            System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode("Hellen Wurst", 4, 4);
            System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode("Nicht abzurechnen", 10, 10, new System.Windows.Forms.TreeNode[] {
            treeNode32,
            treeNode33});
            this.blockHeaderEmployees = new Lanravan.UI.Controls.BlockHeader();
            this.panelEmployees = new System.Windows.Forms.Panel();
            this.treeViewEmployees = new System.Windows.Forms.TreeView();
            this.monthSelector = new Lanravan.Lohn24.Controls.MonthSelector();
            tableEmployees = new System.Windows.Forms.TableLayoutPanel();
            tableEmployees.SuspendLayout();
            this.panelEmployees.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableEmployees
            // 
            tableEmployees.BackColor = System.Drawing.Color.White;
            tableEmployees.ColumnCount = 1;
            tableEmployees.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableEmployees.Controls.Add(this.blockHeaderEmployees, 0, 0);
            tableEmployees.Controls.Add(this.panelEmployees, 0, 1);
            tableEmployees.Dock = System.Windows.Forms.DockStyle.Fill;
            tableEmployees.Location = new System.Drawing.Point(0, 0);
            tableEmployees.Margin = new System.Windows.Forms.Padding(10, 0, 20, 10);
            tableEmployees.Name = "tableEmployees";
            tableEmployees.RowCount = 1;
            tableEmployees.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            tableEmployees.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableEmployees.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableEmployees.Size = new System.Drawing.Size(446, 632);
            tableEmployees.TabIndex = 2;
            // 
            // blockHeaderEmployees
            // 
            this.blockHeaderEmployees.AutoSize = true;
            this.blockHeaderEmployees.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
            this.blockHeaderEmployees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockHeaderEmployees.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blockHeaderEmployees.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.blockHeaderEmployees.ForeColor = System.Drawing.Color.White;
            this.blockHeaderEmployees.Location = new System.Drawing.Point(0, 0);
            this.blockHeaderEmployees.Margin = new System.Windows.Forms.Padding(0);
            this.blockHeaderEmployees.Name = "blockHeaderEmployees";
            this.blockHeaderEmployees.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.blockHeaderEmployees.Size = new System.Drawing.Size(446, 21);
            this.blockHeaderEmployees.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
            this.blockHeaderEmployees.TabIndex = 51;
            this.blockHeaderEmployees.Text = "Personen";
            this.blockHeaderEmployees.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blockHeaderEmployees.TextRight = "";
            // 
            // panelEmployees
            // 
            this.panelEmployees.Controls.Add(this.treeViewEmployees);
            this.panelEmployees.Controls.Add(this.monthSelector);
            this.panelEmployees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEmployees.Location = new System.Drawing.Point(0, 21);
            this.panelEmployees.Margin = new System.Windows.Forms.Padding(0);
            this.panelEmployees.Name = "panelEmployees";
            this.panelEmployees.Size = new System.Drawing.Size(446, 611);
            this.panelEmployees.TabIndex = 52;
            // 
            // treeViewEmployees
            // 
            this.treeViewEmployees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewEmployees.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeViewEmployees.HideSelection = false;
            this.treeViewEmployees.Location = new System.Drawing.Point(0, 30);
            this.treeViewEmployees.Name = "treeViewEmployees";
            treeNode21.Name = "Daten zur Person";
            treeNode21.Text = "Daten zur Person";
            treeNode22.Name = "Betrieb";
            treeNode22.Text = "Betriebsbezogenen Daten";
            treeNode23.Name = "Hans Wurst";
            treeNode23.Text = "Hans Wurst";
            treeNode24.Name = "Knoten17";
            treeNode24.Text = "Hellen Wurst";
            treeNode25.ImageKey = "users.png";
            treeNode25.Name = "Angestellte";
            treeNode25.Text = "Angestellte";
            treeNode26.Name = "Knoten10";
            treeNode26.Text = "Hans Wurst";
            treeNode27.Name = "Knoten15";
            treeNode27.Text = "Hellen Wurst";
            treeNode28.Name = "Aushilfen";
            treeNode28.Text = "Aushilfen";
            treeNode29.Name = "Knoten11";
            treeNode29.Text = "Hans Wurst";
            treeNode30.Name = "Knoten12";
            treeNode30.Text = "Hellen Wurst";
            treeNode31.Name = "Nicht aktiv";
            treeNode31.Text = "Nicht aktiv";
            treeNode32.Name = "Knoten13";
            treeNode32.Text = "Hans Wurst";
            treeNode33.Name = "Knoten14";
            treeNode33.Text = "Hellen Wurst";
            treeNode34.Name = "Nicht abzurechnen";
            treeNode34.Text = "Nicht abzurechnen";
            this.treeViewEmployees.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode25,
            treeNode28,
            treeNode31,
            treeNode34});
            this.treeViewEmployees.Size = new System.Drawing.Size(446, 581);
            this.treeViewEmployees.TabIndex = 1;
            this.treeViewEmployees.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewEmployees_DrawNode);
            this.treeViewEmployees.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewEmployees_AfterSelect);
            this.treeViewEmployees.MouseEnter += new System.EventHandler(this.treeViewEmployees_Enter);
            this.treeViewEmployees.MouseLeave += new System.EventHandler(this.treeViewEmployees_Leave);
            this.treeViewEmployees.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewEmployees_MouseDown);
            // 
            // monthSelector
            // 
            this.monthSelector.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.monthSelector.Date = new System.DateTime(2009, 5, 13, 17, 8, 59, 109);
            this.monthSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.monthSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthSelector.Location = new System.Drawing.Point(0, 0);
            this.monthSelector.Name = "monthSelector";
            this.monthSelector.Size = new System.Drawing.Size(446, 30);
            this.monthSelector.TabIndex = 0;
            this.monthSelector.DateChanged += new System.EventHandler(this.monthSelector_DateChanged);
            this.monthSelector.BeforeDateChanged += new Lanravan.Lohn24.Controls.BeforeDateChangedEventHandler(this.monthSelector_BeforeDateChanged);
            // 
            // EmployeesListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(446, 632);
            this.Controls.Add(tableEmployees);
            this.Name = "EmployeesListForm";
            this.Text = "EditEmployeesForm";
            this.Load += new System.EventHandler(this.EmployeesListForm_Load);
            tableEmployees.ResumeLayout(false);
            tableEmployees.PerformLayout();
            this.panelEmployees.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Lanravan.Lohn24.Controls.MonthSelector monthSelector;
        private System.Windows.Forms.TreeView treeViewEmployees;
        private System.Windows.Forms.Panel panelEmployees;
        private Lanravan.UI.Controls.BlockHeader blockHeaderEmployees;
    }
}
