using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	partial class AttendanceControl
	{
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.horizontalScrollBar = new System.Windows.Forms.HScrollBar();
            this.verticalScrollBar = new System.Windows.Forms.VScrollBar();
            this.monthCalendar = new System.Windows.Forms.MonthCalendar();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.currentHourTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAttendance = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHomeOffice = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAttendanceThreeQuarter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAttendanceHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAttendanceQuarter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbsence = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbsenceThreeQuarter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbsenceHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbsenceQuarter = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIllness = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIllnessFull = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIllnessFirstHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemIllnessSecondHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationFull = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationFirstHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationSecondHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationPlanned = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationPlannedFull = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationPlannedFirstHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemVacationPlannedSecondHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCustom = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCustomFull = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCustomFirstHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCustomSecondHalf = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveAbsence = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorAbsenceActions = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemScanDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemImportDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemShowDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSendDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDeleteDocument = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorMemo = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemMemo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorVacationPlanned = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemAcceptVacationPlan = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDenyVacationPlan = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemChangeVacationDays = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripBottom = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripDropDownButtonSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemSortByName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortBySalarayNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByDepartment = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByDepartmentName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByDepartmentSalaryNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByEmployeeType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByEmployeeTypeName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.labelLegendCustomText = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendCustom = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendVacationPlannedText = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendVacationPlanned = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendVacationText = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendVacation = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendIllnessText = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendIllness = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendAttendanceText = new System.Windows.Forms.ToolStripLabel();
            this.labelLegendAttendance = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonPrint = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemPrintBW = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPrintColor = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.contextMenuEmployee = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemAddAbsence = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemVacationOverview = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemShowContactData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditContactData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSendMail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemEditEmployee = new System.Windows.Forms.ToolStripMenuItem();
            this.labelInfo = new System.Windows.Forms.Label();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.contextMenuCell.SuspendLayout();
            this.toolStripBottom.SuspendLayout();
            this.contextMenuEmployee.SuspendLayout();
            this.SuspendLayout();
            // horizontalScrollBar
            this.horizontalScrollBar.LargeChange = 1;
            this.horizontalScrollBar.Location = new System.Drawing.Point(488, 200);
            this.horizontalScrollBar.Maximum = 0;
            this.horizontalScrollBar.Name = "horizontalScrollBar";
            this.horizontalScrollBar.Size = new System.Drawing.Size(80, 17);
            this.horizontalScrollBar.TabIndex = 1;
            this.horizontalScrollBar.ValueChanged += new System.EventHandler(this.HorizontalScrollbar_ValueChanged);
            // verticalScrollBar
            this.verticalScrollBar.LargeChange = 1;
            this.verticalScrollBar.Location = new System.Drawing.Point(669, 74);
            this.verticalScrollBar.Maximum = 0;
            this.verticalScrollBar.Name = "verticalScrollBar";
            this.verticalScrollBar.Size = new System.Drawing.Size(17, 80);
            this.verticalScrollBar.TabIndex = 2;
            this.verticalScrollBar.ValueChanged += new System.EventHandler(this.VerticalScrollbar_ValueChanged);
            // monthCalendar
            this.monthCalendar.Location = new System.Drawing.Point(118, 72);
            this.monthCalendar.MaxSelectionCount = 1;
            this.monthCalendar.Name = "monthCalendar";
            this.monthCalendar.ShowWeekNumbers = true;
            this.monthCalendar.TabIndex = 4;
            this.monthCalendar.TabStop = false;
            this.monthCalendar.TitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.monthCalendar.Visible = false;
            this.monthCalendar.VisibleChanged += new System.EventHandler(this.monthCalendar_VisibleChanged);
            this.monthCalendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar_DateSelected);
            // colorDialog
            this.colorDialog.FullOpen = true;
            // currentHourTimer
            this.currentHourTimer.Enabled = true;
            this.currentHourTimer.Interval = 10000;
            this.currentHourTimer.Tick += new System.EventHandler(this.currentHourTimer_Tick);
            // contextMenuCell
            this.contextMenuCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAttendance,
            this.menuItemHomeOffice,
            this.menuItemAttendanceThreeQuarter,
            this.menuItemAttendanceHalf,
            this.menuItemAttendanceQuarter,
            this.menuItemAbsence,
            this.menuItemAbsenceThreeQuarter,
            this.menuItemAbsenceHalf,
            this.menuItemAbsenceQuarter,
            this.menuItemIllness,
            this.menuItemVacation,
            this.menuItemVacationPlanned,
            this.menuItemCustom,
            this.menuItemRemoveStatus,
            this.menuItemRemoveAbsence,
            this.toolStripSeparatorAbsenceActions,
            this.menuItemScanDocument,
            this.menuItemImportDocument,
            this.menuItemShowDocument,
            this.menuItemSendDocument,
            this.menuItemDeleteDocument,
            this.toolStripSeparatorMemo,
            this.menuItemMemo,
            this.toolStripSeparatorVacationPlanned,
            this.menuItemAcceptVacationPlan,
            this.menuItemDenyVacationPlan,
            this.menuItemChangeVacationDays});
            this.contextMenuCell.Name = "contextMenuCell";
            this.contextMenuCell.Size = new System.Drawing.Size(264, 528);
            this.contextMenuCell.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuCell_Closed);
            // menuItemAttendance
            this.menuItemAttendance.Name = "menuItemAttendance";
            this.menuItemAttendance.Size = new System.Drawing.Size(263, 22);
            this.menuItemAttendance.Text = "&Anwesend";
            this.menuItemAttendance.Click += new System.EventHandler(this.menuItemAttendance_Click);
            // menuItemHomeOffice
            this.menuItemHomeOffice.Name = "menuItemHomeOffice";
            this.menuItemHomeOffice.Size = new System.Drawing.Size(263, 22);
            this.menuItemHomeOffice.Text = "Home Office";
            this.menuItemHomeOffice.Click += new System.EventHandler(this.menuitemDayHomeOfficeTime_Click);
            // menuItemAttendanceThreeQuarter
            this.menuItemAttendanceThreeQuarter.Name = "menuItemAttendanceThreeQuarter";
            this.menuItemAttendanceThreeQuarter.Size = new System.Drawing.Size(263, 22);
            this.menuItemAttendanceThreeQuarter.Text = "Anwesend dreiviertel Stunde";
            this.menuItemAttendanceThreeQuarter.Click += new System.EventHandler(this.menuItemAttendanceThreeQuarter_Click);
            // menuItemAttendanceHalf
            this.menuItemAttendanceHalf.Name = "menuItemAttendanceHalf";
            this.menuItemAttendanceHalf.Size = new System.Drawing.Size(263, 22);
            this.menuItemAttendanceHalf.Text = "Anwesend halbe Stunde";
            this.menuItemAttendanceHalf.Click += new System.EventHandler(this.menuItemAttendanceHalf_Click);
            // menuItemAttendanceQuarter
            this.menuItemAttendanceQuarter.Name = "menuItemAttendanceQuarter";
            this.menuItemAttendanceQuarter.Size = new System.Drawing.Size(263, 22);
            this.menuItemAttendanceQuarter.Text = "Anwesend viertel Stunde";
            this.menuItemAttendanceQuarter.Click += new System.EventHandler(this.menuItemAttendanceQuarter_Click);
            // menuItemAbsence
            this.menuItemAbsence.Name = "menuItemAbsence";
            this.menuItemAbsence.Size = new System.Drawing.Size(263, 22);
            this.menuItemAbsence.Text = "A&bwesend";
            this.menuItemAbsence.Click += new System.EventHandler(this.menuItemAbsent_Click);
            // menuItemAbsenceThreeQuarter
            this.menuItemAbsenceThreeQuarter.Name = "menuItemAbsenceThreeQuarter";
            this.menuItemAbsenceThreeQuarter.Size = new System.Drawing.Size(263, 22);
            this.menuItemAbsenceThreeQuarter.Text = "Abwesend dreiviertel Stunde";
            this.menuItemAbsenceThreeQuarter.Click += new System.EventHandler(this.menuItemAbsentThreeQuarter_Click);
            // menuItemAbsenceHalf
            this.menuItemAbsenceHalf.Name = "menuItemAbsenceHalf";
            this.menuItemAbsenceHalf.Size = new System.Drawing.Size(263, 22);
            this.menuItemAbsenceHalf.Text = "Abwesend halbe Stunde";
            this.menuItemAbsenceHalf.Click += new System.EventHandler(this.menuItemAbsentHalf_Click);
            // menuItemAbsenceQuarter
            this.menuItemAbsenceQuarter.Name = "menuItemAbsenceQuarter";
            this.menuItemAbsenceQuarter.Size = new System.Drawing.Size(263, 22);
            this.menuItemAbsenceQuarter.Text = "Abwesend viertel Stunde";
            this.menuItemAbsenceQuarter.Click += new System.EventHandler(this.menuItemAbsentQuarter_Click);
            // menuItemIllness
            this.menuItemIllness.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemIllnessFull,
            this.menuItemIllnessFirstHalf,
            this.menuItemIllnessSecondHalf});
            this.menuItemIllness.Name = "menuItemIllness";
            this.menuItemIllness.Size = new System.Drawing.Size(263, 22);
            this.menuItemIllness.Text = "&Krank";
            this.menuItemIllness.Click += new System.EventHandler(this.menuItemIllness_Click);
            this.menuItemIllness.DoubleClick += new System.EventHandler(this.menuItemIllness_DoubleClick);
            // menuItemIllnessFull
            this.menuItemIllnessFull.Name = "menuItemIllnessFull";
            this.menuItemIllnessFull.Size = new System.Drawing.Size(132, 22);
            this.menuItemIllnessFull.Text = "ganzer Tag";
            this.menuItemIllnessFull.Click += new System.EventHandler(this.menuItemIllnessFull_Click);
            // menuItemIllnessFirstHalf
            this.menuItemIllnessFirstHalf.Name = "menuItemIllnessFirstHalf";
            this.menuItemIllnessFirstHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemIllnessFirstHalf.Text = "halber Tag";
            this.menuItemIllnessFirstHalf.Click += new System.EventHandler(this.menuItemIllnessFirstHalf_Click);
            // menuItemIllnessSecondHalf
            this.menuItemIllnessSecondHalf.Name = "menuItemIllnessSecondHalf";
            this.menuItemIllnessSecondHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemIllnessSecondHalf.Text = "halber Tag";
            this.menuItemIllnessSecondHalf.Click += new System.EventHandler(this.menuItemIllnessSecondHalf_Click);
            // menuItemVacation
            this.menuItemVacation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemVacationFull,
            this.menuItemVacationFirstHalf,
            this.menuItemVacationSecondHalf});
            this.menuItemVacation.Name = "menuItemVacation";
            this.menuItemVacation.Size = new System.Drawing.Size(263, 22);
            this.menuItemVacation.Text = "&Urlaub";
            this.menuItemVacation.Click += new System.EventHandler(this.menuItemVacation_Click);
            this.menuItemVacation.DoubleClick += new System.EventHandler(this.menuItemVacation_DoubleClick);
            // menuItemVacationFull
            this.menuItemVacationFull.Name = "menuItemVacationFull";
            this.menuItemVacationFull.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationFull.Text = "ganzer Tag";
            this.menuItemVacationFull.Click += new System.EventHandler(this.menuItemVacationFull_Click);
            // menuItemVacationFirstHalf
            this.menuItemVacationFirstHalf.Name = "menuItemVacationFirstHalf";
            this.menuItemVacationFirstHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationFirstHalf.Text = "halber Tag";
            this.menuItemVacationFirstHalf.Click += new System.EventHandler(this.menuItemVacationFirstHalf_Click);
            // menuItemVacationSecondHalf
            this.menuItemVacationSecondHalf.Name = "menuItemVacationSecondHalf";
            this.menuItemVacationSecondHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationSecondHalf.Text = "halber Tag";
            this.menuItemVacationSecondHalf.Click += new System.EventHandler(this.menuItemVacationSecondHalf_Click);
            // menuItemVacationPlanned
            this.menuItemVacationPlanned.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemVacationPlannedFull,
            this.menuItemVacationPlannedFirstHalf,
            this.menuItemVacationPlannedSecondHalf});
            this.menuItemVacationPlanned.Name = "menuItemVacationPlanned";
            this.menuItemVacationPlanned.Size = new System.Drawing.Size(263, 22);
            this.menuItemVacationPlanned.Text = "Urlaub &geplant";
            this.menuItemVacationPlanned.Click += new System.EventHandler(this.menuItemVacationPlanned_Click);
            this.menuItemVacationPlanned.DoubleClick += new System.EventHandler(this.menuItemVacationPlanned_DoubleClick);
            // menuItemVacationPlannedFull
            this.menuItemVacationPlannedFull.Name = "menuItemVacationPlannedFull";
            this.menuItemVacationPlannedFull.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationPlannedFull.Text = "ganzer Tag";
            this.menuItemVacationPlannedFull.Click += new System.EventHandler(this.menuItemVacationPlannedFull_Click);
            // menuItemVacationPlannedFirstHalf
            this.menuItemVacationPlannedFirstHalf.Name = "menuItemVacationPlannedFirstHalf";
            this.menuItemVacationPlannedFirstHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationPlannedFirstHalf.Text = "halber Tag";
            this.menuItemVacationPlannedFirstHalf.Click += new System.EventHandler(this.menuItemVacationPlannedFirstHalf_Click);
            // menuItemVacationPlannedSecondHalf
            this.menuItemVacationPlannedSecondHalf.Name = "menuItemVacationPlannedSecondHalf";
            this.menuItemVacationPlannedSecondHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemVacationPlannedSecondHalf.Text = "halber Tag";
            this.menuItemVacationPlannedSecondHalf.Click += new System.EventHandler(this.menuItemVacationPlannedSecondHalf_Click);
            // menuItemCustom
            this.menuItemCustom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCustomFull,
            this.menuItemCustomFirstHalf,
            this.menuItemCustomSecondHalf});
            this.menuItemCustom.Name = "menuItemCustom";
            this.menuItemCustom.Size = new System.Drawing.Size(263, 22);
            this.menuItemCustom.Text = "Sonstige Abwesenheit";
            this.menuItemCustom.Click += new System.EventHandler(this.menuItemCustom_Click);
            // menuItemCustomFull
            this.menuItemCustomFull.Name = "menuItemCustomFull";
            this.menuItemCustomFull.Size = new System.Drawing.Size(132, 22);
            this.menuItemCustomFull.Text = "ganzer Tag";
            this.menuItemCustomFull.Click += new System.EventHandler(this.menuItemCustomFull_Click);
            // menuItemCustomFirstHalf
            this.menuItemCustomFirstHalf.Name = "menuItemCustomFirstHalf";
            this.menuItemCustomFirstHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemCustomFirstHalf.Text = "halber Tag";
            this.menuItemCustomFirstHalf.Click += new System.EventHandler(this.menuItemCustomFirstHalf_Click);
            // menuItemCustomSecondHalf
            this.menuItemCustomSecondHalf.Name = "menuItemCustomSecondHalf";
            this.menuItemCustomSecondHalf.Size = new System.Drawing.Size(132, 22);
            this.menuItemCustomSecondHalf.Text = "halber Tag";
            this.menuItemCustomSecondHalf.Click += new System.EventHandler(this.menuItemCustomSecondHalf_Click);
            // menuItemRemoveStatus
            this.menuItemRemoveStatus.Name = "menuItemRemoveStatus";
            this.menuItemRemoveStatus.Size = new System.Drawing.Size(263, 22);
            this.menuItemRemoveStatus.Text = "Status dieser Zelle(n) &entfernen";
            this.menuItemRemoveStatus.Click += new System.EventHandler(this.menuItemRemoveStatus_Click);
            // menuItemRemoveAbsence
            this.menuItemRemoveAbsence.Name = "menuItemRemoveAbsence";
            this.menuItemRemoveAbsence.Size = new System.Drawing.Size(263, 22);
            this.menuItemRemoveAbsence.Text = "&Eintrag entfernen";
            this.menuItemRemoveAbsence.Click += new System.EventHandler(this.menuItemRemoveAbsence_Click);
            // toolStripSeparatorAbsenceActions
            this.toolStripSeparatorAbsenceActions.Name = "toolStripSeparatorAbsenceActions";
            this.toolStripSeparatorAbsenceActions.Size = new System.Drawing.Size(260, 6);
            // menuItemScanDocument
            this.menuItemScanDocument.Name = "menuItemScanDocument";
            this.menuItemScanDocument.Size = new System.Drawing.Size(263, 22);
            this.menuItemScanDocument.Text = "Dokument &scannen";
            this.menuItemScanDocument.Click += new System.EventHandler(this.menuItemScanDocument_Click);
            // menuItemImportDocument
            this.menuItemImportDocument.Name = "menuItemImportDocument";
            this.menuItemImportDocument.Size = new System.Drawing.Size(263, 22);
            this.menuItemImportDocument.Text = "Dokument &importieren";
            this.menuItemImportDocument.Click += new System.EventHandler(this.menuItemImportDocument_Click);
            // menuItemShowDocument
            this.menuItemShowDocument.Name = "menuItemShowDocument";
            this.menuItemShowDocument.Size = new System.Drawing.Size(263, 22);
            this.menuItemShowDocument.Text = "&Dokument anzeigen";
            this.menuItemShowDocument.Click += new System.EventHandler(this.menuItemShowDocument_Click);
            // menuItemSendDocument
            this.menuItemSendDocument.Name = "menuItemSendDocument";
            this.menuItemSendDocument.Size = new System.Drawing.Size(263, 22);
            this.menuItemSendDocument.Text = "Dokument sen&den";
            this.menuItemSendDocument.Click += new System.EventHandler(this.menuItemSendDocument_Click);
            // menuItemDeleteDocument
            this.menuItemDeleteDocument.Name = "menuItemDeleteDocument";
            this.menuItemDeleteDocument.Size = new System.Drawing.Size(263, 22);
            this.menuItemDeleteDocument.Text = "Dokument löschen";
            this.menuItemDeleteDocument.Click += new System.EventHandler(this.menuItemDeleteDocument_Click);
            // toolStripSeparatorMemo
            this.toolStripSeparatorMemo.Name = "toolStripSeparatorMemo";
            this.toolStripSeparatorMemo.Size = new System.Drawing.Size(260, 6);
            // menuItemMemo
            this.menuItemMemo.Name = "menuItemMemo";
            this.menuItemMemo.Size = new System.Drawing.Size(263, 22);
            this.menuItemMemo.Text = "&Notiz bearbeiten";
            this.menuItemMemo.Click += new System.EventHandler(this.menuItemMemo_Click);
            // toolStripSeparatorVacationPlanned
            this.toolStripSeparatorVacationPlanned.Name = "toolStripSeparatorVacationPlanned";
            this.toolStripSeparatorVacationPlanned.Size = new System.Drawing.Size(260, 6);
            // menuItemAcceptVacationPlan
            this.menuItemAcceptVacationPlan.Name = "menuItemAcceptVacationPlan";
            this.menuItemAcceptVacationPlan.Size = new System.Drawing.Size(263, 22);
            this.menuItemAcceptVacationPlan.Text = "Urlaubsantrag geneh&migen";
            this.menuItemAcceptVacationPlan.Click += new System.EventHandler(this.menuItemAcceptVacationPlan_Click);
            // menuItemDenyVacationPlan
            this.menuItemDenyVacationPlan.Name = "menuItemDenyVacationPlan";
            this.menuItemDenyVacationPlan.Size = new System.Drawing.Size(263, 22);
            this.menuItemDenyVacationPlan.Text = "Urlaubsantrag ab&lehnen";
            this.menuItemDenyVacationPlan.Click += new System.EventHandler(this.menuItemDenyVacationPlan_Click);
            // menuItemChangeVacationDays
            this.menuItemChangeVacationDays.Name = "menuItemChangeVacationDays";
            this.menuItemChangeVacationDays.Size = new System.Drawing.Size(263, 22);
            this.menuItemChangeVacationDays.Text = "Anzurechnende Urlaubstage ändern";
            this.menuItemChangeVacationDays.Click += new System.EventHandler(this.menuItemChangeVacationDays_Click);
            // toolStripBottom
            this.toolStripBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
            this.toolStripBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStripBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripTextBoxSearch,
            this.toolStripDropDownButtonSort,
            this.labelLegendCustomText,
            this.labelLegendCustom,
            this.labelLegendVacationPlannedText,
            this.labelLegendVacationPlanned,
            this.labelLegendVacationText,
            this.labelLegendVacation,
            this.labelLegendIllnessText,
            this.labelLegendIllness,
            this.labelLegendAttendanceText,
            this.labelLegendAttendance,
            this.toolStripLabel2,
            this.toolStripButtonFilter,
            this.toolStripDropDownButtonPrint});
            this.toolStripBottom.Location = new System.Drawing.Point(0, 240);
            this.toolStripBottom.Name = "toolStripBottom";
            this.toolStripBottom.Padding = new System.Windows.Forms.Padding(0, 1, 1, 2);
            this.toolStripBottom.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripBottom.Size = new System.Drawing.Size(1070, 28);
            this.toolStripBottom.TabIndex = 7;
            this.toolStripBottom.Text = "toolStrip1";
            // toolStripLabel1
            this.toolStripLabel1.Image = global::Lanravan.Lohn24.Properties.Resources.Binocular;
            this.toolStripLabel1.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(68, 22);
            this.toolStripLabel1.Text = "Suchen:";
            // toolStripTextBoxSearch
            this.toolStripTextBoxSearch.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            this.toolStripTextBoxSearch.Size = new System.Drawing.Size(100, 24);
            this.toolStripTextBoxSearch.ToolTipText = "Geben Sie den Namen eines Arbeitnehmers ein, um nach diesem in der Liste zu suchen" +
                " [F2]";
            this.toolStripTextBoxSearch.TextChanged += new System.EventHandler(this.toolStripTextBoxSearch_TextChanged);
            // toolStripDropDownButtonSort
            this.toolStripDropDownButtonSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSortByName,
            this.toolStripMenuItemSortBySalarayNumber,
            this.toolStripMenuItemSortByDepartment,
            this.toolStripMenuItemSortByEmployeeType});
            this.toolStripDropDownButtonSort.Image = global::Lanravan.Lohn24.Properties.Resources.Sort;
            this.toolStripDropDownButtonSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonSort.Name = "toolStripDropDownButtonSort";
            this.toolStripDropDownButtonSort.Size = new System.Drawing.Size(86, 22);
            this.toolStripDropDownButtonSort.Text = "Sortieren";
            this.toolStripDropDownButtonSort.ToolTipText = "Arbeitnehmer in Liste sortieren [Strg-S]";
            // toolStripMenuItemSortByName
            this.toolStripMenuItemSortByName.Checked = true;
            this.toolStripMenuItemSortByName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemSortByName.Name = "toolStripMenuItemSortByName";
            this.toolStripMenuItemSortByName.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByName.Text = "Name";
            this.toolStripMenuItemSortByName.Click += new System.EventHandler(this.toolStripMenuItemSortByName_Click);
            // toolStripMenuItemSortBySalarayNumber
            this.toolStripMenuItemSortBySalarayNumber.Name = "toolStripMenuItemSortBySalarayNumber";
            this.toolStripMenuItemSortBySalarayNumber.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortBySalarayNumber.Text = "Personalnummer";
            this.toolStripMenuItemSortBySalarayNumber.Click += new System.EventHandler(this.toolStripMenuItemSortBySalarayNumber_Click);
            // toolStripMenuItemSortByDepartment
            this.toolStripMenuItemSortByDepartment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSortByDepartmentName,
            this.toolStripMenuItemSortByDepartmentSalaryNumber});
            this.toolStripMenuItemSortByDepartment.Name = "toolStripMenuItemSortByDepartment";
            this.toolStripMenuItemSortByDepartment.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByDepartment.Text = "Abteilung";
            this.toolStripMenuItemSortByDepartment.Click += new System.EventHandler(this.toolStripMenuItemSortByDepartment_Click);
            // toolStripMenuItemSortByDepartmentName
            this.toolStripMenuItemSortByDepartmentName.Name = "toolStripMenuItemSortByDepartmentName";
            this.toolStripMenuItemSortByDepartmentName.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByDepartmentName.Text = "Name";
            this.toolStripMenuItemSortByDepartmentName.Click += new System.EventHandler(this.toolStripMenuItemSortByDepartmentName_Click);
            // toolStripMenuItemSortByDepartmentSalaryNumber
            this.toolStripMenuItemSortByDepartmentSalaryNumber.Name = "toolStripMenuItemSortByDepartmentSalaryNumber";
            this.toolStripMenuItemSortByDepartmentSalaryNumber.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByDepartmentSalaryNumber.Text = "Personalnummer";
            this.toolStripMenuItemSortByDepartmentSalaryNumber.Click += new System.EventHandler(this.toolStripMenuItemSortByDepartmentSalaryNumber_Click);
            // toolStripMenuItemSortByEmployeeType
            this.toolStripMenuItemSortByEmployeeType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSortByEmployeeTypeName,
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber});
            this.toolStripMenuItemSortByEmployeeType.Name = "toolStripMenuItemSortByEmployeeType";
            this.toolStripMenuItemSortByEmployeeType.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByEmployeeType.Text = "Personal-Art";
            this.toolStripMenuItemSortByEmployeeType.Click += new System.EventHandler(this.toolStripMenuItemSortByEmployeeType_Click);
            // toolStripMenuItemSortByEmployeeTypeName
            this.toolStripMenuItemSortByEmployeeTypeName.Name = "toolStripMenuItemSortByEmployeeTypeName";
            this.toolStripMenuItemSortByEmployeeTypeName.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByEmployeeTypeName.Text = "Name";
            this.toolStripMenuItemSortByEmployeeTypeName.Click += new System.EventHandler(this.toolStripMenuItemSortByEmployeeTypeName_Click);
            // toolStripMenuItemSortByEmployeeTypeSalaryNumber
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Name = "toolStripMenuItemSortByEmployeeTypeSalaryNumber";
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Size = new System.Drawing.Size(170, 22);
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Text = "Personalnummer";
            this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Click += new System.EventHandler(this.toolStripMenuItemSortByEmployeeTypeSalaryNumber_Click);
            // labelLegendCustomText
            this.labelLegendCustomText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendCustomText.Name = "labelLegendCustomText";
            this.labelLegendCustomText.Size = new System.Drawing.Size(116, 22);
            this.labelLegendCustomText.Text = "Sonstige (Standard)";
            // labelLegendCustom
            this.labelLegendCustom.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendCustom.AutoSize = false;
            this.labelLegendCustom.BackColor = System.Drawing.Color.Silver;
            this.labelLegendCustom.IsLink = true;
            this.labelLegendCustom.Name = "labelLegendCustom";
            this.labelLegendCustom.Size = new System.Drawing.Size(22, 22);
            this.labelLegendCustom.ToolTipText = "Klicken, um Farbe zu ändern.\r\nRechtsklick, um Standardfarbe widerherzustellen.";
            this.labelLegendCustom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelLegendCustom_MouseDown);
            // labelLegendVacationPlannedText
            this.labelLegendVacationPlannedText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendVacationPlannedText.Name = "labelLegendVacationPlannedText";
            this.labelLegendVacationPlannedText.Size = new System.Drawing.Size(88, 22);
            this.labelLegendVacationPlannedText.Text = "Urlaub geplant";
            // labelLegendVacationPlanned
            this.labelLegendVacationPlanned.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendVacationPlanned.AutoSize = false;
            this.labelLegendVacationPlanned.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.labelLegendVacationPlanned.IsLink = true;
            this.labelLegendVacationPlanned.Name = "labelLegendVacationPlanned";
            this.labelLegendVacationPlanned.Size = new System.Drawing.Size(22, 22);
            // labelLegendVacationText
            this.labelLegendVacationText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendVacationText.Name = "labelLegendVacationText";
            this.labelLegendVacationText.Size = new System.Drawing.Size(44, 22);
            this.labelLegendVacationText.Text = "Urlaub";
            // labelLegendVacation
            this.labelLegendVacation.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendVacation.AutoSize = false;
            this.labelLegendVacation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.labelLegendVacation.IsLink = true;
            this.labelLegendVacation.Name = "labelLegendVacation";
            this.labelLegendVacation.Size = new System.Drawing.Size(22, 22);
            // labelLegendIllnessText
            this.labelLegendIllnessText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendIllnessText.Name = "labelLegendIllnessText";
            this.labelLegendIllnessText.Size = new System.Drawing.Size(39, 22);
            this.labelLegendIllnessText.Text = "Krank";
            // labelLegendIllness
            this.labelLegendIllness.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendIllness.AutoSize = false;
            this.labelLegendIllness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.labelLegendIllness.IsLink = true;
            this.labelLegendIllness.Name = "labelLegendIllness";
            this.labelLegendIllness.Size = new System.Drawing.Size(22, 22);
            // labelLegendAttendanceText
            this.labelLegendAttendanceText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendAttendanceText.Name = "labelLegendAttendanceText";
            this.labelLegendAttendanceText.Size = new System.Drawing.Size(64, 22);
            this.labelLegendAttendanceText.Text = "Anwesend";
            // labelLegendAttendance
            this.labelLegendAttendance.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.labelLegendAttendance.AutoSize = false;
            this.labelLegendAttendance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.labelLegendAttendance.IsLink = true;
            this.labelLegendAttendance.Name = "labelLegendAttendance";
            this.labelLegendAttendance.Size = new System.Drawing.Size(22, 22);
            // toolStripLabel2
            this.toolStripLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabel2.Text = "Legende:";
            // toolStripButtonFilter
            this.toolStripButtonFilter.Image = global::Lanravan.Lohn24.Properties.Resources.Funnel;
            this.toolStripButtonFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFilter.Name = "toolStripButtonFilter";
            this.toolStripButtonFilter.Size = new System.Drawing.Size(61, 22);
            this.toolStripButtonFilter.Text = "Filtern";
            this.toolStripButtonFilter.ToolTipText = "Arbeitnehmer in Liste filtern [Strg-F]";
            this.toolStripButtonFilter.Click += new System.EventHandler(this.toolStripButtonFilter_Click);
            // toolStripDropDownButtonPrint
            this.toolStripDropDownButtonPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPrintBW,
            this.toolStripMenuItemPrintColor});
            this.toolStripDropDownButtonPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
            this.toolStripDropDownButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonPrint.Name = "toolStripDropDownButtonPrint";
            this.toolStripDropDownButtonPrint.Size = new System.Drawing.Size(82, 22);
            this.toolStripDropDownButtonPrint.Text = "Drucken";
            this.toolStripDropDownButtonPrint.ToolTipText = "Anwesenheitsliste drucken [Strg-P]";
            // toolStripMenuItemPrintBW
            this.toolStripMenuItemPrintBW.Name = "toolStripMenuItemPrintBW";
            this.toolStripMenuItemPrintBW.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemPrintBW.Text = "Schwarz/Weiß-Modus";
            this.toolStripMenuItemPrintBW.Click += new System.EventHandler(this.toolStripMenuItemPrintBW_Click);
            // toolStripMenuItemPrintColor
            this.toolStripMenuItemPrintColor.Name = "toolStripMenuItemPrintColor";
            this.toolStripMenuItemPrintColor.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemPrintColor.Text = "Farb-Modus";
            this.toolStripMenuItemPrintColor.Click += new System.EventHandler(this.toolStripMenuItemPrintColor_Click);
            // openFileDialog
            this.openFileDialog.FileName = "*.*";
            this.openFileDialog.Multiselect = true;
            // contextMenuEmployee
            this.contextMenuEmployee.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddAbsence,
            this.toolStripMenuItemVacationOverview,
            this.toolStripSeparator1,
            this.menuItemShowContactData,
            this.menuItemEditContactData,
            this.menuItemSendMail,
            this.toolStripSeparator2,
            this.menuItemEditEmployee});
            this.contextMenuEmployee.Name = "contextMenuEmployee";
            this.contextMenuEmployee.Size = new System.Drawing.Size(205, 148);
            // menuItemAddAbsence
            this.menuItemAddAbsence.Name = "menuItemAddAbsence";
            this.menuItemAddAbsence.Size = new System.Drawing.Size(204, 22);
            this.menuItemAddAbsence.Text = "&Abwesenheit eintragen";
            this.menuItemAddAbsence.Click += new System.EventHandler(this.menuItemAddAbsence_Click);
            // toolStripMenuItemVacationOverview
            this.toolStripMenuItemVacationOverview.Name = "toolStripMenuItemVacationOverview";
            this.toolStripMenuItemVacationOverview.Size = new System.Drawing.Size(204, 22);
            this.toolStripMenuItemVacationOverview.Text = "Urlaubsübersicht";
            this.toolStripMenuItemVacationOverview.Click += new System.EventHandler(this.toolStripMenuItemVacationOverview_Click);
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(201, 6);
            // menuItemShowContactData
            this.menuItemShowContactData.Name = "menuItemShowContactData";
            this.menuItemShowContactData.Size = new System.Drawing.Size(204, 22);
            this.menuItemShowContactData.Text = "&Kontaktdaten anzeigen";
            this.menuItemShowContactData.Click += new System.EventHandler(this.menuItemShowContactData_Click);
            // menuItemEditContactData
            this.menuItemEditContactData.Name = "menuItemEditContactData";
            this.menuItemEditContactData.Size = new System.Drawing.Size(204, 22);
            this.menuItemEditContactData.Text = "Kontaktdaten &bearbeiten";
            this.menuItemEditContactData.Click += new System.EventHandler(this.menuItemEditContactData_Click);
            // menuItemSendMail
            this.menuItemSendMail.Name = "menuItemSendMail";
            this.menuItemSendMail.Size = new System.Drawing.Size(204, 22);
            this.menuItemSendMail.Text = "&E-Mail senden";
            this.menuItemSendMail.Click += new System.EventHandler(this.menuItemSendMail_Click);
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(201, 6);
            // menuItemEditEmployee
            this.menuItemEditEmployee.Name = "menuItemEditEmployee";
            this.menuItemEditEmployee.Size = new System.Drawing.Size(204, 22);
            this.menuItemEditEmployee.Text = "Veränderungen";
            // labelInfo
            this.labelInfo.AutoSize = true;
            this.labelInfo.BackColor = System.Drawing.SystemColors.Info;
            this.labelInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelInfo.Location = new System.Drawing.Point(383, 23);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(43, 17);
            this.labelInfo.TabIndex = 8;
            this.labelInfo.Text = "label1";
            this.labelInfo.Visible = false;
            // printDocument
            this.printDocument.DocumentName = "Anwesenheitsliste";
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            this.printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            // printDialog
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // AttendanceControl
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.verticalScrollBar);
            this.Controls.Add(this.horizontalScrollBar);
            this.Controls.Add(this.toolStripBottom);
            this.Controls.Add(this.monthCalendar);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.Name = "AttendanceControl";
            this.Size = new System.Drawing.Size(1070, 268);
            this.Load += new System.EventHandler(this.AttendanceControl_Load);
            this.DoubleClick += new System.EventHandler(this.AttendanceControl_DoubleClick);
            this.MouseLeave += new System.EventHandler(this.AttendanceControl_MouseLeave);
            this.Click += new System.EventHandler(this.AttendanceControl_Click);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AttendanceControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AttendanceControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AttendanceControl_MouseUp);
            this.SizeChanged += new System.EventHandler(this.AttendanceControl_SizeChanged);
            this.contextMenuCell.ResumeLayout(false);
            this.toolStripBottom.ResumeLayout(false);
            this.toolStripBottom.PerformLayout();
            this.contextMenuEmployee.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
