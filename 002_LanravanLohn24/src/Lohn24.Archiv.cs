/*
 * Passes the archive section's requests for archive tree nodes, archive files and log entries
 * straight to the database bridge m_DB. It also keeps the last archive tree and its child counts
 * in fields of the shared Lohn24 state, so a new archive form can reuse them.
 */
namespace Lanravan.Lohn24
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Lanravan.Lohn24.Changes;
    using Lanravan.Lohn24.UI.Archiv;

    /// <summary>
    /// The members only the archive section (archive tree, log) and the news tree call.
    /// </summary>
    internal sealed partial class Lohn24
    {
        /// <summary>
        /// The archive tree of the last archive form, handed to the next one.
        /// </summary>
        public List<TreeNode> CachedArchivTree
        {
            get { return m_CachedArchivTree; }
            set { m_CachedArchivTree = value; }
        }

        /// <summary>
        /// Keyed by TreeNode, so its entries only match the node objects of the tree they were
        /// counted for; it belongs with CachedArchivTree.
        /// </summary>
        public Dictionary<TreeNode, int> CachedArchivChildCount
        {
            get { return m_CachedArchivChildCount; }
            set { m_CachedArchivChildCount = value; }
        }

        /// <summary>
        /// The first argument to the bridge is always true; the worker is handed on unchanged.
        /// </summary>
        public List<TreeNode> GetAllArchivTreeNodes(BackgroundWorker worker)
        {
            return m_DB.GetAllArchivTreeNodes(true, worker);
        }

        public List<ArchivFile> GetArchivFiles(int year)
        {
            return m_DB.GetArchivFiles(year);
        }

        /// <summary>
        /// Both return nothing: the node passed in is handed to the bridge for the given year, so
        /// any result shows up on that node.
        /// </summary>
        public void GetNextSubNodesForArchivTreeNode(int year, TreeNode node)
        {
            m_DB.GetNextSubNodesForArchivTreeNode(year, node);
        }

        public void GetArchivFilesForArchivTreeNode(int year, TreeNode node)
        {
            m_DB.GetArchivFilesForArchivTreeNode(year, node);
        }

        /// <summary>
        /// The out flag limitReached is set by m_DB and returned to the caller unchanged.
        /// </summary>
        public List<LogEntry> GetLog(DateTime? start, DateTime? end, List<ChangeType> changeTypes, LoginUser loginUser, ChangeAction action, out bool limitReached)
        {
            return m_DB.GetLog(start, end, changeTypes, loginUser, action, out limitReached);
        }
    }
}
