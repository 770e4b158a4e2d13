// Stand-in of the D24 server, the payroll office's server that lohn24.exe exchanges its data with
// (it cannot be had). This file is its transport: HTTPS on the loopback interface only, with a
// self-signed certificate for "localhost" made by openssl at the first start, one request per
// connection (the client sends KeepAlive=false), and the lenient multipart form of the client's
// HttpFormPoster. The pages themselves are in Pages.cs.
// Usage: D24ServerStandIn.exe [port (44324)] [storage folder (stubs/D24Server/storage)]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace D24ServerStandIn
{
    static class Program
    {
        const string CertificatePassword = "d24";
        static X509Certificate2 s_Certificate;
        static Pages s_Pages;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 44324;
            string storage = args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "storage");
            storage = Path.GetFullPath(storage);
            Directory.CreateDirectory(storage);
            s_Certificate = LoadOrMakeCertificate(storage);
            s_Pages = new Pages(storage);

            var listeners = new List<TcpListener> { new TcpListener(IPAddress.Loopback, port) };
            if (Socket.OSSupportsIPv6)
                listeners.Add(new TcpListener(IPAddress.IPv6Loopback, port));
            foreach (TcpListener listener in listeners)
            {
                try
                {
                    listener.Start();
                }
                catch (SocketException ex)
                {
                    if (listener.LocalEndpoint.AddressFamily == AddressFamily.InterNetwork)
                        throw;
                    Console.WriteLine("no IPv6 loopback: " + ex.Message);
                    continue;
                }
                TcpListener l = listener;
                new Thread(() => Accept(l)) { IsBackground = true }.Start();
            }
            Console.WriteLine("D24 server stand-in listening on https://localhost:" + port + "/lohn24/, storage " + storage);
            Thread.Sleep(Timeout.Infinite);
        }

        static void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        /// <summary>
        /// The certificate is made once and kept in the storage folder as server.pfx. The PKCS#12
        /// file uses the SHA1/3DES algorithms, the ones Mono's reader knows.
        /// </summary>
        static X509Certificate2 LoadOrMakeCertificate(string storage)
        {
            string pfx = Path.Combine(storage, "server.pfx");
            if (!File.Exists(pfx))
            {
                string key = Path.Combine(storage, "server.key.pem"), cert = Path.Combine(storage, "server.cert.pem");
                RunOpenssl("req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost -addext subjectAltName=DNS:localhost"
                    + " -keyout \"" + key + "\" -out \"" + cert + "\"");
                RunOpenssl("pkcs12 -export -inkey \"" + key + "\" -in \"" + cert + "\" -out \"" + pfx + "\" -passout pass:" + CertificatePassword
                    + " -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
                File.Delete(key);
                File.Delete(cert);
            }
            return new X509Certificate2(pfx, CertificatePassword);
        }

        static void RunOpenssl(string arguments)
        {
            var info = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new Exception("openssl " + arguments + " failed: " + errors);
            }
        }

        static void Serve(TcpClient client)
        {
            string page = "?";
            try
            {
                using (client)
                using (var ssl = new SslStream(client.GetStream(), false))
                {
                    client.ReceiveTimeout = client.SendTimeout = 60000;
                    ssl.AuthenticateAsServer(s_Certificate, false, SslProtocols.Tls12, false);
                    Reply reply;
                    string target = ReadRequest(ssl, out Form form);
                    if (target == null)
                        return;
                    // The query string after '?' is dropped and the request method is never looked
                    // at, so a page gets form values only from a multipart body; a PHP page would
                    // also see the query parameters in $_GET.
                    page = target.Split('?')[0];
                    if (page.StartsWith("/lohn24/"))
                        reply = s_Pages.Answer(page.Substring(8), form);
                    else
                        reply = Reply.Error(404, "no such page");
                    Console.WriteLine(page + " account=" + form["account"] + " mandant=" + (form["mandant"] ?? form["id"])
                        + " -> " + reply.Status + ", " + reply.Body.Length + " bytes");
                    Write(ssl, reply);
                }
            }
            catch (IOException) when (page == "?")
            {
                // a connection closed before its request (a port probe)
            }
            catch (Exception ex)
            {
                Console.WriteLine(page + " failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the request line, the headers and a body of Content-Length bytes. Returns the
        /// request target, or null when the connection closed before a request came.
        /// </summary>
        static string ReadRequest(Stream stream, out Form form)
        {
            form = new Form();
            var head = new MemoryStream();
            while (!EndsWithBlankLine(head))
            {
                int b = stream.ReadByte();
                if (b < 0 || head.Length > 65536)
                    return null;
                head.WriteByte((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] requestLine = lines[0].Split(' ');
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (headers.TryGetValue("Expect", out string expect) && expect.ToLowerInvariant().Contains("100-continue"))
            {
                byte[] goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(goOn, 0, goOn.Length);
            }
            // Only a body sized by Content-Length is read here. A body sent with
            // Transfer-Encoding: chunked, which an HTTP/1.1 server must accept, counts as empty in
            // this stub.
            long length = headers.TryGetValue("Content-Length", out string value) ? long.Parse(value) : 0;
            byte[] body = new byte[length];
            for (int read = 0, n; read < length; read += n)
            {
                n = stream.Read(body, read, (int)length - read);
                if (n <= 0)
                    throw new IOException("body ended after " + read + " of " + length + " bytes");
            }
            // Only a multipart body with a boundary fills the form. An
            // application/x-www-form-urlencoded body leaves the form empty here, while PHP would
            // fill $_POST from it.
            if (headers.TryGetValue("Content-Type", out string type))
            {
                Match boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
                if (boundary.Success)
                    form = Form.Parse(body, boundary.Groups[1].Value.Trim());
            }
            return requestLine.Length > 1 ? requestLine[1] : "";
        }

        static bool EndsWithBlankLine(MemoryStream head)
        {
            byte[] b = head.GetBuffer();
            long n = head.Length;
            return n >= 4 && b[n - 4] == '\r' && b[n - 3] == '\n' && b[n - 2] == '\r' && b[n - 1] == '\n';
        }

        static void Write(Stream stream, Reply reply)
        {
            string head = "HTTP/1.1 " + reply.Status + " " + (reply.Status == 200 ? "OK" : "Error") + "\r\n"
                + "Content-Type: " + reply.Type + "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(reply.Body, 0, reply.Body.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// The parts of a multipart body by name. HttpFormPoster writes "--B" before and after every
    /// part (so boundaries come doubled), no closing "--B--", and a Content-Type header without
    /// ';' before "boundary=". The body is cut at every "--B"; a piece that has a blank line is a
    /// part, its data is what follows the blank line less the CRLF before the next boundary.
    /// </summary>
    class Form
    {
        readonly Dictionary<string, byte[]> m_Parts = new Dictionary<string, byte[]>();

        public static Form Parse(byte[] body, string boundary)
        {
            var form = new Form();
            byte[] marker = Encoding.ASCII.GetBytes("--" + boundary);
            var cuts = new List<int>();
            for (int i = IndexOf(body, marker, 0); i >= 0; i = IndexOf(body, marker, i + marker.Length))
                cuts.Add(i);
            cuts.Add(body.Length);
            for (int c = 0; c + 1 < cuts.Count; c++)
            {
                int start = cuts[c] + marker.Length, end = cuts[c + 1];
                if (start + 2 <= end && body[start] == '\r' && body[start + 1] == '\n')
                    start += 2;
                int blank = IndexOf(body, new byte[] { 13, 10, 13, 10 }, start);
                if (blank < 0 || blank >= end)
                    continue;
                string header = Encoding.UTF8.GetString(body, start, blank - start);
                Match name = Regex.Match(header, "name=\"([^\"]*)\"");
                if (!name.Success)
                    continue;
                int dataStart = blank + 4, dataEnd = end;
                if (dataEnd - 2 >= dataStart && body[dataEnd - 2] == '\r' && body[dataEnd - 1] == '\n')
                    dataEnd -= 2;
                byte[] data = new byte[dataEnd - dataStart];
                Array.Copy(body, dataStart, data, 0, data.Length);
                form.m_Parts[name.Groups[1].Value] = data;
            }
            return form;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int k = 0;
                while (k < pattern.Length && data[i + k] == pattern[k])
                    k++;
                if (k == pattern.Length)
                    return i;
            }
            return -1;
        }

        public byte[] Bytes(string name)
        {
            return m_Parts.TryGetValue(name, out byte[] data) ? data : null;
        }

        /// <summary>
        /// Values come in the client's system code page: UTF-8 under Mono, Windows-1252 on Windows.
        /// Text that is not valid UTF-8 is read as Latin-1.
        /// </summary>
        public string this[string name]
        {
            get
            {
                byte[] data = Bytes(name);
                if (data == null)
                    return null;
                try
                {
                    return new UTF8Encoding(false, true).GetString(data);
                }
                catch (ArgumentException)
                {
                    return Encoding.GetEncoding(28591).GetString(data);
                }
            }
        }
    }

    class Reply
    {
        public int Status = 200;
        public string Type = "text/plain; charset=utf-8";
        public byte[] Body;

        public static Reply Text(string text)
        {
            return new Reply { Body = Encoding.UTF8.GetBytes(text) };
        }

        public static Reply Data(byte[] data)
        {
            return new Reply { Type = "application/octet-stream", Body = data };
        }

        public static Reply Error(int status, string text)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(text) };
        }
    }
}
