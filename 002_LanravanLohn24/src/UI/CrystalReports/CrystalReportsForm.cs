/*
 * Shows a Crystal Reports document inside a ContentForm. ShowCurrentReport attaches a report or,
 * on null, hides the viewer so that OnPaint draws a dashed, rounded placeholder frame. When the
 * form is first shown, OnShown rebuilds the viewer toolbar: it adds a fullscreen button and
 * replaces the print button with one that calls OnPrint, which prints through the form's own
 * PrintDialog and raises DocumentPrinted. Fullscreen opens a second, modal instance on the same
 * document that forwards its prints; Escape or the button closes it. Viewer errors are reported
 * once through the static errorFound, which also stops OnPrint from printing afterwards.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Lanravan.Lohn24.UI.CrystalReports
{
  /// <summary>
  /// Form to display a CrystalReports report
  /// </summary>
  public class CrystalReportsForm : ContentForm
  {
    /// <summary>
    /// Static and shared by all instances; once set by an error handler it is never reset here, so
    /// no further error boxes appear and OnPrint does nothing for the rest of the process.
    /// </summary>
    private static bool errorFound;
    protected bool m_bIsInFulscreen;
    private IContainer components;
    private ToolStripButton buttonFullscreen;
    private CrystalReportViewer crystalReportViewer;
    private ReportDocument m_ReportDocument;
    private PrintDialog printDialog;

    /// <summary>
    /// The tooltip is only updated once OnShown has created buttonFullscreen; before that only the
    /// window state changes.
    /// </summary>
    public bool IsInFullscreen
    {
      get
      {
        return m_bIsInFulscreen;
      }
      set
      {
        m_bIsInFulscreen = value;

        if (value)
        {
          TopMost = true;
          WindowState = FormWindowState.Maximized;

          if (buttonFullscreen != null)
          {
            buttonFullscreen.ToolTipText = Properties.Resources.IDS_EXIT_FULLSCREEN;
          }
        }
        else
        {
          TopMost = false;
          WindowState = FormWindowState.Normal;

          if (buttonFullscreen != null)
          {
            buttonFullscreen.ToolTipText = Properties.Resources.IDS_FULLSCREEN;
          }
        }
      }
    }

    /// <summary>
    /// Eventhandler. Is fired if a document is sent to the printer.
    /// </summary>
    public event FileEventHandler DocumentPrinted;

    public CrystalReportsForm()
    {
      InitializeComponent();
      // Set after InitializeComponent because the designer code turns the refresh button off.
      crystalReportViewer.ShowRefreshButton = true;
      crystalReportViewer.BorderStyle = BorderStyle.None;
      // Both viewer events go to handlers that behave the same and share errorFound.
      crystalReportViewer.Error += crystalReportViewer1_HandleException;
      crystalReportViewer.HandleException += crystalReportViewer2_HandleException;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Callback function called when closing form.
    /// </summary>
    /// <returns>Return true if form can be closed, else false</returns>
    public override bool CanClose()
    {
      return true;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // A hidden viewer means no report is loaded, so the form draws a placeholder frame itself.
      if (!crystalReportViewer.Visible)
      {
        // Hintergrundfarbe des Bereichs setzen
        e.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

        // Rahmen zeichen
        Rectangle rec = ClientRectangle;
        // Shrinking the rectangle by one pixel keeps the right and bottom edges of the frame
        // inside the client area.
        rec.Width -= 1;
        rec.Height -= 1;

        // Radius für die abzurundenden Ecken setzen
        Rectangle roundRec = ClientRectangle;
        // The 10x10 box is moved corner by corner; for a 200x100 client area the arcs sit at x 0
        // and 189 and at y 0 and 89.
        roundRec.Width = 10;
        roundRec.Height = 10;

        GraphicsPath path = new GraphicsPath();

        // abzurundende Ecken dem Pfad hinzufügen
        path.AddArc(roundRec, 180, 90);
        roundRec.X = rec.Right - 10;
        path.AddArc(roundRec, 270, 90);
        roundRec.Y = rec.Bottom - 10;
        path.AddArc(roundRec, 0, 90);
        roundRec.X = rec.Left;
        path.AddArc(roundRec, 90, 90);

        path.CloseFigure();

        // Rahmen zeichnen
        using (Pen p = new Pen(Color.FromArgb(189, 207, 222)))
        {
          p.DashStyle = DashStyle.Dash;
          e.Graphics.DrawPath(p, path);
        }
      }
      else
      {
        base.OnPaint(e);
      }
    }

    /// <summary>
    /// Edits the first ToolStrip found in the viewer using fixed item positions, so a different
    /// toolbar layout in the viewer would shift which items are replaced.
    /// </summary>
    private void OnShown(object sender, System.EventArgs e)
    {
      // Eigene Buttons zur Symbolleiste hinzufügen
      foreach (Control v in crystalReportViewer.Controls)
      {
        if (v is ToolStrip)
        {
          ToolStrip bar = v as ToolStrip;

          // Vollbildbutton
          buttonFullscreen = new ToolStripButton();
          buttonFullscreen.DisplayStyle = ToolStripItemDisplayStyle.Image;
          buttonFullscreen.Margin = new Padding(0, 1, 0, 1);
          buttonFullscreen.Name = "buttonFullscreen";

          if (m_bIsInFulscreen)
          {
            buttonFullscreen.Text = Properties.Resources.IDS_EXIT_FULLSCREEN;
          }
          else
          {
            buttonFullscreen.Text = Properties.Resources.IDS_FULLSCREEN;
          }

          buttonFullscreen.Image = Properties.Resources.buttonFullscreen;
          buttonFullscreen.ToolTipText = buttonFullscreen.Text;
          buttonFullscreen.Click += OnFullscreen;
          // Inserting at 12 moves the existing item there to 13, which is then removed, so the
          // fullscreen button takes its place.
          bar.Items.Insert(12, buttonFullscreen);
          bar.Items.RemoveAt(13);
          bar.Items.Insert(10, new ToolStripSeparator());

          // Button Drucken base-Event aushebeln
          ToolStripButton tbText = bar.Items[1] as ToolStripButton;
          // The original print button is removed so that its built-in click handling no longer
          // runs; the new button copies its look and calls OnPrint.
          bar.Items.RemoveAt(1);

          ToolStripButton bPrint = new ToolStripButton();

          bPrint.Text = tbText.Text;
          bPrint.Image = tbText.Image;
          bPrint.Image = tbText.Image;
          bPrint.ImageIndex = tbText.ImageIndex;
          bPrint.ToolTipText = tbText.ToolTipText;
          bPrint.Click += OnPrint;
          bar.Items.Insert(1, bPrint);
          bar.Items.RemoveAt(14);
          break;
        }
      }

      crystalReportViewer.Zoom(2);
    }

    private void OnFullscreen(object sender, System.EventArgs e)
    {
      if (m_bIsInFulscreen)
      {
        Close();
      }
      else
      {
        // Vollbilddialog anzeigen ("MDI"-Fenster)
        CrystalReportsForm frmReport = new CrystalReportsForm()
        {
          IsInFullscreen = true
        };

        // Prints from the fullscreen copy are re-raised with this form as sender, so subscribers
        // of the embedded form are notified.
        frmReport.DocumentPrinted += (s, a) => DocumentPrinted?.Invoke(this, a);
        frmReport.ShowCurrentReport(m_ReportDocument);
        _ = frmReport.ShowDialog(this);
      }
    }

    /// <summary>
    /// Called if print-Button was clicked
    /// </summary>
    /// <param name="sender">Not used</param>
    /// <param name="e">Not used</param>
    private void OnPrint(object sender, System.EventArgs e)
    {
      printDialog.AllowPrintToFile = true;
      printDialog.AllowSomePages = true;

      // After any viewer error, printing is skipped silently.
      if (!errorFound)
      {
        if (printDialog.ShowDialog(this) == DialogResult.OK)
        {
          try
          {
            // Report drucken
            m_ReportDocument.PrintOptions.PrinterName = printDialog.PrinterSettings.PrinterName;
            m_ReportDocument.PrintOptions.CustomPaperSource = printDialog.PrinterSettings.DefaultPageSettings.PaperSource;

            try
            {
              // The "Drucke" formula is true only while printing; a COMException from this block
              // leads to printing again without changing the formula.
              m_ReportDocument.DataDefinition.FormulaFields["Drucke"].Text = "true";
              m_ReportDocument.PrintToPrinter(printDialog.PrinterSettings.Copies, false, printDialog.PrinterSettings.FromPage, printDialog.PrinterSettings.ToPage);
              m_ReportDocument.DataDefinition.FormulaFields["Drucke"].Text = "false";
            }
            catch (System.Runtime.InteropServices.COMException)
            {
              m_ReportDocument.PrintToPrinter(printDialog.PrinterSettings.Copies, false, printDialog.PrinterSettings.FromPage, printDialog.PrinterSettings.ToPage);
            }
          }
          catch (Exception ex)
          {
            // Any other failure shows a message and returns before DocumentPrinted is raised.
            MessageBoxEx.Show(this, Properties.Resources.IDS_PRINT_ERROR + " " + ex.Message, Properties.Resources.IDS_ERROR, MessageBoxButtons.OK);
            return;
          }

          if (DocumentPrinted != null)
          {
            // The event carries the report's FileName.
            DocumentPrinted(this, new EventArgs<string>(m_ReportDocument.FileName));
          }
        }
      }
    }

    /// <summary>
    /// Shows a new report in the current instance
    /// </summary>
    /// <param name="report">Report to show</param>
    public void ShowCurrentReport(ReportDocument report)
    {
      // Stored before the null check, so fullscreen and printing always use the last report passed
      // in.
      m_ReportDocument = report;

      if (m_ReportDocument == null)
      {
        crystalReportViewer.Visible = false;
        return;
      }

      try
      {
        // Reportviewer mit Report verbinden
        crystalReportViewer.ReportSource = m_ReportDocument;
        crystalReportViewer.Zoom(2);
        crystalReportViewer.Visible = true;

        foreach (Control v in crystalReportViewer.Controls)
        {
          // The PageView's TabControl gets fixed 1-pixel-high button tabs, which hides its tab
          // headers.
          if (v.GetType().Name.ToUpper() == "PAGEVIEW" && v is PageView)
          {
            PageView view = v as PageView;

            if (view.Controls[0] is TabControl)
            {
              var tc = view.Controls[0] as TabControl;

              tc.ItemSize = new Size(0, 1);
              tc.SizeMode = TabSizeMode.Fixed;
              tc.Appearance = TabAppearance.Buttons;

              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are logged and shown; the viewer may stay visible with a partial setup.
        Util.LogException(ex);
        MessageBoxEx.Show(this, "Es ist ein Fehler in der Anzeige aufgetreten. Bitte versuchen Sie es erneut!", "Fehler in der Anzeige", MessageBoxButtons.OK);
      }
    }

    private void OnClientSizeChanged(object sender, System.EventArgs e)
    {
      // Repaints so the placeholder frame is redrawn at the new size.
      Invalidate();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      // Escape closes only the fullscreen instance.
      if (m_bIsInFulscreen)
      {
        if (e.KeyCode == Keys.Escape)
        {
          Close();
        }
      }
    }

    private void crystalReportViewer1_HandleException(object sender, CrystalDecisions.Windows.Forms.ExceptionEventArgs e)
    {
      if (!errorFound)
      {
        Util.Log.WriteMessage(e.Exception.Message);
        MessageBoxEx.Show(Properties.Resources.IDS_CRYSTAL_ERROR, Properties.Resources.IDS_ERROR, MessageBoxIcon.Error);

        errorFound = true;
      }

      // Every error is marked handled, including those that come after the first reported one.
      e.Handled = true;
    }

    private void crystalReportViewer2_HandleException(object sender, CrystalDecisions.Windows.Forms.ExceptionEventArgs e)
    {
      if (!errorFound)
      {
        Util.Log.WriteMessage(e.Exception.Message);
        MessageBoxEx.Show(Properties.Resources.IDS_CRYSTAL_ERROR, Properties.Resources.IDS_ERROR, MessageBoxIcon.Error);

        errorFound = true;
      }

      e.Handled = true;
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      crystalReportViewer = new CrystalReportViewer();
      printDialog = new PrintDialog();
      SuspendLayout();
      // 
      // crystalReportViewer
      // 
      crystalReportViewer.ActiveViewIndex = -1;
      crystalReportViewer.DisplayGroupTree = false;
      crystalReportViewer.DisplayStatusBar = false;
      crystalReportViewer.DisplayToolbar = true;
      crystalReportViewer.Dock = DockStyle.Fill;
      crystalReportViewer.EnableDrillDown = false;
      crystalReportViewer.Location = new Point(0, 0);
      crystalReportViewer.Name = "crystalReportViewer";
      crystalReportViewer.ShowCloseButton = false;
      crystalReportViewer.ShowGroupTreeButton = false;
      crystalReportViewer.ShowRefreshButton = false;
      crystalReportViewer.Size = new Size(775, 623);
      crystalReportViewer.TabIndex = 0;
      crystalReportViewer.Visible = false;
      // 
      // CrystalReportsForm
      // 
      AutoScaleDimensions = new SizeF(7F, 15F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(776, 623);
      Controls.Add(crystalReportViewer);
      Name = "CrystalReportsForm";
      ShowIcon = false;
      Text = "CrystalReportsForm";
      Shown += OnShown;
      ClientSizeChanged += OnClientSizeChanged;
      KeyDown += OnKeyDown;
      ResumeLayout(false);
    }

    #endregion Component Designer generated code
  }
}
