/*
 * Exchanges Lohn data and documents between this module and a server reached through
 * Util.GetResponseStringFromURL, or reads the Lohn data from a local file instead. IncludeLohnData
 * runs IncludeLohnDataDelegate inside a ProgressThreadDialog, then either ends the process or
 * resets the module's state, depending on the returned value. The delegate runs a fixed sequence:
 * list the available files and documents, read the file headers, ask the user, download or copy,
 * wait for other applications to exit, extract, update the database, delete the processed items on
 * the server, and apply any new customer ID. File and document lists travel between steps as flat
 * string arrays of triples whose second element is a size. Each request sends the module's
 * OfficeID, MandantID and MandantCode, and every early exit from the delegate calls
 * ReleaseShutdownLocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Resources;
using System.Windows.Forms;
using Lanravan;
using Lanravan.Lohn24.Changes;
using Lanravan.UI;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24
{
  /// <summary>
  /// Allgemeine Modulklasse mit intialisierung und 
  /// Feldern und Eigenschaften die das gesamte Modul benutzen kann.
  /// </summary>
  internal sealed partial class Lohn24
  {
    /// <summary>
    /// Registriert den Hotline Code beim Server.
    /// </summary>
    public Int32 HotlineCodeAnmeldung(string code)
    {
      // The code is read as hexadecimal, so "1A2B" becomes 6699; text that is not valid hex throws
      // a FormatException that this method does not catch.
      Int32 hash32 = Int32.Parse(code, System.Globalization.NumberStyles.HexNumber);
      string ret = null;
      var param = new Dictionary<string, string>();
      param.Add("id", this.MandantID);
      param.Add("account", this.OfficeID);
      param.Add("accessCode", this.MandantCode);
      // The server receives the parsed number in decimal, not the hex text the caller passed in.
      param.Add("d24customer", hash32.ToString());
      param.Add("mode", "update");
      // The server's reply text is ignored; only whether the request succeeded matters, giving -1
      // on failure and the parsed number on success.
      if (!Util.GetResponseStringFromURL("registerHotline.php", param, out ret)) return -1;
      else return hash32;
    }

    /// <summary>
    /// Sendt eine E-Mail über den Lanvitra Server
    /// </summary>
    /// <param name="subject">Titel der Mail</param>
    /// <param name="message">Nachricht der Mail</param>
    /// <param name="toMail">Empfänger der Mail (bzw. null für den Betreuer des Kunden)</param>
    /// <returns>fehlerfrei?</returns>
    public bool SendD24ServerMail(string subject, string header, string message, string toMail)
    {
      // Against a localhost D24Server no mail is attempted and the call reports failure.
      if (string.Compare(D24Server, "localhost") == 0)
        return false;

      string ret = null;
      var param = new Dictionary<string, string>();
      param.Add("account", this.OfficeID);
      param.Add("mandant", this.MandantID);
      param.Add("accessCode", this.MandantCode);
      param.Add("toMail", toMail);
      param.Add("subject", subject);
      param.Add("message", message);
      // The header parameter is sent only when it has content, so the server never receives an
      // empty header field.
      if (!string.IsNullOrEmpty(header))
        param.Add("header", header);
      if (!Util.GetResponseStringFromURL("sendMailD24.php", param, out ret))
        return false;
      else
      {
        // A reply of "-1" means the access code was rejected; the progress dialog's cancel button
        // is hidden before the modal error box is shown.
        if (ret.Length == 2 && ret == "-1")
        {
          ProgressThreadDialog.RaiseShowCancel(false);
          MessageBoxEx.Show(Resources.IDS_ONLINE_CODE_WRONG, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
        else
        {
          // An empty reply and any reply other than "1" both count as failure, so the method
          // returns true only when the server answers exactly "1".
          if (ret.Length == 0)
            return false;
          if (!string.IsNullOrEmpty(ret) && ret != "1")
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Import der Daten von Onliner oder Disk
    /// </summary>
    /// <param name="isInitialDownload">importiert auch den Mandant und die Lohnarten</param>
    /// <param name="fromFileNotOnline">vom Disk und nicht vom Onliner importieren</param>
    /// <param name="file">Dateiname bei import von disk</param>
    /// <param name="silent">UI?</param>
    /// <returns>fehlerfrei? / auch bei Protokollieren und Datensicherung Benachrichtigung bekommen ("user speichert nicht" wird zu "false" ausgewertet)</returns>
    private bool IncludeLohnData(bool isInitialDownload, bool fromFileNotOnline, string file, bool silent)
    {
      // The database change checker is paused for the whole import so it does not react to files
      // and rows the import is rewriting, and it is resumed once the dialog returns.
      if (MainForm != null)
        MainForm.PauseDBChangeChecker();

      // Runs IncludeLohnDataDelegate with the four flags packed into an object array in the order
      // the delegate unpacks them; this call returns only after the dialog has finished.
      ProgressThreadDialog.StartProgressThreadDialog(2, true, false, this.IncludeLohnDataDelegate, new Object[] { isInitialDownload, fromFileNotOnline, file, silent });

      if (MainForm != null)
        MainForm.ResumeDBChangeChecker();

      // The cancel notice is shown only for interactive runs; a cancelled run still falls through
      // to the state reset below.
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel && !silent)
        MessageBoxEx.Show(Resources.IDS_USER_CANCELED_RECEIVE_DATA, Resources.IDS_CANCEL_TITLE, MessageBoxIcon.Asterisk);

      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Error)
        return false;

      // A missing return value, as after a cancel, is treated as CancelOrError.
      IncludeLohnDataReturnValue result = (IncludeLohnDataReturnValue)(ProgressThreadDialog.ReturnValue ?? IncludeLohnDataReturnValue.CancelOrError);
      // After an update has been started, the main form is closed with its FormClosed handler
      // detached so OnMainFormClosed does not run, and the process exits with code 0.
      if (result == IncludeLohnDataReturnValue.Update)
      {
        // Reset 
        if (MainForm != null)
        {
          MainForm.FormClosed -= this.OnMainFormClosed;
          MainForm.Close();
          MainForm.Dispose();
        }
        Environment.Exit(0);
      }
      // A changed customer ID also ends the process after telling the user, in the same way as the
      // update case.
      if (result == IncludeLohnDataReturnValue.OkNeedRestart)
      {
        MessageBoxEx.Show(Resources.IDS_CUSTOMER_ID_CHANGED, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
        if (MainForm != null)
        {
          MainForm.FormClosed -= this.OnMainFormClosed;
          MainForm.Close();
          MainForm.Dispose();
        }
        Environment.Exit(0);
      }

      this.ResetProgramState();
      if(m_DB != null)
        m_DB.ResetCachedDBValues();
      // The current period is saved and the fields are set to -1 so that SetCurrentMonth receives
      // a year and month that differ from the stored ones and loads the period again.
      int aktuelleJahr = m_CurrentYear;
      int aktuelleMonat = m_CurrentMonth;
      m_CurrentYear = -1;
      m_CurrentMonth = -1;
      this.SetCurrentMonth(aktuelleJahr, aktuelleMonat, false);
      if (this.NewsCountChanged != null)
        this.NewsCountChanged(this, System.EventArgs.Empty);

      // Only OK yields true; CancelOrError, including a cancel or a refusal by the user, yields
      // false.
      return result == IncludeLohnDataReturnValue.OK;
    }

    /// <summary>
    /// Taskdialog zum Includieren (1:1 Abarbeitung)
    /// </summary>
    /// <param name="paramList">Params</param>
    /// <returns>Status entsprechend dem Fortschritt im Download</returns>
    private Object IncludeLohnDataDelegate(object[] paramList)
    {
      // The parameter order matches the array built in IncludeLohnData: initial flag, disk flag,
      // file name, silent flag.
      bool isInitialDownload = (bool)paramList[0];
      bool fromFileNotOnline = (bool)paramList[1];
      String file = (String)paramList[2];
      bool silent = (bool)paramList[3];

      bool fInitialCustomerIDChange = false;
      string NewCustomerID = String.Empty;

      // The dialog status is checked again between the expensive steps, and each cancel path
      // releases the shutdown locks before returning.
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, Resources.IDS_OVERALL_PROGRESS_TASK, 0);


      // The program update check runs only for online updates; a started update ends the import
      // with Update so IncludeLohnData can exit the process.
      if (fromFileNotOnline == false && isInitialDownload == false)
      {
        UpdateResult ur = CheckForUpdate(1);
        if(ur == UpdateResult.UpdateStarted)
          return IncludeLohnDataReturnValue.Update;
        else if(ur == UpdateResult.UserCanceled)
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      // The overall progress bar runs through steps 1 to 10 out of 11 before being set to 100 at
      // the end.
      ProgressThreadDialog.RaiseUpdateProgress(0, 1, 11);
      ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_CHECK_FOR_POOLS_ONLINE_TASK, 0);

      // Prüfen, ob Lizenzcode aktuell vom Mandant verwendet wird, um eventuelle Lizenzcodeänderungen abzufangen
      if (isInitialDownload && IsLicenseCodeUsed(null))
      {
        // On an initial download with a license code already in use, the user must confirm the
        // license or PC move dialog; any other result aborts.
        ProgressThreadDialog.RaiseShowCancel(false);
        LicenseOrPCMoveDialog frm = new LicenseOrPCMoveDialog();
        if (frm.ShowDialog() != DialogResult.OK)
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }

      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, 2, 11);
      string[] arrayAvailableFiles = null;
      string[] arrayAvailableDocuments = null;
      bool fAvailableFiles = false;
      bool fAvailableDocuments = false;

      // A disk import produces exactly one triple for the chosen file and no document list.
      if (fromFileNotOnline)
      {
        if (!GetDiskAvailableLohnFiles(file, out arrayAvailableFiles, null))
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }
      else
      {
        // Online, both lists are requested and the import continues if at least one request
        // succeeded; a failed request leaves its array null.
        bool fOnlineFiles = GetOnlineAvailableLohnFiles(isInitialDownload, out arrayAvailableFiles, silent, null);
        bool fOnlineDocs = GetOnlineAvailableDocuments(out arrayAvailableDocuments, null);
        if (fOnlineFiles == false && fOnlineDocs == false)
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }
      // Availability is derived from whether the array was filled, independent of the success
      // flags above.
      if (arrayAvailableFiles != null)
        fAvailableFiles = true;
      if (arrayAvailableDocuments != null)
        fAvailableDocuments = true;

      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      // Sizes sit at index 1, 4, 7 and so on of each triple list; for "a|100|x|b|250|y" the total
      // is 100 + 250 = 350.
      int totalSize = 0;
      if (arrayAvailableFiles != null && fAvailableFiles)
      {
        for (int i = 1; i < arrayAvailableFiles.Length; i += 3)
        {
          totalSize += Convert.ToInt32(arrayAvailableFiles[i]);
        }
      }
      // Document sizes are summed as long, while the Lohn file total stays an int.
      long totalSizeDocs = 0;
      if (arrayAvailableDocuments != null && fAvailableDocuments)
      {
        for (int i = 1; i < arrayAvailableDocuments.Length; i += 3)
        {
          totalSizeDocs += Convert.ToInt64(arrayAvailableDocuments[i]);
        }
      }
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, 3, 11);
      ProgressThreadDialog.RaiseUpdateProgress(1, 50);
      int[] arrayHeaderLength = null;
      if (fAvailableFiles)
      {
        // One header length is kept per file, i.e. one per triple.
        arrayHeaderLength = new int[arrayAvailableFiles.Length / 3];

        // Reading the headers can also report a NEWCUSTOMERID entry, which is applied only at the
        // very end of the import.
        if (fromFileNotOnline)
        {
          if (!GetDiskFibuDataHeaders(arrayAvailableFiles, out NewCustomerID, arrayHeaderLength, null))
          {
            ReleaseShutdownLocks();
            return IncludeLohnDataReturnValue.CancelOrError;
          }
        }
        else
        {
          if (!GetOnlineFibuDataHeaders(out NewCustomerID, arrayHeaderLength, null))
          {
            ReleaseShutdownLocks();
            return IncludeLohnDataReturnValue.CancelOrError;
          }
        }
      }
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, 4, 11);
      ProgressThreadDialog.RaiseUpdateProgress(1, 100);
      // Documents are offered only on updates, and the import stops unless the user accepts at
      // least one of the two parts.
      bool fAskUserToContinueFilesImport = false;
      if (fAvailableFiles)
        fAskUserToContinueFilesImport = AskUserToContinueIncludeData(isInitialDownload, fromFileNotOnline, totalSize, null);

      bool fAskUserToContinueDocumentsImport = false;
      if (isInitialDownload == false && fAvailableDocuments)
        fAskUserToContinueDocumentsImport = AskUserToContinueOnlineDocuments(totalSizeDocs);

      if (fAskUserToContinueFilesImport == false && fAskUserToContinueDocumentsImport == false)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      // Shutdown options are offered only for online imports, where the download can take a long
      // time.
      if (fromFileNotOnline == false)
      {
        ProgressThreadDialog.RaiseShowShutdownOptions();
      }

      // Should be the longest process (depending on Filesize and Internet connection)
      ProgressThreadDialog.RaiseUpdateProgress(0, 5, 11);
      ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_DOWNLOADING_DATA_TASK, 0);
      string[] arrayFiles = null;
      // Downloaded or copied Lohn files land in arrayFiles, which has one slot per triple.
      if (fAvailableFiles && fAskUserToContinueFilesImport)
      {
        arrayFiles = new string[arrayAvailableFiles.Length / 3];
        if (fromFileNotOnline)
        {
          if (!this.CopyLohnFiles(arrayHeaderLength, arrayAvailableFiles, arrayFiles))
          {
            ReleaseShutdownLocks();
            return IncludeLohnDataReturnValue.CancelOrError;
          }
        }
        else
        {
          if (!DownloadLohnFiles(arrayHeaderLength, arrayAvailableFiles, arrayFiles, totalSize))
          {
            ReleaseShutdownLocks();
            return IncludeLohnDataReturnValue.CancelOrError;
          }
        }
      }
      // docs stays an empty array when no documents are downloaded.
      string[] docs = new string[0];
      if (isInitialDownload == false && fAvailableDocuments && fAskUserToContinueDocumentsImport)
      {
        docs = new string[arrayAvailableDocuments.Length / 3];
        if (!DownloadDocumentFiles(arrayAvailableDocuments, docs, totalSizeDocs))
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }

      // process and move data
      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      // All other applications must exit before the data is moved; if they do not, the import is
      // abandoned with the downloads already done.
      ProgressThreadDialog.RaiseUpdateProgress(0, 6, 11);
      // prüfen, ob Shutdown möglich
      if (!WaitForAllApplicationsToExit())
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
      {
        ReleaseShutdownLocks();
        return IncludeLohnDataReturnValue.CancelOrError;
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, 7, 11);
      // From here on the cancel button is hidden because the remaining steps change local data and
      // the server.
      ProgressThreadDialog.RaiseShowCancel(false);
      LinkedList<int> changedPeriodes = new LinkedList<int>();
      Dictionary<int, List<int>> dicChangedNewsPeriodes = new Dictionary<int, List<int>>();
      if (fAvailableFiles)
      {
        if (fAskUserToContinueFilesImport)
        {
          // Daten aus den heruntergeladenen Dateien extrahieren und verschieben
          if (!ExtractAndMoveLohnData(arrayFiles, changedPeriodes, out dicChangedNewsPeriodes))
          {
            ReleaseShutdownLocks();
            return IncludeLohnDataReturnValue.CancelOrError;
          }
        }
      }
      List<String> processedLohnDataServerDocsPath = new List<string>();
      if (fAvailableDocuments && fAskUserToContinueDocumentsImport)
      {
        // processedLohnDataServerDocsPath collects the server paths of the stored documents, which
        // are later deleted on the server.
        if (!SaveDocsToNoteChange(docs, out processedLohnDataServerDocsPath))
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }
      // if here, updated succesfull!
      ProgressThreadDialog.RaiseUpdateProgress(0, 8, 11);
      // On an initial download no database object may exist yet, so it is opened here on DbPath.
      if (m_DB == null)
        m_DB = new AdoNetSQLiteDB(this.DbPath);

      DoArchivComparison();

      // Cached database values are dropped after the archive check so the following inserts and
      // updates see the newly moved data.
      m_DB.ResetCachedDBValues();

      // Neue News-Dateien eintragen
      m_DB.InserNewNewsFiles(dicChangedNewsPeriodes);

      // Payments are recalculated once for each period the extraction reported as changed.
      foreach (int period in changedPeriodes)
        m_DB.UpdatePayments(period);

      ProgressThreadDialog.RaiseUpdateProgress(0, 9, 11);
      // On updates each changed period is passed as a year to MarkChangesAsReceived, and
      // ChangesRefreshed is raised after each one.
      if (isInitialDownload == false)
      {
        ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_MARK_CHANGES, 0);
        foreach (int year in changedPeriodes)
        {
          this.MarkChangesAsReceived(year);
          Util.InvokeEventHandler(this.ChangesRefreshed, this, System.EventArgs.Empty);
        }
        ProgressThreadDialog.RaiseUpdateProgress(1, 100);
      }

      ProgressThreadDialog.RaiseUpdateProgress(0, 10, 11);
      //Datei auf Server löschen
      if (fromFileNotOnline == false && fAvailableFiles == true && fAskUserToContinueFilesImport == true)
      {
        if (!DeleteLohnFilesFromServer())
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }
      if (fAvailableDocuments == true && fAskUserToContinueDocumentsImport == true)
      {
        if (!DeleteDocFilesFromServer(processedLohnDataServerDocsPath.ToArray()))
        {
          ReleaseShutdownLocks();
          return IncludeLohnDataReturnValue.CancelOrError;
        }
      }

      // A NEWCUSTOMERID found in the headers is applied last; success turns the result into
      // OkNeedRestart, while failure only shows an error and still returns OK.
      if (!String.IsNullOrEmpty(NewCustomerID))
      {
        if (this.ChangeCustomerID(NewCustomerID) == true)
        {
          MessageBoxEx.Show(Resources.IDS_CUSTOMER_ID_CHANGED, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
          fInitialCustomerIDChange = true;
        }
        else
          MessageBoxEx.Show(Resources.IDS_CUSTOMER_ID_CHANGE_FAILED, Resources.IDS_ERROR, MessageBoxIcon.Error);
      }
      ProgressThreadDialog.RaiseUpdateProgress(0, 100);
      ReleaseShutdownLocks();
      if (fInitialCustomerIDChange)
        return IncludeLohnDataReturnValue.OkNeedRestart;
      else return IncludeLohnDataReturnValue.OK;
    }

    /// <summary>
    /// Prüft, ob Änderung der KundenID im Verfahren vorliegen
    /// </summary>
    private void CheckForNewCustomerIDChange()
    {
      // The ID is taken only from a reply of exactly five characters that parses as a positive
      // integer; "01234" passes, while "00000" and "1234" do not.
      string NewCustomerID = string.Empty;

      string ret;
      var param = new Dictionary<string, string>();
      param.Add("account", this.OfficeID);
      param.Add("mandant", this.MandantID);
      param.Add("mandantCode", this.MandantCode);
      if (Util.GetResponseStringFromURL("checkForChangeCustomer.php", param, out ret))
      {
        int newCustomerID = 0;
        if (ret.Length == 5 && int.TryParse(ret, out newCustomerID) && newCustomerID > 0)
          NewCustomerID = ret;
      }

      if (!String.IsNullOrEmpty(NewCustomerID))
      {
        // After a successful change the main form is closed; on failure only an error box is
        // shown.
        if (this.ChangeCustomerID(NewCustomerID))
        {
          MessageBoxEx.Show(Resources.IDS_CUSTOMER_ID_CHANGED, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
          MainForm.Close();
          return;
        }
        MessageBoxEx.Show(Resources.IDS_CUSTOMER_ID_CHANGE_FAILED, Resources.IDS_ERROR, MessageBoxIcon.Error);
      }
    }

    public void MarkChangesAsReceivedJahreswechsel()
    {
      // Marks the changes of CurrentYear as received.
      MarkChangesAsReceived(CurrentYear);
    }

    private void MarkChangesAsReceived(int year)
    {
      // Done changes for the year come from m_DB, and the candidates come from
      // m_DB.GetDoneableChanges.
      List<DoneChange> doneChanges = m_DB.GetDoneChanges(year);

      //Änderungen zu erledigen, welche noch nicht als erledigt markiert sind und vom selben Absender sind
      LinkedList<Change> aFreureChanges = m_DB.GetDoneableChanges();

      // A done change is matched by both ID and CreationDate, and only a candidate with no
      // DoneDate yet is updated; the break stops at the first such candidate, while matches that
      // already have a DoneDate are skipped and the search goes on.
      foreach (DoneChange doneChange in doneChanges)
      {
        foreach (Change change in aFreureChanges)
        {
          if ((change.ID == doneChange.ID) && (change.CreationDate == doneChange.CreationDate))
          {
            if (change.DoneDate == null)
            {

              // The done data is copied from the done change, and the receipt is stamped with the
              // current time and the current user before the change is saved.
              change.LohnUser = doneChange.LohnUser;
              change.DoneDate = doneChange.DoneDate;

              change.ReceivedDate = System.DateTime.Now;
              change.Receiver = this.CurrentUser.Name;
              change.ReceiverLogin = this.CurrentUser.Login;
              change.ReceiverPersonID = this.CurrentUser.PersonID;

              this.m_DB.UpdateChange(change);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Archiv auf Redundanzen prüfen und wenn nötig entfernen
    /// </summary>
    private void DoArchivComparison()
    {
      // Only subfolders of ArchivPath that contain a docs.txt listing are checked; other folders
      // are left alone.
      String[] monthDirs = Directory.GetDirectories(this.ArchivPath);
      foreach (String path in monthDirs)
      {
        String filePath = path + "\\docs.txt";
        if (File.Exists(filePath))
        {
          List<string> docs = new List<string>();
          List<string> files = new List<string>();
          StreamReader sr = new StreamReader(filePath);
          String line;
          while ((line = sr.ReadLine()) != null)
          {
            // Names are lowercased on both sides so the comparison ignores case.
            docs.Add(line.ToLower());
          }
          sr.Close();

          //Dateien im Archivordner sammeln
          List<String> archivFiles = Util.GetFiles(path);
          foreach (string file in archivFiles)
          {
            files.Add(Path.GetFileName(file.ToLower()));
          }

          // Files in the folder that are not listed are deleted; for example, with a.pdf and b.pdf
          // listed and a.pdf and c.pdf present, c.pdf is removed.
          foreach (String file in files)
          {
            if (!docs.Contains(file))
            {
              Util.DeleteFile(path + "\\" + file);
            }
          }
          //Noch fehlende Dokumente in eine eigene Liste schreiben
          String newDocsFilePath = this.DbPath + "docs" + Path.GetFileName(path) + ".txt";
          StreamWriter sw = new StreamWriter(newDocsFilePath, false);
          bool empty = true;
          foreach (String file in docs)
          {
            if (!files.Contains(file))
            {
              sw.WriteLine(file);
              empty = false;
            }
          }
          sw.Close();
          // The list file is removed again when nothing was missing, so it exists only when
          // documents are outstanding.
          if (empty)
            Util.DeleteFile(newDocsFilePath);
        }
      }
    }

    /// <summary>
    /// Prüft, ob der Lizenzcode derzeit vom Mandant verwendet wird.
    /// </summary>
    private bool IsLicenseCodeUsed(System.Windows.Forms.Form owner)
    {
      String ret;
      var param = new Dictionary<string, string>();
      param.Add("account", this.OfficeID);
      param.Add("mandant", this.MandantID);
      // A failed request counts as "not in use"; only a reply of exactly "1" returns true.
      if (!Util.GetResponseStringFromURL("checkForUsedLicenseCode.php", param, out ret))
        return false;

      return ret == "1";
    }

    /// <summary>
    /// Prüft, ob Lohndaten im lokalen Verzeichnis vorhanden sind
    /// </summary>
    /// <returns>fehlerfrei ?</returns>
    private static bool GetDiskAvailableLohnFiles(String file, out String[] arrayAvailableFiles, System.Windows.Forms.Form owner)
    {
      FileInfo lohnFile;
      try
      {
        // A missing file and an invalid path both end in the same file-not-found message.
        lohnFile = new FileInfo(file);
        if (!lohnFile.Exists)
          throw new Exception();
      }
      catch (Exception)
      {
        ProgressThreadDialog.RaiseShowCancel(false);
        MessageBoxEx.Show(owner, Resources.IDS_FILE_NOT_FOUND, Resources.IDS_ERROR, MessageBoxIcon.Error);
        arrayAvailableFiles = null;
        return false;
      }

      // A single triple is built of the path, the size in bytes and the creation date formatted as
      // yyyyMMdd.
      arrayAvailableFiles = new String[3];
      arrayAvailableFiles[0] = file;
      arrayAvailableFiles[1] = lohnFile.Length.ToString();
      arrayAvailableFiles[2] = lohnFile.CreationTime.ToString("yyyyMMdd");

      return true;
    }

    /// <summary>
    /// Prüft, ob Lohndaten zum Download vorhanden sind
    /// </summary>
    /// <param name="isInitialDownload">wenn first then get anytime files</param>
    /// <param name="arrayAvailableFiles">Daten</param>
    /// <param name="owner">Owner form</param>
    /// <returns>fehlerfrei ?</returns>
    private bool GetOnlineAvailableLohnFiles(bool isInitialDownload, out String[] arrayAvailableFiles, bool silent, System.Windows.Forms.Form owner)
    {
      // The array stays null on every failure path and is filled only by the final split.
      arrayAvailableFiles = null;

      String str;
      var param = new Dictionary<string, string>();
      param.Add("account", this.OfficeID);
      param.Add("mandant", this.MandantID);
      param.Add("mandantCode", this.MandantCode);
      if (!Util.GetResponseStringFromURL("checkForLohn.php", param, out str))
        return false;

      // The replies "-1" and "-2" both mean a rejected code; the message names the license code on
      // an initial download and the online code on an update.
      if (str.Length == 2)
      {
        if (str == "-1")
        {
          ProgressThreadDialog.RaiseShowCancel(false);
          MessageBoxEx.Show(owner, isInitialDownload ? Resources.IDS_WRONG_LICENCE_CODE : Resources.IDS_ONLINE_CODE_WRONG, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
    }
        if (str == "-2")
        {
          ProgressThreadDialog.RaiseShowCancel(false);
          MessageBoxEx.Show(owner, isInitialDownload ? Resources.IDS_WRONG_LICENCE_CODE : Resources.IDS_ONLINE_CODE_WRONG, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      // An empty reply on an initial download falls back to checkForLohnInit.php, and a reply
      // shorter than three characters there means no initial data; on an update it means nothing
      // is waiting, which is reported only when not silent.
      if (str.Length == 0)
      {
        if (isInitialDownload)
        {
          var param2 = new Dictionary<string, string>();
          param2.Add("account", this.OfficeID);
          param2.Add("mandant", this.MandantID);
          param2.Add("mandantCode", this.MandantCode);
          if (!Util.GetResponseStringFromURL("checkForLohnInit.php", param2, out str))
            return false;
          if (str.Length < 3)
          {
            ProgressThreadDialog.RaiseShowCancel(false);
            MessageBoxEx.Show(owner, Resources.IDS_NO_INITIAL_DATA_AVAILABLE_ONLINE, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }
        }
        else // update
        {
          if (!silent)
          {
            ProgressThreadDialog.RaiseShowCancel(false);
            MessageBoxEx.Show(owner, Resources.IDS_NO_POOL_AVAILABLE_ONLINE, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          return false;
        }
      }

      // The reply is split on '|' with empty entries dropped, giving the flat triple list that the
      // callers sum and index.
      arrayAvailableFiles = str.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

      return true;
    }

    /// <summary>
    /// Gibt es neue Docs zu downloaden?
    /// </summary>
    /// <param name="arrayAvailableFiles"></param>
    /// <returns></returns>
    public bool GetOnlineAvailableDocuments(out String[] arrayAvailableFiles, System.Windows.Forms.Form owner)
    {
      arrayAvailableFiles = null;
      // Documents are never fetched from a localhost D24Server.
      if (string.Compare(Lohn24.D24Server, "localhost") == 0)
        return false;

      String str;
      var param = new Dictionary<string, string>();
      param.Add("account", this.OfficeID);
      param.Add("mandant", this.MandantID);
      param.Add("accessCode", this.MandantCode);
      if (!Util.GetResponseStringFromURL("checkForDocs.php", param, out str))
        return false;

      // Unlike the Lohn file check, "-1", "-2" and an empty reply fail without a message box; the
      // empty case still hides the cancel button.
      if (str.Length == 2)
      {
        if (str == "-1")
        {
          return false;
        }
        if (str == "-2")
        {
          return false;
        }
      }
      if (str.Length == 0)
      {
        ProgressThreadDialog.RaiseShowCancel(false);
        return false;
      }
      arrayAvailableFiles = str.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

      return true;
    }

    /// <summary>
    /// Holt den Header der Fibudaten (Verlaufszeiger und Änderungen, neue KundenID)
    /// </summary>
    /// <param name="arrayAvailableFiles">Dateien</param>
    /// <param name="changeCustomerID">Neue KundenID</param>
    /// <param name="arrayHeaderLength">Längen der Header</param>
    /// <param name="owner">Owner form</param>
    /// <returns>fehlerfrei ?</returns>
    private bool GetDiskFibuDataHeaders(string[] arrayAvailableFiles, out String changeCustomerID, int[] arrayHeaderLength, System.Windows.Forms.Form owner)
    {
      changeCustomerID = null;

      // Each file begins with a five-character length field that counts itself; "  120" yields
      // 120, so 115 more characters are read as the header text.
      for (int i = 0; i < arrayAvailableFiles.Length; i += 3) // each file
      {
        StreamReader reader;
        try
        {
          reader = new StreamReader(arrayAvailableFiles[i]);
        }
        catch (Exception ex)
        {
          MessageBoxEx.Show(owner, Resources.IDS_FILE_READ_ERROR + ex.Message, Resources.IDS_IO_ERROR_TITLE, MessageBoxIcon.Error);
          return false;
        }
        try
        {
          Char[] temp = new Char[5];
          reader.Read(temp, 0, 5);
          String headerLength = new String(temp);
          headerLength = headerLength.Trim();
          arrayHeaderLength[i] = Convert.ToInt32(headerLength);

          temp = new Char[arrayHeaderLength[i] - 5];
          reader.Read(temp, 0, arrayHeaderLength[i] - 5);
          String header = new String(temp);
          reader.Close();
          // Each header parse starts from null, so the last file that carries a NEWCUSTOMERID
          // entry decides the value.
          ParseLohnDataHeaders(header, out changeCustomerID);
        }
        catch (Exception)
        {
          MessageBoxEx.Show(owner, Resources.IDS_LOHN_IMPORT_FORMAT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Holt den Header der Fibudaten (Verlaufszeiger und Änderungen, neue KundenID) vom Onliner
    /// </summary>
    /// <param name="changeCustomerID">Neue KundenID</param>
    /// <param name="arrayHeaderLength">Längen der Header</param>
    /// <param name="owner">Owner form</param>
    /// <returns>fehlerfrei ?</returns>
    private bool GetOnlineFibuDataHeaders(out String changeCustomerID, IList<int> arrayHeaderLength, System.Windows.Forms.Form owner)
    {
      changeCustomerID = null;
      // Server files are numbered from 1, so file i fills header slot i - 1.
      for (int i = 1; i <= arrayHeaderLength.Count; i++)
      {
        String ret;
        var param = new Dictionary<string, string>();
        param.Add("account", this.OfficeID);
        param.Add("mandant", this.MandantID);
        param.Add("mandantCode", this.MandantCode);
        param.Add("nr", i.ToString());
        // The first request fetches bytes up to 5, the length field; the second fetches bytes 5 up
        // to that length, e.g. 5 to 120 for "  120".
        param.Add("toByte", "5");
        if (!Util.GetResponseStringFromURL("downloadLohn.php", param, out ret))
          return false;
  
        String headerLength = ret.Trim();
        arrayHeaderLength[i - 1] = Convert.ToInt32(headerLength);

        param.Clear();
        param.Add("account", this.OfficeID);
        param.Add("mandant", this.MandantID);
        param.Add("mandantCode", this.MandantCode);
        param.Add("nr", i.ToString());
        param.Add("fromByte", "5");
        param.Add("toByte", headerLength);
        if (!Util.GetResponseStringFromURL("downloadLohn.php", param, out ret))
          return false;
        ParseLohnDataHeaders(ret, out changeCustomerID);
      }

      return true;
    }

    /// <summary>
    /// Analysiert die Verlaufsdaten eines Datenheaders
    /// </summary>
    /// <param name="header">Textstring mit dem Header</param>
    private void ParseLohnDataHeaders(String header, out string changeCustomerID)
    {
      // The header is split into entries on "||".
      String[] Headers = header.Split(new String[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
      changeCustomerID = null;
      foreach (String str in Headers)
      {
        // "NEWCUSTOMERID:" is 14 characters long, so the value after it must be exactly five
        // characters and differ from the current OfficeID; "NEWCUSTOMERID:12345" yields "12345".
        if (str.StartsWith("NEWCUSTOMERID:") && str.Substring(14).Length == 5 && str.Substring(14) != this.Mandant.OfficeID.ToString())
        {
          changeCustomerID = str.Substring(14);
        }
      }
    }

    /// <summary>
    /// Fragt den Benutzer, ob er den Import fortsetzen möchte
    /// </summary>
    /// <param name="isInitialDownload">true, wenn info an den User gesendet wird</param>
    /// <param name="fromFileNotOnline">Import vom File?</param>
    /// <param name="totalSize">exakte Größe des Imports</param>
    /// <returns>Antwort (true=Fortfahren)</returns>
    private static bool AskUserToContinueIncludeData(bool isInitialDownload, bool fromFileNotOnline, int totalSize, System.Windows.Forms.Form owner)
    {
      // Both branches hide the cancel button while the Yes/No box is open and show it again only
      // when the user answers Yes; the wording depends on initial versus update and on disk versus
      // online.
      if (!isInitialDownload)
      {
        ProgressThreadDialog.RaiseShowCancel(false);
        string message = String.Format(fromFileNotOnline ? Resources.IDS_CONTINUE_INCLUDING_FROM_DISK_QUESTION : Resources.IDS_CONTINUE_INCLUDING_FROM_ONLINE_QUESTION, Util.GetFormatedByteSize(totalSize));
        if (MessageBoxEx.Show(owner, message, Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
          return false;
        ProgressThreadDialog.RaiseShowCancel();
      }
      else // Initial import
      {
        ProgressThreadDialog.RaiseShowCancel(false);
        string message = String.Format(fromFileNotOnline ? Resources.IDS_START_INITIALIZING_FROM_DISK : Resources.IDS_START_INITIAL_DOWNLOAD, Util.GetFormatedByteSize(totalSize));
        if (MessageBoxEx.Show(owner, message, Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
          return false;
        ProgressThreadDialog.RaiseShowCancel();
      }

      return true;
    }

    /// <summary>
    /// Fragt den Benutzer, ob er den Doc Import fortsetzen möchte
    /// </summary>
    /// <param name="iTotalSize">Größe des Dokumenten Imports</param>
    /// <returns>Antwort (true=Fortfahren)</returns>
    public bool AskUserToContinueOnlineDocuments(long iTotalSize)
    {
      // With no document bytes to fetch, the user is not asked and the documents are skipped.
      if (iTotalSize <= 0)
        return false;

      String message = String.Format(Resources.IDS_DOC_AVAILABLE_ONLINE, Util.GetFormatedByteSize(iTotalSize));
      if (MessageBoxEx.Show(message, Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
        return false;

      return true;
    }

    /// <summary>
    /// Kopiert die Lohndaten (Klauseln wegschnippeln ...)
    /// </summary>
    /// <param name="arrayHeaderLength">Header Größe</param>
    /// <param name="arrayAvailableFiles">Heruntergeladene Dateien</param>
    /// <param name="arrayFiles">Kopierte Dateien</param>
    /// <returns>fehlerfrei ?</returns>
    private bool CopyLohnFiles(IList<int> arrayHeaderLength, IList<String> arrayAvailableFiles, IList<String> arrayFiles)
    {
      try
      {
        // For each file the header bytes are skipped one at a time, and the rest is copied in
        // blocks of the BufferSize setting into DbPath + "~" + index + ".dat"; any exception
        // aborts the whole copy with a warning.
        for (int i = 0; i < arrayAvailableFiles.Count; i += 3) // each file
        {
          //the Source-File-Stream
          FileStream sourceStream = new FileStream(arrayAvailableFiles[i], FileMode.Open, FileAccess.Read);

          //Den Header wegschnippeln
          for (int j = 0; j < arrayHeaderLength[i / 3]; j++)
            sourceStream.ReadByte();

          //destination-File-Stream
          FileStream destinationStream = new FileStream(DbPath + "~" + i.ToString() + ".dat", FileMode.Create);
          // The temporary path is recorded so that the extraction step reads the copied data
          // without the header.
          arrayFiles[i] = DbPath + "~" + i.ToString() + ".dat";

          int noOfByteRead;
          Byte[] block = new byte[Properties.Settings.Default.BufferSize];
          while ((noOfByteRead = sourceStream.Read(block, 0, block.Length)) != 0)
          {
            destinationStream.Write(block, 0, noOfByteRead);
          }
          destinationStream.Close();
          sourceStream.Close();
        }
      }
      catch (Exception ex)
      {
        MessageBoxEx.Show(Resources.IDS_FILE_COPY_ERROR + ex.Message, Resources.IDS_IO_ERROR_TITLE, MessageBoxIcon.Warning);
        return false;
      }

      return true;
    }
  } 
}
