/*
 * Shows one page that edits three sets of settings: the user's options, the client's (Mandant)
 * options with its custom absences, and, through ProxySettingsDialog, this computer's proxy.
 * LoadOptions fills the controls once after InitializeComponent. Boolean options are read and
 * written by property name through reflection, using s_UserFlags and s_MandantFlags, whose order
 * matches the check box arrays. Custom absences are edited as copies in m_CustomAbsences and go
 * back to MandantOptions only on save. Saving always stores the user options, and stores the
 * client's options only when the current user has RightCreateUser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Extras
{
    using EventArgs = System.EventArgs;

    /// <summary>
    /// Sub-page "Optionen": the user's options (UserOptions), the client's options with its own
    /// absences (MandantOptions, for users who manage users) and this computer's proxy.
    /// </summary>
    public class OptionsForm : ContentForm
    {
        /// <summary>
        /// The selected index is stored directly as FormToOpenOnStart, so reordering these captions
        /// changes which section a stored value opens.
        /// </summary>
        private static readonly string[] s_Sections = { "Anwesenheit", "Bearbeiten", "Neuigkeiten", "Archiv", "Datenaustausch", "Extras", "Hilfe" };

        /// <summary>
        /// Taken once from RightCreateUser when the page is built. It decides which rows are
        /// enabled and whether save writes MandantOptions.
        /// </summary>
        private readonly bool m_MandantOptionsAllowed;
        /// <summary>
        /// Working copies of the client's custom absences, the same objects the list box holds as
        /// items. Editing them changes nothing in MandantOptions until save.
        /// </summary>
        private readonly List<CustomAbsence> m_CustomAbsences = new List<CustomAbsence>();
        private ComboBox comboBoxStartSection;
        private ComboBox comboBoxDeleteFiles;
        private CheckBox[] checkBoxesUser;
        private ComboBox comboBoxStartDay;
        private ComboBox comboBoxEndDay;
        private NumericUpDown numericStartHour;
        private NumericUpDown numericEndHour;
        private CheckBox[] checkBoxesMandant;
        private TextBox textBoxMailVacationPlanned;
        private NumericUpDown numericRoundQuickAttendance;
        private ComboBox comboBoxHolidayState;
        private ListBox listBoxCustomAbsences;
        private TextBox textBoxAbsenceTitle;
        private CheckBox checkBoxAbsenceClickable;
        private Button buttonAbsenceColor;

        /// <summary>
        /// The boolean user options shown as check boxes: caption and property.
        /// </summary>
        private static readonly string[][] s_UserFlags =
        {
            new[] { "Im Vollbild starten", "StartInFullscreen" },
            new[] { "Tooltips anzeigen", "ShowTooltips" },
            new[] { "Beim Start nach Programmaktualisierungen suchen", "CheckForUpdatesOnStartup" },
            new[] { "Beim Start nach neuen Daten suchen", "CheckForDataOnStartup" },
            new[] { "Beträge in Cent eingeben", "EnterAmountInCents" },
            new[] { "Notiz zu Dokumenten anzeigen", "ShowDocumentNote" },
        };

        /// <summary>
        /// Each second entry must name a public bool property. GetProperty returns null for an
        /// unknown name and the cast fails for any other type, so a renamed property only shows up
        /// at run time.
        /// </summary>
        private static readonly string[][] s_MandantFlags =
        {
            new[] { "Passwort bei der Anmeldung erzwingen", "ForceSetPassAtLogin" },
            new[] { "Anzahl der Dokumente im Archiv anzeigen", "ShowArchivDocCount" },
            new[] { "Abwesenheiten ausblenden", "HideAbsence" },
            new[] { "Lohn direkt in den Neuigkeiten anzeigen", "ShowLohndirektInNews" },
            new[] { "Arbeitszeiten mit Komma eingeben", "AttendanceTimeEnterWithComma" },
        };

        public OptionsForm()
        {
            m_MandantOptionsAllowed = Lohn24.Instance.CurrentUser.RightCreateUser;
            InitializeComponent();
            LoadOptions();
        }

        private void LoadOptions()
        {
            UserOptions options = Lohn24.UserOptions;
            // Clamps the stored section to 6, the last of the seven entries in s_Sections, so an
            // out-of-range value selects "Hilfe" instead of throwing.
            comboBoxStartSection.SelectedIndex = Math.Min(options.FormToOpenOnStart, (char)6);
            comboBoxDeleteFiles.SelectedIndex = (int)options.DeleteFilesOption;
            for (int i = 0; i < s_UserFlags.Length; i++)
                checkBoxesUser[i].Checked = (bool)typeof(UserOptions).GetProperty(s_UserFlags[i][1]).GetValue(options, null);
            // These casts work because the weekday list starts with Sunday, as DayOfWeek does:
            // Sunday is 0 and Saturday is 6.
            comboBoxStartDay.SelectedIndex = (int)options.AttendanceStartDay;
            comboBoxEndDay.SelectedIndex = (int)options.AttendanceEndDay;
            numericStartHour.Value = options.AttendanceStartHour;
            numericEndHour.Value = options.AttendanceEndHour;

            MandantOptions mandant = Lohn24.MandantOptions;
            for (int i = 0; i < s_MandantFlags.Length; i++)
                checkBoxesMandant[i].Checked = (bool)typeof(MandantOptions).GetProperty(s_MandantFlags[i][1]).GetValue(mandant, null);
            textBoxMailVacationPlanned.Text = mandant.MailVacationPlanned;
            // Clamped to the 0–60 range of the control, since NumericUpDown throws for values
            // outside it.
            numericRoundQuickAttendance.Value = Math.Max(0, Math.Min(60, mandant.RoundQuickAttendance));
            comboBoxHolidayState.SelectedIndex = mandant.SelectedHolidayState;
            foreach (CustomAbsence absence in mandant.CustomAbsences)
            {
                // New objects are built field by field, so list edits stay local until save, and
                // leaving the page without saving leaves MandantOptions unchanged.
                m_CustomAbsences.Add(new CustomAbsence { ID = absence.ID, ParentID = absence.ParentID, Title = absence.Title, Color = absence.Color, Clickable = absence.Clickable, AbsenceState = absence.AbsenceState });
                listBoxCustomAbsences.Items.Add(m_CustomAbsences[m_CustomAbsences.Count - 1]);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            UserOptions options = Lohn24.UserOptions;
            options.FormToOpenOnStart = (char)comboBoxStartSection.SelectedIndex;
            options.DeleteFilesOption = (DeleteFilesOption)comboBoxDeleteFiles.SelectedIndex;
            for (int i = 0; i < s_UserFlags.Length; i++)
                typeof(UserOptions).GetProperty(s_UserFlags[i][1]).SetValue(options, checkBoxesUser[i].Checked, null);
            options.AttendanceStartDay = (DayOfWeek)comboBoxStartDay.SelectedIndex;
            options.AttendanceEndDay = (DayOfWeek)comboBoxEndDay.SelectedIndex;
            options.AttendanceStartHour = (int)numericStartHour.Value;
            options.AttendanceEndHour = (int)numericEndHour.Value;
            options.Save();

            if (m_MandantOptionsAllowed)
            {
                MandantOptions mandant = Lohn24.MandantOptions;
                for (int i = 0; i < s_MandantFlags.Length; i++)
                    typeof(MandantOptions).GetProperty(s_MandantFlags[i][1]).SetValue(mandant, checkBoxesMandant[i].Checked, null);
                mandant.MailVacationPlanned = textBoxMailVacationPlanned.Text;
                mandant.RoundQuickAttendance = (int)numericRoundQuickAttendance.Value;
                if (mandant.SelectedHolidayState != comboBoxHolidayState.SelectedIndex)
                {
                    // The holidays follow the new state's defaults.
                    mandant.SelectedHolidayState = comboBoxHolidayState.SelectedIndex;
                    mandant.SelectedHolidays = null;
                }
                // Only the list is new; the CustomAbsence objects in it are the same ones this
                // page keeps editing.
                mandant.CustomAbsences = new List<CustomAbsence>(m_CustomAbsences);
                mandant.Save();
            }
            MessageBoxEx.Show(this, Resources.IDS_SAVE_DATA_DONE, Resources.IDS_INFORMATION, MessageBoxIcon.Information);
        }

        private void buttonProxy_Click(object sender, EventArgs e)
        {
            new ProxySettingsDialog().ShowDialog(this);
        }

        private CustomAbsence SelectedAbsence
        {
            get { return listBoxCustomAbsences.SelectedItem as CustomAbsence; }
        }

        private void listBoxCustomAbsences_SelectedIndexChanged(object sender, EventArgs e)
        {
            CustomAbsence absence = SelectedAbsence;
            // The detail controls are usable only with a selected absence and RightCreateUser.
            // With no selection they are cleared, and the color button falls back to the page's
            // button color.
            textBoxAbsenceTitle.Enabled = checkBoxAbsenceClickable.Enabled = buttonAbsenceColor.Enabled = absence != null && m_MandantOptionsAllowed;
            textBoxAbsenceTitle.Text = absence == null ? "" : absence.Title;
            checkBoxAbsenceClickable.Checked = absence != null && absence.Clickable;
            buttonAbsenceColor.BackColor = absence == null ? PageControls.ButtonColor : absence.Color;
        }

        private void textBoxAbsenceTitle_TextChanged(object sender, EventArgs e)
        {
            // Returns when the text already equals the title, as it does when a selection change
            // fills the box, so only a real edit refreshes the list row.
            if (SelectedAbsence == null || SelectedAbsence.Title == textBoxAbsenceTitle.Text)
                return;
            SelectedAbsence.Title = textBoxAbsenceTitle.Text;
            Util.UpdateListBoxItem(listBoxCustomAbsences, listBoxCustomAbsences.SelectedIndex);
        }

        private void checkBoxAbsenceClickable_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedAbsence != null)
                SelectedAbsence.Clickable = checkBoxAbsenceClickable.Checked;
        }

        private void buttonAbsenceColor_Click(object sender, EventArgs e)
        {
            // SelectedAbsence is not null here, because the color button is enabled only while an
            // absence is selected.
            using (ColorDialog dialog = new ColorDialog { Color = SelectedAbsence.Color })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                SelectedAbsence.Color = dialog.Color;
                buttonAbsenceColor.BackColor = dialog.Color;
            }
        }

        private void buttonAbsenceAdd_Click(object sender, EventArgs e)
        {
            // The new ID is one above the highest existing ID and at least 1: IDs 1 and 4 give 5,
            // and an empty list gives 1. The default color cycles by count, so with three absences
            // the new one takes DefaultColors[3 % length].
            int id = 1;
            foreach (CustomAbsence absence in m_CustomAbsences)
                id = Math.Max(id, absence.ID + 1);
            CustomAbsence added = new CustomAbsence { ID = id, Title = "Abwesend (" + id + ")", Color = CustomAbsence.DefaultColors[m_CustomAbsences.Count % CustomAbsence.DefaultColors.Length] };
            m_CustomAbsences.Add(added);
            // Items.Add returns the new item's index, and selecting it fills the detail controls
            // through SelectedIndexChanged.
            listBoxCustomAbsences.SelectedIndex = listBoxCustomAbsences.Items.Add(added);
        }

        private void buttonAbsenceRemove_Click(object sender, EventArgs e)
        {
            CustomAbsence absence = SelectedAbsence;
            if (absence == null || MessageBoxEx.Show(this, Resources.IDS_CONFIRM_CUSTOM_ABSENCE_DELETION, Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Removed from both lists, which hold the same object, so they stay in step.
            m_CustomAbsences.Remove(absence);
            listBoxCustomAbsences.Items.Remove(absence);
        }

        /// <summary>
        /// Rows are added in a fixed order that the enabling loop below relies on. Every row after
        /// the proxy row, which directly follows numericEndHour, and before the last two rows
        /// belongs to the client and is enabled only with RightCreateUser. The list box is then
        /// turned back on for everyone so absences can still be browsed, and the detail controls
        /// start disabled until one is selected.
        /// </summary>
        private void InitializeComponent()
        {
            string[] weekdays = { Resources.IDS_SUNDAY, Resources.IDS_MONDAY, Resources.IDS_TUESDAY, Resources.IDS_WEDNESDAY, Resources.IDS_THURSDAY, Resources.IDS_FRIDAY, Resources.IDS_SATURDAY };
            this.comboBoxStartSection = PageControls.ComboBox(s_Sections);
            this.comboBoxDeleteFiles = PageControls.ComboBox("Immer behalten", "Immer löschen", "Nachfragen");
            this.comboBoxStartDay = PageControls.ComboBox(weekdays);
            this.comboBoxEndDay = PageControls.ComboBox(weekdays);
            this.numericStartHour = new NumericUpDown { Maximum = 23, Width = 60 };
            this.numericEndHour = new NumericUpDown { Maximum = 23, Width = 60 };
            this.textBoxMailVacationPlanned = PageControls.TextBox();
            this.numericRoundQuickAttendance = new NumericUpDown { Maximum = 60, Width = 60 };
            List<string> states = new List<string>();
            foreach (string state in Enum.GetNames(typeof(Constants.States)))
                states.Add(Resources.ResourceManager.GetString("States" + state));
            this.comboBoxHolidayState = PageControls.ComboBox(states.ToArray());
            this.listBoxCustomAbsences = new ListBox { Dock = DockStyle.Fill, FormattingEnabled = true, IntegralHeight = false };
            this.listBoxCustomAbsences.Format += (sender, e) => e.Value = ((CustomAbsence)e.ListItem).Title;
            this.listBoxCustomAbsences.SelectedIndexChanged += this.listBoxCustomAbsences_SelectedIndexChanged;
            this.textBoxAbsenceTitle = PageControls.TextBox();
            this.textBoxAbsenceTitle.TextChanged += this.textBoxAbsenceTitle_TextChanged;
            this.checkBoxAbsenceClickable = PageControls.CheckBox("Direkt anklickbar");
            this.checkBoxAbsenceClickable.CheckedChanged += this.checkBoxAbsenceClickable_CheckedChanged;
            this.buttonAbsenceColor = PageControls.Button("Farbe ...", this.buttonAbsenceColor_Click);

            TableLayoutPanel table = PageControls.Table(Resources.IDS_MENU_EXTRAS_OPTIONS, 260, 0);
            PageControls.AddRow(table, 27, PageControls.Label("Beim Start öffnen:"), this.comboBoxStartSection);
            this.checkBoxesUser = new CheckBox[s_UserFlags.Length];
            for (int i = 0; i < s_UserFlags.Length; i++)
                PageControls.AddRow(table, 24, null, this.checkBoxesUser[i] = PageControls.CheckBox(s_UserFlags[i][0]));
            PageControls.AddRow(table, 27, PageControls.Label("Importierte Dateien:"), this.comboBoxDeleteFiles);
            PageControls.AddRow(table, 27, PageControls.Label("Anwesenheit: erster Tag der Woche:"), this.comboBoxStartDay);
            PageControls.AddRow(table, 27, PageControls.Label("Anwesenheit: letzter Tag der Woche:"), this.comboBoxEndDay);
            PageControls.AddRow(table, 27, PageControls.Label("Anwesenheit: erste Stunde:"), this.numericStartHour);
            PageControls.AddRow(table, 27, PageControls.Label("Anwesenheit: letzte Stunde:"), this.numericEndHour);
            PageControls.AddRow(table, 35, PageControls.Label("Dieser Rechner:"), PageControls.Button("Proxy-Einstellungen ...", this.buttonProxy_Click));

            PageControls.AddRow(table, 30, PageControls.Label("Optionen des Mandanten"));
            this.checkBoxesMandant = new CheckBox[s_MandantFlags.Length];
            for (int i = 0; i < s_MandantFlags.Length; i++)
                PageControls.AddRow(table, 24, null, this.checkBoxesMandant[i] = PageControls.CheckBox(s_MandantFlags[i][0]));
            PageControls.AddRow(table, 27, PageControls.Label("E-Mail für geplanten Urlaub:"), this.textBoxMailVacationPlanned);
            PageControls.AddRow(table, 27, PageControls.Label("Zeiterfassung runden (Minuten):"), this.numericRoundQuickAttendance);
            PageControls.AddRow(table, 27, PageControls.Label("Feiertage des Bundeslands:"), this.comboBoxHolidayState);
            PageControls.AddRow(table, 100, PageControls.Label("Eigene Abwesenheiten:"), this.listBoxCustomAbsences);
            PageControls.AddRow(table, 35, null, PageControls.Buttons(
                PageControls.Button("Hinzufügen", this.buttonAbsenceAdd_Click),
                PageControls.Button("Entfernen", this.buttonAbsenceRemove_Click)));
            PageControls.AddRow(table, 27, PageControls.Label("Bezeichnung:"), this.textBoxAbsenceTitle);
            PageControls.AddRow(table, 35, null, PageControls.Buttons(this.buttonAbsenceColor));
            PageControls.AddRow(table, 27, null, this.checkBoxAbsenceClickable);
            PageControls.AddRow(table, 40, null, PageControls.Button(Resources.IDS_SAVE, this.buttonSave_Click));
            PageControls.AddRow(table, 0);

            // Only a user who manages users changes the client's options.
            foreach (Control control in table.Controls)
            {
                int row = table.GetRow(control);
                if (row > table.GetRow(this.numericEndHour) + 1 && row < table.RowCount - 2)
                    control.Enabled = m_MandantOptionsAllowed;
            }
            this.listBoxCustomAbsences.Enabled = true;
            this.textBoxAbsenceTitle.Enabled = this.checkBoxAbsenceClickable.Enabled = this.buttonAbsenceColor.Enabled = false;

            this.SuspendLayout();
            this.Controls.Add(table);
            this.Name = "OptionsForm";
            this.Text = Resources.IDS_MENU_EXTRAS_OPTIONS;
            this.ResumeLayout(false);
        }
    }
}
