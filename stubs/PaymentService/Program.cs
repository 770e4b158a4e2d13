// Stand-in of the payment service behind PayPalAPIAAInterface (a billing service, not rebuilt).
// It listens on the address given, reads the SOAP request, and answers each operation with its
// empty response: no payment is taken and nothing is stored.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace PaymentServiceStandIn
{
    static class Program
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8733/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("payment service stand-in listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("request failed: " + ex.Message);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        static void Answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            using (Stream body = context.Request.InputStream)
                request.Load(body);
            XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
            ns.AddNamespace("s", SoapNamespace);
            XmlElement operation = (XmlElement)request.SelectSingleNode("/s:Envelope/s:Body/*", ns);
            string name = operation.LocalName;
            Console.WriteLine("operation " + name + " answered with an empty response");

            // The Result element is empty for every operation, while the PayPal service fills in
            // Ack and each operation's fields.
            string reply = "<s:Envelope xmlns:s=\"" + SoapNamespace + "\"><s:Body>"
                + "<" + name + "Response xmlns=\"" + operation.NamespaceURI + "\"><" + name + "Result/></" + name + "Response>"
                + "</s:Body></s:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
