// Stand-in of the PDF viewer control (a renderer, not rebuilt). It reads the document's pages with
// PDFsharp and shows each as a sheet of its size and turn, naming the file and the page: the
// content is not drawn. Zoom scales the sheets, printing puts the same sheets on paper through
// System.Drawing.Printing, and RotatePDF writes the document with every page turned.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DATACPDF
{
    public class DATACPDFClass
    {
        private PdfView m_View;

        /// <summary>Null before CreatePDFControl; the stand-in's control is never the Adobe control.</summary>
        public bool? IsAdobePDFControl { get; private set; }

        /// <summary>Makes the viewer control; there is no Adobe control here, so either kind asked
        /// for gives the stand-in's own.</summary>
        public void CreatePDFControl(bool adobe)
        {
            m_View = new PdfView();
            IsAdobePDFControl = false;
        }

        public Control GetPDFControl()
        {
            return m_View;
        }

        /// <summary>Shows the file's pages; null empties the view.</summary>
        public void LoadPDFDocument(string file)
        {
            m_View.Load(file);
        }

        public void ZoomIn()
        {
            m_View.SetZoom(m_View.Zoom * 1.25f);
        }

        public void ZoomOut()
        {
            m_View.SetZoom(m_View.Zoom / 1.25f);
        }

        public void ZoomFit()
        {
            m_View.SetZoom(0f);
        }

        /// <summary>Asks for the printer and prints the shown document's pages; a failure is shown
        /// to the user, as the control handles its own printing.</summary>
        public void PrintPDFDocument()
        {
            using (PrintDialog dialog = new PrintDialog { UseEXDialog = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    m_View.Print(dialog.PrinterSettings);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Drucken", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>Writes source to destination with every page turned by angle (a multiple of 90) clockwise.</summary>
        public static void RotatePDF(string source, string destination, int angle)
        {
            using (PdfDocument document = PdfReader.Open(source, PdfDocumentOpenMode.Modify))
            {
                foreach (PdfPage page in document.Pages)
                    page.Rotate = ((page.Rotate + angle) % 360 + 360) % 360;
                document.Save(destination);
            }
        }

        private sealed class PdfView : Panel
        {
            private readonly List<SizeF> m_Pages = new List<SizeF>();   // points, turned as shown
            private string m_File;
            private float m_Zoom;                                         // pixels per point; 0 fits

            internal float Zoom => m_Zoom > 0 ? m_Zoom : FitZoom();

            internal PdfView()
            {
                AutoScroll = true;
                BackColor = Color.DarkGray;
                DoubleBuffered = true;
            }

            internal void Load(string file)
            {
                m_Pages.Clear();
                m_File = file;
                m_Zoom = 0f;
                if (file != null)
                    using (PdfDocument document = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                        foreach (PdfPage page in document.Pages)
                        {
                            float width = (float)page.MediaBox.Width, height = (float)page.MediaBox.Height;
                            m_Pages.Add(page.Rotate % 180 == 0 ? new SizeF(width, height) : new SizeF(height, width));
                        }
                UpdateScroll();
            }

            internal void SetZoom(float zoom)
            {
                m_Zoom = zoom <= 0 ? 0f : Math.Max(0.1f, Math.Min(zoom, 8f));
                UpdateScroll();
            }

            private float FitZoom()
            {
                if (m_Pages.Count == 0)
                    return 1f;
                return Math.Max(0.1f, Math.Min((ClientSize.Width - 20) / m_Pages[0].Width, (ClientSize.Height - 20) / m_Pages[0].Height));
            }

            private void UpdateScroll()
            {
                float height = 10, width = 0;
                foreach (SizeF page in m_Pages)
                {
                    height += page.Height * Zoom + 10;
                    width = Math.Max(width, page.Width * Zoom + 20);
                }
                AutoScrollMinSize = new Size((int)width, (int)height);
                Invalidate();
            }

            protected override void OnResize(EventArgs eventargs)
            {
                base.OnResize(eventargs);
                if (m_Zoom == 0f)
                    UpdateScroll();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                float y = 10 + AutoScrollPosition.Y;
                for (int i = 0; i < m_Pages.Count; i++)
                {
                    RectangleF sheet = new RectangleF(10 + AutoScrollPosition.X, y, m_Pages[i].Width * Zoom, m_Pages[i].Height * Zoom);
                    DrawSheet(e.Graphics, sheet, i);
                    y += sheet.Height + 10;
                }
            }

            private void DrawSheet(Graphics graphics, RectangleF sheet, int index)
            {
                graphics.FillRectangle(Brushes.White, sheet);
                graphics.DrawRectangle(Pens.Black, sheet.X, sheet.Y, sheet.Width, sheet.Height);
                string text = Path.GetFileName(m_File) + "\nSeite " + (index + 1) + " von " + m_Pages.Count + "\n" +
                    Math.Round(m_Pages[index].Width / 72 * 25.4) + " x " + Math.Round(m_Pages[index].Height / 72 * 25.4) + " mm";
                using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, sheet.Width / 40f), GraphicsUnit.Pixel))
                    graphics.DrawString(text, font, Brushes.Gray, new RectangleF(sheet.X + 8, sheet.Y + 8, sheet.Width - 16, sheet.Height - 16));
            }

            internal void Print(PrinterSettings printer)
            {
                if (m_Pages.Count == 0)
                    return;
                int next = 0;
                using (PrintDocument print = new PrintDocument { DocumentName = Path.GetFileName(m_File), PrinterSettings = printer })
                {
                    print.QueryPageSettings += (sender, e) => e.PageSettings.Landscape = m_Pages[next].Width > m_Pages[next].Height;
                    print.PrintPage += (sender, e) =>
                    {
                        // points to 1/100 inch, shrunk onto the printable area
                        float scale = Math.Min(e.MarginBounds.Width / (m_Pages[next].Width * 100f / 72f), e.MarginBounds.Height / (m_Pages[next].Height * 100f / 72f));
                        DrawSheet(e.Graphics, new RectangleF(e.MarginBounds.X, e.MarginBounds.Y, m_Pages[next].Width * 100f / 72f * scale, m_Pages[next].Height * 100f / 72f * scale), next);
                        next++;
                        e.HasMorePages = next < m_Pages.Count;
                    };
                    print.Print();
                }
            }
        }
    }
}
