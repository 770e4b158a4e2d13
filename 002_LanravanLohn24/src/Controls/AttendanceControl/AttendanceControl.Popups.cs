/*
 * Builds the right-click menu of the attendance calendar and holds the handlers that print
 * employee time reports. CreateCellPanel reads the current selection (m_SelectedCells,
 * SelectedEmployees, CurrentEmployees), the date mode and the current user's rights, then fills
 * the five entries the caller passes in: attendance and absence actions go into zeitEintrag,
 * follow-up actions into ausführEintrag, document actions into scanEintrag, the memo handler into
 * notizEintrag and single-employee shortcuts into schnellEintrag. While building, it stores
 * m_RightClickedOnEmployee and m_RightClickedOnAbsenceBlock, which the menu handlers and print
 * methods read later, so the menu must be built before they run. Custom absences are added through
 * a recursive helper over the client options. The print methods build Crystal Reports documents
 * and, on any exception, log it and show the Crystal Reports installation dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using System.Security.Principal;
using System.Security;
using Lanravan.Lohn24.Controls;
using Lanravan.Lohn24.UI.SolvoNia;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	public sealed partial class AttendanceControl : UserControl, Lanravan.Lohn24.UI.SolvoNia.SolvoNiaable
	{
//=============================================================================
// Menu erzeugen
//=============================================================================
        /// <summary>
        /// Panel-Einträge zum Abwesenheitskalender hinzufügen
        /// beruht auf m_SelectedCells und SelectedEmployees
        /// beruht auf CurrentEmployees
        /// </summary>
        private void CreateCellPanel(ActionSolvoNiaEntry zeitEintrag, ActionSolvoNiaEntry ausführEintrag, ActionSolvoNiaEntry scanEintrag, ActionSolvoNiaEntry notizEintrag, ActionSolvoNiaEntry schnellEintrag)
        {
            // Taken once up front; when no cell is selected, the whole absence block below is
            // skipped and only the single-employee entries at the end can appear.
            bool selected = CellsAreSelected();

            // The icons are built lazily on the first menu build; m_IconIllnessFull serves as the
            // marker that none exist yet, and every menu entry below uses these fields.
            if (m_IconIllnessFull == null)
            {
                UpdateCellValueIconImages();
            }

            // This count controls the employee-specific checks below and the final single-employee
            // block, independently of how many cells are selected.
            int numSelectedEmployees = SelectedEmployees.Count;

            // einzelner angeklickter MA in der RowHeader-öffentlichen Daten ablegen
            if (numSelectedEmployees == 1) m_RightClickedOnEmployee = SelectedEmployees[0];

            if (selected)
            {
                // Each selected absence is paired with an int that is passed unchanged to
                // HasAbsenceRight in the rights check below.
                Dictionary<Absence, int> AbsencesByID = GetAllSelectedAbsences();
				// die ids der ausgewählten Angestellten
				List<int> ids = new List<int>();
				// Cell Y is the row index into m_CurrentEmployees; each employee ID is added only
				// once, so selecting ten days of one employee yields one ID. The right checks
				// below take this list.
				foreach (var x in m_SelectedCells)
				{
					if (!ids.Contains(m_CurrentEmployees[x.Y].ID)) ids.Add(m_CurrentEmployees[x.Y].ID);
				}

                // The date mode switches whole groups of entries on or off: several entries exist
                // only in day mode and several only outside it.
                bool isDayMode = (DateMode == DateModes.Day);
                bool hasAbsences = (AbsencesByID.Count > 0);
                // True only when exactly one absence is in the selection; together with the
                // day-mode case below, this is the only way multiSelectAbsences becomes true, so
                // it always implies AbsencesByID holds one entry.
                bool multiSelectAbsences = OneCellIsSelected() && AbsencesByID.Count == 1;
                // Reset on every build so an absence from an earlier right-click is never carried
                // over into the handlers.
                m_RightClickedOnAbsenceBlock = null;

                // Defaults are permissive: each flag is narrowed below only in the selection
                // shapes where it can be determined, such as a single cell or a single employee.
                bool accessableAbsences = true;
                bool isWorker = true;
                bool shouldWork = true;
                bool isFreemployee = false;
                string group = null;

                // The group key is read from the row of the first selected cell, which is that
                // single employee's row; it stays null for several employees, so the Berufsschule
                // entry is then hidden.
                if (numSelectedEmployees == 1)
                {
                    group = CurrentEmployees[m_SelectedCells.First.Value.Y].PersonGroupKey;
                }
                // In day mode one absence is enough regardless of how many cells are selected,
                // unlike month mode, which also requires a single cell.
                if (isDayMode && AbsencesByID.Count == 1)
                {
                    multiSelectAbsences = true;
                }

                //Arbeitet der MA überhaupt in diesem Monat?
                if (m_SelectedCells.Count == 1 && !isDayMode)
                {
                    // The day of the cell is CurrentFirstDate plus its column X; for example X = 4
                    // gives the fifth day of the displayed range. If the employee's condition on
                    // that date does not represent working, most absence entries are hidden.
                    isWorker = CurrentEmployees[m_SelectedCells.First.Value.Y].GetConditionAtDate(CurrentFirstDate.AddDays(m_SelectedCells.First.Value.X)).RepresentsWorking;
                }
                if (numSelectedEmployees == 1)
                {
                    // A free employee gets shouldWork false here, which hides Krank, Urlaub and
                    // Urlaub geplant below.
                    isFreemployee = CurrentEmployees[m_SelectedCells.First.Value.Y].IsFreeEmployee;
                    // Regel 1: Freier MA kann nie krank werden
                    shouldWork = !isFreemployee;
                }
                // AdHoc Schichten werden auch ignoriert
                if (shouldWork && numSelectedEmployees == 1 && isDayMode)
                {
                    // In day mode the only day shown is CurrentFirstDate, so that date is checked
                    // against the employee's schedule.
                    shouldWork = CurrentEmployees[m_SelectedCells.First.Value.Y].HasToWork(CurrentFirstDate);
                }

                // Two jobs in one pass: remember the absence for overwrite or removal, and stop at
                // the first absence the user has no right to. Because multiSelectAbsences implies
                // a single entry, the block is assigned before any break can happen.
                foreach (KeyValuePair<Absence, int> kvp in AbsencesByID)
                {
                    // beim einzelnen rechten Maus button auf ein Feld den genauen Absence merken, für Überschreiben verwenden
                    if (multiSelectAbsences)
                    {
                        m_RightClickedOnAbsenceBlock = kvp.Key;
                    }
                    if (!Lohn24.Instance.CurrentUser.HasAbsenceRight(kvp.Key, kvp.Value))
                    {
                        accessableAbsences = false;
                        break;
                    }
                }

                // allowed needs exactly one absence that the user may access; it gates removal,
                // memo, scanning and documents. In that case m_RightClickedOnAbsenceBlock has been
                // set.
                bool allowed = multiSelectAbsences && accessableAbsences;
                // allowAbsence is simply the day-mode flag under a second name; it decides whether
                // the vacation entries act directly or only through their sub-items.
                bool allowAbsence = isDayMode;
                // Running order number for entries added to zeitEintrag; each added entry takes
                // the current value and increments it, so numbers follow insertion order starting
                // at 1.
                int indexes = 1;
                // Attendance times and short-term absences of the selection decide between the
                // add, change and remove entries below.
                List<AttendanceTime> attTimes = GetSelectedAttendanceTime();
                List<DayAbsenceInfo> dayAbsenceInfos = GetSelectedDayAbsenceInfo();

                // Anwesenheitszeit
                if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightAttendance(ids)) && allowAbsence && attTimes.Count > 0 && isWorker)
                {
                    // Existing attendance times lead to the change entry; the else branch offers
                    // creating a new entry only when there is no time and no absence.
                    string text = "Anwesend";
                    if (DateMode == DateModes.Month)
                    {
                        text = "Anwesenheitszeit ändern";
                    }
                    ActionSolvoNiaEntry instantAttTimeSet = new ActionSolvoNiaEntry(text, indexes++, new EventHandler(this.menuItemAttendanceChange_Click), -1);
                    instantAttTimeSet.AddSecondBitmapIcon(m_IconAttendanceTimeFull);
                    zeitEintrag.AddSubItem(instantAttTimeSet);
                }
                else if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightAttendance(ids)) && allowAbsence && isWorker && AbsencesByID.Count <= 0)
                {
                    // The online entry is added only when the global StundenTEST switch is on, and
                    // takes the number before the regular entry.
                    if (Lohn24.StundenTEST)
                    {
                        ActionSolvoNiaEntry onlineStunden = new ActionSolvoNiaEntry("Online Stundeneintragen", indexes++, new EventHandler(this.menuItemOnlineAttendance), -1);
                        onlineStunden.AddSecondBitmapIcon(m_IconAttendanceTimeFull);
                        zeitEintrag.AddSubItem(onlineStunden);
                    }

                    string text = "Anwesend";
                    if (DateMode == DateModes.Month)
                    {
                        text = "Anwesenheit eintragen";
                    }
                    ActionSolvoNiaEntry menuItemAttTime = new ActionSolvoNiaEntry(text, indexes++, new EventHandler(this.menuItemAttendance_Click), -1);
                    menuItemAttTime.AddSecondBitmapIcon(m_IconAttendanceTimeFull);
                    zeitEintrag.AddSubItem(menuItemAttTime);
                }

                // Anwesenheitszeit Tag: Heimarbeitsplatz
                if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightAttendance(ids)) && allowAbsence && isWorker && AbsencesByID.Count <= 0 && DateMode == DateModes.Day && m_RightClickedOnEmployee != null && m_RightClickedOnEmployee.HomeOffice)
                {
                    ActionSolvoNiaEntry menuitemHomeofc = new ActionSolvoNiaEntry("Heimarbeitsplatz", indexes++, new EventHandler(this.menuitemDayHomeOfficeTime_Click), -1);
                    menuitemHomeofc.AddSecondBitmapIcon(m_IconAttendanceTimeFull);
                    zeitEintrag.AddSubItem(menuitemHomeofc);
                }

                // Abwesenheitszeit Tag
                if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightVacationPlanned(ids)) && allowAbsence && isWorker && AbsencesByID.Count <= 0 && DateMode == DateModes.Day && dayAbsenceInfos.Count <= 0)
                {
                    ActionSolvoNiaEntry menuItemDayAbsTime = new ActionSolvoNiaEntry("kurzfristige Abwesenheit", indexes++, new EventHandler(this.menuItemDayAbsenceTime_Click), -1);
                    menuItemDayAbsTime.AddSecondBitmapIcon(m_IconDayAbsenceTime);
                    zeitEintrag.AddSubItem(menuItemDayAbsTime);
                }

                // Krank
                if (Lohn24.Instance.CurrentUser.HasRightIllness(ids) && accessableAbsences && isWorker && (!isFreemployee) && shouldWork)
                {
                    ActionSolvoNiaEntry menuItemIll = new ActionSolvoNiaEntry("Krank", indexes++, new EventHandler(this.menuItemIllness_Click), -1);
                    menuItemIll.DoubleClick += new EventHandler(menuItemIllness_DoubleClick);
                    menuItemIll.AddSecondBitmapIcon(m_IconIllnessFull);
                    zeitEintrag.AddSubItem(menuItemIll);
                }

                // Urlaub

                if (Lohn24.Instance.CurrentUser.HasRightVacation(ids) && accessableAbsences && isWorker && (!isFreemployee) && shouldWork)
                {
                    // Urlaub starts with a click handler; in day mode it is replaced by an entry
                    // without a handler, so only its sub-items act. Outside day mode the original
                    // entry keeps its handler and gains a double-click handler.
                    ActionSolvoNiaEntry menuItemVac = new ActionSolvoNiaEntry("Urlaub", indexes, new EventHandler(this.menuItemVacation_Click), -1);
                    if (allowAbsence)
                    {
                        menuItemVac = new ActionSolvoNiaEntry("Urlaub", indexes, null, -1);
                    }
                    else
                    {
                        menuItemVac.DoubleClick += new EventHandler(menuItemVacation_DoubleClick);
                    }
                    // indexes is advanced separately because the entry may be created twice above,
                    // and both versions must share one order number.
                    indexes++;
                    menuItemVac.AddSecondBitmapIcon(m_IconVacationFull);
                    // The full-day and half-day choices appear in day mode, or in month mode only
                    // when exactly one cell is selected; their numbers 1 to 3 are local to this
                    // submenu.
                    if (allowAbsence || OneCellIsSelected())
                    {
                        ActionSolvoNiaEntry menuItemVacAll = new ActionSolvoNiaEntry("ganzer Tag", 1, new EventHandler(this.menuItemVacationFull_Click), -1);
                        menuItemVacAll.AddSecondBitmapIcon(m_IconVacationFull);
                        menuItemVac.AddSubItem(menuItemVacAll);

                        ActionSolvoNiaEntry menuItemVacHalf1 = new ActionSolvoNiaEntry("halber Tag", 2, new EventHandler(this.menuItemVacationFirstHalf_Click), -1);
                        menuItemVacHalf1.AddSecondBitmapIcon(m_IconVacationFirstHalf);
                        menuItemVac.AddSubItem(menuItemVacHalf1);

                        ActionSolvoNiaEntry menuItemVacHalf2 = new ActionSolvoNiaEntry("halber Tag", 3, new EventHandler(this.menuItemVacationSecondHalf_Click), -1);
                        menuItemVacHalf2.AddSecondBitmapIcon(m_IconVacationSecondHalf);
                        menuItemVac.AddSubItem(menuItemVacHalf2);
                    }
                    zeitEintrag.AddSubItem(menuItemVac);
                }

                // Berufsschule
                if (group == "102" && Lohn24.Instance.CurrentUser.HasRightCustomAbsence(ids) && accessableAbsences && isWorker)
                {
                    ActionSolvoNiaEntry menuItemPS = new ActionSolvoNiaEntry("Berufsschule", indexes++, new EventHandler(this.menuItemProfessionalSchool_Click), -1);
                    menuItemPS.AddSecondBitmapIcon(m_IconProfessionalSchool);
                    zeitEintrag.AddSubItem(menuItemPS);
                }

                // Urlaub geplant

                if (Lohn24.Instance.CurrentUser.HasRightVacationPlanned(ids) && accessableAbsences && isWorker && (!isFreemployee) && shouldWork)
                {
                    // Built exactly like Urlaub above but with the planned-vacation handlers and
                    // icons, including the handler-less parent in day mode.
                    ActionSolvoNiaEntry menuItemVac = new ActionSolvoNiaEntry("Urlaub geplant", indexes, new EventHandler(this.menuItemVacationPlanned_Click), -1);
                    if (allowAbsence)
                    {
                        menuItemVac = new ActionSolvoNiaEntry("Urlaub geplant", indexes, null, -1);
                    }
                    else
                    {
                        menuItemVac.DoubleClick += new EventHandler(menuItemVacationPlanned_DoubleClick);
                    }
                    indexes++;
                    menuItemVac.AddSecondBitmapIcon(m_IconVacationPlannedFull);
                    if (allowAbsence || OneCellIsSelected())
                    {
                        ActionSolvoNiaEntry menuItemVacAll = new ActionSolvoNiaEntry("ganzer Tag", 1, new EventHandler(this.menuItemVacationPlannedFull_Click), -1);
                        menuItemVacAll.AddSecondBitmapIcon(m_IconVacationPlannedFull);
                        menuItemVac.AddSubItem(menuItemVacAll);

                        ActionSolvoNiaEntry menuItemVacHalf1 = new ActionSolvoNiaEntry("halber Tag", 2, new EventHandler(this.menuItemVacationPlannedFirstHalf_Click), -1);
                        menuItemVacHalf1.AddSecondBitmapIcon(m_IconVacationPlannedFirstHalf);
                        menuItemVac.AddSubItem(menuItemVacHalf1);

                        ActionSolvoNiaEntry menuItemVacHalf2 = new ActionSolvoNiaEntry("halber Tag", 3, new EventHandler(this.menuItemVacationPlannedSecondHalf_Click), -1);
                        menuItemVacHalf2.AddSecondBitmapIcon(m_IconVacationPlannedSecondHalf);
                        menuItemVac.AddSubItem(menuItemVacHalf2);
                    }
                    zeitEintrag.AddSubItem(menuItemVac);
                }

                // Sonstige Abwesenheit
                if ((!isDayMode) && Lohn24.Instance.CurrentUser.HasRightCustomAbsence(ids) && accessableAbsences && isWorker)
                {
                    ActionSolvoNiaEntry menuItemCustom = new ActionSolvoNiaEntry("Sonstige Abwesenheit", indexes++, new EventHandler(this.menuItemCustom_Click), -1);
                    menuItemCustom.AddSecondBitmapIcon(m_IconCustomFull);
                    if ((!isDayMode) && OneCellIsSelected())
                    {
                        ActionSolvoNiaEntry menuItemCustomAll = new ActionSolvoNiaEntry("ganzer Tag", 1, new EventHandler(this.menuItemCustomFull_Click), -1);
                        menuItemCustomAll.AddSecondBitmapIcon(m_IconCustomFull);
                        menuItemCustom.AddSubItem(menuItemCustomAll);

                        ActionSolvoNiaEntry menuItemCustomHalf1 = new ActionSolvoNiaEntry("halber Tag", 2, new EventHandler(this.menuItemCustomFirstHalf_Click), -1);
                        menuItemCustomHalf1.AddSecondBitmapIcon(m_IconCustomFirstHalf);
                        menuItemCustom.AddSubItem(menuItemCustomHalf1);

                        ActionSolvoNiaEntry menuItemCustomHalf2 = new ActionSolvoNiaEntry("halber Tag", 3, new EventHandler(this.menuItemCustomSecondHalf_Click), -1);
                        menuItemCustomHalf2.AddSecondBitmapIcon(m_IconCustomSecondHalf);
                        menuItemCustom.AddSubItem(menuItemCustomHalf2);
                    }
                    zeitEintrag.AddSubItem(menuItemCustom);
                }

                // The custom absences share the rights rule of Sonstige Abwesenheit; the icons are
                // prepared first so the helper can use each absence's IconFull and half-day icons.
                bool isCaActivated = !isDayMode && Lohn24.Instance.CurrentUser.HasRightCustomAbsence(ids) && accessableAbsences;
                CreateCustomAbsenceIconImages();
                // The helper numbers its items from indexes + 1, and this loop advances indexes
                // once per returned item so later entries continue after them. For example, with
                // indexes 8 and two top-level custom absences, the items get 9 and 10 and indexes
                // ends at 10.
                foreach (ActionSolvoNiaEntry item in CreateCustomAbsencePanel(isCaActivated && isWorker, -1, indexes))
                {
                    zeitEintrag.AddSubItem(item);
                    indexes++;
                }

                // Anwesenheitszeit entfernen

                if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightVacationPlanned(ids)) && allowAbsence && isWorker && DateMode == DateModes.Day && attTimes.Count > 0)
                {
                    ActionSolvoNiaEntry menuItemAbsent = new ActionSolvoNiaEntry("Anwesenheitszeit entfernen", indexes++, new EventHandler(this.menuItemAbsent_Click), -1);
                    menuItemAbsent.AddSecondBitmapIcon(m_IconNoStatus);
                    zeitEintrag.AddSubItem(menuItemAbsent);
                }

                // TAGESABWESENHEIT ENTFERNEN
                if ((Lohn24.Instance.CurrentUser.RightCreateUser || Lohn24.Instance.CurrentUser.HasRightVacationPlanned(ids)) && allowAbsence && isWorker && DateMode == DateModes.Day && dayAbsenceInfos.Count > 0)
                {
                    ActionSolvoNiaEntry menuItemDayAbsence = new ActionSolvoNiaEntry("kurzfristige Abwesenheit entfernen", indexes++, new EventHandler(this.menuItemDayAbsenceTimeRemove_Click), -1);
                    menuItemDayAbsence.AddSecondBitmapIcon(m_IconNoStatus);
                    zeitEintrag.AddSubItem(menuItemDayAbsence);
                }

                // Abwesenheit entfernen
                if (accessableAbsences && allowed)
                {
                    // The text names the remembered absence through the IDS_REMOVE_BLOCK format
                    // resource; since allowed implies the block is set, the fallback text is used
                    // only if it is still null.
                    string sRemAbsTxt = m_RightClickedOnAbsenceBlock != null ? string.Format(Lanravan.Lohn24.Properties.Resources.IDS_REMOVE_BLOCK, m_RightClickedOnAbsenceBlock.Title) : "Eintrag entfernen";
                    ActionSolvoNiaEntry menuitemRemoveAbsence = new ActionSolvoNiaEntry(sRemAbsTxt, indexes++, new EventHandler(this.menuItemRemoveAbsence_Click), -1);
                    zeitEintrag.AddSubItem(menuitemRemoveAbsence);
                }

                // StatusBlock entfernen
                if ((!isDayMode) && hasAbsences && accessableAbsences && isWorker)
                {
                    // Titles are joined with a single backslash and skipped when the text already
                    // contains them; for example Krank, Urlaub and a second Krank give
                    // "Krank\Urlaub".
                    string absenceNames = "";
                    foreach (KeyValuePair<Absence, int> kvp in AbsencesByID)
                    {
                        if (!absenceNames.Contains(kvp.Key.Title))
                        {
                            absenceNames += kvp.Key.Title + "\\";
                        }
                    }
                    // Removes the trailing backslash; an empty result can only come from blank
                    // titles and is replaced by the word Status.
                    if (absenceNames.Length > 0)
                    {
                        absenceNames = absenceNames.Remove(absenceNames.Length - 1, 1);
                    }
                    else
                    {
                        absenceNames = "Status";
                    }
                    // The singular resource text is chosen when exactly one absence is selected,
                    // the plural text otherwise; both receive the joined names.
                    ActionSolvoNiaEntry menuitemRemoveStatus = new ActionSolvoNiaEntry(multiSelectAbsences ?
                        string.Format(Lanravan.Lohn24.Properties.Resources.IDS_REMOVE_STATUS_FROM_CELL, absenceNames)
                        : string.Format(Lanravan.Lohn24.Properties.Resources.IDS_REMOVE_STATUS_FROM_CELLS, absenceNames),
                        indexes++,
                        new EventHandler(this.menuItemRemoveStatus_Click), -1);
                    zeitEintrag.AddSubItem(menuitemRemoveStatus);
                }

                //Memo
                if (allowed && isWorker)
                {
                    // Only the handler is set; with no single accessible absence the memo entry
                    // keeps whatever handler it already had.
                    notizEintrag.HandlerSet = new EventHandler(this.menuItemMemo_Click);
                }

                //Scanner
                if (allowed && isWorker)
                {
                    // allowed guarantees the remembered absence is set, so its type can be read;
                    // the scan entry is renamed for illness or vacation and keeps its text for
                    // other types.
                    scanEintrag.AddSubItem(new ActionSolvoNiaEntry("Scannen", 1, new EventHandler(menuItemScanDocument_Click), -1));
                    scanEintrag.AddSubItem(new ActionSolvoNiaEntry("Importieren", 2, new EventHandler(menuItemImportDocument_Click), -1));
                    if (m_RightClickedOnAbsenceBlock.Type == AbsenceType.Illness)
                    {
                        scanEintrag.Text = "Krankmeldung";
                    }
                    else if (m_RightClickedOnAbsenceBlock.Type == AbsenceType.Vacation)
                    {
                        scanEintrag.Text = "Urlaubsantrag";
                    }
                }
                // Urlaub genehmigen
                if (multiSelectAbsences && m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.Type == AbsenceType.VacationPlanned && Lohn24.Instance.CurrentUser.HasRightVacation(ids) && isWorker)
                {
                    ActionSolvoNiaEntry menuitemAcceptVacationPlan = new ActionSolvoNiaEntry("Urlaubsantrag genehmigen", ausführEintrag.DropDownItems.Count + 1, new EventHandler(this.menuItemAcceptVacationPlan_Click), -1);
                    ausführEintrag.AddSubItem(menuitemAcceptVacationPlan);

                    ActionSolvoNiaEntry menuitemDenyVacationPlan = new ActionSolvoNiaEntry("Urlaubsantrag ablehnen", ausführEintrag.DropDownItems.Count + 1, new EventHandler(this.menuItemDenyVacationPlan_Click), -1);
                    ausführEintrag.AddSubItem(menuitemDenyVacationPlan);
                }
                // Urlaubstage ändern
                if ((!isDayMode) && multiSelectAbsences && m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.Type == AbsenceType.Vacation && Lohn24.Instance.CurrentUser.HasRightVacation(ids) && isWorker && !isFreemployee)
                {
                    ActionSolvoNiaEntry menuChangeVacationDays = new ActionSolvoNiaEntry("Anzurechnende Urlaubstage ändern", ausführEintrag.DropDownItems.Count + 1, new EventHandler(this.menuItemChangeVacationDays_Click), -1);
                    ausführEintrag.AddSubItem(menuChangeVacationDays);
                }

                //Documente
                if (allowed && isWorker)
                {
                    // The show, send and delete entries are always created but get handlers only
                    // when the remembered absence has documents, so otherwise they are present
                    // without any action.
                    ActionSolvoNiaEntry submenu = new ActionSolvoNiaEntry("Dokument", 3, null, -1);
                    ActionSolvoNiaEntry submenuShow = new ActionSolvoNiaEntry("Dokument anzeigen", ausführEintrag.DropDownItems.Count + 1, null, -1);
                    submenu.AddSubItem(submenuShow);
                    ActionSolvoNiaEntry submenuSend = new ActionSolvoNiaEntry("Dokument senden", ausführEintrag.DropDownItems.Count + 1, null, -1);
                    submenu.AddSubItem(submenuSend);
                    ActionSolvoNiaEntry submenuDelete = new ActionSolvoNiaEntry("Dokument löschen", ausführEintrag.DropDownItems.Count + 1, null, -1);
                    submenu.AddSubItem(submenuDelete);

                    if (m_RightClickedOnAbsenceBlock != null && m_RightClickedOnAbsenceBlock.HasDocuments)
                    {
                        submenuShow.HandlerSet = new EventHandler(menuItemShowDocument_Click);
                        submenuSend.HandlerSet = new EventHandler(menuItemSendDocument_Click);
                        submenuDelete.HandlerSet = new EventHandler(menuItemDeleteDocument_Click);
                    }
                    scanEintrag.AddSubItem(submenu);
                }
            }

            // Einzelner MA
            if (numSelectedEmployees == 1)
            {
                // Appended after the entries already in ausführEintrag, such as the vacation
                // approval items.
                ActionSolvoNiaEntry menuItemMail = new ActionSolvoNiaEntry("E-Mail senden", ausführEintrag.DropDownItems.Count + 1, new EventHandler(this.menuItemSendMail_Click), -1);
                ausführEintrag.AddSubItem(menuItemMail);

                ActionSolvoNiaEntry menuItemDetails = new ActionSolvoNiaEntry("AN Info", 1, new EventHandler(this.menuItemShowContactData_Click), -1);
                schnellEintrag.AddSubItem(menuItemDetails);

                //CrystalReport Zeitstatus
                ActionSolvoNiaEntry submenu = new ActionSolvoNiaEntry("AN Zeitstatus", 2, null, -1);
                submenu.AddSubItem(new ActionSolvoNiaEntry("nur Periode", 1, new EventHandler(this.PrintInstantZeitstatusPeriode), -1));
                submenu.AddSubItem(new ActionSolvoNiaEntry("ganzes Jahr", 2, new EventHandler(this.PrintInstantZeitstatusJahr), -1));
                schnellEintrag.AddSubItem(submenu);

                ActionSolvoNiaEntry menuItemVacationOverview;
                // Without the detail right the overview entry is still listed, but with no
                // handler.
                if (Lohn24.Instance.CurrentUser.HasRightViewEmployeeDetails(m_RightClickedOnEmployee.ID))
                {
                    menuItemVacationOverview = new ActionSolvoNiaEntry("Urlaubsübersicht", 4, new EventHandler(this.toolStripMenuItemVacationOverview_Click), -1);
                }
                else
                {
                    menuItemVacationOverview = new ActionSolvoNiaEntry("Urlaubsübersicht", 4, null, -1);
                }
                schnellEintrag.AddSubItem(menuItemVacationOverview);
            }
        }

        /// <summary>
        /// rekursiver Helper für Erzeugung von mehrstöckigen Custom-Absence-Submenus
        /// verwendet: CustomAbsences, CustomAbsenceIconImages
        /// </summary>
        private List<ActionSolvoNiaEntry> CreateCustomAbsencePanel(bool allowed, int parentID, int indexes)
        {
            List<ActionSolvoNiaEntry> customMenu = new List<ActionSolvoNiaEntry>();

            // Each level keeps only the absences whose ParentID matches; the top level is
            // requested with -1, and each child level with the parent's ID.
            foreach (CustomAbsence customabsence in Lohn24.MandantOptions.CustomAbsences)
            {
                if (customabsence.ParentID == parentID)
                {
                    // The pre-increment makes the first item indexes + 1; the caller relies on
                    // this when continuing its own count.
                    ActionSolvoNiaEntry menuItemCustomFull = new ActionSolvoNiaEntry(customabsence.Title, ++indexes, new EventHandler(this.menuItemCustomAbsence_Click), -1);
                    // Every item carries its CustomAbsence in Tag so the shared click handlers can
                    // tell which absence was chosen.
                    menuItemCustomFull.Tag = customabsence;
                    menuItemCustomFull.AddSecondBitmapIcon(customabsence.IconFull);
                    ActionSolvoNiaEntry menuItemCustomWholeDay = new ActionSolvoNiaEntry(Lanravan.Lohn24.Properties.Resources.IDS_ATTENDANCE_MENU_FULL_DAY, 1, new EventHandler(this.menuItemCustomAbsenceFull_Click), -1);
                    menuItemCustomWholeDay.AddSecondBitmapIcon(customabsence.IconFull);
                    menuItemCustomWholeDay.Tag = customabsence;
                    // The half-day and full-day items share one Name, while the note item gets its
                    // own, so handlers can tell the two kinds apart.
                    menuItemCustomWholeDay.Name = "customAbsenceSubMenu";
                    ActionSolvoNiaEntry menuItemCustomFirstHalf = new ActionSolvoNiaEntry(Lanravan.Lohn24.Properties.Resources.IDS_ATTENDANCE_MENU_HALF_DAY, 2, new EventHandler(this.menuItemCustomAbsenceFirstHalf_Click), -1);
                    menuItemCustomFirstHalf.AddSecondBitmapIcon(customabsence.IconFirstHalf);
                    menuItemCustomFirstHalf.Tag = customabsence;
                    menuItemCustomFirstHalf.Name = "customAbsenceSubMenu";
                    ActionSolvoNiaEntry menuItemCustomSecondHalf = new ActionSolvoNiaEntry(Lanravan.Lohn24.Properties.Resources.IDS_ATTENDANCE_MENU_HALF_DAY, 3, new EventHandler(this.menuItemCustomAbsenceSecondHalf_Click), -1);
                    menuItemCustomSecondHalf.AddSecondBitmapIcon(customabsence.IconSecondHalf);
                    menuItemCustomSecondHalf.Tag = customabsence;
                    menuItemCustomSecondHalf.Name = "customAbsenceSubMenu";
                    ActionSolvoNiaEntry menuItemCustomNote = new ActionSolvoNiaEntry("Notiz", 4, new EventHandler(this.menuItemCustomAbsenceNote_Click), -1);
                    menuItemCustomNote.AddSecondBitmapIcon(customabsence.IconFull);
                    menuItemCustomNote.Tag = customabsence;
                    menuItemCustomNote.Name = "menuItemCustomAbsenceNote";

                    if (allowed)
                    {
                        // The full-day and half-day choices are offered only for a single selected
                        // cell; the note entry is always added.
                        if (OneCellIsSelected())
                        {
                            menuItemCustomFull.AddSubItem(menuItemCustomWholeDay);
                            menuItemCustomFull.AddSubItem(menuItemCustomFirstHalf);
                            menuItemCustomFull.AddSubItem(menuItemCustomSecondHalf);
                        }
                        menuItemCustomFull.AddSubItem(menuItemCustomNote);

                        // Children are built by recursion with their own numbering starting at 2,
                        // then appended after the day and note sub-items; the recursion ends at
                        // absences with no children.
                        foreach (ActionSolvoNiaEntry subItem in CreateCustomAbsencePanel(allowed, customabsence.ID, 1))
                        {
                            menuItemCustomFull.AddSubItem(subItem);
                        }
                        customMenu.Add(menuItemCustomFull);
                    }
                }
            }
            return customMenu;
        }

		/// <summary>
		/// Builds the current-period report for the right-clicked employee while a wait cursor is
		/// shown, then displays it outside the cursor scope.
		/// </summary>
		private void PrintInstantZeitstatusPeriode(System.Object sender, System.EventArgs e)
		{
			try
			{
                CrystalReportsDocument reportDocument = null;
				using (new WaitCursor())
				{
					var pdzJahr = new Lanravan.Lohn24.UI.PrintDetailStatusZeit("Status Zeiteintrag (Urlaub, Krank)", m_RightClickedOnEmployee, Date, CurrentEmployees);

					// false selects the period report; PrintInstantZeitstatusJahr passes true for
					// the whole year.
					reportDocument = pdzJahr.InstantPrintReportDocument(false);					
				}
                // A null document means nothing was produced, so neither the report viewer nor the
                // rebuild runs.
                if (reportDocument != null)
                {					
                    Lohn24.Instance.ShowReportDocument(reportDocument);
                    // After showing the report the whole control is rebuilt.
                    RecreateEverything();
                }
			}
			catch (Exception ex)
			{

				// Any exception, not only a missing report engine, is logged and followed by the
				// installation dialog.
				Util.LogException(ex);
				Lanravan.Lohn24.UI.InstallCrystalReportsDialog form = new Lanravan.Lohn24.UI.InstallCrystalReportsDialog();
				form.ShowDialog();
			}

		}

		/// <summary>
		/// Same flow as the period report, but with a different title and true for the whole year.
		/// </summary>
		private void PrintInstantZeitstatusJahr(System.Object sender, System.EventArgs e)
		{

			try
			{
                CrystalReportsDocument reportDocument = null;
				using (new WaitCursor())
				{
					var pdzJahr = new Lanravan.Lohn24.UI.PrintDetailStatusZeit("Status Zeiteintrag", m_RightClickedOnEmployee, Date, CurrentEmployees);

					reportDocument = pdzJahr.InstantPrintReportDocument(true);					
				}
                if (reportDocument != null)
                {					
                    Lohn24.Instance.ShowReportDocument(reportDocument);
                    RecreateEverything();
                }
			}
			catch (Exception ex)
			{

				Util.LogException(ex);
				Lanravan.Lohn24.UI.InstallCrystalReportsDialog form = new Lanravan.Lohn24.UI.InstallCrystalReportsDialog();
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Prints the hours confirmation for the right-clicked employee's month, but only near the
		/// end of the period: the threshold is the month's day count minus 7.
		/// </summary>
		private void PrintControlZeitstatusCurrPeriode(System.Object sender, System.EventArgs e)
		{
			// With no selection and Date before that threshold, the call ends with a warning. For
			// example, in a 30-day month the threshold is 23, so days 1 to 22 are rejected.
			if (m_SelectedCells.Count <= 0 && Date.Day < DateTime.DaysInMonth(Date.Year, Date.Month) - 7)
			{
				Lanravan.UI.MessageBoxEx.Show("Die Kontrollbestätigung für Stunden kann nur an einem der letzten Tage der Periode aufgerufen werden.", "Kein Tag ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			bool checkDay;
			// Outside month mode, the first selected cell's date is CurrentFirstDate plus its
			// column and is compared to the threshold of its own month.
			if (DateMode != DateModes.Month && m_SelectedCells.Count > 0 && CurrentFirstDate.AddDays(m_SelectedCells.First.Value.X).Day < DateTime.DaysInMonth(CurrentFirstDate.Year, CurrentFirstDate.Month) - 7)
			{
				checkDay = true;
			}
			else
			{
				checkDay = DateMode == DateModes.Month && Date.Day < DateTime.DaysInMonth(Date.Year, Date.Month) - 7;
			}
			// The second warning needs checkDay and also Date's own day before the threshold, so
			// an early selected cell alone does not stop the print when Date is late in the month.
			if (checkDay && Date.Day < DateTime.DaysInMonth(Date.Year, Date.Month) - 7)
			{
				Lanravan.UI.MessageBoxEx.Show("Die Kontrollbestätigung für Stunden kann nur an einem der letzten Tage der Periode aufgerufen werden.", "Letzter Tag der Periode", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The report always covers the calendar month of Date, from its first to its last day.
			DateTime firstDayOfMonth = new DateTime(Date.Year, Date.Month, 1);
			DateTime lastDayOfMonth = new DateTime(Date.Year, Date.Month, DateTime.DaysInMonth(Date.Year, Date.Month));
			// Absences are included, hours only for employees subject to minimum wage or paid by
			// the hour, and holiday times are not shown.
			DataSet pDataSet = Lohn24.Instance.GetAttendanceTimeDataSet(new List<Employee>() { m_RightClickedOnEmployee }, firstDayOfMonth, lastDayOfMonth, withAbsence: true, m_RightClickedOnEmployee.IsMindLohnPflichtig || m_RightClickedOnEmployee.PayedInHours, withHoliday: false);

			try
			{
				// CrystalReportsControlStatus builds and shows the report; only this call is
				// guarded, so a failure while building the data set above is not caught here.
				CrystalReportsControlStatus(pDataSet);
			}
			catch (Exception ex)
			{
				Util.LogException(ex);
				Lanravan.Lohn24.UI.InstallCrystalReportsDialog form = new Lanravan.Lohn24.UI.InstallCrystalReportsDialog();
				form.ShowDialog();
			}
		}

        /// <summary>
        /// Prints the planned-versus-actual report for all employees currently shown, over the
        /// calendar month of Date.
        /// </summary>
        private void PrintSollIstAllAN(System.Object sender, System.EventArgs e)
		{
			DateTime firstDayOfMonth = new DateTime(Date.Year, Date.Month, 1);
            DateTime lastDayOfMonth = new DateTime(Date.Year, Date.Month, DateTime.DaysInMonth(Date.Year, Date.Month));
            // The data set is built before the try block, so errors while building it are not
            // turned into the installation dialog.
            DataSet pDataSet = Lohn24.Instance.CreateAttendanceTimeDataSetSollIst(CurrentEmployees, firstDayOfMonth, lastDayOfMonth);

			try
			{
				CrystalReportsDocument doc = null;

				doc = new CrystalReportsDocument();
				using (new WaitCursor())
				{					
					// The report file is loaded from ReportsPath; the period text is a four-digit
					// year and a two-digit month joined by a slash, such as "Periode 0007/03" for
					// year 7, month 3.
					doc.Load(Lohn24.ReportsPath + "SollIstZeiteintraege.rpt");
                    doc.SetTextFormula("DateFromTo", "Periode " + firstDayOfMonth.Year.ToString("0000") + "/" + firstDayOfMonth.Month.ToString("00"));
					doc.SetDataSource(pDataSet);
					doc.SetTextFormula("Firma", Lohn24.Instance.Mandant.DisplayName);
				}				
				// The document is shown only after the wait cursor has been disposed.
				Lohn24.Instance.ShowReportDocument(doc);
			}
			catch (Exception ex)
			{
				Util.LogException(ex);
				Lanravan.Lohn24.UI.InstallCrystalReportsDialog form = new Lanravan.Lohn24.UI.InstallCrystalReportsDialog();
				form.ShowDialog();
			}
		}

	}
}
