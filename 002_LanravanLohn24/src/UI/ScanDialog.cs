/*
 * Collects the settings for one scan and passes them to a native scan library, which writes page
 * images into the temp folder. The dialog then returns the paths of those images in ScannedFiles.
 * The constructors load the controls from Lohn24.ComputerOptions. The Start button, Return or F8
 * then runs CheckForInputErrors, DoScan, GetPageCount to pick the files, and SaveSettings before
 * closing. DoScan and the file collection share the temp path plus the "~scan" prefix, so older
 * files with that prefix are deleted before each scan. m_Scanning stops a second click from
 * starting another scan while one is running.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ICSharpCode.SharpZipLib.Zip;

namespace Lanravan.Lohn24.UI
{
	using EventArgs = System.EventArgs;
	/// <summary>
	/// Scan-Dialog
	/// </summary>
	public class ScanDialog : Dialog
	{
		/// <summary>
		/// Opens the native scanner source selection; buttonSelect_Click does not check its return
		/// value.
		/// </summary>
		[DllImport("LANRAVANScan.dll", EntryPoint="SelectScanSource", CharSet=CharSet.Auto)]
		private static extern int SelectScanSource();
		/// <summary>
		/// Runs the native scan; buttonSave_Click treats a return of exactly 1 as success. Strings
		/// are marshalled as ANSI and the cdecl convention is used, so the argument order and types
		/// must match the native export exactly.
		/// </summary>
		[DllImport("LANRAVANScan.dll", EntryPoint="ScanDocProperty", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
		private static extern int ScanDocProperty(string szFilename, string szPages, int iStartPage, int iFeeder, bool bDuplex, int iColDepth, bool bForceDuplex, bool bUseDefault, int iRes, bool bDisableAutoFeed, int iHideUI, bool bNoMessages, bool bUseInches, bool bUseMultipage, string szModell, float fWidth, float fHeight);

		/// <summary>
		/// Liste der gescannten Dateien
		/// </summary>
		public string[]	ScannedFiles;

		/// <summary>
		/// Scan läuft
		/// </summary>
		bool m_Scanning;

		/// <summary>
		/// Designer container; it stays null unless the designer adds components, which is why
		/// Dispose checks it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
		private Lanravan.UI.Controls.BorderColorPanel borderColorPanel2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkFeeder;
		private System.Windows.Forms.CheckBox checkDuplex;
		private System.Windows.Forms.CheckBox checkSoftware;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Its index (black/white, 256 grey levels, colour) is passed straight to the native call
		/// as colour depth and stored as ScanColorDepth.
		/// </summary>
		private Lanravan.UI.Controls.EnterToTabComboBox comboType;
		/// <summary>
		/// The combo is editable, so the user may type any DPI. CheckForInputErrors must accept it
		/// as an integer before Convert.ToInt32 runs on it in DoScan and SaveSettings.
		/// </summary>
		private Lanravan.UI.Controls.EnterToTabComboBox comboResolution;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Holds a page spec such as "2" or "1+,1": comma-separated counts, with "+" marking a
		/// double-sided sheet. CheckForInputErrors, DoScan and GetPageCount all read it.
		/// </summary>
		private Lanravan.UI.Controls.EnterToTabTextBox editPages;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonSelect;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.CheckBox checkBoxScanMultiPage;

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ScanDialog()
		{
			// Stays false until buttonSave_Click starts a scan.
			m_Scanning = false;

			using (new WaitCursor())
			{
				//
				// Windows Form-Designer Unterstützung
				//
				InitializeComponent();

				//Tooltips zuweisen
				toolTip.SetToolTip(this.buttonSave, Lanravan.Lohn24.Properties.Resources.IDS_SCAN_TOOLTIP);
				toolTip.SetToolTip(this.buttonCancel, Lanravan.Lohn24.Properties.Resources.IDS_CANCEL_TOOLTIP);

				//Standardwerte für Scanvorgang setzen
				comboResolution.Text = Lohn24.ComputerOptions.ScanResolution == 100 ? 150.ToString() : Lohn24.ComputerOptions.ScanResolution.ToString();
				// SelectedIndex throws ArgumentOutOfRangeException for a stored value outside -1
				// to 2.
				comboType.SelectedIndex = Lohn24.ComputerOptions.ScanColorDepth;

				checkFeeder.Checked = Lohn24.ComputerOptions.ScanFeeder;
				checkDuplex.Checked = Lohn24.ComputerOptions.ScanDuplex;
				checkSoftware.Checked = Lohn24.ComputerOptions.ScanSoftware;
				checkBoxScanMultiPage.Checked = Lohn24.ComputerOptions.ScanUseMultipage;

				//Eventhandler zuweisen
				comboResolution.SelectedIndexChanged += new EventHandler(comboResolution_SelectedIndexChanged);

				// The page text is preselected so that typing replaces it.
				editPages.SelectAll();
			}
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public ScanDialog(AbsenceType type)
		{
			m_Scanning = false;

			using (new WaitCursor())
			{
				//
				// Windows Form-Designer Unterstützung
				//
				InitializeComponent();

				// Only the window title depends on the absence type; any other value keeps the
				// designer title.
				switch (type)
				{
					case AbsenceType.Illness:
						this.Text = "Krankmeldung scannen";
						break;
					case AbsenceType.Vacation:
						this.Text = "Urlaubsantrag scannen";
						break;
					default:
						break;
				}

				//Tooltips zuweisen
				toolTip.SetToolTip(this.buttonSave, Lanravan.Lohn24.Properties.Resources.IDS_SCAN_TOOLTIP);
				toolTip.SetToolTip(this.buttonCancel, Lanravan.Lohn24.Properties.Resources.IDS_CANCEL_TOOLTIP);

				//Standardwerte für Scanvorgang setzen
				comboResolution.Text = Lohn24.ComputerOptions.ScanResolution.ToString();
				// Here the stored resolution is shown without the 100-to-150 mapping; the warning
				// handler is again attached only after the defaults are set.
				comboType.SelectedIndex = Lohn24.ComputerOptions.ScanColorDepth;

				checkFeeder.Checked = Lohn24.ComputerOptions.ScanFeeder;
				checkDuplex.Checked = Lohn24.ComputerOptions.ScanDuplex;
				checkSoftware.Checked = Lohn24.ComputerOptions.ScanSoftware;
				checkBoxScanMultiPage.Checked = Lohn24.ComputerOptions.ScanUseMultipage;

				//Eventhandler zuweisen
				comboResolution.SelectedIndexChanged += new EventHandler(comboResolution_SelectedIndexChanged);

				editPages.SelectAll();
			}
		}

		/// <summary>
		/// Scannen
		/// </summary>
		/// <returns></returns>
		private int DoScan()
		{
			// The native side writes files under this prefix; buttonSave_Click then looks for the
			// prefix plus a two-digit index, e.g. ~scan00.png.
			string szFilename = Lohn24.GetTempPath() + "~scan";

			//Temp-Pfad anlegen
			Util.CreateDirectory(Lohn24.GetTempPath());

			//Alle alten Dateien entfernen
			foreach (string szFile in Util.GetFiles(Lohn24.GetTempPath(), "~scan*"))
			{
				//Datei löschen
				Util.DeleteFile(szFile, true);
			}

			//Daten vorbereiten
			string szPages = editPages.Text;

			//Rückgabewert
			int iRet = -1;

			// iRet stays -1 when the native call throws, and buttonSave_Click treats that as
			// failure.
			try
			{
				// The start page is 0, and the feeder flag is passed as 1 or 0. The hide-UI
				// argument is 1 when scanner software is unchecked. Width and height are stored in
				// hundredths, so 2100 becomes 21.0. Convert.ToInt32 on the resolution relies on
				// CheckForInputErrors having passed.
				iRet = ScanDocProperty(szFilename, szPages, 0, checkFeeder.Checked ? 1 : 0, checkDuplex.Checked, comboType.SelectedIndex, Lohn24.ComputerOptions.ScanForceDuplex, Lohn24.ComputerOptions.ScanDefaults, Convert.ToInt32(comboResolution.Text), Lohn24.ComputerOptions.ScanDisableAutoFeed, Convert.ToInt32(!checkSoftware.Checked), Lohn24.ComputerOptions.ScanNoMessages, Lohn24.ComputerOptions.ScanUseInches, checkBoxScanMultiPage.Checked, Lohn24.ComputerOptions.ScannerName, (float)(Lohn24.ComputerOptions.ScanWidth / 100.0), (float)(Lohn24.ComputerOptions.ScanHeight / 100.0));
			}
			catch (DllNotFoundException)
			{
				// When the library is missing, the error is reported and the update download is
				// launched; a failed launch gets its own message.
				Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_SCAN_DLL_NOT_FOUND, Lanravan.Lohn24.Properties.Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Hand);
				//starten wir das Update
				try
				{
					System.Diagnostics.Process.Start("https://download.example/PayrollUpdate.exe");
				}
				catch (Exception)
				{
					Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_SCAN_DLL_NOT_FOUND_START_ERROR, Lanravan.Lohn24.Properties.Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			catch (SEHException)
			{
				// A native exception that surfaces as SEHException is reported, and the scan
				// counts as failed.
				Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_SCAN_ERROR, Lanravan.Lohn24.Properties.Resources.IDS_ERROR, System.Windows.Forms.MessageBoxIcon.Hand);
			}

			return iRet;
		}

		/// <summary>
		/// Überprüft, ob es Eingabefehler gab.
		/// </summary>
		/// <returns>true, wenn Fehler gefunden wurden</returns>
		bool CheckForInputErrors()
		{
			//Seitenzahl Null?
			if (editPages.Text == "0")
			{
				// Each error path shows a message, focuses and selects the bad field, and returns
				// true, so buttonSave_Click stops before scanning.
				Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_ENTER_PAGES, Lanravan.Lohn24.Properties.Resources.IDS_INPUT_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				editPages.Focus();
				editPages.SelectAll();

				return true;
			}
			//Seiteneingabe leer?
			else if (!String.IsNullOrWhiteSpace(editPages.Text))
			{
				//Integer?
				try
				{
					// Removes '+', commas and spaces, so the whole spec must be digits. For
					// example, "1+,1" becomes "11" and parses. An empty field skips this check,
					// and buttonSave_Click later collects every ~scan file.
					string szPageCount = editPages.Text.Replace("+", "").Replace(",", "").Replace(" ", "");
					Convert.ToInt32(szPageCount);
				}
				catch (Exception)
				{
					Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_ENTER_PAGES, Lanravan.Lohn24.Properties.Resources.IDS_INPUT_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					editPages.Focus();
					editPages.SelectAll();

					return true;
				}
			}

			//DPI leer?
			if (comboResolution.Text.Length == 0 || comboResolution.Text == "0")
			{
				// An empty or "0" DPI is rejected; any other text must parse as an int below.
				Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_ENTER_DPI, Lanravan.Lohn24.Properties.Resources.IDS_INPUT_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				comboResolution.Focus();
				comboResolution.SelectAll();
				return true;
			}
			//DPI Integer?
			else
			{
				try
				{
					// Parses only to validate the text; the value is discarded.
					int iDPI = Convert.ToInt32(comboResolution.Text);
				}
				catch (Exception)
				{
					Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_ENTER_DPI, Lanravan.Lohn24.Properties.Resources.IDS_INPUT_ERROR, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					comboResolution.Focus();
					comboResolution.SelectAll();

					return true;
				}
			}

			//Alles ok
			return false;
		}

		/// <summary>
		/// Speichert die Einstellungen für den Scanvorgang.
		/// </summary>
		/// <returns>true, wenn Einstellungen gesichert wurden.</returns>
		bool SaveSettings()
		{
			//Änderungen in den Einstellungen?
			if ((comboResolution.Text != Lohn24.ComputerOptions.ScanResolution.ToString()) ||
				(comboType.SelectedIndex != Lohn24.ComputerOptions.ScanColorDepth) ||
				(checkFeeder.Checked != Lohn24.ComputerOptions.ScanFeeder) ||
				(checkDuplex.Checked != Lohn24.ComputerOptions.ScanDuplex) ||
				(checkSoftware.Checked != Lohn24.ComputerOptions.ScanSoftware) ||
				(checkBoxScanMultiPage.Checked != Lohn24.ComputerOptions.ScanUseMultipage))
			{

				//Rückfrage, ob die Änderungen gespeichert werden sollen.
				DialogResult res = Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_SAVE_SCAN_CHANGES_QUESTION, Lanravan.Lohn24.Properties.Resources.IDS_QUESTION, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);

				//Wurde Abbrechen geklickt?
				if (res == System.Windows.Forms.DialogResult.Cancel)
				{
					// Cancel leaves the settings unsaved and makes buttonSave_Click return without
					// calling Close.
					return false;
				}
				//Soll gespeichert werden?
				else if (res == System.Windows.Forms.DialogResult.Yes)
				{
					//Werte aus den Feldern übernehmen
					Lohn24.ComputerOptions.ScanResolution = Convert.ToInt32(comboResolution.Text);
					// Yes copies all six control values into ComputerOptions. No leaves the
					// options untouched but still returns true.
					Lohn24.ComputerOptions.ScanColorDepth = comboType.SelectedIndex;

					Lohn24.ComputerOptions.ScanFeeder = checkFeeder.Checked;
					Lohn24.ComputerOptions.ScanDuplex = checkDuplex.Checked;
					Lohn24.ComputerOptions.ScanSoftware = checkSoftware.Checked;
					Lohn24.ComputerOptions.ScanUseMultipage = checkBoxScanMultiPage.Checked;
				}
			}

			return true;
		}

		/// <summary>
		/// Gibt die Anzahl der Seiten zurück, die gescannt werden sollen.
		/// </summary>
		/// <returns>Anzahl der Seiten</returns>
		int GetPageCount()
		{
			string szPages = editPages.Text;

			int iPageCount = 0;
			// Empty entries such as those from ",," are dropped, and an empty field yields 0.
			string[] szPageArray = szPages.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string szPage in szPageArray)
			{
				//Seiten verarbeiten
				string szCurrPage = szPage;

				//Doppelseitige Prüfung auf Ende "+"?
				bool bDouble = false;
				// Any '+' in an entry counts that entry twice, so "1+,1" gives 1+1+1 = 3 pages.
				if (szCurrPage.Contains("+"))
				{
					szCurrPage = szCurrPage.Replace("+", "");
					bDouble = true;
				}
				szCurrPage = szCurrPage.Trim();

				// An entry that doesn't parse adds nothing, and the loop carries on with the next
				// entry.
				try
				{
					iPageCount += Convert.ToInt32(szCurrPage);

					//Doppelseitig?
					if (bDouble)
					{
						iPageCount += Convert.ToInt32(szCurrPage);
					}
				}
				catch (Exception)
				{
				}
			}

			return iPageCount;
		}

		/// <summary>
		/// OnKeyDown
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			//Return?
			if (e.KeyCode == Keys.Return)
			{
				// Return and F8 both start the scan. This handler is wired to the form and to each
				// input control, and setting Handled keeps the key from reaching the control.
				buttonSave.PerformClick();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.F8)
			{
				buttonSave.PerformClick();
				e.Handled = true;
			}
		}

		/// <summary>
		/// comboResolution - SelectedIndexChanged
		/// </summary>
		private void comboResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
			//Nicht die erste Eintragung gewählt?
			if (comboResolution.SelectedIndex != 0)
			{
				//Zurücksetzen?
				if (Lanravan.UI.MessageBoxEx.Show(this, Lanravan.Lohn24.Properties.Resources.IDS_HIGH_DPI_WARNING, Lanravan.Lohn24.Properties.Resources.IDS_WARNING, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
				{
					// Declining reverts to 150 DPI, which raises the event again with index 0 and
					// so does nothing. Either way the handler then detaches, so the warning shows
					// at most once per dialog.
					comboResolution.SelectedIndex = 0;
				}

				//Eventhandler entfernen
				comboResolution.SelectedIndexChanged -= new EventHandler(comboResolution_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// buttonSave - Click
		/// </summary>
		private void buttonSave_Click(object sender, EventArgs e)
		{
			//Scanvorgang bereits offen?
			if (m_Scanning)
			{
				//Bereits offener Scanvorgang, wieder zurückspringen
				return;
			}
			//Scan ist jetzt offen setzen
			m_Scanning = true;

			//Eingabendfehler überprüfen
			if (CheckForInputErrors())
			{
				//Fehler, wieder zurückspringen
				m_Scanning = false;
				// m_Scanning is reset on each early return so the user can start again.
				return;
			}

			//Scanvorgang starten
			int iRet = DoScan();

			// DoScan has already returned by this point; the wait cursor covers file collection
			// and saving the settings.
			using (new WaitCursor())
			{
				//Pfade und Filter
				string szFilename = Lohn24.GetTempPath() + "~scan";

				//Wurde korrekt gescannt?
				if (iRet == 1)
				{
					//Dateien auflisten
					int iPageCount = GetPageCount();

					List<string> foundFiles = new List<string>();
					// With a page count of 3, the code expects ~scan00 to ~scan02, preferring .png
					// over .jpg for each index, and skips any index that is missing. With a count
					// of 0, every ~scan* file in the temp folder is taken.
					if (iPageCount > 0)
					{
						for (int i = 0; i < iPageCount; i++)
						{
							//PNG?
							string szFile = String.Format(szFilename + "{0:D2}.png", i);
							if (!File.Exists(szFile))
							{
								szFile = String.Format(szFilename + "{0:D2}.jpg", i);
							}

							//Fundene Datei hinzufügen
							if (File.Exists(szFile))
							{
								foundFiles.Add(szFile);
							}
						}
					}
					else
					{
						foreach (string szFile in Util.GetFiles(Lohn24.GetTempPath(), "~scan*"))
						{
							//Fundene Datei hinzufügen
							foundFiles.Add(szFile);
						}
					}

					//Gescannte Dateien zurückgeben
					ScannedFiles = foundFiles.ToArray();

					//Ende OK
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				else
				{
					//Fehler
					this.DialogResult = System.Windows.Forms.DialogResult.Abort;
				}

				//Settings sichern
				if (!SaveSettings())
				{
					//Fehler, wieder zurückspringen
					m_Scanning = false;
					// The settings question was cancelled, so the guard is reset and Close is
					// skipped.
					return;
				}

				//Schließen
				this.Close();
			}
		}

		/// <summary>
		/// buttonSelect - Click
		/// </summary>
		private void buttonSelect_Click(object sender, EventArgs e)
		{
			// Lets the user pick a scan source before starting; the result is not checked.
			SelectScanSource();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// </summary>
		private void InitializeComponent()
		{
			this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
			this.borderColorPanel2 = new Lanravan.UI.Controls.BorderColorPanel();
			this.checkBoxScanMultiPage = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.checkFeeder = new System.Windows.Forms.CheckBox();
			this.checkDuplex = new System.Windows.Forms.CheckBox();
			this.checkSoftware = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboType = new Lanravan.UI.Controls.EnterToTabComboBox();
			this.comboResolution = new Lanravan.UI.Controls.EnterToTabComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.editPages = new Lanravan.UI.Controls.EnterToTabTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonSelect = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.borderColorPanel1.SuspendLayout();
			this.borderColorPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// borderColorPanel1
			// 
			this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.borderColorPanel1.Controls.Add(this.borderColorPanel2);
			this.borderColorPanel1.Controls.Add(this.label5);
			this.borderColorPanel1.Controls.Add(this.label4);
			this.borderColorPanel1.Controls.Add(this.comboType);
			this.borderColorPanel1.Controls.Add(this.comboResolution);
			this.borderColorPanel1.Controls.Add(this.label3);
			this.borderColorPanel1.Controls.Add(this.label2);
			this.borderColorPanel1.Controls.Add(this.editPages);
			this.borderColorPanel1.Controls.Add(this.label1);
			this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
			this.borderColorPanel1.Name = "borderColorPanel1";
			this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
			this.borderColorPanel1.TabIndex = 14;
			// 
			// borderColorPanel2
			// 
			this.borderColorPanel2.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderColorPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.borderColorPanel2.Controls.Add(this.checkBoxScanMultiPage);
			this.borderColorPanel2.Controls.Add(this.label6);
			this.borderColorPanel2.Controls.Add(this.checkFeeder);
			this.borderColorPanel2.Controls.Add(this.checkDuplex);
			this.borderColorPanel2.Controls.Add(this.checkSoftware);
			this.borderColorPanel2.Location = new System.Drawing.Point(-1, 98);
			this.borderColorPanel2.Name = "borderColorPanel2";
			this.borderColorPanel2.Size = new System.Drawing.Size(511, 100);
			this.borderColorPanel2.TabIndex = 3;
			// 
			// checkBoxScanMultiPage
			// 
			this.checkBoxScanMultiPage.AutoSize = true;
			this.checkBoxScanMultiPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.checkBoxScanMultiPage.Location = new System.Drawing.Point(193, 75);
			this.checkBoxScanMultiPage.Name = "checkBoxScanMultiPage";
			this.checkBoxScanMultiPage.Size = new System.Drawing.Size(204, 19);
			this.checkBoxScanMultiPage.TabIndex = 11;
			this.checkBoxScanMultiPage.Text = "Mehrseiten-Scan beschleunigen";
			this.checkBoxScanMultiPage.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label6.Location = new System.Drawing.Point(5, 26);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(173, 15);
			this.label6.TabIndex = 8;
			this.label6.Text = "Einstellungen für diesen Scan:";
			// 
			// checkFeeder
			// 
			this.checkFeeder.AutoSize = true;
			this.checkFeeder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.checkFeeder.Location = new System.Drawing.Point(193, 25);
			this.checkFeeder.Name = "checkFeeder";
			this.checkFeeder.Size = new System.Drawing.Size(127, 19);
			this.checkFeeder.TabIndex = 4;
			this.checkFeeder.Text = "Einzug verwenden";
			this.checkFeeder.UseVisualStyleBackColor = true;
			this.checkFeeder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// checkDuplex
			// 
			this.checkDuplex.AutoSize = true;
			this.checkDuplex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.checkDuplex.Location = new System.Drawing.Point(386, 25);
			this.checkDuplex.Name = "checkDuplex";
			this.checkDuplex.Size = new System.Drawing.Size(115, 19);
			this.checkDuplex.TabIndex = 5;
			this.checkDuplex.Text = "Duplex scannen";
			this.checkDuplex.UseVisualStyleBackColor = true;
			this.checkDuplex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// checkSoftware
			// 
			this.checkSoftware.AutoSize = true;
			this.checkSoftware.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.checkSoftware.Location = new System.Drawing.Point(193, 50);
			this.checkSoftware.Name = "checkSoftware";
			this.checkSoftware.Size = new System.Drawing.Size(187, 19);
			this.checkSoftware.TabIndex = 6;
			this.checkSoftware.Text = "Scanner-Software verwenden";
			this.checkSoftware.UseVisualStyleBackColor = true;
			this.checkSoftware.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label5.Location = new System.Drawing.Point(189, 44);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 15);
			this.label5.TabIndex = 7;
			this.label5.Text = "(z.B. 2 oder 1+,1)";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label4.Location = new System.Drawing.Point(4, 44);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(50, 15);
			this.label4.TabIndex = 6;
			this.label4.Text = "Seite(n)";
			// 
			// comboType
			// 
			this.comboType.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
			this.comboType.BorderColor = System.Drawing.Color.FromArgb(189, 207, 222);
			this.comboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboType.EnterIsTab = false;
			this.comboType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboType.FormattingEnabled = true;
			this.comboType.Items.AddRange(new object[] {
			"Schwarz/Weiß",
			"256 Graustufen",
			"Farbe"});
			this.comboType.Location = new System.Drawing.Point(385, 21);
			this.comboType.Name = "comboType";
			this.comboType.Size = new System.Drawing.Size(121, 23);
			this.comboType.TabIndex = 2;
			this.comboType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// comboResolution
			// 
			this.comboResolution.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
			this.comboResolution.BorderColor = System.Drawing.Color.FromArgb(189, 207, 222);
			this.comboResolution.EnterIsTab = false;
			this.comboResolution.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboResolution.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboResolution.FormatString = "d";
			this.comboResolution.FormattingEnabled = true;
			this.comboResolution.Items.AddRange(new object[] {
			"150",
			"200",
			"300",
			"400"});
			this.comboResolution.Location = new System.Drawing.Point(295, 21);
			this.comboResolution.MaxLength = 6;
			this.comboResolution.Name = "comboResolution";
			this.comboResolution.Size = new System.Drawing.Size(84, 23);
			this.comboResolution.TabIndex = 1;
			this.comboResolution.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label3.Location = new System.Drawing.Point(382, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(46, 15);
			this.label3.TabIndex = 3;
			this.label3.Text = "Bildtyp:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label2.Location = new System.Drawing.Point(292, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 15);
			this.label2.TabIndex = 2;
			this.label2.Text = "Auflösung:";
			// 
			// editPages
			// 
			this.editPages.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
			this.editPages.EnterIsTab = false;
			this.editPages.Location = new System.Drawing.Point(7, 22);
			this.editPages.Name = "editPages";
			this.editPages.Size = new System.Drawing.Size(282, 21);
			this.editPages.TabIndex = 0;
			this.editPages.WantsDefault = false;
			this.editPages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.label1.Location = new System.Drawing.Point(4, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(139, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Dokument besteht aus...";
			// 
			// buttonSelect
			// 
			this.buttonSelect.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonSelect.FlatAppearance.BorderSize = 0;
			this.buttonSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonSelect.ForeColor = System.Drawing.Color.White;
			this.buttonSelect.Location = new System.Drawing.Point(12, 350);
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Size = new System.Drawing.Size(100, 25);
			this.buttonSelect.TabIndex = 15;
			this.buttonSelect.Text = "Aus&wahl";
			this.buttonSelect.UseVisualStyleBackColor = false;
			this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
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
			this.buttonCancel.TabIndex = 17;
			this.buttonCancel.Text = "&Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = false;
			// 
			// buttonSave
			// 
			this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonSave.FlatAppearance.BorderSize = 0;
			this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonSave.ForeColor = System.Drawing.Color.White;
			this.buttonSave.Location = new System.Drawing.Point(318, 350);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(100, 25);
			this.buttonSave.TabIndex = 16;
			this.buttonSave.Text = "&Start";
			this.buttonSave.UseVisualStyleBackColor = false;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// ScanDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 385);
			this.Controls.Add(this.borderColorPanel1);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSave);
			this.Name = "ScanDialog";
			this.Text = "Scan starten";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.Controls.SetChildIndex(this.buttonSave, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonSelect, 0);
			this.Controls.SetChildIndex(this.borderColorPanel1, 0);
			this.borderColorPanel1.ResumeLayout(false);
			this.borderColorPanel1.PerformLayout();
			this.borderColorPanel2.ResumeLayout(false);
			this.borderColorPanel2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
