/*
 * Lists the archived booking vouchers, latest period first, and lets the user view, save or mail
 * the selected one. The constructor wraps each ArchivFile from Lohn24.Instance in a BuchBelegFile.
 * The list box shows its display name, and its period number drives the sort. The three action
 * buttons are enabled only while an item is selected. Saving and mailing decrypt each of the
 * item's files to a temp file, copy it under a numbered name and delete the temp file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lanravan.UI;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.UI.Archiv
{
    public class BuchBelegDialog : Dialog
    {
        #region Private Member

        /// <summary>
        /// Periode joins Year with the first two characters of Month and parses the result, so for
        /// years of equal length it orders by year, then month. PeriodeStr is the same text with a
        /// dash and is used in mail subjects and attachment names. A Month shorter than two
        /// characters, or text that is not numeric, makes the constructor throw.
        /// </summary>
        internal class BuchBelegFile
        {
            public BuchBelegFile(ArchivFile af)
            {
                Periode = int.Parse(af.Year + af.Month.Substring(0, 2));
                PeriodeStr = af.Year + "-" + af.Month.Substring(0, 2);
                DisplayName = af.Name;
                Files = af.Files;
            }

            public string[] Files;
            public int Periode;
            public string PeriodeStr;
            public string DisplayName { get; set; }
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBox;
        private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonShow;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button buttonSend;

        #endregion Private Member

        #region Construction

        public BuchBelegDialog()
        {
            InitializeComponent();
            List<ArchivFile> Archivfiles = Lohn24.Instance.GetBuchungsbelegeFiles();

            List<BuchBelegFile> buchBelegFiles = new List<BuchBelegFile>();
            foreach (ArchivFile af in Archivfiles)
            {
                buchBelegFiles.Add(new BuchBelegFile(af));
            }

            // Sorting by Periode in descending order puts the latest period at the top;
            // listBox.Sorted is false, so this order is kept.
            buchBelegFiles = buchBelegFiles.OrderByDescending(bbf => bbf.Periode).ToList<BuchBelegFile>();
            listBox.Items.AddRange(buchBelegFiles.ToArray());
        }

        #endregion Construction

        #region Event Handlers

        private void OnShow(object sender, System.EventArgs e)
        {
            // Show, Save and Send stay disabled while nothing is selected, so SelectedItem is set
            // when this handler runs.
            BuchBelegFile buchBelegFiles = (BuchBelegFile)listBox.SelectedItem;

            BelegForm belegForm = new BelegForm();
            belegForm.ShowDocuments(buchBelegFiles.Files, false);

            belegForm.ShowDialog(this);
        }

        private void OnSave(object sender, System.EventArgs e)
        {
            BuchBelegFile buchBelegFiles = (BuchBelegFile)listBox.SelectedItem;

            // AddExtension is off because each part gets its own extension appended below.
            saveFileDialog.AddExtension = false;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Each part is written as the chosen name plus "_S", a counter starting at 1 and
                // its original extension, e.g. "Beleg" gives "Beleg_S1.csv", "Beleg_S2.csv". A
                // blank extension falls back to .csv, and existing files are overwritten.
                int fileNr = 1;
                try
                {
                    foreach (string s in buchBelegFiles.Files)
                    {
                        // Any failure in decrypting or copying ends the loop at that part, shows
                        // the error text and skips the success message; parts already copied stay
                        // on disk.
                        string tempFile = Util.DeCryptFileToTempFile(s);
                        try
                        {
                            //Original Dateiendung des Archivs raussuchen.
                            string fileExtension = Util.GetOriginalExtension(s);
                            if (string.IsNullOrWhiteSpace(fileExtension))
                                fileExtension = ".csv";

                            System.IO.File.Copy(tempFile, saveFileDialog.FileName + "_S" + fileNr + fileExtension, true);
                        }
                        finally
                        {
                            // A failed temp delete is ignored.
                            try
                            {
                                Util.DeleteFile(tempFile);
                            }
                            catch (Exception) { }
                        }
                        fileNr++;
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxEx.Show(this, "Die Datei konnte nicht gespeichert werden!\n" + ex.Message, "Speichern fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                MessageBoxEx.Show(this, "Die Datei wurde erfolgreich gespeichert.", Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Recomputed on every selection change, so the three actions are available only while an
        /// item is selected.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            buttonSave.Enabled = listBox.SelectedItem != null;
            buttonSend.Enabled = listBox.SelectedItem != null;
            buttonShow.Enabled = listBox.SelectedItem != null;
        }

        /// <summary>
        /// Builds one mail attachment per part in the temp folder, then opens the mail client's
        /// send window. A non-zero result from SendMailPopup is thrown as an exception. It then
        /// reaches the same catch as a decrypt or copy failure, which tells the user to save the
        /// voucher and send it by hand.
        /// </summary>
        private void buttonSend_Click(object sender, System.EventArgs e)
        {
            BuchBelegFile buchBelegFiles = (BuchBelegFile)listBox.SelectedItem;
            try
            {
                MAPI m = new MAPI();
                int fileNr = 1;
                foreach (string s in buchBelegFiles.Files)
                {
                    string tempFile = Util.DeCryptFileToTempFile(s);
                    //Original Dateiendung des Archivs raussuchen.
                    string fileExtension = Util.GetOriginalExtension(s);
                    if (string.IsNullOrWhiteSpace(fileExtension))
                        fileExtension = ".csv";

                    // E.g. the first part becomes "Buchungsbeleg_" + PeriodeStr + "_S1.csv" when
                    // no original extension is found.
                    string copiedFile = Lohn24.GetTempPath() + "Buchungsbeleg_" + buchBelegFiles.PeriodeStr + "_S" + fileNr + fileExtension;
                    System.IO.File.Copy(tempFile, copiedFile, true);
                    m.AddAttachment(copiedFile);

                    try
                    {
                        Util.DeleteFile(tempFile);
                    }
                    catch (Exception) { }
                    fileNr++;
                }

                if (m.SendMailPopup("Buchungsbeleg für " + buchBelegFiles.PeriodeStr, "Bitte hier Nachrift eingeben!") != 0)
                {
                    throw new Exception(m.GetLastError());
                }

            }
            catch (Exception)
            {
                MessageBoxEx.Show(this, "Lohn24 konnte das E-Mail Programm nicht öffnen!\nBitte Speichern Sie den Buchungsbeleg und versenden Sie ihn per Hand!", "Aufruf des E-Mail Programm fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion Event Handlers

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: listBox shows DisplayName, and Show, Save and Send start disabled until
        /// listBox_SelectedIndexChanged enables them.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonShow = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.borderColorPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.DisplayMember = "DisplayName";
            this.listBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.listBox.FormattingEnabled = true;
            this.listBox.ItemHeight = 15;
            this.listBox.Location = new System.Drawing.Point(8, 7);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(387, 214);
            this.listBox.Sorted = false;
            this.listBox.TabIndex = 0;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // borderColorPanel1
            // 
            this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderColorPanel1.Controls.Add(this.buttonSend);
            this.borderColorPanel1.Controls.Add(this.listBox);
            this.borderColorPanel1.Controls.Add(this.buttonSave);
            this.borderColorPanel1.Controls.Add(this.buttonShow);
            this.borderColorPanel1.Location = new System.Drawing.Point(11, 109);
            this.borderColorPanel1.Name = "borderColorPanel1";
            this.borderColorPanel1.Size = new System.Drawing.Size(513, 235);
            this.borderColorPanel1.TabIndex = 15;
            // 
            // buttonSend
            // 
            this.buttonSend.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonSend.Enabled = false;
            this.buttonSend.FlatAppearance.BorderSize = 0;
            this.buttonSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSend.ForeColor = System.Drawing.Color.White;
            this.buttonSend.Location = new System.Drawing.Point(401, 69);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(100, 25);
            this.buttonSend.TabIndex = 3;
            this.buttonSend.Text = "&Versenden";
            this.buttonSend.UseVisualStyleBackColor = false;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonSave.Enabled = false;
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(401, 38);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 25);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "S&peichern";
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new System.EventHandler(this.OnSave);
            // 
            // buttonShow
            // 
            this.buttonShow.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonShow.Enabled = false;
            this.buttonShow.FlatAppearance.BorderSize = 0;
            this.buttonShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShow.ForeColor = System.Drawing.Color.White;
            this.buttonShow.Location = new System.Drawing.Point(401, 7);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(100, 25);
            this.buttonShow.TabIndex = 1;
            this.buttonShow.Text = "&Anzeigen";
            this.buttonShow.UseVisualStyleBackColor = false;
            this.buttonShow.Click += new System.EventHandler(this.OnShow);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Location = new System.Drawing.Point(424, 350);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 25);
            this.buttonCancel.TabIndex = 16;
            this.buttonCancel.Text = "&Schließen";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label2.Location = new System.Drawing.Point(11, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(513, 69);
            this.label2.TabIndex = 14;
            this.label2.Text = "Hier finden Sie die im Archiv liegenden Buchungsbelege Ihres Lohn-Dienstleisters.\r\nSie können diese Anzeigen lassen, per E-Mail versenden oder auf Ihrem PC speichern.";
            // 
            // BuchBelegDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 385);
            this.Controls.Add(this.borderColorPanel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label2);
            this.Name = "BuchBelegDialog";
            this.Text = "Buchungsbelege";
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.borderColorPanel1, 0);
            this.borderColorPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Designer
    }
}
