/*
 * Lets a user write a short note, optionally tie it to an employee and an archive node, attach
 * scanned or imported documents through the base class, and pass the result to
 * Lohn24.Instance.AddChange. Picking an employee rebuilds the archive combo from the current
 * year's archive tree: each '*' in the node IDs becomes the salary number, and the nodes are
 * listed depth-first and drawn indented by level. When the form sits inside an EditMainForm, the
 * Disable…ForSolvoNia setters hide the local buttons and subscribe the same handlers to the
 * parent's events. ResetPanelActions removes those subscriptions when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Lanravan.Lohn24.Changes;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;

namespace Lanravan.Lohn24.UI.Edit
{
	public partial class ShortNoteForm : AddDocumentContentForm
	{
		/// <summary>
		/// Null means the next Save creates a new ShortNoteChange. The editing constructor sets it,
		/// and every successful Save clears it again.
		/// </summary>
		private ShortNoteChange _currentChange = null;
		/// <summary>
		/// Found by walking up the Parent chain. Both Disable setters share it, so the lookup runs
		/// once, and ResetPanelActions uses it to unsubscribe.
		/// </summary>
		private EditMainForm parentPanelForm = null;

		/// <summary>
		/// Write-only. Null selects index 0. Changing the selection raises SelectedValueChanged,
		/// which rebuilds the archive list for the chosen employee.
		/// </summary>
		public Employee Employee
		{
			set
			{
				if (value == null)
				{
					comboBoxEmployees.SelectedIndex = 0;
				}
				else
				{
					comboBoxEmployees.SelectedItem = value;
				}
			}
		}

		// flag that save,scan and import will be pressed from SolvoNia in Lanravan.Lohn24.UI.Edit.EditMainForm

		public bool DisableSaveForSolvoNia
		{
			// Must be set after the form has been placed under an EditMainForm, because the search
			// for the parent starts at this.Parent.
			set
			{
				if (value)
				{
					buttonSave.Visible = false; // now save only from the bottom right final activate button

					// setup listening from SolvoNia
					if (parentPanelForm == null) // fetch back reference to parent
					{
						Control c = this.Parent;
						while (!(c is EditMainForm))
						{
							c = c.Parent;
						}
						parentPanelForm = ((EditMainForm)c);
					}
					// add event-handler to a combined save in final SolvoNia
					parentPanelForm.SaveChangeSolvoNia += new EventHandler(buttonSave_Click);

					ContentForm.ignoreSolvoNiaReset = true; // signalize that the activate functions in the panel will spare this content form
				}
				else
				{
					buttonSave.Visible = true; // save from this button
				}
			}
		}

		/// <summary>
		/// Hides both Scan and Import. Besides those two actions, it also routes the parent's Show
		/// event to the document list.
		/// </summary>
		public bool DisableScanForSolvoNia
		{
			set
			{
				if (value)
				{
					buttonScan.Visible = false; // now scan by the button only from the Solvonia
					buttonImport.Visible = false; // now import by the button only from the Solvonia

					// setup listening from SolvoNia
					if (parentPanelForm == null) // fetch back reference to parent
					{
						Control c = this.Parent;
						while (!(c is EditMainForm))
						{
							c = c.Parent;
						}
						parentPanelForm = ((EditMainForm)c);
					}
					// add event-handler to a combined save in final SolvoNia
					parentPanelForm.ScanChangeSolvoNia += new EventHandler(buttonScan_Click);
					parentPanelForm.ImportChangeSolvoNia += new EventHandler(buttonImport_Click);
					parentPanelForm.ShowChangeSolvoNia += new EventHandler(labelDocumentsIcon_Click);
				}
				else
				{
					buttonImport.Visible = true;
					buttonScan.Visible = true;
				}
			}
		}

		public ShortNoteForm(Employee employee, bool hideHeader)
		{
			InitializeComponent();

			// The placeholder entry is added before the employees. Selecting index 0 gives the
			// combo a defined selection before the Employee setter runs.
			comboBoxEmployees.Items.Add(Resources.IDS_NO_ONE);
			foreach (Employee employee2	in Lohn24.Instance.Employees)
			{
				comboBoxEmployees.Items.Add(employee2);
			}
			comboBoxEmployees.SelectedIndex = 0;
			Employee = employee;

			// Collapses the 21-pixel header row to zero height, so the remaining rows move up.
			if (hideHeader)
			{
				tableMessage.RowStyles[0].Height = 0;
				blockHeaderMessage.Visible = false;
			}

			base.DocumentCountChanged += new EventHandler<Lanravan.Lohn24.EventArgs.EventArgs<int>>(this.AddDocumentContentForm_DocumentCountChanged);
		}

		public ShortNoteForm(Employee employee, bool hideHeader, ShortNoteChange change)
		{
			InitializeComponent();

			_currentChange = change;
			textBoxMessage.Text = _currentChange.Message;

			comboBoxEmployees.Items.Add(Resources.IDS_NO_ONE);
			foreach (Employee employee2 in Lohn24.Instance.Employees)
			{
				comboBoxEmployees.Items.Add(employee2);
			}
			comboBoxEmployees.SelectedIndex = 0;
			// The Employee setter must run before the loop below. Its SelectedValueChanged handler
			// fills comboBoxArchivUnderID; with no employee selected, the list stays empty and no
			// node matches.
			Employee = employee;

			// Preselects the node whose ID equals the stored ArchivUnderID. If none matches, the
			// placeholder at index 0 stays selected.
			foreach (LohnArchivTreeNodes node in comboBoxArchivUnderID.Items)
			{
				if(node.ID == _currentChange.ArchivUnderID)
				{
					comboBoxArchivUnderID.SelectedItem = node;
					break;
				}
			}

			if (hideHeader)
			{
				tableMessage.RowStyles[0].Height = 0;
				blockHeaderMessage.Visible = false;
			}

			base.DocumentCountChanged += new EventHandler<Lanravan.Lohn24.EventArgs.EventArgs<int>>(this.AddDocumentContentForm_DocumentCountChanged);

			LoadChangeDocuments(_currentChange); // only few data, no .Wait(), but fire and forget
		}

		#region Function usable outside

		public ShortNoteForm() : this(null, false)
		{
			base.DocumentCountChanged += new EventHandler<Lanravan.Lohn24.EventArgs.EventArgs<int>>(this.AddDocumentContentForm_DocumentCountChanged);
		}

		/// <summary>
		/// Add new or change existing short note
		/// </summary>
		/// <returns></returns>
		private bool Save()
		{
			// The checks run in order: saving allowed, then a non-empty message. Only after both
			// pass is the change object created or modified.
			if (!Lohn24.Instance.SavingChangeAllowed()) // Back up process at this very moment - try latter again
			{
				return false;
			}

			if (string.IsNullOrEmpty(textBoxMessage.Text))
			{
				MessageBoxEx.Show(Resources.IDS_ENTER_MESSAGE, Resources.IDS_INPUT_ERROR, MessageBoxIcon.Hand);
				return false;
			}

			if (_currentChange == null)
			{
				_currentChange = new ShortNoteChange(textBoxMessage.Text);
			}
			else
			{
				_currentChange.Message = textBoxMessage.Text;
			}

			// The employee and archive target are stored only when a real Employee is selected.
			// The placeholder node has Ignore set, so choosing it leaves ArchivUnderID unchanged.
			if (comboBoxEmployees.SelectedItem is Employee)
			{
				_currentChange.EmployeeID = ((Employee)comboBoxEmployees.SelectedItem).ID;

				if(comboBoxArchivUnderID.SelectedItem is LohnArchivTreeNodes)
				{
					LohnArchivTreeNodes nodeToArchiveUnder =  (LohnArchivTreeNodes)comboBoxArchivUnderID.SelectedItem;
					if(!nodeToArchiveUnder.Ignore)
					{
						_currentChange.ArchivUnderID = nodeToArchiveUnder.ID;
						_currentChange.ArchivUnderIDText = nodeToArchiveUnder.Name;
					}
				}
			}

			// Documents are written into the change before the inputs are reset and the change is
			// handed over.
			SaveDocumentsToChangeAndReset(_currentChange); // do a wait to secure save changes

			// reset the meassage box and the documents
			this.textBoxMessage.Text = null;
			// Returns the archive combo to the placeholder. The employee selection is kept for the
			// next note.
			if(comboBoxArchivUnderID.Items.Count > 0) comboBoxArchivUnderID.SelectedIndex = 0;

			Lohn24.Instance.AddChange(_currentChange);
			// Cleared after AddChange so the next Save starts a new ShortNoteChange instead of
			// editing the one just added.
			_currentChange = null;

			return true;
		}

		/// <summary>
		/// For a new note, any non-whitespace text counts as a change. For a stored change (ID
		/// other than -1), only text that differs from its Message counts; editing "A" and leaving
		/// "A" counts as no change. On Yes, Save's result decides closing, so an empty message
		/// keeps the form open. On No, the documents are reset and closing is allowed.
		/// </summary>
		public override bool CanClose()
		{
			bool isDataChanged = string.IsNullOrWhiteSpace(textBoxMessage.Text) ? false : true;
			if (_currentChange != null && _currentChange.ID != -1)
			{
				isDataChanged = _currentChange.Message.Equals(this.textBoxMessage.Text) ? false : true;
			}

			if (isDataChanged || m_DocumentChangesMade)
			{
				DialogResult result = MessageBoxEx.Show(null, Resources.IDS_ADD_NOTE_CHANGES_QUESTION, Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
				{
					return false;
				}
				if (result == DialogResult.Yes)
				{
					return Save();
				}
			}

			ResetDocuments();

			return true;
		}

		public override void KeyDownParent(object sender, KeyEventArgs e)
		{
			base.KeyDownParent(sender, e);

			// PerformClick raises Click only while the button can be selected, so these keys do
			// nothing once the Solvonia has hidden the buttons.
			if (e.KeyCode == Keys.F7) // F7
			{
				buttonImport.PerformClick();
			}
			else if (e.KeyCode == Keys.F8) // F8
			{
				buttonScan.PerformClick();
			}
			else if (e.KeyCode == Keys.F9) // F9
			{
				buttonSave.PerformClick();
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// A count of 0 hides the icon and clears its text; a count of 3 shows "3".
		/// </summary>
		private void AddDocumentContentForm_DocumentCountChanged(object sender, Lanravan.Lohn24.EventArgs.EventArgs<int> e)
		{
			labelDocumentsIcon.Visible = e.Value > 0;
			labelDocumentsIcon.Text = e.Value > 0 ? e.Value.ToString() : "";
		}

		private void buttonScan_Click(object sender, System.EventArgs e)
		{
			base.ScanFiles();
		}

		private void buttonImport_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog imports nothing. Multiselect lets several files be passed in
			// one call.
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			base.ImportFiles(openFileDialog.FileNames);
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			this.Save();
		}

		private void labelDocumentsIcon_Click(object sender, System.EventArgs e)
		{
			base.ShowDocuments();
		}

		#endregion

		/// <summary>
		/// Removing new delegate instances works because delegates compare equal when target and
		/// method match. Runs from FormClosed.
		/// </summary>
		private void ResetPanelActions()
		{
			if (parentPanelForm != null)
			{
				parentPanelForm.ScanChangeSolvoNia -= new EventHandler(buttonScan_Click);
				parentPanelForm.ImportChangeSolvoNia -= new EventHandler(buttonImport_Click);
				parentPanelForm.ShowChangeSolvoNia -= new EventHandler(labelDocumentsIcon_Click);
				parentPanelForm.SaveChangeSolvoNia -= new EventHandler(this.buttonSave_Click);
			}
		}
		private void ShortNoteForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			ResetPanelActions();
		}

		#region Choose Archive Under ID

		private void comboBoxEmployees_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Clearing first means a non-employee selection leaves the archive list empty.
			comboBoxArchivUnderID.Items.Clear();

			if (comboBoxEmployees.SelectedItem is Employee)
			{
				comboBoxArchivUnderID.DisplayMember = "Name";
				comboBoxArchivUnderID.ValueMember = "ID";

				// Index 0 is always this placeholder. Its Ignore flag makes Save skip it, and the
				// DrawItem and SelectedIndexChanged handlers exempt index 0.
				comboBoxArchivUnderID.Items.Add(new LohnArchivTreeNodes() { Name = "(Lohnbüro entscheiden lassen)", ID = "-1", ParentID = "-1", Ignore = true });

				string SNr = (comboBoxEmployees.SelectedItem as Employee).SalaryNumber;
				List<LohnArchivTreeNodes> nodes = new List<LohnArchivTreeNodes>();

				foreach (LohnArchivTreeNodes treeNode in Lohn24.Instance.GetLohnArchivTree(Lohn24.Instance.CurrentYear))
				{
					LohnArchivTreeNodes ltn = new LohnArchivTreeNodes();

					// With salary number "123", an ID "2.*.1" becomes "2.123.1". The copies are
					// new objects, so changing level later does not touch the tree returned by
					// GetLohnArchivTree.
					ltn.ID = treeNode.ID.Replace("*", SNr);
					ltn.ParentID = treeNode.ParentID.Replace("*", SNr);
					ltn.Name = treeNode.Name;
					ltn.DocAllowed = treeNode.DocAllowed;
					ltn.Ignore = treeNode.Ignore;
					ltn.level = treeNode.level;

					nodes.Add(ltn);
				}

				// Roots are nodes whose ParentID is "2." plus the salary number. Nodes that cannot
				// be reached from a root are never added.
				SortEveryThingAndAdd("2." + SNr, nodes, 0);

				comboBoxArchivUnderID.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Adds a parent's children ordered by SortID, and after each child recurses into that
		/// child's own children. The combo therefore lists the tree in pre-order, and each node's
		/// level equals its depth from the root call.
		/// </summary>
		private void SortEveryThingAndAdd(string parent, List<LohnArchivTreeNodes> list, int deepth)
		{
			List<LohnArchivTreeNodes> tempListRoot = list.Where((item) => { return item.ParentID == parent; })
			   .OrderBy((it) => { return it.SortID; })
			   .ToList();

			if (tempListRoot.Count > 0)
			{
				foreach (LohnArchivTreeNodes node in tempListRoot)
				{
					node.level = 0;

					for (int i = 0; i < deepth; i++)
					{
						node.level = node.level + 1;
					}
					comboBoxArchivUnderID.Items.Add(node);

					SortEveryThingAndAdd(node.ID, list, deepth + 1);
				}
			}
		}

		/// <summary>
		/// The item brush is black, white when the item is selected, and dark gray for nodes with
		/// DocAllowed false; gray wins over white. The placeholder at index 0 is never grayed.
		/// </summary>
		private void comboBoxArchivUnderID_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;

			Font myFont = comboBoxArchivUnderID.Font;
			Brush brush = new SolidBrush(Color.Black);

			// If this item is selected, draw the selection rectangle in 
			// a highlighted color and set the text color to draw the 
			// text in a highlighted color also.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				brush = new SolidBrush(Color.White);
			}

			LohnArchivTreeNodes item = (comboBoxArchivUnderID.Items[e.Index] as LohnArchivTreeNodes);

			if (item.DocAllowed == false && e.Index > 0) brush = new SolidBrush(Color.DarkGray);

			e.DrawBackground();

			string buildString = item.Name;

			// Only dropdown entries get the indent, not the closed combo's text. A level-2 node
			// named "Lohn" is shown as "====Lohn".
			if(!e.State.HasFlag(DrawItemState.ComboBoxEdit))
			{
				for (int i = 0; i < item.level; i++)
				{
					buildString = "==" + buildString;
				}
			}

			// Determine the size of the string to be drawn for an order item
			var StringSize = e.Graphics.MeasureString(buildString, myFont);
			var Rect = new RectangleF(e.Bounds.X, e.Bounds.Y, StringSize.Width, StringSize.Height);
			e.Graphics.DrawString(buildString, myFont, brush, Rect);

			e.DrawFocusRectangle();
		}

		private void comboBoxArchivUnderID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The placeholder at index 0 is exempt. Resetting to 0 below raises this event again
			// but passes this check without a message.
			if (comboBoxArchivUnderID.SelectedIndex != -1 && comboBoxArchivUnderID.SelectedIndex != 0)
			{
				LohnArchivTreeNodes item = (comboBoxArchivUnderID.Items[comboBoxArchivUnderID.SelectedIndex] as LohnArchivTreeNodes);

				if (item.DocAllowed == false)
				{
					MessageBoxEx.Show(this, "Unter \"" + item.Name + "\" darf nicht archiviert werden!", "Archivierung nicht erlaubt!", MessageBoxButtons.OK);
					comboBoxArchivUnderID.SelectedIndex = 0;
				}
			}
		}

		#endregion
	}
}
