/*
 * Builds the context panel for the attendance control and lets the shared panel `Lohn24.SolvoNia`
 * show it for this control. Both `ShowSolvoNia` overloads check `SolvoNiaEnabled`, prepare the
 * shared panel and pass this control to `CreateShowSolvoNia`. `CreatePanelMenu` assembles the
 * entries from several inputs: the cell or employee selection, the date mode, the current user's
 * rights and the saved sorting and filter options. `m_RightClickedOnEmployee` is shared state.
 * `CreatePanelMenu` and `CreateEmpPanel` read it, `CreateEmpPanel` may overwrite it, and
 * `ResetRightClickedEmployee` clears it. `CreateEmplNotCellPanel` is honoured for one build only
 * and is reset at the end of `CreatePanelMenu`.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lanravan.Lohn24.UI.SolvoNia;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
using EventArgs = System.EventArgs;
#pragma warning disable CS1591
    public sealed partial class AttendanceControl : System.Windows.Forms.UserControl, SolvoNiaable
	{ 
		#region SolvoNiaable Members

		/// <summary>
		/// Only stores and returns `_acceptsGlobalMouseHandler`; this control attaches no further
		/// behaviour to it here.
		/// </summary>
		public bool acceptsGlobalMouseHandler
		{
			get { return _acceptsGlobalMouseHandler; }
			set { _acceptsGlobalMouseHandler = value; }
		}
		/// <summary>
		/// The panel and the bottom tool strip alternate: enabling the panel hides and disables
		/// `toolStripBottom`, and disabling it brings the strip back. While disabled, both
		/// `ShowSolvoNia` overloads return false without touching the shared panel.
		/// </summary>
		public bool SolvoNiaEnabled
		{
			get
			{
				return _panelEnabled;
			}
			set
			{
				_panelEnabled = value;
				toolStripBottom.Visible = !value;
				toolStripBottom.Enabled = !value;
			}
		}

		public bool ShowSolvoNia(bool byMouse)
		{
			if (this.SolvoNiaEnabled)
			{
				// When `StundenTEST` is set, `PauseOrResumeOnline(true)` is called on the online
				// attendance timer before the panel is shown.
				if (Lohn24.StundenTEST)
				{
					onlineAttTimer.PauseOrResumeOnline(true);
				}

				SolvoNia panel = Lohn24.SolvoNia;
				// The panel is one shared instance, so a visible copy is hidden before its mouse
				// flag and form are reset and it is opened again for this control.
				if (panel.Visible)
				{
					panel.Hide();
				}
				panel.RaisedByMouse = byMouse;
				// The entries depend on the selection, so the panel builds them anew each time.
				panel.currentForm = null;
				return panel.CreateShowSolvoNia(this);
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Follows the same steps as the overload above but passes `preselectIndex` on to
		/// `CreateShowSolvoNia`. The two bodies are duplicated, so a change to one should be
		/// mirrored in the other.
		/// </summary>
		public bool ShowSolvoNia(bool byMouse, int preselectIndex)
		{
			if (this.SolvoNiaEnabled)
			{
				if (Lohn24.StundenTEST)
				{
					onlineAttTimer.PauseOrResumeOnline(true);
				}

				SolvoNia panel = Lohn24.SolvoNia;
				if (panel.Visible)
				{
					panel.Hide();
				}
				panel.RaisedByMouse = byMouse;
				// The entries depend on the selection, so the panel builds them anew each time.
				panel.currentForm = null;
				return panel.CreateShowSolvoNia(this,preselectIndex);
			}
			else
			{
				return false;
			}

		}


		public List<SolvoNiaEntry> CreatePanelMenu()
		{
			// Building the menu also writes the displayed month into the application instance, as
			// a side effect.
			Lohn24.Instance.CurrentMonth = Date.Month;
			List<SolvoNiaEntry> panelItems = new List<SolvoNiaEntry>();
			#region aktions pan items
			// The second constructor argument is the entry's position number. Entries built
			// without a handler act as containers that `CreateCellPanel`, `CreateEmpPanel` and the
			// code below fill with sub-entries.
			ActionSolvoNiaEntry aktionPane = new ActionSolvoNiaEntry("Zeiteintrag vornehmen", 1);
			ActionSolvoNiaEntry suchePanel = new ActionSolvoNiaEntry("Suche nach Mitarbeiter", 2, new EventHandler(searchForEmployeeInSystem));
			ActionSolvoNiaEntry ausPanel = new ActionSolvoNiaEntry("Ausführen", 3);
			ActionSolvoNiaEntry scanPanel = new ActionSolvoNiaEntry("Scannen und Importieren", 7);
			ActionSolvoNiaEntry erinPanel = new ActionSolvoNiaEntry("Erinnerung", 9, new EventHandler(aktennotiz_OpenSend));
			ActionSolvoNiaEntry infoPanel = new ActionSolvoNiaEntry("Schnell-Info", 0);
			#endregion


			#region SchichtPanel
			ActionSolvoNiaEntry workPlanPane = new ActionSolvoNiaEntry("Arbeitszeit eintragen", 1, new EventHandler(enterAttendance));
			ActionSolvoNiaEntry workPlannPlanPanel = new ActionSolvoNiaEntry("Plan Arbeitszeit eintragen", 2, new EventHandler(enterAttendancePlan));
			ActionSolvoNiaEntry workPlannBasisTimePanel = new ActionSolvoNiaEntry("Basiszeiten verändern", 3, new EventHandler(enterBasicTime));
			#endregion

			#region edit pane

			ActionSolvoNiaEntry editPanel = new ActionSolvoNiaEntry("Sortieren und Filtern", 4);


			// The check marks follow `LastUsedAttendanceSortingMode`, whose numbers differ from
			// the menu order. Name is 0, Personalnummer 1, Abteilung/Name 2,
			// Abteilung/Personalnummer 3, Personal-Art/Name 4 and Personal-Art/Personalnummer 5.
			// For a mode from 0 to 5 exactly one entry is checked, and for any other value none
			// is.
			ActionSolvoNiaEntry modiPanel = new ActionSolvoNiaEntry("Sortieren", 1);
			ActionSolvoNiaEntry nameSortPanel = new ActionSolvoNiaEntry("sortieren nach Name", 1, new EventHandler(toolStripMenuItemSortByNameNoSave_Click), 1);
			nameSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 0;
			modiPanel.AddSubItem(nameSortPanel);
			ActionSolvoNiaEntry pnrSortPanel = new ActionSolvoNiaEntry("sortieren nach Personalnummer", 2, new EventHandler(toolStripMenuItemSortBySalarayNumberNoSave_Click), 1);
			pnrSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 1;
			modiPanel.AddSubItem(pnrSortPanel);
			ActionSolvoNiaEntry arteitnehmerListPanel = new ActionSolvoNiaEntry("sortieren nach Personal-Art / Name", 3, new EventHandler(toolStripMenuItemSortByEmployeeTypeNoSave_Click), 1);
			arteitnehmerListPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 4;
			modiPanel.AddSubItem(arteitnehmerListPanel);
			ActionSolvoNiaEntry aartpnrListPanel = new ActionSolvoNiaEntry("sortieren nach Personal-Art / Personalnummer", 4, new EventHandler(toolStripMenuItemSortByEmployeeTypeSalaryNumberNoSave_Click), 1);
			aartpnrListPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 5;
			modiPanel.AddSubItem(aartpnrListPanel);
			ActionSolvoNiaEntry abtNameListPanel = new ActionSolvoNiaEntry("sortieren nach Abteilung / Name", 5, new EventHandler(toolStripMenuItemSortByDepartmentNoSave_Click), 1);
			abtNameListPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 2;
			modiPanel.AddSubItem(abtNameListPanel);
			ActionSolvoNiaEntry abtPnrListPanel = new ActionSolvoNiaEntry("sortieren nach Abteilung / Personalnummer", 6, new EventHandler(toolStripMenuItemSortByDepartmentSalaryNumberNoSave_Click), 1);
			abtPnrListPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 3;
			modiPanel.AddSubItem(abtPnrListPanel);

			// The "Filtern" entry and its "Filter einstellen" child are wired to the same handler.
			ActionSolvoNiaEntry statPanel = new ActionSolvoNiaEntry("Filtern", 2, new EventHandler(toolStripButtonFilterNoSave_Click));
			ActionSolvoNiaEntry filtPanel = new ActionSolvoNiaEntry("Filter einstellen", 1, new EventHandler(toolStripButtonFilterNoSave_Click));
			statPanel.AddSubItem(filtPanel);
			ActionSolvoNiaEntry nioActivePanel = new ActionSolvoNiaEntry("Status \"nicht abrechnen\" ausblenden", 2, new EventHandler(toolStripMenuItemSortByNotAktivNoSave_Click));
			nioActivePanel.Checked = Lohn24.UserOptions.AttendanceFilteredNotAktive;
			statPanel.AddSubItem(nioActivePanel);

			editPanel.AddSubItem(modiPanel);
			editPanel.AddSubItem(statPanel);
			#endregion

			ActionSolvoNiaEntry prinPanel = new ActionSolvoNiaEntry("Druckvorschau", 5, new EventHandler(PrintAttendanceTime));

			ActionSolvoNiaEntry expoPanel = new ActionSolvoNiaEntry("Exportieren", 6);
			// Month and year export are both wired to the same `ExportAttendanceTime` handler.
			ActionSolvoNiaEntry monExpPanel = new ActionSolvoNiaEntry("Aktueller Monat", 1, new EventHandler(ExportAttendanceTime));
			ActionSolvoNiaEntry yeaExpPanel = new ActionSolvoNiaEntry("Aktuelles Jahr", 2, new EventHandler(ExportAttendanceTime));
			expoPanel.AddSubItem(monExpPanel);
			expoPanel.AddSubItem(yeaExpPanel);

			// The two conditions are complements, so exactly one branch runs. The cell panel is
			// built when cells are selected and no employee panel was requested. Otherwise the
			// employee panel is built, but only if there is a right-clicked employee or a
			// selection.
			bool cellSelected = this.CellsAreSelected();
			if (!this.CreateEmplNotCellPanel && cellSelected)
			{
				CreateCellPanel(aktionPane, ausPanel, scanPanel, erinPanel,  infoPanel);
			}

			if (this.CreateEmplNotCellPanel || !cellSelected)
			{
				if (m_RightClickedOnEmployee != null || this.SelectedEmployees.Count > 0)
				{
					CreateEmpPanel(aktionPane, infoPanel, ausPanel);
				}
			}
			// In month mode, the scan stops at the first current employee with attendance time on
			// `Date`. If none has any, one "alle AN" entry is offered. Otherwise a "restliche AN"
			// entry and a remove-all entry are offered. Both bulk-add entries share
			// `menuItemBulkAttendanceAllAN`.
			if (this.DateMode == DateModes.Month)
			{
				bool hasAttendance = false;
				foreach(var emp in CurrentEmployees)
				{
					if(emp.GetAttendanceTimeForDay(this.Date).Count > 0)
					{
						hasAttendance = true;
					}
					if (hasAttendance)
					{
						break;
					}
				}
				
				
				if(!hasAttendance)
				{
					aktionPane.AddSubItem(new ActionSolvoNiaEntry("Sammeleintrag Anwesenheit alle AN", -1, new EventHandler(menuItemBulkAttendanceAllAN), -1));
				}
				else
				{
					aktionPane.AddSubItem(new ActionSolvoNiaEntry("Sammeleintrag Anwesenheit restliche AN", -1, new EventHandler(menuItemBulkAttendanceAllAN), -1));
					aktionPane.AddSubItem(new ActionSolvoNiaEntry("Anwesenheitseinträge alle entfernen", -1, new EventHandler(menuItemBulkRemoveAttendanceAllAN), -1));
				}
			}
			// Positions are derived from `DropDownItems.Count + 1`, so these entries follow
			// whatever the cell or employee panel already added. Example: with one item already
			// present, they get positions 2, 3 and 4.
			if(Lohn24.Instance.CurrentUser.RightCreateUser)
			{
				ausPanel.AddSubItem(new ActionSolvoNiaEntry("Status Kontrollversand", ausPanel.DropDownItems.Count + 1, new EventHandler(menuItemKontrollversandStatus)));
				ausPanel.AddSubItem(new ActionSolvoNiaEntry("Soll-Ist-Übersicht alle AN", ausPanel.DropDownItems.Count + 1, new EventHandler(PrintSollIstAllAN)));
				ausPanel.AddSubItem(new ActionSolvoNiaEntry("Geburtstagsliste erstellen", ausPanel.DropDownItems.Count + 1, new EventHandler(PrintBirthdayList)));
			}
			// The control confirmation entry needs a right-clicked employee who is minimum-wage
			// liable or paid in hours. The user must also have `RightCreateUser`, or the vacation
			// right for that employee, or be that same person. `RightCreateUser` alone does not
			// add it without a right-clicked employee.
			if(Lohn24.Instance.CurrentUser.RightCreateUser || (m_RightClickedOnEmployee != null && Lohn24.Instance.CurrentUser.HasRightVacation(m_RightClickedOnEmployee.ID))||( m_RightClickedOnEmployee != null && Lohn24.Instance.CurrentUser.IsSamePersID(m_RightClickedOnEmployee.ID)))
			{				
				if(m_RightClickedOnEmployee != null)
				{
					if (m_RightClickedOnEmployee.IsMindLohnPflichtig || m_RightClickedOnEmployee.PayedInHours)
					{
						ausPanel.AddSubItem(new ActionSolvoNiaEntry("Kontrollbestätigung", ausPanel.DropDownItems.Count + 1, new EventHandler(PrintControlZeitstatusCurrPeriode)));
					}
				}
			}
            // With `WorkplanTest` set and an employee panel requested, the three work-plan entries
            // replace the action, search and run entries. The sub-entries added to `aktionPane`
            // and `ausPanel` above are then not shown.
            if (Lohn24.WorkplanTest && CreateEmplNotCellPanel)
            {
                panelItems.Add(workPlanPane);
                panelItems.Add(workPlannPlanPanel);
                panelItems.Add(workPlannBasisTimePanel);
            }
            else
            {
                panelItems.Add(aktionPane);
			    panelItems.Add(suchePanel);

                panelItems.Add(ausPanel);
            }
			
			// These action entries are added in every case, after the branch above, and the option
			// entries follow them.
			panelItems.Add(editPanel);
			panelItems.Add(prinPanel);
			panelItems.Add(expoPanel);
			panelItems.Add(scanPanel);
			panelItems.Add(erinPanel);
			panelItems.Add(infoPanel);

			// The option entries repeat the sort and filter choices with the same mode-to-check
			// mapping. They use the handlers without the `NoSave` suffix, unlike the action
			// entries above.
			OptionSolvoNiaEntry optionSortPanel = new OptionSolvoNiaEntry("Sortieren", 1);
			OptionSolvoNiaEntry optionFilterPanel = new OptionSolvoNiaEntry("Filtern", 2);
			OptionSolvoNiaEntry epoSetPanel = new OptionSolvoNiaEntry("Einstellungen", 3, new EventHandler(OpenSettingsDialog));
			OptionSolvoNiaEntry epoNameSortPanel = new OptionSolvoNiaEntry("sortieren nach Name", 1, new EventHandler(toolStripMenuItemSortByName_Click), 1);
			epoNameSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 0;
			optionSortPanel.AddSubItem(epoNameSortPanel);
			OptionSolvoNiaEntry epoPnrSortPanel = new OptionSolvoNiaEntry("sortieren nach Personalnummer", 2, new EventHandler(toolStripMenuItemSortBySalarayNumber_Click),1);
			epoPnrSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 1;
			optionSortPanel.AddSubItem(epoPnrSortPanel);
			OptionSolvoNiaEntry epoArtNameSortPanel = new OptionSolvoNiaEntry("sortieren nach Personal-Art / Name", 3, new EventHandler(toolStripMenuItemSortByEmployeeType_Click), 1);
			epoArtNameSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 4;
			optionSortPanel.AddSubItem(epoArtNameSortPanel);
			OptionSolvoNiaEntry epoArtPnrSortPanel = new OptionSolvoNiaEntry("sortieren nach Personal-Art / Personalnummer", 4, new EventHandler(toolStripMenuItemSortByEmployeeTypeSalaryNumber_Click), 1);
			epoArtPnrSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 5;
			optionSortPanel.AddSubItem(epoArtPnrSortPanel);
			OptionSolvoNiaEntry epoDeptNameSortPanel = new OptionSolvoNiaEntry("sortieren nach Abteilung / Name", 5, new EventHandler(toolStripMenuItemSortByDepartment_Click), 1);
			epoDeptNameSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 2;
			optionSortPanel.AddSubItem(epoDeptNameSortPanel);
			OptionSolvoNiaEntry epoDeptPnrSortPanel = new OptionSolvoNiaEntry("sortieren nach Abteilung / Personalnummer", 6, new EventHandler(toolStripMenuItemSortByDepartmentSalaryNumber_Click),1);
			epoDeptPnrSortPanel.Checked = Lohn24.UserOptions.LastUsedAttendanceSortingMode == 3;
			optionSortPanel.AddSubItem(epoDeptPnrSortPanel);
			
			OptionSolvoNiaEntry filterSetPanel = new OptionSolvoNiaEntry("Filter einstellen", 1, new EventHandler(toolStripButtonFilter_Click));
			optionFilterPanel.AddSubItem(filterSetPanel);
			OptionSolvoNiaEntry optionNotActivePanel = new OptionSolvoNiaEntry("Status \"nicht abrechnen\" ausblenden", 2, new EventHandler(toolStripMenuItemSortByNotAktiv_Click));
			optionNotActivePanel.Checked = Lohn24.UserOptions.AttendanceFilteredNotAktive;
			optionFilterPanel.AddSubItem(optionNotActivePanel);

			panelItems.Add(optionSortPanel);
			panelItems.Add(optionFilterPanel);
			panelItems.Add(epoSetPanel);

			// The employee-panel request is cleared here, so the next build falls back to the
			// cell-based choice unless the flag is set again.
			this.CreateEmplNotCellPanel = false;
			return panelItems;
		}
		/// <summary>
		/// Clears the shared right-clicked employee. `CreatePanelMenu`, `CreateEmpPanel` and
		/// `panelInternalContact` all read this field.
		/// </summary>
		public void ResetRightClickedEmployee()
		{
			m_RightClickedOnEmployee = null;
		}
		/// <summary>
		/// Used as the handler for the phone entry, which only displays the number.
		/// </summary>
		private void menuItemDoNothing(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// bereitet panle vor für interne Visitenkarte
		/// </summary>
		/// <param name="schnellEintrag"></param>
		/// <returns>false wenn keine Kontaktdatn vorhanden</returns>
		private bool panelInternalContact(ActionSolvoNiaEntry schnellEintrag)
		{
			// Reads `m_RightClickedOnEmployee` without a null check. `CreateEmpPanel` calls this
			// only when `empCount` is 1, after it has set or checked that field.
			Employee empl = m_RightClickedOnEmployee;

			string tmail = empl.BusinessEMail;
			// False is returned only when both the business e-mail and the business phone are
			// empty. If either one is present, both entries are added, including an empty one.
			if (string.IsNullOrEmpty(tmail) && string.IsNullOrEmpty(empl.Business1Phone))
			{
				return false;
			}
			else
			{
				schnellEintrag.AddSubItem(new ActionSolvoNiaEntry("Tel. Firma:   " + empl.Business1Phone, 1, new EventHandler(menuItemDoNothing)));
				schnellEintrag.AddSubItem(new ActionSolvoNiaEntry("E-Mail Firma:   " + tmail, 2, new EventHandler(menuItemSendMail_Click)));
			}
			return true;
		}

		/// <summary>
		/// bereitet Panel vor für ausgewählte Mitarbeiter aus attendance
		/// </summary>
		/// <param name="zeitEintrag"></param>
		void CreateEmpPanel(ActionSolvoNiaEntry zeitEintrag, ActionSolvoNiaEntry schnellEintrag,ActionSolvoNiaEntry ausführEintrag)
		{
			// Starts from the number of selected employees; the linked-user branch below may
			// change it.
			int empCount = this.SelectedEmployees.Count;
            
            // Special tratement for users linked to an employee
            if (string.IsNullOrEmpty(Lohn24.Instance.CurrentUser.Login) && Lohn24.Instance.CurrentUser.PersonID != null)
            {
                empCount = 0;
                foreach (Employee employee in this.CurrentEmployees)
                {
                    if (employee.ID == Lohn24.Instance.CurrentUser.PersonID.Value)
                    {
                        m_RightClickedOnEmployee = employee;
                        break;
                    }
                }
            }         

			if (empCount == 1)
			{
				// With exactly one selected employee, that employee replaces any earlier
				// right-clicked employee.
				m_RightClickedOnEmployee = this.SelectedEmployees[0];
			}
			//da nur ausgewählte Mitarbeiter in this.SelectedEmployees sind, führt ein Klick in eine Zeile zu unterschiedlichem Filtern
			//der Mitarbeiter. Es wird also ein Mitarbeiter für die Zeiteintragung vorselektiert, da sind keine expliziten Markierungen nötig
            //Special treatment for users linked to an employee        
            
			if (empCount == 0 && this.SelectedEmployees.Count == 1 && m_RightClickedOnEmployee != null && m_RightClickedOnEmployee.ID == this.SelectedEmployees[0].ID)
			{
				empCount = 1;
			}
			// By default the absence entry has no handler. It receives `menuItemAddAbsence_Click`
			// only outside month mode, for a right-clicked employee whose details the user may
			// view and whose category is neither `NotActive` nor `NoSalary`.
			ActionSolvoNiaEntry addPanel = new ActionSolvoNiaEntry("Abwesenheit eintragen", 1);
			if (this.DateMode != DateModes.Month && m_RightClickedOnEmployee != null && Lohn24.Instance.CurrentUser.HasRightViewEmployeeDetails(m_RightClickedOnEmployee.ID) && m_RightClickedOnEmployee.TypeCategory != Employee.EmployeeTypeCategory.NotActive && m_RightClickedOnEmployee.TypeCategory != Employee.EmployeeTypeCategory.NoSalary)
			{
				addPanel = new ActionSolvoNiaEntry("Abwesenheit eintragen", 1, new EventHandler(menuItemAddAbsence_Click));
			}

			// All four month-mode bulk entries are always added, but each gets a null handler
			// unless its rule below holds.
			if (empCount > 0  && this.DateMode == DateModes.Month)
			{
				bool areSavedFirms = false;
				foreach(Employee emp in this.SelectedEmployees)
				{
					if(!string.IsNullOrEmpty(emp.Department))
					{
						areSavedFirms = true;
						break;
					}
				}

				// Several selected employees require `RightCreateUser`. A single selected employee
				// requires the view-details right for that employee. Vacation entries also exclude
				// a single free employee, and department entries need at least one selected
				// employee with a department.
				bool hasCreateRight = true;
				bool isFreeEmployee = false;
				if (this.SelectedEmployees.Count > 1 && !Lohn24.Instance.CurrentUser.RightCreateUser)
				{
					hasCreateRight = false;
				}
				if (this.SelectedEmployees.Count == 1 && !Lohn24.Instance.CurrentUser.HasRightViewEmployeeDetails(this.SelectedEmployees[0].ID))
				{
					hasCreateRight = false;
				}
				if (this.SelectedEmployees.Count == 1)
				{
					isFreeEmployee = this.SelectedEmployees[0].IsFreeEmployee;
				}
				EventHandler attendanceAN = null;
				if (hasCreateRight)
				{
					attendanceAN = new EventHandler(menuItemBulkAttendanceAN);
				}
				EventHandler attendanceDep = null;
				if (hasCreateRight && areSavedFirms)
				{
					attendanceDep = new EventHandler(menuItemBulkAttendanceDepartment);
				}
				EventHandler holidayAN = null;
				if (hasCreateRight && !isFreeEmployee)
				{
					holidayAN = new EventHandler(menuItemBulkVacationAN);
				}
				EventHandler holidayDep = null;
				if (hasCreateRight && !isFreeEmployee && areSavedFirms)
				{
					holidayDep = new EventHandler(menuItemBulkVacationDepartment);
				}

				zeitEintrag.AddSubItem(new ActionSolvoNiaEntry("Zeiteintrag für markierte AN",
					1, attendanceAN));
				zeitEintrag.AddSubItem(new ActionSolvoNiaEntry("Zeiteintrag für markierte Abteilung",
					2, attendanceDep));
				zeitEintrag.AddSubItem(new ActionSolvoNiaEntry("Urlaubseintrag für markierte AN",
					3, holidayAN));
				zeitEintrag.AddSubItem(new ActionSolvoNiaEntry("Urlaubseintrag für markierte Abteilung",
					4, holidayDep));
			}

			// The rest of this method applies only when exactly one employee counts as selected.
			if (empCount == 1)
			{
				if (this.DateMode != DateModes.Month)
				{
					zeitEintrag.AddSubItem(addPanel);
				}
				if (this.DateMode == DateModes.Month)
				{
					zeitEintrag.AddSubItem(new ActionSolvoNiaEntry("Sammeleintrag Anwesenheit alle AN", -1, new EventHandler(menuItemAddMonthAttendance_Click), -1));
				}
				// Positioned after the run entries already present; `CreatePanelMenu` adds its own
				// run entries after this method returns.
				ActionSolvoNiaEntry ausFuEintrag = new ActionSolvoNiaEntry("E-Mail senden", ausführEintrag.DropDownItems.Count + 1, new EventHandler(menuItemSendMail_Click), -1);
				ausführEintrag.AddSubItem(ausFuEintrag);


				EventHandler contactdataclick = null;
				EventHandler vacationOverviewClick = null;
				// With the view-details right, the info and vacation overview entries get
				// handlers. Without it, an available business card is the only quick-info content
				// and the method returns early. Otherwise the entries below are added with null
				// handlers.
				if (Lohn24.Instance.CurrentUser.HasRightViewEmployeeDetails(m_RightClickedOnEmployee.ID))
				{
					contactdataclick = new EventHandler(menuItemShowContactData_Click);
					vacationOverviewClick = new EventHandler(toolStripMenuItemVacationOverview_Click);
				}
				else if (panelInternalContact(schnellEintrag))
				{
					return;//ohne Recht und mit Visitenkarte wird nur die Visitenkarte angezeigt
				}
				schnellEintrag.AddSubItem(new ActionSolvoNiaEntry("Info zum Arbeitnehmer", 1, contactdataclick));


				// The time-status entry gets period and year sub-entries only when the info entry
				// has a handler. Positions 1, 2 and 4 are used, and 3 is left free.
				if (contactdataclick == null)
				{
					schnellEintrag.AddSubItem(new ActionSolvoNiaEntry("AN Zeitstatus", 2));
				}
				else
				{
					ActionSolvoNiaEntry zeitstausEintrag = new ActionSolvoNiaEntry("AN Zeitstatus (Uraub, Krank)", 2);
					zeitstausEintrag.AddSubItem(new ActionSolvoNiaEntry("nur Periode", 1, new EventHandler(PrintInstantZeitstatusPeriode)));
					zeitstausEintrag.AddSubItem(new ActionSolvoNiaEntry("ganzes Jahr", 2, new EventHandler(PrintInstantZeitstatusJahr)));
					schnellEintrag.AddSubItem(zeitstausEintrag);
				}
				schnellEintrag.AddSubItem(new ActionSolvoNiaEntry("Urlaubsübersicht", 4, vacationOverviewClick));
			}
		}

		#endregion
	}
#pragma warning restore CS1591
}
