namespace Lanravan.Lohn24.UI.SolvoNia
{
    partial class SolvoNia
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.actionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.AutoSize = false;
            this.menuStrip.GripMargin = new System.Windows.Forms.Padding(3);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.actionMenuItem,
            this.optionMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Margin = new System.Windows.Forms.Padding(3);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(0);
            this.menuStrip.Size = new System.Drawing.Size(190, 25);
            this.menuStrip.TabIndex = 55;
            this.menuStrip.Text = "menuStrip";
            // 
            // actionMenuItem
            // 
            this.actionMenuItem.AutoSize = false;
            this.actionMenuItem.BackColor = System.Drawing.Color.FromArgb(127, 146, 170);
            this.actionMenuItem.Checked = true;
            this.actionMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.actionMenuItem.Enabled = false;
            this.actionMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.actionMenuItem.Name = "actionMenuItem";
            this.actionMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.actionMenuItem.Size = new System.Drawing.Size(94, 24);
            this.actionMenuItem.Text = "Aktionen";
            // 
            // optionMenuItem
            // 
            this.optionMenuItem.AutoSize = false;
            this.optionMenuItem.BackColor = System.Drawing.Color.FromArgb(127, 146, 170);
            this.optionMenuItem.Name = "optionMenuItem";
            this.optionMenuItem.Padding = new System.Windows.Forms.Padding(0);
            this.optionMenuItem.Size = new System.Drawing.Size(94, 24);
            this.optionMenuItem.Text = "Optionen";
            // 
            // SolvoNia
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CausesValidation = false;
            this.Controls.Add(this.menuStrip);
            this.Name = "SolvoNia";
            this.Size = new System.Drawing.Size(190, 27);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem actionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionMenuItem;
    }
}
