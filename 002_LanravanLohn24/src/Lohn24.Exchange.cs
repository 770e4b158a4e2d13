using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24
{
    /// <summary>
    /// The data exchange with the D24 server that the data management section and the start
    /// call: receiving the payroll data and documents, sending the client's changes, and the
    /// update check both run first.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// Receives what the D24 server holds for this client: payroll data (on the initial
        /// download the whole installation) and documents.
        /// </summary>
        /// <returns>fehlerfrei?</returns>
        public bool CheckForDataOnline(bool isInitialDownload)
        {
            return IncludeLohnData(isInitialDownload, false, null, false);
        }

        /// <summary>
        /// Receives a payroll delivery that came as a file instead of online.
        /// </summary>
        public bool IncludeLohnDataFromFile(string file)
        {
            return IncludeLohnData(false, true, file, false);
        }

        /// <summary>
        /// Sends the new changes with the user's note to the D24 server, or into targetFolder
        /// when one is given.
        /// </summary>
        public bool SendData(string message, string targetFolder)
        {
            return SendLohn24Data(message, targetFolder);
        }

        /// <summary>
        /// Task of the send dialog: builds the sending copy of the database, uploads it (or
        /// writes it to the target folder) and marks the changes it carries as sent.
        /// </summary>
        /// <param name="paramList">message, target folder (null or empty: online)</param>
        private object SendLohn24DataDelegate(object[] paramList)
        {
            string message = (string)paramList[0];
            string targetFolder = (string)paramList[1];
            bool online = string.IsNullOrEmpty(targetFolder);

            if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
                return SendLohn24ReturnValue.CancelOrError;
            ProgressThreadDialog.RaiseUpdateProgress(0, Resources.IDS_SENDING_DATA_TASK, 0);

            if (online)
            {
                UpdateResult ur = CheckForUpdate(1);
                if (ur == UpdateResult.UpdateStarted)
                    return SendLohn24ReturnValue.Update;
                if (ur == UpdateResult.UserCanceled)
                    return SendLohn24ReturnValue.CancelOrError;
            }
            if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
                return SendLohn24ReturnValue.CancelOrError;

            ProgressThreadDialog.RaiseUpdateProgress(0, 1, 4);
            ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_PREPARE_DATA_TASK, 0);
            // The copy keeps the changes up to the current period (GetDBFileForSending drops the
            // later ones); the new ones among them are marked as sent afterwards.
            List<Change> sentChanges = new List<Change>(SendableChanges);
            string sendPeriods, sendChangesCounts;
            m_DB.GetSendableChangesStrings(out sendPeriods, out sendChangesCounts);
            string file = m_DB.GetDBFileForSending();
            ProgressThreadDialog.RaiseUpdateProgress(1, 100);

            if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
            {
                Util.DeleteFile(file);
                return SendLohn24ReturnValue.CancelOrError;
            }
            ProgressThreadDialog.RaiseUpdateProgress(0, 2, 4);
            string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            try
            {
                if (online)
                {
                    ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_UPLOADING_DATA_TASK, 0);
                    var values = new Dictionary<string, string>();
                    values.Add("account", OfficeID);
                    values.Add("mandant", MandantID);
                    values.Add("mandantCode", MandantCode);
                    values.Add("timeStamp", timeStamp);
                    values.Add("sendPeriods", sendPeriods);
                    values.Add("sendChangesCounts", sendChangesCounts);
                    values.Add("message", message ?? "");
                    if (!UploadFile("sendLohn24Data.php", file, values))
                        return SendLohn24ReturnValue.CancelOrError;
                }
                else
                {
                    string name = Path.Combine(targetFolder, "Lohn24_" + MandantID + "_" + timeStamp);
                    Util.CopyOverwriteFile(file, name + ".dat");
                    if (!string.IsNullOrEmpty(message))
                        File.WriteAllText(name + ".txt", message);
                }
            }
            catch (IOException ex)
            {
                ProgressThreadDialog.RaiseShowCancel(false);
                MessageBoxEx.Show(Resources.IDS_FILE_COPY_ERROR + ex.Message, Resources.IDS_IO_ERROR_TITLE, MessageBoxIcon.Warning);
                return SendLohn24ReturnValue.CancelOrError;
            }
            finally
            {
                Util.DeleteFile(file);
            }

            // From here on the office has the data, so the changes are marked whatever follows.
            ProgressThreadDialog.RaiseShowCancel(false);
            ProgressThreadDialog.RaiseUpdateProgress(0, 3, 4);
            DateTime sendDate = DateTime.Now;
            foreach (Change change in sentChanges)
            {
                change.SendDate = sendDate;
                change.Sender = CurrentUser.Name;
                change.SenderLogin = CurrentUser.Login;
                change.SenderPersonID = CurrentUser.PersonID;
                m_DB.UpdateChange(change);
            }
            Util.InvokeEventHandler(this.ChangesRefreshed, this, System.EventArgs.Empty);
            ProgressThreadDialog.RaiseUpdateProgress(0, 4, 4);
            MessageBoxEx.Show(online ? Resources.IDS_DATA_SUCCESSFULLY_SEND : Resources.IDS_MESSAGE_WITH_DISK_WARNING, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
            return SendLohn24ReturnValue.OK;
        }

        /// <summary>
        /// Uploads the file to the page in pieces of at most UploadBlocks bytes, as the bug report
        /// does: each request carries the values, the piece's offset (fromByte) and the piece
        /// (attachment); the reply is the number of bytes the server took, and the next piece
        /// starts there. "-1" is the server's refusal of the access code.
        /// </summary>
        /// <returns>fehlerfrei?</returns>
        private bool UploadFile(string page, string file, Dictionary<string, string> values)
        {
            byte[] data = File.ReadAllBytes(file);
            long sentBytes = 0;
            while (sentBytes < data.Length)
            {
                if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel)
                    return false;
                HttpFormPoster poster = new HttpFormPoster("https://" + D24Server + "/lohn24/" + page);
                foreach (KeyValuePair<string, string> value in values)
                    poster.AddValue(value.Key, value.Value);
                poster.AddValue("fromByte", sentBytes);
                poster.AddBinary(data, "attachment", (int)sentBytes, (int)Math.Min(Settings.Default.UploadBlocks, data.Length - sentBytes));

                string reply;
                try
                {
                    using (HttpWebResponse response = poster.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        reply = reader.ReadToEnd();
                }
                catch (WebException e)
                {
                    ProgressThreadDialog.RaiseShowCancel(false);
                    MessageBoxEx.Show((e.Status == WebExceptionStatus.TrustFailure ? Resources.IDS_INVALID_PUBLIC_KEY : Resources.IDS_SERVER_ERROR) + e.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                int taken;
                if (reply == "-1")
                {
                    ProgressThreadDialog.RaiseShowCancel(false);
                    MessageBoxEx.Show(Resources.IDS_ONLINE_CODE_WRONG, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!int.TryParse(reply, out taken) || taken <= 0)
                {
                    ProgressThreadDialog.RaiseShowCancel(false);
                    MessageBoxEx.Show(Resources.IDS_UNKNOWN_ERROR + reply, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                sentBytes += taken;
                ProgressThreadDialog.RaiseUpdateProgress(1, sentBytes, data.Length);
            }
            return true;
        }

        /// <summary>
        /// Looks for a new program version when the user asks for it; says so when there is none.
        /// </summary>
        public UpdateResult CheckForUpdate(bool showNoUpdate)
        {
            UpdateResult result = CheckForUpdate(-1);
            if (showNoUpdate && result == UpdateResult.NoUpdateAvailable)
                MessageBoxEx.Show(Resources.IDS_UPDATE_NOT_FOUND_ON_SERVER, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
            return result;
        }

        /// <summary>
        /// Asks the D24 server (checkForUpdate.php) for a newer version than this one. The reply
        /// is empty when there is none, else "version|file"; the user decides, the file comes
        /// from downloadUpdate.php and is started, and the program is then to end.
        /// </summary>
        /// <param name="progressBar">the progress dialog's bar that shows the step, -1 none</param>
        public UpdateResult CheckForUpdate(int progressBar)
        {
            if (progressBar >= 0)
                ProgressThreadDialog.RaiseUpdateProgress(progressBar, Resources.IDS_CHECK_FOR_UPDATE_TASK, 0);
            string version = GetCurrentVersion();
            var values = new Dictionary<string, string>();
            values.Add("account", OfficeID);
            values.Add("mandant", MandantID);
            values.Add("version", version);
            string reply;
            if (!Util.GetResponseStringFromURL("checkForUpdate.php", values, out reply))
                return UpdateResult.Error;
            if (progressBar >= 0)
                ProgressThreadDialog.RaiseUpdateProgress(progressBar, 100);

            string[] offer = reply.Split('|');
            Version offered, current;
            if (offer.Length != 2 || !Version.TryParse(offer[0], out offered) || !Version.TryParse(version, out current) || offered <= current)
                return UpdateResult.NoUpdateAvailable;

            ProgressThreadDialog.RaiseShowCancel(false);
            if (MessageBoxEx.Show(Resources.IDS_NEW_VERSION_AVAILABLE, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return UpdateResult.UserCanceled;

            if (progressBar >= 0)
                ProgressThreadDialog.RaiseUpdateProgress(progressBar, Resources.IDS_DOWNLOAD_UPDATE_TASK, 0);
            string setup = GetTempPath() + Path.GetFileName(offer[1]);
            values.Add("file", offer[1]);
            HttpWebResponse response;
            try
            {
                if (!Util.GetResponseFromURL("downloadUpdate.php", values, out response))
                    throw new WebException(Resources.IDS_UPDATE_NOT_FOUND_ON_SERVER);
                using (response)
                using (FileStream stream = File.Create(setup))
                    response.GetResponseStream().CopyTo(stream);
                MessageBoxEx.Show(Resources.IDS_START_UPDATE, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
                Process.Start(setup);
                return UpdateResult.UpdateStarted;
            }
            catch (Exception ex)
            {
                Util.LogException(ex, false);
                MessageBoxEx.Show(Resources.IDS_CANT_START_UPDATE, Resources.IDS_ERROR, MessageBoxIcon.Error);
                return UpdateResult.Error;
            }
        }
    }
}
