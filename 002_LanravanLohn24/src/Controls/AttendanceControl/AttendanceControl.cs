/*
 * Prints the attendance grid and drives its cell and employee context menus. StartPrint sets up
 * the page and dialog, then PrintDocument raises BeginPrint, PrintPage once per page, and
 * EndPrint. On the first page, CreatePrintBitmap renders the grid elements off-screen and combines
 * them into one header bitmap and one array bitmap. Each page then copies one slice of those
 * bitmaps, going row by row, and m_PrinterPageCounter picks the slice. The context-menu part turns
 * the current cell selection and cursor position into absences, attendance times, day absence
 * infos or employees for the menu handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Lanravan;
using Lanravan.UI;
using Lanravan.UI.Controls;

using Lanravan.Lohn24;
using Lanravan.Lohn24.Controls;
using Lanravan.Lohn24.Database;
using Lanravan.Lohn24.Properties;
using Lanravan.Lohn24.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
  using EventArgs = System.EventArgs;
  [DefaultProperty("Date")]
  [DefaultEvent("DateChanged")]
  public sealed partial class AttendanceControl : UserControl, Lanravan.Lohn24.UI.SolvoNia.SolvoNiaable
  {
    /// <summary>
    /// Holds the whole printed grid, with the employee column on the left and the day columns to
    /// its right. PrintPage builds it lazily while it is null, and EndPrint disposes and nulls it
    /// so the next job rebuilds it with the current print mode.
    /// </summary>
    private Bitmap m_PrintBitmapArray = null;
    /// <summary>
    /// Holds the date corner and the column header strip. It has the same width as the array
    /// bitmap, so both can be sliced with one horizontal page index.
    /// </summary>
    private Bitmap m_PrintBitmapHeader = null;
    /// <summary>
    /// Set by the print menu handlers before StartPrint. It is passed to every element and also
    /// decides whether the legend is drawn and which colour becomes transparent in the overlay.
    /// </summary>
    private AttendanceControlElement.DrawMode m_PrintMode = AttendanceControlElement.DrawMode.Print;
    /// <summary>
    /// Zero-based index of the page being printed. Its column is the index modulo the horizontal
    /// page count, and its row is the index divided by that count.
    /// </summary>
    private int m_PrinterPageCounter = 0;
    /// <summary>
    /// Title strip, legend strip and title font sizes are measured in the page units of the print
    /// graphics. The legend height is reserved even when no legend is drawn.
    /// </summary>
    private const int PRINT_TITLE_HEIGHT = 40;
    private const int PRINT_TITLE_FONT_SIZE = 20;
    private const int PRINT_LEGEND_HEIGHT = 20;

    private void printDocument_BeginPrint(object sender, PrintEventArgs e)
    {
      // Restarts slicing at the top-left slice for every job.
      m_PrinterPageCounter = 0;
    }

    private void printDocument_EndPrint(object sender, PrintEventArgs e)
    {
      // The next PrintPage sees null and rebuilds the bitmap for the next job.
      Util.DisposeNullIt(ref m_PrintBitmapArray);
    }

    /// <summary>
    /// Example: array bitmap 1800 wide, page 1100 wide, so 2 horizontal pages. Page height 787
    /// minus 40 title, 20 legend and 36 header leaves 691, rounded down to 675 (27 rows). 50
    /// employees make a 1250-high array, so 2 vertical pages and 4 pages in total. On page index 3
    /// the source is x=1100 and y=675.
    /// </summary>
    private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
    {
      // Initialize.

      Rectangle printBounds = Rectangle.Round(e.Graphics.VisibleClipBounds);
      // Mono's printer graphics has no visible clip and places images and text in points whatever
      // the page unit: the page within its margins, in points, is the area then
      if (printBounds.IsEmpty)
      {
        // MarginBounds is in hundredths of an inch and a point is 1/72 inch, so multiplying by
        // 0.72 converts the margins into points.
        e.Graphics.PageUnit = GraphicsUnit.Point;
        printBounds = Rectangle.Round(new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f));
      }

      // Built once per job from this page's bounds; later pages reuse the same bitmap and assume
      // the same bounds.
      if (m_PrintBitmapArray == null)
      {
        CreatePrintBitmap(printBounds);
      }
      // Leaves HasMorePages at its default false, so the job ends after this page.
      if (m_PrintBitmapArray == null)
      {
        return;
      }
      // Centred both ways for the title; the legend later switches to near alignment.
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;

      // Draw Title.

      Rectangle targetRect = printBounds;
      targetRect.Height = PRINT_TITLE_HEIGHT;
      Font printTitleFont = new Font(FontBold.FontFamily, PRINT_TITLE_FONT_SIZE, FontStyle.Bold);
      e.Graphics.DrawString("Anwesenheitsliste - " + Lohn24.Instance.Mandant.DisplayName,
        printTitleFont, new SolidBrush(Color.Black), targetRect, stringFormat);

      // Draw Header.

      targetRect = printBounds;
      targetRect.Y += PRINT_TITLE_HEIGHT;
      targetRect.Height = m_PrintBitmapHeader.Height;
      // Uses the same horizontal page index as the array slice, so the header columns line up with
      // the day columns below them. The header is repeated on every vertical page.
      int headerSourceX = targetRect.Width * (m_PrinterPageCounter % (int)Math.Ceiling((double)m_PrintBitmapArray.Width / (double)targetRect.Width));
      e.Graphics.DrawImage(m_PrintBitmapHeader,
        targetRect, headerSourceX, 0, targetRect.Width, m_PrintBitmapHeader.Height, GraphicsUnit.Pixel);

      // Draw Array
      targetRect = printBounds;
      targetRect.Y += PRINT_TITLE_HEIGHT + m_PrintBitmapHeader.Height;
      // The array gets what remains after the title, the header and the reserved legend strip.
      targetRect.Height -= (PRINT_TITLE_HEIGHT + PRINT_LEGEND_HEIGHT) + m_PrintBitmapHeader.Height;
      // Rounds down to whole rows so no employee row is split between pages, e.g. 691 becomes 27 ×
      // 25 = 675.
      targetRect.Height = (targetRect.Height / CELL_HEIGHT) * CELL_HEIGHT;

      int countHorizontalPages = (int)Math.Ceiling((double)m_PrintBitmapArray.Width / (double)targetRect.Width);
      int countVerticalPages = (int)Math.Ceiling((double)m_PrintBitmapArray.Height / (double)targetRect.Height);

      // The source slice has the target's size, so the bitmap is copied one pixel per page unit
      // without scaling.
      Rectangle sourceRect = targetRect;
      // Pages run across first, then down: with 2 horizontal pages, index 2 is the left slice of
      // the second row.
      sourceRect.X = targetRect.Width * (m_PrinterPageCounter % countHorizontalPages);
      sourceRect.Y = targetRect.Height * (m_PrinterPageCounter / countHorizontalPages);

      e.Graphics.DrawImage(m_PrintBitmapArray,
        targetRect, sourceRect, GraphicsUnit.Pixel);

      // Draw legend.

      if (m_PrintMode == AttendanceControlElement.DrawMode.Print)
      {
        targetRect = printBounds;
        // The legend sits in the bottom strip of the printable area, below the last array row.
        targetRect.Y = printBounds.Bottom - PRINT_LEGEND_HEIGHT;
        targetRect.Height = PRINT_LEGEND_HEIGHT;

        // Fills the legend strip with a fixed background colour behind the swatches.
        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(189, 207, 222)), targetRect);
        // Left-aligned from here on, still centred vertically in the strip.
        stringFormat.Alignment = StringAlignment.Near;

        e.Graphics.DrawString("Legende:", FontBold, new SolidBrush(Color.Black), targetRect, stringFormat);
        // it is important to *TRUNCATE* here to immitate the Truncation of the RenderBox and make sure the rects are correct!!
        targetRect.X += (int)e.Graphics.MeasureString("Legende:", FontBold).Width + 2;

        // Each call moves targetRect.X past its swatch and text, so the order of these calls is
        // the left-to-right order on paper.
        PrintLegendBox(e.Graphics, ref targetRect, labelLegendAttendance, labelLegendAttendanceText);
        PrintLegendBox(e.Graphics, ref targetRect, labelLegendIllness, labelLegendIllnessText);
        PrintLegendBox(e.Graphics, ref targetRect, labelLegendVacation, labelLegendVacationText);
        PrintLegendBox(e.Graphics, ref targetRect, labelLegendVacationPlanned, labelLegendVacationPlannedText);
        PrintLegendBox(e.Graphics, ref targetRect, labelLegendCustom, labelLegendCustomText);

      }

      m_PrinterPageCounter++;
      // Printing stops once every slice of the grid has been printed.
      e.HasMorePages = m_PrinterPageCounter < countVerticalPages * countHorizontalPages;
    }

    /// <summary>
    /// Draws a 16×16 swatch in the label's BackColor, 2 down so it is centred in the 20-high strip.
    /// The text starts 22 to the right, leaving a 6-unit gap. The cursor passed by ref then
    /// advances by the truncated text width plus 2, so the next box follows directly.
    /// </summary>
    private void PrintLegendBox(Graphics g, ref Rectangle targetRect, ToolStripLabel labelBox, ToolStripLabel labelText)
    {
      StringFormat stringFormat = new StringFormat();
      stringFormat.LineAlignment = StringAlignment.Center;

      Rectangle legendRect = new Rectangle(targetRect.X, targetRect.Y + 2, 16, 16);
      g.FillRectangle(new SolidBrush(labelBox.BackColor), legendRect);
      targetRect.X += 22;

      g.DrawString(labelText.Text, Font, new SolidBrush(Color.Black), targetRect, stringFormat);
      // it is important to *TRUNCATE* here to immitate the Truncation of the RenderBox and make sure the rects are correct!!
      targetRect.X += ((int)g.MeasureString(labelText.Text, Font).Width + 2);
    }

    private void toolStripMenuItemPrintColor_Click(object sender, EventArgs e)
    {
      // The mode must be set before StartPrint, because PrintPage and CreatePrintBitmap read it
      // during the job.
      m_PrintMode = AttendanceControlElement.DrawMode.Print;
      StartPrint();
    }

    private void toolStripMenuItemPrintBW_Click(object sender, EventArgs e)
    {
      m_PrintMode = AttendanceControlElement.DrawMode.PrintBlackWhite;
      StartPrint();
    }

    public void DoPrintOverviewList()
    {
      m_PrintMode = AttendanceControlElement.DrawMode.Print;
      StartPrint();
    }

    private void StartPrint()
    {
      // PaperSize is given in hundredths of an inch, so 827 × 1169 is 8.27 × 11.69 inches, A4,
      // printed in landscape.
      printDocument.DefaultPageSettings.Landscape = true;
      printDocument.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);

      // Margins of 20 hundredths, i.e. 0.2 inch, on every side.
      printDocument.DefaultPageSettings.Margins = new Margins(20, 20, 20, 20);
      // Mono clips each page after the first of a landscape job to the portrait width; a paper
      // of landscape shape prints whole there
      if (Type.GetType("Mono.Runtime") != null)
      {
        printDocument.DefaultPageSettings.Landscape = false;
        printDocument.DefaultPageSettings.PaperSize = new PaperSize("A4", 1169, 827);
      }

      // Only whole jobs can be printed, because PrintPage derives each slice from a counter that
      // starts at zero and cannot skip pages.
      printDialog.AllowSomePages = false;
      printDialog.AllowCurrentPage = false;
      printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;

      try
      {
        // Cancelling the dialog returns without printing.
        if (printDialog.ShowDialog() != DialogResult.OK)
        {
          return;
        }
      }
      catch (Exception exception)
      {
        Util.LogException(exception);
        MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
      }

      try
      {
        // Print runs the whole job synchronously: BeginPrint, then PrintPage until HasMorePages is
        // false, then EndPrint.
        printDocument.Print();
      }
      catch (System.ComponentModel.Win32Exception ex)
      {
        Util.LogException(ex);
        MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
        return;
      }
    }

    /// <summary>
    /// Renders every element at full size rather than only the visible part, then combines them.
    /// The array width is cellHeight per column times GetColumnCount plus one cellWidth. For
    /// example, if both come back as 25 and there are 31 columns, that is 25 × 31 + 25 = 800. The
    /// array height is one CELL_HEIGHT row per current employee, e.g. 40 × 25 = 1000.
    /// </summary>
    private void CreatePrintBitmap(Rectangle printBounds)
    {
      // Create a bitmap which contains the complete array.

      int cellWidth, cellHeight;
      CalculateCellDimension(printBounds, false, out cellWidth, out cellHeight);

      int numberOfDays = GetColumnCount();
      // The date corner occupies LEFT_OF_ARRAY_AREA × HEADER_HEIGHT, i.e. 290 × 21, at the top
      // left.
      Rectangle destinationRectDate = new Rectangle(0, 0, LEFT_OF_ARRAY_AREA, HEADER_HEIGHT);
      // The header strip is 36 high, so the header bitmap is 36 high and PrintPage offsets the
      // array by 36.
      Rectangle destinationRectArrayHeader = new Rectangle(0, 0, cellHeight * numberOfDays + cellWidth, 36);
      // The employee column has the corner's width of 290, so it lines up under the date corner.
      Rectangle destinationRectEmployees = new Rectangle(0, 0, destinationRectDate.Width, m_CurrentEmployees.Count * CELL_HEIGHT);
      Rectangle destinationRectArray = new Rectangle(0, 0, cellHeight * numberOfDays + cellWidth, m_CurrentEmployees.Count * CELL_HEIGHT);

      // Each element is created at the origin and draws into its own bitmap; the composition step
      // below places them.
      DateElement dateElement = new DateElement(this, m_PrintMode);
      dateElement.Create(destinationRectDate, cellWidth, cellHeight, CELL_HEIGHT);
      dateElement.Draw();

      EmployeeElement employeeElement = new EmployeeElement(this, m_PrintMode);
      employeeElement.Create(destinationRectEmployees, cellWidth, cellHeight, CELL_HEIGHT);
      employeeElement.CurrentEmployees = CurrentEmployees;
      employeeElement.CurrentEmployeeComparer = CurrentEmployeeComparer;
      employeeElement.Draw();

      ArrayHeaderElement arrayHeaderElement = new ArrayHeaderElement(this, m_PrintMode, HEADER_HEIGHT, SUB_HEADER_HEIGHT);
      arrayHeaderElement.Create(destinationRectArrayHeader, cellWidth, cellHeight, CELL_HEIGHT);
      arrayHeaderElement.Draw();

      ArrayElement arrayElement = new ArrayElement(this, m_PrintMode);
      arrayElement.Create(destinationRectArray, cellWidth, cellHeight, CELL_HEIGHT);
      arrayElement.Draw();

      // The overlay uses the array's rectangle, so its pixels match the array's pixels one to one.
      ArrayOverlayElement arrayOverlayElement = new ArrayOverlayElement(this, m_PrintMode);
      arrayOverlayElement.Create(destinationRectArray, cellWidth, cellHeight, CELL_HEIGHT);
      arrayOverlayElement.Draw();

      // Print now.

      destinationRectArrayHeader.X = LEFT_OF_ARRAY_AREA;
      destinationRectArray.X = LEFT_OF_ARRAY_AREA;

      // Width is 290 plus the array width, e.g. 290 + 800 = 1090, the same as the array bitmap.
      m_PrintBitmapHeader = new Bitmap(destinationRectArrayHeader.Right,
        destinationRectArrayHeader.Bottom);

      Graphics g = Graphics.FromImage(m_PrintBitmapHeader);
      g.DrawImage(dateElement.Bitmap, dateElement.Location, 0, 0, dateElement.Bitmap.Width, dateElement.Bitmap.Height, GraphicsUnit.Pixel);
      g.DrawImage(arrayHeaderElement.Bitmap, destinationRectArrayHeader,
        0, 0, destinationRectArrayHeader.Width, destinationRectArrayHeader.Height, GraphicsUnit.Pixel);

      Util.DisposeNullIt(ref g);

      // The height comes from the employee rectangle, which equals the array height because both
      // are Count × CELL_HEIGHT.
      m_PrintBitmapArray = new Bitmap(destinationRectArray.Right, destinationRectEmployees.Height);

      g = Graphics.FromImage(m_PrintBitmapArray);

      g.DrawImage(arrayElement.Bitmap, destinationRectArray,
        0, 0, destinationRectArray.Width, destinationRectArray.Height, GraphicsUnit.Pixel);

      // Damn true color! Must merge image manually in code.

      var iAttributes = new System.Drawing.Imaging.ImageAttributes();
      // Low and high keys are the same colour, so exactly that colour becomes transparent: white
      // in colour mode, black in black-and-white mode. The array drawn underneath shows through
      // the overlay's background.
      iAttributes.SetColorKey(m_PrintMode == AttendanceControlElement.DrawMode.PrintBlackWhite ?
        Color.Black : Color.White,
        m_PrintMode == AttendanceControlElement.DrawMode.PrintBlackWhite ?
        Color.Black : Color.White);

      g.DrawImage(arrayOverlayElement.Bitmap, destinationRectArray,
        0, 0, destinationRectArray.Width, destinationRectArray.Height, GraphicsUnit.Pixel, iAttributes);
      // The employee column is drawn last, at x = 0, into the strip left free by the shift.
      g.DrawImage(employeeElement.Bitmap, destinationRectEmployees,
          0, 0, destinationRectEmployees.Width, destinationRectEmployees.Height, GraphicsUnit.Pixel);

      // The element bitmaps have been copied into the two print bitmaps and are no longer needed.
      dateElement.Dispose();
      employeeElement.Dispose();
      arrayHeaderElement.Dispose();
      arrayElement.Dispose();
      arrayOverlayElement.Dispose();
    }

    #region class fields

    private Bitmap m_IconAbsenceHalf = null;
    private Bitmap m_IconAbsenceQuarter = null;
    private Bitmap m_IconAbsenceThreeQuarter = null;
    private Bitmap m_IconAttendanceFull = null;
    private Bitmap m_IconAttendanceTimeFull = null;
    private Bitmap m_IconAttendanceHalf = null;
    private Bitmap m_IconAttendanceQuarter = null;
    private Bitmap m_IconAttendanceThreeQuarter = null;
    private Bitmap m_IconDayAbsenceTime = null;
    private Bitmap m_IconIllnessFull = null;
    private Bitmap m_IconIllnessFirstHalf = null;
    private Bitmap m_IconIllnessSecondHalf = null;
    private Bitmap m_IconNoStatus = null;
    private Bitmap m_IconVacationFull = null;
    private Bitmap m_IconProfessionalSchool = null;
    private Bitmap m_IconVacationFirstHalf = null;
    private Bitmap m_IconVacationSecondHalf = null;
    private Bitmap m_IconVacationPlannedFirstHalf = null;
    private Bitmap m_IconVacationPlannedFull = null;
    private Bitmap m_IconVacationPlannedSecondHalf = null;
    private Bitmap m_IconCustomFull = null;
    private Bitmap m_IconCustomFirstHalf = null;
    private Bitmap m_IconCustomSecondHalf = null;

    public bool MovingElements = false;
    public int MovingElementsStartX = 0;
    public int MovingElementsStartY = 0;

    public Bitmap MovingImage;
    public Rectangle MovingImageLocation;
    public int MovingOffsetX;
    public int MovingOffsetY;

    /// <summary>
    /// Windows message number for horizontal mouse wheel movement.
    /// </summary>
    public const int WM_MOUSEHWHEEL = 0x020E;

    private Rectangle m_ArrayHeaderLocationVisible;
    private Rectangle m_ArrayLocationVisible;
    private Bitmap m_DrawingSurface;
    private Graphics m_Graphics;

    private Absence m_RightClickedOnAbsenceBlock = null;
    private Employee m_RightClickedOnEmployee = null;

    private Rectangle m_EmployeesLocationVisible;

    /// <summary>
    /// Static, so the flag is shared by every instance of the control; both context-menu methods
    /// set it before showing the panel.
    /// </summary>
    public static bool PanelWithValue;
    /// <summary>
    /// Records when the cell menu last closed because of a click elsewhere in the application.
    /// </summary>
    public DateTime ContextMenuCellClosedTime;


    #endregion

    #region constants: layout

    /// <summary>
    /// Layout sizes in pixels. LEFT_OF_ARRAY_AREA is the width of the employee column and date
    /// corner. CELL_HEIGHT is the row height and also the unit for print page breaks and the
    /// mouse-to-row conversion.
    /// </summary>
    private const int HEADER_HEIGHT = 21;
    private const int SUB_HEADER_HEIGHT = 15;
    private const int LEFT_OF_ARRAY_AREA = 290;

    private const int MIN_CELL_WIDTH = 25;
    private const int CELL_HEIGHT = 25;

    #endregion

    #region class fields

    private readonly ArrayElement m_ArrayElement;
    private readonly ArrayHeaderElement m_ArrayHeaderElement;
    private readonly ArrayOverlayElement m_ArrayOverlayElement;
    private readonly DateElement m_DateElement;
    private readonly EmployeeElement m_EmployeeElement;
    public Font FontBold;
    private int m_CellWidth;

    private TimerThreadOnlineAttendance onlineAttTimer;

    private DayOfWeek m_EndWeekDay;
    private Cell m_LastMouseOverCell;
    private int m_LeftOffset;
    private LinkedList<Cell> m_SelectedCells;
    private int m_StartHour;
    private FileStream m_Lock;
    private readonly System.Timers.Timer m_DBChangeCheckTimer;

    private bool _acceptsGlobalMouseHandler;
    private bool _panelEnabled;
    public bool HandledSolvoNiaShow;

    #endregion

    #region controls

    private IContainer components;
    private HScrollBar horizontalScrollBar;
    private VScrollBar verticalScrollBar;
    private MonthCalendar monthCalendar;
    private ColorDialog colorDialog;
    private System.Windows.Forms.Timer currentHourTimer;
    private ContextMenuStrip contextMenuCell;
    private ToolStripMenuItem menuItemIllness;
    private ToolStripMenuItem menuItemIllnessFull;
    private ToolStripMenuItem menuItemIllnessFirstHalf;
    private ToolStripMenuItem menuItemIllnessSecondHalf;
    private ToolStripMenuItem menuItemVacation;
    private ToolStripMenuItem menuItemVacationFull;
    private ToolStripMenuItem menuItemVacationFirstHalf;
    private ToolStripMenuItem menuItemVacationSecondHalf;
    private ToolStripMenuItem menuItemVacationPlanned;
    private ToolStripMenuItem menuItemVacationPlannedFull;
    private ToolStripMenuItem menuItemVacationPlannedFirstHalf;
    private ToolStripMenuItem menuItemRemoveStatus;
    private ToolStripSeparator toolStripSeparatorAbsenceActions;
    private ToolStripMenuItem menuItemScanDocument;
    private ToolStripMenuItem menuItemShowDocument;
    private ToolStripMenuItem menuItemSendDocument;
    private ToolStripSeparator toolStripSeparatorVacationPlanned;
    private ToolStripMenuItem menuItemAcceptVacationPlan;
    private ToolStripMenuItem menuItemDenyVacationPlan;
    private ToolStripMenuItem menuItemVacationPlannedSecondHalf;
    private ToolStrip toolStripBottom;
    private ToolStripLabel toolStripLabel1;
    private ToolStripTextBox toolStripTextBoxSearch;
    private ToolStripDropDownButton toolStripDropDownButtonSort;
    private ToolStripMenuItem toolStripMenuItemSortByName;
    private ToolStripMenuItem toolStripMenuItemSortBySalarayNumber;
    private ToolStripMenuItem toolStripMenuItemSortByDepartment;
    private ToolStripMenuItem toolStripMenuItemSortByEmployeeType;
    private ToolStripLabel toolStripLabel2;
    private ToolStripLabel labelLegendAttendance;
    private ToolStripLabel labelLegendAttendanceText;
    private ToolStripLabel labelLegendIllness;
    private ToolStripLabel labelLegendVacationPlannedText;
    private ToolStripLabel labelLegendVacationPlanned;
    private ToolStripLabel labelLegendVacationText;
    private ToolStripLabel labelLegendVacation;
    private ToolStripLabel labelLegendIllnessText;
    private ToolStripMenuItem menuItemAttendance;
    private ToolStripMenuItem menuItemHomeOffice;
    private ToolStripMenuItem menuItemAttendanceThreeQuarter;
    private ToolStripMenuItem menuItemAttendanceHalf;
    private ToolStripMenuItem menuItemAttendanceQuarter;
    private ToolStripMenuItem menuItemAbsence;
    private ToolStripMenuItem menuItemAbsenceThreeQuarter;
    private ToolStripMenuItem menuItemAbsenceHalf;
    private ToolStripMenuItem menuItemAbsenceQuarter;
    private ToolStripMenuItem menuItemImportDocument;
    private OpenFileDialog openFileDialog;
    private ContextMenuStrip contextMenuEmployee;
    private ToolStripMenuItem menuItemSendMail;
    private ToolStripMenuItem menuItemAddAbsence;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem menuItemShowContactData;
    private ToolStripMenuItem menuItemRemoveAbsence;
    private ToolStripMenuItem menuItemMemo;
    private ToolStripSeparator toolStripSeparatorMemo;
    private ToolStripMenuItem menuItemEditContactData;
    private ToolStripMenuItem menuItemDeleteDocument;
    private ToolStripMenuItem menuItemCustom;
    private ToolStripMenuItem menuItemCustomFull;
    private ToolStripMenuItem menuItemCustomFirstHalf;
    private ToolStripMenuItem menuItemCustomSecondHalf;
    public Label labelInfo;
    private ToolStripLabel labelLegendCustomText;
    private ToolStripLabel labelLegendCustom;
    private ToolStripMenuItem toolStripMenuItemSortByDepartmentName;
    private ToolStripMenuItem toolStripMenuItemSortByDepartmentSalaryNumber;
    private ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeName;
    private ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeSalaryNumber;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem menuItemEditEmployee;
    private ToolStripButton toolStripButtonFilter;
    private PrintDocument printDocument;
    private PrintDialog printDialog;
    private ToolStripDropDownButton toolStripDropDownButtonPrint;
    private ToolStripMenuItem toolStripMenuItemPrintBW;
    private ToolStripMenuItem toolStripMenuItemPrintColor;
    private ToolStripMenuItem toolStripMenuItemVacationOverview;
    private ToolStripMenuItem menuItemChangeVacationDays;

    #endregion

    #region 	ContextMenu Cell

    public bool ContextMenuCellVisible
    {
      get { return contextMenuCell.Visible; }
    }

    private void contextMenuCell_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      // Only closes caused by a click elsewhere in the application update the timestamp; closing
      // by item choice, keyboard or code leaves it unchanged.
      if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
      {
        ContextMenuCellClosedTime = System.DateTime.Now;
      }
    }

    /// <summary>
    /// Shows the context menu for the selected cells.
    /// </summary>
    public void ShowContextMenuCell()
    {
      // Both flags are set before ShowSolvoNia is called, marking this as a cell panel rather than
      // an employee panel.
      PanelWithValue = true;
      CreateEmplNotCellPanel = false;
      ShowSolvoNia(true, 1);
    }

    /// <summary>
    /// Shows the context menu of the employee under the mouse cursor.
    /// </summary>
    public void ShowContextMenuEmployee()
    {
      int mouseY;

      mouseY = this.PointToClient(Cursor.Position).Y;
      // Converts the cursor to a display row: client y minus the employee area's top plus the
      // scroll offset, divided by the row height. Example: (140 − 50 + 100) / 25 = 7.
      mouseY = (mouseY - m_EmployeesLocationVisible.Top + verticalScrollBar.Value) / CELL_HEIGHT;
      // Clamps to the number of display rows, employees plus group rows.
      if (mouseY > CurrentEmployees.Count + GroupIndex.Count)
        mouseY = CurrentEmployees.Count + GroupIndex.Count;

      int group_adjust = 0;
      // Group heading rows have no employee, so no menu is shown for them.
      if (GroupIndex.Contains(mouseY))
        return;

      // Subtracts the group rows above the cursor to turn a display row into an employee index.
      // Example: groups at rows 0 and 4 and display row 7 give employee index 5.
      foreach (int pos in GroupIndex)
        if (pos < mouseY)
          group_adjust++;

      mouseY -= group_adjust;

      // A clamped row equal to the employee count is rejected by the range check in the overload.
      ShowContextMenuEmployee(mouseY, Cursor.Position);
    }

    public void ShowContextMenuEmployee(int employee, Point position)
    {
      // Guards the index before it is used on CurrentEmployees.
      if (Util.Assert(employee >= 0 && employee < CurrentEmployees.Count))
        return;

      // Remembered for the employee menu handlers, which run after this method returns.
      m_RightClickedOnEmployee = CurrentEmployees[employee];
      PanelWithValue = true;
      CreateEmplNotCellPanel = true;
      ShowSolvoNia(true);
    }

    #region Cell ContextMenu Creation

    private void SetContextMenuCellIcons()
    {
    }

    /// <summary>
    /// Maps each selected absence to its employee's ID. For a single cell, the first absence is the
    /// default; when several absences share the cell, the one covering the cursor's fractional
    /// position in the cell is taken, and the last match wins because each match clears the result.
    /// For several cells, the absences of all of them are collected, each once.
    /// </summary>
    private Dictionary<Absence, int> GetAllSelectedAbsences()
    {
      Dictionary<Absence, int> result = new Dictionary<Absence, int>();

      if (OneCellIsSelected())
      {
        List<Absence> absences = GetAbsences(m_SelectedCells.First.Value.X, m_SelectedCells.First.Value.Y);

        if (absences != null && absences.Count > 0)
        {
          result.Add(absences[0], CurrentEmployees[m_SelectedCells.First.Value.Y].ID);

          if (absences.Count > 1)
          {
            Point mouseLocation = PointToClient(Cursor.Position);

            // Pixel distance of the cursor from the cell's left edge. Divided by the cell width,
            // it gives the day fraction, e.g. 30 / 40 = 0.75.
            double offset = mouseLocation.X - GetCellLocation(m_SelectedCells.First.Value).Left;
            decimal dOffset = (decimal)(offset / m_CellWidth);

            // The column index counts days from the first displayed date.
            DateTime cellDate = m_CurrentFirstDate.AddDays(m_SelectedCells.First.Value.X);

            foreach (Absence absence in absences)
            {
              // With a fraction of 0.75, an absence that ends on this day at part 0.5 fails the
              // test, while one that starts on this day at part 0.5 passes.
              if ((absence.StartDay < cellDate || (absence.StartDay == cellDate && absence.StartDayPart <= dOffset)) &&
                  (absence.EndDay > cellDate || (absence.EndDay == cellDate && absence.EndDayPart >= dOffset)))
              {
                result.Clear();
                result.Add(absence, CurrentEmployees[m_SelectedCells.First.Value.Y].ID);
              }
            }
          }
        }
      }
      else
      {
        foreach (Cell cell in m_SelectedCells)
        {
          List<Absence> absences = GetAbsences(cell.X, cell.Y);

          if (absences != null && absences.Count > 0)
          {
            foreach (Absence absence in absences)
            {
              // An absence spanning several selected cells keeps the employee ID of the first cell
              // in which it was found.
              if (!result.ContainsKey(absence))
              {
                result.Add(absence, CurrentEmployees[cell.Y].ID);
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Works on the day view, where column n is hour StartHour + n. One minute is taken off the end
    /// time so an entry ending exactly on the hour does not claim that hour's column. Example:
    /// StartHour 7 and 9:00–11:00 give columns 2 to 3. An entry matches when the selection's first
    /// or last column falls inside its column range.
    /// </summary>
    private List<AttendanceTime> GetSelectedAttendanceTime()
    {
      LinkedList<AttendanceTime> attendanceTimes = CurrentEmployees[m_SelectedCells.First.Value.Y].GetAttendanceTimeForDay(Date);
      List<AttendanceTime> result = new List<AttendanceTime>();

      int start = m_SelectedCells.First.Value.X;
      int end = m_SelectedCells.Last.Value.X;

      foreach (AttendanceTime attendanceTime in attendanceTimes)
      {
        int positionFromTime = attendanceTime.FromTime.Hour - StartHour;
        int positionToTime = attendanceTime.ToTime.Value.AddMinutes(-1).Hour - StartHour;
        if ((start >= positionFromTime && start <= positionToTime) || (end >= positionFromTime && end <= positionToTime))
        {
          result.Add(attendanceTime);
        }
      }
      return result;
    }

    /// <summary>
    /// Same hour-to-column matching as GetSelectedAttendanceTime, applied to the day's absence
    /// infos.
    /// </summary>
    private List<DayAbsenceInfo> GetSelectedDayAbsenceInfo()
    {
      LinkedList<DayAbsenceInfo> dayAbsenceInfos = CurrentEmployees[m_SelectedCells.First.Value.Y].GetDayAbsenceInfo(Date);
      List<DayAbsenceInfo> result = new List<DayAbsenceInfo>();

      int start = m_SelectedCells.First.Value.X;
      int end = m_SelectedCells.Last.Value.X;

      foreach (DayAbsenceInfo dayAbsenceInfo in dayAbsenceInfos)
      {
        int positionFromTime = dayAbsenceInfo.From.Hour - StartHour;
        int positionToTime = dayAbsenceInfo.To.AddMinutes(-1).Hour - StartHour;
        if ((start >= positionFromTime && start <= positionToTime) || (end >= positionFromTime && end <= positionToTime))
        {
          result.Add(dayAbsenceInfo);
        }
      }
      return result;
    }

    private List<AttendanceTime> GetAllSelectedAttendanceTime()
    {
      return null;
    }

    #region Custom Absence

    /// <summary>
    /// Static and run once for the whole mandant. The icons are written back through ref into each
    /// CustomAbsence: a full icon and two half icons, whose argument pairs 0,8 and 8,8 split the
    /// 0,16 of the full icon.
    /// </summary>
    private static void CreateCustomAbsenceIconImages()
    {
      foreach (CustomAbsence customAbsence in Lohn24.MandantOptions.CustomAbsences)
      {
        CreateNewCellValueIcon(ref customAbsence.IconFull, customAbsence.Color, 0, 16);
        CreateNewCellValueIcon(ref customAbsence.IconFirstHalf, customAbsence.Color, 0, 8);
        CreateNewCellValueIcon(ref customAbsence.IconSecondHalf, customAbsence.Color, 8, 8);
      }
    }

    private void menuItemCustomAbsence_Click(object sender, EventArgs e)
    {
      // The menu item's Tag carries the CustomAbsence it stands for; the handler returns if the
      // sender or Tag has another type.
      if (Util.Assert(sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is CustomAbsence))
        return;

      CustomAbsence customAbsence = (CustomAbsence)((ToolStripMenuItem)sender).Tag;

      // Only clickable custom absences apply a value; in that case the menu is closed afterwards.
      if (customAbsence.Clickable)
      {
        AddCellValueToSelection(new CellValueCustom(customAbsence.Color), customAbsence.Title, customAbsence.AbsenceState);
        contextMenuCell.Close();
      }
    }

    /// <summary>
    /// Unlike the handler above, this one applies the value without checking Clickable and does not
    /// close the menu.
    /// </summary>
    private void menuItemCustomAbsenceFull_Click(object sender, EventArgs e)
    {
      if (Util.Assert(sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is CustomAbsence))
        return;

      CustomAbsence customAbsence = (CustomAbsence)((ToolStripMenuItem)sender).Tag;
      AddCellValueToSelection(new CellValueCustom(customAbsence.Color), customAbsence.Title, customAbsence.AbsenceState);
    }

    private void menuItemCustomAbsenceFirstHalf_Click(object sender, EventArgs e)
    {
      if (Util.Assert(sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is CustomAbsence))
        return;

      CustomAbsence customAbsence = (CustomAbsence)((ToolStripMenuItem)sender).Tag;
      // Times are in minutes of the day: 0 to 720 covers the first half, and 720 to 1440 the
      // second.
      AddCellValueToSelection(new CellValueCustom(0, 12 * 60, customAbsence.Color), customAbsence.Title, customAbsence.AbsenceState);
    }

    private void menuItemCustomAbsenceSecondHalf_Click(object sender, EventArgs e)
    {
      if (Util.Assert(sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is CustomAbsence))
        return;

      CustomAbsence customAbsence = (CustomAbsence)((ToolStripMenuItem)sender).Tag;
      AddCellValueToSelection(new CellValueCustom(12 * 60, 24 * 60, customAbsence.Color), customAbsence.Title, customAbsence.AbsenceState);
    }
    #endregion

    private void menuItemImportDocument_Click(object sender, EventArgs e)
    {
      if (openFileDialog.ShowDialog() != DialogResult.OK)
        return;

      // The chosen source files are deleted only when AddDocuments reports success.
      if (AddDocuments(openFileDialog.FileNames))
        Lohn24.DeleteImportedFiles(openFileDialog.FileNames);
    }

    private void menuItemScanDocument_Click(object sender, EventArgs e)
    {
      ScanDialog scanDialog = null;
      // When the menu was opened on an absence block, the scan dialog is created with that
      // absence's type.
      if (m_RightClickedOnAbsenceBlock != null)
      {
        scanDialog = new ScanDialog(m_RightClickedOnAbsenceBlock.Type);
      }
      else
      {
        scanDialog = new ScanDialog();
      }

      if (scanDialog.ShowDialog() != DialogResult.OK)
        return;

      if (!AddDocuments(scanDialog.ScannedFiles))
        return;

      // The scanned files are deleted once they have been added; if adding fails, the earlier
      // return leaves them in place.
      foreach (string scanedFile in scanDialog.ScannedFiles)
        Util.DeleteFile(scanedFile, true);
    }

    private void menuItemShowDocument_Click(object sender, EventArgs e)
    {
      // Returns when no block was right-clicked or the block has no documents.
      if (Util.Assert(m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.HasDocuments) ||
          m_RightClickedOnAbsenceBlock == null)
        return;

      string[] fileNames = new string[m_RightClickedOnAbsenceBlock.DocumentFiles.Count];
      int loop = 0;

      foreach (string fileName in m_RightClickedOnAbsenceBlock.DocumentFiles)
      {
        // The path is DocumentPath, then the ID of the employee of the first selected cell, a
        // backslash and the stored file name.
        fileNames[loop] = Lohn24.DocumentPath + CurrentEmployees[m_SelectedCells.First.Value.Y].ID.ToString() + "\\" + fileName;
        loop++;
      }

      Lohn24.Instance.ShowDocuments(fileNames);
    }

    #endregion

    #region Empl ContextMenu Creation

    /// <summary>
    /// Employees of the selected cells come first, then those selected in the employee column. Each
    /// employee appears once, in the order first seen.
    /// </summary>
    private List<Employee> SelectedEmployees
    {
      get
      {
        List<Employee> result = new List<Employee>();

        foreach (Cell cell in m_SelectedCells)
          if (!result.Contains(CurrentEmployees[cell.Y]))
            result.Add(CurrentEmployees[cell.Y]);

        foreach (Employee emp in m_EmployeeElement.SelectedEmployees)
          if (!result.Contains(emp))
            result.Add(emp);

        return result;
      }
    }

    #endregion

    #endregion
  }
}
