/*
 * Starts the application and handles exceptions that escape the Windows Forms message loop,
 * offering database repair and an optional error report. The handler logs the exception, saves a
 * screenshot, shows the message and calls SendBugReport. SendBugReport writes a system log and
 * shows a dialog whose choices decide what is sent. On confirmation SendBugReportDelegate runs in
 * a progress dialog: it zips the chosen files from the log folder, posts the archive to a server
 * in chunks and finalizes the report under a shared timestamp. Temporary files live in
 * Util.Log.Path and are deleted when the report is cancelled or fails.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Principal;
using ICSharpCode.SharpZipLib.Zip;
using System.Net;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;

using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24
{
	static class Program
	{
		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Registered before Application.Run so that exceptions thrown on the UI thread during
			// the message loop reach the handler instead of ending the process.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

			Application.Run(new StartApplication(args));
		}

		/// <summary>
		/// Erfaßt eine Exception während Application.Run()
		/// </summary>
		private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			try {
				// Access violations, and Win32 errors with native code 0, are only logged (with
				// false as the second argument), and the user sees nothing.
				if (e.Exception is AccessViolationException) {
					Util.LogException(e.Exception, false);
					return;
				} else if (e.Exception is Win32Exception && ((Win32Exception)e.Exception).NativeErrorCode == 0) {
					Util.LogException(e.Exception, false);
					return;
				}

				// Errors in the repair path are swallowed so the general logging and reporting
				// below still run. If the repair fails, the user is offered a report here and the
				// code then continues to the general handling.
				try {
					if (e.Exception.Message.Contains("The database disk image is malformed") || e.Exception.Message.Contains("database disk image is malformed")) {
						MessageBoxEx.Show("Es wurde ein Fehler in der Datenbank erkannt. LANVITRA Lohn versucht nun die Datenbank zu reparieren.", "Reparatur erforderlich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

						string db = Lohn24.Instance.DbPath + "lohn24.db3";
						// A successful compaction exits the process, so the user restarts with the
						// repaired file.
						if (Lohn24.Instance.CompaqSQLiteDB(db)) {
							MessageBoxEx.Show("Die Reparatur der Datenbank war erfolgreich. Bitte starten Sie LANVITRA Lohn erneut.", "Reparatur erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							Environment.Exit(0);
						} else {
							MessageBoxEx.Show("Die Reparatur war nicht erfolgreich.");
							SendBugReport(true);
						}
					}
				} catch (Exception) {}

				// Logging and the screenshot come before the message box opens and before
				// SendBugReport, so the files already exist when the report dialog and upload look
				// for them.
				Util.LogException(e.Exception, true);
				CreateScreenshot();
				MessageBoxEx.Show(Resources.IDS_UNEXPECTED_ERROR + e.Exception.Message, Resources.IDS_ERROR, MessageBoxIcon.Error);

				SendBugReport(true);
			} catch(Exception ex) {
				// If the handler itself fails, the raw exception text is shown with the plain
				// MessageBox and the process exits even if showing the box throws.
				try {
					MessageBox.Show(ex.ToString(), Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} finally {
					Environment.Exit(0);
				}
			}
		}


		private static void CreateSystemLog()
		{
			// Collects version, account, client, Windows and antivirus details into one text and
			// writes it to system.log in the log folder, replacing any earlier file. Any failure
			// is swallowed, so the file may be missing; SendBugReportDelegate checks for it before
			// zipping.
			string tempPath = Util.Log.Path;

			try {
				Util.DeleteFile(tempPath + "\\system.log", true);
				FileVersionInfo fileVersion = null;
				// The version comes from lohn24.exe in the startup folder; if that file is absent,
				// the log says so instead.
				if (File.Exists(Application.StartupPath + "\\lohn24.exe")) {
					fileVersion = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\lohn24.exe");
				}
				WindowsIdentity userId = WindowsIdentity.GetCurrent();

				string buffer;
				buffer  = "LANVITRA Lohn-Version: " + (fileVersion == null ? "lohn24.exe nicht gefunden!" : fileVersion.ProductVersion) + "\r\n";
				buffer += "Programm-Pfad: " + Application.StartupPath + "\r\n";
				buffer += "Lohnbuchhalter: " + Lohn24.Instance.OfficeID + "\r\n";
				buffer += "MandantenID: " + Lohn24.Instance.MandantID + "\r\n";
				buffer += "Mandanten Code: " + Lohn24.Instance.MandantCode + "\r\n";
				// Before login CurrentUser is null, and both login fields show a question mark.
				if (Lohn24.Instance.CurrentUser == null) {
					buffer += "LANVITRA Lohn-Login: ?\r\n";
					buffer += "LANVITRA Lohn-PersonID: ?\r\n";
				} else {
					buffer += "LANVITRA Lohn-Login: " + Lohn24.Instance.CurrentUser.Login + "\r\n";
					buffer += "LANVITRA Lohn-PersonID: " + (Lohn24.Instance.CurrentUser.PersonID == null ? "---" : Lohn24.Instance.CurrentUser.PersonID.ToString()) + "\r\n";
				}
				buffer += "Betriebssystem: " + OSInfo.FullInfo() + "\r\n";
				buffer += "Systemverzeichnis: " + Environment.SystemDirectory + "\r\n";
				buffer += "Windows-Benutzer: " + (userId == null ? "?" : userId.Name) + "\r\n";
				buffer += "Gruppen des Windows-Benutzer: ";
				if (userId != null && userId.Groups != null) {
					foreach (IdentityReference group in userId.Groups) {
						// Each group SID is translated to its readable account name, and each
						// entry is followed by a comma and a space.
						NTAccount ntAccount = (NTAccount)group.Translate(typeof(NTAccount));
						buffer += ntAccount.Value + ", ";
					}
					buffer += "\r\n";
				};

				buffer += "Anti-Virus-Programm: ";
				try {
					// Windows versions below 6 are queried through the WMI namespace
					// root\SecurityCenter, later ones through root\SecurityCenter2, which also
					// supplies productState. A failed query only adds its message to the log line.
					if (Environment.OSVersion.Version.Major < 6) {
						ManagementObjectSearcher search = new ManagementObjectSearcher(@"\\" + Environment.MachineName + "\\root\\SecurityCenter", "SELECT * FROM AntivirusProduct");
						foreach (ManagementObject av in search.Get()) {
							buffer += av.Properties["displayName"].Value + ", ";
						}
					} else {
						ManagementObjectSearcher search = new ManagementObjectSearcher(@"\\" + Environment.MachineName + "\\root\\SecurityCenter2", "SELECT * FROM AntivirusProduct");
						foreach (ManagementObject av in search.Get()) {
							buffer += av.Properties["displayName"].Value + " (productState: " + av.Properties["productState"].Value + "), ";
						}
					}
				} catch(Exception e) {
					buffer += "Exception bei der Suche: " + e.Message;
				}
				buffer += "\r\n";
				

				using (StreamWriter sw = new StreamWriter(tempPath + "\\system.log")) {
					sw.Write(buffer);
					sw.Close();
				}
			} catch {}
		}


		internal static void CreateScreenshot()
		{
			// Writes screenshot.jpg to the log folder, replacing any earlier one. The captured
			// area has the main form's width and height and starts at the screen's top-left corner
			// rather than at the form's position. Failures are ignored.
			string tempPath = Util.Log.Path;

			try {
				Util.CreateDirectory(tempPath);
				Util.DeleteFile(tempPath + "\\screenshot.jpg", true);
				int width = Lohn24.Instance.MainForm.Width;
				int height = Lohn24.Instance.MainForm.Height;
				using (Bitmap bmp = new Bitmap(width, height)) {
					Graphics graphics = Graphics.FromImage(bmp);
					graphics.CopyFromScreen(0, 0, 0, 0, new Size(width, height));
					bmp.Save(Path.Combine(tempPath, "screenshot.jpg"), ImageFormat.Jpeg);
				}
			} catch {}
		}


		public static object SendBugReportDelegate(object[] param)
		{
			// Runs inside the progress dialog, which passes the ExceptionDialog as param[0]. Its
			// SystemLog, Screenshot and Data flags choose the archive contents, and its Message
			// goes into the final request. Returns true after a successful upload and false after
			// a cancel or error.
			ExceptionDialog form = (ExceptionDialog)param[0];

			string tempPath = Util.Log.Path;
			// The same timestamp is sent with every chunk and with the final request, so the
			// server can group the parts of one report.
			string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");

			if (ProgressThreadDialog.Status != ProgressThreadDialog.ProgressThreadStatus.Cancel) {
				// Bar 0 tracks the whole job and bar 1 the current step; building the archive
				// fills bar 1 in quarters.
				ProgressThreadDialog.RaiseUpdateProgress(0, Resources.IDS_SENDING_BUGREPORT_TASK, 0);
				ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_CREATING_BUGREPORT_TASK, 0);

				// Zip-File erstellen
				try {
					using (new WaitCursor()) {
						Util.CreateDirectory(tempPath);

						ZipOutputStream zip = new ZipOutputStream(File.Create(tempPath + "\\report.zip"));
						// Level 9 is the strongest compression SharpZipLib offers.
						zip.SetLevel(9);

						try {
							if (form.SystemLog && File.Exists(tempPath + "\\system.log")) {
								Util.AddFileToZipArchiv(zip, tempPath + "\\system.log", "system.log");
							}
						} catch {}
						// Cancellation is checked after each step; jumping to eOut deletes the
						// temp files and returns false.
						if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
						ProgressThreadDialog.RaiseUpdateProgress(1, 25);

						try {
							if (form.Screenshot && File.Exists(tempPath + "\\screenshot.jpg")) {
								Util.AddFileToZipArchiv(zip, tempPath + "\\screenshot.jpg", "screenshot.jpg");
							}
						} catch {}
						if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
						ProgressThreadDialog.RaiseUpdateProgress(1, 50);

						try {
							string[] logFiles = Util.GetFiles(tempPath, "log_????-??-??.log");
							Array.Sort(logFiles);
							// Files are sorted by name and taken from the end, at most nine of
							// them. With 12 files, i runs from 11 down to 3.
							for (int i = logFiles.Length - 1; i >= 0 && i > logFiles.Length - 10; i--) {
								Util.AddFileToZipArchiv(zip, logFiles[i], "logs\\" + Path.GetFileName(logFiles[i]));
							}
						} catch{}
						if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
						ProgressThreadDialog.RaiseUpdateProgress(1, 75);

						try {
							if (form.Data && !string.IsNullOrEmpty(Lohn24.Instance.MandantID)) {
								Util.CreateDirectory(Lohn24.Instance.DbPath);
								string[] files = Util.GetFiles(Lohn24.Instance.DbPath, "*.db3");
								foreach (string file in files) {
									// Each database file is copied to one temp file that is
									// overwritten for every file. The copy is stored in a folder
									// named after the MandantID, and the temp file is deleted
									// after the loop.
									Util.CopyOverwriteFile(file, Lohn24.GetTempPath() + "~temp.db");
									Util.AddFileToZipArchiv(zip, Lohn24.GetTempPath() + "~temp.db", Lohn24.Instance.MandantID + "\\" + Path.GetFileName(file));
								}
								Util.DeleteFile(Lohn24.GetTempPath() + "~temp.db", true);
							}
						} catch {}
						if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
						ProgressThreadDialog.RaiseUpdateProgress(1, 100);

						// The archive is finished and closed before its length is read for the
						// upload.
						zip.Finish();
						zip.Close();
						zip.Dispose();
						if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
						ProgressThreadDialog.RaiseUpdateProgress(0, 50);

						// Report senden
						ProgressThreadDialog.RaiseUpdateProgress(1, Resources.IDS_UPLOAD_BUGREPORT_TASK, 0);
						long totalBytes, sentBytes;

						FileInfo fileInfo = new FileInfo(tempPath + "\\report.zip");
						totalBytes = fileInfo.Length;
						sentBytes = 0;
						FileStream fileStream = File.OpenRead(tempPath + "\\report.zip");
						// The outer loop reads the archive in BufferSize pieces; the inner loop
						// sends each piece in parts of at most UploadBlocks bytes.
						byte[] buffer = new byte[Settings.Default.BufferSize];
						while (sentBytes < totalBytes) {
							long bytesRead = fileStream.Read(buffer, 0, buffer.Length);
							sentBytes += bytesRead;

							// chunk-weise senden
							long pendingBytes = 0;
							while (pendingBytes < bytesRead) {
								HttpFormPoster poster;
								try {
									poster = new HttpFormPoster("https://" + Lohn24.D24Server + "/lohn24/bugReport2.php");
								} catch(Exception e) {
									MessageBoxEx.Show(Resources.IDS_SERVER_ERROR + e.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
									goto eOut;
								}
								poster.AddValue("account", Lohn24.Instance.OfficeID);
								poster.AddValue("mandant", Lohn24.Instance.MandantID);
								poster.AddValue("timeStamp", timeStamp);
								// fromByte is the file offset of this part: the start of the
								// buffer (sentBytes - bytesRead) plus what the server has already
								// accepted from it. With BufferSize 4096 and UploadBlocks 1024, a
								// first read of 4096 bytes gives offsets 0, 1024, 2048 and 3072,
								// as long as the server answers 1024 each time.
								poster.AddValue("fromByte", sentBytes - bytesRead + pendingBytes);
								// The last part of a buffer can be shorter than UploadBlocks, so
								// only the remaining bytes are sent.
								if (bytesRead - pendingBytes < Settings.Default.UploadBlocks) {
									poster.AddBinary(buffer, "attachment", (int)pendingBytes, (int)(bytesRead - pendingBytes));
								} else {
									poster.AddBinary(buffer, "attachment", (int)pendingBytes, Settings.Default.UploadBlocks);
								}

								HttpWebResponse response;
								try {
									response = poster.GetResponse();
								} catch(WebException e) {
									// TrustFailure means the TLS certificate check failed and gets
									// its own message; every other web error shows the general
									// server error.
									if (e.Status == WebExceptionStatus.TrustFailure) {
										MessageBoxEx.Show(Resources.IDS_INVALID_PUBLIC_KEY + e.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
									} else {
										MessageBoxEx.Show(Resources.IDS_SERVER_ERROR + e.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									goto eOut;
								}
								if (response.StatusCode != HttpStatusCode.OK) {
									MessageBoxEx.Show(Resources.IDS_HTTP_ERROR + response.StatusDescription, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
									goto eOut;
								}

								Stream responseStream = response.GetResponseStream();
								if (responseStream != null) {
									StreamReader reader = new StreamReader(responseStream, Encoding.GetEncoding("utf-8"));
									string receivedBuffer = reader.ReadToEnd();
									reader.Close();

									// A reply of -1 shows the wrong-online-code message, and a
									// reply starting with -3| carries a date for the
									// not-yet-activated message. Any other reply must parse as an
									// integer count of accepted bytes.
									if (receivedBuffer == "-1") {
										MessageBoxEx.Show(Resources.IDS_ONLINE_CODE_WRONG, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
										goto eOut;
									} else if (receivedBuffer.StartsWith("-3|")) {
										// Reorders a reply shaped -3|YYYY-MM-DD into DD.MM.YYYY
										// for the message.
										string activation = receivedBuffer.Substring(11, 2) + "." + receivedBuffer.Substring(8, 2) + "." + receivedBuffer.Substring(3, 4);
										MessageBoxEx.Show(string.Format(Resources.IDS_NOT_ACTIVATED_YET, activation), Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
										goto eOut;
									}
									try {
										// The accepted count advances pendingBytes; the inner loop
										// ends once the whole buffer is acknowledged.
										pendingBytes += Convert.ToInt32(receivedBuffer);
									} catch (FormatException) {
										MessageBoxEx.Show(Resources.IDS_UNKNOWN_ERROR + receivedBuffer, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
										goto eOut;
									}
								}

								if (ProgressThreadDialog.Status == ProgressThreadDialog.ProgressThreadStatus.Cancel) goto eOut;
								// Progress shows the file offset acknowledged so far against the
								// archive size.
								ProgressThreadDialog.RaiseUpdateProgress(1, sentBytes - bytesRead + pendingBytes, totalBytes);
							}
						}
						fileStream.Close();
						fileStream.Dispose();
						ProgressThreadDialog.RaiseUpdateProgress(0, 90);

						// restliche Daten des Berichtes an Server senden
						Dictionary<string, string> _param = new Dictionary<string, string>();
						_param.Add("account", Lohn24.Instance.OfficeID);
						_param.Add("mandant", Lohn24.Instance.MandantID);
						_param.Add("timeStamp", timeStamp);
						_param.Add("message", form.Message);
						_param.Add("subject", "Fehlerbericht aus LANVITRA Lohn");
						string dummy;
						// The final request carries the user's message and a subject. A failed
						// call ends at eOut, the same as a cancel.
						if (!Util.GetResponseStringFromURL("finalizeBugReport.php", _param, out dummy)) {
							goto eOut;
						}

						ProgressThreadDialog.RaiseUpdateProgress(0, 100);
					}
				} catch (Exception ex) {
					MessageBoxEx.Show(Resources.IDS_UNKNOWN_ERROR + ex.Message, Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
					goto eOut;
				}

				MessageBoxEx.Show("Der Fehlerbericht wurde erfolgreich versandt.\r\n\rVielen Dank!", "Danke", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}
			// Cancel and error paths remove report.zip, system.log and screenshot.jpg; the success
			// path returns before reaching this label.
			eOut:
			Util.DeleteFile(tempPath + "\\report.zip", true);
			Util.DeleteFile(tempPath + "\\system.log", true);
			Util.DeleteFile(tempPath + "\\screenshot.jpg", true);
			return false;
		}


		public static void SendBugReport(bool showErrorText)
		{
			try {
				// The system log is written before the dialog, so it exists when the upload
				// chooses its files.
				CreateSystemLog();

				ExceptionDialog form = new ExceptionDialog(showErrorText);
				// Only an OK result starts the upload, in a two-bar progress dialog that runs
				// SendBugReportDelegate with the dialog as its parameter.
				if (form.ShowDialog() == DialogResult.OK) {
					// mit BugReport raus
					ProgressThreadDialog.StartProgressThreadDialog(2, true, true, new ProgressThreadDialog.ProgressDialogStart(SendBugReportDelegate), new object[] { form });
				}

				// The Update and Exit choices apply whether or not a report was sent. The process
				// ends only if an update actually started or Exit was chosen.
				if (form.Update && Lohn24.Instance.CheckForUpdate(true) == Lohn24.UpdateResult.UpdateStarted) Environment.Exit(0);
				if (form.Exit) Environment.Exit(0);

			} catch(Exception ex) {
				// Same fallback as in the exception handler: show the raw exception, then exit.
				try {
					MessageBox.Show(ex.ToString(), Resources.IDS_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} finally {
					Environment.Exit(0);
				}
			}
		}
	}
}
