/*
 * Lets the user write a reminder, attach documents and either file it as a change for a payroll
 * period or send it by mail to an employee. Imported, dropped and scanned files are encrypted into
 * temp copies whose paths are collected in m_Files; a count event keeps the document label in step
 * with that list. Save runs the branch of whichever radio button is checked, and the Senden
 * button, the Cancel button and any other close go through FormClosing, where CanClose asks about
 * unsaved input and then clears the temp files. While the dialog is loaded it listens to the
 * application's document move and delete events to keep its list in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.SolvoNia
{
    public partial class AktNoteDialog : Dialog
    {
        /// <summary>
        /// Employees offered as mail recipients; bound as the data source of cbMailTo by the main
        /// constructor.
        /// </summary>
        List<Employee> emplList;
        private DateTime PeriodeStartedNote;
        /// <summary>
        /// Paths of the encrypted temp copies for every attachment, in display order; this is what
        /// Save attaches and ResetDocuments deletes.
        /// </summary>
        private readonly List<string> m_Files = new List<string>();
        /// <summary>
        /// These two lists are kept at matching indexes: entry i of m_ImportedFiles is the temp
        /// copy made from entry i of m_ImportedOriginalFiles, which Lohn24_DocumentDeleted relies
        /// on when it removes both by one index.
        /// </summary>
        private readonly List<string> m_ImportedFiles = new List<string>();
        private readonly List<string> m_ImportedOriginalFiles = new List<string>();

        private Employee currentEmployee;

        ShortNoteChange _currentChange;
        /// <summary>
        /// Set by a successful Save so the later close skips the unsaved-input question.
        /// </summary>
        bool alreadySaved = false;
        /// <summary>
        /// True once attachments were added, removed or reordered; CanClose treats it like
        /// non-empty message text.
        /// </summary>
        protected bool m_DocumentChangesMade;

        protected event EventHandler<EventArgs<int>> DocumentCountChanged;

        /// <summary>
        /// Without arguments the combo boxes get no items and no text is pre-filled; only the count
        /// handler is wired.
        /// </summary>
        public AktNoteDialog()
        {
            InitializeComponent();

            DocumentCountChanged += new EventHandler<EventArgs<int>>(AktNoteDialog_DocumentCountChanged);
        }

        public AktNoteDialog(DateTime ZeitraumJahr, List<Employee> sendToEmployee,Employee currentSelEmploy)
        {
            this.emplList = sendToEmployee;
            PeriodeStartedNote = ZeitraumJahr;
            this.currentEmployee = currentSelEmploy;
            
            InitializeComponent();

            // Index -1 clears the automatic first-item selection made by binding, so no recipient
            // is preselected unless currentSelEmploy is found in the list.
            this.cbMailTo.DataSource = this.emplList;
            this.cbMailTo.DisplayMember = "Name";
            cbMailTo.SelectedIndex = -1;

            if (currentSelEmploy != null)
            {
                this.cbMailTo.SelectedIndex = cbMailTo.Items.IndexOf(currentSelEmploy);
            }

            // Offers only periods of the given year that are not done. Example: months 1–4 done
            // and the passed month is 6 gives items 5–12, and the loop below selects index 1.
            for (int i = 1; i <= 12; i++)
            {
                if (!Lohn24.Instance.IsPeriodeDone(ZeitraumJahr.Year, i))
                {
                    PeriodenSelect select = new PeriodenSelect();
                    select.PeriodenDateTime = new DateTime(ZeitraumJahr.Year, i, 1);

                    this.cbAbrechnungszeitraum.Items.Add(select);
                }
            }
            cbAbrechnungszeitraum.DisplayMember = "DisplayPeriode";
            foreach (PeriodenSelect selected in cbAbrechnungszeitraum.Items)
            {
                if (selected.Month == ZeitraumJahr.Month)
                {
                    this.cbAbrechnungszeitraum.SelectedIndex = cbAbrechnungszeitraum.Items.IndexOf(selected);
                }
            }

            // Falls back to the first open period when the passed month is done and therefore not
            // listed, which leaves SelectedIndex at -1.
            if (this.cbAbrechnungszeitraum.SelectedIndex <= 0 && this.cbAbrechnungszeitraum.Items.Count > 0)
                this.cbAbrechnungszeitraum.SelectedIndex = 0;
            this.radioNoteDienstleister.Checked = true;

            DocumentCountChanged += new EventHandler<EventArgs<int>>(AktNoteDialog_DocumentCountChanged);

            // Must follow the radio assignment, because the text is pre-filled only while
            // radioNoteDienstleister is checked.
            UpdateNoteText();
        }

        /// <summary>
        /// Writes a header for the selected employee with the ID padded to four digits (ID 42 gives
        /// "AN 0042"), then name, one-line address and a divider. Because this text is non-empty,
        /// closing without saving always triggers the CanClose question when an employee was
        /// passed.
        /// </summary>
        private void UpdateNoteText()
        {
            if (radioNoteDienstleister.Checked)
            {
               if (currentEmployee != null)
               {
                    textBoxMessage.Text = "AN " + currentEmployee.ID.ToString("0000") + Environment.NewLine +
                                            currentEmployee.Name + Environment.NewLine +
                                            currentEmployee.AddressOneLine + Environment.NewLine +
                                            "-----------------------------------------------------------------" + Environment.NewLine;
                }

            }
        }



        /// <summary>
        /// cbMailTo uses owner drawing so employees without a business e-mail appear gray and can
        /// be told apart before a send attempt.
        /// </summary>
        private void cbMailTo_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1)
            {
                return;
            }

            Employee mailEmpl = cbMailTo.Items[e.Index] as Employee;

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(Color.FromArgb(236, 233, 216)), e.Bounds);
            else
                e.Graphics.FillRectangle(new System.Drawing.SolidBrush(this.cbMailTo.BackColor), e.Bounds);

            float xValue = e.Bounds.X;
            // In the edit part the name is centered when it fits with 26 pixels to spare. Example:
            // a 231-pixel box and a 100-pixel name give x = (231 − 100) / 2 = 65.5.
            if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
            {
                SizeF size = e.Graphics.MeasureString(mailEmpl.Name, this.cbMailTo.Font);
                if (size.Width < this.cbMailTo.Width - 26)
                {
                    xValue = (this.cbMailTo.Width - size.Width) / 2;
                }
            }
            
            if (string.IsNullOrEmpty(mailEmpl.BusinessEMail))
            {
                e.Graphics.DrawString(mailEmpl.Name, this.cbMailTo.Font, System.Drawing.Brushes.Gray,
                                      new RectangleF(xValue, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }
            else
            {
                e.Graphics.DrawString(mailEmpl.Name, this.cbMailTo.Font, System.Drawing.Brushes.Black,
                                      new RectangleF(xValue, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }            
        }

        /// <summary>
        /// Choosing from either combo box switches the radio button, so Save runs the branch
        /// matching the control the user last clicked.
        /// </summary>
        private void cbMailTo_Click(object sender, System.EventArgs e)
        {
            this.radioNoteToAN.Checked = true;
        }

        private void cbAbrechnungszeitraum_Click(object sender, System.EventArgs e)
        {
            this.radioNoteDienstleister.Checked = true;
        }

        /// <summary>
        /// Close raises FormClosing; since Save has set alreadySaved, CanClose goes straight to
        /// ResetDocuments.
        /// </summary>
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            if (Save())
            {
                this.Close();
                return ;
            }
            else
            {
                return ;
            }
        }



        
        /// <summary>
        /// Returns false only when the user cancels the question. Answering Yes returns the result
        /// of Save directly, so a failed Save keeps the dialog open and ResetDocuments is not
        /// reached on that path; No, or nothing to ask, leads to ResetDocuments and true.
        /// </summary>
        public bool CanClose()
        {
            if (!alreadySaved)
            {
                if ((!string.IsNullOrEmpty(textBoxMessage.Text)) || m_DocumentChangesMade)
                {
                    DialogResult dlgRes = MessageBoxEx.Show(null, Properties.Resources.IDS_ADD_NOTE_CHANGES_QUESTION, Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (dlgRes == DialogResult.Cancel)
                    {
                        return false;
                    }

                    if (dlgRes == DialogResult.Yes)
                    {
                        return Save();
                    }
                }
            }

            ResetDocuments();

            return true;
        }

        /// <summary>
        /// Returns true without a message when there is neither text nor a file, but in that case
        /// DialogResult is not set to OK. Returns false with a warning when the checked branch
        /// lacks a period or a recipient e-mail.
        /// </summary>
        private bool Save()
        {
            if ((m_Files.Count <= 0) && (string.IsNullOrEmpty(textBoxMessage.Text)))
            {
                return true;
            }

            // Note an Dienstleister
            if (radioNoteDienstleister.Checked)
            {
                if (!(cbAbrechnungszeitraum.SelectedItem is PeriodenSelect))
                {
                    MessageBoxEx.Show("Sie haben keine Periode ausgewählt!", Properties.Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The change object is kept in the field, so a second Save updates the same object
                // instead of creating another.
                if(_currentChange == null)
                {
                    _currentChange = new ShortNoteChange(this.textBoxMessage.Text);
                }
                else
                {
                    _currentChange.Message = this.textBoxMessage.Text;
                }

                if(currentEmployee != null)
                {
                    _currentChange.EmployeeID = currentEmployee.ID;
                }

                // The whole file list is added to the change here, in the current order of
                // m_Files.
                _currentChange.AddDocuments(m_Files, false);
                

                Lohn24.Instance.AddChange(_currentChange);
            }

            // Note an AN
            if (radioNoteToAN.Checked)
            {
                // Briefumschlag
                Employee empl = cbMailTo.SelectedItem as Employee;
                if (empl == null || string.IsNullOrEmpty(empl.BusinessEMail))
                {
                    MessageBoxEx.Show("Der Arbeitnehmer hat keine Firmen E-Mail hinterlegt. Der E-Mail Versand ist daher nicht möglich.", "E-Mail versand", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                MAPI mail = new MAPI();
                mail.AddRecipientTo(empl.BusinessEMail);

                foreach (string file in m_Files)
                {
                    // The employee gets readable copies of the encrypted temp files.
                    mail.AddAttachment(Util.DeCryptFileToTempFile(file));
                }

                // The subject names the logged-in user; the popup call hands the text to the mail
                // client rather than sending directly.
                mail.SendMailPopup("Lohn24 Notiz von " + Lohn24.Instance.CurrentUser.Name, this.textBoxMessage.Text);
            }

            alreadySaved = true; // Stops asking if nothig has changes

            DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// Function-key shortcuts: F7 import, F8 scan, F9 send, each by clicking the matching
        /// button so the same handlers run.
        /// </summary>
        public void KeyDownParent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F7)
            {
                buttonImport.PerformClick();
            }
            if (e.KeyCode == Keys.F8)
            {
                buttonScan.PerformClick();
            }
            if (e.KeyCode == Keys.F9)
            {
                buttonSave.PerformClick();
            }

        }


        /// <summary>
        /// Example: a count of 1 shows "1" and "Dokument"; 0 leaves the icon text empty and shows
        /// "Dokumente".
        /// </summary>
        void AktNoteDialog_DocumentCountChanged(object sender, EventArgs<int> e)
        {
            string documentsText = e.Value == 1 ? "Dokument" : "Dokumente";

            labelDocumentsIcon.Text = e.Value > 0 ? e.Value.ToString() : "";
            labelDocText.Text = documentsText;
        }

        private void buttonScan_Click(object sender, System.EventArgs e)
        {
            ScanFiles();
        }

        /// <summary>
        /// The file dialog allows multiple selection, so all chosen paths are imported in one pass.
        /// </summary>
        private void buttonImport_Click(object sender, System.EventArgs e)
        {
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            ImportFiles(openFileDialog.FileNames);
        }

        private void labelDocumentsIcon_Click(object sender, System.EventArgs e)
        {
            ShowDocuments();
        }

        protected void ShowDocuments()
        {
            if (m_Files.Count == 0)
            {
                return;
            }

            Lohn24.Instance.ShowDocuments(m_Files.ToArray());
        }

        /// <summary>
        /// A path imported before prompts the user: No stops the whole loop and skips the remaining
        /// files, Yes imports it again. Files refused by IsFileImportAllowed are skipped quietly.
        /// The count event fires once after the loop, even if nothing was added.
        /// </summary>
        protected void ImportFiles(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                if (m_ImportedOriginalFiles.Contains(file))
                {
                    if (MessageBoxEx.Show(this, string.Format(Properties.Resources.IDS_FILE_ALREADY_IMPORTED, file), Properties.Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                    {
                        break;
                    }
                }

                if (!Lohn24.Instance.IsFileImportAllowed(file))
                {
                    continue;
                }

                m_ImportedOriginalFiles.Add(file);

                string newFile = Util.EnCryptFileToTempFile(file);

                m_Files.Add(newFile);
                m_ImportedFiles.Add(newFile);

                m_DocumentChangesMade = true;
            }

            if (DocumentCountChanged != null)
            {
                DocumentCountChanged(this, new EventArgs<int>(m_Files.Count));
            }
        }

        /// <summary>
        /// The scanner output is encrypted into a temp copy and the raw scan is deleted right
        /// after. Scans are not recorded in the imported lists, so duplicate checks apply only to
        /// imported files.
        /// </summary>
        protected void ScanFiles()
        {
            ScanDialog dialog = new ScanDialog();

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            foreach (string scannedFile in dialog.ScannedFiles)
            {
                string newFile = Util.EnCryptFileToTempFile(scannedFile);
                Util.DeleteFile(scannedFile, true);

                m_Files.Add(newFile);

                m_DocumentChangesMade = true;
            }

            if (DocumentCountChanged != null)
            {
                DocumentCountChanged(this, new EventArgs<int>(m_Files.Count));
            }
        }

        /// <summary>
        /// Adds the files of an existing change without marking document changes, so loading alone
        /// does not trigger the close question.
        /// </summary>
        protected void LoadChangeDocuments(Change change)
        {
            m_Files.AddRange(change.DocumentFiles);

            if (DocumentCountChanged != null)
            {
                DocumentCountChanged(this, new EventArgs<int>(m_Files.Count));
            }
        }

        /// <summary>
        /// Deletes the temp copies under the application temp path, empties all three lists and
        /// reports a count of zero.
        /// </summary>
        protected void ResetDocuments()
        {
            Util.DeleteFiles(m_Files, Lohn24.GetTempPath(), true);
            m_Files.Clear();
            m_ImportedFiles.Clear();
            m_ImportedOriginalFiles.Clear();
            m_DocumentChangesMade = false;

            if (DocumentCountChanged != null)
            {
                DocumentCountChanged(this, new EventArgs<int>(0));
            }
        }

        /// <summary>
        /// Moves the document one place up by removing it and inserting it at index − 1; the bounds
        /// check requires an index of at least 1.
        /// </summary>
        private void Lohn24_DocumentMovedPrevious(object sender, EventArgs<string> e)
        {
            int index = m_Files.IndexOf(e.Value);

            if (Util.Assert(index > 0 && index < m_Files.Count))
            {
                return;
            }

            m_Files.RemoveAt(index);
            m_Files.Insert(index - 1, e.Value);

            m_DocumentChangesMade = true;
        }

        /// <summary>
        /// Mirror of the move up: the index must leave a later element to swap with.
        /// </summary>
        private void Lohn24_DocumentMovedNext(object sender, EventArgs<string> e)
        {
            int index = m_Files.IndexOf(e.Value);

            if (Util.Assert(index >= 0 && index < m_Files.Count - 1))
            {
                return;
            }

            m_Files.RemoveAt(index);
            m_Files.Insert(index + 1, e.Value);

            m_DocumentChangesMade = true;
        }

        /// <summary>
        /// Removes the document from the list and, when it was imported, the same index from both
        /// import lists so a re-import of the original path no longer asks. The flag tells the
        /// sender to leave the file on disk.
        /// </summary>
        private void Lohn24_DocumentDeleted(object sender, FileDeleteEventArg e)
        {
            int index = m_Files.IndexOf(e.File);

            if (Util.Assert(index >= 0))
            {
                return;
            }

            m_Files.RemoveAt(index);

            if (m_ImportedFiles.Contains(e.File))
            {
                index = m_ImportedFiles.IndexOf(e.File);

                m_ImportedFiles.RemoveAt(index);
                m_ImportedOriginalFiles.RemoveAt(index);
            }

            e.DontDeleteFileFromDisk = true;
            m_DocumentChangesMade = true;

            if (DocumentCountChanged != null)
            {
                DocumentCountChanged(this, new EventArgs<int>(m_Files.Count));
            }
        }


        #region "Drag And Drop"

        /// <summary>
        /// Dropped files go through the same checks and encryption as files chosen with
        /// Importieren.
        /// </summary>
        private void AktNoteDialog_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileDropped = (string[])e.Data.GetData(DataFormats.FileDrop);
            this.ImportFiles(fileDropped);
        }

        private void AktNoteDialog_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; other data leaves the effect unchanged, so nothing is
            // dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.All;
            }
        }

        #endregion


        /// <summary>
        /// The application is a shared instance, so handlers added here are removed again in
        /// FormClosed; removal with a new delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void AktNoteDialog_Load(object sender, System.EventArgs e)
        {
            // Subscribe to events.
            Lohn24.Instance.DocumentDeleted += new Delegates.FileDeleteEventHandler(Lohn24_DocumentDeleted);
            Lohn24.Instance.DocumentMovedNext += new Delegates.FileEventHandler(Lohn24_DocumentMovedNext);
            Lohn24.Instance.DocumentMovedPrevious += new Delegates.FileEventHandler(Lohn24_DocumentMovedPrevious);
        }

        private void AktNoteDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Lohn24.Instance.DocumentDeleted -= new Delegates.FileDeleteEventHandler(Lohn24_DocumentDeleted);
            Lohn24.Instance.DocumentMovedNext -= new Delegates.FileEventHandler(Lohn24_DocumentMovedNext);
            Lohn24.Instance.DocumentMovedPrevious -= new Delegates.FileEventHandler(Lohn24_DocumentMovedPrevious);
        }

        /// <summary>
        /// Cancelling here keeps the dialog open whenever the user chose Cancel or Save failed.
        /// </summary>
        private void AktNoteDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanClose())
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Mirrors the drawing rule for the selected item: gray text when the employee has no
        /// business e-mail. With no selection the color is left unchanged.
        /// </summary>
        private void cbMailTo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(cbMailTo.SelectedIndex >= 0)
            {
                Employee mailEmpl = cbMailTo.Items[cbMailTo.SelectedIndex] as Employee;
                if(string.IsNullOrEmpty(mailEmpl.BusinessEMail))
                {
                    this.cbMailTo.ForeColor = Color.Gray;
                }
                else
                {
                    this.cbMailTo.ForeColor = Color.Black;
                }
            }
        }
    }
}
