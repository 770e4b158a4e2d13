/*
 * Lists every file of the SEPA or DTA archive folder, chosen once by isSepa, newest first by last
 * write time. Each list item keeps the file's full path in its Tag, which SelectedFile reads back
 * when exactly one item is selected. A selection shows the file in the text box, SEPA as UTF-8 XML
 * and DTA cut into 128-character lines, and Save copies the file to a place the user picks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Archiv
{
    /// <summary>
    /// Lists the copies of the DTA or SEPA files written by payments, newest first, shows the
    /// chosen one and saves it again.
    /// </summary>
    public class PaymentArchivDialog : Dialog
    {
        /// <summary>
        /// Fixed for the dialog's lifetime; it picks both the folder and how content is shown.
        /// </summary>
        private readonly bool m_IsSepa;

        public PaymentArchivDialog(bool isSepa)
        {
            m_IsSepa = isSepa;
            InitializeComponent();
            Text = isSepa ? Resources.IDS_MENU_EXTRAS_SEPA_ARCHIV : Resources.IDS_MENU_EXTRAS_DTA_ARCHIV;

            string folder = isSepa ? Lohn24.Instance.SEPAArchivPath : Lohn24.Instance.DTAArchivPath;
            string[] files = Util.GetFiles(folder, "*");
            // Comparing b with a sorts newest first.
            Array.Sort(files, (a, b) => File.GetLastWriteTime(b).CompareTo(File.GetLastWriteTime(a)));
            foreach (string file in files)
            {
                ListViewItem item = new ListViewItem(Path.GetFileName(file));
                item.SubItems.Add(File.GetLastWriteTime(file).ToString("g"));
                item.SubItems.Add(Util.GetFormatedByteSize(new FileInfo(file).Length));
                item.Tag = file;
                listView.Items.Add(item);
            }
            if (listView.Items.Count > 0)
                listView.Items[0].Selected = true;
            // Called directly so the Save button state is set even when the list is empty.
            UpdateButtons();
        }

        private string SelectedFile
        {
            // With MultiSelect off, this is null only when nothing is selected.
            get { return listView.SelectedItems.Count == 1 ? (string)listView.SelectedItems[0].Tag : null; }
        }

        private void UpdateButtons()
        {
            buttonSave.Enabled = SelectedFile != null;
        }

        /// <summary>
        /// A DTA file is one line of 128-byte records in the OEM code page; it is shown a record a
        /// line.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateButtons();
            string file = SelectedFile;
            if (file == null)
            {
                textBoxContent.Text = "";
                return;
            }
            if (m_IsSepa)
            {
                // CRLF is first turned into LF, and every LF then into Environment.NewLine, so
                // LF-only and CRLF files both break lines without doubling the CR.
                textBoxContent.Text = File.ReadAllText(file, Encoding.UTF8).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                return;
            }
            string text = File.ReadAllText(file, Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage));
            StringBuilder lines = new StringBuilder();
            // A 300-character file gives lines of 128, 128 and 44 characters; a shorter last
            // record is kept as it is.
            for (int i = 0; i < text.Length; i += 128)
                lines.AppendLine(text.Substring(i, Math.Min(128, text.Length - i)));
            textBoxContent.Text = lines.ToString();
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            string file = SelectedFile;
            if (file == null)
                return;
            // Suggests the archived file's own name.
            saveFileDialog.FileName = Path.GetFileName(file);
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                // An existing target is overwritten; a failure shows the target name and the error
                // text, and the archive copy stays unchanged.
                Util.CopyOverwriteFile(file, saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, string.Format(Resources.IDS_IO_ERROR_FOR_FILE_CREATION, saveFileDialog.FileName) + "\r\n" + ex.Message,
                    Resources.IDS_IO_ERROR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.listView = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnDate = new System.Windows.Forms.ColumnHeader();
            this.columnSize = new System.Windows.Forms.ColumnHeader();
            this.textBoxContent = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnName, this.columnDate, this.columnSize });
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(13, 13);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(760, 160);
            this.listView.TabIndex = 0;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.columnName.Text = "Datei";
            this.columnName.Width = 460;
            this.columnDate.Text = "Datum";
            this.columnDate.Width = 180;
            this.columnSize.Text = "Größe";
            this.columnSize.Width = 100;
            // 
            // textBoxContent
            // 
            this.textBoxContent.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8.25F);
            this.textBoxContent.Location = new System.Drawing.Point(13, 182);
            this.textBoxContent.Multiline = true;
            this.textBoxContent.Name = "textBoxContent";
            this.textBoxContent.ReadOnly = true;
            this.textBoxContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxContent.Size = new System.Drawing.Size(760, 300);
            this.textBoxContent.TabIndex = 1;
            this.textBoxContent.WordWrap = false;
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(567, 492);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 25);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "&Speichern";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.ForeColor = System.Drawing.Color.White;
            this.buttonClose.Location = new System.Drawing.Point(673, 492);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 25);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "S&chließen";
            this.buttonClose.UseVisualStyleBackColor = false;
            // 
            // PaymentArchivDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(786, 528);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.textBoxContent);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "PaymentArchivDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnDate;
        private System.Windows.Forms.ColumnHeader columnSize;
        private System.Windows.Forms.TextBox textBoxContent;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonClose;
        /// <summary>
        /// Shown from buttonSave_Click with the file name filled in beforehand.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
