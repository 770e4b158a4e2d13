// Stand-in of the report engine's export (see ReportDocument.cs): writes the laid-out pages as a
// plain PDF, each text item in Helvetica at its place.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class PdfWriter
    {
        internal static void Write(List<Report.Page> pages, string fileName)
        {
            // objects: 1 catalog, 2 page tree, 3 font, 4 regular font, then per page: page, content
            List<byte[]> objects = new List<byte[]>();
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
                kids.Append(5 + 2 * i).Append(" 0 R ");
            objects.Add(Latin1("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(Latin1("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>"));
            objects.Add(Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"));
            objects.Add(Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            for (int i = 0; i < pages.Count; i++)
            {
                Report.Page page = pages[i];
                float width = page.Width * 0.72f, height = page.Height * 0.72f;
                StringBuilder content = new StringBuilder();
                foreach (Report.Item item in page.Items)
                {
                    float baseline = height - item.Y * 0.72f - item.Size * 0.9f;
                    // Only text is written, each item in Helvetica or Helvetica-Bold with no
                    // embedded font, whereas the engine's export also holds the report's lines,
                    // boxes, pictures and its own fonts.
                    content.Append("BT /").Append(item.Bold ? "F1 " : "F2 ").Append(Number(item.Size)).Append(" Tf ")
                        .Append(Number(item.X * 0.72f)).Append(' ').Append(Number(baseline)).Append(" Td (")
                        .Append(Escape(item.Text)).Append(") Tj ET\n");
                }
                objects.Add(Latin1("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Number(width) + " " + Number(height) +
                    "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>"));
                byte[] stream = Latin1(content.ToString());
                using (MemoryStream body = new MemoryStream())
                {
                    Put(body, Latin1("<< /Length " + stream.Length + " >>\nstream\n"));
                    Put(body, stream);
                    Put(body, Latin1("\nendstream"));
                    objects.Add(body.ToArray());
                }
            }

            using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Put(file, Latin1("%PDF-1.4\n"));
                List<long> offsets = new List<long>();
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(file.Position);
                    Put(file, Latin1((i + 1) + " 0 obj\n"));
                    Put(file, objects[i]);
                    Put(file, Latin1("\nendobj\n"));
                }
                long xref = file.Position;
                StringBuilder table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                    table.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
                table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Put(file, Latin1(table.ToString()));
            }
        }

        private static void Put(Stream stream, byte[] bytes) => stream.Write(bytes, 0, bytes.Length);

        private static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        /// <summary>Characters of Latin-1 as their byte (the WinAnsi codes agree there), others as '?'.</summary>
        private static byte[] Latin1(string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                bytes[i] = text[i] < 256 ? (byte)text[i] : (byte)'?';
            return bytes;
        }
    }
}
