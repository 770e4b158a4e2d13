// Stand-in of the report engine (see ReportDocument.cs): the report definition and its layout.
//
// A report file is XML: <Report Landscape="false"> holding, in page order,
//   <Formula Name="F">formula text</Formula>   a formula field and its starting text
//   <Text Name="T" Left="twips" Top="twips" Size="pt" Bold="true" Suppress="F">..{@F}..</Text>
//       a line of text; {@F} is replaced by the value of formula F; Left and Top place it on the
//       page, without them it flows below the element before
//   <Details Table="DataTable" Group="Column" GroupFormat=".NET format" Suppress="F">
//       <Field Name="Column" Title="Heading" Format=".NET format" Width="mm" Sum="true" />
//   </Details>   a row per data row, a heading line per group, sums per group (or at the end)
//   <Subreport Name="S" Suppress="F"> ... </Subreport>   the same elements with its own formulas
//       and data set
// Suppress names a formula ("not F" for the opposite); the element is left out when it is true.
// Formulas: string literals ("" inside for a quote), ChrW(n)/Chr(n), numbers, TRUE/FALSE, {@F},
// joined with +.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal sealed class Report
    {
        internal sealed class Item
        {
            public float X, Y, Size;
            public bool Bold;
            public string Text;
        }

        internal sealed class Page
        {
            public float Width, Height;
            public readonly List<Item> Items = new List<Item>();
        }

        private const float Margin = 60f;
        private static readonly CultureInfo German = new CultureInfo("de-DE");

        private readonly ReportDocument m_Document;
        private readonly List<Page> m_Pages = new List<Page>();

        /// <summary>The group headings and the index of the page each starts on.</summary>
        internal readonly List<KeyValuePair<string, int>> Groups = new List<KeyValuePair<string, int>>();
        private readonly float m_Width, m_Height;
        private float m_Y;

        internal Report(ReportDocument document)
        {
            m_Document = document;
            bool landscape = document.Definition.GetAttribute("Landscape") == "true";
            // Pages are always A4 here (827 by 1169 hundredths of an inch, swapped for landscape),
            // while the engine takes the paper size from the report's page setup or its printer.
            m_Width = landscape ? 1169f : 827f;
            m_Height = landscape ? 827f : 1169f;
        }

        /// <summary>Lays the report out on pages of 1/100 inch, each with a page footer.</summary>
        internal List<Page> Layout()
        {
            NewPage();
            LayoutElements(m_Document);
            string name = Path.GetFileNameWithoutExtension(m_Document.FileName ?? "");
            // Whatever the definition holds, every page gets the report's file name and a "Seite x
            // von y" footer here, while the engine prints only the page footer sections and
            // special fields a report defines.
            for (int i = 0; i < m_Pages.Count; i++)
            {
                Add(m_Pages[i], Margin, m_Height - Margin + 15, 8, false, name);
                Add(m_Pages[i], m_Width - Margin - 110, m_Height - Margin + 15, 8, false, "Seite " + (i + 1) + " von " + m_Pages.Count);
            }
            return m_Pages;
        }

        private Page Current => m_Pages[m_Pages.Count - 1];

        private void NewPage()
        {
            m_Pages.Add(new Page { Width = m_Width, Height = m_Height });
            m_Y = Margin;
        }

        private static void Add(Page page, float x, float y, float size, bool bold, string text)
        {
            page.Items.Add(new Item { X = x, Y = y, Size = size, Bold = bold, Text = text });
        }

        private static float LineHeight(float size) => size * 1.45f * 100f / 72f;

        private void Line(float x, float size, bool bold, string text)
        {
            if (m_Y + LineHeight(size) > m_Height - Margin)
                NewPage();
            Add(Current, x, m_Y, size, bold, text);
        }

        private void LayoutElements(ReportDocument document)
        {
            foreach (XmlNode node in document.Definition.ChildNodes)
            {
                if (!(node is XmlElement element) || IsSuppressed(document, element))
                    continue;
                switch (element.Name)
                {
                    case "Text":
                        LayoutText(document, element);
                        break;
                    case "Details":
                        LayoutDetails(document, element);
                        break;
                    case "Subreport":
                        LayoutElements(document.Subreport(element));
                        break;
                }
            }
        }

        private static float Size(XmlElement element, float standard)
        {
            return float.TryParse(element.GetAttribute("Size"), NumberStyles.Float, CultureInfo.InvariantCulture, out float size) ? size : standard;
        }

        private void LayoutText(ReportDocument document, XmlElement element)
        {
            string text = Substitute(document, element.InnerText);
            float size = Size(element, 9f);
            bool bold = element.GetAttribute("Bold") == "true";
            ReportObject placed = element.HasAttribute("Name") ? document.ReportDefinition.ReportObjects.Find(element) : null;
            string[] lines = text.Replace("\r\n", "\n").Split('\r', '\n');
            if (placed != null && placed.Placed)
            {
                // twips (1/1440 inch) to 1/100 inch
                float y = placed.Top / 14.4f;
                foreach (string line in lines)
                {
                    Add(Current, placed.Left / 14.4f, y, size, bold, line);
                    y += LineHeight(size);
                }
                return;
            }
            foreach (string line in lines)
            {
                Line(Margin, size, bold, line);
                m_Y += LineHeight(size);
            }
        }

        private void LayoutDetails(ReportDocument document, XmlElement element)
        {
            string tableName = element.GetAttribute("Table");
            DataTable table = null;
            if (document.Data != null)
            {
                table = document.Data.Tables[tableName];
                if (table == null)
                    throw new InternalException("Die Daten enthalten keine Tabelle " + tableName + ".");
            }
            List<XmlElement> fields = new List<XmlElement>();
            List<float> columns = new List<float>();
            float x = Margin;
            foreach (XmlElement field in element.SelectNodes("Field"))
            {
                if (table != null && !table.Columns.Contains(field.GetAttribute("Name")))
                    throw new InternalException("Die Tabelle " + tableName + " hat kein Feld " + field.GetAttribute("Name") + ".");
                fields.Add(field);
                columns.Add(x);
                x += (float.TryParse(field.GetAttribute("Width"), NumberStyles.Float, CultureInfo.InvariantCulture, out float mm) ? mm : 25f) * 100f / 25.4f;
            }
            float size = Size(element, 8f);
            string group = element.GetAttribute("Group");
            decimal[] sums = new decimal[fields.Count];
            bool hasSums = fields.Exists(f => f.GetAttribute("Sum") == "true");
            object currentGroup = null;
            int rowsInGroup = 0;

            Heading();
            if (table == null)
                return;
            // the rows ordered by their group first, in their own order within it, as the engine does
            foreach (DataRow row in group.Length > 0 ? table.Rows.Cast<DataRow>().OrderBy(r => r[group]) : table.Rows.Cast<DataRow>())
            {
                if (group.Length > 0 && (currentGroup == null || !Equals(currentGroup, row[group])))
                {
                    if (currentGroup != null)
                        Sums();
                    currentGroup = row[group];
                    m_Y += LineHeight(size) / 2;
                    string heading = Format(currentGroup, element.GetAttribute("GroupFormat"));
                    Row(size + 1, true, i => heading, 1);
                    Groups.Add(new KeyValuePair<string, int>(heading, m_Pages.Count - 1));
                }
                Row(size, false, i => Format(row[fields[i].GetAttribute("Name")], fields[i].GetAttribute("Format")), fields.Count);
                for (int i = 0; i < fields.Count; i++)
                    if (fields[i].GetAttribute("Sum") == "true" && row[fields[i].GetAttribute("Name")] != DBNull.Value)
                        sums[i] += Convert.ToDecimal(row[fields[i].GetAttribute("Name")]);
                rowsInGroup++;
            }
            if (rowsInGroup > 0)
                Sums();

            void Heading() => Row(size, true, i => fields[i].GetAttribute("Title"), fields.Count);

            void Sums()
            {
                if (hasSums)
                    Row(size, true, i => i == 0 ? "Summe" : fields[i].GetAttribute("Sum") == "true" ? sums[i].ToString("0.00", German) : "", fields.Count);
                sums = new decimal[fields.Count];
                rowsInGroup = 0;
            }

            void Row(float rowSize, bool bold, Func<int, string> cell, int count)
            {
                if (m_Y + LineHeight(rowSize) > m_Height - Margin)
                {
                    NewPage();
                    if (!bold)
                        Heading();
                }
                for (int i = 0; i < count; i++)
                    Add(Current, columns.Count > i ? columns[i] : Margin, m_Y, rowSize, bold, cell(i));
                m_Y += LineHeight(rowSize);
            }
        }

        private static string Format(object value, string format)
        {
            if (value == null || value == DBNull.Value)
                return "";
            if (format.Length > 0 && value is IFormattable formattable)
                return formattable.ToString(format, German);
            return Convert.ToString(value, German);
        }

        private static bool IsSuppressed(ReportDocument document, XmlElement element)
        {
            string formula = element.GetAttribute("Suppress");
            if (formula.Length == 0)
                return false;
            bool negate = formula.StartsWith("not ", StringComparison.Ordinal);
            if (negate)
                formula = formula.Substring(4);
            object value = Evaluate(document, formula);
            if (!(value is bool suppressed))
                throw new FormulaException("Die Formel " + formula + " ergibt keinen Wahrheitswert.");
            return suppressed != negate;
        }

        /// <summary>Replaces each {@F} in the text by the value of formula F.</summary>
        internal static string Substitute(ReportDocument document, string text)
        {
            StringBuilder result = new StringBuilder();
            int pos = 0;
            while (true)
            {
                int start = text.IndexOf("{@", pos, StringComparison.Ordinal);
                int end = start < 0 ? -1 : text.IndexOf('}', start);
                if (end < 0)
                    break;
                result.Append(text, pos, start - pos);
                result.Append(ToText(Evaluate(document, text.Substring(start + 2, end - start - 2))));
                pos = end + 1;
            }
            return result.Append(text.Substring(pos)).ToString();
        }

        private static string ToText(object value)
        {
            return value is decimal number ? number.ToString(German) : Convert.ToString(value, German);
        }

        /// <summary>The value of a formula field: a string, a decimal or a bool.</summary>
        internal static object Evaluate(ReportDocument document, string name)
        {
            return Evaluate(document, name, 0);
        }

        private static object Evaluate(ReportDocument document, string name, int depth)
        {
            FormulaFieldDefinition field;
            try
            {
                field = document.DataDefinition.FormulaFields[name];
            }
            catch (Exception)
            {
                throw new FormulaException("Die Formel " + name + " ist nicht vorhanden.");
            }
            if (depth > 20)
                throw new FormulaException("Die Formel " + name + " verweist auf sich selbst.");
            string text = field.Text ?? "";
            int pos = 0;
            object result = null;
            bool expectTerm = true;
            // Only + joins terms here, and only string literals, numbers, TRUE/FALSE, ChrW/Chr and
            // other formulas are known, while the engine's formula language also has &,
            // single-quoted strings, operators like * and = and its full set of functions.
            while (true)
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
                if (pos >= text.Length)
                    break;
                if (!expectTerm)
                {
                    if (text[pos] != '+')
                        throw Error("'+' erwartet");
                    pos++;
                    expectTerm = true;
                    continue;
                }
                object term = Term();
                if (result == null)
                    result = term;
                else if (result is string s && term is string t)
                    result = s + t;
                else if (result is decimal a && term is decimal b)
                    result = a + b;
                else
                    throw Error("'+' verbindet nur Texte oder Zahlen");
                expectTerm = false;
            }
            if (expectTerm && result != null)
                throw Error("Ausdruck nach '+' fehlt");
            return result ?? "";

            FormulaException Error(string reason)
            {
                return new FormulaException("Fehler in der Formel " + name + " an Stelle " + pos + ": " + reason + ".");
            }

            object Term()
            {
                char c = text[pos];
                if (c == '"')
                {
                    StringBuilder literal = new StringBuilder();
                    pos++;
                    while (true)
                    {
                        if (pos >= text.Length)
                            throw Error("Text nicht abgeschlossen");
                        if (text[pos] == '"')
                        {
                            if (pos + 1 < text.Length && text[pos + 1] == '"')
                            {
                                literal.Append('"');
                                pos += 2;
                                continue;
                            }
                            pos++;
                            return literal.ToString();
                        }
                        literal.Append(text[pos++]);
                    }
                }
                if (c == '{' && pos + 1 < text.Length && text[pos + 1] == '@')
                {
                    int end = text.IndexOf('}', pos);
                    if (end < 0)
                        throw Error("'}' fehlt");
                    string other = text.Substring(pos + 2, end - pos - 2);
                    pos = end + 1;
                    return Evaluate(document, other, depth + 1);
                }
                if (char.IsDigit(c) || c == '-')
                {
                    int start = pos++;
                    while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                        pos++;
                    if (!decimal.TryParse(text.Substring(start, pos - start), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
                        throw Error("Zahl erwartet");
                    return number;
                }
                if (char.IsLetter(c))
                {
                    int start = pos;
                    while (pos < text.Length && char.IsLetter(text[pos]))
                        pos++;
                    string word = text.Substring(start, pos - start).ToUpperInvariant();
                    if (word == "TRUE" || word == "FALSE")
                        return word == "TRUE";
                    if (word == "CHRW" || word == "CHR")
                    {
                        while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                            pos++;
                        if (pos >= text.Length || text[pos] != '(')
                            throw Error("'(' erwartet");
                        pos++;
                        int end = text.IndexOf(')', pos);
                        if (end < 0 || !int.TryParse(text.Substring(pos, end - pos).Trim(), out int code) || code < 0 || code > 0xFFFF)
                            throw Error("Zeichencode erwartet");
                        pos = end + 1;
                        return ((char)code).ToString();
                    }
                    throw Error("unbekannter Name " + word);
                }
                throw Error("unerwartetes Zeichen '" + c + "'");
            }
        }

        /// <summary>Draws a page; coordinates are 1/100 inch times scale in the graphics' units.</summary>
        internal static void Draw(Graphics graphics, Page page, float scale)
        {
            // Every item is drawn in the generic sans-serif family at its size, whereas the engine
            // draws each object with the font, colour and alignment the report gives it.
            using (FontFamily family = new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif))
                foreach (Item item in page.Items)
                    using (Font font = new Font(family, item.Size * 100f / 72f * scale, item.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.World))
                        graphics.DrawString(item.Text, font, Brushes.Black, item.X * scale, item.Y * scale);
        }
    }
}
