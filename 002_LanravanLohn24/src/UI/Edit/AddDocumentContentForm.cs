/*
 * m_Files holds every document shown for the change, in order; m_ImportedFiles and
 * m_ImportedOriginalFiles hold the encrypted copies made by import and their source paths at
 * matching indexes. Import, scan and load fill m_Files, and the delete and move events of the
 * Lohn24 instance edit it while the form is open. A round ends either with
 * SaveDocumentsToChangeAndReset, which hands the list to the change, or with ResetDocuments, which
 * deletes the temp files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// Content form that gathers documents (imported or scanned, each kept as an encrypted temp
	/// copy) and hands them to a change when it is saved. The document code follows AktNoteDialog.
	/// </summary>
	public class AddDocumentContentForm : ContentForm
	{
		private readonly List<string> m_Files = new List<string>();
		private readonly List<string> m_ImportedFiles = new List<string>();
		private readonly List<string> m_ImportedOriginalFiles = new List<string>();

		/// <summary>
		/// Set by import, scan, move and delete; saving passes documents to the change only when it
		/// is set.
		/// </summary>
		protected bool m_DocumentChangesMade;

		protected event EventHandler<EventArgs<int>> DocumentCountChanged;

		public AddDocumentContentForm()
		{
			Load += AddDocumentContentForm_Load;
			FormClosed += AddDocumentContentForm_FormClosed;
		}

		protected int DocumentCount
		{
			get { return m_Files.Count; }
		}

		protected void ShowDocuments()
		{
			if (m_Files.Count == 0)
			{
				return;
			}

			Lohn24.Instance.ShowDocuments(m_Files.ToArray());
		}

		protected void ImportFiles(IEnumerable<string> files)
		{
			foreach (string file in files)
			{
				// A file already imported in this round asks whether to go on: No stops the whole
				// loop, and Yes imports it a second time.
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

				// The source path and its encrypted copy are appended together, so both imported
				// lists share indexes for the delete handler.
				m_ImportedOriginalFiles.Add(file);

				string newFile = Util.EnCryptFileToTempFile(file);

				m_Files.Add(newFile);
				m_ImportedFiles.Add(newFile);

				m_DocumentChangesMade = true;
			}

			RaiseDocumentCountChanged();
		}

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
				// The scanner's plain file is deleted once its encrypted copy exists. Scanned
				// files never enter the imported lists, so the duplicate check does not cover
				// them.
				Util.DeleteFile(scannedFile, true);

				m_Files.Add(newFile);

				m_DocumentChangesMade = true;
			}

			RaiseDocumentCountChanged();
		}

		/// <summary>
		/// Shows the change's stored documents; loading alone is no document change.
		/// </summary>
		protected void LoadChangeDocuments(Change change)
		{
			if (change.DocumentFiles != null)
			{
				m_Files.AddRange(change.DocumentFiles);
			}

			RaiseDocumentCountChanged();
		}

		/// <summary>
		/// Makes the gathered documents the change's documents (it stores its own copies) and
		/// empties the list.
		/// </summary>
		protected void SaveDocumentsToChangeAndReset(Change change)
		{
			if (m_DocumentChangesMade)
			{
				// A copy of the list is passed, since m_Files is cleared right after.
				change.AddDocuments(new List<string>(m_Files), false);
			}

			m_Files.Clear();
			m_ImportedFiles.Clear();
			m_ImportedOriginalFiles.Clear();
			m_DocumentChangesMade = false;

			RaiseDocumentCountChanged();
		}

		protected void ResetDocuments()
		{
			// Unlike saving, this discards: the listed files are deleted through Util.DeleteFiles
			// with the Lohn24 temp path before the lists are emptied.
			Util.DeleteFiles(m_Files, Lohn24.GetTempPath(), true);
			m_Files.Clear();
			m_ImportedFiles.Clear();
			m_ImportedOriginalFiles.Clear();
			m_DocumentChangesMade = false;

			RaiseDocumentCountChanged();
		}

		private void RaiseDocumentCountChanged()
		{
			if (DocumentCountChanged != null)
			{
				DocumentCountChanged(this, new EventArgs<int>(m_Files.Count));
			}
		}

		private void Lohn24_DocumentMovedPrevious(object sender, EventArgs<string> e)
		{
			int index = m_Files.IndexOf(e.Value);
			// Index 0 cannot move up, and -1 means the file is not held here. For example, of
			// three files the one at 2 moves to 1.
			if (index <= 0)
			{
				return;
			}

			m_Files.RemoveAt(index);
			m_Files.Insert(index - 1, e.Value);
			m_DocumentChangesMade = true;
		}

		private void Lohn24_DocumentMovedNext(object sender, EventArgs<string> e)
		{
			int index = m_Files.IndexOf(e.Value);
			if (index < 0 || index >= m_Files.Count - 1)
			{
				return;
			}

			m_Files.RemoveAt(index);
			m_Files.Insert(index + 1, e.Value);
			m_DocumentChangesMade = true;
		}

		private void Lohn24_DocumentDeleted(object sender, FileDeleteEventArg e)
		{
			int index = m_Files.IndexOf(e.File);
			if (index < 0)
			{
				return;
			}

			m_Files.RemoveAt(index);

			// The imported lists are trimmed at the same index, so a deleted file does not block a
			// later re-import of its source.
			if (m_ImportedFiles.Contains(e.File))
			{
				index = m_ImportedFiles.IndexOf(e.File);
				m_ImportedFiles.RemoveAt(index);
				m_ImportedOriginalFiles.RemoveAt(index);
			}

			// The flag is set only for files this form holds; files it does not hold return
			// earlier and leave it untouched.
			e.DontDeleteFileFromDisk = true;
			m_DocumentChangesMade = true;

			RaiseDocumentCountChanged();
		}

		private void AddDocumentContentForm_Load(object sender, System.EventArgs e)
		{
			// Detached again on FormClosed so the Lohn24 instance stops calling into a closed
			// form.
			Lohn24.Instance.DocumentDeleted += Lohn24_DocumentDeleted;
			Lohn24.Instance.DocumentMovedNext += Lohn24_DocumentMovedNext;
			Lohn24.Instance.DocumentMovedPrevious += Lohn24_DocumentMovedPrevious;
		}

		private void AddDocumentContentForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Lohn24.Instance.DocumentDeleted -= Lohn24_DocumentDeleted;
			Lohn24.Instance.DocumentMovedNext -= Lohn24_DocumentMovedNext;
			Lohn24.Instance.DocumentMovedPrevious -= Lohn24_DocumentMovedPrevious;
		}
	}
}
