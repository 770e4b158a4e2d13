/*
 * Reads archive groups, archived documents, news entries, used health insurances, custom holidays
 * and payments from the per-year payroll databases and the shared "lohn24" database, and turns
 * them into WinForms tree nodes or plain lists. The archive tree is filled lazily: group and
 * employee nodes get a child tagged "empty" as a placeholder, and GetArchivFilesForArchivTreeNode
 * later adds the node's ArchivFile children. Document rows are tied to files on disk under
 * ArchivPath through a "<FileName>-" name prefix, and rows with no matching file are dropped.
 * Archive access is checked against the current user's rights, using keys shaped "<year>_<ID>".
 * Payment queries group their rows by receiver type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database
{
	public abstract partial class AdoNetDB : DatabaseBridge
	{
		///<summary>Check the Archiv Right for the given id</summary>
		private bool CheckArchivRight(string id, ArchivTreeNode archNode)
		{
			// A right of "-1" grants every archive node, so no further matching is needed.
			if (Lohn24.Instance.CurrentUser.RightArchiv.Contains("-1"))
				return true;

			// The loop returns true on the first right that matches in any of the ways below, and
			// false only when none does.
			foreach (string right in Lohn24.Instance.CurrentUser.RightArchiv)
			{
				if (id == right)
				{
					return true;
				}

				// The id is expected to be "<4 chars>_<node id>"; for "2024_2.15", nattop is
				// "2024" and nbelow is "2.15". An id shorter than five characters makes Substring
				// throw.
				string nbelow = id.Substring(5);
				string nattop = id.Substring(0, 4);

				// A wildcard right "X.*" covers X and everything below it: for the right "2.*",
				// nbelow "2.15" starts with "2." and nbelow "2" equals "2", so both are granted.
				if (right.EndsWith(".*"))
				{
					if (nbelow.StartsWith(right.Substring(0, right.Length - 1))
					    || nbelow == right.Substring(0, right.Length - 2))
					{
						return true;
					}
				}

				// A category node's id ends in "2.-<type>", which is reduced to "2", so any right
				// that starts with "2" or with "<year>_2" makes the category visible.
				if (archNode.Tag is Employee.EmployeeTypeCategory)
				{
					string ncheck = nbelow;
					if (ncheck.StartsWith("2.-"))
					{
						ncheck = "2";
					}
					if (right.StartsWith(ncheck) || right.StartsWith(nattop + "_" + ncheck))
					{
						return true;
					}
				}
				else if (!(archNode.Tag is Employee || archNode.Tag is HealthInsurance))
				{
					string sr = right + ".";
					if (sr.StartsWith(nbelow + ".") || sr.StartsWith(id + "."))
					{
						return true;
					}
				}
			}
			return false;
		}

		///<summary>Add a new EmployeeCategory-Node-Child</summary>
		private void AddEmplCategory(Employee.EmployeeTypeCategory type, TreeNode nodeToAdd)
		{
			// Category nodes are fixed, take no documents, hang under parent "2", and carry the
			// category value itself in Tag, which AddEmplToCategory reads back.
			ArchivTreeNode archNode = new ArchivTreeNode();
			archNode.DocumentsAllowed = false;
			archNode.Fix = true;
			archNode.Tag = type;
			archNode.ID = "2.-" + type;
			archNode.Name = Lohn24.ResManager.GetString("EmployeeTypeCategory" + type);
			archNode.Parent = "2";
			archNode.Schleppen = 0;

			TreeNode newNode = new TreeNode();
			// The resource lookup can return null; the tree text falls back to "", while
			// archNode.Name keeps the raw lookup result.
			newNode.Text = Lohn24.ResManager.GetString("EmployeeTypeCategory" + type) ?? "";
			newNode.Tag = archNode;
			newNode.ImageIndex = 0;
			newNode.SelectedImageIndex = 1;

			nodeToAdd.Nodes.Add(newNode);
		}

		///<summary>Add all Employees which belong to the given EmployeeCategory</summary>
		private void AddEmplToCategory(List<Employee> emplList, TreeNode nodeToAdd)
		{
			// The node must carry an ArchivTreeNode whose Tag is a category; otherwise the casts
			// throw.
			Employee.EmployeeTypeCategory type = (Employee.EmployeeTypeCategory)((ArchivTreeNode)nodeToAdd.Tag).Tag;
			foreach (Employee em in emplList)
			{
				if (em.TypeCategory == type)
				{
					ArchivTreeNode archNode = new ArchivTreeNode();
					archNode.Tag = em;
					archNode.DocumentsAllowed = false;
					archNode.Fix = true;
					// int.Parse drops leading zeros, so SalaryNumber "00015" gives ID "2.15" and
					// the name "[15] <Name>". A salary number that is not numeric throws
					// FormatException.
					archNode.ID = "2." + int.Parse(em.SalaryNumber);
					archNode.Name = "[" + int.Parse(em.SalaryNumber) + "] " + em.Name;
					archNode.Parent = "2";
					archNode.Schleppen = 0;

					TreeNode newNode = new TreeNode();
					newNode.Text = archNode.Name;
					newNode.Tag = archNode;
					newNode.ImageIndex = 0;
					newNode.SelectedImageIndex = 1;
					// The placeholder lets the tree show an expand sign before the real children
					// are loaded; RemoveUnallowedArchivNodes stops scanning at a child tagged
					// "empty".
					newNode.Nodes.Add(new TreeNode { Text = "wird geladen...", Tag = "empty" });

					nodeToAdd.Nodes.Add(newNode);
				}
			}
		}

		///<summary>Add all ArchivTreeNodes (Employee, HealthInsurance) which belong to the given Parent</summary>
		private void AddEmplSubNodesFix(int year, string parentIDtoSearch, TreeNode nodeToAdd)
		{
			// The target node's Tag decides how the group IDs read below are turned into IDs for a
			// specific employee or insurer; a Tag of another type makes this cast throw.
			ArchivTreeNode archNode = (ArchivTreeNode)nodeToAdd.Tag;
			List<string> parentsToExclude = new List<string>();
			// Parents that already have children under this node are collected, so calling this
			// again for the same parent adds no duplicate groups. Every existing child must carry
			// an ArchivTreeNode tag for this cast.
			foreach (TreeNode node in nodeToAdd.Nodes)
			{
				if (!parentsToExclude.Contains(((ArchivTreeNode)node.Tag).Parent))
				{
					parentsToExclude.Add(((ArchivTreeNode)node.Tag).Parent);
				}
			}

			// With no database for the year, the method returns and the node is left as it is.
			DbConnection connection = OpenLohnConnection(year);
			if (connection == null) return;

			using (DbCommand cmd = GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = connection;
				cmd.CommandText = "SELECT Bezeichnung, DokErlaubt, Fix, ID, Parent, Schleppen " +
					"FROM Archivgruppen WHERE Parent = " + GetSqlString(parentIDtoSearch);

				using (DbDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						ArchivTreeNode archivNode = new ArchivTreeNode();
						archivNode.Name = reader[0].ToString();
						archivNode.DocumentsAllowed = reader.GetNBoolean(1);
						archivNode.Fix = reader.GetNBoolean(2);
						archivNode.ID = reader[3].ToString();
						archivNode.Parent = reader[4].ToString();
						archivNode.Schleppen = GetInt32(reader, 5);

						// Only rows whose Parent is not already shown are turned into nodes.
						if (!parentsToExclude.Contains(archivNode.Parent))
						{
							if (archNode != null && archNode.Tag is Employee)
							{
								// Employee groups come from a shared template. Everything after
								// the first dot past "2." is kept as the suffix: the template ID
								// "2.0.3" gives idend "0.3" and suffix ".3", so the node ID
								// becomes "2.<SalaryNumber>.3". Here SalaryNumber is used as
								// stored, without int.Parse.
								string idend = archivNode.ID.Substring(2);
								string sufencs = (idend.Contains(".")) ? idend.Substring(idend.IndexOf('.')) : "";
								archivNode.ID = "2." + ((Employee)archNode.Tag).SalaryNumber + sufencs;
								// The owning Employee is copied into the new node's Tag so deeper
								// levels can apply the same ID mapping.
								archivNode.Tag = archNode.Tag;
							}
							else if (archNode != null && archNode.Tag is HealthInsurance)
							{
								// Insurer group templates hold "*" where the insurer's company
								// number goes.
								archivNode.ID = archivNode.ID.Replace("*", ((HealthInsurance)archNode.Tag).CompanyNumber);
								archivNode.Tag = archNode.Tag;
							}

							TreeNode tempNode = new TreeNode();
							tempNode.Tag = archivNode;
							tempNode.ImageIndex = 0;
							tempNode.SelectedImageIndex = 1;
							tempNode.Text = archivNode.Name;
							// Each group gets a placeholder child so it can later be expanded and
							// loaded.
							TreeNode empty = new TreeNode();
							empty.Text = "wird geladen...";
							empty.Tag = "empty";
							tempNode.Nodes.Add(empty);
							nodeToAdd.Nodes.Add(tempNode);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Adds ArchivFile children to a tree node, at most once, and only when the user holds the
		/// archive right for the node. Employee nodes also collect documents filed under
		/// zero-padded forms of the salary number and under the salary numbers of earlier employees
		/// in the PreviousEmployee chain.
		/// </summary>
		public override void GetArchivFilesForArchivTreeNode(int year, TreeNode node)
		{
			// If any child is already an ArchivFile, the node was loaded before, and loading it
			// again would add every document a second time.
			foreach (TreeNode nnode in node.Nodes)
			{
				if (nnode.Tag is ArchivFile)
				{
					return;
				}
			}
			if (node.Tag is ArchivFile)
			{
				return;
			}
			// Without the right "<year>_<ID>", nothing is loaded for the node.
			if ((node.Tag is ArchivTreeNode) && !Lohn24.Instance.CurrentUser.HasRightArchiv(year + "_" + ((ArchivTreeNode)node.Tag).ID))
			{
				return;
			}

			DbConnection connection = OpenLohnConnection(year);
			if (connection == null) return;

			using (DbCommand cmd = GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = connection;
				if (Util.Assert(cmd.Connection != null)) return;

				// A node that is not an ArchivTreeNode, such as the root, lists only documents
				// with no parent.
				string where = "Parent is null";
				if (node.Tag is ArchivTreeNode)
				{
					ArchivTreeNode at = (ArchivTreeNode)node.Tag;
					where = "Parent = " + GetSqlString(at.ID);

					if (at.Tag is Employee)
					{
						Employee empl = (Employee)at.Tag;
						// For ID "2.15.3", strids is ["2","15","3"]. The loop builds "2.15.3",
						// "2.015.3", "2.0015.3", "2.00015.3" and "2.000015.3"; on the sixth pass
						// lid has seven digits and is skipped. Documents filed under the number
						// with or without leading zeros are all matched.
						string[] strids = at.ID.Split(new char[] { '.' });
						int lnid = int.Parse(strids[1]);
						string lid = lnid.ToString();
						var empIds = new List<string>();
						for (int i = 0; i < 6; i++)
						{
							if (lid.Length <= 6)
							{
								string tmp = string.Empty;
								for (int k = 0; k < strids.Length; k++)
								{
									if (k == 1)
										tmp += lid + ".";
									else
										tmp += strids[k] + ".";
								}
								// This strips the trailing "." that the join loop leaves.
								tmp = tmp.Remove(tmp.Length - 1);
								lid = "0" + lid;
								if (!empIds.Contains(tmp))
									empIds.Add(tmp);
							}
						}
						foreach (var item in empIds)
						{
							where += " OR Parent = " + GetSqlString(item);
						}

						// Each step down the chain replaces the current unpadded salary number
						// with the previous one in every variant: with 15 and a previous 7,
						// "2.0015.3" becomes "2.007.3". The variants are changed in place, so the
						// next step starts from the numbers of the previous employee.
						while (empl.PreviousEmployee != null)
						{
							lnid = int.Parse(empl.SalaryNumber);

							string currID = lnid.ToString();
							lnid = int.Parse(empl.PreviousEmployee.SalaryNumber);
							string prevID = lnid.ToString();
							for (int j = 0; j < empIds.Count; j++)
							{
								empIds[j] = empIds[j].Replace(currID, prevID);
								where += " OR Parent = " + GetSqlString(empIds[j]);
							}
							empl = empl.PreviousEmployee;
						}
					}
				}

				// Documents come out ordered by date and then by Sort_ID, which is the order their
				// tree nodes are added.
				cmd.CommandText = "SELECT aus_MonatJahr, Bearbeiter, Bezeichnung, Datum, Filename, ID, Notiz, Parent, schleppen, "
						+ "Sort_ID, Priorit_t, Dokumenttyp, letzte__nderung FROM Archivdokumente WHERE " + where + " ORDER BY Datum, Sort_ID";

				List<ArchivFile> retTemp = new List<ArchivFile>();
				using (DbDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						ArchivFile ret = new ArchivFile();

						ret.Year = year.ToString();
						ret.Month = reader[0].ToString();
						// aus_MonatJahr is expected as MMYY; any other length is taken as January
						// of the queried year, e.g. year 2024 gives "0124".
						if (ret.Month.Length != 4)
						{
							ret.Month = "01" + (year.ToString()).Substring(2);
						}
						ret.Editor = reader[1].ToString();
						ret.Description = reader[2].ToString();
						ret.Date = GetDateTime(reader, 3);
						ret.FileName = reader[4].ToString();
						ret.ID = GetInt32(reader, 5);
						ret.Memo = reader[6].ToString();
						ret.Parent = reader[7].ToString();
						ret.Schleppen = GetInt32(reader, 8);
						ret.SortID = GetDecimal(reader, 9);
						ret.Priority = (ArchivFilePriorities)GetInt32(reader, 10);
						ret.Type = (ArchivFileType)GetInt32(reader, 11);
						ret.LastChange = GetDateTime(reader, 12);
						try
						{
							// The folder is named by Util.MakeFullYear of the YY part of Month; a
							// Month that cannot be parsed throws and is caught below.
							int month = Util.MakeFullYear(Convert.ToInt32(ret.Month.Substring(2)));
							string path = Lohn24.Instance.ArchivPath + month + @"\";

							List<string> fileList = new List<string>();
							// The pattern asks for "<FileName>-*.*", and the loop then keeps only
							// names that start with FileName.
							string[] actualFiles = Util.GetFiles(path, ret.FileName + "-*.*");
							foreach (string f in actualFiles)
							{
								if (Path.GetFileName(f).StartsWith(ret.FileName))
								{
									fileList.Add(f);
								}
							}

							// The file paths are sorted with string.CompareTo, which compares by
							// the current culture.
							fileList.Sort(delegate(string x, string y) { return x.CompareTo(y); });
							ret.Files = fileList.ToArray();
							// A record whose files are missing, or whose lookup throws, is skipped
							// and gets no tree node.
							if (fileList.Count <= 0) continue;
						}
						catch { continue; }
						retTemp.Add(ret);
					}
				}

				// The nodes are added after the reader is closed, using ImageIndex 2 for documents
				// in both the normal and the selected state.
				foreach (ArchivFile arch in retTemp)
				{
					TreeNode tempnode = new TreeNode();
					tempnode.Text = arch.Name;
					tempnode.Tag = arch;
					tempnode.ImageIndex = 2;
					tempnode.SelectedImageIndex = 2;
					node.Nodes.Add(tempnode);
				}
			}
		}

		/// <summary>
		/// Collects, across all payroll years, the documents whose description contains
		/// "Buchungsbeleg" and that have files in the "&lt;ArchivPath&gt;&lt;year&gt;" folder.
		/// Years without that folder are skipped without opening their database.
		/// </summary>
		public override System.Collections.Generic.List<ArchivFile> GetBuchungsbelegeFiles()
		{
			List<ArchivFile> retList = new List<ArchivFile>();

			foreach (int year in GetAllLohnYears())
			{
				if (Directory.Exists(Lohn24.Instance.ArchivPath + year))
				{
					DbConnection connection = OpenLohnConnection(year);

					using (DbCommand cmd = GetNewCommandObject())
					{
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.Connection = connection;
						// This returns the documents gathered for earlier years, not an empty
						// list.
						if (Util.Assert(cmd.Connection != null)) return retList;

						cmd.CommandText = "SELECT aus_MonatJahr, Bearbeiter, Bezeichnung, Datum, Filename, ID, Notiz, Parent, schleppen, "
						                  + "Sort_ID, Priorit_t, Dokumenttyp, letzte__nderung FROM Archivdokumente WHERE Bezeichnung LIKE '%Buchungsbeleg%' ORDER BY Sort_ID";
						using (DbDataReader reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								ArchivFile ret = new ArchivFile();

								ret.Year = year.ToString();
								ret.Month = reader[0].ToString();
								if (ret.Month.Length != 4)
								{
									ret.Month = "01" + year.ToString().Substring(2);
								}
								ret.Editor = reader[1].ToString();
								ret.Description = reader[2].ToString();
								ret.Date = GetDateTime(reader, 3);
								ret.FileName = reader[4].ToString();
								ret.ID = GetInt32(reader, 5);
								ret.Memo = reader[6].ToString();
								ret.Parent = reader[7].ToString();
								ret.Schleppen = GetInt32(reader, 8);
								ret.SortID = GetDecimal(reader, 9);
								ret.Priority = (ArchivFilePriorities)GetInt32(reader, 10);
								ret.Type = (ArchivFileType)GetInt32(reader, 11);
								ret.LastChange = GetDateTime(reader, 12);

								int month = Util.MakeFullYear(Convert.ToInt32(ret.Month.Substring(2)));
								// Files are looked up in the folder of the loop year, not of the
								// document's MMYY month.
								string path = Lohn24.Instance.ArchivPath + year + @"\";

								List<string> fileList = new List<string>(1);
								// Directory.GetFiles throws if the folder is gone; this is not
								// caught here, unlike in GetArchivFilesForArchivTreeNode.
								string[] actualFiles = Directory.GetFiles(path, ret.FileName + "-*.*");
								foreach (string f in actualFiles)
								{
									fileList.Add(f);
								}

								if (fileList.Count > 0)
								{
									// A document is kept only if at least one of its files ends in
									// something other than ".png", ".jpg" or ".pdf"; EndsWith is
									// case-sensitive, so ".PDF" counts as other.
									if (fileList.Any(fi => !fi.EndsWith(".png") && !fi.EndsWith(".jpg") && !fi.EndsWith(".pdf")))
									{
										ret.Files = fileList.ToArray();
										ret.Files = ret.Files.OrderBy(f => f).ToArray();
										retList.Add(ret);
									}
								}
							}
						}
					}
				}
			}

			return retList;
		}

		///<summary>Remove all not Allowed TreeNodes recursively</summary>
		private static bool RemoveUnallowedArchivNodes(TreeNode node, int year)
		{
			// Post-order pass: children are pruned first, then a node survives if any child
			// survived, if it is not an ArchivTreeNode (files, the root), or if the user has
			// "<year>_<ID>". Every child must have a non-null Tag, since ToString is called on it.
			bool hasSubFile = false;
			List<TreeNode> nodesToRemove = new List<TreeNode>();
			foreach (TreeNode subnode in node.Nodes)
			{
				if (subnode.Tag.ToString().Equals("empty"))
				{
					// A placeholder marks an unloaded level, so scanning stops and the node's own
					// right alone decides whether it stays.
					break;
				}
				if (RemoveUnallowedArchivNodes(subnode, year))
				{
					hasSubFile = true;
				}
				else
				{
					nodesToRemove.Add(subnode);
				}
			}
			// Removal is done after the loop, because changing node.Nodes while it is being
			// enumerated throws.
			foreach (TreeNode subnode in nodesToRemove)
			{
				node.Nodes.Remove(subnode);
			}
			if (hasSubFile)
			{
				return true;
			}
			return !(node.Tag is ArchivTreeNode) || Lohn24.Instance.CurrentUser.HasRightArchiv(year + "_" + ((ArchivTreeNode)node.Tag).ID);
		}

		///<summary>Get the latest Archiv (Table[Archivdokumente]) File Month</summary>
		public override string GetLastNewsArchivFileMonth()
		{
			// The year defaults to the current one and is replaced by the highest year in
			// NewsFiles, if that table has any rows.
			int year;
			string ret;
			DateTime time = DateTime.Now;
			year = time.Year;
			using (DbConnection conn = OpenConnection("lohn24"))
			{
				using (DbCommand cmdQuery = GetNewCommandObject())
				{
					cmdQuery.CommandType = System.Data.CommandType.Text;
					cmdQuery.Connection = conn;
					cmdQuery.CommandText = "SELECT year FROM NewsFiles ORDER BY year DESC LIMIT 1";

					using (DbDataReader reader = cmdQuery.ExecuteReader())
					{
						if (reader.Read())
						{
							year = GetInt32(reader, 0);
						}
					}
				}
			}
			// "0000" serves as the lowest start value and, if nothing beats it, is turned into
			// null.
			ret = "0000";
			DbConnection connection = OpenLohnConnection(year);
			if (connection == null) return null;

			using (DbCommand cmd = GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = connection;
				if (Util.Assert(cmd.Connection != null)) return null;

				cmd.CommandText = "SELECT distinct aus_MonatJahr FROM Archivdokumente";

				using (DbDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						string month = GetString(reader, 0);
						// Values are MMYY, so the YY part (chars 2-3) is compared first and the MM
						// part (chars 0-1) only on a tie: "0124" beats "1223", and "0324" beats
						// "0124".
						int compare = string.Compare(month, 2, ret, 2, 2);
						if (compare > 0)
						{
							ret = month;
						}
						else if (compare == 0)
						{
							compare = string.Compare(month, 0, ret, 0, 2);
							if (compare > 0)
							{
								ret = month;
							}
						}
					}
				}
			}
			if (ret == "0000")
			{
				ret = null;
			}
			return ret;
		}

		/// <summary>
		/// Joins the NewsFiles rows of one year with that year's archive files by ID, setting Done
		/// and NoD24DirektSend, and returns only files whose parent group the user may see.
		/// </summary>
		public override List<ArchivFile> GetNewsArchivFiles(int year)
		{
			List<ArchivFile> ret = new List<ArchivFile>();
			using (DbConnection conn = OpenConnection("lohn24"))
			{
				using (DbCommand cmdQuery = GetNewCommandObject())
				{
					cmdQuery.CommandType = System.Data.CommandType.Text;
					cmdQuery.Connection = conn;
					cmdQuery.CommandText = "SELECT id, done, nodirectsend FROM NewsFiles WHERE year = " + year;

					using (DbDataReader reader = cmdQuery.ExecuteReader())
					{
						List<ArchivFile> files = null;
						while (reader.Read())
						{
							// The archive files, which are costly to gather, are loaded only once
							// the first NewsFiles row is read, so a year with no news rows never
							// scans the archive.
							if (files == null)
							{
								files = GetArchivFiles(year);
							}
							foreach (ArchivFile file in files)
							{
								// A matched file is removed from the pool, so each archive file is
								// returned at most once; NewsFiles IDs with no file are ignored.
								if (file.ID == GetInt32(reader, 0))
								{
									if (Lohn24.Instance.CurrentUser.HasRightArchiv(year + "_" + file.Parent))
									{
										file.Done = reader.GetBoolean(1);
										// nodirectsend may be NULL, in which case NoD24DirektSend
										// keeps its default value.
										if (!reader.IsDBNull(2))
											file.NoD24DirektSend = reader.GetBoolean(2);
										ret.Add(file);
									}
									files.Remove(file);
									break;
								}
							}
						}
					}
				}
			}
			return ret;
		}

		public override LinkedList<int> GetAllLohnYears()
		{
			// The cached list is returned as is, so callers share the same instance; when it is
			// empty, a new empty list is returned instead.
			if (m_AvailableLohnYears.Count > 0)
				return m_AvailableLohnYears;
			else
				return new LinkedList<int>();
		}

		public override int GetNewsCount()
		{
			int ret = 0;
			foreach (int year in m_AvailableLohnYears)
			{
				// Every year goes through Lohn24.Instance.GetNewsArchivFiles, so each call reads
				// NewsFiles and scans the archive folders for every available year.
				ret += Lohn24.Instance.GetNewsArchivFiles(year).Count;
			}
			return ret;
		}

		/// <summary>
		/// Lists all documents of a year that have at least one file on disk. The file names of
		/// every archive subfolder are read into memory first, so each database row is matched
		/// without touching the disk again.
		/// </summary>
		public override List<ArchivFile> GetArchivFiles(int year)
		{
			List<ArchivFile> retHashMap = new List<ArchivFile>(40);

			// first get all Archiv Dirs in the Root Archiv Path
			// and all files Containing a '-'
			Dictionary<string, string[]> dirMonthHashMap = new Dictionary<string, string[]>();
			foreach (string folderPath in Directory.GetDirectories(Lohn24.Instance.ArchivPath))
			{
				// Only files with a "-" in their name are collected, since stored files follow
				// "<FileName>-<suffix>.<ext>".
				string[] tempPaths = Util.GetFiles(folderPath, "*-*.*");

				for (int j = 0; j < tempPaths.Length; j++)
				{
					tempPaths[j] = Path.GetFileName(tempPaths[j]);
				}

				string folder = Path.GetFileName(folderPath);
				// Folder names within one directory are unique, so Add does not meet a duplicate
				// key.
				if (folder != null) dirMonthHashMap.Add(folder, tempPaths);
			}

			DbConnection connection = OpenLohnConnection(year);
			if (connection == null) return retHashMap;

			using (DbCommand cmd = GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = connection;
				if (Util.Assert(cmd.Connection != null)) return retHashMap;

				cmd.CommandText = "SELECT aus_MonatJahr, Bearbeiter, Bezeichnung, Datum, Filename, ID, Notiz, Parent, schleppen, "
				                  + "Sort_ID, Priorit_t, Dokumenttyp, letzte__nderung FROM Archivdokumente ORDER BY Sort_ID";

				using (DbDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						ArchivFile ret = new ArchivFile();

						ret.Year = year.ToString();
						ret.Month = reader[0].ToString();
						if (ret.Month.Length != 4)
						{
							ret.Month = "01" + year.ToString().Substring(2);
						}
						ret.Editor = reader[1].ToString();
						ret.Description = reader[2].ToString();
						ret.Date = GetDateTime(reader, 3);
						ret.FileName = reader[4].ToString();
						ret.ID = GetInt32(reader, 5);
						ret.Memo = reader[6].ToString();
						ret.Parent = reader[7].ToString();
						ret.Schleppen = GetInt32(reader, 8);
						ret.SortID = GetDecimal(reader, 9);
						ret.Priority = (ArchivFilePriorities)GetInt32(reader, 10);
						ret.Type = (ArchivFileType)GetInt32(reader, 11);
						ret.LastChange = GetDateTime(reader, 12);

						// The lookup key is the string of Util.MakeFullYear applied to the YY part
						// of the MMYY month; a Month that cannot be parsed throws and ends the
						// whole call.
						int month = Util.MakeFullYear(Convert.ToInt32(ret.Month.Substring(2)));
						string str = month.ToString();

						List<string> fileList = new List<string>(1);
						if (dirMonthHashMap.ContainsKey(str))
						{
							foreach (string fi in dirMonthHashMap[str])
							{
								// Stored files are named "<FileName>-<suffix>.<ext>", so the
								// dash is part of the prefix match.
								if (fi.StartsWith(ret.FileName + "-"))
								{
									fileList.Add(fi);
								}
							}
						}

						if (fileList.Count > 0)
						{
							ret.Files = new string[fileList.Count];
							for (int i = 0; i < fileList.Count; i++)
							{
								// Full paths are rebuilt from ArchivPath, the folder key and the
								// file name, and then sorted.
								ret.Files[i] = Lohn24.Instance.ArchivPath + str + @"\" + fileList[i];
							}
							ret.Files = ret.Files.OrderBy(f => f).ToArray();
							retHashMap.Add(ret);
						}
					}
				}
			}
			return retHashMap;
		}

		/// <summary>
		/// For each KK_ID in the current payroll database's Verwendete_KKs, looks up the insurer in
		/// Krankenversicherungen of the constants database by Nummer. IDs with no match there are
		/// skipped.
		/// </summary>
		public override List<HealthInsurance> GetUsedHealthInsurances()
		{
			List<HealthInsurance> retList = new List<HealthInsurance>();

			DbConnection konInConn = OpenKonstantenConnection();
			using (DbCommand konInCmd = GetNewCommandObject())
			{
				konInCmd.CommandType = System.Data.CommandType.Text;
				konInCmd.Connection = konInConn;

				DbConnection connection = OpenLohnConnection();
				using (DbCommand cmd = GetNewCommandObject())
				{
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Connection = connection;

					cmd.CommandText = "SELECT KK_ID FROM Verwendete_KKs";
					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// The one constants command is reused for every row while the outer
							// reader is still open; this works because it runs on a different
							// connection.
							konInCmd.CommandText = "SELECT Art, Bank, Betriebsnummer, Bezeichnung, BLZ, D_VO, Fax, " +
								"Ge_ndert_am, Ge_ndert_von, Konto, LFZ_abw_Adr, LFZ_Name1, LFZ_Name2, " +
								"LFZ_Ort, LFZ_Plz, LFZ_Stra_e, Name1, Name2, Ort, Plz, Stra_e, Telefon, Zentrale " +
								"FROM Krankenversicherungen WHERE Nummer = " + GetSqlString(reader[0].ToString());
							using (DbDataReader konInReader = konInCmd.ExecuteReader())
							{
								if (konInReader.Read())
								{
									HealthInsurance ret = new HealthInsurance();
									// The ID comes from the payroll row (KK_ID), and all other
									// fields come from the constants row.
									ret.ID = GetInt32(reader, 0);

									ret.Type = konInReader[0].ToString();
									ret.Bank = konInReader[1].ToString();
									ret.CompanyNumber = konInReader[2].ToString();
									ret.Description = konInReader[3].ToString();
									ret.BLZ = konInReader[4].ToString();
									ret.D_VO = konInReader[5].ToString();
									ret.Fax = konInReader[6].ToString();
									ret.LastChange = GetDateTime(konInReader, 7);
									ret.LastChangeBy = konInReader[8].ToString();
									ret.Account = konInReader[9].ToString();
									ret.LFZ_Adress = konInReader[10].ToString();
									ret.LFZ_Name1 = konInReader[11].ToString();
									ret.LFZ_Name2 = konInReader[12].ToString();
									ret.LFZ_City = konInReader[13].ToString();
									ret.LFZ_ZipCode = konInReader[14].ToString();
									ret.LFZ_Street = konInReader[15].ToString();
									ret.Name1 = konInReader[16].ToString();
									ret.Name2 = konInReader[17].ToString();
									ret.City = konInReader[18].ToString();
									ret.ZipCode = konInReader[19].ToString();
									ret.Street = konInReader[20].ToString();
									ret.Phone = konInReader[21].ToString();
									ret.Headquarter = konInReader.GetNBoolean(22);

									retList.Add(ret);
								}
							}
						}
					}
				}
			}
			return retList;
		}

		public override List<Holiday> GetCustomHolidays()
		{
			List<Holiday> ret = new List<Holiday>();

			DbConnection connection = OpenLohnConnection();
			using (DbCommand cmd = GetNewCommandObject())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Connection = connection;
				// Each Feiertage row becomes a Holiday built with true as its first argument,
				// along with its date, name and Anrechnung value.
				cmd.CommandText = "SELECT Datum, Bezeichnung, Anrechnung FROM Feiertage";

				using (DbDataReader reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						Holiday holi = new Holiday(true, GetDateTime(reader, 0), GetString(reader, 1), GetDecimal(reader, 2));
						ret.Add(holi);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Unpaid payments (PayedAt IS NULL), grouped by receiver type; inside each list, rows keep
		/// the SQL order by maturity date, receiver ID and bank receiver.
		/// </summary>
		public override Dictionary<Payment.ReceiverType, List<Payment>> GetOpenPaymentsDictionary()
		{
			Dictionary<Payment.ReceiverType, List<Payment>> retList = new Dictionary<Payment.ReceiverType, List<Payment>>();

			using (DbConnection connection = OpenConnection("lohn24"))
			{
				using (DbCommand cmd = GetNewCommandObject())
				{
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Connection = connection;
					cmd.CommandText = "SELECT ID, Year, Month, Amount, PaymentType, "
					                  + "BankAccountNumber, BankCode, BankName, BankReceiver, "
					                  + "BankTransferReason, MaturityDate, ReceiverID, ReceiverTypeValue, "
					                  + "Country, Name1, Name2, City, ZipCode, Street, CheckNumber, Number, "
					                  + "DTAKey, BankIBAN, BankBIC FROM Payments WHERE PayedAt IS NULL ORDER BY ReceiverTypeValue, MaturityDate, ReceiverID, BankReceiver";

					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// The column index is incremented after each read, so the assignments
							// must stay in the same order as the SELECT column list.
							int i = 0;
							Payment retTemp = new Payment();
							retTemp.ID = GetInt32(reader, i++);
							retTemp.Year = GetInt32(reader, i++);
							retTemp.Month = GetInt32(reader, i++);
							retTemp.Amount = GetDecimal(reader, i++);
							retTemp.PaymentType = (Employee.PaymentTypeEnum)GetInt32(reader, i++);
							retTemp.BankAccountNumber = GetString(reader, i++);
							retTemp.BankCode = GetString(reader, i++);
							retTemp.BankName = GetString(reader, i++);
							retTemp.BankReceiver = GetString(reader, i++);
							retTemp.BankTransferReason = GetString(reader, i++);
							retTemp.MaturityDate = GetDateTime(reader, i++);
							retTemp.ReceiverID = GetInt32(reader, i++);
							retTemp.ReceiverTypeValue = GetPaymentReceiverType(reader, i++);
							retTemp.Country = GetString(reader, i++);
							retTemp.Name1 = GetString(reader, i++);
							retTemp.Name2 = GetString(reader, i++);
							retTemp.City = GetString(reader, i++);
							retTemp.ZipCode = GetString(reader, i++);
							retTemp.Street = GetString(reader, i++);
							retTemp.CheckNumber = GetString(reader, i++);
							retTemp.Number = GetString(reader, i++);
							retTemp.DTAKey = GetInt32(reader, i++);
							retTemp.BankIBAN = GetString(reader, i++);
							retTemp.BankBIC = GetString(reader, i++);

							// The first payment of a receiver type creates its list; later
							// payments of that type are appended to it.
							if (retList.ContainsKey(retTemp.ReceiverTypeValue))
							{
								retList[retTemp.ReceiverTypeValue].Add(retTemp);
							}
							else
							{
								List<Payment> newList = new List<Payment>();
								newList.Add(retTemp);
								retList[retTemp.ReceiverTypeValue] = newList;
							}
						}
					}
				}
			}

			return retList;
		}

		/// <summary>
		/// Paid payments (PayedAt IS NOT NULL) of one year and month, grouped by receiver type in
		/// the same way as GetOpenPaymentsDictionary.
		/// </summary>
		public override Dictionary<Payment.ReceiverType, List<Payment>> GetPaymentsDictionary(int year, int month)
		{
			Dictionary<Payment.ReceiverType, List<Payment>> retList = new Dictionary<Payment.ReceiverType, List<Payment>>();

			using (DbConnection connection = OpenConnection("lohn24"))
			{
				using (DbCommand cmd = GetNewCommandObject())
				{
					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Connection = connection;
					cmd.CommandText = "SELECT ID, Year, Month, Amount, PaymentType, " +
					                  "BankAccountNumber, BankCode, BankName, BankReceiver, " +
					                  "BankTransferReason, MaturityDate, ReceiverID, ReceiverTypeValue, " +
					                  "Country, Name1, Name2, City, ZipCode, Street, CheckNumber, Number, " +
					                  "DTAKey, BankIBAN, BankBIC FROM Payments WHERE " +
					                  "PayedAt IS NOT NULL AND Year = " + GetSqlInt32Null(year) +
					                  " AND Month = " + GetSqlInt32Null(month) +
					                  " ORDER BY ReceiverTypeValue, MaturityDate, ReceiverID, BankReceiver";

					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// As in the open-payments reader, the index order has to match the
							// SELECT columns exactly.
							int i = 0;
							Payment retTemp = new Payment();
							retTemp.ID = GetInt32(reader, i++);
							retTemp.Year = GetInt32(reader, i++);
							retTemp.Month = GetInt32(reader, i++);
							retTemp.Amount = GetDecimal(reader, i++);
							retTemp.PaymentType = (Employee.PaymentTypeEnum)GetInt32(reader, i++);
							retTemp.BankAccountNumber = GetString(reader, i++);
							retTemp.BankCode = GetString(reader, i++);
							retTemp.BankName = GetString(reader, i++);
							retTemp.BankReceiver = GetString(reader, i++);
							retTemp.BankTransferReason = GetString(reader, i++);
							retTemp.MaturityDate = GetDateTime(reader, i++);
							retTemp.ReceiverID = GetInt32(reader, i++);
							retTemp.ReceiverTypeValue = GetPaymentReceiverType(reader, i++);
							retTemp.Country = GetString(reader, i++);
							retTemp.Name1 = GetString(reader, i++);
							retTemp.Name2 = GetString(reader, i++);
							retTemp.City = GetString(reader, i++);
							retTemp.ZipCode = GetString(reader, i++);
							retTemp.Street = GetString(reader, i++);
							retTemp.CheckNumber = GetString(reader, i++);
							retTemp.Number = GetString(reader, i++);
							retTemp.DTAKey = GetInt32(reader, i++);
							retTemp.BankIBAN = GetString(reader, i++);
							retTemp.BankBIC = GetString(reader, i++);

							if (retList.ContainsKey(retTemp.ReceiverTypeValue))
							{
								retList[retTemp.ReceiverTypeValue].Add(retTemp);
							}
							else
							{
								List<Payment> newList = new List<Payment>();
								newList.Add(retTemp);
								retList[retTemp.ReceiverTypeValue] = newList;
							}
						}
					}
				}
			}

			return retList;
		}
	}
}
