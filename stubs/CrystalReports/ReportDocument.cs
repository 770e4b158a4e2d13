// Stand-in of the report engine (a renderer, not rebuilt). A report file here is the plain XML
// definition described in Report.cs; the document lays it out from the data set and the formula
// values it was given, prints that layout through System.Drawing.Printing and exports it as a
// plain PDF with the same text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly List<ReportDocument> m_Subreports = new List<ReportDocument>();

        internal XmlElement Definition;
        internal DataSet Data;

        public ReportDocument()
        {
            DataDefinition = new DataDefinition();
            ReportDefinition = new ReportDefinition();
            PrintOptions = new PrintOptions();
            Subreports = new Subreports(m_Subreports);
            ExportOptions = new ExportOptions();
        }

        public string FileName { get; private set; }
        public string Name { get; private set; }
        public DataDefinition DataDefinition { get; }
        public ReportDefinition ReportDefinition { get; }
        public PrintOptions PrintOptions { get; }
        public Subreports Subreports { get; }
        public ExportOptions ExportOptions { get; }

        /// <summary>Reads the report definition; formulas start with the texts the file gives.</summary>
        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("Berichtsdatei nicht gefunden", filename);
            XmlDocument xml = new XmlDocument();
            xml.Load(filename);
            if (xml.DocumentElement == null || xml.DocumentElement.Name != "Report")
                throw new InternalException("Keine Berichtsdatei: " + filename);
            FileName = filename;
            Read(xml.DocumentElement);
        }

        private void Read(XmlElement definition)
        {
            Definition = definition;
            Name = definition.GetAttribute("Name");
            DataDefinition.FormulaFields.Clear();
            ReportDefinition.ReportObjects.Clear();
            m_Subreports.Clear();
            foreach (XmlElement e in definition.SelectNodes("Formula"))
                DataDefinition.FormulaFields.Add(new FormulaFieldDefinition(e.GetAttribute("Name"), e.InnerText));
            foreach (XmlElement e in definition.SelectNodes("Text[@Name]"))
                ReportDefinition.ReportObjects.Add(new ReportObject(e));
            foreach (XmlElement e in definition.SelectNodes("Subreport"))
            {
                ReportDocument sub = new ReportDocument { FileName = FileName };
                sub.Read(e);
                m_Subreports.Add(sub);
            }
        }

        /// <summary>
        /// Only the DataSet overload exists here, while the engine also takes a DataTable, an
        /// IDataReader or an IEnumerable.
        /// </summary>
        public virtual void SetDataSource(DataSet dataSet)
        {
            Data = dataSet;
        }

        internal ReportDocument Subreport(XmlElement definition)
        {
            return m_Subreports.Find(s => s.Definition == definition);
        }

        private void CheckLoaded()
        {
            if (Definition == null)
                throw new InvalidOperationException("Es ist kein Bericht geladen.");
        }

        /// <summary>
        /// Prints pages startPageN..endPageN (1-based; 0 stands for the first or the last page).
        /// </summary>
        public virtual void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            CheckLoaded();
            List<Report.Page> pages = new Report(this).Layout();
            int from = Math.Max(startPageN, 1);
            int to = endPageN <= 0 || endPageN > pages.Count ? pages.Count : endPageN;
            int next = from - 1;
            using (PrintDocument print = new PrintDocument())
            {
                print.DocumentName = Path.GetFileNameWithoutExtension(FileName);
                if (!string.IsNullOrEmpty(PrintOptions.PrinterName))
                    print.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                if (PrintOptions.CustomPaperSource != null)
                    print.DefaultPageSettings.PaperSource = PrintOptions.CustomPaperSource;
                print.PrinterSettings.Copies = (short)Math.Max(nCopies, 1);
                print.PrinterSettings.Collate = collated;
                print.PrintPage += (sender, e) =>
                {
                    // in points, as the export places the page (Mono's printer graphics count in points)
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    Report.Draw(e.Graphics, pages[next], 0.72f);
                    next++;
                    e.HasMorePages = next < to;
                };
                if (from <= to)
                    print.Print();
            }
        }

        /// <summary>Exports with the document's own ExportOptions.</summary>
        public virtual void Export()
        {
            Export(ExportOptions);
        }

        public virtual void Export(ExportOptions options)
        {
            CheckLoaded();
            if (options == null || string.IsNullOrEmpty(options.DiskFileName))
                throw new InvalidOperationException("Es ist kein Exportziel angegeben.");
            // Only PDF is written here and every other ExportFormatType throws
            // NotSupportedException, whereas the engine also exports to formats such as Word,
            // Excel and Rich Text.
            if (options.ExportFormatType != ExportFormatType.PortableDocFormat)
                throw new NotSupportedException("Exportformat " + options.ExportFormatType);
            PdfWriter.Write(new Report(this).Layout(), options.DiskFileName);
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            Export(new ExportOptions { ExportFormatType = formatType, DiskFileName = fileName });
        }

        /// <summary>
        /// Close here only drops the data set and keeps the definition, so later layout, print and
        /// export calls still work. The engine's Close unloads the report instead.
        /// </summary>
        public void Close()
        {
            Data = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class Subreports : IEnumerable
    {
        private readonly List<ReportDocument> m_Items;

        internal Subreports(List<ReportDocument> items)
        {
            m_Items = items;
        }

        public int Count => m_Items.Count;

        public ReportDocument this[string name]
        {
            get
            {
                ReportDocument found = m_Items.Find(s => s.Name == name);
                if (found == null)
                    throw new COMException("Ungültiger Unterbericht: " + name);
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    public class DataDefinition
    {
        public FormulaFieldDefinitions FormulaFields { get; } = new FormulaFieldDefinitions();
    }

    public class FormulaFieldDefinitions : IEnumerable
    {
        private readonly List<FormulaFieldDefinition> m_Items = new List<FormulaFieldDefinition>();

        internal void Add(FormulaFieldDefinition field) => m_Items.Add(field);
        internal void Clear() => m_Items.Clear();

        public int Count => m_Items.Count;

        /// <summary>A name the report does not hold raises a COMException, as the callers expect.</summary>
        public FormulaFieldDefinition this[string name]
        {
            get
            {
                FormulaFieldDefinition found = m_Items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                    throw new COMException("Ungültiger Formelname: " + name);
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    public class FormulaFieldDefinition
    {
        internal FormulaFieldDefinition(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; }

        /// <summary>The formula in the report's syntax, e.g. "A" + ChrW(13) + "B" or TRUE.</summary>
        public string Text { get; set; }
    }

    public class ReportDefinition
    {
        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    public class ReportObjects : IEnumerable
    {
        private readonly List<ReportObject> m_Items = new List<ReportObject>();

        internal void Add(ReportObject item) => m_Items.Add(item);
        internal void Clear() => m_Items.Clear();

        public ReportObject this[string name]
        {
            get
            {
                ReportObject found = m_Items.Find(o => o.Name == name);
                if (found == null)
                    throw new COMException("Ungültiger Objektname: " + name);
                return found;
            }
        }

        internal ReportObject Find(XmlElement definition) => m_Items.Find(o => o.Definition == definition);

        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    /// <summary>A text object of the report. Left and Top are twips from the page's top left
    /// corner; an object without them flows below the one before.</summary>
    public class ReportObject
    {
        internal readonly XmlElement Definition;

        internal ReportObject(XmlElement definition)
        {
            Definition = definition;
            Name = definition.GetAttribute("Name");
            if (int.TryParse(definition.GetAttribute("Left"), out int left))
                Left = left;
            if (int.TryParse(definition.GetAttribute("Top"), out int top))
                Top = top;
        }

        private int? m_Left;
        private int? m_Top;

        public string Name { get; }
        internal bool Placed => m_Left.HasValue && m_Top.HasValue;
        public int Left { get => m_Left ?? 0; set => m_Left = value; }
        public int Top { get => m_Top ?? 0; set => m_Top = value; }
    }

    /// <summary>
    /// Only the printer name and paper source are kept here, while the engine's PrintOptions also
    /// carries paper orientation, paper size and margins.
    /// </summary>
    public class PrintOptions
    {
        public string PrinterName { get; set; }
        public PaperSource CustomPaperSource { get; set; }
    }

    /// <summary>Error IDs the stand-in raises.</summary>
    public enum EngineExceptionErrorID
    {
        LoadingReportFailed = 1,
        FormulaError = 2,
        DataSourceError = 3
    }

    public class EngineException : Exception
    {
        public EngineException(string message, EngineExceptionErrorID id) : base(message)
        {
            ErrorID = id;
        }

        public EngineExceptionErrorID ErrorID { get; }
    }

    /// <summary>A formula that does not evaluate.</summary>
    public class FormulaException : EngineException
    {
        public FormulaException(string message) : base(message, EngineExceptionErrorID.FormulaError)
        {
        }
    }

    /// <summary>A report the engine cannot lay out, e.g. with a table missing in its data.</summary>
    public class InternalException : EngineException
    {
        public InternalException(string message) : base(message, EngineExceptionErrorID.DataSourceError)
        {
        }
    }
}
