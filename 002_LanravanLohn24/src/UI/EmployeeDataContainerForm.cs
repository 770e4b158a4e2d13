/*
 * Hosts one employee-data form at a time in the lower cell of tableData, below a header showing
 * the selected employee's name, or shows an info text when no form is hosted. Both public ShowForm
 * overloads lead into the private ShowForm. It asks the current form whether it may close, swaps
 * it out, builds a new form from the data type, wires its save and status-text events, and records
 * the year and month it was shown for. CanClose uses that recorded period, and Cancel drops the
 * current view and returns to the no-employee state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.UI.Edit;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;

namespace Lanravan.Lohn24.UI
{
	public partial class EmployeeDataContainerForm : ContentForm
	{
		#region Properties

		/// <summary>
		/// The hosted form, or null while labelInfo is shown instead; while hosted it is also kept
		/// in m_ChildForms.
		/// </summary>
		private ContentForm m_CurrentForm;
		private Employee m_Employee;
		/// <summary>
		/// Copied onto each new edit or note form as its save and scan flags when that form is
		/// shown.
		/// </summary>
		public bool DisableSaveButtonForSolvoNia = false;

		#endregion

		#region Methods

		public EmployeeDataContainerForm()
		{
			// This call is required by the Windows Form Designer.
			this.InitializeComponent();
		}

		#region Cancel
		/// <summary>
		/// Passes the field by ref so the helper can update it, then the null-employee path resets
		/// the header and info text.
		/// </summary>
		public void Cancel()
		{
			// cancel form if in change mode
			if (m_CurrentForm != null)
			{
				RemoveViewFromTableLayout(this.tableData, ref m_CurrentForm);
			}
			ShowForm((Employee)null, EmployeeDataType.None);
		}
		#endregion

		#region ShowForm
		/// <summary>
		/// The data type is derived from the change's type, and the change itself is passed on so
		/// that a note or salary form can reopen it.
		/// </summary>
		public void ShowForm(Change change)
		{
			this.ShowForm(change.Employee, EmployeeDataTypeHelper.GetCorrespondingDataType(change.Type), change);
		}

		/// <summary>
		/// Opens a form for new data, with no existing change.
		/// </summary>
		public void ShowForm(Employee employee, EmployeeDataType type)
		{
			ShowForm(employee, type, null);
		}
		/// <summary>
		/// Both stay -1 until the first ShowForm call reaches its end.
		/// </summary>
		private int m_CurrentlyShowingMonth = -1;
		private int m_CurrentlyShowingYear = -1;
		/// <summary>
		/// Layout is suspended for the whole swap, and every early return resumes it first so the
		/// table is not left suspended.
		/// </summary>
		private void ShowForm(Employee employee, EmployeeDataType type, Change change)
		{
			this.tableData.SuspendLayout();

			ResetPanelEvents();

			if (m_CurrentForm != null)
			{
				// If the hosted form refuses to close, nothing changes: header, employee and form
				// all stay as they were.
				if (!CanClose())
				{
					this.tableData.ResumeLayout();
					return;
				}
			}

			// Set before the null check so that a null employee shows the no-employee text in the
			// header.
			this.blockHeaderData.Text = (employee == null ? Properties.Resources.IDS_NO_EMPLOYEE_SELECTED : employee.LongName);
			m_Employee = employee;

			if (m_CurrentForm != null)
			{
				// The old form leaves the table, is closed and is dropped from m_ChildForms before
				// any new form is built.
				this.tableData.Controls.Remove(m_CurrentForm);
				m_CurrentForm.Close();
				m_ChildForms.Remove(m_CurrentForm);
			}

			// With no employee no form is built, whatever type was asked for.
			if (m_Employee == null)
			{
				m_CurrentForm = null;
				this.labelInfo.Text = Properties.Resources.IDS_SELECT_EMPLOYEE_TO_EDIT;
				this.labelInfo.Visible = true;
				this.tableData.ResumeLayout();
				return;
			}

			// A change that is no longer new can only be reopened if it is a
			// SalaryChange that still reports itself editable. Every other case shows the
			// cannot-edit text and hosts no form.
			if (change != null
				&&
				change.Status != ChangeStatus.New
			)
			{
				if (!(change is SalaryChange) ||
						!((SalaryChange)change).IsEditable()
					)
				{
					m_CurrentForm = null;
					this.labelInfo.Text = Properties.Resources.IDS_CANT_EDIT_SEND_CHANGE;
					this.labelInfo.Visible = true;
					this.tableData.ResumeLayout();
					return;
				}
			}

			// Only Note and EditPayment use the change; every other type builds a fresh form for
			// the employee. Default covers None and any type not listed, showing the
			// select-employee text.
			switch (type)
			{
				case EmployeeDataType.Note:
					if (change == null)
					{
						m_CurrentForm = new ShortNoteForm(m_Employee, true);
					}
					else
					{
						// The change is cast directly, so for a Note it must be a ShortNoteChange.
						m_CurrentForm = new ShortNoteForm(m_Employee, true, (ShortNoteChange)change);
					}
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditAddress:
					m_CurrentForm = new EditAddressForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditContactData:
					m_CurrentForm = new EditContactDataForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditNationality:
					m_CurrentForm = new EditNationalityForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditFamilyStatus:
					m_CurrentForm = new EditFamilyStatusForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditTimesAbsent:
					m_CurrentForm = new EditTimesAbsentForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditEnterLeave:
					m_CurrentForm = new EditEnterLeaveForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditBusinessRelevantData:
					m_CurrentForm = new EditBusinessRelevantDataForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditKSKT:
					m_CurrentForm = new EditKSKTForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditClassOfRisk:
                        m_CurrentForm = new EditClassOfRiskForm(m_Employee);
                        this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditTaxCard:
					m_CurrentForm = new EditTaxCardForm(m_Employee);
					labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditChangeHealthInsurance:
					m_CurrentForm = new EditHealthInsuranceForm((m_Employee));
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditMultipleEmployments:
					m_CurrentForm = new EditMultipleEmploymentsForm((m_Employee));
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditPrivateInsuranceBonus:
					m_CurrentForm = new EditPrivateInsuranceBonusForm((m_Employee));
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditChildrenInfo:
					m_CurrentForm = new EditChildrenInfoForm((m_Employee));
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditPaymentData:
					m_CurrentForm = new EditPaymentDataForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditSalaryPaymentText:
					m_CurrentForm = new EditSalaryPaymentTextForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditWorktime:
					m_CurrentForm = new EditWorktimeEditForm(m_Employee);
					labelInfo.Visible = false;
					break;
				case EmployeeDataType.EditPayment:
					if (change != null)
					{
						// make sure change is salary change
						if (Util.Assert(change is SalaryChange))
						{
							change = null;
						}
					}
					// Casting a null change yields null, so EditSalaryForm receives null when no
					// change applies.
					m_CurrentForm = new EditSalaryForm(m_Employee, (SalaryChange)change);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.Address:
					m_CurrentForm = new AddressForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				case EmployeeDataType.BusinessRelevanat:
					m_CurrentForm = new BusinessRelevantForm(m_Employee);
					this.labelInfo.Visible = false;
					break;
				default:
					m_CurrentForm = null;
					this.labelInfo.Text = Properties.Resources.IDS_SELECT_EMPLOYEE_TO_EDIT;
					this.labelInfo.Visible = true;
					break;
			}
			if (m_CurrentForm != null)
			{
				// Only EditDataEditForm instances report saved changes back to this container.
				if (m_CurrentForm is EditDataEditForm)
				{
					((EditDataEditForm)m_CurrentForm).ChangeSaved += CurrentForm_ChangeSaved;
				}

				// TopLevel must be false before the form is added to the table, since a top-level
				// form cannot be a child control. Dock Fill then sizes it to the cell; it starts at
				// the table's size, as Mono's scrolling fields fail at a zero size.
				m_CurrentForm.Size = tableData.ClientSize;
				m_CurrentForm.Margin = new Padding(0);
				m_CurrentForm.Dock = DockStyle.Fill;
				m_CurrentForm.TopLevel = false;
				// Status texts from the child are forwarded onto this form's own status stack.
				m_CurrentForm.PushStatusTextEvent += new PushStatusTextEventHandler(OnChildPushStatusText);
				m_CurrentForm.PopStatusTextEvent += new PopStatusTextEventHandler(OnChildPopStatusText);
				m_CurrentForm.AutoScroll = true;
				// Row 2 is the Percent row that fills the remaining height; row 1 has an absolute
				// height of 0.
				tableData.Controls.Add(m_CurrentForm, 0, 2);
				// First in the table, so that the cell is the form's and not the hidden labelInfo's
				// (Mono's table gives hidden controls their cells too).
				tableData.Controls.SetChildIndex(m_CurrentForm, 0);
				// Kept in m_ChildForms until a later ShowForm removes it.
				m_ChildForms.Add(m_CurrentForm);
				m_CurrentForm.Show();

				// The flags are copied from DisableSaveButtonForSolvoNia on each new form.
				// Changing that field later only affects the next form shown.
				if (m_CurrentForm is EditDataEditForm ||
					 m_CurrentForm is ShortNoteForm
					)
				{
					// Both branches set both flags, so a new form always mirrors the field's
					// current value, true or false.
					if (this.DisableSaveButtonForSolvoNia)
					{
						if (m_CurrentForm is EditDataEditForm)
						{
							EditDataEditForm showForm = (EditDataEditForm)m_CurrentForm;
							showForm.DisableSaveForSolvoNia = true;
							showForm.DisableScanForSolvoNia = true;
						}
						else if (m_CurrentForm is ShortNoteForm)
						{
							ShortNoteForm showForm = (ShortNoteForm)m_CurrentForm;
							showForm.DisableSaveForSolvoNia = true;
							showForm.DisableScanForSolvoNia = true;
						}
					}
					else
					{
						if (m_CurrentForm is EditDataEditForm)
						{
							EditDataEditForm showForm = (EditDataEditForm)m_CurrentForm;
							showForm.DisableSaveForSolvoNia = false;
							showForm.DisableScanForSolvoNia = false;
						}
						else if (m_CurrentForm is ShortNoteForm)
						{
							ShortNoteForm showForm = (ShortNoteForm)m_CurrentForm;
							showForm.DisableSaveForSolvoNia = false;
							showForm.DisableScanForSolvoNia = false;
						}
					}
				}
			}

			this.tableData.ResumeLayout();
			this.tableData.Refresh();

			// Recorded after the form is shown, so CanClose can tell whether the period has moved
			// on since.
			this.m_CurrentlyShowingYear = Lohn24.Instance.CurrentYear;
			this.m_CurrentlyShowingMonth = Lohn24.Instance.CurrentMonth;
		}

		public event EventHandler ChangeSaved;

		/// <summary>
		/// Raised by the hosted EditDataEditForm after a save, then passed on to this form's own
		/// listeners.
		/// </summary>
		private void CurrentForm_ChangeSaved(object sender, System.EventArgs e)
		{
			// The header shows the employee's current values, the saved change's included.
			this.blockHeaderData.Text = m_Employee.LongName;
			if (this.ChangeSaved != null)
			{
				// Set only when a listener exists, just before the event is raised.
				ignoreSolvoNiaReset = true;
				this.ChangeSaved(this, System.EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// With no hosted form the answer is true. If the current year or month differs from the
		/// one recorded when the form was shown, for example shown in month 3 and now month 4, it
		/// returns true without asking the form. Otherwise the hosted form decides.
		/// </summary>
		public override bool CanClose()
		{
			if (m_CurrentForm == null)
			{
				return true;
			}
			
			if (m_CurrentlyShowingYear != Lohn24.Instance.CurrentYear || m_CurrentlyShowingMonth != Lohn24.Instance.CurrentMonth)
			{
				return true;
			}

			return m_CurrentForm.CanClose();
		}
		#region On Child Events
		/// <summary>
		/// Forwards the child's text unchanged to the inherited status-text push.
		/// </summary>
		private void OnChildPushStatusText(object sender, EventArgs<string> e)
		{
			PushStatusText(e.Value);
		}

		/// <summary>
		/// Removes the status text the child pushed last.
		/// </summary>
		private void OnChildPopStatusText(object sender, System.EventArgs e)
		{
			PopStatusText();
		}
		#endregion
		#endregion
	}
}
