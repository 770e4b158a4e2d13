using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Lanravan.Lohn24;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // The D24 server's checks, asked the way the program asks: a multipart POST built by
    // HttpFormPoster over HTTPS to the stand-in (tests/run.sh starts it on D24_SERVER with the
    // sample client 40711/815, access code 27182, and its next delivery waiting).
    // Not in the build yet: HttpFormPoster needs Util.Assert and Lohn24.ComputerOptions.
    public class D24ServerTests
    {
        const string Account = "40711", Mandant = "815", Code = "27182";

        static HttpWebResponse Post(string page, params string[] values)
        {
            string server = Environment.GetEnvironmentVariable("D24_SERVER") ?? "localhost:44324";
            HttpFormPoster poster = new HttpFormPoster("https://" + server + "/lohn24/" + page);
            for (int i = 0; i < values.Length; i += 2)
                poster.AddValue(values[i], values[i + 1]);
            return poster.GetResponse();
        }

        static byte[] Bytes(string page, params string[] values)
        {
            using (HttpWebResponse response = Post(page, values))
            using (MemoryStream data = new MemoryStream())
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                response.GetResponseStream().CopyTo(data);
                return data.ToArray();
            }
        }

        static string Text(string page, params string[] values)
        {
            return Encoding.UTF8.GetString(Bytes(page, values));
        }

        [Fact]
        public void AWrongAccessCodeIsRefused()
        {
            Assert.StartsWith("lohn_", Text("checkForLohn.php", "account", Account, "mandant", Mandant, "mandantCode", Code));
            Assert.Equal("-1", Text("checkForLohn.php", "account", Account, "mandant", Mandant, "mandantCode", "11111"));
            Assert.Equal("-2", Text("checkForLohn.php", "account", "40712", "mandant", Mandant, "mandantCode", Code));
            WebException refused = Assert.Throws<WebException>(() => Bytes("downloadLohn.php",
                "account", Account, "mandant", Mandant, "mandantCode", "11111", "nr", "1", "fromByte", "0"));
            Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)refused.Response).StatusCode);
        }

        [Fact]
        public void ActivationIsRefused()
        {
            // The initial download asks whether the licence code is in use, then lists the data.
            Assert.Equal("1", Text("checkForUsedLicenseCode.php", "account", Account, "mandant", Mandant));
            Assert.Equal("-1", Text("checkForLohn.php", "account", Account, "mandant", Mandant, "mandantCode", Code));
            Assert.True(Text("checkForLohnInit.php", "account", Account, "mandant", Mandant, "mandantCode", Code).Length < 3);
        }

        [Fact]
        public void TheDownloadResumesAtFromByte()
        {
            string[] client = { "account", Account, "mandant", Mandant, "mandantCode", Code, "nr", "1" };
            string[] listed = Text("checkForLohn.php", "account", Account, "mandant", Mandant, "mandantCode", Code).Split('|');
            int headerLength = Convert.ToInt32(Text("downloadLohn.php", Concat(client, "toByte", "5")).Trim());
            Assert.Contains("ACCOUNT:" + Account, Text("downloadLohn.php", Concat(client, "fromByte", "5", "toByte", headerLength.ToString())));

            byte[] whole = Bytes("downloadLohn.php", Concat(client, "fromByte", headerLength.ToString()));
            byte[] rest = Bytes("downloadLohn.php", Concat(client, "fromByte", (headerLength + 1000).ToString()));
            Assert.Equal(Convert.ToInt64(listed[1]), whole.Length);
            Assert.Equal((byte)'P', whole[0]);
            Assert.Equal(whole.Length - 1000, rest.Length);
            Assert.Equal(whole[1000], rest[0]);
            Assert.Equal(whole[whole.Length - 1], rest[rest.Length - 1]);
            Assert.Empty(Bytes("downloadLohn.php", Concat(client, "fromByte", (headerLength + whole.Length).ToString())));
        }

        static string[] Concat(string[] first, params string[] more)
        {
            List<string> all = new List<string>(first);
            all.AddRange(more);
            return all.ToArray();
        }
    }
}
