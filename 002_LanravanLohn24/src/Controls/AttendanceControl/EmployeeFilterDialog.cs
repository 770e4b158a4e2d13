/*
 * Lets the user build a list of attendance filters (single employees, employee type categories and
 * departments) and stores it in the options of a chosen user. The constructor fills the user combo
 * and then selects its first entry. That raises SelectedIndexChanged, which runs
 * InitListsAndFilters(true): the selected user's saved filters go into the list box and the
 * remaining choices go into the filter combo. The add and remove handlers move items between these
 * two controls, and each removal rebuilds the combo from the list box. On save, or on a confirmed
 * close, the three Filtered* properties are read from the list box and written to the selected
 * user. When the all-users entry is chosen, they are also written to every login user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lanravan.Lohn24.UI;
using Lanravan.UI;

namespace Lanravan.Lohn24.Controls.AttendanceControl
{
	using EventArgs = System.EventArgs;
	public class EmployeeFilterDialog : Dialog
	{
		List<object> alreadyFiltered;
		/// <summary>
		/// Employees passed in by the caller, held by reference. InitListsAndFilters sorts this
		/// list in place by name, so the caller's list is reordered too.
		/// </summary>
		List<Employee> employeesEntered;
		/// <summary>
		/// When true, Save still changes the options objects in memory but skips every
		/// SaveUserOptions call.
		/// </summary>
		bool withoutSave;

		private System.ComponentModel.IContainer components = null;
		private Lanravan.UI.Controls.BorderColorPanel borderColorPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSave;
		private Lanravan.UI.Controls.EnterToTabComboBox comboBoxFilter;
		private System.Windows.Forms.ListBox listBoxFilter;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Label label2;
		private Lanravan.UI.Controls.EnterToTabComboBox enterComboFilterForUser;
		
		/// <summary>
		/// Each employee in the list box adds its own ID and then the chain of records that point
		/// back to it. The loop looks in employeesEntered for an employee whose PreviousID equals
		/// the last ID found, adds it and repeats until nothing matches. Example: the list box
		/// holds ID 5, and employeesEntered holds 9 with PreviousID 5 and 12 with PreviousID 9; the
		/// result is [5, 9, 12].
		/// </summary>
		public List<int> FilteredEmployees
		{
			get
			{
				List<int> ret = new List<int>();
				
				foreach( Object filterItem in listBoxFilter.Items )
				{
					if( filterItem is Employee)
					{
						ret.Add(((Employee)filterItem).ID);
                        int nextRow = ((Employee)filterItem).ID;
                            while (nextRow != -1)
                            {
                                bool was = false;
                                // Only the first match is followed in each step; the break
                                // restarts the search from the new ID.
                                foreach (Employee e2 in employeesEntered)
                                {
                                    if(e2.PreviousID == nextRow)
                                    {
                                        nextRow = e2.ID;
                                        ret.Add(e2.ID);
                                        was = true;
                                        break;
                                    }
                                }
                                if (!was)
                                {
                                    break;
                                }
                            }
                    }
				}
				
				return ret;
			}
		}
		
		/// <summary>
		/// Category items from the list box, in list-box order.
		/// </summary>
		public List<Employee.EmployeeTypeCategory> FilteredEmployeeTypes
		{
			get
			{
				List<Employee.EmployeeTypeCategory> ret = new List<Employee.EmployeeTypeCategory>();
				
				foreach( Object filterItem in listBoxFilter.Items )
					if( filterItem is Employee.EmployeeTypeCategory)
						ret.Add((Employee.EmployeeTypeCategory)filterItem);
				
				return ret;
			}
		}
		
		/// <summary>
		/// Every string item in the list box is taken as a department name.
		/// </summary>
		public List<string> FilteredDepartments
		{
			get
			{
				List<string> ret = new List<string>();
				
				foreach( Object filterItem in listBoxFilter.Items )
					if( filterItem is string)
						ret.Add((string)filterItem);
				
				return ret;
			}
		}

		/// <summary>
		/// Maps the chosen combo entry to a User. An entry without PersID, which includes the
		/// all-users entry, resolves to the current user object itself, and so does an entry
		/// carrying the current login. Otherwise it builds a new User from the first login user
		/// matching by person ID or by login and loads that user's options. Each read therefore
		/// returns a fresh object; with no match the getter falls back to the current user.
		/// </summary>
		public User CurrentSelectedUser
		{
			get
			{
				UserForFilterSave user = enterComboFilterForUser.SelectedItem as UserForFilterSave;
				if (!user.PersID.HasValue || user.UserLogin == Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Login)
				{
					return Lanravan.Lohn24.Lohn24.Instance.CurrentUser;
				}
				foreach (LoginUser lUser in Lanravan.Lohn24.Lohn24.Instance.GetLoginUsers())
				{
					if (lUser.PersonID == user.PersID || (user.UserLogin != null && lUser.Login == user.UserLogin))
                    {
						User loginUser = new User() { PersonID = lUser.PersonID, Name = lUser.Name, Login = string.Empty };
						Lanravan.Lohn24.Lohn24.Instance.LoadUserOptions(loginUser);
						return loginUser;
					}
				}
				return Lanravan.Lohn24.Lohn24.Instance.CurrentUser;
			}
		}

		/// <summary>
		/// Setting SelectedIndex to 0 at the end raises SelectedIndexChanged, which loads the
		/// filters, so all entries must be added before that line.
		/// </summary>
		public EmployeeFilterDialog(List<Employee> employees, bool noSave)
		{
			InitializeComponent();

			alreadyFiltered = new List<object>();

			withoutSave = noSave;

			employeesEntered = employees;
			
			enterComboFilterForUser.DisplayMember = "Display";
			// Index 0 is always the current user, so the dialog opens on the current user's own
			// filters.
			enterComboFilterForUser.Items.Add(new UserForFilterSave() { Name = string.Empty, PersID = null, UserLogin = Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Login });
			
			if (Lanravan.Lohn24.Lohn24.Instance.CurrentUser.RightCreateUser)
			{
				// This entry has no PersID, so CurrentSelectedUser resolves it to the current
				// user. Its Display text reads "Login Kürzel: Alle Nutzer".
				enterComboFilterForUser.Items.Add(new UserForFilterSave() { Name = string.Empty, PersID = null, UserLogin = "Alle Nutzer", alleUser = true });
			}
			
			if (Lanravan.Lohn24.Lohn24.Instance.CurrentUser.RightCreateUser)
			{
				// Person IDs already listed from UserList, so the login-user pass below does not
				// list the same person twice.
				List<int> addedID = new List<int>();
				foreach (User user in Lanravan.Lohn24.Lohn24.Instance.UserList)
				{
					if (user.Login != Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Login && user.Login != "0")
					{
						enterComboFilterForUser.Items.Add(new UserForFilterSave() { Name = user.Name, UserLogin = user.Login, PersID = user.PersonID });
						if (user.PersonID.HasValue) { addedID.Add(user.PersonID.Value); }
					}
				}

				foreach (LoginUser user in Lanravan.Lohn24.Lohn24.Instance.GetLoginUsers())
				{
					// Only login users without a login are taken in this pass; their Employee
					// record supplies the name and salary number.
					if(string.IsNullOrEmpty(user.Login))
					{
						Employee emp = Lanravan.Lohn24.Lohn24.Instance.GetEmployee(user.PersonID.Value);
						if (emp != null && !addedID.Contains(emp.ID) && !Lanravan.Lohn24.Lohn24.Instance.CurrentUser.IsSamePersID(emp.ID))
						{
							enterComboFilterForUser.Items.Add(new UserForFilterSave() { Name = emp.Name, PersID = emp.ID, UserLogin = null, SaleryID = emp.SalaryNumber });
						}						
												
					}
				}
			}
            enterComboFilterForUser.SelectedIndex = 0;
		}

		/// <summary>
		/// Marker item that the Format handler shows as a dash line; buttonAdd_Click refuses to
		/// move it.
		/// </summary>
		private class Seperator
		{
		}
		
		public class UserForFilterSave
		{
			public int? PersID;
            public string SaleryID;
			public string UserLogin;
			public string Name;
			public bool alleUser = false;

			/// <summary>
			/// Shows the login when one is present, else "[salary number] Name" when both PersID
			/// and SaleryID exist, else just the name. Example: UserLogin null, PersID 7, SaleryID
			/// "12" and Name "X" give "[12] X".
			/// </summary>
			public string Display 
			{ 
				get 
				{ 
					return ((!string.IsNullOrEmpty(UserLogin) ? "Login Kürzel: " + UserLogin : PersID.HasValue && !string.IsNullOrEmpty(SaleryID) ? "[" + SaleryID + "] " + Name : Name)).Trim();
				}
			}
		}

		/// <summary>
		/// Rebuilds the filter combo from everything not yet in the list box. With wFilter true,
		/// the list box is cleared and refilled from the selected user's saved options, and saved
		/// entries are kept out of the combo. With false, the list box stays as it is and the saved
		/// lists are ignored; this is the path taken after a removal.
		/// </summary>
		private void InitListsAndFilters(bool wFilter)
		{
			// Read before the list box is cleared. Each list may be null when nothing was saved,
			// and every check below allows for that.
			List<Employee.EmployeeTypeCategory> savedFilteredEmployeeTypes = this.CurrentSelectedUser.Options.AttendanceFilteredEmployeeTypes;
			List<string> savedFilteredDepartments = this.CurrentSelectedUser.Options.AttendanceFilteredDepartments;
			List<int> savedFilteredEmployees = this.CurrentSelectedUser.Options.AttendanceFilteredEmployees;

			if (wFilter) 
			{ 
				listBoxFilter.Items.Clear(); 
			}
			comboBoxFilter.Items.Clear();

            comboBoxFilter.BeginUpdate();
			// A category is offered unless it is already in the list box or, when the list box is
			// being refilled, in the saved list.
			if( !listBoxFilter.Items.Contains(Employee.EmployeeTypeCategory.Employed) && (!wFilter || savedFilteredEmployeeTypes == null || !savedFilteredEmployeeTypes.Contains(Employee.EmployeeTypeCategory.Employed)))
				comboBoxFilter.Items.Add(Employee.EmployeeTypeCategory.Employed);
			if( !listBoxFilter.Items.Contains(Employee.EmployeeTypeCategory.Assistend) && (!wFilter || savedFilteredEmployeeTypes == null || !savedFilteredEmployeeTypes.Contains(Employee.EmployeeTypeCategory.Assistend)))
				comboBoxFilter.Items.Add(Employee.EmployeeTypeCategory.Assistend);
			if( !listBoxFilter.Items.Contains(Employee.EmployeeTypeCategory.NotActive) && (!wFilter || savedFilteredEmployeeTypes == null || !savedFilteredEmployeeTypes.Contains(Employee.EmployeeTypeCategory.NotActive)))
				comboBoxFilter.Items.Add(Employee.EmployeeTypeCategory.NotActive);
			if( !listBoxFilter.Items.Contains(Employee.EmployeeTypeCategory.NoSalary) && (!wFilter || savedFilteredEmployeeTypes == null || !savedFilteredEmployeeTypes.Contains(Employee.EmployeeTypeCategory.NoSalary)))
				comboBoxFilter.Items.Add(Employee.EmployeeTypeCategory.NoSalary);
			
			// Separator between the categories above it and the employees below it.
			comboBoxFilter.Items.Add(new Seperator());
			
			List<string> departments = new List<string>();
			
            employeesEntered.Sort(new EmployeeNameComparer());

			foreach( Employee e in employeesEntered)
			{
                // Only employees with no PreviousEmployee are listed; later records of a chain
                // come back through FilteredEmployees. Saved employees go into the list box and
                // the rest into the combo.
                if (savedFilteredEmployees != null && e.PreviousEmployee == null  && savedFilteredEmployees.Contains(e.ID) && wFilter)
                {
                    listBoxFilter.Items.Add(e);
                }
				else if( !listBoxFilter.Items.Contains(e) && e.PreviousEmployee == null)
					comboBoxFilter.Items.Add(e);
					
				// Departments are gathered from all employees, chained records included.
				if( !departments.Contains(e.Department))
					departments.Add(e.Department);
			}
			
			// Department entries appear only when there are at least two. Each one is inserted at
			// index 0, above a second separator, so they end up in reverse order of first
			// appearance in the name-sorted list.
			if( departments.Count > 1)
			{
				comboBoxFilter.Items.Insert(0, new Seperator());
				foreach( string s in departments)
				{
					if( !listBoxFilter.Items.Contains(s) && (!wFilter || savedFilteredDepartments == null || !savedFilteredDepartments.Contains(s)))
						comboBoxFilter.Items.Insert(0, s);
				}
			}
			
			// The combo always holds at least one separator, so index 0 exists.
			comboBoxFilter.SelectedIndex = 0;
            comboBoxFilter.EndUpdate();

			// Saved categories and departments are added only after the combo is built; the checks
			// above have already left them out of the combo.
			if( savedFilteredEmployeeTypes != null && wFilter)
				foreach( Employee.EmployeeTypeCategory s in savedFilteredEmployeeTypes)
					listBoxFilter.Items.Add(s);
			
			if( savedFilteredDepartments != null && wFilter )
				foreach( string s in savedFilteredDepartments)
					listBoxFilter.Items.Add(s);
		}
		
		/// <summary>
		/// Moves the chosen combo item into the list box and selects the combo's first entry.
		/// Separators and items already in the list box are ignored.
		/// </summary>
		void buttonAdd_Click(object sender, EventArgs e)
		{
			if( comboBoxFilter.SelectedIndex == -1 || comboBoxFilter.SelectedItem is Seperator)
				return;
			
			if( !listBoxFilter.Items.Contains(comboBoxFilter.SelectedItem))
			{
				listBoxFilter.Items.Add(comboBoxFilter.SelectedItem);
				comboBoxFilter.Items.Remove(comboBoxFilter.SelectedItem);
				comboBoxFilter.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Removes the selected filter and rebuilds the combo with wFilter false. The item is
		/// offered again, and the other unsaved filters stay in the list box.
		/// </summary>
		void buttonRemove_Click(object sender, EventArgs e)
		{
			if( listBoxFilter.SelectedIndex == -1)
				return;
			
			listBoxFilter.Items.RemoveAt(listBoxFilter.SelectedIndex);
			
			InitListsAndFilters(false);
		}
		
		/// <summary>
		/// Format handler shared by the combo and the list box. A category shows its localized
		/// name, looked up under "EmployeeTypeCategory" plus the enum name. Any item that is not an
		/// Employee, a separator or a category is shown as a department.
		/// </summary>
		void comboBoxFilter_Format(object sender, ListControlConvertEventArgs e)
		{
			if( e.DesiredType != typeof(string) || e.ListItem == null)
				return;
			
			if( e.ListItem is Employee)
				e.Value = e.ListItem;
			else if( e.ListItem is Seperator)
				e.Value = "----------";
			else if( e.ListItem is Employee.EmployeeTypeCategory)
				e.Value = "(Alle vom Typ: \"" + Lanravan.Lohn24.Lohn24.ResManager.GetString("EmployeeTypeCategory" + ((Employee.EmployeeTypeCategory)e.ListItem).ToString()) + "\")";
			else
				e.Value = "(Alle aus Abteilung: \"" + e.ListItem.ToString() + "\")";
		}
		
		/// <summary>
		/// A double-click removes the filter the same way buttonRemove_Click does.
		/// </summary>
		void listBoxFilter_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if( listBoxFilter.SelectedItem != null)
			{
				listBoxFilter.Items.RemoveAt(listBoxFilter.SelectedIndex);
				InitListsAndFilters(false);
			}
		}

		/// <summary>
		/// Reads the three lists from the list box again for each target. With the all-users entry,
		/// every login user gets a new User with loaded options and the filters. The current user
		/// is then handled as well, because that entry resolves to it. The reference comparison
		/// picks the current user's own object, which is saved with the parameterless
		/// SaveUserOptions. For anyone else, a freshly loaded User is changed and saved.
		/// DialogResult is set to OK in every case.
		/// </summary>
		private void Save()
		{
			if (((UserForFilterSave)enterComboFilterForUser.SelectedItem).alleUser)
			{
				foreach (LoginUser user in Lanravan.Lohn24.Lohn24.Instance.GetLoginUsers())
				{
					User localLogin = new User() { PersonID = user.PersonID, Name = user.Name, Login = string.Empty };
					Lanravan.Lohn24.Lohn24.Instance.LoadUserOptions(localLogin);
					localLogin.Options.AttendanceFilteredEmployees = this.FilteredEmployees;
					localLogin.Options.AttendanceFilteredEmployeeTypes = this.FilteredEmployeeTypes;
					localLogin.Options.AttendanceFilteredDepartments = this.FilteredDepartments;
					if (!withoutSave)
					{
						Lanravan.Lohn24.Lohn24.Instance.SaveUserOptions(localLogin);
					}
				}
			}
			if (CurrentSelectedUser == Lanravan.Lohn24.Lohn24.Instance.CurrentUser)
			{
				Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Options.AttendanceFilteredEmployees = this.FilteredEmployees;
				Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Options.AttendanceFilteredEmployeeTypes = this.FilteredEmployeeTypes;
				Lanravan.Lohn24.Lohn24.Instance.CurrentUser.Options.AttendanceFilteredDepartments = this.FilteredDepartments;
				if (!withoutSave)
				{
					Lanravan.Lohn24.Lohn24.Instance.SaveUserOptions();
				}
			}
			else
			{
				// Another read gives a new object, and this object is the one changed and saved.
				User selectedUser = CurrentSelectedUser;
				selectedUser.Options.AttendanceFilteredEmployees = this.FilteredEmployees;
				selectedUser.Options.AttendanceFilteredEmployeeTypes = this.FilteredEmployeeTypes;
				selectedUser.Options.AttendanceFilteredDepartments = this.FilteredDepartments;
				if (!withoutSave)
				{
					Lanravan.Lohn24.Lohn24.Instance.SaveUserOptions(selectedUser);
				}
			}

			this.DialogResult = DialogResult.OK;
		}
		
		/// <summary>
		/// The button's DialogResult closes the form after this handler runs. Detaching the
		/// FormClosing handler first means the close does not ask about changes that were just
		/// saved.
		/// </summary>
		void buttonSave_Click(object sender, EventArgs e)
		{
			Save();
			this.FormClosing -= EmployeeFilterDialog_FormClosing;
		}

		/// <summary>
		/// Compares the list box with the selected user's saved lists in both directions, as sets,
		/// so order and repeats do not count. A null saved list counts as empty, so any current
		/// item is then a change. Example: saved departments ["A"] with no department in the list
		/// box returns true in the first department loop.
		/// </summary>
		bool ChangesMade()
		{
			if (CurrentSelectedUser.Options.AttendanceFilteredEmployees != null)
			{
				foreach (var item in CurrentSelectedUser.Options.AttendanceFilteredEmployees)
				{
					if (!FilteredEmployees.Contains(item))
					{
						return true;
					}
				}
			}
			foreach (var item in FilteredEmployees)
			{
				if (CurrentSelectedUser.Options.AttendanceFilteredEmployees == null || !CurrentSelectedUser.Options.AttendanceFilteredEmployees.Contains(item))
				{
					return true;
				}
			}
			if (CurrentSelectedUser.Options.AttendanceFilteredEmployeeTypes != null)
			{
				foreach (var item in CurrentSelectedUser.Options.AttendanceFilteredEmployeeTypes)
				{
					if (!FilteredEmployeeTypes.Contains(item))
					{
						return true;
					}
				}
			}

			foreach (var item in FilteredEmployeeTypes)
			{
				if (CurrentSelectedUser.Options.AttendanceFilteredEmployeeTypes == null || !CurrentSelectedUser.Options.AttendanceFilteredEmployeeTypes.Contains(item))
				{
					return true;
				}
			}
			if (CurrentSelectedUser.Options.AttendanceFilteredDepartments != null)
			{
				foreach (var item in CurrentSelectedUser.Options.AttendanceFilteredDepartments)
				{
					if (!FilteredDepartments.Contains(item))
					{
						return true;
					}
				}
			}
			foreach (var item in FilteredDepartments)
			{
				if (CurrentSelectedUser.Options.AttendanceFilteredDepartments == null || !CurrentSelectedUser.Options.AttendanceFilteredDepartments.Contains(item))
				{
					return true;
				}
			}

			return false;
		}

		void EmployeeFilterDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only Yes saves. Cancel keeps the dialog open; No closes without saving.
			if (ChangesMade())
			{
				DialogResult answer = MessageBoxEx.Show(Lanravan.Lohn24.Properties.Resources.IDS_SAVE_CHANGES_QUESTION, Lanravan.Lohn24.Properties.Resources.IDS_QUESTION,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Yes)
				{
					Save();
				}
				else if (answer == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}

		}

		/// <summary>
		/// Switching the user reloads that user's saved filters and drops any unsaved edits in the
		/// list box.
		/// </summary>
		private void enterComboFilterForUser_SelectedIndexChanged(object sender, EventArgs e)
		{

			InitListsAndFilters(true);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The one Format handler is attached to both listBoxFilter and
		/// comboBoxFilter. listBoxFilter is sorted, so filters appear in sorted order rather than
		/// in the order they were added.
		/// </summary>
		private void InitializeComponent()
		{
			this.borderColorPanel1 = new Lanravan.UI.Controls.BorderColorPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.enterComboFilterForUser = new Lanravan.UI.Controls.EnterToTabComboBox();
			this.listBoxFilter = new System.Windows.Forms.ListBox();
			this.comboBoxFilter = new Lanravan.UI.Controls.EnterToTabComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.borderColorPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// borderColorPanel1
			// 
			this.borderColorPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.borderColorPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.borderColorPanel1.Controls.Add(this.label2);
			this.borderColorPanel1.Controls.Add(this.enterComboFilterForUser);
			this.borderColorPanel1.Controls.Add(this.listBoxFilter);
			this.borderColorPanel1.Controls.Add(this.comboBoxFilter);
			this.borderColorPanel1.Controls.Add(this.label1);
			this.borderColorPanel1.Controls.Add(this.buttonRemove);
			this.borderColorPanel1.Controls.Add(this.buttonAdd);
			this.borderColorPanel1.Location = new System.Drawing.Point(13, 35);
			this.borderColorPanel1.Name = "borderColorPanel1";
			this.borderColorPanel1.Size = new System.Drawing.Size(511, 309);
			this.borderColorPanel1.TabIndex = 21;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 261);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(418, 15);
			this.label2.TabIndex = 28;
			this.label2.Text = "Die Filtereinstellungen gelten für folgenden Arbeitnehmer / Bearbeiter";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// enterComboFilterForUser
			// 
			this.enterComboFilterForUser.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
			this.enterComboFilterForUser.BorderColor = System.Drawing.Color.FromArgb(189, 207, 222);
			this.enterComboFilterForUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.enterComboFilterForUser.EnterIsTab = true;
			this.enterComboFilterForUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.enterComboFilterForUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.enterComboFilterForUser.FormattingEnabled = true;
			this.enterComboFilterForUser.Location = new System.Drawing.Point(7, 279);
			this.enterComboFilterForUser.Name = "enterComboFilterForUser";
			this.enterComboFilterForUser.Size = new System.Drawing.Size(397, 23);
			this.enterComboFilterForUser.TabIndex = 5;
			this.enterComboFilterForUser.SelectedIndexChanged += new System.EventHandler(this.enterComboFilterForUser_SelectedIndexChanged);
			// 
			// listBoxFilter
			// 
			this.listBoxFilter.FormattingEnabled = true;
			this.listBoxFilter.ItemHeight = 15;
			this.listBoxFilter.Location = new System.Drawing.Point(7, 59);
			this.listBoxFilter.Name = "listBoxFilter";
			this.listBoxFilter.Size = new System.Drawing.Size(397, 199);
			this.listBoxFilter.Sorted = true;
			this.listBoxFilter.TabIndex = 3;
			this.listBoxFilter.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxFilter_Format);
			this.listBoxFilter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxFilter_MouseDoubleClick);
			// 
			// comboBoxFilter
			// 
			this.comboBoxFilter.BackColor = System.Drawing.Color.FromArgb(239, 243, 231);
			this.comboBoxFilter.BorderColor = System.Drawing.Color.FromArgb(189, 207, 222);
			this.comboBoxFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFilter.EnterIsTab = true;
			this.comboBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.comboBoxFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.comboBoxFilter.FormattingEnabled = true;
			this.comboBoxFilter.Location = new System.Drawing.Point(7, 29);
			this.comboBoxFilter.Name = "comboBoxFilter";
			this.comboBoxFilter.Size = new System.Drawing.Size(397, 23);
			this.comboBoxFilter.TabIndex = 1;
			this.comboBoxFilter.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxFilter_Format);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(502, 25);
			this.label1.TabIndex = 0;
			this.label1.Text = "Wählen Sie die nicht anzuzeigenden Arbeitnehmer aus.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// buttonRemove
			// 
			this.buttonRemove.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonRemove.FlatAppearance.BorderSize = 0;
			this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonRemove.ForeColor = System.Drawing.Color.White;
			this.buttonRemove.Location = new System.Drawing.Point(410, 60);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(93, 25);
			this.buttonRemove.TabIndex = 4;
			this.buttonRemove.Text = "Filter &entf.";
			this.buttonRemove.UseVisualStyleBackColor = false;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonAdd.FlatAppearance.BorderSize = 0;
			this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAdd.ForeColor = System.Drawing.Color.White;
			this.buttonAdd.Location = new System.Drawing.Point(410, 29);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(93, 25);
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Filter hinzuf.";
			this.buttonAdd.UseVisualStyleBackColor = false;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.ForeColor = System.Drawing.Color.White;
			this.buttonCancel.Location = new System.Drawing.Point(424, 350);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 25);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = false;
			// 
			// buttonSave
			// 
			this.buttonSave.BackColor = System.Drawing.Color.FromArgb(127, 146, 160);
			this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonSave.FlatAppearance.BorderSize = 0;
			this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonSave.ForeColor = System.Drawing.Color.White;
			this.buttonSave.Location = new System.Drawing.Point(318, 350);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(100, 25);
			this.buttonSave.TabIndex = 1;
			this.buttonSave.Text = "&Übernehmen";
			this.buttonSave.UseVisualStyleBackColor = false;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// EmployeeFilterDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(537, 385);
			this.Controls.Add(this.borderColorPanel1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSave);
			this.Name = "EmployeeFilterDialog";
			this.Text = "Arbeitnehmer filtern";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EmployeeFilterDialog_FormClosing);
			this.Controls.SetChildIndex(this.buttonSave, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.borderColorPanel1, 0);
			this.borderColorPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
