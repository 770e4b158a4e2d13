// Stand-in of the D24 server, the payroll office's server that lohn24.exe exchanges its data with
// (it cannot be had). This file holds its pages, each doing its work on the storage folder:
//   clients/<account>/<mandant>/code.txt        the client's access code (MandantCode)
//   clients/<account>/<mandant>/lohn/           payroll deliveries waiting for download, by name
//                                               (5-digit header length, header text, zip)
//   clients/<account>/<mandant>/initial/        the first delivery, an activation's: never served
//                                               (install-client.py unpacks it)
//   clients/<account>/<mandant>/docs/           documents waiting (name_N.ext, name_0.info)
//   clients/<account>/<mandant>/received/       what the client sent (<timeStamp>.dat, .txt)
//   clients/<account>/<mandant>/bugreports/     bug reports (<timeStamp>.zip, .txt)
//   clients/<account>/<mandant>/hotline.txt     hotline registrations
//   clients/<account>/<mandant>/newAccount.txt  a customer-ID change the office has ordered
//   outbox/                                     mails from sendMailD24.php, one file each
// checkForUpdate.php answers that no update is there.
// Activation belongs to the licence server and is refused: checkForUsedLicenseCode.php says the
// code is in use, checkForLohnInit.php has no initial data, and the checkForLohn.php that follows
// a licence check of the same client within ten minutes is refused as a wrong code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace D24ServerStandIn
{
    class Pages
    {
        readonly string m_Root;
        readonly object m_Lock = new object();
        readonly Dictionary<string, DateTime> m_LicenceChecks = new Dictionary<string, DateTime>();

        public Pages(string root)
        {
            m_Root = root;
        }

        public Reply Answer(string page, Form f)
        {
            lock (m_Lock)
            {
                switch (page)
                {
                    case "checkForUsedLicenseCode.php":
                        m_LicenceChecks[f["account"] + "/" + f["mandant"]] = DateTime.Now;
                        return Reply.Text("1");
                    case "checkForLohnInit.php":
                        return Reply.Text("-1");
                    case "checkForLohn.php":
                        return CheckForLohn(f);
                    case "downloadLohn.php":
                        return Download(f, "mandantCode", "lohn", NthFile(f, "lohn"));
                    case "deleteLohn.php":
                        return Delete(f, "mandantCode", "lohn", null);
                    case "checkForDocs.php":
                        return List(f, "accessCode", "docs");
                    case "downloadDoc.php":
                        return Download(f, "accessCode", "docs", f["file"]);
                    case "deleteDoc.php":
                        return Delete(f, "accessCode", "docs", f["file"] ?? "");
                    case "sendLohn24Data.php":
                        return Upload(f, "mandantCode", "received", ".dat");
                    case "bugReport2.php":
                        return Upload(f, null, "bugreports", ".zip");
                    case "finalizeBugReport.php":
                        return Note(f, null, "bugreports", f["timeStamp"]);
                    case "sendMailD24.php":
                        return SendMail(f);
                    case "registerHotline.php":
                        return RegisterHotline(f);
                    case "checkForChangeCustomer.php":
                        return CheckForChangeCustomer(f);
                    case "changeCustomerID.php":
                        return ChangeCustomerID(f);
                    case "checkForUpdate.php":
                        return CheckForUpdate(f);
                    default:
                        return Reply.Error(404, "no such page");
                }
            }
        }

        /// <summary>
        /// The client's folder when account and mandant name a client the storage holds and the
        /// access code in codeField matches (no codeField: the page carries no code). refusal is
        /// "-2" for a client the storage does not hold, "-1" for a wrong code.
        /// </summary>
        string Client(Form f, string codeField, out string refusal, string mandantField = "mandant")
        {
            refusal = "-2";
            string account = f["account"], mandant = f[mandantField];
            if (!IsDigits(account) || !IsDigits(mandant))
                return null;
            string dir = Path.Combine(m_Root, "clients", account, mandant);
            if (!File.Exists(Path.Combine(dir, "code.txt")))
                return null;
            refusal = "-1";
            if (codeField != null && File.ReadAllText(Path.Combine(dir, "code.txt")).Trim() != f[codeField])
                return null;
            refusal = null;
            return dir;
        }

        static bool IsDigits(string s)
        {
            return !string.IsNullOrEmpty(s) && s.All(char.IsDigit);
        }

        /// <summary>
        /// A plain file name of the folder (no path), or null.
        /// </summary>
        static string FileIn(string dir, string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(new[] { '/', '\\' }) >= 0 || name.StartsWith("."))
                return null;
            string path = Path.Combine(dir, name);
            return File.Exists(path) ? path : null;
        }

        static string[] Files(string dir)
        {
            if (!Directory.Exists(dir))
                return new string[0];
            string[] files = Directory.GetFiles(dir).Select(Path.GetFileName).ToArray();
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        /// <summary>
        /// "name|size|date" for each file, joined by '|'; the size of a payroll delivery is that of
        /// its zip, the part after the header. Empty when nothing waits.
        /// </summary>
        static string Triples(string dir, bool afterHeader)
        {
            var list = new List<string>();
            foreach (string name in Files(dir))
            {
                var info = new FileInfo(Path.Combine(dir, name));
                long size = info.Length - (afterHeader ? HeaderLength(info.FullName) : 0);
                list.Add(name + "|" + size + "|" + info.LastWriteTime.ToString("yyyyMMdd"));
            }
            return string.Join("|", list);
        }

        static int HeaderLength(string file)
        {
            byte[] head = new byte[5];
            using (FileStream stream = File.OpenRead(file))
                stream.Read(head, 0, 5);
            return int.Parse(Encoding.ASCII.GetString(head).Trim());
        }

        Reply CheckForLohn(Form f)
        {
            string dir = Client(f, "mandantCode", out string refusal);
            if (dir == null)
                return Reply.Text(refusal);
            string key = f["account"] + "/" + f["mandant"];
            if (m_LicenceChecks.TryGetValue(key, out DateTime checkedAt))
            {
                m_LicenceChecks.Remove(key);
                if (DateTime.Now - checkedAt < TimeSpan.FromMinutes(10))
                    return Reply.Text("-1");
            }
            return Reply.Text(Triples(Path.Combine(dir, "lohn"), true));
        }

        Reply List(Form f, string codeField, string folder)
        {
            string dir = Client(f, codeField, out string refusal);
            if (dir == null)
                return Reply.Text(refusal);
            return Reply.Text(Triples(Path.Combine(dir, folder), false));
        }

        /// <summary>
        /// The delivery numbered nr (from 1) in the order checkForLohn.php lists them.
        /// </summary>
        string NthFile(Form f, string folder)
        {
            string dir = Client(f, null, out _);
            string[] files = dir == null ? new string[0] : Files(Path.Combine(dir, folder));
            return int.TryParse(f["nr"], out int nr) && nr >= 1 && nr <= files.Length ? files[nr - 1] : null;
        }

        /// <summary>
        /// The bytes of the file from fromByte (default 0) up to toByte (exclusive, default the
        /// end). At or past the end the reply is empty, which ends the client's download loop.
        /// A refused client gets HTTP 403, so that no refusal code lands in its download.
        /// </summary>
        Reply Download(Form f, string codeField, string folder, string name)
        {
            string dir = Client(f, codeField, out string refusal);
            if (dir == null)
                return Reply.Error(403, refusal);
            string path = FileIn(Path.Combine(dir, folder), name);
            if (path == null)
                return Reply.Error(404, "no such file");
            byte[] all = File.ReadAllBytes(path);
            long from = long.TryParse(f["fromByte"], out long a) ? Math.Max(0, a) : 0;
            long to = long.TryParse(f["toByte"], out long b) ? Math.Min(b, all.Length) : all.Length;
            byte[] part = new byte[Math.Max(0, to - from)];
            if (part.Length > 0)
                Array.Copy(all, from, part, 0, part.Length);
            return Reply.Data(part);
        }

        /// <summary>
        /// Removes the named file, or with no name all files of the folder.
        /// </summary>
        Reply Delete(Form f, string codeField, string folder, string name)
        {
            string dir = Client(f, codeField, out _);
            if (dir == null)
                return Reply.Text("-1");
            dir = Path.Combine(dir, folder);
            if (name == null)
            {
                foreach (string file in Files(dir))
                    File.Delete(Path.Combine(dir, file));
                return Reply.Text("1");
            }
            string path = FileIn(dir, name);
            if (path == null)
                return Reply.Text("0");
            File.Delete(path);
            return Reply.Text("1");
        }

        /// <summary>
        /// A chunked upload, as bugReport2.php takes it: the attachment is written at fromByte into
        /// folder/timeStamp+extension (a later chunk overwrites from its fromByte on, so a repeated
        /// chunk does no harm) and the reply is the number of bytes taken from this request. A
        /// fromByte past the bytes received so far is refused with HTTP 400. An optional value
        /// "message" is kept beside the upload as timeStamp.txt.
        /// </summary>
        Reply Upload(Form f, string codeField, string folder, string extension)
        {
            string dir = Client(f, codeField, out _);
            if (dir == null)
                return Reply.Text("-1");
            string stamp = f["timeStamp"];
            byte[] data = f.Bytes("attachment");
            if (!IsDigits(stamp) || data == null || !long.TryParse(f["fromByte"], out long from))
                return Reply.Error(400, "timeStamp, fromByte and attachment are needed");
            dir = Path.Combine(dir, folder);
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, stamp + extension);
            long length = File.Exists(path) ? new FileInfo(path).Length : 0;
            if (from < 0 || from > length)
                return Reply.Error(400, "fromByte " + from + " is past the " + length + " bytes received");
            using (var stream = new FileStream(path, FileMode.OpenOrCreate))
            {
                stream.SetLength(from);
                stream.Position = from;
                stream.Write(data, 0, data.Length);
            }
            if (f["message"] != null)
                File.WriteAllText(Path.Combine(dir, stamp + ".txt"), f["message"]);
            return Reply.Text(data.Length.ToString());
        }

        Reply Note(Form f, string codeField, string folder, string stamp)
        {
            string dir = Client(f, codeField, out _);
            if (dir == null || !IsDigits(stamp))
                return Reply.Text("-1");
            dir = Path.Combine(dir, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, stamp + ".txt"), "Subject: " + f["subject"] + "\n\n" + f["message"]);
            return Reply.Text("1");
        }

        Reply SendMail(Form f)
        {
            if (Client(f, "accessCode", out _) == null)
                return Reply.Text("-1");
            string outbox = Path.Combine(m_Root, "outbox");
            Directory.CreateDirectory(outbox);
            string name = DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + f["account"] + "-" + f["mandant"];
            int n = 1;
            while (File.Exists(Path.Combine(outbox, name + "-" + n + ".txt")))
                n++;
            File.WriteAllText(Path.Combine(outbox, name + "-" + n + ".txt"),
                "To: " + (string.IsNullOrEmpty(f["toMail"]) ? "(the client's payroll clerk)" : f["toMail"]) + "\n"
                + "Subject: " + f["subject"] + "\n" + (f["header"] == null ? "" : "Header: " + f["header"] + "\n")
                + "\n" + f["message"]);
            return Reply.Text("1");
        }

        Reply RegisterHotline(Form f)
        {
            string dir = Client(f, "accessCode", out _, "id");
            if (dir == null || !int.TryParse(f["d24customer"], out _))
                return Reply.Text("-1");
            File.AppendAllText(Path.Combine(dir, "hotline.txt"),
                DateTime.Now.ToString("s") + " mode=" + f["mode"] + " d24customer=" + f["d24customer"] + "\n");
            return Reply.Text("1");
        }

        /// <summary>
        /// The payroll office offers no program update here: "" is the reply for none.
        /// </summary>
        Reply CheckForUpdate(Form f)
        {
            return Reply.Text(Client(f, null, out string refusal) == null ? refusal : "");
        }

        Reply CheckForChangeCustomer(Form f)
        {
            string dir = Client(f, "mandantCode", out _);
            if (dir == null)
                return Reply.Text("-1");
            string order = Path.Combine(dir, "newAccount.txt");
            return Reply.Text(File.Exists(order) ? File.ReadAllText(order).Trim() : "");
        }

        /// <summary>
        /// Moves the client to the new account the office has ordered in newAccount.txt; "0" means
        /// done.
        /// </summary>
        Reply ChangeCustomerID(Form f)
        {
            string dir = Client(f, "mandantCode", out _);
            if (dir == null)
                return Reply.Text("-1");
            string order = Path.Combine(dir, "newAccount.txt"), account = f["newAccount"];
            string target = Path.Combine(m_Root, "clients", account ?? "", f["mandant"]);
            if (!File.Exists(order) || File.ReadAllText(order).Trim() != account || !IsDigits(account) || Directory.Exists(target))
                return Reply.Text("-1");
            File.Delete(order);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            Directory.Move(dir, target);
            return Reply.Text("0");
        }
    }
}
