/*
 * Holds one user's interface preferences: the range of the attendance view, start-up behaviour,
 * splitter positions, grouping and filter choices, and last-used selections. Nearly every property
 * passes straight through to a field. Defaults come from field initialisers, and the rest take the
 * type defaults. The four splitter getters never report less than 100. Setters only change memory;
 * Save hands persistence to Lohn24.Instance.SaveUserOptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Lanravan.Lohn24.Controls.AttendanceControl;

namespace Lanravan.Lohn24;

public class UserOptions
{
    /// <summary>
    /// Fields without initialisers take type defaults: the end day is Sunday, hours and ints are 0,
    /// bools are false, the char is '\0', and strings and lists are null.
    /// </summary>
    private DayOfWeek m_AttendanceEndDay;
    private int m_AttendanceStartHour;
    private bool m_ShowTooltips;
    private bool m_StartInFullscreen;
    private string m_DataManagementGroupBy;
    private bool m_DataManagementFilterCurrentMonthOnly;
    private bool m_DataManagementFilterNew;
    private bool m_DataManagementFilterSend;
    private bool m_DataManagementFilterDone;
    private bool m_EditFilterCurrentMonthOnly;
    private bool m_EditFilterNew;
    private bool m_EditFilterSend;
    private bool m_EditFilterDone;
    private int m_LastUsedAttendanceSortingMode;
    private int m_LastAddedAbsenceType;
    private string m_LastUsedBankForPayment;
    private int m_LastUsedPaymentType;
    private List<int> m_AttendanceFilteredEmployees;
    private List<Employee.EmployeeTypeCategory> m_AttendanceFilteredEmployeeTypes;
    private List<string> m_AttendanceFilteredDepartments;
    private bool m_AttendanceFilteredNotAktive;
    private char m_FormToOpenOnStart;
    private bool m_EnterAmountInCents;
    private bool m_ArchivVorgaengerANHidden;
    private bool m_AutoExportCalendarMonth;
    private bool m_AutoExportCalendarYear;
    /// <summary>
    /// All four splitter positions start at 557.
    /// </summary>
    private int m_ArchivSeperatorX = 557;
    /// <summary>
    /// Start hour defaults to 0 and end hour to 23. No setter checks the range, or that start comes
    /// before end.
    /// </summary>
    private int m_AttendanceEndHour = 23;
    /// <summary>
    /// Start day defaults to Monday, while the end day stays at the DayOfWeek default, Sunday.
    /// </summary>
    private DayOfWeek m_AttendanceStartDay = DayOfWeek.Monday;
    /// <summary>
    /// Read from application settings once, when the instance is created; later changes to that
    /// setting do not reach an existing instance.
    /// </summary>
    private Color m_CellValueCustomColor = Properties.Settings.Default.CellValueCustomColorDefault;
    private int m_EditSeperatorX = 557;
    private int m_MasterDataSeperatorX = 557;
    private int m_DataManagementSeperatorX = 557;
    /// <summary>
    /// Edit grouping starts as "EmployeeName", whereas DataManagementGroupBy starts as null.
    /// </summary>
    private string m_EditGroupBy = "EmployeeName";
    private bool m_CheckForUpdatesOnStartup = true;
    private bool m_CheckForDataOnStartup = true;
    /// <summary>
    /// Starts at Ask, while the two start-up checks and ShowDocumentNote default to true.
    /// </summary>
    private DeleteFilesOption m_DeleteFilesOption = DeleteFilesOption.Ask;
    private bool m_ShowDocumentNote = true;
    private int m_KeyForMultipanel = 17;
    /// <summary>
    /// The date mode starts at Month until another mode is stored.
    /// </summary>
    private AttendanceControl.DateModes m_LastUsedDateMode = AttendanceControl.DateModes.Month;
    
    public int AttendanceStartHour
    {
        get => m_AttendanceStartHour;
        set => m_AttendanceStartHour = value;
    }

    public int AttendanceEndHour
    {
        get => m_AttendanceEndHour;
        set => m_AttendanceEndHour = value;
    }

    public DayOfWeek AttendanceStartDay
    {
        get => m_AttendanceStartDay;
        set => m_AttendanceStartDay = value;
    }

    public DayOfWeek AttendanceEndDay
    {
        get => m_AttendanceEndDay;
        set => m_AttendanceEndDay = value;
    }

    public bool StartInFullscreen
    {
        get => m_StartInFullscreen;
        set => m_StartInFullscreen = value;
    }

    /// <summary>
    /// Returns '\0' until a value is assigned.
    /// </summary>
    public char FormToOpenOnStart
    {
        get => m_FormToOpenOnStart;
        set => m_FormToOpenOnStart = value;
    }

    public bool ShowTooltips
    {
        get { return m_ShowTooltips; }
        set { m_ShowTooltips = value; }
    }

    public int MasterDataSeperatorX
    {
        // The clamp is applied only on read; the setter stores any value. Example: setting 40
        // keeps 40 in the field, but the getter returns 100.
        get { return m_MasterDataSeperatorX < 100 ? 100 : m_MasterDataSeperatorX; }
        set { m_MasterDataSeperatorX = value; }
    }

    public int DataManagementSeperatorX
    {
        // Same minimum of 100 on read as MasterDataSeperatorX.
        get { return m_DataManagementSeperatorX < 100 ? 100 : m_DataManagementSeperatorX; }
        set { m_DataManagementSeperatorX = value; }
    }

    public int ArchivSeperatorX
    {
        // Same minimum of 100 on read; the stored default of 557 is returned unchanged.
        get { return m_ArchivSeperatorX < 100 ? 100 : m_ArchivSeperatorX; }
        set { m_ArchivSeperatorX = value; }
    }

    public int EditSeperatorX
    {
        // Same minimum of 100 on read, with the raw value kept in the field.
        get { return m_EditSeperatorX < 100 ? 100 : m_EditSeperatorX; }
        set { m_EditSeperatorX = value; }
    }

    public string DataManagementGroupBy
    {
        // Null by default, unlike EditGroupBy; callers must handle a missing grouping.
        get => m_DataManagementGroupBy;
        set => m_DataManagementGroupBy = value;
    }

    public bool DataManagementFilterCurrentMonthOnly
    {
        get => m_DataManagementFilterCurrentMonthOnly;
        set => m_DataManagementFilterCurrentMonthOnly = value;
    }

    public bool DataManagementFilterNew
    {
        get => m_DataManagementFilterNew;
        set => m_DataManagementFilterNew = value;
    }

    public bool DataManagementFilterSend
    {
        get => m_DataManagementFilterSend;
        set => m_DataManagementFilterSend = value;
    }

    public bool DataManagementFilterDone
    {
        get => m_DataManagementFilterDone;
        set => m_DataManagementFilterDone = value;
    }

    public string EditGroupBy
    {
        get { return m_EditGroupBy; }
        set { m_EditGroupBy = value; }
    }

    public bool EditFilterCurrentMonthOnly
    {
        get { return m_EditFilterCurrentMonthOnly; }
        set { m_EditFilterCurrentMonthOnly = value; }
    }

    public bool EditFilterNew
    {
        get { return m_EditFilterNew; }
        set { m_EditFilterNew = value; }
    }

    public bool EditFilterSend
    {
        get { return m_EditFilterSend; }
        set { m_EditFilterSend = value; }
    }

    public bool EditFilterDone
    {
        get { return m_EditFilterDone; }
        set { m_EditFilterDone = value; }
    }

    /// <summary>
    /// Stored as a plain int; no mapping to sorting modes happens here.
    /// </summary>
    public int LastUsedAttendanceSortingMode
    {
        get => m_LastUsedAttendanceSortingMode;
        set => m_LastUsedAttendanceSortingMode = value;
    }

    public int LastAddedAbsenceType
    {
        get { return m_LastAddedAbsenceType; }
        set { m_LastAddedAbsenceType = value; }
    }

    public bool CheckForUpdatesOnStartup
    {
        get => m_CheckForUpdatesOnStartup;
        set => m_CheckForUpdatesOnStartup = value;
    }

    public bool CheckForDataOnStartup
    {
        get => m_CheckForDataOnStartup;
        set => m_CheckForDataOnStartup = value;
    }

    /// <summary>
    /// Pass-through with no validation; the default Ask comes from the field initialiser.
    /// </summary>
    public DeleteFilesOption DeleteFilesOption
    {
        get => m_DeleteFilesOption;
        set => m_DeleteFilesOption = value;
    }

    public bool AutoExportCaldendarMonth
    {
        get { return m_AutoExportCalendarMonth; }
        set { m_AutoExportCalendarMonth = value; }
    }

    public bool AutoExportCaldendarYear
    {
        get { return m_AutoExportCalendarYear; }
        set { m_AutoExportCalendarYear = value; }
    }

    public Color CellValueCustomColor
    {
        get => m_CellValueCustomColor;
        set => m_CellValueCustomColor = value;
    }

    public string LastUsedBankForPayment
    {
        get => m_LastUsedBankForPayment;
        set => m_LastUsedBankForPayment = value;
    }

    public int LastUsedPaymentType
    {
        get => m_LastUsedPaymentType;
        set => m_LastUsedPaymentType = value;
    }

    /// <summary>
    /// Returns the stored reference, null until assigned. Changing the returned list changes these
    /// options directly, without a setter call.
    /// </summary>
    public List<int> AttendanceFilteredEmployees
    {
        get => m_AttendanceFilteredEmployees;
        set => m_AttendanceFilteredEmployees = value;
    }

    /// <summary>
    /// Same rules as AttendanceFilteredEmployees: null by default, and the reference is shared.
    /// </summary>
    public List<Employee.EmployeeTypeCategory> AttendanceFilteredEmployeeTypes
    {
        get { return m_AttendanceFilteredEmployeeTypes; }
        set { m_AttendanceFilteredEmployeeTypes = value; }
    }

    /// <summary>
    /// Same rules: null until assigned, and edits to the returned list act on the options directly.
    /// </summary>
    public List<string> AttendanceFilteredDepartments
    {
        get { return m_AttendanceFilteredDepartments; }
        set { m_AttendanceFilteredDepartments = value; }
    }

    public bool AttendanceFilteredNotAktive
    {
        get => m_AttendanceFilteredNotAktive;
        set => m_AttendanceFilteredNotAktive = value;
    }

    public bool EnterAmountInCents
    {
        get { return m_EnterAmountInCents; }
        set { m_EnterAmountInCents = value; }
    }

    public bool ShowDocumentNote
    {
        get => m_ShowDocumentNote;
        set => m_ShowDocumentNote = value;
    }

    public AttendanceControl.DateModes LastUsedDateMode
    {
        get => m_LastUsedDateMode;
        set => m_LastUsedDateMode = value;
    }

    /// <summary>
    /// Returns 17 until set; any int is accepted.
    /// </summary>
    public int KeyForMultipanel
    {
        get => m_KeyForMultipanel;
        set => m_KeyForMultipanel = value;
    }

    public bool ArchivVorgaengerANHidden
    {
        get => m_ArchivVorgaengerANHidden;
        set => m_ArchivVorgaengerANHidden = value;
    }

    /// <summary>
    /// Calls the application singleton's SaveUserOptions, so it needs Lohn24.Instance to exist; no
    /// property setter writes anything by itself.
    /// </summary>
    public void Save()
    {
        Lohn24.Instance.SaveUserOptions();
    }
}
