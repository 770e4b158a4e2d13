// Stand-in of the report viewer control (see ReportDocument.cs): a toolbar, the laid-out pages of
// the report shown one at a time in a PageView, a group list and a status bar.
// Toolbar, by position: 0 export, 1 print, 2 refresh, 3 -, 4 first, 5 previous, 6 next, 7 last,
// 8 page, 9 -, 10 zoom out, 11 zoom in, 12 close view, 13 group list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public delegate void ExceptionEventHandler(object source, ExceptionEventArgs e);

    /// <summary>The page area: a tab per view (here the main report), each showing one page.</summary>
    public class PageView : Control
    {
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        internal readonly Panel Scroll = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DarkGray };
        internal readonly Sheet Paper = new Sheet();

        public PageView()
        {
            TabPage main = new TabPage("Hauptbericht");
            Scroll.Controls.Add(Paper);
            main.Controls.Add(Scroll);
            Tabs.TabPages.Add(main);
            Controls.Add(Tabs);
        }

        internal sealed class Sheet : Control
        {
            internal Report.Page Page;
            internal float Zoom = 1f;
            internal string Message;

            internal Sheet()
            {
                DoubleBuffered = true;
                BackColor = Color.White;
                Location = new Point(10, 10);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (Message != null)
                    e.Graphics.DrawString(Message, Font, Brushes.DarkRed, new RectangleF(10, 10, Width - 20, Height - 20));
                else if (Page != null)
                    Report.Draw(e.Graphics, Page, Zoom);
            }
        }
    }

    public class CrystalReportViewer : UserControl
    {
        private readonly ToolStrip m_Bar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private readonly PageView m_View = new PageView { Dock = DockStyle.Fill, Name = "PageView" };
        private readonly ListBox m_Groups = new ListBox { Dock = DockStyle.Left, Width = 160, Visible = false };
        private readonly StatusStrip m_Status = new StatusStrip();
        private readonly ToolStripLabel m_PageLabel = new ToolStripLabel();
        private readonly ToolStripButton m_Close, m_GroupButton, m_Refresh;
        private readonly ToolStripStatusLabel m_StatusText = new ToolStripStatusLabel();
        private object m_Source;
        private ReportDocument m_Document;
        private List<Report.Page> m_Pages = new List<Report.Page>();
        private int m_Page;
        private int m_Zoom = 2;
        private const float ScreenDpi = 96f;

        public CrystalReportViewer()
        {
            m_Bar.Items.Add(Button("Exportieren", OnExport));
            m_Bar.Items.Add(Button("Drucken", OnPrint));
            m_Bar.Items.Add(m_Refresh = Button("Aktualisieren", (s, e) => Render()));
            m_Bar.Items.Add(new ToolStripSeparator());
            m_Bar.Items.Add(Button("|<", (s, e) => ShowPage(0)));
            m_Bar.Items.Add(Button("<", (s, e) => ShowPage(m_Page - 1)));
            m_Bar.Items.Add(Button(">", (s, e) => ShowPage(m_Page + 1)));
            m_Bar.Items.Add(Button(">|", (s, e) => ShowPage(m_Pages.Count - 1)));
            m_Bar.Items.Add(m_PageLabel);
            m_Bar.Items.Add(new ToolStripSeparator());
            m_Bar.Items.Add(Button("-", (s, e) => Zoom(Math.Max(25, (int)(CurrentPercent() / 1.25f)))));
            m_Bar.Items.Add(Button("+", (s, e) => Zoom(Math.Min(400, (int)(CurrentPercent() * 1.25f)))));
            m_Bar.Items.Add(m_Close = Button("Ansicht schließen", (s, e) => ReportSource = null));
            m_Bar.Items.Add(m_GroupButton = Button("Gruppen", (s, e) => DisplayGroupTree = !DisplayGroupTree));
            m_Status.Items.Add(m_StatusText);
            m_Groups.SelectedIndexChanged += (s, e) =>
            {
                if (m_Groups.SelectedItem is GroupEntry entry)
                    ShowPage(entry.Page);
            };
            m_View.Scroll.Resize += (s, e) => FitPage();
            Controls.Add(m_View);
            Controls.Add(m_Groups);
            Controls.Add(m_Bar);
            Controls.Add(m_Status);
        }

        private static ToolStripButton Button(string text, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text, ToolTipText = text };
            button.Click += click;
            return button;
        }

        private sealed class GroupEntry
        {
            public string Text;
            public int Page;
            public override string ToString() => Text;
        }

        /// <summary>Raised when the report cannot be laid out.</summary>
        public event ExceptionEventHandler Error;

        /// <summary>Raised when printing or exporting from the toolbar fails.</summary>
        public event ExceptionEventHandler HandleException;

        public int ActiveViewIndex { get; set; }
        /// <summary>
        /// The value is only stored in this stub; the library viewer uses it to allow or forbid
        /// drilling down into groups.
        /// </summary>
        public bool EnableDrillDown { get; set; }
        public bool DisplayToolbar { get => m_Bar.Visible; set => m_Bar.Visible = value; }
        public bool DisplayStatusBar { get => m_Status.Visible; set => m_Status.Visible = value; }
        public bool DisplayGroupTree { get => m_Groups.Visible; set => m_Groups.Visible = value; }
        public bool ShowCloseButton { get => m_Close.Visible; set => m_Close.Visible = value; }
        public bool ShowGroupTreeButton { get => m_GroupButton.Visible; set => m_GroupButton.Visible = value; }
        public bool ShowRefreshButton { get => m_Refresh.Visible; set => m_Refresh.Visible = value; }

        /// <summary>A ReportDocument, or the file name of a report to load.</summary>
        public object ReportSource
        {
            get => m_Source;
            set
            {
                m_Source = value;
                m_Document = value as ReportDocument;
                if (value is string file)
                {
                    m_Document = new ReportDocument();
                    m_Document.Load(file);
                }
                Render();
            }
        }

        private void Render()
        {
            m_Pages = new List<Report.Page>();
            m_Groups.Items.Clear();
            m_View.Paper.Message = null;
            if (m_Document != null)
            {
                try
                {
                    Report report = new Report(m_Document);
                    m_Pages = report.Layout();
                    foreach (KeyValuePair<string, int> group in report.Groups)
                        m_Groups.Items.Add(new GroupEntry { Text = group.Key, Page = group.Value });
                }
                catch (Exception ex)
                {
                    ExceptionEventArgs args = new ExceptionEventArgs(ex);
                    Error?.Invoke(this, args);
                    m_View.Paper.Message = args.Handled ? "" : ex.Message;
                }
            }
            ShowPage(0);
        }

        private void ShowPage(int page)
        {
            m_Page = Math.Max(0, Math.Min(page, m_Pages.Count - 1));
            m_View.Paper.Page = m_Pages.Count > 0 ? m_Pages[m_Page] : null;
            m_PageLabel.Text = m_Pages.Count > 0 ? (m_Page + 1) + " / " + m_Pages.Count : "";
            m_StatusText.Text = m_Pages.Count > 0 ? "Seite " + (m_Page + 1) + " von " + m_Pages.Count : "";
            FitPage();
        }

        /// <summary>1 fits the page width, 2 the whole page; other values are percent.</summary>
        public void Zoom(int zoomLevel)
        {
            m_Zoom = zoomLevel;
            FitPage();
        }

        private float CurrentPercent() => m_View.Paper.Zoom / (ScreenDpi / 100f) * 100f;

        private void FitPage()
        {
            Report.Page page = m_View.Paper.Page;
            float width = page?.Width ?? 827f, height = page?.Height ?? 1169f;
            Size area = m_View.Scroll.ClientSize;
            float scale;
            if (m_Zoom == 1)
                scale = Math.Max(area.Width - 40, 50) / width;
            else if (m_Zoom == 2)
                scale = Math.Min(Math.Max(area.Width - 40, 50) / width, Math.Max(area.Height - 20, 50) / height);
            else
                scale = m_Zoom / 100f * ScreenDpi / 100f;
            m_View.Paper.Zoom = scale;
            m_View.Paper.Size = new Size((int)(width * scale), (int)(height * scale));
            m_View.Paper.Invalidate();
        }

        private void OnPrint(object sender, EventArgs e)
        {
            if (m_Document == null)
                return;
            using (PrintDialog dialog = new PrintDialog { AllowSomePages = true, UseEXDialog = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    m_Document.PrintOptions.PrinterName = dialog.PrinterSettings.PrinterName;
                    m_Document.PrintToPrinter(dialog.PrinterSettings.Copies, dialog.PrinterSettings.Collate,
                        dialog.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages ? dialog.PrinterSettings.FromPage : 0,
                        dialog.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages ? dialog.PrinterSettings.ToPage : 0);
                }
                catch (Exception ex)
                {
                    ReportError(ex);
                }
            }
        }

        private void OnExport(object sender, EventArgs e)
        {
            if (m_Document == null)
                return;
            // This stub can only export PDF; the library viewer's export dialog offers several
            // formats, Crystal Reports and Word among them.
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PDF (*.pdf)|*.pdf", DefaultExt = "pdf" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    m_Document.ExportToDisk(ExportFormatType.PortableDocFormat, dialog.FileName);
                }
                catch (Exception ex)
                {
                    ReportError(ex);
                }
            }
        }

        private void ReportError(Exception ex)
        {
            ExceptionEventArgs args = new ExceptionEventArgs(ex);
            HandleException?.Invoke(this, args);
            if (!args.Handled)
                MessageBox.Show(this, ex.Message, "Bericht", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
