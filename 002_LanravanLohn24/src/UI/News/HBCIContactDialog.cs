/*
 * Lists the banking library's contacts in a list box and returns the chosen one through Contact.
 * The list is filled once the controls exist, and it is filled again after the library's
 * administration closes.
 */
namespace Lanravan.Lohn24.UI.News
{
    using System;
    using System.Windows.Forms;

    using Lanravan.Lohn24.HBCI;

    /// <summary>
    /// Lets the user pick the online-banking contact a transfer goes through. The contacts are
    /// kept by the banking library, whose own administration can be opened from here.
    /// </summary>
    public class HBCIContactDialog : Dialog
    {
        /// <summary>
        /// The banking API passed in. It serves both the contact list and the administration
        /// button.
        /// </summary>
        private readonly HBCIAPI m_HBCI;

        public FinContact Contact
        {
            // This is null when nothing is selected. A non-empty list starts with its first item
            // selected.
            get { return listBoxContacts.SelectedItem as FinContact; }
        }

        public HBCIContactDialog(HBCIAPI hbci)
        {
            m_HBCI = hbci;
            InitializeComponent();
            // This must follow InitializeComponent, because it uses the list box and the OK button
            // created there.
            FillContacts();
        }

        private void FillContacts()
        {
            listBoxContacts.Items.Clear();
            foreach (FinContact contact in m_HBCI.GetHBCIContacts())
                listBoxContacts.Items.Add(contact);
            if (listBoxContacts.Items.Count > 0)
                listBoxContacts.SelectedIndex = 0;
            // An empty list leaves OK disabled, so the dialog cannot be confirmed without a
            // contact.
            buttonOK.Enabled = listBoxContacts.Items.Count > 0;
        }

        private void buttonAdmin_Click(object sender, System.EventArgs e)
        {
            m_HBCI.StartHBCIAdmin();
            // Refilling picks up contacts changed in the administration and resets the selection
            // to the first item.
            FillContacts();
        }

        private void listBoxContacts_DoubleClick(object sender, System.EventArgs e)
        {
            // PerformClick closes the dialog with OK's DialogResult, but only when an item is
            // selected.
            if (Contact != null)
                buttonOK.PerformClick();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxContacts = new System.Windows.Forms.ListBox();
            this.buttonAdmin = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 18);
            this.label1.Text = "Über welchen Bankkontakt soll übertragen werden?";
            // 
            // listBoxContacts
            // 
            this.listBoxContacts.IntegralHeight = false;
            this.listBoxContacts.Location = new System.Drawing.Point(16, 36);
            this.listBoxContacts.Name = "listBoxContacts";
            this.listBoxContacts.Size = new System.Drawing.Size(327, 120);
            this.listBoxContacts.TabIndex = 0;
            this.listBoxContacts.DoubleClick += new System.EventHandler(this.listBoxContacts_DoubleClick);
            // 
            // buttonAdmin
            // 
            this.buttonAdmin.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonAdmin.FlatAppearance.BorderSize = 0;
            this.buttonAdmin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAdmin.ForeColor = System.Drawing.Color.White;
            this.buttonAdmin.Location = new System.Drawing.Point(16, 167);
            this.buttonAdmin.Name = "buttonAdmin";
            this.buttonAdmin.Size = new System.Drawing.Size(100, 25);
            this.buttonAdmin.TabIndex = 1;
            this.buttonAdmin.Text = "&Verwalten";
            this.buttonAdmin.UseVisualStyleBackColor = false;
            this.buttonAdmin.Click += new System.EventHandler(this.buttonAdmin_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.ForeColor = System.Drawing.Color.White;
            this.buttonOK.Location = new System.Drawing.Point(137, 167);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 25);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(243, 167);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Abbrechen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // HBCIContactDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(356, 204);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBoxContacts);
            this.Controls.Add(this.buttonAdmin);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "HBCIContactDialog";
            this.Text = "HBCI-Bankkontakt";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBoxContacts;
        private System.Windows.Forms.Button buttonAdmin;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
