/*
 * Shows archive documents returned by GetNewsArchivFiles as a tree of years and archive folders,
 * and lets the user print, export, archive, mark or unmark them. A BackgroundWorker builds
 * detached TreeNodes through LoadDocuments, or reuses the nodes cached on Lohn24.Instance when the
 * form last closed. The completion handler then moves those nodes into the TreeView. m_ChildCount
 * holds the document count of each folder node: LoadDocuments fills it, RemoveNodeFromTree lowers
 * it, treeView_DrawNode paints it and treeView_AfterExpand uses it to walk down the tree. Every
 * action first gathers the ArchivFile nodes below the selection, filtered by priority, and
 * UpdateToolStrip decides whether a button acts at once or opens a drop-down of priorities.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Lanravan.UI;


namespace Lanravan.Lohn24.UI.News
{
	/// <summary>
	/// Derives from ContentForm, whose host asks CanClose and forwards key presses to
	/// KeyDownParent.
	/// </summary>
	public class NewsTreeForm : ContentForm
	{
		#region Non-Designer

		/// <summary>
		/// Small font for the document-count badge that treeView_DrawNode paints to the left of
		/// each folder's text.
		/// </summary>
		private readonly Font m_AlertTextFont = new Font("Microsoft Sans Serif", 7f, FontStyle.Regular);

		/// <summary>
		/// Chooses the comparer SortEmployeeNodes uses: names when true, salary numbers when false.
		/// </summary>
		public bool SortByName
		{
			get
			{
				return m_SortByName;
			}
			set
			{
				// Re-sorts only on a real change and only once the tree has nodes, so setting the
				// same value or sorting before loading costs nothing.
				if (m_SortByName != value)
				{
					m_SortByName = value;

					if (treeView.Nodes.Count > 0)
					{
						SortTreeNodes();
					}
				}
			}
		}

		#endregion

		#region Designer Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ImageList imageList;
		private Lanravan.UI.Controls.BlockHeader blockHeader;
		private System.Windows.Forms.Label labelLoading;
		/// <summary>
		/// Shown on right-click when the documents below the node have two or more priorities;
		/// every action then offers a submenu per priority.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip contextMenuStripNode;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrintPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrintView;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrintOptional;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrintAll;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchivPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchivView;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchivOptional;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchivAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportView;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportOptional;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportAll;
		/// <summary>
		/// Single-level menu shown on right-click when only one priority occurs below the node, so
		/// no priority choice is needed.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip contextMenuStripFile;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Drawing.Printing.PrintDocument printDocument;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMarkFile;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMarkFile;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMark;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMarkPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMarkView;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMarkOptional;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMarkAll;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMark;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMarkPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMarkView;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMarkOptional;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnMarkAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonPrint;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonExport;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonArchiv;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonMark;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonUnMark;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrintFile;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportFile;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchivFile;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPrint;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemArchiv;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExport;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// Runs creatorThread_DoWork off the UI thread; it supports cancellation, which
		/// NewsTreeForm_FormClosing requests.
		/// </summary>
		private System.ComponentModel.BackgroundWorker creatorThread;
		/// <summary>
		/// Protected so a derived form can reach the sort button and its two items, whose click
		/// handlers are virtual.
		/// </summary>
		protected System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSort;
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortName;
		protected System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSortNumber;

		#endregion

		/// <summary>
		/// One entry per printed page: each file of each selected ArchivFile, in node order, read
		/// by the two printDocument handlers through m_PrinterPageCounter.
		/// </summary>
		private System.Collections.Generic.List<string> m_FilesToPrint;
		/// <summary>
		/// Copy of the node list that was printed, handed to PrintingIsDone after
		/// printDocument.Print returns.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.Forms.TreeNode> m_NodesToPrint;
		/// <summary>
		/// Index into m_FilesToPrint of the page being printed; reset to 0 before each print job.
		/// </summary>
		private int m_PrinterPageCounter;
		/// <summary>
		/// Node that treeView_BeforeCollapse recorded, so the same click is not turned back into an
		/// expand by treeView_NodeMouseClick.
		/// </summary>
		private System.Windows.Forms.TreeNode m_IgnoreAfterSelectExpandForThisNode;
		/// <summary>
		/// Number of documents below each folder node. Entries exist only for nodes LoadDocuments
		/// kept, and the dictionary is handed to and taken back from Lohn24.Instance as a shared
		/// reference.
		/// </summary>
		private Dictionary<TreeNode, int> m_ChildCount = new Dictionary<TreeNode, int>();
		/// <summary>
		/// Stays true until creatorThread_RunWorkerCompleted has put the nodes into the tree, so
		/// expansions made during loading do not start the auto-select logic in
		/// treeView_AfterExpand.
		/// </summary>
		private bool m_IgnoreAfterExpandAutoExpanding = true;
		/// <summary>
		/// Top-level nodes built by the worker thread and added to treeView by the completion
		/// handler.
		/// </summary>
		List<TreeNode> m_NodesForTree = new List<TreeNode>();
		protected bool m_SortByName;

		/// <summary>
		/// Builds the designer controls and disables the actions, since no node is selected yet.
		/// </summary>
		public NewsTreeForm()
		{
			InitializeComponent();

			UpdateToolStrip();

			// m_SortByName starts false, so this checks the salary-number item and overrides the
			// Checked state set by the designer.
			toolStripMenuItemSortName.Checked = m_SortByName;
			toolStripMenuItemSortNumber.Checked = !m_SortByName;

			// PaperSize takes hundredths of an inch, so 827 by 1169 is 8.27 by 11.69 inches;
			// margins are zero.
			printDocument.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
			printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
		}

		/// <summary>
		/// Maps priority and done state to an index in the image list filled by NewsTreeForm_Load.
		/// Each priority value takes two slots, plain then checked, starting at 2. For example, a
		/// priority whose value is 2 and that is done gives 2 + (2 - 1) * 2 + 1 = 5, the EyeCheck
		/// image.
		/// </summary>
		private static int ImageIndex(ArchivFile af)
		{
			int image = 2 + ((int)af.Priority - 1) * 2 + (af.Done ? 1 : 0);
			return image;
		}

		/// <summary>
		/// Recursively puts the documents of one year under the folder nodes the user may see, and
		/// returns how many documents ended up in this subtree. Folders left with no documents are
		/// removed from their parent. Folders that have documents get their count stored in
		/// m_ChildCount.
		/// </summary>
		private int LoadDocuments(TreeNode parent, IEnumerable<ArchivFile> archivFiles, int year)
		{
			int count = 0;

			// The children are copied first because the recursive call may remove a child with
			// Remove(), which would change the collection during a foreach. The copy also leaves
			// out the document nodes added below, so they are never recursed into.
			TreeNode[] childList = new TreeNode[parent.Nodes.Count];

			parent.Nodes.CopyTo(childList, 0);

			foreach (TreeNode child in childList)
				count += LoadDocuments(child, archivFiles, year);

			if (parent.Tag is ArchivTreeNode)
			{
				// The right key is the year, an underscore and the folder ID, for example year
				// 2023 and folder "2" give "2023_2". Without the right the folder gets no
				// documents and is removed, unless a subfolder supplied some.
				if (Lohn24.Instance.CurrentUser.HasRightArchiv(year.ToString() + "_" + ((ArchivTreeNode)parent.Tag).ID))
				{
					Util.CreateDirectory(Lohn24.Instance.ArchivPath + year);

					foreach (ArchivFile af in archivFiles)
					{
						// Walks up from this folder to the nearest ancestor whose node stands for
						// an Employee and whose ID equals the file's Parent; emp stays null if
						// there is none.
						TreeNode tmpParent = parent;

						Employee emp = null;

						while (emp == null && tmpParent != null)
						{
							if (tmpParent.Tag is ArchivTreeNode && ((ArchivTreeNode)tmpParent.Tag).Tag is Employee && ((ArchivTreeNode)tmpParent.Tag).ID == af.Parent)
							{
								emp = ((ArchivTreeNode)tmpParent.Tag).Tag as Employee;
							}
							else
								tmpParent = tmpParent.Parent;
						}

						// Documents of this kind belonging to an employee with LohnDirekt are left
						// out while the mandant option ShowLohndirektInNews is off. This happens
						// when the file changed after the last recorded sending for its year, or
						// when GetLohnDirektMandantVersand is true for that year. Found is still
						// set, so the catch-all pass in creatorThread_DoWork does not add the file
						// to the root either.
						if (emp != null && emp.LohnDirekt && Lohn24.MandantOptions.ShowLohndirektInNews == false)
						{
							if (af.Description.Contains("Lohnabrechnung ") || af.Description.Contains("Meldebescheinigung SV ") || af.Description.Contains("Lohnsteuerbescheinigung"))
							{
								if ((Lohn24.Instance.GetLastLohn24DirektSended(int.Parse(af.Year)).HasValue == true &&
									 af.LastChange > Lohn24.Instance.GetLastLohn24DirektSended(int.Parse(af.Year)).Value) || (Lohn24.Instance.GetLohnDirektMandantVersand(int.Parse(af.Year)) == true))
								{
									af.Found = true;
									continue;
								}
							}
						}

						// Every folder scans the whole file list, and a file is attached only
						// under the folder whose ID equals its Parent.
						if (af.Parent == ((ArchivTreeNode)parent.Tag).ID)
						{
							Util.Assert(af.Files.Length > 0);

							TreeNode node = new TreeNode();
							node.Text = af.Name;
							node.Tag = af;
							node.ImageIndex = ImageIndex(af);
							node.SelectedImageIndex = ImageIndex(af);
							parent.Nodes.Add(node);

							++count;

							af.Found = true;
						}
					}
				}
			}
			// A zero count also covers folders whose subfolders were all removed, so whole empty
			// branches disappear from the bottom up.
			if (count == 0)

				parent.Remove();
			else
				m_ChildCount.Add(parent, count);

			return count;
		}


		/// <summary>
		/// Collects document nodes below treeNode and treeNode itself, children first.
		/// ArchivFilePriorities.None takes every priority. A null node, such as a missing
		/// selection, yields an empty list.
		/// </summary>
		private static List<TreeNode> GatherAllDocumentsBelow(TreeNode treeNode, ArchivFilePriorities archivFilePriorities)
		{
			List<TreeNode> result = new List<TreeNode>();

			if (treeNode == null)
				return result;

			foreach (TreeNode childNode in treeNode.Nodes)
				result.AddRange(GatherAllDocumentsBelow(childNode, archivFilePriorities));

			if (treeNode.Tag is ArchivFile)
			{
				if (archivFilePriorities == ArchivFilePriorities.None || archivFilePriorities == ((ArchivFile)treeNode.Tag).Priority)
				{
					result.Add(treeNode);
				}
			}

			return result;
		}

		/// <summary>
		/// Trims the list passed by ref to the documents that can be printed, asking the user along
		/// the way. It returns false when the user aborts, and then nothing is printed.
		/// </summary>
		private static bool FilterSelectedArchivFilesForPrinting(ref List<TreeNode> archivFileNodes)
		{
			if (Util.Assert(archivFileNodes != null))
				return false;

			List<TreeNode> prohibited = new List<TreeNode>();
			List<TreeNode> alreadyPrinted = new List<TreeNode>();

			if (archivFileNodes != null)
			{
				foreach (TreeNode archivFileNode in archivFileNodes)
				{
					if (Util.Assert(archivFileNode.Tag is ArchivFile))
					{
						prohibited.Add(archivFileNode);
						continue;
					}

					ArchivFile archivFile = (ArchivFile)archivFileNode.Tag;

					string[] files = archivFile.Files;

					bool foundUnSupportedFileFormat = false;

					// A file passes only if its original extension, lowercased, is one of the
					// image or text types below. The continue moves to the next file and skips the
					// flag. A null extension matches no case and counts as unsupported. One bad
					// file excludes the whole document.
					foreach (string file in files)
					{
						switch (Util.GetOriginalExtension(file)?.ToLower())
						{
							case ".jpg":
							case ".gif":
							case ".tif":
							case ".txt":
							case ".png":
							case ".jpeg":
							case ".tiff":
								continue;
						}
						foundUnSupportedFileFormat = true;
					}

					if (foundUnSupportedFileFormat)
					{
						prohibited.Add(archivFileNode);
						continue;
					}

					if (archivFile.Done)
						alreadyPrinted.Add(archivFileNode);
				}

				// Answering No to the notice about unsupported documents aborts. Answering Yes
				// drops them and goes on.
				if (prohibited.Count > 0)
				{
					if (MessageBoxEx.Show(string.Format(Lanravan.Lohn24.Properties.Resources.IDS_UNSUPPORTED_ARCHIV_FILES_FOR_PRINTING_FOUND, prohibited.Count), Properties.Resources.IDS_INFORMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
						return false;

					foreach (TreeNode prohibitNode in prohibited)
						archivFileNodes.Remove(prohibitNode);
				}

				// Yes drops the documents already marked done, No keeps them in the print run, and
				// Cancel aborts the print.
				if (alreadyPrinted.Count > 0)
				{
					DialogResult dr = MessageBoxEx.Show(Properties.Resources.IDS_PRINT_ALREADY_PRINTED_FILES_TOO,
																							Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel,
																							MessageBoxIcon.Question);

					if (dr == DialogResult.Cancel)
						return false;

					if (dr == DialogResult.Yes)
						foreach (TreeNode archivFileNode in alreadyPrinted)
							archivFileNodes.Remove(archivFileNode);
				}
			}

			return true;
		}

		/// <summary>
		/// Flattens the filtered documents into m_FilesToPrint, one page per file. It asks before
		/// more than ten pages, then opens the print dialog.
		/// </summary>
		private void PrintSelectedFiles(List<TreeNode> archivFileNodes)
		{
			if (FilterSelectedArchivFilesForPrinting(ref archivFileNodes) == false)
				return;

			m_FilesToPrint = new List<string>();
			m_NodesToPrint = new List<TreeNode>(archivFileNodes);

			foreach (TreeNode archivFileNode in archivFileNodes)
				foreach (string file in ((ArchivFile)archivFileNode.Tag).Files)
					m_FilesToPrint.Add(file);

			if (m_FilesToPrint.Count == 0)
			{
				MessageBoxEx.Show(Properties.Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Information);
				return;
			}

			if (m_FilesToPrint.Count > 10 && MessageBoxEx.Show(string.Format(Lanravan.Lohn24.Properties.Resources.IDS_PRINTING_X_DOCS_CONTINUE, archivFileNodes.Count, m_FilesToPrint.Count), Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			printDocument.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;

			m_PrinterPageCounter = 0;

			// BeginInvoke queues the dialog on the form's message loop, so it opens after the
			// current click or key handler has returned.
			ShowPrintDialogDelegate sp = ShowPrintDialog;
			BeginInvoke(sp);
		}

		/// <summary>
		/// Print runs synchronously, so PrintingIsDone asks about archiving only after all pages
		/// were sent. A Win32Exception from the dialog or printer is logged and shown, and then
		/// nothing is archived or marked.
		/// </summary>
		private void ShowPrintDialog()
		{
			try
			{
				if (printDialog.ShowDialog() == DialogResult.OK)
				{
					printDocument.Print();
					PrintingIsDone(m_NodesToPrint);
				}
			}
			catch (System.ComponentModel.Win32Exception exception)
			{
				Util.LogException(exception);
				MessageBoxEx.Show(Properties.Resources.IDS_PRINT_ERROR, Properties.Resources.IDS_ERROR, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Passes only the selected node itself, not the documents below it.
		/// </summary>
		public void PrintingIsDone()
		{
			List<TreeNode> selectedNodes = new List<TreeNode>(1);
			selectedNodes.Add(treeView.SelectedNode);
			PrintingIsDone(selectedNodes);
		}

		/// <summary>
		/// Offers three buttons: a result of OK archives the nodes without asking about undone
		/// files, Yes marks them done, and any other result does nothing.
		/// </summary>
		public void PrintingIsDone(List<TreeNode> archivFileNodes)
		{
			DialogResult result = MessageBoxEx.Show(Properties.Resources.IDS_ARCHIV_OR_MARK_PRINTED_DOCS_QUESTION, Properties.Resources.IDS_QUESTION, Properties.Resources.IDS_ARCHIV_BUTTON, Lanravan.Lohn24.Properties.Resources.IDS_MARK_BUTTON, Lanravan.Lohn24.Properties.Resources.IDS_CANCEL_BUTTON_TEXT, MessageBoxIcon.Question);

			if (result == DialogResult.OK)
				ArchivSelectedFiles(archivFileNodes, false);
			else if (result == DialogResult.Yes)
				MarkSelectedFiles(archivFileNodes);
		}

		private void ArchivSelectedFiles(List<TreeNode> archivFileNodes)
		{
			ArchivSelectedFiles(archivFileNodes, true);
		}

		/// <summary>
		/// Archives the given documents through Lohn24.Instance.ArchivNewsFiles and removes their
		/// nodes from the tree. The caller's list is changed in place. Returns false when the user
		/// cancels or nothing is left to archive.
		/// </summary>
		private bool ArchivSelectedFiles(List<TreeNode> archivFileNodes, bool askIfUnDoneToo)
		{
			List<TreeNode> nodesToRemove = new List<TreeNode>();

			foreach (TreeNode archivFileNode in archivFileNodes)
			{
				if (!Util.Assert(archivFileNode != null))
					if (((ArchivFile)archivFileNode.Tag).Done == false)
						nodesToRemove.Add(archivFileNode);
			}
			// Only when asking: Yes archives only the documents already marked done, No archives
			// all of them, Cancel stops.
			if (askIfUnDoneToo && nodesToRemove.Count > 0)
			{
				DialogResult dr = MessageBoxEx.Show(
						Properties.Resources.IDS_ARCHIV_UNDONE_FILES_QUESTION,
						Properties.Resources.IDS_QUESTION, MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question);

				if (dr == DialogResult.Cancel)
					return false;

				if (dr == DialogResult.Yes)
					foreach (TreeNode archivFileNode in nodesToRemove)
						archivFileNodes.Remove(archivFileNode);
			}

			if (archivFileNodes.Count == 0)
			{
				MessageBoxEx.Show(Properties.Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Properties.Resources.IDS_INFORMATION,
								MessageBoxIcon.Information);
				return false;
			}
			using (new WaitCursor())
			{
				List<ArchivFile> archivFiles = new List<ArchivFile>();

				foreach (TreeNode archivFileNode in archivFileNodes)
					if (!Util.Assert(archivFileNode != null))
						archivFiles.Add((ArchivFile)archivFileNode.Tag);

				Lohn24.Instance.ArchivNewsFiles(archivFiles);

				// Nodes are removed only after ArchivNewsFiles has run, so the counts in
				// m_ChildCount drop together with the stored state.
				foreach (TreeNode archivFileNode in archivFileNodes)
				{
					if (!Util.Assert(archivFileNode != null))
						RemoveNodeFromTree(archivFileNode);
				}

				treeView.Refresh();
			}

			UpdateToolStrip();

			return true;
		}

		/// <summary>
		/// Detaches a node and keeps m_ChildCount in step. A parent left with no children is
		/// removed the same way, recursively. Otherwise every remaining ancestor's count drops by
		/// one. For example, removing the only document of subfolder B, whose parent A counts 3,
		/// removes B and lowers A to 2.
		/// </summary>
		private void RemoveNodeFromTree(TreeNode node)
		{
			if (Util.Assert(node != null))
				return;

			// Remove this node
			TreeNode parent = node.Parent;
			node.Remove();
			m_ChildCount.Remove(node);

			// Remove emptied parent nodes too
			if (parent != null && parent.Nodes.Count == 0)
			{
				// The recursive call does the ancestor decrements itself, so returning here keeps
				// them from being counted twice.
				RemoveNodeFromTree(parent);
				return;
			}

			while (parent != null)
			{
				if (m_ChildCount.ContainsKey(parent))
					--m_ChildCount[parent];

				parent = parent.Parent;
			}
		}

		private static void MarkSelectedFiles(ICollection<TreeNode> archivFileNodes)
		{
			MarkSelectedFiles(archivFileNodes, true);
		}

		private static void UnMarkSelectedFiles(ICollection<TreeNode> archivFileNodes)
		{
			MarkSelectedFiles(archivFileNodes, false);
		}

		/// <summary>
		/// Sets Done to value on each document whose state differs, refreshes its icon, and sends
		/// only those changed files to UpdateNewsFiles. An empty input shows a notice instead.
		/// </summary>
		private static void MarkSelectedFiles(ICollection<TreeNode> archivFileNodes, bool value)
		{
			if (archivFileNodes.Count == 0)
			{
				MessageBoxEx.Show(Properties.Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Information);
				return;
			}

			List<ArchivFile> changedArchivFileList = new List<ArchivFile>();

			foreach (TreeNode archivFileNode in archivFileNodes)
			{
				if (Util.Assert(archivFileNode != null))
					continue;

				ArchivFile archivFile = (ArchivFile)archivFileNode.Tag;
				if (archivFile.Done != value)
				{
					changedArchivFileList.Add(archivFile);

					archivFile.Done = value;

					archivFileNode.ImageIndex = ImageIndex(archivFile);
					archivFileNode.SelectedImageIndex = ImageIndex(archivFile);
				}
			}

			Lohn24.Instance.UpdateNewsFiles(changedArchivFileList);
		}

		/// <summary>
		/// Copies every file of each document into a folder the user picks, under a name built from
		/// the document's data. Files already in the target ask first whether to overwrite.
		/// </summary>
		private void ExportSelectedFiles(List<TreeNode> archivFileNodes)
		{
			if (archivFileNodes.Count == 0)
			{
				MessageBoxEx.Show(Properties.Resources.IDS_NO_DOCUMENTS_FOUND_HERE, Properties.Resources.IDS_INFORMATION, MessageBoxIcon.Information);
				return;
			}

			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				using (new WaitCursor())
				{
					foreach (TreeNode archivFileNode in archivFileNodes)
					{
						if (!Util.Assert(archivFileNode.Tag is ArchivFile))
						{
							ArchivFile archivFile = (ArchivFile)archivFileNode.Tag;

							if (archivFile.Files != null)
							{
								int counter = 1;
								foreach (string originalFilePath in archivFile.Files)
								{
									// Each file is decrypted to a temporary file first, and that
									// copy is what gets written to the target folder.
									string file = Util.DeCryptFileToTempFile(originalFilePath);
									string originalExtension = Util.GetOriginalExtension(originalFilePath);

									// Year, first two characters of Month, the description made
									// filename-safe, the ID, a three-digit number per file, and
									// the original extension. For example, Year "2023", Month
									// "05", ID 17 and the second file of a ".pdf" document give
									// "2023-05_<description>_17_002.pdf".
									string filename = archivFile.Year + "-" + archivFile.Month.Substring(0, 2) + "_" +
										Util.MakeValidFilename(archivFile.Description) + "_" + archivFile.ID.ToString() +
										"_" + counter.ToString("000") +
										originalExtension;

									filename = Path.Combine(folderBrowserDialog.SelectedPath, filename);

									// Incremented before the overwrite check, so a skipped file
									// still uses up its number.
									++counter;

									if (File.Exists(filename))
									{
										DialogResult dr = MessageBoxEx.Show(this, string.Format(Lanravan.Lohn24.Properties.Resources.IDS_OVERWRITE_FILE_QUESTION, filename), Properties.Resources.IDS_WARNING, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

										// Cancel ends the whole export, including the remaining
										// documents; No skips only this file.
										if (dr == DialogResult.Cancel)
											return;

										if (dr == DialogResult.No)
											continue;
									}

									Util.CopyOverwriteFile(file, filename);
								}


							}
						}
					}

					return;
				}
			}

			return;
		}

		/// <summary>
		/// Enables the per-priority items of all five submenus according to which priorities occur
		/// below the selection, and returns how many distinct priorities were found, 0 to 3. For
		/// example, documents of priorities Print and View only give 2. Returns 0 without touching
		/// the items when nothing is selected.
		/// </summary>
		private int UpdateContextMenuItems()
		{
			if (treeView.SelectedNode == null)
				return 0;

			bool enablePrint = false;
			bool enableView = false;
			bool enableOptional = false;

			List<TreeNode> archivFileNodes = GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None);

			foreach (TreeNode archivFileNode in archivFileNodes)
			{
				ArchivFile archivFile = (ArchivFile)archivFileNode.Tag;
				if (archivFile.Priority == ArchivFilePriorities.Optional) enableOptional = true;
				else if (archivFile.Priority == ArchivFilePriorities.Print) enablePrint = true;
				else if (archivFile.Priority == ArchivFilePriorities.View) enableView = true;
				else
				{
					// An unknown priority is treated as Optional, so its documents still have an
					// item through which they can be reached.
					Util.Assert(false, "Unknown priority:" + archivFile.Priority.ToString());
					enableOptional = true;
				}

				// Once all three priorities are seen, more documents cannot change the outcome.
				if (enablePrint && enableView && enableOptional)
					break;
			}

			toolStripMenuItemPrintPrint.Enabled = enablePrint;
			toolStripMenuItemPrintView.Enabled = enableView;
			toolStripMenuItemPrintOptional.Enabled = enableOptional;

			toolStripMenuItemExportPrint.Enabled = enablePrint;
			toolStripMenuItemExportView.Enabled = enableView;
			toolStripMenuItemExportOptional.Enabled = enableOptional;

			toolStripMenuItemArchivPrint.Enabled = enablePrint;
			toolStripMenuItemArchivView.Enabled = enableView;
			toolStripMenuItemArchivOptional.Enabled = enableOptional;

			toolStripMenuItemMarkPrint.Enabled = enablePrint;
			toolStripMenuItemMarkView.Enabled = enableView;
			toolStripMenuItemMarkOptional.Enabled = enableOptional;

			toolStripMenuItemUnMarkPrint.Enabled = enablePrint;
			toolStripMenuItemUnMarkView.Enabled = enableView;
			toolStripMenuItemUnMarkOptional.Enabled = enableOptional;

			return Convert.ToInt32(enablePrint) + Convert.ToInt32(enableView) + Convert.ToInt32(enableOptional);
		}

		/// <summary>
		/// Enables the action buttons for a selection and decides how they behave. With no
		/// documents below it they are disabled. With one priority they lose their drop-down, so
		/// the MouseUp handlers act at once on all documents. With more they share the DropDown of
		/// the matching context submenu.
		/// </summary>
		private void UpdateToolStrip()
		{
			toolStripDropDownButtonPrint.Enabled = treeView.SelectedNode != null;
			toolStripDropDownButtonExport.Enabled = treeView.SelectedNode != null;
			toolStripDropDownButtonArchiv.Enabled = treeView.SelectedNode != null;
			toolStripDropDownButtonMark.Enabled = treeView.SelectedNode != null;
			toolStripDropDownButtonUnMark.Enabled = treeView.SelectedNode != null;
			// Sorting needs nodes to exist, not a selection.
			toolStripDropDownButtonSort.Enabled = treeView.Nodes.Count > 0;

			if (treeView.SelectedNode != null)
			{
				switch (UpdateContextMenuItems())
				{
					case 0:
						toolStripDropDownButtonPrint.Enabled = false;
						toolStripDropDownButtonExport.Enabled = false;
						toolStripDropDownButtonArchiv.Enabled = false;
						toolStripDropDownButtonMark.Enabled = false;
						toolStripDropDownButtonUnMark.Enabled = false;
						break;
					case 1:
						toolStripDropDownButtonPrint.ShowDropDownArrow = false;
						toolStripDropDownButtonExport.ShowDropDownArrow = false;
						toolStripDropDownButtonArchiv.ShowDropDownArrow = false;
						toolStripDropDownButtonMark.ShowDropDownArrow = false;
						toolStripDropDownButtonUnMark.ShowDropDownArrow = false;
						// An empty drop-down, not null, which Mono's setter does not take.
						toolStripDropDownButtonPrint.DropDown = new ToolStripDropDown();
						toolStripDropDownButtonExport.DropDown = new ToolStripDropDown();
						toolStripDropDownButtonArchiv.DropDown = new ToolStripDropDown();
						toolStripDropDownButtonMark.DropDown = new ToolStripDropDown();
						toolStripDropDownButtonUnMark.DropDown = new ToolStripDropDown();
						break;
					default:
						toolStripDropDownButtonPrint.ShowDropDownArrow = true;
						toolStripDropDownButtonExport.ShowDropDownArrow = true;
						toolStripDropDownButtonArchiv.ShowDropDownArrow = true;
						toolStripDropDownButtonMark.ShowDropDownArrow = true;
						toolStripDropDownButtonUnMark.ShowDropDownArrow = true;
						// The button and the context menu item show the same DropDown object, so
						// the items enabled by UpdateContextMenuItems apply to both.
						toolStripDropDownButtonPrint.DropDown = toolStripMenuItemPrint.DropDown;
						toolStripDropDownButtonExport.DropDown = toolStripMenuItemExport.DropDown;
						toolStripDropDownButtonArchiv.DropDown = toolStripMenuItemArchiv.DropDown;
						toolStripDropDownButtonMark.DropDown = toolStripMenuItemMark.DropDown;
						toolStripDropDownButtonUnMark.DropDown = toolStripMenuItemUnMark.DropDown;
						break;
				}
			}
		}

		/// <summary>
		/// Finds the folder with ID "2" and sorts the employee nodes below it. With several years
		/// the top-level nodes carry the year as an int Tag, so the search goes one level deeper.
		/// With a single year its children are the top level.
		/// </summary>
		protected void SortTreeNodes()
		{
			if (treeView.Nodes.Count == 0)
				return;

			labelLoading.Visible = true;

			if (treeView.Nodes[0].Tag is int)
			{
				foreach (TreeNode node in treeView.Nodes)
				{
					foreach (TreeNode childNode in node.Nodes)
					{
						if (childNode.Tag is ArchivTreeNode && ((ArchivTreeNode)childNode.Tag).ID == "2")
						{
							SortEmployeeNodes(childNode);
						}
					}
				}
			}
			else
			{
				foreach (TreeNode childNode in treeView.Nodes)
				{
					if (childNode.Tag is ArchivTreeNode && ((ArchivTreeNode)childNode.Tag).ID == "2")
					{
						SortEmployeeNodes(childNode);
					}
				}
			}

			labelLoading.Visible = false;
		}

		/// <summary>
		/// For each child folder whose ID starts with "2.-", orders its ArchivTreeNode children
		/// with the comparer chosen by m_SortByName.
		/// </summary>
		protected void SortEmployeeNodes(TreeNode folderNode)
		{
			foreach (TreeNode node in folderNode.Nodes)
			{
				if (node.Tag is ArchivTreeNode && ((ArchivTreeNode)node.Tag).ID.StartsWith("2.-"))
				{
					List<TreeNode> list = new List<TreeNode>(node.Nodes.Count);
					foreach (TreeNode childNode in node.Nodes)
					{
						if (!Util.Assert(childNode.Tag is ArchivTreeNode))
							list.Add(childNode);
					}
					list.Sort(m_SortByName ? (IComparer<TreeNode>)new Archiv.EmployeeArchivTreeNodeNameComparer() : new Archiv.EmployeeArchivTreeNodeSalaryNumberComparer());

					// Rebuilds the children only when there are at least two and the first one is
					// not a "loading" or "empty" placeholder.
					if (node.Nodes.Count > 1 && node.Nodes[0].Tag.ToString() != "loading" && node.Nodes[0].Tag.ToString() != "empty")
					{
						node.Nodes.Clear();

						node.Nodes.AddRange(list.ToArray());
					}
				}
			}

			// Applies the same sort to folderNode itself when it is a "2.-" folder sitting
			// directly under the "2" folder.
			if (folderNode.Parent != null && folderNode.Parent.Tag is ArchivTreeNode && ((ArchivTreeNode)folderNode.Parent.Tag).ID == "2")
			{
				if (folderNode.Tag is ArchivTreeNode && ((ArchivTreeNode)folderNode.Tag).ID.StartsWith("2.-"))
				{
					List<TreeNode> list = new List<TreeNode>(folderNode.Nodes.Count);
					foreach (TreeNode childNode in folderNode.Nodes)
					{
						if (!Util.Assert(childNode.Tag is ArchivTreeNode))
							list.Add(childNode);
					}
					list.Sort(m_SortByName ? (IComparer<TreeNode>)new Archiv.EmployeeArchivTreeNodeNameComparer() : new Archiv.EmployeeArchivTreeNodeSalaryNumberComparer());

					if (folderNode.Nodes.Count > 1 && folderNode.Nodes[0].Tag.ToString() != "loading" && folderNode.Nodes[0].Tag.ToString() != "empty")
					{
						folderNode.Nodes.Clear();

						folderNode.Nodes.AddRange(list.ToArray());
					}
				}
			}
		}

		#region ContentForm-Overrides

		public override bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// Ctrl+M marks, Ctrl+Alt+M unmarks, Ctrl+P prints, Ctrl+E exports and Ctrl+A archives.
		/// Each one opens the button's drop-down when several priorities are present, and otherwise
		/// acts on every document below the selection.
		/// </summary>
		public override void KeyDownParent(object sender, KeyEventArgs e)
		{
			base.KeyDownParent(sender, e);

			if (e.Control && !e.Alt && e.KeyCode == Keys.M)
			{
				e.Handled = true;

				if (toolStripDropDownButtonMark.HasDropDownItems)
					toolStripDropDownButtonMark.ShowDropDown();
				else
				{
					MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
				}
			}
			else if (e.Control && e.Alt && e.KeyCode == Keys.M)
			{
				e.Handled = true;

				if (toolStripDropDownButtonUnMark.HasDropDownItems)
					toolStripDropDownButtonUnMark.ShowDropDown();
				else
				{
					UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
				}
			}
			else if (e.Control && !e.Alt && e.KeyCode == Keys.P)
			{
				e.Handled = true;

				if (toolStripDropDownButtonPrint.HasDropDownItems)
					toolStripDropDownButtonPrint.ShowDropDown();
				else
				{
					PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
				}
			}
			else if (e.Control && !e.Alt && e.KeyCode == Keys.E)
			{
				e.Handled = true;

				if (toolStripDropDownButtonExport.HasDropDownItems)
					toolStripDropDownButtonExport.ShowDropDown();
				else
				{
					ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
				}
			}
			else if (e.Control && !e.Alt && e.KeyCode == Keys.A)
			{
				e.Handled = true;

				if (toolStripDropDownButtonArchiv.HasDropDownItems)
					toolStripDropDownButtonArchiv.ShowDropDown();
				else
				{
					ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
				}
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// The order of these images fixes the indices: 0 and 1 are folder images, and ImageIndex
		/// maps documents onto 2 to 7.
		/// </summary>
		private void NewsTreeForm_Load(object sender, System.EventArgs e)
		{
			imageList.Images.AddRange(new Image[]
				{
					Lanravan.Lohn24.Properties.Resources.Folder,
					Lanravan.Lohn24.Properties.Resources.FolderOpen,
					Lanravan.Lohn24.Properties.Resources.DocumentList,
					Lanravan.Lohn24.Properties.Resources.DocumentListCheck,
					Lanravan.Lohn24.Properties.Resources.Eye,
					Lanravan.Lohn24.Properties.Resources.EyeCheck,
					Lanravan.Lohn24.Properties.Resources.Printer,
					Lanravan.Lohn24.Properties.Resources.PrinterCheck
				}
			);
		}

		/// <summary>
		/// Starts the tree build only once the form is visible, with the loading label covering the
		/// empty tree until creatorThread_RunWorkerCompleted hides it.
		/// </summary>
		private void NewsTreeForm_Shown(object sender, System.EventArgs e)
		{
			labelLoading.Visible = true;

			creatorThread.RunWorkerAsync();
		}

		/// <summary>
		/// Keeps the built tree for the next opening instead of rebuilding it.
		/// </summary>
		private void NewsTreeForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (creatorThread.IsBusy)
				creatorThread.CancelAsync();

			if (treeView.Nodes.Count > 0)
			{
				// Unhooked first so that removing the nodes, and with them the selection, does not
				// run the selection handler that notifies listeners and marks files.
				treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);

				TreeNode[] nodes = new TreeNode[treeView.Nodes.Count];
				treeView.Nodes.CopyTo(nodes, 0);

				// A TreeNode can belong to only one TreeView, so the nodes are detached before the
				// next form adds them to its own tree.
				foreach (TreeNode node in nodes)
					node.Remove();

				Lohn24.Instance.CachedNewsTree = new List<TreeNode>();
				Lohn24.Instance.CachedNewsTree.AddRange(nodes);
				// The dictionary itself is handed over, not a copy, so the next form continues
				// with the same counts.
				Lohn24.Instance.CachedNewsChildCount = m_ChildCount;
			}
		}

		/// <summary>
		/// Runs on the worker thread and only builds detached nodes;
		/// creatorThread_RunWorkerCompleted puts them into the control. A cached tree is reused as
		/// it is.
		/// </summary>
		private void creatorThread_DoWork(object sender, DoWorkEventArgs e)
		{
			if (Lohn24.Instance.CachedNewsTree == null)
			{
				m_NodesForTree.Clear();
				m_ChildCount.Clear();

				List<TreeNode> rootNodeList = new List<TreeNode>();

				foreach (int year in Lohn24.Instance.GetAllLohnYears())
				{
					List<ArchivFile> archivFiles = Lohn24.Instance.GetNewsArchivFiles(year);

					if (archivFiles.Count > 0)
					{
						// The worker is passed along, and a null result ends the build early. The
						// tree then stays empty, because m_NodesForTree is filled only after the
						// year loop.
						List<TreeNode> lohnNodes = Lohn24.Instance.GetAllArchivTreeNodes(year, true, creatorThread);

						if (lohnNodes == null)
							return;

						TreeNode root = lohnNodes[0];

						rootNodeList.Add(root);
						// The root node's Tag holds the year as an int, which LoadDocuments uses
						// for the right checks and SortTreeNodes uses to detect the multi-year
						// layout.
						LoadDocuments(root, archivFiles, (int)root.Tag);

						// Loads the not-added News-Files in a TreeViewNode
						// The most of the docs are added to treeview in LoadDocument() before, this is done for the rest of the docs.
						if (Lohn24.Instance.CurrentUser.GetRightArchivType() == User.RightArchivType.All)
						{
							foreach (ArchivFile af in archivFiles)
							{
								if (Util.Assert(af.Found))
								{
									// Create node
									TreeNode node = new TreeNode();
									node.Text = af.Name;
									node.Tag = af;
									node.ImageIndex = ImageIndex(af);
									node.SelectedImageIndex = ImageIndex(af);
									root.Nodes.Add(node);

									af.Found = true;
								}
							}
						}
					}
				}

				// With one year its root is left out and its folders become top-level nodes, each
				// expanded. With several years every root is shown, and only the last one and its
				// direct children are expanded.
				if (rootNodeList.Count == 1)
				{
					foreach (TreeNode rootNode in rootNodeList[0].Nodes) // Do not show root node
					{
						m_NodesForTree.Add(rootNode);
						rootNode.Expand();
					}
				}
				else
				{
					foreach (TreeNode rootNode in rootNodeList)
					{
						m_NodesForTree.Add(rootNode);

						if (rootNode == rootNodeList[rootNodeList.Count - 1])
						{
							rootNode.Expand();
							foreach (TreeNode tn in rootNode.Nodes)
								tn.Expand();
						}
					}
				}
			}
			else
			{
				m_NodesForTree = Lohn24.Instance.CachedNewsTree;
				m_ChildCount = Lohn24.Instance.CachedNewsChildCount;
			}
		}

		/// <summary>
		/// Runs on the UI thread once the worker ends, including after an error. BeginUpdate and
		/// EndUpdate keep the tree from redrawing for every added node.
		/// </summary>
		private void creatorThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			treeView.BeginUpdate();
			treeView.Nodes.Clear();
			foreach (var node in m_NodesForTree)
			{
				treeView.Nodes.Add(node);
			}

			treeView.EndUpdate();

			UpdateToolStrip();

			labelLoading.Visible = false;

			if (e.Error != null)
			{
				Util.LogException(e.Error);
				MessageBoxEx.Show(e.Error.Message, Properties.Resources.IDS_ERROR, MessageBoxIcon.Error);
			}

			// Cleared last, so expansions carried over from the build do not trigger the
			// auto-select in treeView_AfterExpand.
			m_IgnoreAfterExpandAutoExpanding = false;
		}

		#region Tree stuff

		/// <summary>
		/// Tells listeners which document was picked, or null for a folder. Documents that are not
		/// of Print priority are marked done just by selecting them.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node.Tag is ArchivFile)
			{
				ArchivFile tag = (ArchivFile)e.Node.Tag;

				if (ArchivFileSelected != null)
					ArchivFileSelected(this, new EventArgs.ArchivFileEventArg(tag));

				if (tag.Priority != ArchivFilePriorities.Print)
					MarkSelectedFiles(new List<TreeNode>(1) { e.Node });
			}
			else
			{
				if (ArchivFileSelected != null)
					ArchivFileSelected(this, new EventArgs.ArchivFileEventArg(null));
			}

			UpdateToolStrip();
		}

		/// <summary>
		/// A click on a folder also expands it, except on the node that treeView_BeforeCollapse
		/// just recorded, so that a click which collapsed a node does not open it again.
		/// </summary>
		private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (m_IgnoreAfterSelectExpandForThisNode != e.Node && !(e.Node.Tag is ArchivFile))
				e.Node.Expand();

			m_IgnoreAfterSelectExpandForThisNode = null;
		}

		private void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			// Only the first node collapsed since the last reset is kept; collapses of its
			// children do not overwrite it.
			if (m_IgnoreAfterSelectExpandForThisNode == null)
				m_IgnoreAfterSelectExpandForThisNode = e.Node;
		}

		/// <summary>
		/// After a user expand, walks toward the documents. If a direct child is a document, that
		/// child is selected. Otherwise, if exactly one child folder still counts documents, that
		/// child is opened, which raises this handler again one level down. Two or more such
		/// folders end the walk.
		/// </summary>
		private void treeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if (m_IgnoreAfterExpandAutoExpanding)
				return;

			m_IgnoreAfterSelectExpandForThisNode = null;

			foreach (TreeNode node in e.Node.Nodes)
			{
				if (node.Tag is ArchivFile)
				{
					treeView.SelectedNode = node;
					// Focusing the tree after setting SelectedNode raises treeView_AfterSelect,
					// which can mark the document done.
					treeView.Select();
					return;
				}
			}

			TreeNode expanded = null;

			foreach (TreeNode node in e.Node.Nodes)
			{
				if (m_ChildCount.ContainsKey(node) && m_ChildCount[node] > 0)
				{
					if (expanded != null)
						return;

					expanded = node;
				}
			}

			if (expanded != null)
			{
				// Collapsing first makes the Expand a real state change, so AfterExpand runs for
				// the child and the walk continues.
				expanded.Collapse();
				expanded.Expand();
			}
		}
		#endregion

		/// <summary>
		/// Prints exactly one file per page. A file that fails is reported and skipped; the counter
		/// still advances, so the job goes on with the next file.
		/// </summary>
		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			try
			{
				Util.PrintFile(e, this.Font, m_FilesToPrint[m_PrinterPageCounter]);
			}
			catch (Exception)
			{
				MessageBoxEx.Show(this, string.Format(Lanravan.Lohn24.Properties.Resources.IDS_COULDNT_PRINT_FILE, m_FilesToPrint[m_PrinterPageCounter]), Properties.Resources.IDS_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			++m_PrinterPageCounter;

			e.HasMorePages = (m_PrinterPageCounter < m_FilesToPrint.Count);
		}

		/// <summary>
		/// Runs before each page with the same counter value PrintPage then uses, so the page
		/// settings match the file printed on it.
		/// </summary>
		private void printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
			Util.QueryPageSettings(m_FilesToPrint[m_PrinterPageCounter], e);
		}

		/// <summary>
		/// A right-click first selects the node under the pointer. A single priority below it shows
		/// the flat file menu, several show the menu with per-priority submenus. The tool strip is
		/// refreshed after any button.
		/// </summary>
		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				System.Drawing.Point p = new System.Drawing.Point(e.X, e.Y);
				TreeNode node = treeView.GetNodeAt(p);

				if (node != null)
				{
					treeView.SelectedNode = node;

					int enabledSubItems = UpdateContextMenuItems();

					if (Util.Assert(enabledSubItems > 0))
						return;
					else if (enabledSubItems == 1)
						contextMenuStripFile.Show(treeView, p);
					else
						contextMenuStripNode.Show(treeView, p);
				}
			}

			UpdateToolStrip();
		}

		/// <summary>
		/// With OwnerDrawText only the text part is drawn here. Focused nodes get a highlight over
		/// Node.Bounds. Employee type categories are shown in italics. Folders listed in
		/// m_ChildCount get their count, or "-" at zero, centred in a 20-pixel strip left of the
		/// text.
		/// </summary>
		private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if (e.Node == null || e.Node.Tag == null || e.Node.IsVisible == false)
				return;

			Font treeFont = e.Node.NodeFont ?? ((TreeView)sender).Font;

			string text = "";

			if (e.Node.Tag is ArchivFile)
				text = ((ArchivFile)e.Node.Tag).Name;
			else if (e.Node.Tag is ArchivTreeNode)
			{
				if (((ArchivTreeNode)e.Node.Tag).Tag is Employee.EmployeeTypeCategory)
					treeFont = new Font(treeFont, FontStyle.Italic);

				text = ((ArchivTreeNode)e.Node.Tag).Name;
			}
			else if (e.Node.Tag is int)
			{
				text = e.Node.Tag.ToString();
			}


			if ((e.State & TreeNodeStates.Focused) != 0)
			{
				e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Node.Bounds);
				TextRenderer.DrawText(e.Graphics, text, treeFont, e.Bounds.Location, SystemColors.HighlightText);
			}
			else
			{
				Color c = SystemColors.WindowText;
				if (!e.Node.ForeColor.IsEmpty)
					c = e.Node.ForeColor;

				TextRenderer.DrawText(e.Graphics, text, treeFont, e.Bounds.Location, c);
			}

			if (m_ChildCount.ContainsKey(e.Node))
			{
				string text2 = m_ChildCount[e.Node].ToString();
				if (m_ChildCount[e.Node] == 0)
					text2 = "-";

				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				SizeF size = TextRenderer.MeasureText(e.Graphics, text2, m_AlertTextFont);

				// For example, a badge 10 pixels wide sits at Left - 20 + 5, i.e. 15 pixels left
				// of the text, centred vertically in the row.
				int x = e.Bounds.Left - 20 + (int)((20 - size.Width) / 2);
				int y = e.Bounds.Top + (e.Bounds.Height - (int)size.Height) / 2;

				TextRenderer.DrawText(e.Graphics, text2, m_AlertTextFont, new Point(x, y), Color.Black);
			}
		}

		/// <summary>
		/// Collapse(false) also collapses the children's own descendants, so the subtree is closed
		/// when the folder is opened again.
		/// </summary>
		private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			foreach (TreeNode childNode in e.Node.Nodes)
				childNode.Collapse(false);
		}

		protected virtual void toolStripMenuItemSortName_Click(object sender, System.EventArgs e)
		{
			// Menu items do not check themselves on click, so this handler and the one below set
			// both items.
			toolStripMenuItemSortNumber.Checked = false;
			toolStripMenuItemSortName.Checked = true;
			SortByName = toolStripMenuItemSortName.Checked;
		}

		protected virtual void toolStripMenuItemSortNumber_Click(object sender, System.EventArgs e)
		{
			toolStripMenuItemSortNumber.Checked = true;
			toolStripMenuItemSortName.Checked = false;
			SortByName = toolStripMenuItemSortName.Checked;
		}

		/// <summary>
		/// Each menu item gathers the documents below the selection with one priority, or None for
		/// all, and passes them to print, export, archive, mark or unmark.
		/// </summary>
		private void toolStripMenuItemPrintPrint_Click(object sender, System.EventArgs e)
		{
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Print));
		}

		private void toolStripMenuItemPrintView_Click(object sender, System.EventArgs e)
		{
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.View));
		}

		private void toolStripMenuItemPrintOptional_Click(object sender, System.EventArgs e)
		{
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Optional));
		}

		private void toolStripMenuItemPrintAll_Click(object sender, System.EventArgs e)
		{
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemExportPrint_Click(object sender, System.EventArgs e)
		{
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Print));
		}

		private void toolStripMenuItemExportView_Click(object sender, System.EventArgs e)
		{
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.View));
		}

		private void toolStripMenuItemExportOptional_Click(object sender, System.EventArgs e)
		{
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Optional));
		}

		private void toolStripMenuItemExportAll_Click(object sender, System.EventArgs e)
		{
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemArchivPrint_Click(object sender, System.EventArgs e)
		{
			ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Print));
		}

		private void toolStripMenuItemArchivView_Click(object sender, System.EventArgs e)
		{
			ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.View));
		}

		private void toolStripMenuItemArchivOptional_Click(object sender, System.EventArgs e)
		{
			ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Optional));
		}

		private void toolStripMenuItemArchivAll_Click(object sender, System.EventArgs e)
		{
			ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemMarkPrint_Click(object sender, System.EventArgs e)
		{
			MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Print));
		}

		private void toolStripMenuItemMarkView_Click(object sender, System.EventArgs e)
		{
			MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.View));
		}

		private void toolStripMenuItemMarkOptional_Click(object sender, System.EventArgs e)
		{
			MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Optional));
		}

		private void toolStripMenuItemMarkAll_Click(object sender, System.EventArgs e)
		{
			MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemUnMarkPrint_Click(object sender, System.EventArgs e)
		{
			UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Print));
		}

		private void toolStripMenuItemUnMarkView_Click(object sender, System.EventArgs e)
		{
			UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.View));
		}

		private void toolStripMenuItemUnMarkOptional_Click(object sender, System.EventArgs e)
		{
			UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.Optional));
		}

		private void toolStripMenuItemUnMarkAll_Click(object sender, System.EventArgs e)
		{
			UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		/// <summary>
		/// Items of the single-level file menu, shown when only one priority occurs, so they always
		/// take every priority.
		/// </summary>
		private void toolStripMenuItemPrintFile_Click(object sender, System.EventArgs e)
		{
			PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemExportFile_Click(object sender, System.EventArgs e)
		{
			ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemArchivFile_Click(object sender, System.EventArgs e)
		{
			ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemMarkFile_Click(object sender, System.EventArgs e)
		{
			MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripMenuItemUnMarkFile_Click(object sender, System.EventArgs e)
		{
			UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		/// <summary>
		/// Acts only when the button has no drop-down items, that is when UpdateToolStrip found a
		/// single priority; otherwise the drop-down opens and its items do the work.
		/// </summary>
		private void toolStripDropDownButtonPrint_MouseUp(object sender, MouseEventArgs e)
		{
			if (!toolStripDropDownButtonPrint.HasDropDownItems)
				PrintSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripDropDownButtonExport_MouseUp(object sender, MouseEventArgs e)
		{
			if (!toolStripDropDownButtonExport.HasDropDownItems)
				ExportSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripDropDownButtonArchiv_MouseUp(object sender, MouseEventArgs e)
		{
			if (!toolStripDropDownButtonArchiv.HasDropDownItems)
				ArchivSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripDropDownButtonMark_MouseUp(object sender, MouseEventArgs e)
		{
			if (!toolStripDropDownButtonMark.HasDropDownItems)
				MarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		private void toolStripDropDownButtonUnMark_MouseUp(object sender, MouseEventArgs e)
		{
			if (!toolStripDropDownButtonUnMark.HasDropDownItems)
				UnMarkSelectedFiles(GatherAllDocumentsBelow(treeView.SelectedNode, ArchivFilePriorities.None));
		}

		/// <summary>
		/// Raised on each selection with the selected ArchivFile, or with null when a folder is
		/// selected.
		/// </summary>
		public event Delegates.ArchivFileEventHandler ArchivFileSelected;
		private delegate void ShowPrintDialogDelegate();

		#endregion

		#region Designer Handling

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStripMenuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrintPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrintView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrintOptional = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemPrintAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemArchiv = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemArchivPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemArchivView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemArchivOptional = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemArchivAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportOptional = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPrintFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemExportFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemArchivFile = new System.Windows.Forms.ToolStripMenuItem();
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStripNode = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemMark = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMarkPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMarkView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMarkOptional = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemMarkAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemUnMark = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemUnMarkPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemUnMarkView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemUnMarkOptional = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemUnMarkAll = new System.Windows.Forms.ToolStripMenuItem();
			this.blockHeader = new Lanravan.UI.Controls.BlockHeader();
			this.labelLoading = new System.Windows.Forms.Label();
			this.contextMenuStripFile = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemMarkFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemUnMarkFile = new System.Windows.Forms.ToolStripMenuItem();
			this.printDialog = new System.Windows.Forms.PrintDialog();
			this.printDocument = new System.Drawing.Printing.PrintDocument();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripDropDownButtonSort = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemSortName = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSortNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripDropDownButtonPrint = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripDropDownButtonExport = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripDropDownButtonArchiv = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripDropDownButtonMark = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripDropDownButtonUnMark = new System.Windows.Forms.ToolStripDropDownButton();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.creatorThread = new System.ComponentModel.BackgroundWorker();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
			toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuStripNode.SuspendLayout();
			this.contextMenuStripFile.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new System.Drawing.Size(216, 6);
			// 
			// toolStripMenuItemPrint
			// 
			this.toolStripMenuItemPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPrintPrint,
            this.toolStripMenuItemPrintView,
            this.toolStripMenuItemPrintOptional,
            this.toolStripSeparator2,
            this.toolStripMenuItemPrintAll});
			this.toolStripMenuItemPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemPrint.Name = "toolStripMenuItemPrint";
			this.toolStripMenuItemPrint.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemPrint.Text = "Drucken";
			// 
			// toolStripMenuItemPrintPrint
			// 
			this.toolStripMenuItemPrintPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemPrintPrint.Name = "toolStripMenuItemPrintPrint";
			this.toolStripMenuItemPrintPrint.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemPrintPrint.Text = "Alle Druck-Dokumente";
			this.toolStripMenuItemPrintPrint.Click += new System.EventHandler(this.toolStripMenuItemPrintPrint_Click);
			// 
			// toolStripMenuItemPrintView
			// 
			this.toolStripMenuItemPrintView.Image = global::Lanravan.Lohn24.Properties.Resources.Eye;
			this.toolStripMenuItemPrintView.Name = "toolStripMenuItemPrintView";
			this.toolStripMenuItemPrintView.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemPrintView.Text = "Alle Sicht-Dokumente";
			this.toolStripMenuItemPrintView.Click += new System.EventHandler(this.toolStripMenuItemPrintView_Click);
			// 
			// toolStripMenuItemPrintOptional
			// 
			this.toolStripMenuItemPrintOptional.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
			this.toolStripMenuItemPrintOptional.Name = "toolStripMenuItemPrintOptional";
			this.toolStripMenuItemPrintOptional.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemPrintOptional.Text = "Alle optionalen Dokumente";
			this.toolStripMenuItemPrintOptional.Click += new System.EventHandler(this.toolStripMenuItemPrintOptional_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(216, 6);
			// 
			// toolStripMenuItemPrintAll
			// 
			this.toolStripMenuItemPrintAll.Image = global::Lanravan.Lohn24.Properties.Resources.Envelope;
			this.toolStripMenuItemPrintAll.Name = "toolStripMenuItemPrintAll";
			this.toolStripMenuItemPrintAll.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemPrintAll.Text = "Alle Dokumente";
			this.toolStripMenuItemPrintAll.Click += new System.EventHandler(this.toolStripMenuItemPrintAll_Click);
			// 
			// toolStripMenuItemArchiv
			// 
			this.toolStripMenuItemArchiv.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemArchivPrint,
            this.toolStripMenuItemArchivView,
            this.toolStripMenuItemArchivOptional,
            this.toolStripSeparator1,
            this.toolStripMenuItemArchivAll});
			this.toolStripMenuItemArchiv.Image = global::Lanravan.Lohn24.Properties.Resources.Folder;
			this.toolStripMenuItemArchiv.Name = "toolStripMenuItemArchiv";
			this.toolStripMenuItemArchiv.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemArchiv.Text = "Archivieren";
			// 
			// toolStripMenuItemArchivPrint
			// 
			this.toolStripMenuItemArchivPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemArchivPrint.Name = "toolStripMenuItemArchivPrint";
			this.toolStripMenuItemArchivPrint.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemArchivPrint.Text = "Alle Druck-Dokumente";
			this.toolStripMenuItemArchivPrint.Click += new System.EventHandler(this.toolStripMenuItemArchivPrint_Click);
			// 
			// toolStripMenuItemArchivView
			// 
			this.toolStripMenuItemArchivView.Image = global::Lanravan.Lohn24.Properties.Resources.Eye;
			this.toolStripMenuItemArchivView.Name = "toolStripMenuItemArchivView";
			this.toolStripMenuItemArchivView.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemArchivView.Text = "Alle Sicht-Dokumente";
			this.toolStripMenuItemArchivView.Click += new System.EventHandler(this.toolStripMenuItemArchivView_Click);
			// 
			// toolStripMenuItemArchivOptional
			// 
			this.toolStripMenuItemArchivOptional.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
			this.toolStripMenuItemArchivOptional.Name = "toolStripMenuItemArchivOptional";
			this.toolStripMenuItemArchivOptional.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemArchivOptional.Text = "Alle optionalen Dokumente";
			this.toolStripMenuItemArchivOptional.Click += new System.EventHandler(this.toolStripMenuItemArchivOptional_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(216, 6);
			// 
			// toolStripMenuItemArchivAll
			// 
			this.toolStripMenuItemArchivAll.Image = global::Lanravan.Lohn24.Properties.Resources.Envelope;
			this.toolStripMenuItemArchivAll.Name = "toolStripMenuItemArchivAll";
			this.toolStripMenuItemArchivAll.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemArchivAll.Text = "Alle Dokumente";
			this.toolStripMenuItemArchivAll.Click += new System.EventHandler(this.toolStripMenuItemArchivAll_Click);
			// 
			// toolStripMenuItemExport
			// 
			this.toolStripMenuItemExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemExportPrint,
            this.toolStripMenuItemExportView,
            this.toolStripMenuItemExportOptional,
            toolStripSeparator3,
            this.toolStripMenuItemExportAll});
			this.toolStripMenuItemExport.Image = global::Lanravan.Lohn24.Properties.Resources.Disk;
			this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
			this.toolStripMenuItemExport.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemExport.Text = "Exportieren";
			// 
			// toolStripMenuItemExportPrint
			// 
			this.toolStripMenuItemExportPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemExportPrint.Name = "toolStripMenuItemExportPrint";
			this.toolStripMenuItemExportPrint.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemExportPrint.Text = "Alle Druck-Dokumente";
			this.toolStripMenuItemExportPrint.Click += new System.EventHandler(this.toolStripMenuItemExportPrint_Click);
			// 
			// toolStripMenuItemExportView
			// 
			this.toolStripMenuItemExportView.Image = global::Lanravan.Lohn24.Properties.Resources.Eye;
			this.toolStripMenuItemExportView.Name = "toolStripMenuItemExportView";
			this.toolStripMenuItemExportView.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemExportView.Text = "Alle Sicht-Dokumente";
			this.toolStripMenuItemExportView.Click += new System.EventHandler(this.toolStripMenuItemExportView_Click);
			// 
			// toolStripMenuItemExportOptional
			// 
			this.toolStripMenuItemExportOptional.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
			this.toolStripMenuItemExportOptional.Name = "toolStripMenuItemExportOptional";
			this.toolStripMenuItemExportOptional.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemExportOptional.Text = "Alle optionalen Dokumente";
			this.toolStripMenuItemExportOptional.Click += new System.EventHandler(this.toolStripMenuItemExportOptional_Click);
			// 
			// toolStripMenuItemExportAll
			// 
			this.toolStripMenuItemExportAll.Image = global::Lanravan.Lohn24.Properties.Resources.Envelope;
			this.toolStripMenuItemExportAll.Name = "toolStripMenuItemExportAll";
			this.toolStripMenuItemExportAll.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemExportAll.Text = "Alle Dokumente";
			this.toolStripMenuItemExportAll.Click += new System.EventHandler(this.toolStripMenuItemExportAll_Click);
			// 
			// toolStripMenuItemPrintFile
			// 
			this.toolStripMenuItemPrintFile.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemPrintFile.Name = "toolStripMenuItemPrintFile";
			this.toolStripMenuItemPrintFile.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemPrintFile.Text = "Drucken";
			this.toolStripMenuItemPrintFile.Click += new System.EventHandler(this.toolStripMenuItemPrintFile_Click);
			// 
			// toolStripMenuItemExportFile
			// 
			this.toolStripMenuItemExportFile.Image = global::Lanravan.Lohn24.Properties.Resources.Disk;
			this.toolStripMenuItemExportFile.Name = "toolStripMenuItemExportFile";
			this.toolStripMenuItemExportFile.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemExportFile.Text = "Exportieren";
			this.toolStripMenuItemExportFile.Click += new System.EventHandler(this.toolStripMenuItemExportFile_Click);
			// 
			// toolStripMenuItemArchivFile
			// 
			this.toolStripMenuItemArchivFile.Image = global::Lanravan.Lohn24.Properties.Resources.Folder;
			this.toolStripMenuItemArchivFile.Name = "toolStripMenuItemArchivFile";
			this.toolStripMenuItemArchivFile.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemArchivFile.Text = "Archivieren";
			this.toolStripMenuItemArchivFile.Click += new System.EventHandler(this.toolStripMenuItemArchivFile_Click);
			// 
			// treeView
			// 
			this.treeView.BackColor = System.Drawing.Color.White;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.treeView.ForeColor = System.Drawing.Color.Black;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(0, 46);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(523, 544);
			this.treeView.TabIndex = 0;
			this.treeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeCollapse);
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			this.treeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView_DrawNode);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
			this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// contextMenuStripNode
			// 
			this.contextMenuStripNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPrint,
            this.toolStripMenuItemExport,
            this.toolStripMenuItemArchiv,
            this.toolStripSeparator5,
            this.toolStripMenuItemMark,
            this.toolStripMenuItemUnMark});
			this.contextMenuStripNode.Name = "contextMenuStrip";
			this.contextMenuStripNode.Size = new System.Drawing.Size(190, 120);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(186, 6);
			// 
			// toolStripMenuItemMark
			// 
			this.toolStripMenuItemMark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemMarkPrint,
            this.toolStripMenuItemMarkView,
            this.toolStripMenuItemMarkOptional,
            this.toolStripSeparator6,
            this.toolStripMenuItemMarkAll});
			this.toolStripMenuItemMark.Image = global::Lanravan.Lohn24.Properties.Resources.Check;
			this.toolStripMenuItemMark.Name = "toolStripMenuItemMark";
			this.toolStripMenuItemMark.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemMark.Text = "Als erledigt markieren";
			// 
			// toolStripMenuItemMarkPrint
			// 
			this.toolStripMenuItemMarkPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemMarkPrint.Name = "toolStripMenuItemMarkPrint";
			this.toolStripMenuItemMarkPrint.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemMarkPrint.Text = "Alle Druck-Dokumente";
			this.toolStripMenuItemMarkPrint.Click += new System.EventHandler(this.toolStripMenuItemMarkPrint_Click);
			// 
			// toolStripMenuItemMarkView
			// 
			this.toolStripMenuItemMarkView.Image = global::Lanravan.Lohn24.Properties.Resources.Eye;
			this.toolStripMenuItemMarkView.Name = "toolStripMenuItemMarkView";
			this.toolStripMenuItemMarkView.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemMarkView.Text = "Alle Sicht-Dokumente";
			this.toolStripMenuItemMarkView.Click += new System.EventHandler(this.toolStripMenuItemMarkView_Click);
			// 
			// toolStripMenuItemMarkOptional
			// 
			this.toolStripMenuItemMarkOptional.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
			this.toolStripMenuItemMarkOptional.Name = "toolStripMenuItemMarkOptional";
			this.toolStripMenuItemMarkOptional.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemMarkOptional.Text = "Alle optionalen Dokumente";
			this.toolStripMenuItemMarkOptional.Click += new System.EventHandler(this.toolStripMenuItemMarkOptional_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(216, 6);
			// 
			// toolStripMenuItemMarkAll
			// 
			this.toolStripMenuItemMarkAll.Image = global::Lanravan.Lohn24.Properties.Resources.Envelope;
			this.toolStripMenuItemMarkAll.Name = "toolStripMenuItemMarkAll";
			this.toolStripMenuItemMarkAll.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemMarkAll.Text = "Alle Dokumente";
			this.toolStripMenuItemMarkAll.Click += new System.EventHandler(this.toolStripMenuItemMarkAll_Click);
			// 
			// toolStripMenuItemUnMark
			// 
			this.toolStripMenuItemUnMark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemUnMarkPrint,
            this.toolStripMenuItemUnMarkView,
            this.toolStripMenuItemUnMarkOptional,
            this.toolStripSeparator7,
            this.toolStripMenuItemUnMarkAll});
			this.toolStripMenuItemUnMark.Image = global::Lanravan.Lohn24.Properties.Resources.Cross;
			this.toolStripMenuItemUnMark.Name = "toolStripMenuItemUnMark";
			this.toolStripMenuItemUnMark.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemUnMark.Text = "Markierung aufheben";
			// 
			// toolStripMenuItemUnMarkPrint
			// 
			this.toolStripMenuItemUnMarkPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripMenuItemUnMarkPrint.Name = "toolStripMenuItemUnMarkPrint";
			this.toolStripMenuItemUnMarkPrint.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemUnMarkPrint.Text = "Alle Druck-Dokumente";
			this.toolStripMenuItemUnMarkPrint.Click += new System.EventHandler(this.toolStripMenuItemUnMarkPrint_Click);
			// 
			// toolStripMenuItemUnMarkView
			// 
			this.toolStripMenuItemUnMarkView.Image = global::Lanravan.Lohn24.Properties.Resources.Eye;
			this.toolStripMenuItemUnMarkView.Name = "toolStripMenuItemUnMarkView";
			this.toolStripMenuItemUnMarkView.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemUnMarkView.Text = "Alle Sicht-Dokumente";
			this.toolStripMenuItemUnMarkView.Click += new System.EventHandler(this.toolStripMenuItemUnMarkView_Click);
			// 
			// toolStripMenuItemUnMarkOptional
			// 
			this.toolStripMenuItemUnMarkOptional.Image = global::Lanravan.Lohn24.Properties.Resources.DocumentList;
			this.toolStripMenuItemUnMarkOptional.Name = "toolStripMenuItemUnMarkOptional";
			this.toolStripMenuItemUnMarkOptional.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemUnMarkOptional.Text = "Alle optionalen Dokumente";
			this.toolStripMenuItemUnMarkOptional.Click += new System.EventHandler(this.toolStripMenuItemUnMarkOptional_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(216, 6);
			// 
			// toolStripMenuItemUnMarkAll
			// 
			this.toolStripMenuItemUnMarkAll.Image = global::Lanravan.Lohn24.Properties.Resources.Envelope;
			this.toolStripMenuItemUnMarkAll.Name = "toolStripMenuItemUnMarkAll";
			this.toolStripMenuItemUnMarkAll.Size = new System.Drawing.Size(219, 22);
			this.toolStripMenuItemUnMarkAll.Text = "Alle Dokumente";
			this.toolStripMenuItemUnMarkAll.Click += new System.EventHandler(this.toolStripMenuItemUnMarkAll_Click);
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
			this.blockHeader.Size = new System.Drawing.Size(523, 21);
			this.blockHeader.SurfaceColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(146)))), ((int)(((byte)(160)))));
			this.blockHeader.TabIndex = 52;
			this.blockHeader.Text = "Aktuelles";
			this.blockHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.blockHeader.TextCenter = "";
			this.blockHeader.TextRight = "";
			// 
			// labelLoading
			// 
			this.labelLoading.BackColor = System.Drawing.Color.White;
			this.labelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLoading.ForeColor = System.Drawing.Color.Black;
			this.labelLoading.Location = new System.Drawing.Point(0, 46);
			this.labelLoading.Name = "labelLoading";
			this.labelLoading.Size = new System.Drawing.Size(523, 544);
			this.labelLoading.TabIndex = 53;
			this.labelLoading.Text = "Daten werden geladen...";
			this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// contextMenuStripFile
			// 
			this.contextMenuStripFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPrintFile,
            this.toolStripMenuItemExportFile,
            this.toolStripMenuItemArchivFile,
            this.toolStripSeparator4,
            this.toolStripMenuItemMarkFile,
            this.toolStripMenuItemUnMarkFile});
			this.contextMenuStripFile.Name = "contextMenuStrip";
			this.contextMenuStripFile.Size = new System.Drawing.Size(190, 120);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(186, 6);
			// 
			// toolStripMenuItemMarkFile
			// 
			this.toolStripMenuItemMarkFile.Image = global::Lanravan.Lohn24.Properties.Resources.Check;
			this.toolStripMenuItemMarkFile.Name = "toolStripMenuItemMarkFile";
			this.toolStripMenuItemMarkFile.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemMarkFile.Text = "Als erledigt markieren";
			this.toolStripMenuItemMarkFile.Click += new System.EventHandler(this.toolStripMenuItemMarkFile_Click);
			// 
			// toolStripMenuItemUnMarkFile
			// 
			this.toolStripMenuItemUnMarkFile.Image = global::Lanravan.Lohn24.Properties.Resources.Cross;
			this.toolStripMenuItemUnMarkFile.Name = "toolStripMenuItemUnMarkFile";
			this.toolStripMenuItemUnMarkFile.Size = new System.Drawing.Size(189, 22);
			this.toolStripMenuItemUnMarkFile.Text = "Markierung aufheben";
			this.toolStripMenuItemUnMarkFile.Click += new System.EventHandler(this.toolStripMenuItemUnMarkFile_Click);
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
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(207)))), ((int)(((byte)(222)))));
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonSort,
            this.toolStripDropDownButtonPrint,
            this.toolStripDropDownButtonExport,
            this.toolStripDropDownButtonArchiv,
            this.toolStripSeparator8,
            this.toolStripDropDownButtonMark,
            this.toolStripDropDownButtonUnMark});
			this.toolStrip1.Location = new System.Drawing.Point(0, 21);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(523, 25);
			this.toolStrip1.TabIndex = 54;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripDropDownButtonSort
			// 
			this.toolStripDropDownButtonSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSortName,
            this.toolStripMenuItemSortNumber});
			this.toolStripDropDownButtonSort.Image = global::Lanravan.Lohn24.Properties.Resources.Sort;
			this.toolStripDropDownButtonSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonSort.Name = "toolStripDropDownButtonSort";
			this.toolStripDropDownButtonSort.Size = new System.Drawing.Size(60, 22);
			this.toolStripDropDownButtonSort.Text = "Sort.";
			this.toolStripDropDownButtonSort.ToolTipText = "Wählen Sie die Sortierung der Arbeitnehmer [Strg-S]";
			// 
			// toolStripMenuItemSortName
			// 
			this.toolStripMenuItemSortName.Checked = true;
			this.toolStripMenuItemSortName.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripMenuItemSortName.Name = "toolStripMenuItemSortName";
			this.toolStripMenuItemSortName.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuItemSortName.Text = "Name";
			this.toolStripMenuItemSortName.Click += new System.EventHandler(this.toolStripMenuItemSortName_Click);
			// 
			// toolStripMenuItemSortNumber
			// 
			this.toolStripMenuItemSortNumber.Name = "toolStripMenuItemSortNumber";
			this.toolStripMenuItemSortNumber.Size = new System.Drawing.Size(180, 22);
			this.toolStripMenuItemSortNumber.Text = "Personalnummer";
			this.toolStripMenuItemSortNumber.Click += new System.EventHandler(this.toolStripMenuItemSortNumber_Click);
			// 
			// toolStripDropDownButtonPrint
			// 
			this.toolStripDropDownButtonPrint.Image = global::Lanravan.Lohn24.Properties.Resources.Printer;
			this.toolStripDropDownButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonPrint.Name = "toolStripDropDownButtonPrint";
			this.toolStripDropDownButtonPrint.Size = new System.Drawing.Size(80, 22);
			this.toolStripDropDownButtonPrint.Text = "Drucken";
			this.toolStripDropDownButtonPrint.ToolTipText = "Druckt alle Dokumente unter dem selektierten Ordner [Strg-P]";
			this.toolStripDropDownButtonPrint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripDropDownButtonPrint_MouseUp);
			// 
			// toolStripDropDownButtonExport
			// 
			this.toolStripDropDownButtonExport.Image = global::Lanravan.Lohn24.Properties.Resources.Disk;
			this.toolStripDropDownButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonExport.Name = "toolStripDropDownButtonExport";
			this.toolStripDropDownButtonExport.Size = new System.Drawing.Size(64, 22);
			this.toolStripDropDownButtonExport.Text = "Expo.";
			this.toolStripDropDownButtonExport.ToolTipText = "Exportiert alle Dokumente unter dem selektierten Ordner [Strg-E]";
			this.toolStripDropDownButtonExport.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripDropDownButtonExport_MouseUp);
			// 
			// toolStripDropDownButtonArchiv
			// 
			this.toolStripDropDownButtonArchiv.Image = global::Lanravan.Lohn24.Properties.Resources.Folder;
			this.toolStripDropDownButtonArchiv.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonArchiv.Name = "toolStripDropDownButtonArchiv";
			this.toolStripDropDownButtonArchiv.Size = new System.Drawing.Size(64, 22);
			this.toolStripDropDownButtonArchiv.Text = "Arch.";
			this.toolStripDropDownButtonArchiv.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripDropDownButtonArchiv_MouseUp);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripDropDownButtonMark
			// 
			this.toolStripDropDownButtonMark.Image = global::Lanravan.Lohn24.Properties.Resources.Check;
			this.toolStripDropDownButtonMark.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonMark.Name = "toolStripDropDownButtonMark";
			this.toolStripDropDownButtonMark.Size = new System.Drawing.Size(89, 22);
			this.toolStripDropDownButtonMark.Text = "Markieren";
			this.toolStripDropDownButtonMark.ToolTipText = "\r\n";
			this.toolStripDropDownButtonMark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripDropDownButtonMark_MouseUp);
			// 
			// toolStripDropDownButtonUnMark
			// 
			this.toolStripDropDownButtonUnMark.Image = global::Lanravan.Lohn24.Properties.Resources.Cross;
			this.toolStripDropDownButtonUnMark.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonUnMark.Name = "toolStripDropDownButtonUnMark";
			this.toolStripDropDownButtonUnMark.Size = new System.Drawing.Size(151, 22);
			this.toolStripDropDownButtonUnMark.Text = "Markierung entfernen";
			this.toolStripDropDownButtonUnMark.ToolTipText = "\r\n[Strg-Alt-M]";
			this.toolStripDropDownButtonUnMark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.toolStripDropDownButtonUnMark_MouseUp);
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Ordner zum abspeichern der Dokumente";
			// 
			// creatorThread
			// 
			this.creatorThread.WorkerSupportsCancellation = true;
			this.creatorThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.creatorThread_DoWork);
			this.creatorThread.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.creatorThread_RunWorkerCompleted);
			// 
			// NewsTreeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(523, 590);
			this.Controls.Add(this.labelLoading);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.blockHeader);
			this.Name = "NewsTreeForm";
			this.Text = "NewsTreeForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewsTreeForm_FormClosing);
			this.Load += new System.EventHandler(this.NewsTreeForm_Load);
			this.Shown += new System.EventHandler(this.NewsTreeForm_Shown);
			this.contextMenuStripNode.ResumeLayout(false);
			this.contextMenuStripFile.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
