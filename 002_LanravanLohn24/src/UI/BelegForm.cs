/*
 * Shows a list of document files one at a time, either in a PDF viewer control or in a zoomable
 * picture box, and lets the user page, zoom, rotate, reorder, delete, export, print and mail them.
 * ShowDocuments fills m_Files and sets CurrentPageNumber, whose setter clamps the index and calls
 * ShowCurrentDocument. That is the one place that decrypts the current file, picks the viewer and
 * re-enables the toolbar buttons that fit it. Stored files are encrypted, so viewing, rotating,
 * exporting and mailing all go through the Util decrypt and encrypt helpers and temp files, and
 * m_strLastFile tracks the decrypted PDF copy so it can be deleted later. Deletions come back
 * through the application-wide DocumentDeleted event, and keys are routed into the same button
 * handlers by ProcessKeyPreview and ProcessKeyUp.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using Lanravan.Lohn24.Delegates;
using DATACPDF;
using System.Runtime.InteropServices;
using Lanravan.Lohn24.Properties;
using System.Windows.Forms.VisualStyles;
using Lanravan.Lohn24.EventArgs;
using Lanravan.UI;


namespace Lanravan.Lohn24.UI
{
	using EventArgs = System.EventArgs;

	/// <summary>
	/// Ansicht eines Bildes (evtl. mehrseitig)
	/// </summary>
	public class BelegForm : ContentForm
	{
		#region integrierte Klassen (MSG)
		#region class: MSG
		/// <summary>
		/// Mirrors the Win32 MSG layout so PeekMessage can fill it; the fields are only written by
		/// that call and never read here.
		/// </summary>
		private struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public int pt_x;
			public int pt_y;
		}
		#endregion class: MSG
		#endregion integrierte Klassen
		#region DllImport
		/// <summary>
		/// Used only by RemovePendingMessages, with PM_REMOVE, to drain queued messages of one kind
		/// for this window.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hwnd, int msgMin, int msgMax, int remove);
		#endregion DllImport

		#region Fenstermeldungen
		/// <summary>
		/// Win32 message codes: ProcessKeyPreview leaves the character messages to the base class
		/// and skips the key-down messages, so its shortcuts fire on the other key messages.
		/// </summary>
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_CHAR = 0x0102;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSCHAR = 0x0106;
		private const int WM_IME_CHAR = 0x0286;
		/// <summary>
		/// PeekMessage flag that takes the found message out of the queue instead of only looking
		/// at it.
		/// </summary>
		private const int PM_REMOVE = 1;
		#endregion Fenstermeldungen

		#region public property: CurrentPageNumber
		/// <summary>
		/// Schaltet die Bilddatei um.
		/// Die übergebene Zahl entspricht Dateinamendord im übergebenen Array.
		/// Wenn sie negativ ist, wird die Datei 0, bei einem zu grossen Wert wird die letzte Datei geöffnet.
		/// </summary>
		public int CurrentPageNumber
		{
			get
			{
				return m_CurrentPageNumber;
			}
			// Clamps before storing: with 3 files, -1 becomes 0 and 5 becomes 2; with no files
			// every value becomes 0. It redisplays even when the number is unchanged, so assigning
			// the current value is how a redraw is forced.
			set
			{
				// prüfen, ob die Nummer gewühlt werden darf bzw ob die Datei existiert
				if (value < 0 || m_Files == null || m_Files.Length == 0)
					value = 0;
				else
					if (value > m_Files.Length - 1)
						value = m_Files.Length - 1;
				m_CurrentPageNumber = value;
				ShowCurrentDocument();
			}
		}
		#endregion public property: CurrentPageNumber

		#region public property: AllowMoveAndDelete
		/// <summary>
		/// erlaubt es Seiten zu verschieben - und zu löschen
		/// </summary>
		public bool AllowMoveAndDelete
		{
			get
			{
				return m_AllowMoveAndDelete;
			}
			set
			{
				m_AllowMoveAndDelete = value;
			}
		}
		#endregion public property: AllowMoveAndDelete

		#region public property: Note
		/// <summary>
		/// Holds the note text shown in the middle table row under the viewer; the setter also
		/// sizes that row.
		/// </summary>
		public string Note
		{
			get
			{
				return m_Note;
			}
			set
			{
				m_Note = value;
				// ImageIndex 2 is the notes-off state set by BelegForm_Load and buttonNote_Click,
				// so the row collapses to 0 even when a note exists; m_Note is still kept so
				// switching notes on can show it.
				if (string.IsNullOrEmpty(m_Note) || buttonNote.ImageIndex == 2)
				{
					textBoxNote.Visible = false;
					tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(textBoxNote)].Height = 0;
				}
				else
				{
					textBoxNote.Text = m_Note;
					textBoxNote.Visible = true;
					// der erste Aufruf von PreferedHeight erzwingt das Layout des Panels, d.h. die Hoehe wird zu 20
					if (textBoxNote.Height == 1)
					{
						tableLayoutPanel1.PerformLayout();
						//Hintergrund (graue Zeilen)wird zerstört
						textBoxNote.Height = 1000;		
					}
					//Anzahl der Zeilen und damit die Höhe anpassen
					int iNeededHeight = (Util.GetCountOfTextBoxLines(textBoxNote)+1)*(textBoxNote.PreferredHeight -textBoxNote.Margin.Vertical)-1;
					RowStyle rowStyle = tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(textBoxNote)];
					// Capped at half the table height, e.g. 463 gives 231; when the cap cuts the
					// needed height, the vertical scrollbar is switched on so the rest stays
					// reachable.
					rowStyle.Height = Math.Min(
						iNeededHeight,
						tableLayoutPanel1.Height/2);
					textBoxNote.ScrollBars = rowStyle.Height < iNeededHeight ? ScrollBars.Vertical : ScrollBars.None;
				}
			}
		}
		#endregion public property: Note

		#region private fields
		/// <summary>
		/// Set after the missing-viewer warning has been shown, so paging through several PDFs
		/// warns only once per form.
		/// </summary>
		private bool m_AcrobatErrorShown;
		/// <summary>
		/// Zero-based index into m_Files, kept in range by the CurrentPageNumber setter.
		/// </summary>
		private int m_CurrentPageNumber;
		/// <summary>
		/// Paths in display order; swapped in place by the move buttons and replaced by a shorter
		/// array on deletion. Null or empty means nothing to show.
		/// </summary>
		private string[] m_Files;
		/// <summary>
		/// Number of pages handled by printDocument_PrintPage in the current job; reset in
		/// buttonPrint_Click and also used as the index into m_Files while printing.
		/// </summary>
		private int m_PrinterPageCounter = 0;
		/// <summary>
		/// When false, ShowCurrentDocument leaves the move and delete buttons disabled.
		/// </summary>
		private bool m_AllowMoveAndDelete = true;
		private string m_Note;
		/// <summary>
		/// Wrapper that creates and drives the PDF viewer; pdfControl is the control it returns,
		/// placed in panel1.
		/// </summary>
		private DATACPDFClass pdfObject;
		private Control pdfControl;
		/// <summary>
		/// Decrypted temp copy currently loaded in the PDF viewer; it is deleted, only if its path
		/// contains "decrypt", before the next copy is loaded and in Dispose.
		/// </summary>
		private string m_strLastFile = null;
		#endregion private fields

		#region Steuerelemente
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelUnknownFormat;
		private System.Drawing.Printing.PrintDocument printDocument;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.PrintDialog printDialog;
		private Lanravan.UI.Controls.ZoomPicBox pictureBox;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton buttonZoomMinus;
		private System.Windows.Forms.ToolStripButton buttonZoomFit;
		private System.Windows.Forms.ToolStripButton buttonZoomPlus;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton buttonFirst;
		private System.Windows.Forms.ToolStripButton buttonPrevious;
		private System.Windows.Forms.ToolStripTextBox editCount;
		private System.Windows.Forms.ToolStripButton buttonNext;
		private System.Windows.Forms.ToolStripButton buttonLast;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton buttonTurnLeft;
		private System.Windows.Forms.ToolStripButton buttonTurn;
		private System.Windows.Forms.ToolStripButton buttonTurnRight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton buttonMovePrevious;
		private System.Windows.Forms.ToolStripButton buttonMoveNext;
		private System.Windows.Forms.ToolStripButton buttonDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton buttonSave;
		private System.Windows.Forms.ToolStripButton buttonPrint;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripButton buttonFullscreen;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.ImageList imageList;
		private Lanravan.UI.Controls.BorderlessTextBox textBoxNote;
		private System.Windows.Forms.ToolStripButton buttonNote;
		private System.Windows.Forms.ToolStripButton buttonSend;
		#endregion Steuerelemente

		#region Konstruktoren
		/// <summary>
		/// Builds the designer controls, then tries to create the PDF viewer and put it into panel1
		/// before the print settings, buttons and note row are prepared.
		/// </summary>
		public BelegForm()
		{
			InitializeComponent();
			try
			{
				pdfObject = new DATACPDFClass();
				// The first attempt takes the viewer kind from the UseAlternativePDF computer
				// option; if it yields no control, the retry below passes true, and any failure of
				// the retry is swallowed so the null check decides.
				pdfObject.CreatePDFControl(!Lohn24.ComputerOptions.UseAlternativePDF);
				pdfControl = pdfObject.GetPDFControl();
				//if er nicht erstellt werden konnte
				try
				{
					if (pdfObject == null || pdfControl == null)
					{
						pdfObject = new DATACPDFClass();
						pdfObject.CreatePDFControl(true);
						pdfControl = pdfObject.GetPDFControl();
					}
				}
				catch (Exception)
				{
				}
				// If pdfControl is still null here, the outer handlers report the
				// failure.
				if (pdfControl == null)
					throw new ArgumentNullException("pdfControl");
				panel1.Controls.Add(pdfControl);
			}
			catch (COMException ex) // falls das PDF-Control nicht geladen werden kann
			{
				// COM and missing-file failures are only logged and reported; construction goes on
				// without the PDF viewer in panel1.
				Util.LogException(ex);
				MessageBoxEx.Show("Fehler beim Erzeugen der PDF-Anzeige.", Resources.IDS_ERROR, MessageBoxIcon.Error);
				ResumeLayout(false);
			}
			catch (FileNotFoundException ex)
			{
				Util.LogException(ex);
				MessageBoxEx.Show("Fehler beim Erzeugen der PDF-Anzeige.", Resources.IDS_ERROR, MessageBoxIcon.Error);
				ResumeLayout(false);
			}
			catch (TypeInitializationException ex)
			{
				// A type initialization failure ends construction with IgnoreException after the
				// message.
				Util.LogException(ex);
				MessageBoxEx.Show("Fehler beim Erzeugen der PDF-Anzeige.", Resources.IDS_ERROR, MessageBoxIcon.Error);
				throw new IgnoreException();
			}
			catch (Exception ex)
			{
				// Any other failure, including the ArgumentNullException thrown above when no
				// control exists, is logged, shown and rethrown, so the form is not created.
				Util.Log.WriteMessage("Fehler beim Erzeugen von PDF-Anzeige.");
				Util.LogException(ex);
				MessageBoxEx.Show(this, "Es ist ein Fehler beim Erzeugen der PDF-Anzeige aufgetreten.", "PDF-Anzeige nicht aktiv", MessageBoxIcon.Error);
				throw ex;
			}

			//Printdokument initialisieren
			try
			{
				// PaperSize takes hundredths of an inch, so 827 x 1169 is 8.27 x 11.69 inches, A4,
				// printed with zero margins.
				printDocument.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
				printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
			}
			catch(Exception ex)
			{
				Util.Log.WriteMessage("Fehler beim Festlegen von pringDocument.");
				Util.LogException(ex, true);
			}

			// Buttons etc. deaktivieren und leeren
			DisableButtons();

			//initialize notes
			try
			{
				// The note row stays collapsed until the Note setter is given text.
				textBoxNote.Visible = false;
				tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(textBoxNote)].Height = 0;
			}
			catch (Exception ex)
			{
				Util.Log.WriteMessage("Fehler beim Festlegen von textBoxNote.");
				Util.LogException(ex, true);
			}

			// sich selbst aus der Anzeige entfernen, wenn Dateien gelöscht werden
			Lohn24.Instance.DocumentDeleted += new FileDeleteEventHandler(Lohn24_DocumentDeleted);
		}


		#endregion Konstruktoren

		// -----------------------------------
		# region Ereignisbehandler / Methoden
		/// <summary>
		/// Die Datei CurrentPageNumber anzeigen.
		/// </summary>
		private void ShowCurrentDocument()
		{
			// Starts from a blank state: buttons off, counter text updated, old picture disposed
			// and the PDF viewer emptied by loading null, with errors ignored. The branches below
			// turn back on only what suits the file type.
			DisableButtons();
			ResetCountTextBox();
			DisposePictureBoxPicture();
			try
			{
				pdfObject.LoadPDFDocument((string)null);
			}
			catch (Exception)
			{
			}
			// With nothing to show, an empty picture box fills the panel and every button except
			// the always-available ones stays off.
			if (m_Files == null || m_Files.Length == 0)
			{
				pdfControl.Visible = false;
				labelUnknownFormat.Visible = false;
				labelError.Visible = false;
				pictureBox.Visible = true;
			}
			else
			{
				// Util.Assert is used here as returning true when its condition fails, in which
				// case the index falls back to the first file.
				if (Util.Assert(m_CurrentPageNumber >= 0 && m_CurrentPageNumber < m_Files.Length))
					m_CurrentPageNumber = 0;

				buttonSave.Enabled = true;
				string strFile = m_Files[m_CurrentPageNumber];
				string smallWriteFile = null;
				Stream fileStream = null;
				try
				{
					// Names ending in ".pdf" or ".pdf.dat", in any case, go to the PDF viewer;
					// everything else is tried as an image.
					if (strFile.ToLower().EndsWith(".pdf") || strFile.ToLower().EndsWith(".pdf.dat"))
					{
						// Datei prüfen
						if (!File.Exists(strFile))
						{
							throw new FileNotFoundException("File not found", strFile);
						}
						// Opening for write and closing at once checks for a lock: a sharing
						// conflict raises IOException and ends in the "already opened" handler. A
						// read-only file raises UnauthorizedAccessException, which is ignored so
						// it can still be viewed.
						try
						{
							smallWriteFile = strFile;
							using (FileStream f = File.OpenWrite(smallWriteFile))
							{

							}
						}
						catch (UnauthorizedAccessException) { }

						// From here strFile names the decrypted temp copy, not the stored file.
						strFile = Util.DeCryptFileToTempFile(strFile);

						//jeder neue Aufruf von LoadPDFDocument im Beleg-Control löscht die letzte temp-Datei -> Fehlermeldung
						// bild-Datei anzeigen
						try
						{
							// The previous temp copy is deleted before the new one is loaded, and
							// only if its path contains "decrypt". Load failures are swallowed, so
							// the viewer is still made visible.
							if (!string.IsNullOrWhiteSpace(m_strLastFile))
							{
								if (m_strLastFile.Contains("decrypt"))
								{
									Util.DeleteFile(m_strLastFile, true);
								}
								m_strLastFile = null;
							}
							m_strLastFile = strFile;
							pdfObject.LoadPDFDocument(strFile);
						}
						catch (Exception)
						{
						}
						pdfControl.Visible = true;
						labelUnknownFormat.Visible = false;
						labelError.Visible = false;
						pictureBox.Visible = false;
						//Wenn ein Pdf angezeigt wird den Zoom usw ermöglichen
						if (pdfObject.IsAdobePDFControl.HasValue && !pdfObject.IsAdobePDFControl.Value)
						{
							buttonZoomMinus.Enabled = true;
							buttonZoomFit.Enabled = true;
							buttonZoomPlus.Enabled = true;
							buttonTurn.Enabled = true;
							buttonTurnLeft.Enabled = true;
							buttonTurnRight.Enabled = true;
						}
					}
					else
					{
						// Zoom is reset to fit before the new picture arrives, so an earlier zoom
						// level does not carry over.
						pictureBox.ZoomToFit();

						// bild-Datei anzeigen
						fileStream = Util.DeCryptFileToStream(strFile);
						pictureBox.Picture = Image.FromStream(fileStream);
						fileStream.Close();
						pdfControl.Visible = false;
						labelUnknownFormat.Visible = false;
						labelError.Visible = false;
						pictureBox.Visible = true;
						buttonZoomMinus.Enabled = true;
						buttonZoomFit.Enabled = true;
						buttonZoomPlus.Enabled = true;
						buttonTurnLeft.Enabled = true;
						buttonTurn.Enabled = true;
						buttonTurnRight.Enabled = true;
					}
					buttonSave.Enabled = true;
					buttonPrint.Enabled = true;
					buttonSend.Enabled = true;
				}
				catch (ArgumentException)
				{
					// The unknown-format label is clickable; labelUnknownFormat_Click opens a
					// decrypted copy in the file's default program.
					DisposePictureBoxPicture();
					pdfControl.Visible = false;
					labelUnknownFormat.Visible = true;
					labelError.Visible = false;
					pictureBox.Visible = false;
				}
				catch (FileNotFoundException)
				{
					// A PDF path that exists but cannot be shown is treated as a missing viewer,
					// with a one-time warning. Otherwise the file is missing and saving is
					// disabled, since there is nothing to export.
					DisposePictureBoxPicture();
					pdfControl.Visible = false;
					labelUnknownFormat.Visible = false;
					pictureBox.Visible = false;
					labelError.Visible = true;
					//wenn es eine Datei gab, das pdf aber keine anzeige ist, dann muss der Client nachinstalliert werden
					if ((File.Exists(strFile)) && (strFile.ToLower().EndsWith(".pdf") || strFile.ToLower().EndsWith(".pdf.dat")))
					{
						labelError.Text = Resources.IDS_NO_ACROBAT;
						if (!m_AcrobatErrorShown)
						{
							MessageBoxEx.Show(this, Resources.IDS_NO_ACROBAT, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							m_AcrobatErrorShown = true;
						}
					}
					else
					{
						labelError.Text = Resources.IDS_FILE_NOT_FOUND;
						buttonSave.Enabled = false;
					}
				}
				catch (DirectoryNotFoundException)
				{
					// A missing folder is treated like a missing file.
					DisposePictureBoxPicture();
					pdfControl.Visible = false;
					labelUnknownFormat.Visible = false;
					pictureBox.Visible = false;
					labelError.Visible = true;
					labelError.Text = Resources.IDS_FILE_NOT_FOUND;
					buttonSave.Enabled = false;
				}
				catch (IOException) // Datei zum Schreiben / Loeschen gesperrt
				{
					// Reached for IOExceptions other than the two not-found kinds above; those
					// derive from IOException and must stay before this handler or they would be
					// reported as "already opened".
					DisposePictureBoxPicture();
					pdfControl.Visible = false;
					labelUnknownFormat.Visible = false;
					pictureBox.Visible = false;
					labelError.Visible = true;
					labelError.Text = Resources.IDS_FILE_ALREADY_OPENED;
					MessageBoxEx.Show(this, Resources.IDS_FILE_ALREADY_OPENED, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				catch (COMException) // Fehler im PDF-Control
				{
					// Errors raised by the viewer control are reported as a missing viewer, with
					// the same one-time warning.
					DisposePictureBoxPicture();
					pdfControl.Visible = false;
					labelUnknownFormat.Visible = false;
					pictureBox.Visible = false;
					labelError.Visible = true;
					labelError.Text = Resources.IDS_NO_ACROBAT;
					if (!m_AcrobatErrorShown)
					{
						MessageBoxEx.Show(this, Resources.IDS_NO_ACROBAT, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						m_AcrobatErrorShown = true;
					}
				}
				finally
				{
					// Closing an already closed stream again does no harm; this covers the paths
					// where an exception skipped the close above.
					if (fileStream != null)
						fileStream.Close();
				}
				// Runs after handled errors too, so the user can move past a broken file. Example:
				// with 3 files at index 2, First and Previous are on, while Next and Last are off
				// because 3 > 3 is false.
				buttonPrevious.Enabled = m_CurrentPageNumber > 0;
				buttonFirst.Enabled = m_CurrentPageNumber > 0;
				buttonNext.Enabled = m_Files.Length > m_CurrentPageNumber + 1;
				buttonLast.Enabled = m_Files.Length > m_CurrentPageNumber + 1;
				// The move buttons follow the same bounds; Delete is on for any page while editing
				// is allowed.
				if (m_AllowMoveAndDelete)
				{
					buttonMovePrevious.Enabled = m_CurrentPageNumber > 0;
					buttonMoveNext.Enabled = m_Files.Length > m_CurrentPageNumber + 1;
					buttonDelete.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Gibt die von der PictureBox belegten Ressourcen frei.
		/// </summary>
		private void DisposePictureBoxPicture()
		{
			// Disposing before clearing releases the image's resources right away instead of at
			// garbage collection.
			if (pictureBox.Picture != null)
			{
				pictureBox.Picture.Dispose();
				pictureBox.Picture = null;
			}
		}

		/// <summary>
		/// deaktiviert die Navigations-Buttons
		/// </summary>
		private void DisableButtons()
		{
			// buttonFullscreen and buttonNote are not listed, so they stay usable in every state.
			editCount.Enabled = false;
			buttonZoomMinus.Enabled = false;
			buttonZoomFit.Enabled = false;
			buttonZoomPlus.Enabled = false;
			buttonFirst.Enabled = false;
			buttonPrevious.Enabled = false;
			buttonNext.Enabled = false;
			buttonLast.Enabled = false;
			buttonTurnLeft.Enabled = false;
			buttonTurn.Enabled = false;
			buttonTurnRight.Enabled = false;
			buttonMovePrevious.Enabled = false;
			buttonMoveNext.Enabled = false;
			buttonDelete.Enabled = false;
			buttonSave.Enabled = false;
			buttonPrint.Enabled = false;
			buttonSend.Enabled = false;
		}

		/// <summary>
		/// Aktualisiert die Texbox, die die aktuelle Seitennummer angeigt
		/// </summary>
		private void ResetCountTextBox()
		{
			// Index 1 of 4 files shows "2/4"; editCount_Enter clears it so typing replaces it.
			if (m_Files == null || m_Files.Length == 0)
			{
				editCount.Text = "";
				editCount.Enabled = false;
			}
			else
			{
				editCount.Text = (m_CurrentPageNumber + 1).ToString() + "/" + m_Files.Length.ToString();
				editCount.Enabled = true;
			}
		}

		/// <summary>
		/// Rotates the current page and writes the result back over the stored file, encrypted
		/// again, so the turn is permanent.
		/// </summary>
		private void RotateAndSaveImage(RotateFlipType rotateFlipType)
		{
			// Returns when Util.Assert reports the index as out of range, or when there are no
			// files.
			if (Util.Assert(m_Files != null && m_Files.Length > m_CurrentPageNumber) || m_Files == null)
				return;

			string strFile = m_Files[m_CurrentPageNumber];
            // The PDF route is taken only when the viewer with IsAdobePDFControl false is visible
            // in panel1; everything else is handled as a picture in the picture box.
            if (
					pdfControl.Visible == true && 
					panel1.Controls.Contains(pdfControl) && 
					pdfObject.IsAdobePDFControl.HasValue && 
					!pdfObject.IsAdobePDFControl.Value
                )
			{
				try
				{
					// Rotate270 (left) maps to 270, Rotate180 to 180, and any other value to 90.
					int angle = rotateFlipType == RotateFlipType.Rotate270FlipNone ? 270 : (rotateFlipType == RotateFlipType.Rotate180FlipNone ? 180 : 90);
					string tmpFile = strFile + "~";
					// The source is m_strLastFile, the decrypted copy being shown, since the
					// stored file is encrypted; the result goes next to the stored file with "~"
					// appended.
					DATACPDFClass.RotatePDF(m_strLastFile, tmpFile, angle);
					//encrypt the file
					string encryptedName = Util.EnCryptFileToTempFile(tmpFile);
					// An IOException while replacing leaves the stored file as it was, so the
					// reload below shows the old content.
					try
					{
						Util.DeleteFile(tmpFile, true);
						Util.MoveOverwriteFile(encryptedName, strFile);
					}
					catch (IOException) { }	//In diesem Fall wurde die Datei nicht ersetzt wird das PDF mit dem alten Inhalt angezeigt
					//und die neue (gedrehte) Variante wird gelöscht
					string strTmpDec = Util.DeCryptFileToTempFile(strFile);
					// The stored file is decrypted again and loaded, and the previous temp copy is
					// deleted the same way as in ShowCurrentDocument.
					if (!string.IsNullOrWhiteSpace(m_strLastFile))
					{
						if (m_strLastFile.Contains("decrypt"))
						{
							Util.DeleteFile(m_strLastFile, true);
						}
						m_strLastFile = null;
					}
					m_strLastFile = strTmpDec;
					pdfObject.LoadPDFDocument(strTmpDec);
				}
				catch (Exception ex)
				{
					// Any failure is logged and reported; the stored file changes only if the move
					// above had already succeeded.
					Util.LogException(ex, false);
					MessageBoxEx.Show(this, "Das PDF-Dokument kann nicht gedreht werden.\nDer Fehler wurde protokolliert.", "Drehen nicht möglich!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

			}
			else
			{
				string strOriginalExt = Util.GetOriginalExtension(strFile);
				ImageCodecInfo imageCodecInfo = null;

				// Suche nach dem passenden Encoder
				foreach (ImageCodecInfo codecInfo in ImageCodecInfo.GetImageEncoders())
				{
					// Example: an original extension ".jpg" looks for "*.JPG" in each encoder's
					// extension list, and the first encoder that contains it is used. With no
					// match, a warning is shown and nothing is changed.
					if (codecInfo.FilenameExtension.Contains("*" + strOriginalExt.ToUpper()))
					{
						imageCodecInfo = codecInfo;
						break;
					}
				}
				if (imageCodecInfo == null)
				{
					MessageBoxEx.Show(this, Resources.IDS_NO_ENCODER_FOUND, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				// libgdiplus (Mono) frees twice the data of a 24-bit picture it has drawn when turning
				// it: a copy of the shown picture is turned and shown instead
				Image shown = pictureBox.Picture;
				Image turned = new Bitmap(shown);
				turned.RotateFlip(rotateFlipType);
				pictureBox.Picture = turned;
				// The old picture is disposed only after the turned copy has been assigned, so the
				// picture box never holds a disposed image.
				shown.Dispose();

				//Bestimmen der Encoderparameter
				EncoderParameters encoderParameters;

				// JPEG is re-encoded at quality 80 and TIFF with compression value 2; every other
				// format uses the encoder defaults through null parameters.
				if (imageCodecInfo.MimeType.Equals("image/jpeg"))
				{
					encoderParameters = new EncoderParameters(1);
					EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 80L);
					encoderParameters.Param[0] = encoderParameter;
				}
				else if (imageCodecInfo.MimeType.Equals("image/tiff"))
				{
					encoderParameters = new EncoderParameters(1);
					EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)2);
					encoderParameters.Param[0] = encoderParameter;
				}
				else
					encoderParameters = null;

				// through a stream: libgdiplus opens a file name itself, without Mono's path mapping
				using (FileStream stream = File.Create(strFile + "~"))
					pictureBox.Picture.Save(stream, imageCodecInfo, encoderParameters);
				// Same sequence as the PDF route: write "~", encrypt to a temp file, delete "~",
				// then move the encrypted file over the stored one.
				string encryptedName = Util.EnCryptFileToTempFile(strFile + "~");
				Util.DeleteFile(strFile + "~", true);
				Util.MoveOverwriteFile(encryptedName, strFile);
				// Repaints so the turned picture shows at once.
				pictureBox.Refresh();
			}
		}

		/// <summary>
		/// Übergibt die anzuzeigenden Dokumente (verschieben und löschen erlaubt)
		/// </summary>
		/// <param name="files">Array von zu zeigenden Dateien</param>
		public void ShowDocuments(string[] files)
		{
			// Editing (move and delete) is allowed by default.
			ShowDocuments(files, true);
		}

		/// <summary>
		/// Übergibt den anzuzeigenden Dokumente
		/// </summary>
		/// <param name="files">Array von zu zeigenden Dateien</param>
		/// <param name="editable"></param>
		public void ShowDocuments(string[] files, bool editable)
		{
			try
			{
				// Row 2 holds the toolbar and is given its 29-pixel height each time documents are
				// shown.
				toolStrip.Visible = true;
				tableLayoutPanel1.RowStyles[2].Height = 29;

				// An entry is kept only if it is non-empty and exists, taking a false Util.Assert
				// result as passed; e.g. an empty name or a missing path is dropped. The result is
				// a new array, so reordering here never changes the caller's array.
				List<string> existingFiles = new List<string>(files != null ? files.Length : 0);
				if (files != null)
				{
					foreach (string file in files)
					{
						if (Util.Assert(!string.IsNullOrEmpty(file), "empty file name in files: " + (files == null ? null : files.ToString())) == false
							&& Util.Assert(File.Exists(file), "not existing file name (" + file + ") in files: " + (files == null ? null : files.ToString())) == false)
						{
							existingFiles.Add(file);
						}
					}
				}
				m_Files = existingFiles.ToArray();

				m_AllowMoveAndDelete = editable;

				// Clears any note left over from earlier documents.
				Note = null;

				// Aktuelle Seite auf die Erste stellen und Datei anzeigen
				CurrentPageNumber = 0;
			}
			catch (FileNotFoundException first)
			{
				// A FileNotFoundException here is logged and answered with
				// InstallCrystalReportsDialog instead of being passed on.
				Util.LogException(first);
				InstallCrystalReportsDialog message = new InstallCrystalReportsDialog();
				message.ShowDialog();
			}
			catch (Exception e)
			{
				// fremde Exception nachreichen
				throw e;
			}
		}

		/// <summary>
		/// übergibt den anzuzeigenden Bericht
		/// </summary>
		/// <param name="reportDocument">Zeiger auf den Crystalbericht</param>
		public void ShowCrystalReportsDocument(CrystalDecisions.CrystalReports.Engine.ReportDocument reportDocument)
		{
		}
		#region Overrides
		/// <summary>
		/// Ob sich das Fenster schließen läst
		/// </summary>
		/// <returns></returns>
		public override bool CanClose()
		{
			// immer möglich
			return true;
		}
		#endregion Overrides

		#region Control Events
		/// <summary>
		/// Applies user options: tooltips per ShowTooltips and the note button state, where 1 means
		/// shown and 2 hidden. With no Parent the form is its own top-level window, so it becomes
		/// sizable and maximized and the fullscreen button closes it.
		/// </summary>
		private void BelegForm_Load(object sender, EventArgs e)
		{
			foreach (var item in this.toolStrip.Items)
			{
				((ToolStripItem)item).AutoToolTip = Lohn24.UserOptions.ShowTooltips;
			}
			this.toolStrip.ImageList = this.imageList;
			this.buttonNote.ImageIndex = Lohn24.UserOptions.ShowDocumentNote ? 1 : 2;
			this.buttonNote.Text = this.buttonNote.ImageIndex == 1 ? "Notizen ausblenden" : "Notizen einblenden (falls vorhanden)";
			this.labelUnknownFormat.Dock = DockStyle.Fill;
			this.labelError.Dock = DockStyle.Fill;
			this.pictureBox.Dock = DockStyle.Fill;
			this.pdfControl.Dock = DockStyle.Fill;
			if(this.Parent == null)
			{
				this.FormBorderStyle = FormBorderStyle.Sizable;
				this.ControlBox = true;
				this.buttonFullscreen.Text = "Vollbildansicht schließen";
			}
			

			this.WindowState = this.Parent==null ? FormWindowState.Maximized : FormWindowState.Normal;
		}

		private void buttonZoomMinus_Click(object sender, EventArgs e)
		{
			// PDFs zoom through pdfObject only with the viewer whose IsAdobePDFControl is false.
			// Pictures halve their zoom only while the PDF viewer is hidden, so with the other
			// viewer nothing happens.
			if (pdfControl.Visible == true && panel1.Controls.Contains(pdfControl) && pdfObject.IsAdobePDFControl.HasValue && !pdfObject.IsAdobePDFControl.Value)
				pdfObject.ZoomOut();
			else
			{
				if (pdfControl.Visible == false)
					pictureBox.Zoom /= 2;
			}
		}

		private void buttonZoomFit_Click(object sender, EventArgs e)
		{
			// Same choice as zooming out, fitting the page to the window.
			if (pdfControl.Visible == true && panel1.Controls.Contains(pdfControl) && pdfObject.IsAdobePDFControl.HasValue && !pdfObject.IsAdobePDFControl.Value)
				pdfObject.ZoomFit();
			else
			{
				if (pdfControl.Visible == false)
					pictureBox.ZoomToFit();
			}
		}

		private void buttonZoomPlus_Click(object sender, EventArgs e)
		{
			// Same choice as zooming out, doubling the picture zoom instead.
			if (pdfControl.Visible == true && panel1.Controls.Contains(pdfControl) && pdfObject.IsAdobePDFControl.HasValue && !pdfObject.IsAdobePDFControl.Value)
				pdfObject.ZoomIn();
			else
			{
				if (pdfControl.Visible == false)
					pictureBox.Zoom *= 2;
			}
		}

		/// <summary>
		/// A top-level form closes; an embedded one opens a maximized copy with the same files and
		/// edit flag. Prints there are re-raised with this form as sender, and deletions reach both
		/// forms through DocumentDeleted.
		/// </summary>
		private void buttonFullscreen_Click(object sender, EventArgs e)
		{
			if (this.Parent == null)
			{
				this.Close();
			}
			else
			{
				BelegForm form = new BelegForm();
				form.DocumentPrinted += (s, a) => DocumentPrinted?.Invoke(this, a);
				form.ShowDocuments(m_Files, m_AllowMoveAndDelete);
				form.Show();
				form.WindowState = FormWindowState.Maximized;
			}
		}

		private void buttonFirst_Click(object sender, EventArgs e)
		{
			// The setter clamps, so Previous on the first page and Next on the last only redisplay
			// the same page.
			CurrentPageNumber = 0;
		}

		private void buttonPrevious_Click(object sender, EventArgs e)
		{
			--CurrentPageNumber;
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			++CurrentPageNumber;
		}

		private void buttonLast_Click(object sender, EventArgs e)
		{
			// Without files this shows the empty state through index 0.
			CurrentPageNumber = m_Files == null ? 0 : m_Files.Length - 1;
		}

		private void buttonTurnLeft_Click(object sender, EventArgs e)
		{
			// Left is 270 degrees clockwise; Right is 90.
			RotateAndSaveImage(RotateFlipType.Rotate270FlipNone);
		}

		private void buttonTurn_Click(object sender, EventArgs e)
		{
			RotateAndSaveImage(RotateFlipType.Rotate180FlipNone);
		}

		private void buttonTurnRight_Click(object sender, EventArgs e)
		{
			RotateAndSaveImage(RotateFlipType.Rotate90FlipNone);
		}

		/// <summary>
		/// Carries the path of the page being moved, raised before the swap.
		/// </summary>
		public event FileEventHandler DocumentMovedNext;

		public event FileEventHandler DocumentMovedPrevious;

		/// <summary>
		/// Raised with the current page's path after printing was started, whether or not the print
		/// succeeded.
		/// </summary>
		public event FileEventHandler DocumentPrinted;

		/// <summary>
		/// Re-raised from FormClosed with the same arguments.
		/// </summary>
		public event FormClosedEventHandler ClosedDocumentView;

		/// <summary>
		/// Datei nach hinten verschieben
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonMovePrevious_Click(object sender, EventArgs e)
		{
			// Example: [A,B,C] at index 1 becomes [B,A,C], and index 0 stays on B; on the first
			// page, Util.Assert reports the failure and nothing happens.
			if (Util.Assert(m_CurrentPageNumber > 0))
				return;

			if (DocumentMovedPrevious != null)
				DocumentMovedPrevious(this, new EventArgs<string>(m_Files[m_CurrentPageNumber]));

			string strTemp = m_Files[m_CurrentPageNumber - 1];
			string strCurrentFile = m_Files[m_CurrentPageNumber];

			m_Files[m_CurrentPageNumber] = strTemp;
			m_Files[m_CurrentPageNumber - 1] = strCurrentFile;
			CurrentPageNumber--;
		}

		/// <summary>
		/// Datei nach vorne verschieben
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonMoveNext_Click(object sender, EventArgs e)
		{
			// Mirror of buttonMovePrevious_Click: [A,B,C] at index 1 becomes [A,C,B], with B shown
			// at index 2.
			if (Util.Assert(m_CurrentPageNumber < m_Files.Length - 1))
				return;

			if (DocumentMovedNext != null)
				DocumentMovedNext(this, new EventArgs<string>(m_Files[m_CurrentPageNumber]));

			string strTemp = m_Files[m_CurrentPageNumber + 1];
			string strCurrentFile = m_Files[m_CurrentPageNumber];

			m_Files[m_CurrentPageNumber] = strTemp;
			m_Files[m_CurrentPageNumber + 1] = strCurrentFile;
			CurrentPageNumber++;
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// Only asks and calls DeleteDocument; m_Files is shortened in Lohn24_DocumentDeleted
			// once the application raises DocumentDeleted.
			if (MessageBoxEx.Show(this, Resources.IDS_DELETE_DOCUMENT_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				Lohn24.Instance.DeleteDocument(m_Files[m_CurrentPageNumber]);
		}

		private void Lohn24_DocumentDeleted(object sender, FileDeleteEventArg e)
		{
			// Handles deletions from any source, and ignores files that are not in this form's
			// list.
			if (e != null && e.File != null && m_Files != null && Array.IndexOf(m_Files, e.File) >= 0)
			{
				#region Datei aus Liste entfernen
				// Every entry except the deleted path is copied into an array one shorter, keeping
				// the order.
				string[] m_FilesNew = new string[m_Files.Length - 1];
				int m_FilesNewIndex = 0;
				for (int i = 0; i < m_Files.Length; i++)
				{
					if (m_Files[i] != e.File)
					{
						m_FilesNew[m_FilesNewIndex] = m_Files[i];
						m_FilesNewIndex++;
					}
				}
				m_Files = m_FilesNew;
				#endregion
				// Example: 4 files at index 2 become 3 files at index 1. At index 0 the index
				// stays 0, and the reassignment redraws the page that moved up.
				if (m_Files.Length == 0)
				{
					if (this.Parent == null)
					{
						this.Close();
					}
					else
					{
						// An embedded form stays open and shows the empty state.
						m_CurrentPageNumber = 0;
						m_Files = null;
						ShowCurrentDocument();
					}
				}
				else if (m_CurrentPageNumber == 0)
					CurrentPageNumber = 0;
				else
					CurrentPageNumber--;
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			if (m_Files == null || m_Files.Length == 0)
				return;
			// A single file is saved directly; with more files, Yes saves all, No saves only the
			// current one and Cancel stops.
			bool saveCurrentFileOnly = m_Files.Length == 1;
			if (m_Files.Length > 1)
			{
				DialogResult result = MessageBoxEx.Show(Resources.IDS_SAVE_ALL_OR_CURRENT_FILE, Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
					return;

				if (result == DialogResult.No)
					saveCurrentFileOnly = true;
			}
			#region Ermittlung des Fileext
			string strFileName = m_Files[m_CurrentPageNumber];
			string strFileExt = Util.GetOriginalExtension(strFileName);
			// The dialog is limited to the stored file's original extension, e.g. ".pdf" gives the
			// filter "*.pdf|*.pdf" and DefaultExt "pdf"; an empty extension gives an empty
			// default.
			saveFileDialog.FileName = "*" + strFileExt;
			saveFileDialog.Filter = "*" + strFileExt + "|*" + strFileExt;
			saveFileDialog.DefaultExt = strFileExt.Length > 0 ? strFileExt.Substring(1) : "";
			#endregion
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				if (saveCurrentFileOnly)
				{
					// The decrypted temp copy is what gets written to the chosen path.
					strFileName = Util.DeCryptFileToTempFile(strFileName);
					Util.CopyOverwriteFile(strFileName, saveFileDialog.FileName);
				}
				else
				{
					int iCounter = 1;
					foreach (string strSourceFileName in m_Files)
					{
						string strDestFileName = saveFileDialog.FileName;
						#region Zähler im Dateinamen anhängen und testen
						strFileExt = Util.GetOriginalExtension(strSourceFileName);
						// The chosen name is used as a base: "Beleg.pdf" yields "Beleg_001.pdf",
						// "Beleg_002.jpg" and so on, each with its own original extension. The
						// counter advances for skipped files too, so numbers match positions.
						strDestFileName = Path.GetDirectoryName(strDestFileName) + "\\" + Path.GetFileNameWithoutExtension(strDestFileName) + "_" + iCounter++.ToString("000") + strFileExt;
						if (File.Exists(strDestFileName))
						{
							// If the target exists, Cancel stops the remaining files, No skips
							// this one and Yes overwrites it.
							DialogResult result = MessageBoxEx.Show(string.Format(Resources.IDS_FILE_ALREADY_EXISTS, strDestFileName), Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
							if (result == DialogResult.Cancel)
								return;

							if (result == DialogResult.No)
								continue;
						}
						#endregion

						strFileName = Util.DeCryptFileToTempFile(strSourceFileName);
						Util.CopyOverwriteFile(strFileName, strDestFileName); ;
					}
				}
			}
		}

		private void buttonPrint_Click(object sender, EventArgs e)
		{
			// A visible PDF viewer prints on its own, and DocumentPrinted is raised right away.
			if (pdfControl.Visible == true)
			{
				pdfObject.PrintPDFDocument();
                if (DocumentPrinted != null)
                {
                    DocumentPrinted(this, new EventArgs<string>(m_Files[m_CurrentPageNumber]));
                }
            }
			else
			{
				// For pictures the dialog starts at all pages 1 to the file count and the page
				// counter is reset. BeginInvoke queues ShowPrintDialog to run after this click
				// handler has returned.
				if (pictureBox.Visible == true && m_Files != null && m_Files.Length > 0)
				{
					printDialog.AllowSomePages = true;
					printDialog.AllowCurrentPage = true;
					printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
					printDocument.PrinterSettings.MaximumPage = m_Files.Length;
					printDocument.PrinterSettings.MinimumPage = 1;
					printDialog.PrinterSettings.FromPage = 1;
					printDialog.PrinterSettings.ToPage = printDocument.PrinterSettings.MaximumPage;
					m_PrinterPageCounter = 0;
					ShowPrintDialogDelegate showPrintDialogDelegate = new ShowPrintDialogDelegate(ShowPrintDialog);
					this.BeginInvoke(showPrintDialogDelegate);
				}
			}

		}

		/// <summary>
		/// Delegate, der den Druckdialog anzeigt.
		/// </summary>
		private delegate void ShowPrintDialogDelegate();

		/// <summary>
		/// Funktion, die den Dialog anzeigt und das Drucken einleitet
		/// </summary>
		private void ShowPrintDialog()
		{
			// Cancel stops here. An exception from the dialog is logged, but printing is still
			// tried with the current settings, and DocumentPrinted follows whatever Print did.
			try
			{
				if (printDialog.ShowDialog() != DialogResult.OK)
					return;
			}
			catch (Exception exc)
			{
				Util.LogException(exc);
				MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Hand);
			}
			try
			{
				printDocument.Print();
			}
			catch (Exception exc)
			{
				Util.LogException(exc);
				MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Hand);
			}
			if (DocumentPrinted != null)
				DocumentPrinted(this, new EventArgs<string>(m_Files[m_CurrentPageNumber]));
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			//  Code zum Ausdruck der Seite
			try
			{
				// Each print page shows one file, chosen by GetFileToPrint.
				Util.PrintFile(e, this.Font, GetFileToPrint());
			}
			catch (Exception)
			{
				// A failed page is reported with its 1-based number, and the counter still
				// advances so the next file follows.
				MessageBoxEx.Show(this, string.Format(Resources.IDS_NO_PRINT_FOR_NON_IMAGE, m_PrinterPageCounter + 1), Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			// Example: AllPages with 3 files asks for more after pages 1 and 2 and stops at 3.
			// CurrentPage matches neither branch and prints one page.
			m_PrinterPageCounter++;

			// Check to see if more pages are to be printed.
			// Zu druckende Seiten evtl. erhöhen
			if (printDocument.PrinterSettings.PrintRange == PrintRange.AllPages && m_PrinterPageCounter < m_Files.Length)
			{
					e.HasMorePages = true;
			}
			else if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages && m_PrinterPageCounter < printDocument.PrinterSettings.ToPage)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Gibt die zu druckende Datei zurück, je nach gewünschen Bereich
		/// </summary>
		/// <returns></returns>
		private string GetFileToPrint()
		{
			// QueryPageSettings and PrintPage both call this for the same page and get the same
			// file, since the counter changes only at the end of PrintPage. For SomePages 2 to 3,
			// a counter of 0 jumps to index 1 once, then PrintPage takes it to 2 (more) and 3
			// (stop).
			if (printDocument.PrinterSettings.PrintRange == PrintRange.CurrentPage)
			{
				return m_Files[m_CurrentPageNumber];
			}
			else
			{
				if (printDocument.PrinterSettings.PrintRange == PrintRange.AllPages)
				{
					return m_Files[m_PrinterPageCounter];
				}
				else if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
				{
					if (m_PrinterPageCounter == 0)
						m_PrinterPageCounter = printDocument.PrinterSettings.FromPage - 1;

					return m_Files[m_PrinterPageCounter];
				}
				else
				{
					Util.Assert(false);
					return "";
				}
			}

		}

		private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Each file's page settings are chosen before its page is printed.
			Util.QueryPageSettings(GetFileToPrint(), e);
		}

		private void editCount_Enter(object sender, EventArgs e)
		{
			// Clears "2/4" so the typed digits form the whole number.
			editCount.Text = "";
		}

		private void editCount_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter commits through the Leave logic, Backspace passes, and any other non-digit
			// beeps and is dropped.
			if (e.KeyChar == '\r')
			{
				editCount_Leave(this, EventArgs.Empty);
				e.Handled = true;
			}
			else if (e.KeyChar == 8)
			{ // BackSpace
				e.Handled = false;
			}
			else if (!Char.IsDigit(e.KeyChar)) // nur die Ziffern erlaubt
			{
				Console.Beep();
				e.Handled = true;
			}
		}

		private void editCount_Leave(object sender, EventArgs e)
		{
			// Empty input restores the "n/m" text without moving.
			if (editCount.Text == "")
			{
				ResetCountTextBox();
				return;
			}
			try
			{
				// Example with 5 files: "3" goes to index 2, "5" or "9" go to index 4, and "0"
				// just restores the text; unparsable text does the same.
				int iNewPage = Convert.ToInt32(editCount.Text);
				if (iNewPage > 0)
				{
					if (m_Files == null || iNewPage >= m_Files.Length)
						CurrentPageNumber = m_Files == null ? 0 : m_Files.Length - 1;
					else
						CurrentPageNumber = iNewPage - 1;
				}
				else
				{
					ResetCountTextBox();
				}
			}
			catch (FormatException)
			{
				ResetCountTextBox();
			}
		}

		private void pictureBox_MouseClick(object sender, MouseEventArgs e)
		{
		}

		private void labelUnknownFormat_Click(object sender, EventArgs e)
		{
			// The copy gets the original extension so the system can choose its default program;
			// start failures are ignored.
			string strFile = m_Files[m_CurrentPageNumber];
			string strOriginalExt = Util.GetOriginalExtension(strFile);
			string strTmpFile = Util.DeCryptFileToTempFile(strFile, strOriginalExt);
			try
			{
				Util.StartProcess(strTmpFile);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Schickt ein ClosedNotesView-Ereignis raus, das anzeigt, dass die Belegeansicht geschlossen wurde. Wichtig, um die Schaltfläche auf entsprechend anzupassen.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BelegForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Passes the close on so listeners can update their own view button.
			if (ClosedDocumentView != null)
			{
				ClosedDocumentView(sender, e);
			}
		}
		#endregion			

		/// <summary>
		/// Verarbeitet Tastatureingaben (außer Zeichenmeldungen) des Fensters.
		/// </summary>
		/// <param name="m"></param>
		/// <returns></returns>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			// Character messages go straight to the base class. For the others a KeyEventArgs is
			// built from the key code plus the current Ctrl, Shift and Alt state, and key-down
			// messages are skipped, so the shortcuts act on other key messages such as key
			// release.
			if (m.Msg != WM_CHAR &&
				m.Msg != WM_SYSCHAR &&
				m.Msg != WM_IME_CHAR)
			{
				KeyEventArgs e = new KeyEventArgs((Keys)((int)(long)m.WParam) | ModifierKeys);
				bool ignoreKeyUp = (m.Msg == WM_SYSKEYDOWN || m.Msg == WM_KEYDOWN);

				if (!ignoreKeyUp)
					this.ProcessKeyUp(e);

				// If a handler asked to suppress the key press, queued character messages of all
				// three kinds are dropped so no text follows.
				if (e.SuppressKeyPress)
				{
					RemovePendingMessages(WM_CHAR, WM_CHAR);
					RemovePendingMessages(WM_SYSCHAR, WM_SYSCHAR);
					RemovePendingMessages(WM_IME_CHAR, WM_IME_CHAR);
				}

				// ProcessKeyUp sets Handled at its end, so most keys stop here. Escape and keys
				// while editCount has focus return early, leave it false and reach the base class.
				if (e.Handled)
				{
					return e.Handled;
				}
			}
			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Removes pending messages in the specified range.
		/// </summary>
		/// <param name="msgMin"></param>
		/// <param name="msgMax"></param>
		private void RemovePendingMessages(int msgMin, int msgMax)
		{
			// Skipped once disposed, because Handle cannot be used on a disposed form; the loop
			// removes matching messages until none are left.
			if (!this.IsDisposed)
			{
				MSG msg = new MSG();
				IntPtr hWnd = Handle;
				HandleRef WindowHandle = new HandleRef(this, hWnd);
				while (PeekMessage(ref msg, WindowHandle, msgMin, msgMax, PM_REMOVE)) ;
			}
		}

		/// <summary>
		/// Verarbeitung der Tasteneingaben - von der Dlg kopiert.
		/// </summary>
		/// <param name="e"></param>
		private void ProcessKeyUp(KeyEventArgs e)
		{
			// Escape closes the form. While the page box has focus, every other key is left to
			// that box.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
				return;
			}
			if (editCount != null && editCount.Focused)
				return;

			// Enter fits, numpad plus and minus zoom, and Print Screen prints. Left and Right
			// page, turn with Shift and move with Ctrl. Shift with Up or Down turns by 180
			// degrees; Home, End, Delete and S match their buttons.
			if (e.KeyCode == Keys.Enter)
			{
				buttonZoomFit_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Add)
			{
				buttonZoomPlus_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Subtract)
			{
				buttonZoomMinus_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Snapshot)
			{
				buttonPrint_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Right)
			{
				if (e.Control)
				{
					// Ctrl+Right on the last page does nothing. The move also needs the button
					// enabled, which reflects AllowMoveAndDelete and the page position.
					if (m_Files != null && m_Files.Length != 0 && m_CurrentPageNumber >= m_Files.Length - 1)
						return;
					if (buttonMoveNext.Enabled)
						buttonMoveNext_Click(this, System.EventArgs.Empty);
				}
				else if (e.Shift)
				{
					buttonTurnRight_Click(this, System.EventArgs.Empty);
				}
				else
				{
					buttonNext_Click(this, System.EventArgs.Empty);
				}
			}
			if (e.KeyCode == Keys.Left)
			{
				if (e.Control)
				{
					if (m_CurrentPageNumber <= 0)
						return;
					if (buttonMovePrevious.Enabled)
						buttonMovePrevious_Click(this, System.EventArgs.Empty);
				}
				else if (e.Shift)
				{
					buttonTurnLeft_Click(this, System.EventArgs.Empty);
				}
				else
				{
					buttonPrevious_Click(this, System.EventArgs.Empty);
				}
			}
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				if (e.Shift)
				{
					buttonTurn_Click(this, System.EventArgs.Empty);
				}
			}
			if (e.KeyCode == Keys.Home)
			{
				buttonFirst_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.End)
			{
				buttonLast_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.Delete)
			{
				if (buttonDelete.Enabled)
					buttonDelete_Click(this, System.EventArgs.Empty);
			}
			if (e.KeyCode == Keys.S)
			{
				buttonSave_Click(this, System.EventArgs.Empty);
			}
			// Digits 1 to 9 jump to that page and 0 jumps to page 10. The value goes through
			// editCount_Leave, so it is clamped: with 4 files, 7 opens page 4.
			if ((((e.KeyCode >= Keys.D0) && (e.KeyCode <= Keys.D9))
				|| ((e.KeyCode >= Keys.NumPad0) && (e.KeyCode <= Keys.NumPad9))))
			{
				int iPageNumber = 0;
				switch (e.KeyCode)
				{
				    case Keys.D0:
					case Keys.NumPad0: iPageNumber = 10; break;
					case Keys.D9:
					case Keys.NumPad9: iPageNumber = 9; break;
					case Keys.D8:
					case Keys.NumPad8: iPageNumber = 8; break;
					case Keys.D7:
					case Keys.NumPad7: iPageNumber = 7; break;
					case Keys.D6:
					case Keys.NumPad6: iPageNumber = 6; break;
					case Keys.D5:
					case Keys.NumPad5: iPageNumber = 5; break;
					case Keys.D4:
					case Keys.NumPad4: iPageNumber = 4; break;
					case Keys.D3:
					case Keys.NumPad3: iPageNumber = 3; break;
					case Keys.D2:
					case Keys.NumPad2: iPageNumber = 2; break;
					case Keys.D1:
					case Keys.NumPad1: iPageNumber = 1; break;
				}
				if (editCount != null)
				{
					editCount.Text = iPageNumber.ToString();
					this.editCount_Leave(this, System.EventArgs.Empty);
				}
			}

			e.Handled = true;
		}

		private void buttonNote_Click(object sender, EventArgs e)
		{
			// Toggles between 1 (notes shown) and 2 (hidden) and saves the choice. Assigning Note
			// to itself reruns the setter to show or collapse the row.
			buttonNote.ImageIndex = (buttonNote.ImageIndex == 1) ? 2 : 1;
			buttonNote.Text = buttonNote.ImageIndex == 1 ? "Notizen ausblenden" : "Notizen einblenden (falls vorhanden)";
			Lohn24.UserOptions.ShowDocumentNote = buttonNote.ImageIndex == 1;
			Lohn24.UserOptions.Save();
			Note = Note;
		}

		/// <summary>
		/// Designer layout: a three-row table with panel1 (row 0, 100%) holding labelError,
		/// pictureBox and labelUnknownFormat, the note box in row 1 and the toolbar in row 2. The
		/// PDF control is added to panel1 by the constructor and docked in BelegForm_Load.
		/// printDialog is bound to printDocument, and imageList entries 1 and 2 are the note
		/// button's on and off images.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelegForm));
			this.labelUnknownFormat = new System.Windows.Forms.Label();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.buttonZoomMinus = new System.Windows.Forms.ToolStripButton();
			this.buttonZoomFit = new System.Windows.Forms.ToolStripButton();
			this.buttonZoomPlus = new System.Windows.Forms.ToolStripButton();
			this.buttonFullscreen = new System.Windows.Forms.ToolStripButton();
			this.buttonNote = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonFirst = new System.Windows.Forms.ToolStripButton();
			this.buttonPrevious = new System.Windows.Forms.ToolStripButton();
			this.editCount = new System.Windows.Forms.ToolStripTextBox();
			this.buttonNext = new System.Windows.Forms.ToolStripButton();
			this.buttonLast = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonTurnLeft = new System.Windows.Forms.ToolStripButton();
			this.buttonTurn = new System.Windows.Forms.ToolStripButton();
			this.buttonTurnRight = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonMovePrevious = new System.Windows.Forms.ToolStripButton();
			this.buttonMoveNext = new System.Windows.Forms.ToolStripButton();
			this.buttonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonSave = new System.Windows.Forms.ToolStripButton();
			this.buttonPrint = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelError = new System.Windows.Forms.Label();
			this.pictureBox = new Lanravan.UI.Controls.ZoomPicBox();
			this.textBoxNote = new Lanravan.UI.Controls.BorderlessTextBox();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonSend = new System.Windows.Forms.ToolStripButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelUnknownFormat
			// 
			this.labelUnknownFormat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.labelUnknownFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelUnknownFormat.ForeColor = System.Drawing.Color.White;
			this.labelUnknownFormat.Location = new System.Drawing.Point(424, 6);
			this.labelUnknownFormat.Name = "labelUnknownFormat";
			this.labelUnknownFormat.Size = new System.Drawing.Size(201, 149);
			this.labelUnknownFormat.TabIndex = 3;
			this.labelUnknownFormat.Text = "Das Dateiformat dieses Dokuments kann nicht in der Vorschau angezeigt werden.\r\n\r\nK" +
				"licken Sie hier, um eine Kopie des Dokuments im Standardprogramm der Datei zu öf" +
				"fnen.";
			this.labelUnknownFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelUnknownFormat.Visible = false;
			this.labelUnknownFormat.Click += new System.EventHandler(this.labelUnknownFormat_Click);
			// 
			// printDocument
			// 
			this.printDocument.DocumentName = "LANVITRA Lohn";
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			this.printDocument.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument_QueryPageSettings);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.toolStrip, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.textBoxNote, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(640, 463);
			this.tableLayoutPanel1.TabIndex = 2;
			// 
			// toolStrip
			// 
			this.toolStrip.AllowMerge = false;
			this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(116)))), ((int)(((byte)(138)))));
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonZoomMinus,
            this.buttonZoomFit,
            this.buttonZoomPlus,
            this.buttonFullscreen,
            this.buttonNote,
            this.toolStripSeparator1,
            this.buttonFirst,
            this.buttonPrevious,
            this.editCount,
            this.buttonNext,
            this.buttonLast,
            this.toolStripSeparator2,
            this.buttonTurnLeft,
            this.buttonTurn,
            this.buttonTurnRight,
            this.toolStripSeparator3,
            this.buttonMovePrevious,
            this.buttonMoveNext,
            this.toolStripSeparator4,
            this.buttonDelete,
            this.buttonSend,
            this.buttonSave,
            this.buttonPrint});
			this.toolStrip.Location = new System.Drawing.Point(0, 438);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(640, 25);
			this.toolStrip.TabIndex = 3;
			this.toolStrip.Text = "toolStrip";
			// 
			// buttonZoomMinus
			// 
			this.buttonZoomMinus.AutoToolTip = false;
			this.buttonZoomMinus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonZoomMinus.DoubleClickEnabled = true;
			this.buttonZoomMinus.Image = ((System.Drawing.Image)(resources.GetObject("buttonZoomMinus.Image")));
			this.buttonZoomMinus.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonZoomMinus.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonZoomMinus.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonZoomMinus.Name = "buttonZoomMinus";
			this.buttonZoomMinus.Size = new System.Drawing.Size(23, 23);
			this.buttonZoomMinus.Text = "Zoom verkleinern";
			this.buttonZoomMinus.Click += new System.EventHandler(this.buttonZoomMinus_Click);
			// 
			// buttonZoomFit
			// 
			this.buttonZoomFit.AutoToolTip = false;
			this.buttonZoomFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonZoomFit.DoubleClickEnabled = true;
			this.buttonZoomFit.Image = ((System.Drawing.Image)(resources.GetObject("buttonZoomFit.Image")));
			this.buttonZoomFit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonZoomFit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonZoomFit.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonZoomFit.Name = "buttonZoomFit";
			this.buttonZoomFit.Size = new System.Drawing.Size(23, 23);
			this.buttonZoomFit.Text = "Auf Fenstergröße zoomen";
			this.buttonZoomFit.Click += new System.EventHandler(this.buttonZoomFit_Click);
			// 
			// buttonZoomPlus
			// 
			this.buttonZoomPlus.AutoToolTip = false;
			this.buttonZoomPlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonZoomPlus.DoubleClickEnabled = true;
			this.buttonZoomPlus.Image = ((System.Drawing.Image)(resources.GetObject("buttonZoomPlus.Image")));
			this.buttonZoomPlus.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonZoomPlus.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonZoomPlus.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonZoomPlus.Name = "buttonZoomPlus";
			this.buttonZoomPlus.Size = new System.Drawing.Size(23, 23);
			this.buttonZoomPlus.Text = "Zoom vergrößern";
			this.buttonZoomPlus.Click += new System.EventHandler(this.buttonZoomPlus_Click);
			// 
			// buttonFullscreen
			// 
			this.buttonFullscreen.AutoToolTip = false;
			this.buttonFullscreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonFullscreen.DoubleClickEnabled = true;
			this.buttonFullscreen.Image = ((System.Drawing.Image)(resources.GetObject("buttonFullscreen.Image")));
			this.buttonFullscreen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonFullscreen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonFullscreen.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonFullscreen.Name = "buttonFullscreen";
			this.buttonFullscreen.Size = new System.Drawing.Size(23, 23);
			this.buttonFullscreen.Text = "Vollbild";
			this.buttonFullscreen.Click += new System.EventHandler(this.buttonFullscreen_Click);
			// 
			// buttonNote
			// 
			this.buttonNote.AutoToolTip = false;
			this.buttonNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonNote.DoubleClickEnabled = true;
			this.buttonNote.Image = ((System.Drawing.Image)(resources.GetObject("buttonNote.Image")));
			this.buttonNote.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonNote.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonNote.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonNote.Name = "buttonNote";
			this.buttonNote.Size = new System.Drawing.Size(23, 23);
			this.buttonNote.Text = "Notizen ausblenden";
			this.buttonNote.Click += new System.EventHandler(this.buttonNote_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonFirst
			// 
			this.buttonFirst.AutoToolTip = false;
			this.buttonFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonFirst.DoubleClickEnabled = true;
			this.buttonFirst.Image = ((System.Drawing.Image)(resources.GetObject("buttonFirst.Image")));
			this.buttonFirst.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonFirst.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonFirst.Name = "buttonFirst";
			this.buttonFirst.Size = new System.Drawing.Size(23, 23);
			this.buttonFirst.Text = "Zum ersten Dokument springen";
			this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.AutoToolTip = false;
			this.buttonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonPrevious.DoubleClickEnabled = true;
			this.buttonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrevious.Image")));
			this.buttonPrevious.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonPrevious.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.Size = new System.Drawing.Size(23, 23);
			this.buttonPrevious.Text = "zum vorherigen Dokument springen";
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// editCount
			// 
			this.editCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.editCount.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.editCount.Name = "editCount";
			this.editCount.Size = new System.Drawing.Size(52, 23);
			this.editCount.Text = "0/0";
			this.editCount.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.editCount.Enter += new System.EventHandler(this.editCount_Enter);
			this.editCount.Leave += new System.EventHandler(this.editCount_Leave);
			this.editCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.editCount_KeyPress);
			// 
			// buttonNext
			// 
			this.buttonNext.AutoToolTip = false;
			this.buttonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonNext.DoubleClickEnabled = true;
			this.buttonNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonNext.Image")));
			this.buttonNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonNext.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(23, 23);
			this.buttonNext.Text = "zum nächsten Dokument springen";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonLast
			// 
			this.buttonLast.AutoToolTip = false;
			this.buttonLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonLast.DoubleClickEnabled = true;
			this.buttonLast.Image = ((System.Drawing.Image)(resources.GetObject("buttonLast.Image")));
			this.buttonLast.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonLast.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonLast.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonLast.Name = "buttonLast";
			this.buttonLast.Size = new System.Drawing.Size(23, 23);
			this.buttonLast.Text = "zum letzten Dokument springen";
			this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonTurnLeft
			// 
			this.buttonTurnLeft.AutoToolTip = false;
			this.buttonTurnLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonTurnLeft.DoubleClickEnabled = true;
			this.buttonTurnLeft.Image = ((System.Drawing.Image)(resources.GetObject("buttonTurnLeft.Image")));
			this.buttonTurnLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonTurnLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonTurnLeft.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonTurnLeft.Name = "buttonTurnLeft";
			this.buttonTurnLeft.Size = new System.Drawing.Size(23, 23);
			this.buttonTurnLeft.Text = "Dokument um 90° nach links drehen";
			this.buttonTurnLeft.Click += new System.EventHandler(this.buttonTurnLeft_Click);
			// 
			// buttonTurn
			// 
			this.buttonTurn.AutoToolTip = false;
			this.buttonTurn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonTurn.DoubleClickEnabled = true;
			this.buttonTurn.Image = ((System.Drawing.Image)(resources.GetObject("buttonTurn.Image")));
			this.buttonTurn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonTurn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonTurn.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonTurn.Name = "buttonTurn";
			this.buttonTurn.Size = new System.Drawing.Size(23, 23);
			this.buttonTurn.Text = "Dokument um 180° drehen";
			this.buttonTurn.Click += new System.EventHandler(this.buttonTurn_Click);
			// 
			// buttonTurnRight
			// 
			this.buttonTurnRight.AutoToolTip = false;
			this.buttonTurnRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonTurnRight.DoubleClickEnabled = true;
			this.buttonTurnRight.Image = ((System.Drawing.Image)(resources.GetObject("buttonTurnRight.Image")));
			this.buttonTurnRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonTurnRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonTurnRight.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonTurnRight.Name = "buttonTurnRight";
			this.buttonTurnRight.Size = new System.Drawing.Size(23, 23);
			this.buttonTurnRight.Text = "Dokument um 90° nach rechts drehen";
			this.buttonTurnRight.Click += new System.EventHandler(this.buttonTurnRight_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonMovePrevious
			// 
			this.buttonMovePrevious.AutoToolTip = false;
			this.buttonMovePrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonMovePrevious.DoubleClickEnabled = true;
			this.buttonMovePrevious.Image = ((System.Drawing.Image)(resources.GetObject("buttonMovePrevious.Image")));
			this.buttonMovePrevious.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonMovePrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonMovePrevious.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonMovePrevious.Name = "buttonMovePrevious";
			this.buttonMovePrevious.Size = new System.Drawing.Size(23, 23);
			this.buttonMovePrevious.Text = "Dokument eine Position nach vorne verschieben";
			this.buttonMovePrevious.Click += new System.EventHandler(this.buttonMovePrevious_Click);
			// 
			// buttonMoveNext
			// 
			this.buttonMoveNext.AutoToolTip = false;
			this.buttonMoveNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonMoveNext.DoubleClickEnabled = true;
			this.buttonMoveNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonMoveNext.Image")));
			this.buttonMoveNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonMoveNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonMoveNext.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonMoveNext.Name = "buttonMoveNext";
			this.buttonMoveNext.Size = new System.Drawing.Size(23, 23);
			this.buttonMoveNext.Text = "Dokument eine Position nach hinten verschieben";
			this.buttonMoveNext.Click += new System.EventHandler(this.buttonMoveNext_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.AutoToolTip = false;
			this.buttonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonDelete.DoubleClickEnabled = true;
			this.buttonDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonDelete.Image")));
			this.buttonDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonDelete.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(23, 23);
			this.buttonDelete.Text = "Dokument löschen";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonSave
			// 
			this.buttonSave.AutoToolTip = false;
			this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSave.DoubleClickEnabled = true;
			this.buttonSave.Image = ((System.Drawing.Image)(resources.GetObject("buttonSave.Image")));
			this.buttonSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSave.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(23, 23);
			this.buttonSave.Text = "Dokument exportieren";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonPrint
			// 
			this.buttonPrint.AutoToolTip = false;
			this.buttonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonPrint.DoubleClickEnabled = true;
			this.buttonPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint.Image")));
			this.buttonPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.buttonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonPrint.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new System.Drawing.Size(23, 23);
			this.buttonPrint.Text = "Beleg drucken";
			this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.panel1.Controls.Add(this.labelError);
			this.panel1.Controls.Add(this.pictureBox);
			this.panel1.Controls.Add(this.labelUnknownFormat);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(3, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(634, 408);
			this.panel1.TabIndex = 4;
			// 
			// labelError
			// 
			this.labelError.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.labelError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelError.ForeColor = System.Drawing.Color.White;
			this.labelError.Location = new System.Drawing.Point(217, 6);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(201, 149);
			this.labelError.TabIndex = 4;
			this.labelError.Text = "Das Dateiformat dieses Dokuments kann nicht in der Vorschau angezeigt werden.\r\n\r\nK" +
				"licken Sie hier, um eine Kopie des Dokuments im Standardprogramm der Datei zu öf" +
				"fnen.";
			this.labelError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelError.Visible = false;
			// 
			// pictureBox
			// 
			this.pictureBox.AutoScroll = true;
			this.pictureBox.AutoScrollMargin = new System.Drawing.Size(188, 149);
			this.pictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.pictureBox.InterpolMode = System.Drawing.Drawing2D.InterpolationMode.High;
			this.pictureBox.IsLogo = false;
			this.pictureBox.Location = new System.Drawing.Point(14, 6);
			this.pictureBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Picture = null;
			this.pictureBox.Size = new System.Drawing.Size(188, 149);
			this.pictureBox.TabIndex = 2;
			this.pictureBox.Text = "zoomPicBox1";
			this.pictureBox.Zoom = 1;
			this.pictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseClick);
			// 
			// textBoxNote
			// 
			this.textBoxNote.AcceptsReturn = true;
			this.textBoxNote.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(231)))));
			this.textBoxNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxNote.Location = new System.Drawing.Point(3, 417);
			this.textBoxNote.Multiline = true;
			this.textBoxNote.Name = "textBoxNote";
			this.textBoxNote.ReadOnly = true;
			this.textBoxNote.Size = new System.Drawing.Size(634, 14);
			this.textBoxNote.TabIndex = 0;
			this.textBoxNote.TabStop = false;
			// 
			// printDialog
			// 
			this.printDialog.AllowCurrentPage = true;
			this.printDialog.AllowSomePages = true;
			this.printDialog.Document = this.printDocument;
			this.printDialog.UseEXDialog = true;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "buttonFullscreen.Image-CR.png");
			this.imageList.Images.SetKeyName(1, "buttonNote.png");
			this.imageList.Images.SetKeyName(2, "buttonNoteOff.png");
			// 
			// buttonSend
			// 
			this.buttonSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSend.DoubleClickEnabled = true;
			this.buttonSend.Image = ((System.Drawing.Image)(resources.GetObject("buttonSend.Image")));
			this.buttonSend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(23, 22);
			this.buttonSend.Text = "Dokument per E-Mail versenden";
			this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
			// 
			// BelegForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(640, 463);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = false;
			this.Name = "BelegForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dokumenten-Ansicht";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BelegForm_FormClosed);
			this.Load += new System.EventHandler(this.BelegForm_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private void buttonSend_Click(object sender, EventArgs e)
		{

			// Nothing is sent without files.
			if(m_Files == null || m_Files.Length == 0)
				return;

			List<string> selectedDocuments = new List<string>();
			string currentFile = m_Files[this.CurrentPageNumber];
			for (int i = 0; i < m_Files.Length; i++)
			{
				selectedDocuments.Add(m_Files[i]);
			}

			// Same choice as saving: Yes sends all, No only the current page and Cancel stops.
			bool saveCurrentFileOnly = selectedDocuments.Count == 1;
			if (selectedDocuments.Count > 1)
			{
				DialogResult result = MessageBoxEx.Show(this, Resources.IDS_SEND_ALL_OR_CURRENT_FILE, Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (result == DialogResult.Cancel)
					return;

				if (result == DialogResult.No)
					saveCurrentFileOnly = true;
			}

			if (saveCurrentFileOnly)
			{
				selectedDocuments.Clear();
				selectedDocuments.Add(currentFile);
			}

			for (int i = 0; i < selectedDocuments.Count; i++)
			{
				try
				{
					// Example: stored "a.pdf.dat" with original extension ".pdf" is decrypted and
					// copied beside the temp file as "a.pdf". Names not ending in ".dat" keep
					// their full file name with the extension appended.
					string fileName = Path.GetFileName(selectedDocuments[i]);
					string originalExtension = Util.GetOriginalExtension(fileName);
					if(selectedDocuments[i].ToLower().EndsWith(".dat"))
					{
						fileName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(selectedDocuments[i]));// 2x wegen (filename.pdf.dat)
					}
					selectedDocuments[i] = Util.DeCryptFileToTempFile(selectedDocuments[i], originalExtension);
					Util.CopyOverwriteFile(selectedDocuments[i], Path.GetDirectoryName(selectedDocuments[i]) + "\\" + fileName + originalExtension);
					selectedDocuments[i] = Path.GetDirectoryName(selectedDocuments[i]) + "\\" + fileName + originalExtension;
				}
				catch(Exception ex)
				{
					// A failed file is reported and its entry is replaced by an empty string.
					MessageBoxEx.Show(this, Resources.IDS_FILE_COPY_ERROR + ex.Message, Resources.IDS_ERROR, MessageBoxIcon.Error);
					selectedDocuments[i] = "";
				}
			}
			// Every entry in the list is attached, then the mail window is opened with empty
			// recipient and subject arguments.
			var mapimsg = new MAPI();

			foreach (var item in selectedDocuments)
			{
				mapimsg.AddAttachment(item);
			}
			mapimsg.SendMailPopup("", "");
		}
		/// <summary>
		/// LIP-995115 eine ggf nicht gelöschte temporäre Datei muss danach selbst gelöscht werden
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Deletes the last decrypted PDF copy, only if its path contains "decrypt", so it does
			// not outlive the form.
			if (!string.IsNullOrWhiteSpace(m_strLastFile))
			{
				if (m_strLastFile.Contains("decrypt"))
				{
					Util.DeleteFile(m_strLastFile, true);
				}
				m_strLastFile = null;
			}
			//abmelden
			Lohn24.Instance.DocumentDeleted -= new FileDeleteEventHandler(Lohn24_DocumentDeleted);
			// Unsubscribing with a new delegate works because delegates compare by target and
			// method; this removes the handler that the constructor added.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
