/*
 * Holds per-client settings and user-defined absence types. CustomAbsence describes one absence
 * type with title, colour and icons for full and half days. MandantOptions exposes most settings
 * as plain properties over private fields whose initializers set the defaults; the holiday state
 * and holiday flags are instead worked out lazily from the client's federal state and then cached.
 * Changes stay in this object until Save calls SaveMandantOptions on the Lohn24 instance.
 */
using System;
using System.Collections.Generic;

namespace Lanravan.Lohn24
{
    using System.Drawing;

  public  class CustomAbsence
    {
        public int ID;
        public string Title;
        public Color Color;
        public Bitmap IconFull;
        public Bitmap IconFirstHalf;
        public Bitmap IconSecondHalf;
        public string AbsenceState;

        /// <summary>
        /// The ID is zero-padded to twelve digits, e.g. ID 42 with title Urlaub gives "000000000042
        /// Urlaub", so ordinal sorting of these strings follows the numeric ID for non-negative
        /// IDs.
        /// </summary>
        public override string ToString()
        {
            return this.ID.ToString("000000000000") + " " + this.Title;
        }
        /// <summary>
        /// Each new absence starts with ParentID -1 and Clickable true.
        /// </summary>
        public int ParentID = -1;
        public bool Clickable = true;

        /// <summary>
        /// Five fixed colours shared by every instance through one static array.
        /// </summary>
        public static Color[] DefaultColors = new Color[] { Color.Gold, Color.Plum, Color.Moccasin, Color.PaleTurquoise, Color.LightGray };
    }
  public class MandantOptions
  {
    /// <summary>
    /// Starts as an empty dictionary, so reads need no null check unless the setter assigns null.
    /// </summary>
    public Dictionary<int, DateTime> LastPaymentImportDate
    {
        get
        {
            return m_LastPaymentImportDate;
        }
        set
        {
            m_LastPaymentImportDate = value;
        }
    }

    /// <summary>
    /// The three numbered custom absences have their own flags, colours and titles here, kept apart
    /// from the CustomAbsences list.
    /// </summary>
    public bool ShowCustom1Absence
    {
        get { return m_ShowCustom1Absence; }
        set { m_ShowCustom1Absence = value; }
    }
    public bool ShowCustom2Absence
    {
        get { return m_ShowCustom2Absence; }
        set { m_ShowCustom2Absence = value; }
    }
    public bool ShowCustom3Absence
    {
        get { return m_ShowCustom3Absence; }
        set { m_ShowCustom3Absence = value; }
    }
    public bool ShowAttendanceDayMode
    {
        get { return true; }
        set { m_ShowAttendanceDayMode = value; }
    }

    public Color CellValueCustom1Color { get { return m_CellValueCustom1Color; } set { m_CellValueCustom1Color = value; } }
    public Color CellValueCustom2Color { get { return m_CellValueCustom2Color; } set { m_CellValueCustom2Color = value; } }
    public Color CellValueCustom3Color { get { return m_CellValueCustom3Color; } set { m_CellValueCustom3Color = value; } }
    public string CustomAbsense1Title { get { return m_CustomAbsense1Title; } set { m_CustomAbsense1Title = value; } }
    public string CustomAbsense2Title { get { return m_CustomAbsense2Title; } set { m_CustomAbsense2Title = value; } }
    public string CustomAbsense3Title { get { return m_CustomAbsense3Title; } set { m_CustomAbsense3Title = value; } }
    public bool LastUsedPrintCashReceipt { get { return m_LastUsedPrintCashReceipt; } set { m_LastUsedPrintCashReceipt = value; } }
    public bool LastUsedPrintCashProtocol { get { return m_LastUsedPrintCashProtocol; } set { m_LastUsedPrintCashProtocol = value; } }
    public bool ForceUpdatePayments { get { return m_ForceUpdatePayments; } set { m_ForceUpdatePayments = value; } }

    public bool ShowChangeType { get { return m_ShowChangeType; } set { m_ShowChangeType = value; } }
    public bool ShowChangeDelete { get { return m_ShowChangeDelete; } set { m_ShowChangeDelete = value; } }
    public bool ShowTextOnChangesControlToolStrip { get { return m_ShowTextOnChangesControlToolStrip; } set { m_ShowTextOnChangesControlToolStrip = value; } }
    public bool ShowLogActionIcons { get { return m_ShowLogActionIcons; } set { m_ShowLogActionIcons = value; } }
    public bool ShowLogTypeIcons { get { return m_ShowLogTypeIcons; } set { m_ShowLogTypeIcons = value; } }
    public bool ShowLogStatusColumn { get { return m_ShowLogStatusColumn; } set { m_ShowLogStatusColumn = value; } }
    public int LastMonthClosed { get { return m_iLastMonthClosed; } set { m_iLastMonthClosed = value; } }

