/*
 * A modal mail form that is prefilled with recipient, subject and body for a vacation request
 * notification. Send checks that all three fields are filled and then hands a mailto URI to
 * Process.Start, which opens the system's default mail handler. The Ignore and Cancel buttons
 * close the dialog through their preset DialogResult values and send nothing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	public class VacationPlannedNotificationDialog : Lanravan.Lohn24.UI.Dialog
	{
		#region Komponenten-Designer-Variable
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonIgnore;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxMessage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private Lanravan.UI.Controls.EnterToTabTextBox textBoxTo;
		private Lanravan.UI.Controls.EnterToTabTextBox textBoxSubject;
		#endregion
		/// <param name="mail">the email to</param>
		/// <param name="subject">the email subject</param>
		/// <param name="message">the email message body</param>
		public VacationPlannedNotificationDialog(string mail, string subject, string message)
		{
			InitializeComponent();
			textBoxMessage.Text = message;
			this.textBoxSubject.Text = subject;
			this.textBoxTo.Text = mail;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{

			// All three fields are required. Focus goes to the first empty one, checked in this
			// order: recipient, message, subject.
			if(string.IsNullOrEmpty(this.textBoxTo.Text) ||
				string.IsNullOrEmpty(this.textBoxMessage.Text) ||
				string.IsNullOrEmpty(this.textBoxSubject.Text))
			{
				MessageBoxEx.Show(Resources.IDS_PLEASE_ENTER_ALL_FIELDS,
					Resources.IDS_INPUT_ERROR,
					MessageBoxIcon.Hand);

				if(string.IsNullOrEmpty(this.textBoxTo.Text))
				{
					this.textBoxTo.Focus();
				}
				else if(string.IsNullOrEmpty(this.textBoxMessage.Text))
				{
					this.textBoxMessage.Focus();
				}
				else if(string.IsNullOrEmpty(this.textBoxSubject.Text))
				{
					this.textBoxSubject.Focus();
				}
				return;
			}
			try
			{
				// Subject and body are escaped as data, so spaces, '&' and '?' are
				// percent-encoded. For example, "A & B" becomes "A%20%26%20B" and does not end the
				// parameter early.
				string param = Uri.EscapeUriString("mailto:"
					+ this.textBoxTo.Text)
					+ "?subject="
					+ Uri.EscapeDataString(this.textBoxSubject.Text)
					+ "&body="
					+ Uri.EscapeDataString(this.textBoxMessage.Text);

				Process.Start(param);
			}
			catch(Exception)
			{
				MessageBoxEx.Show(Resources.IDS_NO_MAIL_APPLICATION_FOUND, Resources.IDS_ERROR, MessageBoxIcon.Hand);
			}
			// The dialog closes with OK even when no mail program could be started. In that case
			// the user has already seen the error message.
			this.DialogResult = DialogResult.OK;
			Close();
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonIgnore = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.textBoxMessage = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxTo = new Lanravan.UI.Controls.EnterToTabTextBox();
			this.textBoxSubject = new Lanravan.UI.Controls.EnterToTabTextBox();
			this.SuspendLayout();
			//
			// buttonCancel
			//
			this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.FlatStyle = FlatStyle.Flat;
			this.buttonCancel.ForeColor = System.Drawing.Color.White;
			this.buttonCancel.Location = new System.Drawing.Point(427, 352);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 25);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "&Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = false;
			//
			// buttonIgnore
			//
			this.buttonIgnore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.buttonIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.buttonIgnore.FlatAppearance.BorderSize = 0;
			this.buttonIgnore.FlatStyle = FlatStyle.Flat;
			this.buttonIgnore.ForeColor = System.Drawing.Color.White;
			this.buttonIgnore.Location = new System.Drawing.Point(239, 352);
			this.buttonIgnore.Name = "buttonIgnore";
			this.buttonIgnore.Size = new System.Drawing.Size(182, 25);
			this.buttonIgnore.TabIndex = 5;
			this.buttonIgnore.Text = "&Keine Benachrichtigung";
			this.buttonIgnore.UseVisualStyleBackColor = false;
			//
			// buttonOK
			//
			this.buttonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.buttonOK.FlatAppearance.BorderSize = 0;
			this.buttonOK.FlatStyle = FlatStyle.Flat;
			this.buttonOK.ForeColor = System.Drawing.Color.White;
			this.buttonOK.Location = new System.Drawing.Point(133, 352);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(100, 25);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "&Senden";
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			//
			// textBoxMessage
			//
			this.textBoxMessage.Location = new System.Drawing.Point(7, 102);
			this.textBoxMessage.Multiline = true;
			this.textBoxMessage.Name = "textBoxMessage";
			this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.textBoxMessage.Size = new System.Drawing.Size(520, 244);
			this.textBoxMessage.TabIndex = 3;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(236, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 15);
			this.label1.TabIndex = 19;
			this.label1.Text = "Betreff:";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(4, 35);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 15);
			this.label2.TabIndex = 21;
			this.label2.Text = "Empfänger:";
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(4, 84);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 15);
			this.label3.TabIndex = 22;
			this.label3.Text = "Nachricht:";
			//
			// textBoxTo
			//
			this.textBoxTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
			this.textBoxTo.EnterIsTab = true;
			this.textBoxTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.textBoxTo.Location = new System.Drawing.Point(7, 53);
			this.textBoxTo.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this.textBoxTo.Name = "textBoxTo";
			this.textBoxTo.Size = new System.Drawing.Size(226, 21);
			this.textBoxTo.TabIndex = 0;
			this.textBoxTo.WantsDefault = false;
			//
			// textBoxSubject
			//
			this.textBoxSubject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
			this.textBoxSubject.EnterIsTab = true;
			this.textBoxSubject.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.textBoxSubject.Location = new System.Drawing.Point(239, 53);
			this.textBoxSubject.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this.textBoxSubject.Name = "textBoxSubject";
			this.textBoxSubject.Size = new System.Drawing.Size(288, 21);
			this.textBoxSubject.TabIndex = 1;
			this.textBoxSubject.WantsDefault = false;
			//
			// VacationPlannedNotificationDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 385);
			this.Controls.Add(this.textBoxSubject);
			this.Controls.Add(this.textBoxTo);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxMessage);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonIgnore);
			this.Name = "VacationPlannedNotificationDialog";
			this.Text = "Urlaubsantrag-Benachrichtigung";
			this.Controls.SetChildIndex(this.buttonIgnore, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.textBoxMessage, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.textBoxTo, 0);
			this.Controls.SetChildIndex(this.textBoxSubject, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
