/*
 * Downloads data parts and documents from a web service in resumable chunks, unpacks the data
 * archives into the database and archive folders, turns downloaded documents into short note
 * changes, and makes the server-side delete, customer-ID and send calls. Every server request
 * carries the shared OfficeID, MandantID and MandantCode, and every long loop polls
 * UI.ProgressThreadDialog.Status so a cancel in the progress dialog ends the work with false. The
 * download methods write each finished local path into the caller's arrayFiles array.
 * ExtractAndMoveLohnData and SaveDocsToNoteChange take an array of such paths as input. Files are
 * first written under a "~" name and renamed only once complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace Lanravan.Lohn24
{
    sealed partial class Lohn24
    {
        /// <summary>
        /// Downloads each part i, counting from 1 up to arrayHeaderLength.Count, into DbPath +
        /// "~i.dat". arrayHeaderLength[i-1] is the byte offset the part starts at, and the second
        /// entry of the i-th triple in arrayAvailableFiles is the length to reach. Returns false on
        /// cancel, on a failed request or when a part stays short, and true once every part is
        /// complete.
        /// </summary>
        private bool DownloadLohnFiles(IList<int> arrayHeaderLength, IList<string> arrayAvailableFiles, IList<string> arrayFiles, int totalSize)
        {
            // Base added to the current part's byte count in progress reports; after each part it
            // grows by the part's final lFrom cast to int.
            int iMonitorProgress = 0;
            // i is 1-based because it also names the temp file and is sent as "nr". It selects the
            // triple entry at (i*3)-2, so i=1 reads index 1 and i=2 reads index 4.
            for (int i = 1; i <= arrayHeaderLength.Count; i++)
            {
                //if the process was canceled, return with false
                if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                {
                    return false;
                }

                // lFrom is both the next fromByte sent to the server and, minus the start offset,
                // the number of bytes already written for this part.
                long lFrom = arrayHeaderLength[i - 1];											//Bit von dem aus herunter geladen werden soll
                // Counts consecutive requests that delivered zero bytes; a request with any data
                // resets it, and three empty rounds in a row end the loop.
                int exceptionCount = 0;
                try
                {
                    // A failure to delete the old temp file is read as another download still
                    // holding it, so the user is told and the application is relaunched.
                    Util.DeleteFile(DbPath + "~" + i + ".dat", false, false);
                }
                catch (Exception)
                {
                    UI.ProgressThreadDialog.RaiseShowCancel(false);
                    Lanravan.UI.MessageBoxEx.Show(Properties.Resources.IDS_DOWNLOAD_ALREADY_IN_PROGRESS, Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
                    //Relaunch the application
                    RelaunchApplication();
                }
                // FileMode.Create truncates any existing file, so each part is written from an
                // empty file.
                FileStream fwStream = new FileStream(DbPath + "~" + i + ".dat", FileMode.Create);
                // With start offset 100 and length 500, the loop runs while lFrom is at most 600.
                // After exactly 500 bytes, lFrom is 600 and one more request is sent from byte
                // 600. The loop then ends when lFrom passes 600 or after three zero-byte rounds.
                while (lFrom - arrayHeaderLength[i - 1] <= Convert.ToInt32(arrayAvailableFiles[(i * 3) - 2]) && exceptionCount != 3)
                {
                    //if the process was canceled, return with false
                    if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                    {
                        return false;
                    }
                    int iFileSize = 0;
                    HttpWebResponse wrResponse;
                    // A fresh form is built for every request so fromByte always carries the
                    // current lFrom and the server resumes after the last written byte.
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values.Add("account", OfficeID);
                    values.Add("mandant", MandantID);
                    values.Add("mandantCode", MandantCode);
                    values.Add("nr", i.ToString());
                    values.Add("fromByte", lFrom.ToString());
                    // A failed request returns false at once and does not count toward the three
                    // empty rounds.
                    if (!Util.GetResponseFromURL("downloadLohn.php", values, out wrResponse))
                    {
                        return false;
                    }

                    BinaryReader sbReader = null;
                    try
                    {
                        if (wrResponse != null)
                        {
                            Stream stream;
                            stream = wrResponse.GetResponseStream();

                            if (stream != null)
                            {
                                sbReader = new BinaryReader(stream);
                                // Chunk size comes from the BufferSize setting; each chunk is
                                // written and counted before the next read.
                                byte[] pData = new byte[Properties.Settings.Default.BufferSize];
                                while (true)
                                {
                                    int iReadLength = sbReader.Read(pData, 0, pData.Length);
                                    if (iReadLength == 0)
                                    {
                                        break;
                                    }
                                    fwStream.Write(pData, 0, iReadLength);
                                    // lFrom and iFileSize advance together: lFrom sets the resume
                                    // point, and iFileSize tells the finally block whether this
                                    // round delivered anything.
                                    lFrom += iReadLength;
                                    iFileSize += iReadLength;
                                    //if the process was canceled, return with false
                                    if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                                    {
                                        return false;
                                    }
                                    // Reported progress is iMonitorProgress plus the bytes written
                                    // for this part so far, out of totalSize.
                                    UI.ProgressThreadDialog.RaiseUpdateProgress(1, iMonitorProgress + (lFrom - arrayHeaderLength[i - 1]), totalSize);
                                }
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // The empty catch lets a broken read fall through to here, so the bytes
                        // received before the break decide whether the round counts as empty.
                        if (iFileSize == 0)
                        {
                            exceptionCount++;
                        }
                        else
                        {
                            exceptionCount = 0;
                        }

                        if (sbReader != null)
                        {
                            // Reader and response are closed each round because every round opens
                            // a new request.
                            sbReader.Close();
                        }

                        if (wrResponse != null)
                        {
                            wrResponse.Close();
                        }
                    }
                } //while

                // The file is closed before the length check so a short part is left on disk but
                // not recorded.
                fwStream.Close();

                // Only too few bytes is an error; ending at exactly the length or beyond it
                // passes.
                if (lFrom - arrayHeaderLength[i - 1] < Convert.ToInt32(arrayAvailableFiles[(i * 3) - 2]))
                {
                    UI.ProgressThreadDialog.RaiseShowCancel(false);
                    Lanravan.UI.MessageBoxEx.Show(MainForm, Properties.Resources.IDS_DOWNLOAD_ERROR, Properties.Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Only parts that reached their length are recorded for the caller.
                arrayFiles[i - 1] = DbPath + "~" + i.ToString() + ".dat";

                iMonitorProgress += (int)lFrom;
            }
            return true;
        }

        /// <summary>
        /// Downloads each document into the temp folder. arrayAvailableDocuments holds triples with
        /// the name at (i*3)-3 and the length at (i*3)-2; the third entry is not read here. The
        /// count is Length/3 with integer division, so 7 entries give 2 documents. Same retry and
        /// cancel rules as the data download.
        /// </summary>
        private bool DownloadDocumentFiles(string[] arrayAvailableDocuments, string[] arrayFiles, long iTotalSize)
        {
            int iMonitorProgress = 0;
            for (int i = 1; i <= arrayAvailableDocuments.Length / 3; i++)
            {
                // Documents always start at byte 0, unlike data parts that start at a header
                // offset.
                int lFrom = 0;
                //Bit von dem aus herunter geladen werden soll
                int iReadCoutn = 0;
                // Same rule as the data download: three consecutive rounds without bytes stop the
                // loop, and any data resets the count.
                int exceptionCount = 0;

                string strName = arrayAvailableDocuments[(i * 3) - 3];
                int iFileLength = Convert.ToInt32(arrayAvailableDocuments[(i * 3) - 2]);

                // The server-supplied name must resolve inside the temp folder; otherwise the
                // whole method returns false before anything is written.
                if (!IsInsideFolder(GetTempPath(), GetTempPath() + strName))
                {
                    return false;
                }

                try
                {
                    Util.DeleteFile(GetTempPath() + strName);
                }
                catch (Exception)
                {
                    // Here a failed delete of an existing copy ends the process with
                    // Environment.Exit(0), while the data download relaunches instead.
                    UI.ProgressThreadDialog.RaiseShowCancel(false);
                    Lanravan.UI.MessageBoxEx.Show(Properties.Resources.IDS_DOWNLOAD_ALREADY_IN_PROGRESS, Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
                    Environment.Exit(0);
                }

                FileStream fwStream = new FileStream(GetTempPath() + strName, FileMode.Create);
                // The offset runs from 0 to iFileLength, and the same `<=` and three-empty-rounds
                // rules decide when the loop stops.
                while (lFrom <= iFileLength && exceptionCount != 3)
                {
                    iReadCoutn = 0;
                    HttpWebResponse wrResponse;
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values.Add("account", OfficeID);
                    values.Add("mandant", MandantID);
                    // Document requests send the code as "accessCode", while the data requests
                    // send it as "mandantCode".
                    values.Add("accessCode", MandantCode);
                    values.Add("file", strName);
                    values.Add("fromByte", lFrom.ToString());
                    if (!Util.GetResponseFromURL("downloadDoc.php", values, out wrResponse))
                    {
                        return false;
                    }

                    BinaryReader sbReader = null;
                    try
                    {
                        // The UTF8 encoding only matters for character reads; Read into a byte
                        // array copies the raw response bytes.
                        sbReader = new BinaryReader(wrResponse.GetResponseStream(), Encoding.UTF8);

                        // A fixed 1024-byte buffer is used here, not the BufferSize setting.
                        byte[] pData = new byte[1024];
                        while (true)
                        {
                            int iReadLength = sbReader.Read(pData, 0, pData.Length);
                            if (iReadLength == 0)
                            {
                                break;
                            }
                            fwStream.Write(pData, 0, iReadLength);
                            lFrom += iReadLength;
                            iReadCoutn += iReadLength;
                            //if the process was canceled, return with false
                            if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                            {
                                return false;
                            }
                            // Progress is the sum of earlier documents' final offsets plus the
                            // current offset, out of iTotalSize.
                            UI.ProgressThreadDialog.RaiseUpdateProgress(1, iMonitorProgress + lFrom, iTotalSize);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        if (iReadCoutn == 0)
                        {
                            exceptionCount++;
                        }
                        else
                        {
                            exceptionCount = 0;
                        }

                        if (sbReader != null)
                        {
                            sbReader.Close();
                        }

                        if (wrResponse != null)
                        {
                            wrResponse.Close();
                        }
                    }
                } //while

                fwStream.Close();

                // A document that stays shorter than its announced length aborts the whole batch
                // with an error message.
                if (lFrom < iFileLength)
                {
                    UI.ProgressThreadDialog.RaiseShowCancel(false);
                    Lanravan.UI.MessageBoxEx.Show(Properties.Resources.IDS_DOWNLOAD_ERROR, Properties.Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The recorded path is the temp folder plus the server name, which is the file
                // just written.
                arrayFiles[i - 1] = GetTempPath() + strName;

                iMonitorProgress += lFrom;
            }
            return true;
        }

        /// <summary>
        /// Clears month folders left from earlier runs, sums the archive sizes for progress, then
        /// reads each zip archive entry by entry and routes every file to a target folder chosen by
        /// its name prefix. New lohn years are added to listNewLohnYears, and archive numbers are
        /// collected per year in listNewArchivFiles. Each archive is closed and deleted when done,
        /// and errors return false after a message.
        /// </summary>
        private bool ExtractAndMoveLohnData(string[] arrayFiles, LinkedList<int> listNewLohnYears, out Dictionary<int, List<int>> listNewArchivFiles)
        {
            listNewArchivFiles = new Dictionary<int, List<int>>();

            //Löschen von eventuell noch vorhandenen Ordnern im Auswertungsordner (Archiv)
            if (Directory.Exists(ArchivPath + @"Auswertungen"))
            {
                // The "????" pattern matches four-character folder names, the same width as the
                // year cut from "Auswertungen/" entry names below.
                foreach (string strDir in Directory.GetDirectories(ArchivPath + @"Auswertungen\", "????"))
                {
                    // The "~*" subfolders are the "~" + month folders this method creates, so old
                    // evaluation output is removed before new output is written.
                    foreach (string strNumberDir in Directory.GetDirectories(strDir, "~*"))
                    {
                        //if the process was canceled, return with false
                        if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                        {
                            return false;
                        }
                        Util.DeleteDirectory(strNumberDir, true);
                    }
                }
            }

            //Calculate the entire decompression
            long iEntireFilesSize = 0;
            // Per-archive sizes let iTotalCount step forward by a whole archive once it has been
            // read, keeping progress across archives increasing.
            long[] iFileSizes = new long[arrayFiles.Length];
            for (int i = 0; i < arrayFiles.Length; i++)
            {
                //if the process was canceled, return with false
                if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                {
                    return false;
                }

                var fileInfo = new FileInfo(arrayFiles[i]);

                iEntireFilesSize += fileInfo.Length;
                iFileSizes[i] = fileInfo.Length;
            }

            UI.ProgressThreadDialog.RaiseUpdateProgress(1, Properties.Resources.IDS_IMPORT_ONLINE_DATA, 0);
            long iTotalCount = 0;
            for (int curFileNr = 0; curFileNr < arrayFiles.Length; curFileNr++)
            {
                // The ZipInputStream wraps the file stream from File.OpenRead; it is closed in the
                // finally block before the archive is deleted.
                ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(arrayFiles[curFileNr]));
                try
                {
                    //Read each file out of the compressed file
                    ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                        {
                            return false;
                        }
                        if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                        {
                            return false;
                        }
                        // Progress is s.Position added to the sizes of archives already handled,
                        // measured against the sum of all archive sizes.
                        UI.ProgressThreadDialog.RaiseUpdateProgress(1, Properties.Resources.IDS_IMPORT_ONLINE_DATA, iTotalCount + s.Position, iEntireFilesSize);

                        if (!theEntry.IsDirectory)
                        {
                            //Here the target is chosen by the file type. Data files (*.db3) are stored in the DbPath directory,
                            //archive files like PDF and BDOC in the archive directory
                            string strNumber = null;
                            string strYear = null;
                            FileStream fwStream;
                            // Database files are written to DbPath under the name plus "~". The
                            // final name is produced only after decryption.
                            if (theEntry.Name.EndsWith(".db3"))
                            {
                                // Both the temp path and the final path must stay inside DbPath;
                                // an entry that fails is skipped and the rest of the archive is
                                // still read.
                                if (!IsInsideFolder(DbPath, DbPath + theEntry.Name + "~") || !IsInsideFolder(DbPath, DbPath + theEntry.Name))
                                {
                                    continue;
                                }
                                fwStream = new FileStream(DbPath + theEntry.Name + "~", FileMode.Create);
                            }

                            else if (theEntry.Name.StartsWith("Archiv/"))
                            {
                                // "Archiv/" is 7 characters, so for "Archiv/YYYY/12345678-abc.pdf"
                                // the year is "YYYY" and strNumber, cut from index 12 after the
                                // slash, is "12345678-abc.pdf".
                                strYear = theEntry.Name.Substring(7, 4);
                                strNumber = theEntry.Name.Substring(12);
                                if (!IsInsideFolder(ArchivPath, ArchivPath + strYear)
                                    || !IsInsideFolder(ArchivPath, ArchivPath + strYear + "\\" + strNumber + "~")
                                    || !IsInsideFolder(ArchivPath, ArchivPath + strYear + "\\" + strNumber))
                                {
                                    continue;
                                }
                                Util.CreateDirectory(ArchivPath + strYear);
                                fwStream = new FileStream(ArchivPath + strYear + "\\" + strNumber + "~", FileMode.Create);
                            }

                            else if (theEntry.Name.StartsWith("Auswertungen/"))
                            {
                                // "Auswertungen/" is 13 characters. The year is at 13–16, the
                                // month at 18–19 and the file name from 21. Files go straight to
                                // their final name in the "~" + month folder, with no temp file.
                                strYear = theEntry.Name.Substring(13, 4);
                                String sMonth = theEntry.Name.Substring(18, 2);
                                strNumber = theEntry.Name.Substring(21);
                                if (!IsInsideFolder(ArchivPath, ArchivPath + @"Auswertungen\" + strYear + @"\~" + sMonth)
                                    || !IsInsideFolder(ArchivPath, ArchivPath + @"Auswertungen\" + strYear + @"\~" + sMonth + @"\" + strNumber))
                                {
                                    continue;
                                }
                                Util.CreateDirectory(ArchivPath + @"Auswertungen\" + strYear + @"\~" + sMonth);
                                fwStream = new FileStream(ArchivPath + @"Auswertungen\" + strYear + @"\~" + sMonth + @"\" + strNumber, FileMode.Create);
                            }

                            else if (theEntry.Name.StartsWith("Bilder/"))
                            {
                                // "Bilder/" is 7 characters, so everything after it, including any
                                // deeper folders, becomes the file name under Bilder.
                                strNumber = theEntry.Name.Substring(7);
                                if (!IsInsideFolder(ArchivPath, ArchivPath + @"Bilder\" + strNumber + "~")
                                    || !IsInsideFolder(ArchivPath, ArchivPath + @"Bilder\" + strNumber))
                                {
                                    continue;
                                }
                                Util.CreateDirectory(ArchivPath + @"Bilder\");
                                fwStream = new FileStream(ArchivPath + @"Bilder\" + strNumber + "~", FileMode.Create);
                            }
                            else
                            {
                                // Any other entry is flattened to the text after its last '/' and
                                // written straight to DbPath.
                                String name = theEntry.Name;
                                int i = name.LastIndexOf('/');
                                if (i != -1)
                                    name = name.Substring(i + 1, name.Length - (i + 1));
                                if (!IsInsideFolder(DbPath, DbPath + name))
                                {
                                    continue;
                                }
                                fwStream = new FileStream(DbPath + name, FileMode.Create);
                            }
                            byte[] data = new byte[Properties.Settings.Default.BufferSize];
                            // Reads the entry until Read returns 0 or less, checking for cancel
                            // and updating progress before every chunk.
                            while (true)
                            {
                                //if the process was canceled, return with false
                                if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
                                {
                                    return false;
                                }
                                UI.ProgressThreadDialog.RaiseUpdateProgress(1, Properties.Resources.IDS_IMPORT_ONLINE_DATA, iTotalCount + s.Position, iEntireFilesSize);

                                int iSize = s.Read(data, 0, data.Length);
                                if (iSize <= 0)
                                {
                                    break;
                                }
                                fwStream.Write(data, 0, iSize);
                            }
                            fwStream.Close();

                            if (theEntry.Name.EndsWith(".db3"))
                            {
                                // When decryption returns a different path, the encrypted "~" file
                                // is no longer needed and is deleted. When it returns the same
                                // path, that "~" file itself is moved into place below.
                                string tempPathDb3 = Util.DeCryptFileToTempFile(DbPath + theEntry.Name + "~");
                                if (tempPathDb3 != (DbPath + theEntry.Name + "~"))
                                {
                                    Util.DeleteFile(DbPath + theEntry.Name + "~");
                                }
                                try
                                {
                                    //Added for new lohn db filenames
                                    if (Util.WildcardMatch("lohn????.db3", theEntry.Name, true))
                                    {
                                        // A year already in the list is not added again.
                                        if (!listNewLohnYears.Contains(Convert.ToInt32(theEntry.Name.Substring(4, 4))))
                                        {
                                            listNewLohnYears.AddLast(Convert.ToInt32(theEntry.Name.Substring(4, 4)));
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception();
                                    }
                                }
                                catch (Exception)
                                {
                                    Util.MoveOverwriteFile(tempPathDb3, DbPath + theEntry.Name);
                                    continue;
                                }
                                Util.MoveOverwriteFile(tempPathDb3, DbPath + theEntry.Name);

                                //Datenbankverbindungen neu aufbauen
                                if (m_DB != null)
                                {
                                    // After a new lohn file is in place, available years are read
                                    // again from the database.
                                    m_DB.GetAvailableLohnYears();
                                }
                            }
                            // Picture and archive files keep their "~" name until fully written;
                            // only then are they moved to the final name.
                            if (theEntry.Name.StartsWith("Bilder/"))
                            {
                                Util.MoveOverwriteFile(ArchivPath + @"Bilder\" + strNumber + "~", ArchivPath + @"Bilder\" + strNumber);
                            }
                            else if (theEntry.Name.StartsWith("Archiv/"))
                            {
                                Util.MoveOverwriteFile(ArchivPath + strYear + "\\" + strNumber + "~", ArchivPath + strYear + "\\" + strNumber);

                                if (strNumber != null)
                                {
                                    // Only names of 16 or 20 characters with '-' at index 8 are
                                    // collected. For "12345678-abc.pdf" (16 characters) the number
                                    // 12345678 is stored under its year, once only.
                                    if (strNumber.Length == 16 || strNumber.Length == 20)
                                    {
                                        if (strNumber[8] == '-')
                                        {
                                            // A non-numeric year throws here and ends up in the
                                            // general catch below, which reports a decompression
                                            // error.
                                            int iYear = Convert.ToInt32(strYear);
                                            if (!listNewArchivFiles.ContainsKey(iYear))
                                            {
                                                listNewArchivFiles.Add(iYear, new List<int>());
                                            }
                                            strNumber = strNumber.Substring(0, 8);
                                            int iNumber;
                                            if (Int32.TryParse(strNumber, out iNumber))
                                            {
                                                if (!listNewArchivFiles[iYear].Contains(iNumber))
                                                {
                                                    listNewArchivFiles[iYear].Add(iNumber);
                                                }
                                            }


                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (IOException IOEx)
                {
                    // IO errors get their own message. Years are refreshed because database files
                    // from earlier entries may already have been replaced.
                    Lanravan.UI.MessageBoxEx.Show(Properties.Resources.IDS_DECOMPRESS_IO_ERROR + "\r\n" + IOEx.Message, Properties.Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    //get new avavilable years if db changes be recognized
                    if (m_DB != null)
                    {
                        m_DB.GetAvailableLohnYears();
                    }

                    return false;
                }
                catch (Exception Ex)
                {
                    Lanravan.UI.MessageBoxEx.Show( Properties.Resources.IDS_DECOMPRESS_ERROR + "\r\n" + Ex.Message, Properties.Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Other errors are reported and also logged before the same refresh and false
                    // result.
                    Util.LogException(Ex, false);
                    //get new avavilable years if db changes be recognized
                    if (m_DB != null)
                    {
                        m_DB.GetAvailableLohnYears();
                    }
                    return false;
                }
                finally
                {
                    // The finally block runs on every exit, including cancel and error returns, so
                    // each opened archive is closed and its downloaded file deleted.
                    s.Close();
                    Util.DeleteFile(arrayFiles[curFileNr]);
                }
                // This step runs only after an archive was read to its end without returning.
                iTotalCount += iFileSizes[curFileNr];
            }
            return true;
        }

        /// <summary>
        /// Returns true when path, made absolute, starts with the folder of basePath, compared
        /// ignoring case. Appending "_" makes a trailing separator count. "C:\Data\" becomes
        /// "C:\Data\_", whose folder is "C:\Data", so the check prefix is "C:\Data\". Without the
        /// separator, "C:\Data" becomes "C:\Data_", and the prefix becomes "C:\". Names that climb
        /// out with ".." fail the check.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"));
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Groups the document paths by base name, builds one short note change per group with the
        /// .info file's note as message and the other files as documents, and saves groups that
        /// gained documents. All files of a group handled without an exception are returned in
        /// arrDoneDocs. The only return value is true.
        /// </summary>
        private bool SaveDocsToNoteChange(string[] arrayFiles, out List<string> arrDoneDocs)
        {
            arrDoneDocs = new List<string>();
            Dictionary<string, SortedDictionary<int, string>> dictFiles = new Dictionary<string, SortedDictionary<int, string>>();
            foreach (string strFile in arrayFiles)
            {
                // Splits a path at its last '_' and last '.'. "doc_1.pdf" gives name "doc" and
                // number "1". "a_b.pdf" has a non-digit number, so the name becomes "a_b" and the
                // number 0.
                int start = strFile.LastIndexOf('_');
                int end = strFile.LastIndexOf('.');
                string fileType = Path.GetExtension(strFile);
                string name = strFile.Substring(0, start);
                string number = strFile.Substring(start + 1, end - (start + 1));
                if (!Util.IsDigitsOnly(number))
                {
                    name = strFile.Substring(0, end);
                }
                int iNumber = 0;
                int.TryParse(number, out iNumber);
                // A .info file gets key -1, so the SortedDictionary puts it first and the note
                // message is set before any document is added.
                if (fileType == ".info")
                {
                    iNumber = -1;
                }
                if (dictFiles.ContainsKey(name))
                {
                    // SortedDictionary.Add throws on a number repeated within one group, and this
                    // loop has no catch.
                    dictFiles[name].Add(iNumber, strFile);
                }
                else
                {
                    dictFiles.Add(name, new SortedDictionary<int, string>());
                    dictFiles[name].Add(iNumber, strFile);
                }
            }

            foreach (KeyValuePair<string, SortedDictionary<int, string>> kvpFiles in dictFiles)
            {
                try
                {
                    Lanravan.Lohn24.Changes.ShortNoteChange snote = (Lanravan.Lohn24.Changes.ShortNoteChange)Lanravan.Lohn24.Changes.Change.GetNewObject(Lanravan.Lohn24.Changes.ChangeType.ShortNoteChange);
                    foreach (KeyValuePair<int, string> tuple in kvpFiles.Value)
                    {
                        // A missing file stops the group; documents added before it still count.
                        if (!File.Exists(tuple.Value))
                        {
                            break;
                        }

                        if (tuple.Key == -1)
                        {
                            // The .info file is read as JSON and only its note field is used, as
                            // the note's message.
                            OnlineDocJsonClass jsonData = (OnlineDocJsonClass)Newtonsoft.Json.JsonConvert.DeserializeObject(File.ReadAllText(tuple.Value), typeof(OnlineDocJsonClass));
                            snote.Message = jsonData.note;
                        }
                        else if (Instance.IsFileImportAllowed(tuple.Value) && !snote.AddDocument(tuple.Value))
                        {
                            // A file refused by IsFileImportAllowed is skipped, but a failed
                            // AddDocument stops the rest of the group.
                            break;
                        }
                    }

                    // A note is only kept when it holds a document. It is added to the in-memory
                    // Changes list and saved as a new change.
                    if (snote.DocumentsCount > 0)
                    {
                        Changes.AddLast(snote);
                        m_DB.SaveChangeAsNew(snote);
                    }
                    // Every file of the group is marked done, even when no note was saved. An
                    // exception earlier in the try skips this marking.
                    foreach (string strFile in kvpFiles.Value.Values)
                    {
                        arrDoneDocs.Add(strFile);
                    }
                }
                catch (Exception)
                {
                }
            }
            return true;
        }

        /// <summary>
        /// Löscht Lohn24 Files auf dem Server
        /// </summary>
        private bool DeleteLohnFilesFromServer()
        {
            // Success depends only on the request itself; the response text is not checked.
            string Response;
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("account", OfficeID);
            values.Add("mandant", MandantID);
            values.Add("mandantCode", MandantCode);

            if (!Util.GetResponseStringFromURL("deleteLohn.php", values, out Response))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes each document on the server by file name and then removes the local copy. The
        /// first failed request returns false, leaving the remaining files on both sides.
        /// </summary>
        private bool DeleteDocFilesFromServer(string[] arrDoneDocs)
        {
            foreach (string strFile in arrDoneDocs)
            {
                // The server knows the file only by name, so the part after the last backslash is
                // sent.
                string[] pathArray = strFile.Split('\\');
                string Response;
                Dictionary<string, string> values = new Dictionary<string, string>();
                values.Add("account", OfficeID);
                values.Add("mandant", MandantID);
                values.Add("accessCode", MandantCode);
                values.Add("file", pathArray[pathArray.Length - 1]);
                if (!Util.GetResponseStringFromURL("deleteDoc.php", values, out Response))
                {
                    return false;
                }
                Util.DeleteFile(strFile);
            }
            return true;
        }
        /// <summary>
        /// Asks the server to move the account to newOfficeID. It succeeds only when the request
        /// works and the response is exactly "0", and only then is the change written to the
        /// database.
        /// </summary>
        private bool ChangeCustomerID(string newOfficeID)
        {
            string Response;
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("account", OfficeID);
            values.Add("mandant", MandantID);
            values.Add("mandantCode", MandantCode);
            values.Add("newAccount", newOfficeID);

            if (!Util.GetResponseStringFromURL("changeCustomerID.php", values, out Response) || Response != "0")
            {
                return false;
            }

            m_DB.ChangeCustomerID(newOfficeID);
            return true;
        }

        /// <summary>
        /// Runs the send inside the progress dialog after optional prompts, and returns true only
        /// when the dialog's result is OK. An Update result closes the main form and ends the
        /// process.
        /// </summary>
        private bool SendLohn24Data(string message, string targetFolder)
        {
            CheckForNewCustomerIDChange();

            // If a month still has bulk-edit entries that were not transferred, only users with a
            // bulk-edit right are asked what to do.
            DateTime? notTransferedDate = m_DB.GetMonthWithUntransferedBulkEditEntries();
            if (notTransferedDate != null)
            {
                if (CurrentUser.RightBulkEdit.Count > 0)
                {
                    var res = Lanravan.UI.MessageBoxEx.Show(MainForm, string.Format(Properties.Resources.IDS_SEND_WITH_UNTRANSFERED_BULK_EDIT_ENTRIES, notTransferedDate), Properties.Resources.IDS_QUESTION, "Zur Mengenerfassung", "Versand fortsetzen", "Abbrechen", MessageBoxIcon.Question);
                    // An OK answer switches the main form to that month and stops the send. A No
                    // answer stops it as well, and any other answer continues.
                    if (res == DialogResult.OK)
                    {
                        MainForm.SetContent('\u0001', '\u0001');
                        SetCurrentMonth(notTransferedDate.Value.Year, notTransferedDate.Value.Month);
                        return false;
                    }
                    else if (res == DialogResult.No)
                    {
                        return false;
                    }

                }

            }

            bool IsAttendanceCountTimeSend = false;
            // The confirmation is asked only when no target folder is given; Cancel ends the
            // method before anything is sent.
            if (string.IsNullOrEmpty(targetFolder) && Lanravan.UI.MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_START_SENDING_DATA, Lanravan.Lohn24.Properties.Resources.IDS_QUESTION, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {

                return false;
            }
            // The database change checker is paused while StartProgressThreadDialog runs
            // SendLohn24DataDelegate with the message and folder, and resumed afterwards. Status
            // and ReturnValue are read only after it returns.
            MainForm.PauseDBChangeChecker();
            Lanravan.Lohn24.UI.ProgressThreadDialog.StartProgressThreadDialog(2, true, false, SendLohn24DataDelegate, new object[] { message, targetFolder });
            MainForm.ResumeDBChangeChecker();

            //Der Dialog wurde vom Benutzer geschlossen!
            if (Lanravan.Lohn24.UI.ProgressThreadDialog.Status == Lanravan.Lohn24.UI.ProgressThreadDialog.ProgressThreadStatus.Cancel)
            {
                // A cancel only shows a message. The result check below then turns a missing
                // ReturnValue into CancelOrError, so the method returns false.
                Lanravan.UI.MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_USER_CANCELED_SEND_DATA, Lanravan.Lohn24.Properties.Resources.IDS_CANCEL_TITLE, MessageBoxIcon.Asterisk);
            }

            //Es ist ein Fehler beim Versand aufgetreten
            if (UI.ProgressThreadDialog.Status == UI.ProgressThreadDialog.ProgressThreadStatus.Error)
            {
                return false;
            }

            //Gibt zurück ob ein Update durchgeführt werden soll
            SendLohn24ReturnValue result = (SendLohn24ReturnValue)(Lanravan.Lohn24.UI.ProgressThreadDialog.ReturnValue ?? SendLohn24ReturnValue.CancelOrError);

            //Update
            if (result == SendLohn24ReturnValue.Update)
            {
                if (MainForm != null)
                {
                    // The FormClosed handler is removed before closing so OnMainFormClosed does
                    // not run during this shutdown.
                    MainForm.FormClosed -= OnMainFormClosed;
                    MainForm.Close();
                    MainForm.Dispose();
                }
                Environment.Exit(0);
            }

            //Sende "Daten über nicht versendete Lohnslips" wenn kein Fehler passiert ist
            if ((SendLohn24ReturnValue.OK == result) && IsAttendanceCountTimeSend)
            {
                m_DB.UpdateNotSendedAttendanceTime();
            }

            // Any result other than OK, including CancelOrError, gives false.
            return result == SendLohn24ReturnValue.OK;
        }
    }

}