    /// <summary>
    /// Derived lazily: while the field is -1, the client's state name is matched exactly against
    /// the sixteen federal states plus Berlin-Ost, giving indexes 0 to 16 in that order, so
    /// "Hessen" yields 6. A null or unknown name ends at 9 (Nordrhein-Westfalen). The result is
    /// stored, so later changes to the client's state are ignored until the setter puts -1 back.
    /// </summary>
    public int SelectedHolidayState {
        get {
            if (m_SelectedHolidayState == -1)
            {
                switch (Lohn24.Instance.Mandant.State)
                {
                    case "Baden-Württemberg":
                        m_SelectedHolidayState = 0;
                        break;
                    case "Bayern":
                        m_SelectedHolidayState = 1;
                        break;
                    case "Berlin":
                        m_SelectedHolidayState = 2;
                        break;
                    case "Brandenburg":
                        m_SelectedHolidayState = 3;
                        break;
                    case "Bremen":
                        m_SelectedHolidayState = 4;
                        break;
                    case "Hamburg":
                        m_SelectedHolidayState = 5;
                        break;
                    case "Hessen":
                        m_SelectedHolidayState = 6;
                        break;
                    case "Mecklenburg-Vorpommern":
                        m_SelectedHolidayState = 7;
                        break;
                    case "Niedersachsen":
                        m_SelectedHolidayState = 8;
                        break;
                    case "Nordrhein-Westfalen":
                        m_SelectedHolidayState = 9;
                        break;
                    case "Rheinland-Pfalz":
                        m_SelectedHolidayState = 10;
                        break;
                    case "Saarland":
                        m_SelectedHolidayState = 11;
                        break;
                    case "Sachsen":
                        m_SelectedHolidayState = 12;
                        break;
                    case "Sachsen-Anhalt":
                        m_SelectedHolidayState = 13;
                        break;
                    case "Schleswig-Holstein":
                        m_SelectedHolidayState = 14;
                        break;
                    case "Thüringen":
                        m_SelectedHolidayState = 15;
                        break;
                    case "Berlin-Ost":
                        m_SelectedHolidayState = 16;
                        break;
                    default: // NRW = default
                        m_SelectedHolidayState = -1;
                        break;
                }
            }
            if (m_SelectedHolidayState == -1)
                m_SelectedHolidayState = 9; // NRW = default

            return m_SelectedHolidayState;
        }
        set
        {
            m_SelectedHolidayState = value;
        }
    }
    /// <summary>
    /// With no flags cached, the row of Holidays.StateHolidays at SelectedHolidayState is taken and
    /// cached; if the Util.Assert call on the index check returns true, null is returned and
    /// nothing is cached. A state set to a negative value other than -1 skips the lookup and
    /// returns null, and assigning null brings the lookup back on the next read.
    /// </summary>
    public bool[] SelectedHolidays
    {
        get
        {
            if (m_SelectedHolidays == null && SelectedHolidayState >= 0)
            {
                if (Util.Assert(SelectedHolidayState < Holidays.StateHolidays.Length))
                    return null;

                m_SelectedHolidays = Holidays.StateHolidays[SelectedHolidayState];
            }
            return m_SelectedHolidays;
        }
        set
        {
            m_SelectedHolidays = value;
        }

    }
    /// <summary>
    /// Starts as an empty list; GetCustomAbsence walks it in order.
    /// </summary>
    public List<CustomAbsence> CustomAbsences
    {
        get
        {
            return m_CustomAbsences;
        }
        set
        {
            m_CustomAbsences = value;
        }

    }

