/*
 * Shows the payroll archive as a tree that is built on demand. On load, each year whose archive
 * directory exists and is not empty gets a node with a placeholder child tagged "empty". When a
 * node is expanded, the placeholder is removed and Lohn24.Instance adds the subnodes and files for
 * that node's year. On closing, the top-level nodes are detached and stored with the m_ChildCount
 * dictionary in Lohn24.Instance, so the next load reattaches them instead of rebuilding the tree.
 * Selecting a file node finds its files on disk and raises ArchivFileSelected, and owner drawing
 * paints each node's text and a cached document count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Lanravan.Lohn24.Delegates;
using Lanravan.Lohn24.EventArgs;

namespace Lanravan.Lohn24.UI.Archiv
{
    public class ArchivLazyTreeForm : ArchivTreeForm
    {
        #region Fields (4)

        /// <summary>
        /// Year of the year node above the node last expanded or gathered; it is 0 when no year
        /// node was found, and it is passed to the Lohn24 loaders.
        /// </summary>
        private int SelectedYear;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Check-on-click item mirroring the user option ArchivVorgaengerANHidden; it exists only
        /// after InitializeComponent has run.
        /// </summary>
        private ToolStripMenuItem vorgaengerEmplItem;
        #endregion Fields

        #region Constructors (1)

        public ArchivLazyTreeForm()
            : base()
        {
            InitializeComponent();

            vorgaengerEmplItem.Checked = Lohn24.Instance.CurrentUser.Options.ArchivVorgaengerANHidden;
        }

        #endregion Constructors

        #region Delegates and Events (1)

        // Events (1) 

        public event ArchivFileEventHandler ArchivFileSelected;

        #endregion Delegates and Events

        #region Methods (13)

        // Protected Instance Methods (11) 

        protected override void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            
        }

        /// <summary>
        /// Users whose archive right is None get an empty tree.
        /// </summary>
        protected override void ArchivTreeForm_Load(object sender, System.EventArgs e)
        {
            base.ArchivTreeForm_Load(sender, e);

            // With no archive right the method returns before any year node is added, so the tree
            // stays empty.
            if (Lohn24.Instance.CurrentUser.GetRightArchivType() == User.RightArchivType.None)
            {
                return;
            }

            // Reuses nodes that FormClosing detached from the earlier tree view; a detached node
            // can be added to this view.
            if (Lohn24.Instance.CachedArchivTree != null)
            {
                // Cached data laden
                m_NodesForTree = Lohn24.Instance.CachedArchivTree;
                // Restoring the counts spares DrawNode from calling GetDocCountOfArchivNode again
                // for nodes it has already counted.
                m_ChildCount = Lohn24.Instance.CachedArchivChildCount;

                treeView.BeginUpdate();
                treeView.Nodes.Clear();

                foreach (var v in m_NodesForTree)
                {
                    treeView.Nodes.Add(v);
                }

                SortTreeNodes();
                treeView.EndUpdate();
                labelLoading.Visible = false;
                // m_NodesForTree is the same list object as CachedArchivTree, so this also empties
                // the cached list; the nodes themselves remain in treeView until FormClosing
                // stores them again.
                m_NodesForTree.Clear();
            }
            else
            {
                // Jahresknoten zum Baum hinzufügen
                if (Lohn24.Instance.L24ArchivDATAAvailable())
                {
                    List<int> years = Lohn24.Instance.GetAllLohnYears();
                    TreeNode nD;

                    foreach (var v in years)
                    {
                        // The year directory is ArchivPath with the year appended directly; a
                        // missing or empty directory gets no node.
                        if (Directory.Exists(Lohn24.Instance.ArchivPath + v.ToString())
                            && !Util.IsDirectoryEmpty(Lohn24.Instance.ArchivPath + v.ToString()))
                        {
                            nD = new TreeNode();
                            // An int Tag is what GetYearNodeFromSelected and DrawNode treat as a
                            // year node.
                            nD.Tag = v;
                            nD.Text = v.ToString();
                            nD.ImageIndex = 0;
                            nD.SelectedImageIndex = 1;
                            // The placeholder makes the expand button appear, and its "empty" tag
                            // is what treeView_BeforeExpand removes before loading.
                            nD.Nodes.Add(new TreeNode() { Text = "wird geladen...", Tag = "empty" });
                            treeView.Nodes.Add(nD);
                        }
                    }
                }

                labelLoading.Visible = false;
            }
        }

        protected override void ArchivTreeForm_Shown(object sender, System.EventArgs e)
        {

        }

        protected override void ArchivTreeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (treeView.Nodes.Count > 0)
            {
                // Baum-Inhalt merken
                TreeNode[] nodes = new TreeNode[treeView.Nodes.Count];
                // The nodes are copied to an array first, because removing them while enumerating
                // treeView.Nodes would change the collection during the loop.
                treeView.Nodes.CopyTo(nodes, 0);

                foreach (var v in nodes)
                {
                    // Detaching lets the next form instance add the same nodes to its own tree
                    // view.
                    v.Remove();
                }

                Lohn24.Instance.CachedArchivTree = new List<TreeNode>();
                Lohn24.Instance.CachedArchivTree.AddRange(nodes);

                Lohn24.Instance.CachedArchivChildCount = m_ChildCount;
            }
        }

        /// <summary>
        /// Nothing happens without subscribers; a non-file node raises the event with null so
        /// listeners can clear their display.
        /// </summary>
        protected override void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (ArchivFileSelected != null)
            {
                if (e.Node.Tag is ArchivFile)
                {
                    // Files are resolved before the event fires, so handlers receive the
                    // ArchivFile with Files already filled.
                    FindFileForArchivFile(GetYearNodeFromSelected(e.Node), (ArchivFile)e.Node.Tag);
                    ArchivFileSelected(this, new ArchivFileEventArg((ArchivFile)e.Node.Tag));
                }
                else
                {
                    ArchivFileSelected(this, new ArchivFileEventArg(null));
                }
            }
        }

        protected override void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click skips the base handling and leaves the click to the context menu.
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            base.treeView_NodeMouseClick(sender, e);
        }

        /// <summary>
        /// Trigger before collapse for parent node
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected override void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            base.treeView_BeforeCollapse(sender, e);
        }

        /// <summary>
        /// Trigger after expand for parent node
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        protected override void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            
        }

        /// <summary>
        /// Wired in InitializeComponent rather than overridden; it runs on every expand, including
        /// expands of nodes that were already loaded.
        /// </summary>
        protected virtual void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode selectedNode = e.Node;

            if (selectedNode == null || string.IsNullOrEmpty(selectedNode.Text))
            {
                return;
            }
            
            // Wenn Untereintrag gleich empty dann Items vom Knoten löschen.
            if (selectedNode.FirstNode != null && selectedNode.FirstNode.Tag.ToString().Equals("empty"))
            {
                selectedNode.Nodes.Clear();
            }

            using (new WaitCursor())
            {
                try
                {
                    // The year comes from walking up the parents, for example a node two levels
                    // below the year node 2023 yields 2023.
                    int year = GetYearNodeFromSelected(selectedNode);

                    if (SelectedYear != year)
                    {
                        SelectedYear = year;
                    }

                    // BeginUpdate is paired with EndUpdate in finally, so drawing resumes even
                    // when a loader throws.
                    treeView.BeginUpdate();

                    Lohn24.Instance.GetNextSubNodesForArchivTreeNode(SelectedYear, selectedNode);
                    // Only ArchivTreeNode IDs that start with "2.-" have their children sorted as
                    // employees, after the subnodes have been added.
                    if (selectedNode.Tag is ArchivTreeNode && ((ArchivTreeNode)selectedNode.Tag).ID.StartsWith("2.-"))
                    {
                        SortEmployeeNodes(selectedNode);
                    }

                    Lohn24.Instance.GetArchivFilesForArchivTreeNode(SelectedYear, selectedNode);
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the expand goes on with
                    // whatever nodes were added before it.
                    Util.Log.WriteMessage("Fehler beim ArchivLazyTreeForm: " + ex.Message);
                }
                finally
                {
                    treeView.EndUpdate();
                }
            }
        }

        protected override void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Nodes without a Tag are not drawn at all.
            if (e.Node == null || e.Node.Tag == null || !e.Node.IsVisible)
            {
                return;
            }

            Font drawFont = e.Node.NodeFont ?? ((TreeView)sender).Font;
            string text = "";

            // Text-Zeichnung
            if (e.Node.Tag is ArchivFile)
            {
                text = ((ArchivFile)e.Node.Tag).Name;
            }
            else if (e.Node.Tag is ArchivTreeNode)
            {
                text = ((ArchivTreeNode)e.Node.Tag).Name;
            }
            else if (e.Node.Tag is int)
            {
                text = e.Node.Tag.ToString();
            }
            else
            {
                // Any other tag draws its Text only for "empty" or "loading"; otherwise text stays
                // empty and only the highlight and count are drawn.
                if (e.Node.Tag.ToString().Equals("empty") || e.Node.Tag.ToString().Equals("loading"))
                {
                    text = e.Node.Text;
                }
            }

            // check if this node is focused
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Node.Bounds);
                TextRenderer.DrawText(e.Graphics, text, drawFont, e.Bounds.Location, SystemColors.HighlightText);
            }
            else
            {
                Color foreColor = SystemColors.WindowText;
                
                // A per-node ForeColor overrides the system window text color.
                if (!e.Node.ForeColor.IsEmpty)
                {
                    foreColor = e.Node.ForeColor;
                }

                TextRenderer.DrawText(e.Graphics, text, drawFont, e.Bounds.Location, foreColor);
            }

            // Zeichne im Archiv Dokumentenzahl
            if (!(e.Node.Tag is ArchivFile))
            {
                if (Lohn24.MandantOptions.ShowArchivDocCount)
                {
                    // Each node is counted once and the result is cached in m_ChildCount, which
                    // FormClosing stores for the next load.
                    if (!m_ChildCount.ContainsKey(e.Node))
                    {
                        try
                        {
                            m_ChildCount.Add(e.Node, Lohn24.Instance.GetDocCountOfArchivNode(e.Node, GetYearNodeFromSelected(e.Node)));
                        }
                        catch (Exception)
                        {
                            // On failure nothing is cached, so the next paint tries again.
                            return;
                        }
                    }

                    if (m_ChildCount.ContainsKey(e.Node))
                    {
                        string count = m_ChildCount[e.Node].ToString();

                        // A count of zero is drawn as "-".
                        if (m_ChildCount[e.Node] == 0)
                        {
                            count = "-";
                        }

                        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                        SizeF size = (SizeF)TextRenderer.MeasureText(e.Graphics, count, m_AlertTextFont);
                        // Centres the count in the 20-pixel strip left of the text bounds, for
                        // example a width of 8 gives x = Left - 20 + 6.
                        int x = e.Bounds.Left - 20 + (int)((20f - size.Width) / 2);
                        int y = e.Bounds.Top + ((e.Bounds.Height - (int)size.Height) / 2);

                        TextRenderer.DrawText(e.Graphics, count, m_AlertTextFont, new Point(x, y), Color.Black);
                    }
                }
            }
        }

        protected override int LoadDocuments(TreeNode parent, IEnumerable<ArchivFile> archivFiles, int year)
        {
            // Adds no nodes and reports 0.
            return 0;
        }

        // Private Instance Methods (2) 

        private void FindFileForArchivFile(int year, ArchivFile archivFile)
        {
            // Only an ArchivFile with no Files is searched; the array stored at the end lets later
            // selections skip the disk scan.
            if (archivFile.Files == null || archivFile.Files.Length == 0)
            {
                try
                {
                    string archivDir = Lohn24.Instance.ArchivPath + "\\" + year.ToString() + "\\";
                    List<string> files = new List<string>();

                    // Matches "FileName-*.*" in the tree year's directory and keeps only names
                    // that start with FileName.
                    foreach (string s in Util.GetFiles(archivDir, archivFile.FileName + "-*.*"))
                    {
                        if (Path.GetFileName(s).StartsWith(archivFile.FileName))
                        {
                            files.Add(s);
                        }
                    }

                    // The digits after the first two characters of Month are expanded to a full
                    // year; when it differs from the tree year, matching files from that year's
                    // directory are added too.
                    int monateYear = Util.MakeFullYear(Convert.ToInt32(archivFile.Month.Substring(2)));

                    if (monateYear != year)
                    {
                        foreach (string s in Util.GetFiles(Lohn24.Instance.ArchivPath + monateYear.ToString() + "\\", archivFile.FileName + "-*.*"))
                        {
                            if (Path.GetFileName(s).StartsWith(archivFile.FileName))
                            {
                                files.Add(s);
                            }
                        }
                    }

                    // If any step throws, for example on a non-numeric Month, the empty catch
                    // leaves Files unchanged.
                    archivFile.Files = files.ToArray();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Recurses up the parents until it finds an int Tag whose text has four characters; it
        /// returns 0 at a root without one.
        /// </summary>
        private int GetYearNodeFromSelected(TreeNode node)
        {
            if (node.Tag is int && node.Text.Length == 4)
            {
                return Convert.ToInt32(node.Tag.ToString());
            }
            
            if (node.Parent != null) 
            {
                return GetYearNodeFromSelected(node.Parent);
            }

            return 0;
        }
        #endregion Methods

      // Public Instance Methods (1) 
      public override List<TreeNode> GatherAllDocumentsBelow(TreeNode treeNode)
      {
        // Loads the node and then every descendant, as treeView_BeforeExpand does but without
        // BeginUpdate or the employee sort, and returns the file nodes in depth-first order,
        // children before the node itself.
        List<TreeNode> files = new List<TreeNode>();

        TreeNode selectedNode = treeNode;

        if (selectedNode == null || string.IsNullOrEmpty(selectedNode.Text))
        {
          return files;
        }

        // Wenn Untereintrag gleich empty dann Items vom Knoten löschen.
        if (selectedNode.FirstNode != null && selectedNode.FirstNode.Tag.ToString().Equals("empty"))
        {
          selectedNode.Nodes.Clear();
        }

        using (new WaitCursor())
        {
          try
          {
            int year = GetYearNodeFromSelected(selectedNode);

            if (SelectedYear != year)
            {
              SelectedYear = year;
            }

            // SelectedYear was set just above from this node's year, so the subnodes and files are
            // loaded for the correct year.
            Lohn24.Instance.GetNextSubNodesForArchivTreeNode(SelectedYear, selectedNode);
            Lohn24.Instance.GetArchivFilesForArchivTreeNode(SelectedYear, selectedNode);

          }
          catch (Exception ex)
          {
            Util.Log.WriteMessage("Fehler beim ArchivLazyTreeForm: " + ex.Message);
          }

          foreach (TreeNode node in selectedNode.Nodes)
          {
            // The recursion loads every level below this node, so a year node can trigger many
            // loader calls.
            files.AddRange(GatherAllDocumentsBelow(node));
          }

          if (selectedNode.Tag is ArchivFile)
          {
            // The file paths are resolved before the node is added, so callers get ArchivFile
            // objects with Files filled.
            FindFileForArchivFile(SelectedYear, selectedNode.Tag as ArchivFile);
            files.Add(selectedNode);
          }
        }

        return files;
      }

        private void contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
          if (vorgaengerEmplItem == e.ClickedItem)
          {
            // CheckOnClick has already flipped the check mark, so inverting and saving the option
            // keeps both in step; SortTreeNodes then applies the new setting.
            Lohn24.Instance.CurrentUser.Options.ArchivVorgaengerANHidden = !Lohn24.Instance.CurrentUser.Options.ArchivVorgaengerANHidden;
            Lohn24.Instance.CurrentUser.Options.Save();

            SortTreeNodes();
          }
        }

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
          // Disposes the menu components created through the components container.
          if (disposing && (components != null))
          {
            components.Dispose();
          }

          base.Dispose(disposing);
        }

        #region Windows-Formularkrode

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden. 
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchivLazyTreeForm));
          this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.vorgaengerEmplItem = new System.Windows.Forms.ToolStripMenuItem();
          this.contextMenuStrip.SuspendLayout();
          this.SuspendLayout();
          // 
          // treeView
          // 
          this.treeView.ContextMenuStrip = this.contextMenuStrip;
          this.treeView.LineColor = System.Drawing.Color.Black;
          this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
          // 
          // blockHeader
          // 
          this.blockHeader.Location = new System.Drawing.Point(0, 25);
          // 
          // imageList
          // 
          this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
          this.imageList.Images.SetKeyName(0, "ordner-zu.png");
          this.imageList.Images.SetKeyName(1, "ordner-auf.png");
          this.imageList.Images.SetKeyName(2, "doc.png");
          // 
          // contextMenuStrip
          // 
          this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.vorgaengerEmplItem});
          this.contextMenuStrip.Name = "contextMenuStrip";
          this.contextMenuStrip.ShowCheckMargin = true;
          this.contextMenuStrip.ShowImageMargin = false;
          this.contextMenuStrip.Size = new System.Drawing.Size(213, 26);
          this.contextMenuStrip.Text = "Einstellungen";
          this.contextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
          // 
          // vorgaengerEmplItem
          // 
          this.vorgaengerEmplItem.CheckOnClick = true;
          this.vorgaengerEmplItem.Name = "vorgaengerEmplItem";
          this.vorgaengerEmplItem.Size = new System.Drawing.Size(212, 22);
          this.vorgaengerEmplItem.Text = "Vorgänger AN ausblenden";
          // 
          // ArchivLazyTreeForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
          this.ClientSize = new System.Drawing.Size(662, 590);
          this.Name = "ArchivLazyTreeForm";
          this.Controls.SetChildIndex(this.blockHeader, 0);
          this.Controls.SetChildIndex(this.treeView, 0);
          this.Controls.SetChildIndex(this.labelLoading, 0);
          this.contextMenuStrip.ResumeLayout(false);
          this.ResumeLayout(false);
          this.PerformLayout();

        }

        #endregion
    }
}
