/*
 * Activates the program from a hex activation code: the click on the start button checks the
 * code's checksum, splits it into office and client identifiers on the shared Lohn24 instance,
 * fetches data online, then opens the local SQLite database and sets up its users. The context
 * menu can also copy numbered data folders from an older installation into the program folder and
 * then ends the process, or open the proxy settings.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Lanravan.UI;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI.Extras;

namespace Lanravan.Lohn24.UI
{
    using EventArgs = System.EventArgs;
    public partial class EnterLicenceDialog : Dialog
    {
        public EnterLicenceDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the text after the last backslash, so "C:\Data\17" gives "17"; a path without a
        /// backslash comes back whole, and one ending in a backslash gives an empty string.
        /// </summary>
        private string GetFolderName(string folder)
        {
            var index = folder.LastIndexOf("\\");
            return index >= 0 ? folder.Substring(index + 1) : folder;
        }

        /// <summary>
        /// A folder counts as a data folder only if its name parses as an int and it holds a
        /// lohn24.db3 file.
        /// </summary>
        private bool IsD24DataFolder(string folder)
        {
            int n;
            if (!int.TryParse(GetFolderName(folder), out n))
            {
                return false;
            }
            return File.Exists(folder + @"\lohn24.db3");
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            long code;

            try
            {
                // Parse failures and overflow are caught below and shown as a wrong code.
                code = long.Parse(editCode.Text, System.Globalization.NumberStyles.HexNumber);
                // Integer halving drops any odd remainder before the checksum is tested.
                code = code / 2;
                int cs = 0;
                // The digits above the last three are summed and must equal the last three digits;
                // for 123006 the loop runs over 3, 2 and 1, sums 6 and matches 006.
                for (int i = 0; i < code.ToString().Length - 3; i++)
                    cs += (int)((code / 1000 / Math.Pow(10, i)) % 10);
                if (cs != code % 1000)
                {
                    MessageBoxEx.Show(this, Resources.IDS_WRONG_LICENCE_CODE, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show(this, Resources.IDS_WRONG_LICENCE_CODE, Resources.IDS_INPUT_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Buero : Code/1.000.000.000.000, Mandant : (Code/100.000.000) %10.000, Stammdaten: (Code/1.000) %100.000
            Lohn24.Instance.OfficeID = (code / 1000000000000).ToString();
            Lohn24.Instance.MandantID = (code / 100000000 % 10000).ToString();
            // Padding keeps leading zeros, so 42 becomes "00042".
            Lohn24.Instance.MandantCode = (code / 1000 % 100000).ToString("00000");

            Util.CreateDirectory(Lohn24.Instance.ArchivPath);

            ProgressDialog progress = new ProgressDialog();
            progress.Show();
            // If the online check fails, the dialog stays open with no result set, so the user can
            // retry.
            if (!Lohn24.Instance.CheckForDataOnline(true))
            {
                progress.Close();
                return;
            }
            progress.Close();

            AdoNetSQLiteDB db = new AdoNetSQLiteDB(Lohn24.Instance.DbPath);
            // The database is given the identifiers just derived from the code before its users
            // are read or saved.
            db.SetIdsAndCode(Lohn24.Instance.OfficeID, Lohn24.Instance.MandantID, Lohn24.Instance.MandantCode);

            // Only an empty user table is seeded: a SYS user with every right and the MD5 of the
            // initial password for this client, plus a user "0" with an empty password.
            if (db.GetUsers().Count == 0)
            {
                User user = new User();
                user.Login = "SYS";
                user.Name = "Systemadministrator";
                user.Password = Util.GetMD5(db.GetInitialSysPassword(Lohn24.Instance.MandantID));
                user.SetAllRights(true);
                db.SaveUser(user);
                user = new User();
                user.Login = "0";
                user.Name = "Ohne Passwort";
                user.Password = "";
                db.SaveUser(user);
            }

            // Only the first SYS user decides which message appears; with no SYS user no message
            // is shown and the dialog still closes with OK.
            foreach (User user in db.GetUsers())
            {
                if (user.Login != "SYS")
                    continue;
                if (String.IsNullOrEmpty(user.Password))
                {
                    GetSysPasswordDialog gpd = new GetSysPasswordDialog();
                    gpd.ShowDialog(this);
                    // If the prompt is left empty, the SYS password stays empty.
                    if (!String.IsNullOrEmpty(gpd.Password))
                    {
                        user.Password = Util.GetMD5(gpd.Password);
                        db.SaveUser(user);
                    }
                    MessageBoxEx.Show(Resources.IDS_INITIAL_DOWNLOAD_SUCCESSFUL, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBoxEx.Show(Resources.IDS_INITIAL_DOWNLOAD_SUCCESSFUL_NEW_USERS, Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                break;
            }

            DialogResult = DialogResult.OK;
            Close();
        }


        private void menuItemMove_Click(object sender, EventArgs e)
        {
            if (MessageBoxEx.Show(this, Resources.IDS_SELECT_MOVE_DATA, Resources.IDS_INFORMATION, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
                return;

            if (folderBrowser.ShowDialog() == DialogResult.Cancel)
                return;

            var folders = new List<string>();
            // The chosen folder is taken on its own if it qualifies; otherwise only its direct
            // subfolders are checked.
            if (IsD24DataFolder(folderBrowser.SelectedPath))
            {
                folders.Add(folderBrowser.SelectedPath);
            }
            else
            {
                foreach (var folder in Directory.GetDirectories(folderBrowser.SelectedPath))
                {
                    if (IsD24DataFolder(folder))
                    {
                        folders.Add(folder);
                    }
                }
            }

            if (folders.Count == 0)
            {
                MessageBoxEx.Show(this, Resources.IDS_NO_D24_DATA_FOUND, Resources.IDS_ERROR, MessageBoxIcon.Error);
                return;
            }

            try
            {
                using (new WaitCursor())
                {
                    foreach (var folder in folders)
                    {
                        // Each folder is copied under its own name into the program folder.
                        Util.CopyDirectory(folder, Application.StartupPath + @"\" + GetFolderName(folder));
                    }
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show(this, Resources.IDS_NO_WRITE_ACCESS, Resources.IDS_ERROR, MessageBoxIcon.Error);
                // A failed copy shows the write-access error and ends the process, so the success
                // message is not reached.
                Environment.Exit(0);
            }

            MessageBoxEx.Show(this, Resources.IDS_MOVE_DATA_DONE, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
            // The process always ends after an import, whether or not activation was done.
            Environment.Exit(0);
        }

        private void proxyEinstellungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProxySettingsDialog proxySettingsDialog = new ProxySettingsDialog();
            proxySettingsDialog.ShowDialog();
        }
    }
}
