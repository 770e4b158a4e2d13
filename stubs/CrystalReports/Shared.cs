// Stand-in of the report engine's shared types (see ReportDocument.cs).
namespace CrystalDecisions.Shared
{
    /// <summary>The formats the stand-in writes: a PDF holding the report's text.</summary>
    public enum ExportFormatType
    {
        PortableDocFormat = 5
    }

    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; } = ExportFormatType.PortableDocFormat;

        /// <summary>The file the export writes.</summary>
        public string DiskFileName { get; set; }
    }
}
