using System;
using Lanravan.Lohn24.Changes;

namespace Lanravan.Lohn24.UI.Edit
{
	/// <summary>
	/// The Edit section's pages and the calls that open them (MainForm.OpenEditEmployee,
	/// OpenEditNewEmployee). Sub-pages: 0 employee data, 1 bulk entry, 2 new employee, 3 company
	/// data and bank accounts, 4 short notes.
	/// </summary>
	public partial class EditMainForm
	{
		/// <summary>
		/// Raised by the SolvoNia's final button for the hosted form that left its save to it.
		/// </summary>
		public event EventHandler SaveChangeSolvoNia;

		public event EventHandler ScanChangeSolvoNia;

		public event EventHandler ImportChangeSolvoNia;

		public event EventHandler ShowChangeSolvoNia;

		/// <summary>
		/// The page shown for a sub-page number, null for an unknown one.
		/// </summary>
		internal static ContentForm CreatePage(char subMenuNr)
		{
			switch (subMenuNr)
			{
				case '\x0000': return new EditEmployeeForm();
				case '\x0001': return new BulkEditForm();
				case '\x0002': return new NewEmployeeForm();
				case '\x0003': return new CompanyDataForm();
				case '\x0004': return new EditShortNoteForm();
				default: return null;
			}
		}

		/// <summary>
		/// The shown page of the given kind, null when another page is shown.
		/// </summary>
		private T FindPage<T>() where T : ContentForm
		{
			foreach (ContentForm form in m_ChildForms)
			{
				if (form is T)
				{
					return (T)form;
				}
			}
			return null;
		}

		public void OpenEditEmployee(Employee employee, EmployeeDataType type, int year, int month)
		{
			EditEmployeeForm page = FindPage<EditEmployeeForm>();
			if (page != null)
			{
				page.OpenEmployee(employee, type, year, month);
			}
		}

		public void OpenEditEmployee(Change change)
		{
			EditEmployeeForm page = FindPage<EditEmployeeForm>();
			if (page != null)
			{
				page.OpenChange(change);
			}
		}

		public void OpenEditNewEmployee(Change change)
		{
			NewEmployeeForm page = FindPage<NewEmployeeForm>();
			if (page != null && change is NewEmployeeChange)
			{
				page.LoadChange((NewEmployeeChange)change);
			}
		}
	}
}
