/*
 * Asks for a new password twice and closes with OK only when both entries agree; callers then read
 * Password. Both boxes turn input to upper case and accept at most 20 characters.
 */
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.UI.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI
{
	public class GetSysPasswordDialog : Dialog
	{
        private global::System.ComponentModel.IContainer components;
        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSave;
        private Lanravan.UI.Controls.EnterToTabTextBox textBoxPassword2;
        private Lanravan.UI.Controls.EnterToTabTextBox textBoxPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

		/// <summary>
		/// Reads the first box, which equals the second once the dialog has closed with OK.
		/// </summary>
		public string Password
		{
			get
			{
				return textBoxPassword.Text;
			}
		}

		public GetSysPasswordDialog()
		{
			InitializeComponent();
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// A mismatch keeps the dialog open and returns focus to the first box.
			if (textBoxPassword.Text != textBoxPassword2.Text)
			{
				MessageBoxEx.Show(Resources.IDS_PASSWORDS_DONT_MATCH, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
				textBoxPassword.Focus();
			}
			else
			{
				// An empty password needs confirmation; answering No leaves the dialog open for
				// another entry.
				if (string.IsNullOrEmpty(textBoxPassword.Text) && MessageBoxEx.Show(Resources.IDS_NO_SYS_PW_WARNING, Resources.IDS_WARNING, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
				{
					return;
				}
				base.DialogResult = DialogResult.OK;
				Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetSysPasswordDialog));
			this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
			this.textBoxPassword2 = new Lanravan.UI.Controls.EnterToTabTextBox();
			this.textBoxPassword = new Lanravan.UI.Controls.EnterToTabTextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonSave = new System.Windows.Forms.Button();
			this.borderColorPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// borderColorPanel1
			// 
			this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.borderColorPanel1.Controls.Add(this.textBoxPassword2);
			this.borderColorPanel1.Controls.Add(this.textBoxPassword);
			this.borderColorPanel1.Controls.Add(this.label3);
			this.borderColorPanel1.Controls.Add(this.label4);
			this.borderColorPanel1.Controls.Add(this.label1);
			this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
			this.borderColorPanel1.Name = "borderColorPanel1";
			this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
			this.borderColorPanel1.TabIndex = 21;
			// 
			// textBoxPassword2
			// 
			this.textBoxPassword2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
			this.textBoxPassword2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.textBoxPassword2.EnterIsTab = true;
			this.textBoxPassword2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.textBoxPassword2.Location = new System.Drawing.Point(194, 195);
			this.textBoxPassword2.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this.textBoxPassword2.MaxLength = 20;
			this.textBoxPassword2.Name = "textBoxPassword2";
			this.textBoxPassword2.Size = new System.Drawing.Size(210, 21);
			this.textBoxPassword2.TabIndex = 8;
			this.textBoxPassword2.UseSystemPasswordChar = true;
			this.textBoxPassword2.WantsDefault = false;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
			this.textBoxPassword.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.textBoxPassword.EnterIsTab = true;
			this.textBoxPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.textBoxPassword.Location = new System.Drawing.Point(194, 159);
			this.textBoxPassword.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this.textBoxPassword.MaxLength = 20;
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(210, 21);
			this.textBoxPassword.TabIndex = 7;
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.WantsDefault = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(128, 162);
			this.label3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 15);
			this.label3.TabIndex = 5;
			this.label3.Text = "Passwort:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(57, 198);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(131, 15);
			this.label4.TabIndex = 6;
			this.label4.Text = "Passwort wiederholen:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(502, 54);
			this.label1.TabIndex = 0;
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// buttonSave
			// 
			this.buttonSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.buttonSave.FlatAppearance.BorderSize = 0;
			this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonSave.ForeColor = System.Drawing.Color.White;
			this.buttonSave.Location = new System.Drawing.Point(424, 350);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(100, 25);
			this.buttonSave.TabIndex = 22;
			this.buttonSave.Text = "&Übernehmen";
			this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// GetSysPasswordDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 385);
			this.Controls.Add(this.borderColorPanel1);
			this.Controls.Add(this.buttonSave);
			this.Name = "GetSysPasswordDialog";
			this.Text = "Neues Paswort für SYS eingeben";
			this.Controls.SetChildIndex(this.buttonSave, 0);
			this.Controls.SetChildIndex(this.borderColorPanel1, 0);
			this.borderColorPanel1.ResumeLayout(false);
			this.borderColorPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
