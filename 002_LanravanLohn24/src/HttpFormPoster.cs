/*
 * Builds and sends a multipart form request to one URL. The constructor creates the request and
 * sets credentials, proxy and certificate handling. Only for .php URLs does it switch to POST and
 * open the request stream at once. AddValue and AddBinary then write parts straight into that
 * stream, GetResponse closes the stream and sends the request, and Clear aborts it instead. Each
 * instance serves a single request: construct, add the parts, then call GetResponse or Clear.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Windows.Forms;

namespace Lanravan.Lohn24
{
    public class HttpFormPoster
    {
        #region Properties

        public string URL
        {
            get { return m_URL; }
        }

        public string Boundary
        {
            get { return m_Boundary; }
        }

        #endregion
        protected string m_Boundary;
        protected Stream m_DataStream;
        protected string m_Post;
        protected WebRequest m_Request;
        protected string m_URL;

        public HttpFormPoster(string url)
        {
            // Uses a fixed default boundary when the caller supplies none.
            Init(url, "lSe(%ec5z#v4Y");
        }

        public HttpFormPoster(string url, string boundary)
        {
            Init(url, boundary);
        }

        private void Init(string url, string boundary)
        {
            if (url.Contains("https://localhost/"))
            {
                url = "http://" + url.Substring(8);
            }
            m_URL = url;
            m_Boundary = boundary;
            // The request is created before the method and content type are set, and both must be
            // set before GetRequestStream is called below.
            m_Request = WebRequest.Create(m_URL);
            if (m_URL.Contains("https:"))
            {
                // This callback is set on the process-wide ServicePointManager, so it applies to
                // every later https request in the process, not only this one. It accepts
                // certificates without policy errors and, when there are errors, only requests
                // whose host is localhost.
                ServicePointManager.ServerCertificateValidationCallback = delegate(Object obj,
                    X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
                {
                    if (errors == SslPolicyErrors.None)
                    {
                        return true;
                    }
                    HttpWebRequest request = obj as HttpWebRequest;
                    return request != null && String.Compare(request.RequestUri.Host, "localhost", true) == 0;
                };
            }
            m_Request.Credentials = CredentialCache.DefaultCredentials;
            ((HttpWebRequest)m_Request).KeepAlive = false;
            // A proxy is used only when a host is configured; proxy credentials are attached only
            // when a user name is configured too.
            if (!string.IsNullOrEmpty(Lohn24.ComputerOptions.ProxyHost))
            {
                var proxy = new WebProxy(Lohn24.ComputerOptions.ProxyHost, Lohn24.ComputerOptions.ProxyPort);
                if (!string.IsNullOrEmpty(Lohn24.ComputerOptions.ProxyUser))
                {
                    proxy.Credentials = new NetworkCredential(Lohn24.ComputerOptions.ProxyUser, Lohn24.ComputerOptions.ProxyPassword);
                }
                m_Request.Proxy = proxy;
            }
            // Only .php targets get a POST body. For other URLs m_DataStream stays null, so
            // AddValue and AddBinary write nothing and GetResponse sends the request without a
            // body.
            if (url.EndsWith(".php") || url.EndsWith(".PHP") || url.Contains(".php?") || url.Contains(".PHP?"))
            {
                m_Request.Method = "POST";
                m_Request.ContentType = "multipart/form-data boundary=" + m_Boundary;
                // Opening the request stream here starts the connection as soon as the poster is
                // constructed.
                m_DataStream = m_Request.GetRequestStream();
            }
        }

        public void AddBinary(byte[] bytes, string name)
        {
            AddBinary(bytes, name, 0, bytes.Length);
        }

        /// <summary>
        /// Writes one file part: a header, the slice of bytes, and a closing boundary line. When
        /// start + count reaches past the array, count is cut to what is left; for example, with 10
        /// bytes, start 4 and count 20, it writes 6 bytes.
        /// </summary>
        public void AddBinary(byte[] bytes, string name, int start, int count)
        {
            // Returns without writing at least when no request stream was opened, as happens for
            // non-.php URLs.
            if (Util.Assert(m_DataStream != null) || m_DataStream == null) return;
            string post = "--" + m_Boundary + "\r\nContent-Disposition: file; name=\"" +
                               name +
                               "\"; filename=\"temp\"\r\nContent-Type: application/octet-stream\r\n\r\n";
            // File part headers are UTF-8 encoded, while AddValue below uses Encoding.Default.
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] data = encoding.GetBytes(post);
            m_DataStream.Write(data, 0, data.Length);
            if (start + count >= bytes.Length)
                count = bytes.Length - start;
            m_DataStream.Write(bytes, start, count);
            post = "\r\n--" + m_Boundary + "\r\n";
            data = encoding.GetBytes(post);
            m_DataStream.Write(data, 0, data.Length);
        }

        public void AddValue(string name, int value)
        {
            AddValue(name, value.ToString());
        }

        public void AddValue(string name, long value)
        {
            AddValue(name, value.ToString());
        }

        public void AddValue(string name, string value)
        {
            if (Util.Assert(m_DataStream != null) || m_DataStream == null) return;
            string post = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" +
                               value + "\r\n--" + m_Boundary + "\r\n";
            // Encoding.Default is the system's active code page, so non-ASCII values can turn into
            // different bytes on differently configured machines.
            byte[] data = Encoding.Default.GetBytes(post);
            m_DataStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Closing the stream completes the request body, and it must happen before GetResponse is
        /// called on the request.
        /// </summary>
        public HttpWebResponse GetResponse()
        {
            if (m_DataStream != null)
                m_DataStream.Close();
            return (HttpWebResponse)m_Request.GetResponse();
        }

        /// <summary>
        /// After this call m_Request is null, so this instance cannot send anything any more.
        /// </summary>
        public void Clear()
        {
            m_Request.Abort();
            m_Request = null;
            if (m_DataStream != null)
            {
                m_DataStream.Close();
                m_DataStream.Dispose();
            }
        }
    }
}
