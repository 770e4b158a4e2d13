namespace Lanravan.Lohn24.UI.CrystalReports
{
    partial class CrystalAndBelegForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
			this.SuspendLayout();
			//
			// CrystalAndBelegForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(350, 346);
			this.Name = "CrystalAndBelegForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dokumentenanzeige";
			this.Load += new System.EventHandler(this.CrystalAndBelegForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CrystalAndBelegForm_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