    public int SEPAVersion
    {
        get { return this.m_SEPAVersion; }
        set
        {
            if (m_SEPAVersion != value)
            {
                m_SEPAVersion = value;
            }
        }
    }
    public bool SEPAUseNoBtchBook { get { return m_SEPAUseNoBtchBook; } set { m_SEPAUseNoBtchBook = value; } }
    public int BulkEditOrder
    {
        get { return m_BulkEditOrder; }
        set
        {
            if (m_BulkEditOrder != value)
                m_BulkEditOrder = value;
        }
    }
    public bool AttendanceTimeEnterWithComma { get { return m_AttendanceTimeEnterWithComma; } set { m_AttendanceTimeEnterWithComma = value; } }
    public bool ForceSetPassAtLogin { get { return m_ForceSetPassAtLogin; } set { m_ForceSetPassAtLogin = value; } }
    public string MailVacationPlanned { get { return m_MailVacationPlanned; } set { m_MailVacationPlanned = value; } }
    public bool IsSYSdeleted { get { return m_IsSYSdeleted; } set { m_IsSYSdeleted = value; } }
    public bool ShowArchivDocCount { get { return m_ShowArchivDocCount; } set { m_ShowArchivDocCount = value; } }
    public bool HideAbsence { get { return m_HideAbsence; } set { m_HideAbsence = value; } }
    public bool ShowLohndirektInNews { get { return m_ShowLohndirektInNews; } set { m_ShowLohndirektInNews = value; } }

    public int RoundQuickAttendance
    {
        get { return m_iRoundQuickAttendance; }
        set
        {
            if(m_iRoundQuickAttendance!=value)
                m_iRoundQuickAttendance=value;
        }
    }

    /// <summary>
    /// Linear search returning the first absence with a matching ID, or null when none matches;
    /// with duplicate IDs the earliest in the list wins, and a null list makes the loop throw.
    /// </summary>
    public CustomAbsence GetCustomAbsence(int id)
    {
        foreach (CustomAbsence ca in CustomAbsences)
        {
            if (ca.ID == id)
                return ca;
        }
        return null;
    }
    /// <summary>
    /// Setters only change this object in memory; writing it out is left to SaveMandantOptions on
    /// the Lohn24 instance.
    /// </summary>
    public void Save()
    {
        Lohn24.Instance.SaveMandantOptions();
    }
    /// <summary>
    /// Fields without an initializer start at false, 0 or null; those further down with
    /// initializers carry the other defaults.
    /// </summary>
    bool m_ShowCustom1Absence;
    bool m_ShowCustom2Absence;
    bool m_ShowCustom3Absence;
    bool m_ShowAttendanceDayMode;
    bool m_LastUsedPrintCashReceipt;
    bool m_LastUsedPrintCashProtocol;
    bool m_ForceUpdatePayments;
    bool m_ShowTextOnChangesControlToolStrip;
    /// <summary>
    /// Starts null so that SelectedHolidays fills it from the state table on first read.
    /// </summary>
    bool[] m_SelectedHolidays;
    int m_SEPAVersion;
    bool m_SEPAUseNoBtchBook;
    int m_BulkEditOrder;
    bool m_ForceSetPassAtLogin;
    string m_MailVacationPlanned;
    bool m_IsSYSdeleted;
    bool m_HideAbsence;
    int m_iRoundQuickAttendance;
    Dictionary<int, DateTime> m_LastPaymentImportDate = new Dictionary<int, DateTime>();
    /// <summary>
    /// The three custom colours are read from the application settings each time an options object
    /// is constructed.
    /// </summary>
    Color m_CellValueCustom1Color = Lanravan.Lohn24.Properties.Settings.Default.CellValueCustom1ColorDefault;
    Color m_CellValueCustom2Color = Lanravan.Lohn24.Properties.Settings.Default.CellValueCustom2ColorDefault;
    Color m_CellValueCustom3Color = Lanravan.Lohn24.Properties.Settings.Default.CellValueCustom3ColorDefault;
    string m_CustomAbsense1Title = "Abwesend (1)";
    string m_CustomAbsense2Title = "Abwesend (2)";
    string m_CustomAbsense3Title = "Abwesend (3)";

    List<CustomAbsence> m_CustomAbsences = new List<CustomAbsence>();
    /// <summary>
    /// These display switches for changes and log views start switched on.
    /// </summary>
    bool m_ShowChangeType = true;
    bool m_ShowChangeDelete = true;
    bool m_ShowLogActionIcons = true;
    bool m_ShowLogTypeIcons = true;
    bool m_ShowLogStatusColumn = true;
    /// <summary>
    /// -1 means not yet derived; SelectedHolidayState replaces it on first read.
    /// </summary>
    int m_SelectedHolidayState = -1;
    bool m_AttendanceTimeEnterWithComma = true;
    bool m_ShowLohndirektInNews = true;
    bool m_ShowArchivDocCount = true;

    int m_iLastMonthClosed=-1;
  }
}
