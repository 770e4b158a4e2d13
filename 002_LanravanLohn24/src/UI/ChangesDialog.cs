/*
 * Shows one change record in a dialog: its type, its status with an icon, the employee, the
 * changed values, a message, the creation, send, done, receive and delete steps, and the attached
 * documents. The constructor fills every control from the Change, which is why InitializeComponent
 * must run first. For most steps the matching login user is looked up so that a tooltip can show
 * that user's details. On close, an edited message is written back to the change and saved through
 * UpdateChange.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace Lanravan.Lohn24.UI
{
	using EventArgs = System.EventArgs;
	public class ChangesDialog : Lanravan.Lohn24.UI.Dialog
	{
		private System.Windows.Forms.Button buttonClose;
		private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label labelDeleter;
		private System.Windows.Forms.Label labelReceiver;
		private System.Windows.Forms.Label labelLohnUser;
		private System.Windows.Forms.Label labelSender;
		private System.Windows.Forms.Label labelCreator;
		private System.Windows.Forms.Label labelDeletedDate;
		private System.Windows.Forms.Label labelDoneDate;
		private System.Windows.Forms.Label labelSendDate;
		private System.Windows.Forms.Label labelCreatedDate;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label labelReceivedDate;
		private System.Windows.Forms.TextBox textBoxChangeString;
		private System.Windows.Forms.ToolTip toolTipDetails;
		private System.Windows.Forms.Label labelTypeName;
		private System.Windows.Forms.Label labelTypeIcon;

		/// <summary>
		/// Kept after construction so the close handler can compare and write back the message, and
		/// the documents click can reach the files.
		/// </summary>
		private readonly Lanravan.Lohn24.Changes.Change m_Change;
		private System.Windows.Forms.Label labelStatusTitle;
		private System.Windows.Forms.TextBox textBoxMessage;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label labelStatusIcon;
		private System.Windows.Forms.Label labelStatusText;
		private System.Windows.Forms.Label labelDocuments;
		private System.Windows.Forms.Label labelDocumentsTitle;
		private System.Windows.Forms.Label labelDocumentIcon;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label labelPerson;
		private System.Windows.Forms.Label labelSinceDate;
		private System.Windows.Forms.Label label11;
		private System.ComponentModel.IContainer components;

		public ChangesDialog( Lanravan.Lohn24.Changes.Change change )
		{
			InitializeComponent();

			// The type icon is hidden. labelTypeName stays at its designer position, so the icon's
			// space is left empty.
			labelTypeIcon.Visible = false;

			m_Change = change;

			labelTypeName.Text = change.TypeName;
		
			// The resource key is "ChangeStatus" plus the enum name. For example, status New looks
			// up "ChangeStatusNew".
			labelStatusText.Text = Lohn24.ResManager.GetString( "ChangeStatus" + change.Status.ToString() );
			// labelStatusText is AutoSize, so its width is known only after the text is set. The
			// status group is then right-aligned to x=505. With width 53, the text lands at 452,
			// the icon at 430 and the title (width 94) at 330.
			labelStatusText.Left = 505 - labelStatusText.Width;
			labelStatusIcon.Left = labelStatusText.Left - 22;
			labelStatusTitle.Left = labelStatusIcon.Left - labelStatusTitle.Width - 6;
			// Only New makes the message editable. Every other status keeps the designer's
			// ReadOnly setting. A status not listed here keeps the designer icon.
			if ( change.Status == Lanravan.Lohn24.Changes.ChangeStatus.New )
			{
				labelStatusIcon.Image = Lanravan.Lohn24.Properties.Resources.New;
				textBoxMessage.ReadOnly = false;
			}
			else if ( change.Status == Lanravan.Lohn24.Changes.ChangeStatus.Send )
			{
				labelStatusIcon.Image = Lanravan.Lohn24.Properties.Resources.MailRight;
			}
			else if ( change.Status == Lanravan.Lohn24.Changes.ChangeStatus.Received )
			{
				labelStatusIcon.Image = Lanravan.Lohn24.Properties.Resources.Check;
			}
			else if ( change.Status == Lanravan.Lohn24.Changes.ChangeStatus.Deleted )
			{
				labelStatusIcon.Image = Lanravan.Lohn24.Properties.Resources.Cross;
			}

			if ( change.Employee == null )
			{
				labelPerson.Text = Lanravan.Lohn24.Properties.Resources.IDS_NONE;
			}
			else
			{
				// A salary number of 17 gives "[17] " followed by the employee name.
				labelPerson.Text = '[' + change.SalaryNumber.ToString() + "] " + change.EmployeeName;
				toolTipDetails.SetToolTip( labelPerson, change.Employee.Details );
			}

			textBoxChangeString.Text = change.ChangedValuesText;
			textBoxMessage.Text = change.Message;
			// An ID of -1 disables the box, even for a New change whose box was made writable
			// above.
			textBoxMessage.Enabled = ( change.ID != -1 );

			labelCreatedDate.Text = change.CreationDate.ToString( "G" );
			labelCreator.Text = change.Creator;

			LoginUser user = GetLoginUser( change.CreatorLogin, change.CreatorPersonID );
			if ( user != null )
				toolTipDetails.SetToolTip( labelCreator, user.Details );

			// Each optional step follows the same rule. A null date shows "---" for both the date
			// and the person. A tooltip is added only when a login user matches.
			if ( change.SendDate == null )
			{
				labelSendDate.Text = "---";
				labelSender.Text = "---";
			}
			else
			{
				labelSendDate.Text = change.SendDate.Value.ToString( "G" );
				labelSender.Text = change.Sender;

				user = GetLoginUser( change.SenderLogin, change.SenderPersonID );
				if ( user != null )
					toolTipDetails.SetToolTip( labelSender, user.Details );
			}

			if ( change.DoneDate == null )
			{
				labelDoneDate.Text = "---";
				labelLohnUser.Text = "---";
			}
			else
			{
				labelDoneDate.Text = change.DoneDate.Value.ToString( "G" );
				labelLohnUser.Text = change.LohnUser;

				// Unlike the other steps, no login lookup is made here. The tooltip repeats the
				// LohnUser text.
				toolTipDetails.SetToolTip( labelLohnUser, change.LohnUser );
			}

			if ( change.ReceivedDate == null )
			{
				labelReceivedDate.Text = "---";
				labelReceiver.Text = "---";
			}
			else
			{
				labelReceivedDate.Text = change.ReceivedDate.Value.ToString( "G" );
				labelReceiver.Text = change.Receiver;

				user = GetLoginUser( change.ReceiverLogin, change.ReceiverPersonID );
				if ( user != null )
					toolTipDetails.SetToolTip( labelReceiver, user.Details );
			}

			if ( change.DeleteDate == null )
			{
				labelDeletedDate.Text = "---";
				labelDeleter.Text = "---";
			}
			else
			{
				labelDeletedDate.Text = change.DeleteDate.Value.ToString( "G" );
				labelDeleter.Text = change.Deleter;

				user = GetLoginUser( change.DeleterLogin, change.DeleterPersonID );
				if ( user != null )
					toolTipDetails.SetToolTip( labelDeleter, user.Details );
			}

			labelSinceDate.Text = ( change.SinceDate == null ) ? "---" : change.SinceDate.Value.ToString( "G" );

			// The count is read only when DocumentFiles is set. The hand cursors are reset
			// separately, based on HasDocuments, to match what the click handler allows.
			labelDocuments.Text = ( change.DocumentFiles == null ) ? "0" : change.DocumentsCount.ToString();
			if ( !m_Change.HasDocuments )
			{
				labelDocuments.Cursor = Cursors.Default;
				labelDocumentIcon.Cursor = Cursors.Default;
				labelDocumentsTitle.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Scans all login users in array order and returns the first user that matches either the
		/// non-empty login or a non-null PersonID equal to personID. Returns null when none match.
		/// A null personID never matches.
		/// </summary>
		private static LoginUser GetLoginUser( string login, int? personID )
		{
			LoginUser[] users = Lohn24.Instance.GetLoginUsers();

			foreach ( LoginUser user in users )
			{
				if ( !string.IsNullOrEmpty( login ) && user.Login == login )
					return user;

				if ( user.PersonID != null )
				{
					if ( user.PersonID == personID )
						return user;
				}
			}

			return null;
		}

		/// <summary>
		/// Wired to the documents icon, count and title. It does nothing when the change has no
		/// documents.
		/// </summary>
		private void labelDocuments_Click( object sender, EventArgs e )
		{
			if ( !m_Change.HasDocuments )
				return;

			Lohn24.Instance.ShowDocuments( m_Change.DocumentFiles, false );
		}

		/// <summary>
		/// Calls UpdateChange only when the message text differs from the stored one, so closing an
		/// unchanged dialog saves nothing. The button's designer DialogResult is OK.
		/// </summary>
		private void buttonClose_Click( object sender, System.EventArgs e )
		{
			if ( textBoxMessage.Text != m_Change.Message )
			{
				m_Change.Message = textBoxMessage.Text;
				Lohn24.Instance.UpdateChange( m_Change );
			}

			Close();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the tooltip, so disposing it also releases toolTipDetails.
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates and positions every control and wires the click handlers. The constructor relies
		/// on all the fields assigned here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
			labelSinceDate = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			labelPerson = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			labelStatusIcon = new System.Windows.Forms.Label();
			labelStatusText = new System.Windows.Forms.Label();
			labelStatusTitle = new System.Windows.Forms.Label();
			textBoxMessage = new System.Windows.Forms.TextBox();
			label24 = new System.Windows.Forms.Label();
			labelTypeIcon = new System.Windows.Forms.Label();
			labelTypeName = new System.Windows.Forms.Label();
			textBoxChangeString = new System.Windows.Forms.TextBox();
			labelDeleter = new System.Windows.Forms.Label();
			labelReceiver = new System.Windows.Forms.Label();
			labelLohnUser = new System.Windows.Forms.Label();
			labelSender = new System.Windows.Forms.Label();
			labelCreator = new System.Windows.Forms.Label();
			labelDeletedDate = new System.Windows.Forms.Label();
			labelDoneDate = new System.Windows.Forms.Label();
			labelSendDate = new System.Windows.Forms.Label();
			labelCreatedDate = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			labelReceivedDate = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			labelDocumentIcon = new System.Windows.Forms.Label();
			labelDocuments = new System.Windows.Forms.Label();
			labelDocumentsTitle = new System.Windows.Forms.Label();
			buttonClose = new System.Windows.Forms.Button();
			toolTipDetails = new System.Windows.Forms.ToolTip(components);
			borderColorPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// borderColorPanel1
			// 
			borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			borderColorPanel1.Controls.Add(labelSinceDate);
			borderColorPanel1.Controls.Add(label11);
			borderColorPanel1.Controls.Add(labelPerson);
			borderColorPanel1.Controls.Add(label13);
			borderColorPanel1.Controls.Add(labelStatusIcon);
			borderColorPanel1.Controls.Add(labelStatusText);
			borderColorPanel1.Controls.Add(labelStatusTitle);
			borderColorPanel1.Controls.Add(textBoxMessage);
			borderColorPanel1.Controls.Add(label24);
			borderColorPanel1.Controls.Add(labelTypeIcon);
			borderColorPanel1.Controls.Add(labelTypeName);
			borderColorPanel1.Controls.Add(textBoxChangeString);
			borderColorPanel1.Controls.Add(labelDeleter);
			borderColorPanel1.Controls.Add(labelReceiver);
			borderColorPanel1.Controls.Add(labelLohnUser);
			borderColorPanel1.Controls.Add(labelSender);
			borderColorPanel1.Controls.Add(labelCreator);
			borderColorPanel1.Controls.Add(labelDeletedDate);
			borderColorPanel1.Controls.Add(labelDoneDate);
			borderColorPanel1.Controls.Add(labelSendDate);
			borderColorPanel1.Controls.Add(labelCreatedDate);
			borderColorPanel1.Controls.Add(label12);
			borderColorPanel1.Controls.Add(labelReceivedDate);
			borderColorPanel1.Controls.Add(label9);
			borderColorPanel1.Controls.Add(label10);
			borderColorPanel1.Controls.Add(label7);
			borderColorPanel1.Controls.Add(label8);
			borderColorPanel1.Controls.Add(label5);
			borderColorPanel1.Controls.Add(label6);
			borderColorPanel1.Controls.Add(label3);
			borderColorPanel1.Controls.Add(label4);
			borderColorPanel1.Controls.Add(label2);
			borderColorPanel1.Controls.Add(label1);
			borderColorPanel1.Location = new System.Drawing.Point(13, 35);
			borderColorPanel1.Name = "borderColorPanel1";
			borderColorPanel1.Size = new System.Drawing.Size(511, 309);
			borderColorPanel1.TabIndex = 1;
			// 
			// labelSinceDate
			// 
			labelSinceDate.Location = new System.Drawing.Point(430, 141);
			labelSinceDate.Name = "labelSinceDate";
			labelSinceDate.Size = new System.Drawing.Size(75, 15);
			labelSinceDate.TabIndex = 37;
			labelSinceDate.Text = "01.01.2001";
			labelSinceDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label11.Location = new System.Drawing.Point(280, 141);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(144, 15);
			label11.TabIndex = 36;
			label11.Text = "Änderung soll gelten seit:";
			// 
			// labelPerson
			// 
			labelPerson.Location = new System.Drawing.Point(104, 24);
			labelPerson.Name = "labelPerson";
			labelPerson.Size = new System.Drawing.Size(397, 15);
			labelPerson.TabIndex = 35;
			labelPerson.Text = "Systemadministrator";
			// 
			// label13
			// 
			label13.AutoSize = true;
			label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label13.Location = new System.Drawing.Point(3, 24);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(84, 15);
			label13.TabIndex = 34;
			label13.Text = "Arbeitnehmer:";
			// 
			// labelStatusIcon
			// 
			labelStatusIcon.Image = Lanravan.Lohn24.Properties.Resources.CalendarMinus;
			labelStatusIcon.Location = new System.Drawing.Point(430, 3);
			labelStatusIcon.Name = "labelStatusIcon";
			labelStatusIcon.Size = new System.Drawing.Size(16, 16);
			labelStatusIcon.TabIndex = 30;
			// 
			// labelStatusText
			// 
			labelStatusText.AutoSize = true;
			labelStatusText.Location = new System.Drawing.Point(451, 3);
			labelStatusText.Name = "labelStatusText";
			labelStatusText.Size = new System.Drawing.Size(53, 15);
			labelStatusText.TabIndex = 29;
			labelStatusText.Text = "gelöscht";
			// 
			// labelStatusTitle
			// 
			labelStatusTitle.AutoSize = true;
			labelStatusTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			labelStatusTitle.Location = new System.Drawing.Point(330, 3);
			labelStatusTitle.Name = "labelStatusTitle";
			labelStatusTitle.Size = new System.Drawing.Size(94, 15);
			labelStatusTitle.TabIndex = 28;
			labelStatusTitle.Text = "Aktueller Status:";
			// 
			// textBoxMessage
			// 
			textBoxMessage.Location = new System.Drawing.Point(6, 159);
			textBoxMessage.Multiline = true;
			textBoxMessage.Name = "textBoxMessage";
			textBoxMessage.ReadOnly = true;
			textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			textBoxMessage.Size = new System.Drawing.Size(499, 66);
			textBoxMessage.TabIndex = 27;
			textBoxMessage.TabStop = false;
			textBoxMessage.Text = "1\r\n2\r\n3\r\n4";
			// 
			// label24
			// 
			label24.AutoSize = true;
			label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label24.Location = new System.Drawing.Point(3, 141);
			label24.Name = "label24";
			label24.Size = new System.Drawing.Size(174, 15);
			label24.TabIndex = 26;
			label24.Text = "Nachricht an den Dienstleister:";
			// 
			// labelTypeIcon
			// 
			labelTypeIcon.Image = Lanravan.Lohn24.Properties.Resources.CalendarMinus;
			labelTypeIcon.Location = new System.Drawing.Point(6, 3);
			labelTypeIcon.Name = "labelTypeIcon";
			labelTypeIcon.Size = new System.Drawing.Size(16, 16);
			labelTypeIcon.TabIndex = 25;
			// 
			// labelTypeName
			// 
			labelTypeName.AutoSize = true;
			labelTypeName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			labelTypeName.Location = new System.Drawing.Point(28, 3);
			labelTypeName.Name = "labelTypeName";
			labelTypeName.Size = new System.Drawing.Size(119, 15);
			labelTypeName.TabIndex = 24;
			labelTypeName.Text = "Adresse geändert";
			// 
			// textBoxChangeString
			// 
			textBoxChangeString.Location = new System.Drawing.Point(6, 42);
			textBoxChangeString.Multiline = true;
			textBoxChangeString.Name = "textBoxChangeString";
			textBoxChangeString.ReadOnly = true;
			textBoxChangeString.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			textBoxChangeString.Size = new System.Drawing.Size(499, 96);
			textBoxChangeString.TabIndex = 21;
			textBoxChangeString.TabStop = false;
			textBoxChangeString.Text = "1\r\n2\r\n3\r\n4\r\n5\r\n6";
			// 
			// labelDeleter
			// 
			labelDeleter.Location = new System.Drawing.Point(305, 290);
			labelDeleter.Name = "labelDeleter";
			labelDeleter.Size = new System.Drawing.Size(199, 15);
			labelDeleter.TabIndex = 20;
			labelDeleter.Text = "Systemadministrator";
			labelDeleter.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelReceiver
			// 
			labelReceiver.Location = new System.Drawing.Point(321, 275);
			labelReceiver.Name = "labelReceiver";
			labelReceiver.Size = new System.Drawing.Size(183, 15);
			labelReceiver.TabIndex = 19;
			labelReceiver.Text = "Systemadministrator";
			labelReceiver.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelLohnUser
			// 
			labelLohnUser.Location = new System.Drawing.Point(379, 260);
			labelLohnUser.Name = "labelLohnUser";
			labelLohnUser.Size = new System.Drawing.Size(125, 15);
			labelLohnUser.TabIndex = 18;
			labelLohnUser.Text = "Systemadministrator";
			labelLohnUser.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSender
			// 
			labelSender.Location = new System.Drawing.Point(310, 245);
			labelSender.Name = "labelSender";
			labelSender.Size = new System.Drawing.Size(194, 15);
			labelSender.TabIndex = 17;
			labelSender.Text = "Systemadministrator";
			labelSender.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelCreator
			// 
			labelCreator.Location = new System.Drawing.Point(294, 230);
			labelCreator.Name = "labelCreator";
			labelCreator.Size = new System.Drawing.Size(210, 15);
			labelCreator.TabIndex = 16;
			labelCreator.Text = "Systemadministrator";
			labelCreator.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDeletedDate
			// 
			labelDeletedDate.AutoSize = true;
			labelDeletedDate.Location = new System.Drawing.Point(104, 290);
			labelDeletedDate.Name = "labelDeletedDate";
			labelDeletedDate.Size = new System.Drawing.Size(120, 15);
			labelDeletedDate.TabIndex = 15;
			labelDeletedDate.Text = "01.01.2010 12:23:12";
			labelDeletedDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDoneDate
			// 
			labelDoneDate.AutoSize = true;
			labelDoneDate.Location = new System.Drawing.Point(104, 260);
			labelDoneDate.Name = "labelDoneDate";
			labelDoneDate.Size = new System.Drawing.Size(120, 15);
			labelDoneDate.TabIndex = 14;
			labelDoneDate.Text = "01.01.2010 12:23:12";
			labelDoneDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSendDate
			// 
			labelSendDate.AutoSize = true;
			labelSendDate.Location = new System.Drawing.Point(104, 245);
			labelSendDate.Name = "labelSendDate";
			labelSendDate.Size = new System.Drawing.Size(120, 15);
			labelSendDate.TabIndex = 13;
			labelSendDate.Text = "01.01.2010 12:23:12";
			labelSendDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelCreatedDate
			// 
			labelCreatedDate.AutoSize = true;
			labelCreatedDate.Location = new System.Drawing.Point(104, 230);
			labelCreatedDate.Name = "labelCreatedDate";
			labelCreatedDate.Size = new System.Drawing.Size(120, 15);
			labelCreatedDate.TabIndex = 12;
			labelCreatedDate.Text = "01.01.2010 12:23:12";
			labelCreatedDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			label12.BackColor = System.Drawing.SystemColors.ControlDark;
			label12.Location = new System.Drawing.Point(-3, 228);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(513, 1);
			label12.TabIndex = 11;
			// 
			// labelReceivedDate
			// 
			labelReceivedDate.AutoSize = true;
			labelReceivedDate.Location = new System.Drawing.Point(104, 275);
			labelReceivedDate.Name = "labelReceivedDate";
			labelReceivedDate.Size = new System.Drawing.Size(120, 15);
			labelReceivedDate.TabIndex = 10;
			labelReceivedDate.Text = "01.01.2010 12:23:12";
			labelReceivedDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			label9.AutoSize = true;
			label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label9.Location = new System.Drawing.Point(230, 230);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(69, 15);
			label9.TabIndex = 9;
			label9.Text = "Erstellt von:";
			// 
			// label10
			// 
			label10.AutoSize = true;
			label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label10.Location = new System.Drawing.Point(3, 230);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(68, 15);
			label10.TabIndex = 8;
			label10.Text = "Erstellt am:";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label7.Location = new System.Drawing.Point(230, 245);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(85, 15);
			label7.TabIndex = 7;
			label7.Text = "Gesendet von:";
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label8.Location = new System.Drawing.Point(3, 245);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(84, 15);
			label8.TabIndex = 6;
			label8.Text = "Gesendet am:";
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label5.Location = new System.Drawing.Point(230, 260);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(153, 15);
			label5.TabIndex = 5;
			label5.Text = "Erledigt von (Dienstleister):";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label6.Location = new System.Drawing.Point(3, 260);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(73, 15);
			label6.TabIndex = 4;
			label6.Text = "Erledigt am:";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label3.Location = new System.Drawing.Point(230, 275);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(96, 15);
			label3.TabIndex = 3;
			label3.Text = "Empfangen von:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label4.Location = new System.Drawing.Point(3, 275);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(95, 15);
			label4.TabIndex = 2;
			label4.Text = "Empfangen am:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label2.Location = new System.Drawing.Point(230, 290);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(80, 15);
			label2.TabIndex = 1;
			label2.Text = "Gelöscht von:";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			label1.Location = new System.Drawing.Point(3, 290);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(79, 15);
			label1.TabIndex = 0;
			label1.Text = "Gelöscht am:";
			// 
			// labelDocumentIcon
			// 
			labelDocumentIcon.Cursor = System.Windows.Forms.Cursors.Hand;
			labelDocumentIcon.Image = Lanravan.Lohn24.Properties.Resources.DocumentList;
			labelDocumentIcon.Location = new System.Drawing.Point(17, 355);
			labelDocumentIcon.Name = "labelDocumentIcon";
			labelDocumentIcon.Size = new System.Drawing.Size(16, 16);
			labelDocumentIcon.TabIndex = 33;
			labelDocumentIcon.Click += new System.EventHandler(labelDocuments_Click);
			// 
			// labelDocuments
			// 
			labelDocuments.AutoSize = true;
			labelDocuments.Cursor = System.Windows.Forms.Cursors.Hand;
			labelDocuments.Location = new System.Drawing.Point(118, 356);
			labelDocuments.Name = "labelDocuments";
			labelDocuments.Size = new System.Drawing.Size(14, 15);
			labelDocuments.TabIndex = 32;
			labelDocuments.Text = "0";
			labelDocuments.Click += new System.EventHandler(labelDocuments_Click);
			// 
			// labelDocumentsTitle
			// 
			labelDocumentsTitle.AutoSize = true;
			labelDocumentsTitle.Cursor = System.Windows.Forms.Cursors.Hand;
			labelDocumentsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
			labelDocumentsTitle.Location = new System.Drawing.Point(38, 356);
			labelDocumentsTitle.Name = "labelDocumentsTitle";
			labelDocumentsTitle.Size = new System.Drawing.Size(74, 15);
			labelDocumentsTitle.TabIndex = 31;
			labelDocumentsTitle.Text = "Dokumente:";
			labelDocumentsTitle.Click += new System.EventHandler(labelDocuments_Click);
			// 
			// buttonClose
			// 
			buttonClose.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonClose.FlatAppearance.BorderSize = 0;
			buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			buttonClose.ForeColor = System.Drawing.Color.White;
			buttonClose.Location = new System.Drawing.Point(424, 350);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(100, 25);
			buttonClose.TabIndex = 0;
			buttonClose.Text = "&Schließen";
			buttonClose.UseVisualStyleBackColor = false;
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			// 
			// toolTipDetails
			// 
			toolTipDetails.AutoPopDelay = 10000;
			toolTipDetails.InitialDelay = 500;
			toolTipDetails.ReshowDelay = 100;
			// 
			// ChangesDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(537, 385);
			Controls.Add(borderColorPanel1);
			Controls.Add(buttonClose);
			Controls.Add(labelDocumentIcon);
			Controls.Add(labelDocuments);
			Controls.Add(labelDocumentsTitle);
			Name = "ChangesDialog";
			Text = "Änderungsdetails";
			Controls.SetChildIndex(labelDocumentsTitle, 0);
			Controls.SetChildIndex(labelDocuments, 0);
			Controls.SetChildIndex(labelDocumentIcon, 0);
			Controls.SetChildIndex(buttonClose, 0);
			Controls.SetChildIndex(borderColorPanel1, 0);
			borderColorPanel1.ResumeLayout(false);
			borderColorPanel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}
	}
}
