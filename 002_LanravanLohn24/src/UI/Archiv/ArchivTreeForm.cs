/*
 * Shows archived documents as a tree whose nodes are built on a background worker, either taken
 * from the tree cached on Lohn24.Instance or loaded as archive tree nodes to which ArchivFile
 * document nodes are attached recursively while per-node document counts collect in m_ChildCount.
 * When the worker completes, the UI thread moves the prepared roots into the TreeView and sorts
 * the employee nodes by name or salary number. On closing, the roots are detached and stored back
 * into the cache together with the counts. Owner drawing adds each node's document count beside
 * it. Print and export both start from every document node under the selected node: printing
 * flattens their files into m_FilesToPrint and prints one file per page, while export decrypts
 * each file and copies it into a chosen folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanravan.Lohn24.Properties;
using Lanravan.UI;
using Lanravan.Lohn24;
using Lanravan.Lohn24.EventArgs;
using Lanravan.Lohn24.Delegates;

namespace Lanravan.Lohn24.UI.Archiv
{
	/// <summary>
	/// Der Archiv Tree
	/// </summary>
	public class ArchivTreeForm : ContentForm
	{
		// attributes
		protected bool m_SortByName;
		/// <summary>
		/// Holds the node that BeforeCollapse saw being collapsed, so that the NodeMouseClick which
		/// follows does not expand it again straight away; NodeMouseClick and AfterExpand reset it
		/// to null.
		/// </summary>
		protected TreeNode m_IgnoreAfterSelectExpandForThisNode = null;
		/// <summary>
		/// Encrypted file paths of the current print job, one entry per printed page; filled by
		/// PrintSelectedFiles and read at index m_PrinterPageCounter by the QueryPageSettings and
		/// PrintPage handlers.
		/// </summary>
		protected List<string> m_FilesToPrint;
		/// <summary>
		/// Index into m_FilesToPrint of the page now printing; PrintSelectedFiles resets it to 0
		/// and PrintPage advances it after every page.
		/// </summary>
		protected int m_PrinterPageCounter;

		// controls
		private System.ComponentModel.IContainer components;

		#region protected System.Windows.Forms.TreeView treeView;
		protected System.Windows.Forms.TreeView treeView;
		#endregion

		#region protected Lanravan.UI.Controls.BlockHeader blockHeader;
		protected Lanravan.UI.Controls.BlockHeader blockHeader;
		#endregion

		// toolstrip menu sorting
		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByName;
		/// <summary>
		/// Nach "Name" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByName;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortBySalarayNumber;
		/// <summary>
		/// Nach "Personalnummber" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortBySalarayNumber;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartment;
		/// <summary>
		/// Nach "Department" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartment;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartmentName;
		/// <summary>
		/// Nach "Abteilung/Name" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartmentName;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartmentSalaryNumber;
		/// <summary>
		/// Nach "Abteilung/Personalnummmer" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByDepartmentSalaryNumber;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeType;
		/// <summary>
		/// Nach "Employee Type" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeType;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeName;
		/// <summary>
		/// Nach "Personal-Art/Name" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeName;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeSalaryNumber;
		/// <summary>
		/// Nach "Personal-Art/Personalnummmer" sortieren
		/// </summary>
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortByEmployeeTypeSalaryNumber;
		#endregion

		#region protected System.Windows.Forms.ToolStrip toolStrip1;
		protected System.Windows.Forms.ToolStrip toolStrip1;
		#endregion

		#region protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSort;
		protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSort;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortName;
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortName;
		#endregion

		#region protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortNumber;
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortNumber;
		#endregion

		#region protected System.Windows.Forms.ToolStripButton toolStripButtonPrint;
		protected System.Windows.Forms.ToolStripButton toolStripButtonPrint;
		#endregion

		#region protected System.Windows.Forms.ToolStripButton toolStripButtonExport;
		protected System.Windows.Forms.ToolStripButton toolStripButtonExport;
		#endregion

		#region protected System.Windows.Forms.ImageList imageList;
		protected System.Windows.Forms.ImageList imageList;
		#endregion

		#region protected System.ComponentModel.BackgroundWorker creatorThread;
		/// <summary>
		/// Runs creatorThread_DoWork, which fills only m_NodesForTree and m_ChildCount; the nodes
		/// reach treeView in creatorThread_RunWorkerCompleted, which runs after DoWork ends.
		/// </summary>
		protected System.ComponentModel.BackgroundWorker creatorThread;
		#endregion

		#region protected System.Windows.Forms.PrintDialog printDialog;
		protected System.Windows.Forms.PrintDialog printDialog;
		#endregion

		#region protected System.Drawing.Printing.PrintDocument printDocument;
		protected System.Drawing.Printing.PrintDocument printDocument;
		#endregion

		#region protected System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		protected System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		#endregion

		#region protected System.Windows.Forms.Label labelLoading;
		/// <summary>
		/// Docked to fill and added to Controls first, so it covers the tree while the tree is
		/// loading or being sorted.
		/// </summary>
		protected System.Windows.Forms.Label labelLoading;
		#endregion


		#region public bool SortByName
		/// <summary>
		/// Arbeitnehmer nach Name sortieren (Standard: false)
		/// </summary>
		public bool SortByName
		{
			// Defaults to false, so employees start sorted by salary number.
			get { return m_SortByName; }
			set
			{
				// Resorting happens only on a real change, which makes repeated clicks on the same
				// menu item cheap.
				if ( m_SortByName != value )
				{
					m_SortByName = value;

					// Before the worker has filled the tree, only the flag is stored;
					// SortTreeNodes in RunWorkerCompleted applies it later.
					if ( treeView.Nodes.Count > 0 )
					{
						// sortieren
						SortTreeNodes();
					}
				}
			}
		}
		#endregion

		#region protected void SortEmployeeNodes(TreeNode folderNode)
		/// <summary>
		/// Ordnet Arbeitnehmer-Nodes
		/// </summary>
		/// <param name="folderNode">"A1.00" Ordner node</param>
		protected void SortEmployeeNodes(TreeNode folderNode)
		{
			// "A1.xx" Ordner-Nodes
			foreach (TreeNode node in folderNode.Nodes)
			{
				// bei Arbeitnehmer
				if ((node.Tag is ArchivTreeNode) && ((ArchivTreeNode)node.Tag).ID.StartsWith("2.-"))
				{
					// Each child folder whose ID starts with "2.-" holds employee nodes, and those
					// employee nodes are collected here so they can be filtered and sorted.
					List<TreeNode> emplTreeNodes = new List<TreeNode>(node.Nodes.Count);
					// A child is skipped whenever Util.Assert returns true for its tag check, so
					// only children tagged with an ArchivTreeNode are collected.
					foreach (TreeNode n in node.Nodes)
					{
						// Nichtarbeitnehmer-ArchivBaumknoten überspringen
						if (Util.Assert(n.Tag is ArchivTreeNode))
							continue;

						// Collected in the current tree order; the sort below decides the final
						// order.
						emplTreeNodes.Add(n);
					}

					// hidde/show all A/N Worker
					HideShowTreeNodesAN(node.FullPath, emplTreeNodes);

					// ordnen
					emplTreeNodes.Sort((IComparer<TreeNode>)(m_SortByName ? (object)new EmployeeArchivTreeNodeNameComparer() : new EmployeeArchivTreeNodeSalaryNumberComparer()));

					// umhängen NICHT mit treeView.BeginUpdate() und treeView.EndUpdate() machen weil es solo bremst, doof oder?
					if (node.Nodes.Count > 1 && node.Nodes[0].Tag.ToString() != "loading" && node.Nodes[0].Tag.ToString() != "empty")
					{
						// Clearing and re-adding is the step that actually reorders the children,
						// and it also drops nodes that HideShowTreeNodesAN removed from the list
						// or brings back those it restored. It runs only when there is more than
						// one child and the first child is not a "loading" or "empty" placeholder.
						node.Nodes.Clear();
						node.Nodes.AddRange(emplTreeNodes.ToArray());
					}
				}
			}

			// bei Pseude Klassifikation A0.xx
			if (folderNode.Parent != null &&
				(folderNode.Parent.Tag is ArchivTreeNode) &&
				((ArchivTreeNode)folderNode.Parent.Tag).ID == "2" &&
				(folderNode.Tag is ArchivTreeNode) &&
				((ArchivTreeNode)folderNode.Tag).ID.StartsWith("2.-"))
			{
				// Same handling when folderNode is itself a "2.-" pseudo-classification folder
				// sitting directly under the node with ID "2"; its own children are the employees.
				List<TreeNode> emplTreeNodes = new List<TreeNode>(folderNode.Nodes.Count);
				foreach (TreeNode n in folderNode.Nodes)
				{
					// Nichtarbeitnehmer-ArchivBaumknoten überspringen
					if (Util.Assert(n.Tag is ArchivTreeNode))
						continue;

					// Only children that passed the Util.Assert check above are sorted and
					// re-attached.
					emplTreeNodes.Add(n);
				}

				// hidde/show all A/N Worker
				HideShowTreeNodesAN(folderNode.FullPath, emplTreeNodes);

				// ordnen
				emplTreeNodes.Sort((IComparer<TreeNode>)(m_SortByName ? (object)new EmployeeArchivTreeNodeNameComparer() : new EmployeeArchivTreeNodeSalaryNumberComparer()));

				// un-hängen NICHT mit treeView.BeginUpdate() und treeView.EndUpdate() machen weil es solo bremst, doof oder?
				if (folderNode.Nodes.Count > 1 && folderNode.Nodes[0].Tag.ToString() != "loading" && folderNode.Nodes[0].Tag.ToString() != "empty")
				{
					// Same replacement rule as above: the children change only when there is more
					// than one and no placeholder comes first.
					folderNode.Nodes.Clear();
					folderNode.Nodes.AddRange(emplTreeNodes.ToArray());
				}
			}
		}
		#endregion

		#region protected void HideShowTreeNodesAN(String parentPath, List<TreeNode> emplTreeNodes)
		/// <summary>
		/// Hidde/Show A/N Worker
		/// </summary>
		/// <param name="parentPath"></param>
		/// <param name="emplTreeNodes"></param>
		protected void HideShowTreeNodesAN(String parentPath, List<TreeNode> emplTreeNodes)
		{
			// An empty list leaves both the list and m_HiddenTreeNodes unchanged.
			if (emplTreeNodes.Count > 0)
			{
				// nicht anzeigen
				if (Lohn24.Instance.CurrentUser.Options.ArchivVorgaengerANHidden)
				{
					// Hidden nodes are stored per parent under the parent's FullPath, so each
					// folder keeps and restores its own set.
					if (!m_HiddenTreeNodes.ContainsKey(parentPath))
						m_HiddenTreeNodes.Add(parentPath, new List<TreeNode>());

					// An employee is hidden when its Employee has a LaterEmployee, that is, when
					// the employee was continued under another record. The node is moved into the
					// hidden list.
					m_HiddenTreeNodes[parentPath].AddRange(emplTreeNodes
						.Where(nod => ((nod.Tag as ArchivTreeNode).Tag as Employee).LaterEmployee != null));

					// Everything hidden for this path is removed, including nodes hidden by
					// earlier calls, so the caller's Clear/AddRange leaves them out of the tree.
					foreach (TreeNode tremp in m_HiddenTreeNodes[parentPath])
						emplTreeNodes.Remove(tremp);
				}
				else
				{
					// ausgeblendete Einträge wieder einblenden 
					if (m_HiddenTreeNodes.ContainsKey(parentPath) && m_HiddenTreeNodes[parentPath].Count > 0)
					{
						// Restored nodes join the list before sorting, so they come back in sort
						// order. The hidden list is then cleared so the same nodes are not
						// restored twice.
						emplTreeNodes.AddRange(m_HiddenTreeNodes[parentPath]);
						m_HiddenTreeNodes[parentPath].Clear();
					}
				}
			}
		}
		#endregion

		#region protected void SortTreeNodes()
		/// <summary>
		/// Baum sortieren
		/// </summary>
		protected void SortTreeNodes()
		{
			// kein node existiert noch
			if (treeView.Nodes.Count == 0)
				return;

			// Ladekennzeichen
			labelLoading.Visible = true;

			// Register Tabs
			if (treeView.Nodes[0].Tag is int)
			{
				// A root whose Tag is an int is a year register, and its children are the folders.
				// Otherwise DoWork found a single register and put that register's folders in as
				// the roots, which the else branch handles.
				foreach (TreeNode tabPageNode in treeView.Nodes)
				{
					// "A1.00" Ordner-Nodes
					foreach (TreeNode node in tabPageNode.Nodes)
					{
						// bei Arbeitnehmer Ordner (NICHT BEI A0 Ordnern!!!)
						if ((node.Tag is ArchivTreeNode) && ((ArchivTreeNode)node.Tag).ID == "2")
							SortEmployeeNodes(node);
					}
				}
			}

			// eine Seite
			else
			{
				// "A1.00" Ordner-Nodes
				foreach (TreeNode node in treeView.Nodes)
				{
					// bei Arbeitnehmer Ordner (NICHT BEI A0 Ordnern!!!)
					if ((node.Tag is ArchivTreeNode) && ((ArchivTreeNode)node.Tag).ID == "2")
						SortEmployeeNodes(node);
				}
			}


			// Ladekennzeichen
			labelLoading.Visible = false;
		}
		#endregion

		// nodes caching
		protected readonly System.Drawing.Font m_AlertTextFont = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular);
		/// <summary>
		/// Number of document nodes found at or below each node. LoadDocuments fills it, DrawNode
		/// shows it, and AfterExpand and DoWork use it to decide what to expand; it is handed to
		/// and taken from the cache on Lohn24.Instance.
		/// </summary>
		protected Dictionary<TreeNode, int> m_ChildCount = new Dictionary<TreeNode, int>();
		/// <summary>
		/// Root nodes prepared by the worker; RunWorkerCompleted adds them to treeView.
		/// </summary>
		protected List<TreeNode> m_NodesForTree = new List<TreeNode>();
		/// <summary>
		/// While true, AfterExpand does nothing. RunWorkerCompleted sets it to false only after the
		/// tree has been filled and sorted.
		/// </summary>
		protected bool m_IgnoreAfterExpandAutoExpanding = true;
		/// <summary>
		/// Employee nodes taken out of view because of the ArchivVorgaengerANHidden option, keyed
		/// by parent FullPath.
		/// </summary>
		protected Dictionary<String, List<TreeNode>> m_HiddenTreeNodes = new Dictionary<String, List<TreeNode>>();



		/// <summary>
		/// Der Archiv Baum
		/// </summary>
		public ArchivTreeForm()
		{
			// Runs before the check marks are set, so the two lines below override the checked
			// states the designer set.
			InitializeComponent();

			// menu sorting
			this.toolStripMenuItemSortNumber.Checked = !m_SortByName;
			this.toolStripMenuItemSortName.Checked = m_SortByName;

			// init default settings of printing
			this.printDocument.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169); // DIN A4 10 pt
			this.printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);

		}

		#region protected virtual int LoadDocuments (TreeNode parent, IEnumerable<ArchivFile> archivFiles, int year)
		/// <summary>
		/// Läd rekursiv alle ArchivFile-Instanzen vom Parent und allen Kindern.
		/// </summary>
		/// <param name="parent">die zu behandelnde Eltern-Node</param>
		/// <param name="archivFiles">enthält alle zur Zeit verfügbaren und angezeigten ArchivFiles</param>
		/// <returns>gibt die Anzahl der hinzugefügten Dokumentknoten zurück</returns>
		protected virtual int LoadDocuments(TreeNode parent, IEnumerable<ArchivFile> archivFiles, int year)
		{
			// Children are handled first, so each child's count is added into its parent's count
			// before the parent adds its own documents.
			int documentCount = 0;
			foreach (TreeNode node in parent.Nodes)
			{
				documentCount += LoadDocuments(node, archivFiles, year);

				// On cancellation, 0 is returned at once and the tree stays partially loaded.
				if (creatorThread.CancellationPending)
					return 0;
			}

			// get old salary nubers (tag is not a archivfile but an archivtreenode)
			if (parent.Tag is ArchivTreeNode &&
				 Lohn24.Instance.CurrentUser.HasRightArchiv(year + "_" + ((ArchivTreeNode)parent.Tag).ID))
			{
				// IDs whose files belong under this node. The list starts with the node's own ID
				// and, for employees, gains the IDs of all predecessor records.
				List<String> parents = new List<String>(1);
				parents.Add(((ArchivTreeNode)parent.Tag).ID);

				// nur bei arbeitnehmer
				if (((ArchivTreeNode)parent.Tag).Tag is Employee)
				{
					// old parents
					string parentWild = ((ArchivTreeNode)parent.Tag).ID;
					// Example: ID "2.1234.5" becomes "1234.5".
					parentWild = parentWild.Substring(2); // lösche die "2."
					// The part from the first dot onward is kept as the suffix: "1234.5" gives
					// ".5", and an ID with no further dot gives "".
					String parentWildEnd = parentWild.Contains(".") ? parentWild.Substring(parentWild.IndexOf('.')) : "";
					// Any exception while walking the predecessor chain is swallowed, so the IDs
					// gathered up to that point are still used.
					try
					{
						Employee eman = (Employee)((ArchivTreeNode)parent.Tag).Tag;
						// Each step adds "2." + the predecessor's salary number + the suffix; with
						// predecessor 987 and suffix ".5" this gives "2.987.5". The old documents
						// are therefore listed under the current employee.
						while (eman.PreviousEmployee != null)
						{
							eman = eman.PreviousEmployee;
							parents.Add(@"2." + eman.SalaryNumber + parentWildEnd);
						}
					}
					catch (Exception)
					{
					}
				}

				// archivfiles
				foreach (ArchivFile archivFile in archivFiles)
				{
					// prüfen ob archvivfile node gelanden wird
					if (parents.Contains(archivFile.Parent) && archivFile.Files.Length > 0)
					{
						// neue node
						TreeNode nextNode = new TreeNode();
						// A file becomes a document node only when its Parent is one of the
						// collected IDs and it has at least one file.
						nextNode.Text = archivFile.Name;
						nextNode.Tag = archivFile;
						// Index 2 is the DocumentList image, the third image added in
						// ArchivTreeForm_Load.
						nextNode.ImageIndex = 2;
						nextNode.SelectedImageIndex = 2;

						// schon vorhanden
						if (FindNodeInNodeList(parent.Nodes, nextNode))
							continue;

						// hinzufügen
						parent.Nodes.Add(nextNode);
						// Only newly added nodes count; duplicates rejected by FindNodeInNodeList
						// were skipped above.
						documentCount++;
					}
					if (creatorThread.CancellationPending)
						return 0;
				}
			}

			// set always to gray if no document found
			if (documentCount == 0 && !(parent.Tag is ArchivFile) && !parent.Tag.Equals("loading") && !parent.Tag.Equals("empty"))
				parent.ForeColor = System.Drawing.Color.Gray;

			// save child count to cached dictionarry
			if (!m_ChildCount.ContainsKey(parent))
				m_ChildCount.Add(parent, documentCount);

			// The count covers all descendants; for example, a folder holding two employees with 3
			// documents each returns 6. The count is cached only on the first visit of this node.
			return documentCount;
		}
		#endregion

		#region protected virtual bool FindNodeInNodeList (TreeNodeCollection nodeList, TreeNode toFind)
		/// <summary>
		/// Prüft ob die angegebene Node bereits beim Eltern-Knoten vorhanden ist.
		/// </summary>
		/// <param name="nodeList">die zu prüfende TreeNode Collection</param>
		/// <param name="toFind">die zu suchende Node</param>
		/// <returns>gibt <c>true</c> zurück wenn toFind gefunden wurde, andernfalls <c>false</c></returns>
		protected virtual bool FindNodeInNodeList(TreeNodeCollection nodeList, TreeNode toFind)
		{
			// Linear scan of the direct children only, with no descent into deeper levels.
			foreach (TreeNode node in nodeList)
			{
				// Text and image indices are cheap pre-checks. A match also needs an ArchivFile
				// tag with the same ID and FileName, so two files with the same display name still
				// count as different.
				if (node.Text == toFind.Text &&
					 node.ImageIndex == toFind.ImageIndex &&
					 node.SelectedImageIndex == toFind.SelectedImageIndex &&
					 node.Tag is ArchivFile)
				{
					ArchivFile nodeArchivFile = (node.Tag as ArchivFile);
					ArchivFile findArchivFile = (toFind.Tag as ArchivFile);
					if (nodeArchivFile.ID == findArchivFile.ID &&
						 nodeArchivFile.FileName == findArchivFile.FileName)
						return true;
				}
			}
			// Reached when no direct child matched, so the caller adds the new node.
			return false;
		}
		#endregion


		#region protected void ExportSelectedFiles(List<TreeNode> archivFileNodes)
		/// <summary>
		/// exportiert alle Dokumente unter der gewählten Baumknotenstruktur
		/// </summary>
		/// <param name="archivFileNodes">Baumknotenstruktur</param>
		protected void ExportSelectedFiles(List<TreeNode> archivFileNodes)
		{
			// Nothing selected, or no documents below the selection, shows only an information
			// box.
			if (archivFileNodes.Count == 0)
			{
				MessageBoxEx.Show(Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Resources.IDS_INFORMATION, MessageBoxIcon.Asterisk);
			}
			else
			{
				// Cancelling the folder dialog ends the export with nothing written.
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				{
					// The wait cursor stays for the whole copy loop and is restored when the using
					// block ends, also on the early return.
					using (WaitCursor wc = new WaitCursor())
					{
						foreach (TreeNode node in archivFileNodes)
						{
							// weiter bei Fehler
							if (Util.Assert(node.Tag is ArchivFile))
								continue;

							ArchivFile archivFile = (ArchivFile)node.Tag;
							if (archivFile.Files != null)
							{
								// Dateien rekonstruieren
								Int32 fileCounter = 1;
								// A record can hold several encrypted files, and each one is
								// written as its own output file.
								foreach (string encriptedFile in archivFile.Files)
								{
									// Each file is decrypted into a temporary file first, then
									// copied to the target.
									String tempOutputPath = Util.DeCryptFileToTempFile(encriptedFile);
									// The original extension is reused, so the exported file keeps
									// its real type.
									String origExtension = Util.GetOriginalExtension(encriptedFile);
									// Example: Year 2021, a Month starting with "07", Description
									// "Lohn", ID 15, second file, ".pdf" gives
									// "2021-07_Lohn_15_002.pdf", provided MakeValidFilename leaves
									// the description unchanged.
									String archivFileOutputPath = archivFile.Year + "-" + archivFile.Month.Substring(0, 2) + "_" +
																Util.MakeValidFilename(archivFile.Description) + "_" +
																archivFile.ID.ToString() + "_" +
																fileCounter.ToString("000") + origExtension;
									// The name is placed in the folder chosen in the dialog.
									archivFileOutputPath = Path.Combine(folderBrowserDialog.SelectedPath, archivFileOutputPath);
									// The counter advances before the overwrite prompt, so a
									// skipped file still uses up its number and later names stay
									// stable.
									fileCounter++;

									// Wenn die Datei existiert fragen
									if (File.Exists(archivFileOutputPath))
									{
										// The prompt offers three choices: Yes overwrites, No
										// skips this file only, and Cancel ends the whole export.
										// Files already copied are kept on Cancel.
										DialogResult r = MessageBoxEx.Show(this,
											 String.Format(Resources.IDS_OVERWRITE_FILE_QUESTION, archivFileOutputPath),
											 Resources.IDS_WARNING,
											 MessageBoxButtons.YesNoCancel,
											 MessageBoxIcon.Exclamation);

										// Cancel leaves the method entirely; the using block still
										// restores the cursor.
										if (r == DialogResult.Cancel)
											return;

										// Nein, nur ignoieren
										if (r == DialogResult.No)
											continue;
									}

									// Überschreibt temporär existierende Files
									Util.CopyOverwriteFile(tempOutputPath, archivFileOutputPath);
								}
							}
						}

					}
				}
			}
		}
		#endregion

		#region protected static bool FilterSelectedArchivFilesForPrinting(ref List<TreeNode> archivFileNodes)
		/// <summary>
		/// löscht die archivFileNodes die nicht für den Druck verwendet werden können
		/// </summary>
		/// <param name="archivFileNodes">die ArchivTreeNodes</param>
		/// <returns><c>true</c> wenn Dateien übergeben wurden, andernfalls <c>false</c></returns>
		protected static bool FilterSelectedArchivFilesForPrinting(ref List<TreeNode> archivFileNodes)
		{
			// Code abbrechen
			if (Util.Assert(archivFileNodes != null))
				return false;

			// Nodes that cannot be printed are first collected and then removed after the loop,
			// because the list cannot change while it is being enumerated.
			List<TreeNode> deleteNodes = new List<TreeNode>();
			if (archivFileNodes != null)
			{
				foreach (TreeNode node in archivFileNodes)
				{
					// weiter bei Fehler
					if (Util.Assert(node.Tag is ArchivFile))
					{
						// A node that fails the ArchivFile check counts as unprintable.
						deleteNodes.Add(node);
						continue;
					}

					// A whole document is dropped if any one of its files has an unsupported type.
					String[] allArchivFiles = ((ArchivFile)node.Tag).Files;
					// Reset for every node, so one bad document does not mark the next one.
					Boolean unsupportedFile = false;
					foreach (String file in allArchivFiles)
					{
						// The lookup is case-insensitive through ToLower; a null extension falls
						// through to the default branch and is unsupported.
						String extension = Util.GetOriginalExtension(file);
						if (extension != null)
							extension = extension.ToLower();

						switch (extension)
						{
							// unterstützte Dateien
							case ".jpg":
							case ".gif":
							case ".tif":
							case ".txt":
							case ".png":
							case ".jpeg":
							case ".tiff":
								break;
							// alle anderen werden nicht unterstützt
							default:
								unsupportedFile = true;
								break;
						}
					}

					if (unsupportedFile)
						deleteNodes.Add(node);
				}

				// Aus der archivFileNodes-Struktur löschen
				if (deleteNodes.Count > 0)
				{
					// The message gets the number of dropped documents. Answering No cancels
					// printing; Yes removes them and prints the rest.
					String unsupportedFileFormats = Resources.IDS_UNSUPPORTED_ARCHIV_FILES_FOR_PRINTING_FOUND;
					DialogResult r = MessageBoxEx.Show(string.Format(unsupportedFileFormats, deleteNodes.Count),
						 Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

					if (r == DialogResult.No)
						return false;

					foreach (TreeNode node in deleteNodes)
						archivFileNodes.Remove(node);
				}
			}
			// Also true when the list ends up empty; PrintSelectedFiles then reports that no
			// documents were found.
			return true;
		}
		#endregion

		#region protected void PrintSelectedFiles(List<TreeNode> archivFileNodes)
		/// <summary>
		/// druckt alle Dokumente unter der gewählten Baumknotenstruktur
		/// </summary>
		/// <param name="archivFileNodes">gewählte Baumknotenstruktur</param>
		protected void PrintSelectedFiles(List<TreeNode> archivFileNodes)
		{
			// verallgemeinern um Druckungen über die Liste der Nodes durchzuführen
			if (FilterSelectedArchivFilesForPrinting(ref archivFileNodes) == false)
				return;

			// Sammeln der Pfade aller EncryptedFiles
			m_FilesToPrint = new List<String>();
			// Flattens documents into individual files, because every file is printed as its own
			// page.
			foreach (TreeNode node in archivFileNodes)
			{
				foreach (String file in ((ArchivFile)node.Tag).Files)
				{
					m_FilesToPrint.Add(file);
				}
			}

			// Reached with an empty selection or when every document was filtered out.
			if (m_FilesToPrint.Count == 0)
			{
				MessageBoxEx.Show(Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Resources.IDS_INFORMATION,
				MessageBoxIcon.Asterisk);
			}
			else if (m_FilesToPrint.Count <= 10 ||
				MessageBoxEx.Show(String.Format(Resources.IDS_PRINTING_X_DOCS_CONTINUE, archivFileNodes.Count, m_FilesToPrint.Count),
				 Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
			{
				// set printer settings
				printDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
				// Must be 0 before Print, because the first QueryPageSettings call already reads
				// m_FilesToPrint at this index.
				m_PrinterPageCounter = 0;

				// print delegate
				ShowPrintDialogDelegate d = new ShowPrintDialogDelegate(ShowPrintDialog);
				// BeginInvoke defers the dialog until the current click or key handler has
				// returned.
				this.BeginInvoke(d);
			}
		}

		/// <summary>
		/// Delegate for ShowPrintDialog, used only by the BeginInvoke call above.
		/// </summary>
		protected delegate void ShowPrintDialogDelegate();
		/// <summary>
		/// Cancelling the print dialog ends the job. If the dialog throws, the error is logged and
		/// reported, and the code then continues to Print.
		/// </summary>
		protected void ShowPrintDialog()
		{
			// Anzeigen
			try
			{
				// The dialog's Document is printDocument, so the printer chosen here is used by
				// the Print call below.
				if (printDialog.ShowDialog() != DialogResult.OK)
					return;
			}
			catch (Exception ex)
			{
				// The exception is logged before it is shown to the user.
				Util.LogException(ex);

				// After this message the method continues to the Print call below.
				MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
			}

			// Only a Win32Exception is caught here; any other exception from Print leaves this
			// method.
			try
			{
				// Print raises QueryPageSettings and then PrintPage for each page until PrintPage
				// sets HasMorePages to false.
				printDocument.Print();
			}
			catch (System.ComponentModel.Win32Exception ex)
			{
				// Logged the same way as a failure of the dialog.
				Util.LogException(ex);

				MessageBoxEx.Show(Resources.IDS_PRINT_ERROR, Resources.IDS_ERROR, MessageBoxIcon.Error);
			}
		}
		#endregion

		// get docs from all children archiv tree
		public virtual List<TreeNode> GatherAllDocumentsBelow(TreeNode treeNode)
		{
			// A null node, for example when nothing is selected, yields an empty list.
			List<TreeNode> _archivTreeNodesFiles = new List<TreeNode>();
			if (treeNode == null)
				return _archivTreeNodesFiles;

			// alle kinder
			foreach (TreeNode n in treeNode.Nodes)
				_archivTreeNodesFiles.AddRange(GatherAllDocumentsBelow(n));

			// Baumknoten ist kind
			if (treeNode.Tag is ArchivFile)
				_archivTreeNodesFiles.Add(treeNode);

			// Order is depth-first with descendants before the node itself; selecting a single
			// document returns just that document.
			return _archivTreeNodesFiles;
		}



		#region public override bool CanClose()
		/// <summary>
		/// Gibt immer <c>true</c> zurück.
		/// </summary>
		/// <returns>Gibt immer <c>true</c> zurück.</returns>
		public override bool CanClose()
		{
			// Closing is never refused; FormClosing cancels the worker and saves the tree instead.
			return true;
		}
		#endregion


		#region public override void KeyDownParent(object sender, KeyEventArgs e)
		/// <summary>
		/// Wird aufgerufen wenn eine Taste gedrückt worden ist.
		/// </summary>
		/// <param name="sender">Quelle des Ereignisses.</param>
		/// <param name="e">KeyEventArgs, die die Daten des Ereignisses enthalten.</param>
		public override void KeyDownParent(object sender, KeyEventArgs e)
		{
			// The base handler runs first, then Ctrl without Alt plus P, E or S is handled here.
			base.KeyDownParent(sender, e);

			// print documents
			if ((e.Control == true) && (e.Alt == false) && (e.KeyCode == Keys.P))
			{
				e.Handled = true;
				// Goes through the toolbar button, so the shortcut behaves exactly like a click.
				toolStripButtonPrint.PerformClick();
				return;
			}

			// export documents
			if ((e.Control == true) && (e.Alt == false) && (e.KeyCode == Keys.E))
			{
				e.Handled = true;
				// Same path as a click on the export button.
				toolStripButtonExport.PerformClick();
				return;
			}

			// sort
			if ((e.Control == true) && (e.Alt == false) && (e.KeyCode == Keys.S))
			{
				e.Handled = true;
				// Opens the sort menu; the choice is then made with the menu items.
				toolStripDropDownButtonSort.ShowDropDown();
			}
		}
		#endregion


		#region ArchivTreeForm Events
		// fire event
		public event ArchivFileEventHandler ArchivFileSelected;


		/// <summary>
		/// Nested folders are collapsed too, so reopening a folder shows only one level.
		/// </summary>
		protected virtual void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			foreach (TreeNode node in e.Node.Nodes)
				node.Collapse(false);
		}

		/// <summary>
		/// The order of the images fixes the indices: 0 Folder, 1 FolderOpen, 2 DocumentList,
		/// matching the indices used by treeView and LoadDocuments.
		/// </summary>
		protected virtual void ArchivTreeForm_Load(object sender, System.EventArgs e)
		{
			this.imageList.Images.AddRange(new System.Drawing.Bitmap[] {
              Resources.Folder, Resources.FolderOpen, Resources.DocumentList});
		}

		/// <summary>
		/// The worker starts once the form is visible, while labelLoading covers the empty tree.
		/// </summary>
		protected virtual void ArchivTreeForm_Shown(object sender, System.EventArgs e)
		{
			// Ladekennzeichen
			labelLoading.Visible = true;
			creatorThread.RunWorkerAsync();
		}

		/// <summary>
		/// A running worker is only asked to stop. DoWork checks CancellationPending and returns
		/// early.
		/// </summary>
		protected virtual void ArchivTreeForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Beenden
			if (creatorThread.IsBusy)
				creatorThread.CancelAsync();

			// Daten speichern
			if (treeView.Nodes.Count > 0)
			{
				// Baum-Daten sichern
				TreeNode[] nodes = new TreeNode[treeView.Nodes.Count];
				// The roots are copied to an array first, because Remove changes treeView.Nodes
				// while the loop runs.
				treeView.Nodes.CopyTo(nodes, 0);

				// Baum-Node-Verknüpfung löschen
				foreach (TreeNode n in nodes)
					n.Remove();

				// Baum-Daten sichern global Application Instance Daten
				Lohn24.Instance.CachedArchivTree = new List<TreeNode>();
				// The nodes were detached from this TreeView above, so a later instance can add
				// them to its own TreeView through the cache.
				Lohn24.Instance.CachedArchivTree.AddRange(nodes);
				// The same dictionary instance is shared, and its keys are the cached nodes, so
				// the counts stay valid for the reused tree.
				Lohn24.Instance.CachedArchivChildCount = m_ChildCount;
			}
		}

		/// <summary>
		/// Subscribers receive the selected ArchivFile, or null when a folder is selected.
		/// </summary>
		protected virtual void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Without a subscriber, selection changes raise nothing.
			if (ArchivFileSelected != null)
			{
				if (e.Node.Tag is ArchivFile)
					ArchivFileSelected(this, new ArchivFileEventArg((ArchivFile)e.Node.Tag));
				else
					ArchivFileSelected(this, new ArchivFileEventArg(null));
			}
		}

		/// <summary>
		/// A single click on a folder expands it, unless that folder is the one BeforeCollapse just
		/// recorded. In that case the click was the collapse itself.
		/// </summary>
		protected virtual void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (m_IgnoreAfterSelectExpandForThisNode != e.Node && !(e.Node.Tag is ArchivFile))
				e.Node.Expand();

			// Cleared after every click, so the next click on the same node expands it again.
			m_IgnoreAfterSelectExpandForThisNode = null;
		}

		/// <summary>
		/// Only the first collapse is recorded, because collapsing a parent also collapses its
		/// children through AfterCollapse.
		/// </summary>
		protected virtual void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			if (m_IgnoreAfterSelectExpandForThisNode == null)
				m_IgnoreAfterSelectExpandForThisNode = e.Node;
		}


		/// <summary>
		/// Auto-expansion follows: expanding a folder opens the path until a document is reached or
		/// the path branches.
		/// </summary>
		protected virtual void treeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if (m_IgnoreAfterExpandAutoExpanding)
				return;

			// After an expansion, no collapse suppression should remain for the next click.
			m_IgnoreAfterSelectExpandForThisNode = null;

			// Dokument liegt direkt unter dem Ordner dann auswählen
			foreach (TreeNode nod in e.Node.Nodes)
			{
				// If a document lies directly under the folder, the first one found is selected,
				// which raises AfterSelect and ArchivFileSelected.
				if (nod.Tag is ArchivFile)
				{
					treeView.SelectedNode = nod;
					treeView.Select();
					return;
				}
			}

			// nur einen Knoten öffnen
			TreeNode nodeToExpand = null;
			foreach (TreeNode nod in e.Node.Nodes)
			{
				// Counts the child folders that hold documents. As soon as a second one is found,
				// the method stops, because the path branches there.
				if (m_ChildCount.ContainsKey(nod) && m_ChildCount[nod] > 0)
				{
					// es existierne mehrere Knoten
					if (nodeToExpand != null)
						return;

					// Ersten Ordner speichern
					nodeToExpand = nod;
				}
			}

			// Existiert ein Ordner, diesen anzeigen
			if (nodeToExpand != null)
			{
				// Collapsing first makes Expand raise AfterExpand again even if the node was
				// already expanded, which repeats this logic one level down. For example, year,
				// then one folder, then one employee leads straight to that employee's first
				// document.
				nodeToExpand.Collapse();
				nodeToExpand.Expand();
			}
		}

		/// <summary>
		/// With OwnerDrawText only the text is drawn here; the icon and lines are still drawn by
		/// the TreeView.
		/// </summary>
		protected virtual void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if (e.Node == null || e.Node.Tag == null || !e.Node.IsVisible)
				return;

			// fond settings
			Font fnt = e.Node.NodeFont ?? ((TreeView)sender).Font;
			string text = "";

			// Text is taken from the tag's Name rather than node.Text; year registers show their
			// int tag.
			if (e.Node.Tag is ArchivFile)
			{
				text = ((ArchivFile)e.Node.Tag).Name;
			}
			else if (e.Node.Tag is ArchivTreeNode)
			{
				// Nodes for an employee type category are drawn in italics.
				if (((ArchivTreeNode)e.Node.Tag).Tag is Employee.EmployeeTypeCategory)
					fnt = new Font(fnt, FontStyle.Italic);

				text = ((ArchivTreeNode)e.Node.Tag).Name;

			}
			else if (e.Node.Tag is int)
				text = e.Node.Tag.ToString();


			// draw node selected
			if ((e.State & TreeNodeStates.Focused) != 0)
			{
				// The focused node is drawn with system highlight colours.
				e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Node.Bounds);
				TextRenderer.DrawText(e.Graphics, text, fnt, e.Bounds.Location, SystemColors.HighlightText);
			}
			// draw node normal
			else
			{
				// Nodes grayed by LoadDocuments keep their ForeColor here.
				Color color = SystemColors.WindowText;
				if (!e.Node.ForeColor.IsEmpty)
					color = e.Node.ForeColor;

				TextRenderer.DrawText(e.Graphics, text, fnt, e.Bounds.Location, color);
			}

			// ArchivTreeNode (tag is ArchivTreeNode) and ArchivTreeNode (tag is int)
			if (m_ChildCount.ContainsKey(e.Node))
			{
				// Shows the cached document count, with "-" for zero.
				String counterString = m_ChildCount[e.Node].ToString();
				if (m_ChildCount[e.Node] == 0)
					counterString = "-";

				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				// The count uses the small m_AlertTextFont, measured so it can be centred.
				SizeF sf = TextRenderer.MeasureText(e.Graphics, counterString, m_AlertTextFont);
				// Width in pixels of the slot to the left of the text where the count is drawn.
				int offsetRight = 20;
				// Centred in the 20-pixel slot left of the text; for a count 10 pixels wide, posx
				// is Left − 20 + 5 = Left − 15.
				int posx = e.Bounds.Left - offsetRight + (int)((offsetRight - sf.Width) / 2);
				// Centred vertically in the node's bounds.
				int posy = e.Bounds.Top + ((e.Bounds.Height - (int)sf.Height) / 2);

				// The count is always drawn in black, whether or not the node is selected.
				TextRenderer.DrawText(
					e.Graphics,
					counterString,
					m_AlertTextFont,
					new Point(posx, posy),
					Color.Black);
			}
		}


		/// <summary>
		/// The two check marks are kept mutually exclusive; the SortByName setter resorts the tree
		/// only if the value changed.
		/// </summary>
		protected virtual void toolStripMenuItemSortName_Click(object sender, System.EventArgs e)
		{
			this.toolStripMenuItemSortNumber.Checked = false;
			this.toolStripMenuItemSortName.Checked = true;
			this.SortByName = this.toolStripMenuItemSortName.Checked;
		}

		/// <summary>
		/// Same as the name item, for sorting by salary number.
		/// </summary>
		protected virtual void toolStripMenuItemSortNumber_Click(object sender, System.EventArgs e)
		{
			this.toolStripMenuItemSortNumber.Checked = true;
			this.toolStripMenuItemSortName.Checked = false;
			this.SortByName = this.toolStripMenuItemSortName.Checked;
		}


		// thread
		protected virtual void creatorThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// A tree cached by an earlier form is reused as is, with no reload of archive data.
			if (Lohn24.Instance.CachedArchivTree != null)
			{
				// The cached list and dictionary are taken by reference, not copied.
				m_NodesForTree = Lohn24.Instance.CachedArchivTree;
				m_ChildCount = Lohn24.Instance.CachedArchivChildCount;
				return;
			}

			// reset node list
			m_NodesForTree.Clear();
			// Both collections are emptied before a fresh load.
			m_ChildCount.Clear();

			// prepare all dokuments
			List<TreeNode> allArchivBaeume = Lohn24.Instance.GetAllArchivTreeNodes(this.creatorThread);
			// GetAllArchivTreeNodes receives the worker and may return early on cancellation.
			if (creatorThread.CancellationPending) return;

			// nach docs suchen
			foreach (TreeNode node in allArchivBaeume)
			{
				// register (no ArchivTreeNode)
				if (Util.Assert(node.Tag is int) == false)
				{
					// The int tag of a register is the year; it selects that year's files and the
					// right key year + "_" + ID used in LoadDocuments.
					LoadDocuments(node, Lohn24.Instance.GetArchivFiles((int)node.Tag), (int)node.Tag);
					// Cancellation is checked after each register.
					if (creatorThread.CancellationPending)
						return;
				}
			}

			// ein register/Jahr
			if (allArchivBaeume.Count == 1)
			{
				// With one register, that register's folders become the roots and each is expanded
				// one level.
				foreach (TreeNode n in allArchivBaeume[0].Nodes)
				{
					// Added to the list that RunWorkerCompleted moves into treeView.
					m_NodesForTree.Add(n);
					// expand only the first level
					n.Expand();

					// Cancellation is checked after each folder.
					if (creatorThread.CancellationPending)
						return;
				}
			}
			// mehr als ein register
			else
			{
				// expand last year and the folders of last nodes
				foreach (TreeNode n in allArchivBaeume)
				{
					// With several registers, every register becomes a root, but only the last one
					// is expanded, along with its folders that contain documents.
					m_NodesForTree.Add(n);

					// Only the last register in the list is expanded.
					if (n == allArchivBaeume[allArchivBaeume.Count - 1])
					{
						// The register node is expanded first.
						n.Expand();

						foreach (TreeNode node in n.Nodes)
						{
							// expand folder
							if (m_ChildCount[node] > 0)
								node.Expand();

							// Cancellation is checked after each folder of the last register.
							if (creatorThread.CancellationPending)
								return;
						}
					}

					// Cancellation is checked after each register.
					if (creatorThread.CancellationPending)
						return;
				}
			}

			// tree in cache
			Lohn24.Instance.CachedArchivTree = m_NodesForTree;
			// The cache holds the counts that DrawNode and AfterExpand use for these same nodes.
			Lohn24.Instance.CachedArchivChildCount = m_ChildCount;
		}

		/// <summary>
		/// Runs on the UI thread after DoWork ends, also after a cancellation or an exception.
		/// </summary>
		protected virtual void creatorThread_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// BeginUpdate suspends repainting while many roots are added at once.
			treeView.BeginUpdate();

			// Whatever DoWork managed to prepare is shown, even if it stopped early.
			treeView.Nodes.Clear();
			foreach (TreeNode n in m_NodesForTree)
				treeView.Nodes.Add(n);

			// Repainting resumes once all roots are in place.
			treeView.EndUpdate();

			// nach Mitarbeiter sortieren
			SortTreeNodes();

			// Ladekennzeichen
			labelLoading.Visible = false;

			// An error from DoWork is logged and shown after the tree has been filled.
			if (e.Error != null)
			{
				// The error is logged before the message is shown.
				Util.LogException(e.Error);
				MessageBoxEx.Show(e.Error.Message, Resources.IDS_ERROR, MessageBoxIcon.Error);
			}

			// Auto-expansion in AfterExpand is switched on only now.
			m_IgnoreAfterExpandAutoExpanding = false;
		}

		#endregion

		#region protected virtual void printDocument_PrintPage (object sender, PrintPageEventArgs e)
		/// <summary>
		/// Wird bei einem Druck aufgerufen
		/// </summary>
		/// <param name="sender">Quelle des Ereignisses.</param>
		/// <param name="e">PrintPageEventArgs, die die Daten des Ereignisses enthalten.</param>
		protected virtual void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Each page prints exactly one file from m_FilesToPrint.
			try
			{
				// Datei drucken
				Util.PrintFile(e, this.Font, m_FilesToPrint[m_PrinterPageCounter]);
			}
			catch (System.Exception)
			{
				// A file that fails to print is reported, and printing continues with the next
				// file.
				MessageBoxEx.Show(this, String.Format(Resources.IDS_COULDNT_PRINT_FILE, m_FilesToPrint[m_PrinterPageCounter]),
					Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

			// Always advances, so a failed file does not stop the job.
			m_PrinterPageCounter++;
			// Example: with 3 files, after the third page the counter is 3 and HasMorePages
			// becomes false.
			e.HasMorePages = m_PrinterPageCounter < m_FilesToPrint.Count;
		}
		#endregion

		#region protected virtual void printDocument_QueryPageSettings (object sender, QueryPageSettingsEventArgs e)
		/// <summary>
		/// Muss für jede zu druckende Seite aufgerufen werden.
		/// </summary>
		/// <param name="sender">Quelle des Ereignisses.</param>
		/// <param name="e">QueryPageSettingsEventArgs, die die Daten des Ereignisses enthalten.</param>
		protected virtual void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Runs before each PrintPage, so the settings fit the file at the current counter.
			Util.QueryPageSettings(this.m_FilesToPrint[m_PrinterPageCounter], e);
		}
		#endregion


		#region protected void toolStripButtonExport_Click(object sender, EventArgs e)
		/// <summary>
		/// Handles the Click event of the toolStripButtonExport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void toolStripButtonExport_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, the list is empty and ExportSelectedFiles shows the
			// information message.
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode));
		}

		/// <summary>
		/// Handles the Click event of the toolStripButtonPrint control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void toolStripButtonPrint_Click(object sender, System.EventArgs e)
		{
			// Prints every document below the selected node; with nothing selected,
			// PrintSelectedFiles reports that no documents were found.
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode));
		}
		#endregion


		#region Dispose
		/// <summary>
		/// Gibt alle verwendeten Betriebsmittel frei.
		/// </summary>
		/// <param name="disposing">True, um verwaltete Ressourcen zu löschen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the components container created in InitializeComponent before the base
			// class cleans up.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion


		#region Vom Windows Form-Designer generierter Code

		#region private void InitializeComponent()
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.blockHeader = new Lanravan.UI.Controls.BlockHeader();
			this.labelLoading = new System.Windows.Forms.Label();
			this.creatorThread = new System.ComponentModel.BackgroundWorker();
			this.toolStripMenuItemSortByName = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortBySalarayNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByDepartment = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByDepartmentName = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByDepartmentSalaryNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByEmployeeType = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByEmployeeTypeName = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortByEmployeeTypeSalaryNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripDropDownButtonSort = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemSortName = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(0, 46);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(662, 544);
			this.treeView.TabIndex = 0;
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView_DrawNode);
			this.treeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeCollapse);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// blockHeader
			// 
			this.blockHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(174)))), ((int)(((byte)(207)))));
			this.blockHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.blockHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.blockHeader.FontRight = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.blockHeader.ForeColor = System.Drawing.Color.White;
			this.blockHeader.Location = new System.Drawing.Point(0, 0);
			this.blockHeader.Margin = new System.Windows.Forms.Padding(0);
			this.blockHeader.Name = "blockHeader";
			this.blockHeader.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.blockHeader.Size = new System.Drawing.Size(662, 21);
			this.blockHeader.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.blockHeader.TabIndex = 52;
			this.blockHeader.Text = "Ordner";
			this.blockHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.blockHeader.TextRight = "";
			// 
			// labelLoading
			// 
			this.labelLoading.BackColor = System.Drawing.Color.White;
			this.labelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular,
																			 System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLoading.ForeColor = System.Drawing.Color.Black;
			this.labelLoading.Location = new System.Drawing.Point(0, 46);
			this.labelLoading.Name = "labelLoading";
			this.labelLoading.Size = new System.Drawing.Size(662, 544);
			this.labelLoading.TabIndex = 54;
			this.labelLoading.Text = "Daten werden geladen...";
			this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// creatorThread
			// 
			this.creatorThread.WorkerSupportsCancellation = true;
			this.creatorThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.creatorThread_DoWork);
			this.creatorThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.creatorThread_RunWorkerCompleted);
			// 
			// toolStripMenuItemSortByName
			// 
			this.toolStripMenuItemSortByName.Checked = true;
			this.toolStripMenuItemSortByName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripMenuItemSortByName.Name = "toolStripMenuItemSortByName";
			this.toolStripMenuItemSortByName.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByName.Text = "Name";
			// 
			// toolStripMenuItemSortBySalarayNumber
			// 
			this.toolStripMenuItemSortBySalarayNumber.Name = "toolStripMenuItemSortBySalarayNumber";
			this.toolStripMenuItemSortBySalarayNumber.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortBySalarayNumber.Text = "Personalnummer";
			// 
			// toolStripMenuItemSortByDepartment
			// 
			this.toolStripMenuItemSortByDepartment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																this.toolStripMenuItemSortByDepartmentName,
																this.toolStripMenuItemSortByDepartmentSalaryNumber});
			this.toolStripMenuItemSortByDepartment.Name = "toolStripMenuItemSortByDepartment";
			this.toolStripMenuItemSortByDepartment.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByDepartment.Text = "Abteilung";
			// 
			// toolStripMenuItemSortByDepartmentName
			// 
			this.toolStripMenuItemSortByDepartmentName.Name = "toolStripMenuItemSortByDepartmentName";
			this.toolStripMenuItemSortByDepartmentName.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByDepartmentName.Text = "Name";
			// 
			// toolStripMenuItemSortByDepartmentSalaryNumber
			// 
			this.toolStripMenuItemSortByDepartmentSalaryNumber.Name = "toolStripMenuItemSortByDepartmentSalaryNumber";
			this.toolStripMenuItemSortByDepartmentSalaryNumber.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByDepartmentSalaryNumber.Text = "Personalnummer";
			// 
			// toolStripMenuItemSortByEmployeeType
			// 
			this.toolStripMenuItemSortByEmployeeType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																this.toolStripMenuItemSortByEmployeeTypeName,
																this.toolStripMenuItemSortByEmployeeTypeSalaryNumber});
			this.toolStripMenuItemSortByEmployeeType.Name = "toolStripMenuItemSortByEmployeeType";
			this.toolStripMenuItemSortByEmployeeType.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByEmployeeType.Text = "Personal-Art";
			// 
			// toolStripMenuItemSortByEmployeeTypeName
			// 
			this.toolStripMenuItemSortByEmployeeTypeName.Name = "toolStripMenuItemSortByEmployeeTypeName";
			this.toolStripMenuItemSortByEmployeeTypeName.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByEmployeeTypeName.Text = "Name";
			// 
			// toolStripMenuItemSortByEmployeeTypeSalaryNumber
			// 
			this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Name = "toolStripMenuItemSortByEmployeeTypeSalaryNumber";
			this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItemSortByEmployeeTypeSalaryNumber.Text = "Personalnummer";
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.toolStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																this.toolStripDropDownButtonSort,
																this.toolStripButtonPrint,
																this.toolStripButtonExport});
			this.toolStrip1.Location = new System.Drawing.Point(0, 21);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(662, 25);
			this.toolStrip1.TabIndex = 55;
			this.toolStrip1.Text = "toolStrip";
			// 
			// toolStripDropDownButtonSort
			// 
			this.toolStripDropDownButtonSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																this.toolStripMenuItemSortName,
																this.toolStripMenuItemSortNumber});
			this.toolStripDropDownButtonSort.Image = Resources.Sort;
			this.toolStripDropDownButtonSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonSort.Name = "toolStripDropDownButtonSort";
			this.toolStripDropDownButtonSort.Size = new System.Drawing.Size(86, 22);
			this.toolStripDropDownButtonSort.Text = "Sortieren";
			this.toolStripDropDownButtonSort.ToolTipText = "Wählen Sie die Sortierung der Arbeitnehmer [Strg-S]";
			// 
			// toolStripMenuItemSortName
			// 
			this.toolStripMenuItemSortName.Checked = true;
			this.toolStripMenuItemSortName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripMenuItemSortName.Name = "toolStripMenuItemSortName";
			this.toolStripMenuItemSortName.Size = new System.Drawing.Size(170, 22);
			this.toolStripMenuItemSortName.Text = "Name";
			this.toolStripMenuItemSortName.Click += new System.EventHandler(this.toolStripMenuItemSortName_Click);
			// 
			// toolStripMenuItemSortNumber
			// 
			this.toolStripMenuItemSortNumber.Name = "toolStripMenuItemSortNumber";
			this.toolStripMenuItemSortNumber.Size = new System.Drawing.Size(170, 22);
			this.toolStripMenuItemSortNumber.Text = "Personalnummer";
			this.toolStripMenuItemSortNumber.Click += new System.EventHandler(this.toolStripMenuItemSortNumber_Click);
			// 
			// toolStripButtonPrint
			// 
			this.toolStripButtonPrint.Image = Resources.Printer;
			this.toolStripButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPrint.Name = "toolStripButtonPrint";
			this.toolStripButtonPrint.Size = new System.Drawing.Size(73, 22);
			this.toolStripButtonPrint.Text = "Drucken";
			this.toolStripButtonPrint.ToolTipText = "Druckt alle Dokumente unter dem selektierten Ordner [Strg-P]";
			this.toolStripButtonPrint.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.Image = Resources.Disk;
			this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Size = new System.Drawing.Size(90, 22);
			this.toolStripButtonExport.Text = "Exportieren";
			this.toolStripButtonExport.ToolTipText = "Exportiert alle Dokumente unter dem selektierten Ordner [Strg-E]";
			this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
			// 
			// printDialog
			// 
			this.printDialog.Document = this.printDocument;
			this.printDialog.UseEXDialog = true;
			// 
			// printDocument
			// 
			this.printDocument.DocumentName = "LANVITRA Lohn Archiv";
			this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
			this.printDocument.QueryPageSettings += new System.Drawing.Printing.QueryPageSettingsEventHandler(this.printDocument_QueryPageSettings);
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Ordner zum abspeichern der Dokumente";
			// 
			// ArchivTreeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(662, 590);
			this.Controls.Add(this.labelLoading);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.blockHeader);
			this.Name = "ArchivTreeForm";
			this.Text = "ArchivTreeForm";
			this.Load += new System.EventHandler(this.ArchivTreeForm_Load);
			this.Shown += new System.EventHandler(this.ArchivTreeForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ArchivTreeForm_FormClosing);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion


	}
}
