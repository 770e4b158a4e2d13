/*
 * Reads lookup data and per-user settings from the payroll databases and builds Windows Forms
 * archive trees, one root node per payroll year. The lookup methods each run one text query and
 * map its rows to objects or strings. The eager tree builders load the year's Archivgruppen rows
 * and employees once, then recurse through AddTreeNodeChildren, which expands group "2" into
 * employee categories and employees and group "4" into used health insurances. The lazy builders
 * give each node a placeholder child, and GetArchivSubNodes or GetNextSubNodesForArchivTreeNode
 * fill one level at a time. Nodes are pruned by the current user's archive right after they are
 * built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Lanravan.Lohn24.Database;

public abstract partial class AdoNetDB : DatabaseBridge
{
    /// <summary>
    /// Returns the weekday rows stored for the ID. If there are none it falls back to the rows
    /// stored under ID -1, re-stamped with the requested ID. If that set is also empty it falls
    /// back to a built-in Monday to Friday plan. SortedList.Add throws on a duplicate key, so two
    /// rows that compare equal as VacationPlan abort the call.
    /// </summary>
    public override SortedList<VacationPlan, object?> GetVacationPlan(int id)
    {
        SortedList<VacationPlan, object?> sortedList = new SortedList<VacationPlan, object>();
        using (DbConnection connection = OpenConnection("lohn24"))
        {
            using DbCommand dbCommand = GetNewCommandObject();
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = connection;
            dbCommand.CommandText = "SELECT Weekday, Days FROM VacationPlan WHERE ID = " + id;
            using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
            {
                while (dbDataReader.Read())
                {
                    VacationPlan item = new VacationPlan
                    {
                        ID = id,
                        Weekday = (DayOfWeek)GetInt32(dbDataReader, 0),
                        VacationDays = GetDecimal(dbDataReader, 1)
                    };
                    sortedList.Add(item, null);
                }

                dbDataReader.Close();
            }

            // The rows under ID -1 act as a shared template. Skipping this when id is already -1
            // avoids running the same query twice. The copies get the requested id so callers see
            // them as that plan.
            if (sortedList.Count == 0 && id != -1)
            {
                dbCommand.CommandText = "SELECT Weekday, Days FROM VacationPlan WHERE ID = -1";
                using DbDataReader dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                {
                    VacationPlan item2 = new VacationPlan
                    {
                        ID = id,
                        Weekday = (DayOfWeek)GetInt32(dbDataReader, 0),
                        VacationDays = GetDecimal(dbDataReader, 1)
                    };
                    sortedList.Add(item2, null);
                }

                dbDataReader.Close();
            }
        }

        // DayOfWeek values 1 to 5 are Monday to Friday, so the default is five entries of one day
        // each. Sunday (0) and Saturday (6) are left out.
        if (sortedList.Count == 0)
        {
            for (int i = 1; i <= 5; i++)
            {
                VacationPlan item3 = new VacationPlan
                {
                    ID = id,
                    Weekday = (DayOfWeek)i,
                    VacationDays = 1m
                };
                sortedList.Add(item3, null);
            }
        }

        return sortedList;
    }

    /// <summary>
    /// Options are stored as name/value rows, one row per property. A null user, or a user with no
    /// rows, gets a default UserOptions instance. Otherwise each row whose Name matches a public
    /// property of UserOptions is written into that property by reflection. Rows with unknown names
    /// are skipped.
    /// </summary>
    public override UserOptions LoadUserOptions(User? user)
    {
        if (user == null)
        {
            return new UserOptions();
        }

        UserOptions userOptions = new UserOptions();
        using (DbConnection connection = OpenConnection("lohn24"))
        {
            using (DbCommand dbCommand = GetNewCommandObject())
            {
                dbCommand.CommandType = CommandType.Text;
                dbCommand.Connection = connection;
                // The key is the login, or the PersonID as text when the login is empty. For
                // example, a user with no login and PersonID 17 is looked up under "17".
                string sqlString = (string.IsNullOrEmpty(user.Login) ? GetSqlString(user.PersonID.ToString()) : GetSqlString(user.Login));
                dbCommand.CommandText = "SELECT Name FROM UserOptions WHERE UserLogin = " + sqlString;
                // The existence check's reader is disposed by its using block before the second
                // query runs on the same command and connection.
                using (DbDataReader checkReader = dbCommand.ExecuteReader())
                {
                    if (!checkReader.Read())
                    {
                        return new UserOptions();
                    }
                }

                dbCommand.CommandText = "SELECT Name, ValueString, ValueInt, ValueBool, ValueDateTime FROM UserOptions WHERE UserLogin = " + sqlString;
                using DbDataReader dbDataReader = dbCommand.ExecuteReader();
                while (dbDataReader.Read())
                {
                    // A null result means no public property has that name, and the row is
                    // ignored.
                    PropertyInfo property = userOptions.GetType().GetProperty(dbDataReader[0].ToString(), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.SetProperty);
                    if (!(property == null))
                    {
                        // The value column is chosen by property type. int, char, enum and Color
                        // come from ValueInt (column 2). bool comes from ValueBool (3) and
                        // DateTime from ValueDateTime (4). Lists and every other type come from
                        // ValueString (1).
                        if (property.PropertyType == typeof(int))
                        {
                            property.SetValue(userOptions, GetInt32(dbDataReader, 2), null);
                        }
                        else if (property.PropertyType == typeof(char))
                        {
                            // A char is stored as its numeric code in ValueInt, so 65 becomes 'A'.
                            property.SetValue(userOptions, (char)GetInt32(dbDataReader, 2), null);
                        }
                        else if (property.PropertyType.IsEnum)
                        {
                            // Enum.ToObject turns the stored integer into the enum type even when
                            // no named member has that value.
                            property.SetValue(userOptions, Enum.ToObject(property.PropertyType, GetInt32(dbDataReader, 2)), null);
                        }
                        else if (property.PropertyType == typeof(bool))
                        {
                            property.SetValue(userOptions, dbDataReader.GetBoolean(3), null);
                        }
                        else if (property.PropertyType == typeof(DateTime))
                        {
                            property.SetValue(userOptions, GetDateTime(dbDataReader, 4), null);
                        }
                        else if (property.PropertyType == typeof(Color))
                        {
                            // Color.FromArgb takes the packed 32-bit ARGB value, so -16777216
                            // (0xFF000000) restores opaque black.
                            property.SetValue(userOptions, Color.FromArgb(GetInt32(dbDataReader, 2)), null);
                        }
                        else if (property.PropertyType == typeof(List<int>))
                        {
                            property.SetValue(userOptions, GetIntList(dbDataReader, 1), null);
                        }
                        else if (property.PropertyType == typeof(List<string>))
                        {
                            property.SetValue(userOptions, GetStringList(dbDataReader, 1), null);
                        }
                        else if (property.PropertyType == typeof(List<Employee.EmployeeTypeCategory>))
                        {
                            // The category list is stored like an int list in ValueString, and
                            // each number is cast back to the enum.
                            List<int> intList = GetIntList(dbDataReader, 1);
                            List<Employee.EmployeeTypeCategory> list = new List<Employee.EmployeeTypeCategory>(intList.Count);
                            foreach (int item in intList)
                            {
                                list.Add((Employee.EmployeeTypeCategory)item);
                            }

                            property.SetValue(userOptions, list, null);
                        }
                        else
                        {
                            // Any other property type is converted from the ValueString column
                            // with Convert.ChangeType. A value that cannot be converted throws,
                            // and the exception leaves this method.
                            property.SetValue(userOptions, Convert.ChangeType(dbDataReader[1], property.PropertyType), null);
                        }
                    }
                }

                dbDataReader.Close();
            }
        }

        return userOptions;
    }

    /// <summary>
    /// Returns the SYSPasswort of the branch row whose Filial_ID equals mandantID. It returns an
    /// empty string when the ID is not numeric, when no row matches, or when any exception occurs,
    /// because the catch swallows it.
    /// </summary>
    public override string GetInitialSysPassword(string mandantID)
    {
        try
        {
            // Only an ID that parses as a long is placed into the query text. Anything else ends
            // the call with an empty string before a connection is opened.
            if (!long.TryParse(mandantID, out _))
            {
                return "";
            }

            DbConnection dbConnection = OpenLohnConnection();
            using DbCommand dbCommand = GetNewCommandObject();
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConnection;
            dbCommand.CommandText = "SELECT SYSPasswort FROM D24_Filialen WHERE Filial_ID = " + mandantID;
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            if (dbDataReader.Read())
            {
                // Only the first matching row is used.
                return dbDataReader[0].ToString();
            }
        }
        catch (Exception)
        {
        }

        return "";
    }

    /// <summary>
    /// Returns every cost centre as a number/name pair, in the order the reader delivers them. The
    /// capacity of 5 is only an initial size. The command and reader are disposed here, while the
    /// connection is left as OpenLohnConnection returned it.
    /// </summary>
    public override List<Kostenstelle> GetKostenstellen()
    {
        List<Kostenstelle> list = new List<Kostenstelle>(5);
        DbConnection dbConnection = OpenLohnConnection();
        using (DbCommand dbCommand = GetNewCommandObject())
        {
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConnection;
            dbCommand.CommandText = "SELECT KST_Nummer, Bezeichnung FROM Kostenstellen";
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            while (dbDataReader.Read())
            {
                Kostenstelle item = new Kostenstelle
                {
                    ID = GetInt32(dbDataReader, 0),
                    Name = dbDataReader[1].ToString()
                };
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Same pattern as GetKostenstellen, reading cost units from Kostentr_ger on the payroll
    /// connection.
    /// </summary>
    public override List<Kostentraeger> GetKostentraeger()
    {
        List<Kostentraeger> list = new List<Kostentraeger>(5);
        DbConnection dbConnection = OpenLohnConnection();
        using (DbCommand dbCommand = GetNewCommandObject())
        {
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConnection;
            dbCommand.CommandText = "SELECT KT_Nummer, Bezeichnung FROM Kostentr_ger";
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            while (dbDataReader.Read())
            {
                Kostentraeger item = new Kostentraeger
                {
                    ID = GetInt32(dbDataReader, 0),
                    Name = dbDataReader[1].ToString()
                };
                list.Add(item);
            }
        }

        return list;
    }

    public override List<string> GetConfessions()
    {
        // Delegates to GetConstantStrings with the table name and column name.
        return GetConstantStrings("Konfessionen", "Konfession");
    }

    /// <summary>
    /// Each entry joins key and description as "key: description", so key 101 with description X
    /// gives "101: X". The data comes from the constants database, not the payroll database.
    /// </summary>
    public override List<string> GetEmployeeGroups()
    {
        List<string> list = new List<string>();
        DbConnection dbConnection = OpenKonstantenConnection();
        using (DbCommand dbCommand = GetNewCommandObject())
        {
            dbCommand.Connection = dbConnection;
            dbCommand.CommandType = CommandType.Text;
            dbCommand.CommandText = "SELECT Schl_ssel, Beschreibung FROM Personengruppen";
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            while (dbDataReader.Read())
            {
                list.Add(dbDataReader[0]?.ToString() + ": " + dbDataReader[1]);
            }
        }

        return list;
    }

    /// <summary>
    /// The three name parts are joined with single spaces and then trimmed. Trim removes only the
    /// ends, so parts "A", "" and "C" give "A  C" with two inner spaces, while "A", "", "" give
    /// "A".
    /// </summary>
    public override LinkedList<string> GetHealthInsurances()
    {
        LinkedList<string> linkedList = new LinkedList<string>();
        DbConnection dbConnection = OpenKonstantenConnection();
        using (DbCommand dbCommand = GetNewCommandObject())
        {
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConnection;
            dbCommand.CommandText = "SELECT Name1, Name2, Name3 FROM KV_Vorlage";
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            while (dbDataReader.Read())
            {
                linkedList.AddLast((dbDataReader[0]?.ToString() + " " + dbDataReader[1] + " " + dbDataReader[2]).Trim());
            }
        }

        return linkedList;
    }

    public override List<TreeNode> GetAllArchivTreeNodes(bool filterUnallowed)
    {
        // Overload without cancellation support. It passes a null worker, so the build always runs
        // to the end.
        return GetAllArchivTreeNodes(filterUnallowed, null);
    }

    /// <summary>
    /// Builds the full tree eagerly for every available payroll year. Each year node is tagged with
    /// the year as an int, and under it go the top-level archive groups (empty Parent), each filled
    /// recursively. It returns null on cancellation and an empty list when filtering finds no
    /// archive right, so callers must tell these two cases apart.
    /// </summary>
    public override List<TreeNode> GetAllArchivTreeNodes(bool filterUnallowed, System.ComponentModel.BackgroundWorker? worker)
    {
        // With filterUnallowed false a user without archive right still gets the tree. Pruning
        // below only runs when the right is not All.
        if (filterUnallowed && Lohn24.Instance.CurrentUser.GetRightArchivType() == User.RightArchivType.None)
        {
            return new List<TreeNode>();
        }

        List<TreeNode> list = new List<TreeNode>();
        foreach (int availableLohnYear in m_AvailableLohnYears)
        {
            if (worker != null && worker.CancellationPending)
            {
                // Cancellation is checked once per year and once per top-level group. Work already
                // done is discarded by returning null.
                return null;
            }

            TreeNode treeNode = new TreeNode
            {
                Tag = availableLohnYear,
                Text = availableLohnYear.ToString(),
                ImageIndex = 0,
                SelectedImageIndex = 1
            };
            list.Add(treeNode);
            // The archive groups and the employees are loaded once per year and shared by the
            // whole recursion for that year.
            List<ArchivTreeNode> archivTreeNodes = GetArchivTreeNodes(availableLohnYear);
            List<Employee> list2 = GetEmployees(availableLohnYear, out _, worker);
            foreach (ArchivTreeNode item in archivTreeNodes)
            {
                if (worker != null && worker.CancellationPending)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(item.Parent))
                {
                    TreeNode treeNode2 = new TreeNode
                    {
                        Tag = item,
                        ImageIndex = 0,
                        SelectedImageIndex = 1
                    };
                    AddTreeNodeChildren(availableLohnYear, list2, archivTreeNodes, treeNode2);
                    treeNode2.Text = item.Name;
                    treeNode.Nodes.Add(treeNode2);
                }
            }
        }

        if (Lohn24.Instance.CurrentUser.GetRightArchivType() != User.RightArchivType.All)
        {
            foreach (TreeNode item2 in list)
            {
                // The year node's Tag holds the year set when it was created, so Convert.ToInt32
                // recovers the year used for the right checks.
                RemoveUnallowedArchivNodes(item2, Convert.ToInt32(item2.Tag));
            }
        }

        return list;
    }

    /// <summary>
    /// Loads every archive group row of the given year's payroll database. A missing connection for
    /// that year yields an empty list, so the year node stays without groups.
    /// </summary>
    private List<ArchivTreeNode> GetArchivTreeNodes(int year)
    {
        List<ArchivTreeNode> list = new List<ArchivTreeNode>(40);
        DbConnection dbConnection = OpenLohnConnection(year);
        if (dbConnection == null)
        {
            return list;
        }

        using (DbCommand dbCommand = GetNewCommandObject())
        {
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConnection;
            if (Util.Assert(dbCommand.Connection != null))
            {
                return list;
            }

            // A NULL Parent column becomes an empty string through DBNull.ToString. That empty
            // string is what the callers test to find top-level groups.
            dbCommand.CommandText = "SELECT Bezeichnung, DokErlaubt, Fix, ID, Parent, Schleppen FROM Archivgruppen";
            using DbDataReader dbDataReader = dbCommand.ExecuteReader();
            while (dbDataReader.Read())
            {
                ArchivTreeNode item = new ArchivTreeNode
                {
                    Name = dbDataReader[0].ToString(),
                    DocumentsAllowed = dbDataReader.GetNBoolean(1),
                    Fix = dbDataReader.GetNBoolean(2),
                    ID = dbDataReader[3].ToString(),
                    Parent = dbDataReader[4].ToString(),
                    Schleppen = GetInt32(dbDataReader, 5)
                };
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Fills parent with its child nodes, recursively. It first collects the IDs that a group's
    /// Parent may name for this node: the node's own ID, and for employee or health-insurance nodes
    /// also a wildcard ID. For employee nodes it adds the IDs under each earlier salary number too.
    /// Matching groups are copied with the placeholder replaced by the real number and recursed
    /// into. Groups "2" and "4" also get generated children first.
    /// </summary>
    private void AddTreeNodeChildren(int year, List<Employee> employees, List<ArchivTreeNode> archivNodes, TreeNode parent)
    {
        ArchivTreeNode archivTreeNode = null;
        List<string> list = new List<string>();
        if (parent.Tag is ArchivTreeNode)
        {
            archivTreeNode = (ArchivTreeNode)parent.Tag;
            list.Add(archivTreeNode.ID);
            if (archivTreeNode.Tag is Employee || archivTreeNode.Tag is HealthInsurance)
            {
                // The wildcard keeps the first two characters and whatever follows the next dot.
                // "2.15.3" gives "2.*.3" and "2.15" gives "2.*". This relies on IDs starting with
                // one character and a dot.
                list.Add(archivTreeNode.ID.Substring(0, 2) + "*" + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : ""));
                if (archivTreeNode.Tag is Employee)
                {
                    Employee employee = (Employee)archivTreeNode.Tag;
                    while (employee.PreviousEmployee != null)
                    {
                        employee = employee.PreviousEmployee;
                        // For example, node "2.15" whose employee was earlier filed under salary
                        // number 9 also accepts groups with Parent "2.9".
                        list.Add(archivTreeNode.ID.Substring(0, 2) + employee.SalaryNumber + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : ""));
                    }
                }
            }

            // Group "2" gets the four employee category nodes, each filled with its employees by
            // AddEmployeeCategoryToTreeNode. Group "4" gets one node per used health insurance,
            // with ID "4." plus the company number, recursed like any other node.
            if (archivTreeNode.ID == "2")
            {
                AddEmployeeCategoryToTreeNode(year, employees, archivNodes, Employee.EmployeeTypeCategory.Employed, parent);
                AddEmployeeCategoryToTreeNode(year, employees, archivNodes, Employee.EmployeeTypeCategory.Assistend, parent);
                AddEmployeeCategoryToTreeNode(year, employees, archivNodes, Employee.EmployeeTypeCategory.NotActive, parent);
                AddEmployeeCategoryToTreeNode(year, employees, archivNodes, Employee.EmployeeTypeCategory.NoSalary, parent);
            }
            else if (archivTreeNode.ID == "4")
            {
                List<HealthInsurance> usedHealthInsurances = GetUsedHealthInsurances();
                using List<HealthInsurance>.Enumerator enumerator2 = usedHealthInsurances.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    HealthInsurance current2 = enumerator2.Current;
                    ArchivTreeNode archivTreeNode2 = new ArchivTreeNode
                    {
                        Tag = current2,
                        DocumentsAllowed = false,
                        Fix = true,
                        ID = "4." + current2.CompanyNumber,
                        Name = current2.Description,
                        Parent = "4",
                        Schleppen = 0
                    };
                    TreeNode treeNode = new TreeNode
                    {
                        Text = current2.Description,
                        Tag = archivTreeNode2,
                        ImageIndex = 0,
                        SelectedImageIndex = 1
                    };
                    AddTreeNodeChildren(year, employees, archivNodes, treeNode);
                    parent.Nodes.Add(treeNode);
                }
            }
        }

        foreach (ArchivTreeNode archivNode in archivNodes)
        {
            // A group is a child of this node only if its Parent equals one of the collected IDs.
            if (!list.Contains(archivNode.Parent))
            {
                continue;
            }

            // The ID is changed only on this new object, so the shared group list keeps its
            // template IDs for the other employees and insurances.
            ArchivTreeNode archivTreeNode3 = new ArchivTreeNode(archivNode);
            if (archivTreeNode != null && archivTreeNode.Tag is Employee)
            {
                // For an employee, the part after the first two characters is cut at its first
                // dot, and the salary number is put in front. Group "2.*.3" under salary number 15
                // becomes "2.15.3", and "2.*" becomes "2.15". Copying the employee Tag lets deeper
                // levels repeat this expansion.
                string text = archivNode.ID.Substring(2);
                string text2 = (text.Contains(".") ? text.Substring(text.IndexOf('.')) : "");
                archivTreeNode3.ID = "2." + ((Employee)archivTreeNode.Tag).SalaryNumber + text2;
                archivTreeNode3.Tag = archivTreeNode.Tag;
            }
            else if (archivTreeNode != null && archivTreeNode.Tag is HealthInsurance)
            {
                // For a health insurance, the star is replaced by the company number, so "4.*.1"
                // under company number 123 becomes "4.123.1".
                archivTreeNode3.ID = archivNode.ID.Replace("*", ((HealthInsurance)archivTreeNode.Tag).CompanyNumber);
                archivTreeNode3.Tag = archivTreeNode.Tag;
            }

            TreeNode treeNode2 = new TreeNode
            {
                Text = archivTreeNode3.Name,
                Tag = archivTreeNode3,
                ImageIndex = 0,
                SelectedImageIndex = 1
            };
            // The recursion ends only when no group names one of this node's IDs as its Parent, so
            // the Parent links must form a tree.
            AddTreeNodeChildren(year, employees, archivNodes, treeNode2);
            parent.Nodes.Add(treeNode2);
        }
    }

    /// <summary>
    /// Single-year form of the eager builder, with the same filtering, cancellation and pruning
    /// rules as the all-years version.
    /// </summary>
    public override List<TreeNode> GetAllArchivTreeNodes(int year, bool filterUnallowed, System.ComponentModel.BackgroundWorker? worker)
    {
        if (filterUnallowed && Lohn24.Instance.CurrentUser.GetRightArchivType() == User.RightArchivType.None)
        {
            return new List<TreeNode>();
        }

        List<TreeNode> list = new List<TreeNode>();
        if (worker != null && worker.CancellationPending)
        {
            // Cancellation is checked before any query runs for the year.
            return null;
        }

        TreeNode treeNode = new TreeNode
        {
            Tag = year,
            Text = year.ToString(),
            ImageIndex = 0,
            SelectedImageIndex = 1
        };
        list.Add(treeNode);
        List<ArchivTreeNode> archivTreeNodes = GetArchivTreeNodes(year);
        List<Employee> list2 = GetEmployees(year, out _, worker);
        foreach (ArchivTreeNode item in archivTreeNodes)
        {
            if (worker != null && worker.CancellationPending)
            {
                return null;
            }

            if (string.IsNullOrEmpty(item.Parent))
            {
                TreeNode treeNode2 = new TreeNode
                {
                    Tag = item,
                    ImageIndex = 0,
                    SelectedImageIndex = 1
                };
                AddTreeNodeChildren(year, list2, archivTreeNodes, treeNode2);
                treeNode2.Text = item.Name;
                treeNode.Nodes.Add(treeNode2);
            }
        }

        if (Lohn24.Instance.CurrentUser.GetRightArchivType() != User.RightArchivType.All)
        {
            foreach (TreeNode item2 in list)
            {
                RemoveUnallowedArchivNodes(item2, Convert.ToInt32(item2.Tag));
            }
        }

        return list;
    }

    /// <summary>
    /// Builds only the first level of the lazy tree for every available year. Each top-level group
    /// gets one placeholder child tagged "loading" and no real children. No employees are loaded
    /// and no pruning is done here, and a user without archive right always gets an empty list.
    /// </summary>
    public override List<TreeNode> GetArchivTreeNodes(System.ComponentModel.BackgroundWorker? worker)
    {
        if (Lohn24.Instance.CurrentUser.GetRightArchivType() == User.RightArchivType.None)
        {
            return new List<TreeNode>();
        }

        List<TreeNode> list = new List<TreeNode>();
        foreach (int availableLohnYear in m_AvailableLohnYears)
        {
            if (worker != null && worker.CancellationPending)
            {
                return null;
            }

            TreeNode treeNode = new TreeNode
            {
                Tag = availableLohnYear,
                Text = availableLohnYear.ToString(),
                ImageIndex = 0,
                SelectedImageIndex = 1
            };
            list.Add(treeNode);
            List<ArchivTreeNode> archivTreeNodes = GetArchivTreeNodes(availableLohnYear);
            foreach (ArchivTreeNode item in archivTreeNodes)
            {
                if (worker != null && worker.CancellationPending)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(item.Parent))
                {
                    TreeNode treeNode2 = new TreeNode
                    {
                        Tag = item,
                        ImageIndex = 0,
                        SelectedImageIndex = 1
                    };
                    treeNode2.Text = item.Name;
                    // The placeholder makes the TreeView show an expand marker for a node whose
                    // real children are not loaded yet.
                    TreeNode item2 = new TreeNode
                    {
                        Text = "Wird geladen",
                        Tag = "loading"
                    };
                    treeNode2.Nodes.Add(item2);
                    treeNode.Nodes.Add(treeNode2);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Fills exactly one level under parentNode, using the same ID matching and renumbering as
    /// AddTreeNodeChildren. Group and insurance children get a "loading" placeholder instead of
    /// being recursed into. The employee categories under group "2" still go through
    /// AddEmployeeCategoryToTreeNode, which builds each employee's subtree in full.
    /// </summary>
    public override void GetArchivSubNodes(int year, List<Employee> employees, TreeNode parentNode)
    {
        // The year's archive groups are queried again on every call.
        List<ArchivTreeNode> archivTreeNodes = GetArchivTreeNodes(year);
        ArchivTreeNode archivTreeNode = null;
        List<string> list = new List<string>();
        if (parentNode.Tag is ArchivTreeNode)
        {
            archivTreeNode = (ArchivTreeNode)parentNode.Tag;
            list.Add(archivTreeNode.ID);
            if (archivTreeNode.Tag is Employee || archivTreeNode.Tag is HealthInsurance)
            {
                list.Add(archivTreeNode.ID.Substring(0, 2) + "*" + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : ""));
                if (archivTreeNode.Tag is Employee)
                {
                    Employee employee = (Employee)archivTreeNode.Tag;
                    while (employee.PreviousEmployee != null)
                    {
                        employee = employee.PreviousEmployee;
                        list.Add(archivTreeNode.ID.Substring(0, 2) + employee.SalaryNumber + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : ""));
                    }
                }
            }

            if (archivTreeNode.ID == "2")
            {
                AddEmployeeCategoryToTreeNode(year, employees, archivTreeNodes, Employee.EmployeeTypeCategory.Employed, parentNode);
                AddEmployeeCategoryToTreeNode(year, employees, archivTreeNodes, Employee.EmployeeTypeCategory.Assistend, parentNode);
                AddEmployeeCategoryToTreeNode(year, employees, archivTreeNodes, Employee.EmployeeTypeCategory.NotActive, parentNode);
                AddEmployeeCategoryToTreeNode(year, employees, archivTreeNodes, Employee.EmployeeTypeCategory.NoSalary, parentNode);
            }
            else if (archivTreeNode.ID == "4")
            {
                List<HealthInsurance> usedHealthInsurances = GetUsedHealthInsurances();
                using List<HealthInsurance>.Enumerator enumerator2 = usedHealthInsurances.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    HealthInsurance current2 = enumerator2.Current;
                    ArchivTreeNode archivTreeNode2 = new ArchivTreeNode
                    {
                        Tag = current2,
                        DocumentsAllowed = false,
                        Fix = true,
                        ID = "4." + current2.CompanyNumber,
                        Name = current2.Description,
                        Parent = "4",
                        Schleppen = 0
                    };
                    TreeNode treeNode = new TreeNode
                    {
                        Text = current2.Description,
                        Tag = archivTreeNode2,
                        ImageIndex = 0,
                        SelectedImageIndex = 1
                    };
                    // Each health-insurance node gets a placeholder, so its groups are loaded only
                    // when it is expanded.
                    TreeNode item = new TreeNode
                    {
                        Text = "Wird geladen",
                        Tag = "loading"
                    };
                    treeNode.Nodes.Add(item);
                    parentNode.Nodes.Add(treeNode);
                }
            }
        }

        foreach (ArchivTreeNode archivNode in archivTreeNodes)
        {
            if (!list.Contains(archivNode.Parent))
            {
                continue;
            }

            ArchivTreeNode archivTreeNode3 = new ArchivTreeNode(archivNode);
            if (archivTreeNode != null && archivTreeNode.Tag is Employee)
            {
                string text = archivNode.ID.Substring(2);
                string text2 = (text.Contains(".") ? text.Substring(text.IndexOf('.')) : "");
                archivTreeNode3.ID = "2." + ((Employee)archivTreeNode.Tag).SalaryNumber + text2;
                archivTreeNode3.Tag = archivTreeNode.Tag;
            }
            else if (archivTreeNode != null && archivTreeNode.Tag is HealthInsurance)
            {
                archivTreeNode3.ID = archivNode.ID.Replace("*", ((HealthInsurance)archivTreeNode.Tag).CompanyNumber);
                archivTreeNode3.Tag = archivTreeNode.Tag;
            }

            TreeNode treeNode2 = new TreeNode();
            treeNode2.Text = archivTreeNode3.Name;
            treeNode2.Tag = archivTreeNode3;
            treeNode2.ImageIndex = 0;
            treeNode2.SelectedImageIndex = 1;
            // The placeholder child lets this group node be expanded later, like the nodes created
            // by GetArchivTreeNodes.
            TreeNode item2 = new TreeNode
            {
                Text = "Wird geladen",
                Tag = "loading"
            };
            treeNode2.Nodes.Add(item2);
            parentNode.Nodes.Add(treeNode2);
        }
    }

    /// <summary>
    /// Adds one category node under employeeNode. Its ID is "2.-" plus the enum name, for example
    /// "2.-Employed", and its text comes from the "EmployeeTypeCategory" resource for that type.
    /// Under it goes one node per employee of that category, each with its full archive subtree.
    /// The category node is added even when no employee matches.
    /// </summary>
    private void AddEmployeeCategoryToTreeNode(int year, List<Employee> employees, List<ArchivTreeNode> archivNodes, Employee.EmployeeTypeCategory type, TreeNode employeeNode)
    {
        ArchivTreeNode archivTreeNode = new ArchivTreeNode
        {
            DocumentsAllowed = false,
            Fix = true,
            Tag = type,
            ID = "2.-" + type,
            Name = Lohn24.ResManager.GetString("EmployeeTypeCategory" + type),
            Parent = "2",
            Schleppen = 0
        };
        TreeNode treeNode = new TreeNode
        {
            Text = Lohn24.ResManager.GetString("EmployeeTypeCategory" + type) ?? "",
            Tag = archivTreeNode,
            ImageIndex = 0,
            SelectedImageIndex = 1
        };
        foreach (Employee employee in employees)
        {
            if (employee.TypeCategory != type)
            {
                continue;
            }

            // The archive ID is "2." plus the salary number. The Name pads short numbers with a
            // zero, so "7" gives "[07] name" and "123" stays "[123] name". The TreeNode itself
            // shows only the plain name.
            ArchivTreeNode archivTreeNode2 = new ArchivTreeNode
            {
                Tag = employee,
                DocumentsAllowed = false,
                Fix = true,
                ID = "2." + employee.SalaryNumber,
                Name = $"[{employee.SalaryNumber.PadLeft(2, '0')}] {employee.Name}",
                Parent = "2",
                Schleppen = 0
            };
            TreeNode treeNode2 = new TreeNode
            {
                Text = employee.Name,
                Tag = archivTreeNode2,
                ImageIndex = 0,
                SelectedImageIndex = 1
            };
            AddTreeNodeChildren(year, employees, archivNodes, treeNode2);
            treeNode.Nodes.Add(treeNode2);
        }

        employeeNode.Nodes.Add(treeNode);
    }

    /// <summary>
    /// Loads the next level under node for a lazily built tree. A node that already has any child
    /// is left alone, so a placeholder must be cleared before calling. While querying, the
    /// program's current month is switched to December of the requested year when that year is
    /// older than the last available one, or when the current year lies beyond it. The saved year
    /// and month are restored on both exit paths after the connection is opened.
    /// </summary>
    public override void GetNextSubNodesForArchivTreeNode(int year, TreeNode node)
    {
        if (node.Nodes.Count > 0 || node.Tag is ArchivFile)
        {
            return;
        }

        int currentYear = Lohn24.Instance.CurrentYear;
        int currentMonth = Lohn24.Instance.CurrentMonth;
        if (LastAvailableYear > year || currentYear > LastAvailableYear)
        {
            Lohn24.Instance.SetCurrentMonth(year, 12, true);
        }

        if (LastAvailableYear > year || currentYear > LastAvailableYear)
        {
            Lohn24.Instance.SetCurrentMonth(year, 12, true);
        }

        // Without a connection for that year, the saved month is put back and node stays
        // unchanged.
        DbConnection dbConnection = OpenLohnConnection(year);
        if (dbConnection == null)
        {
            Lohn24.Instance.SetCurrentMonth(currentYear, currentMonth, true);
            return;
        }

        using DbCommand dbCommand = GetNewCommandObject();
        dbCommand.CommandType = CommandType.Text;
        dbCommand.Connection = dbConnection;
        dbCommand.CommandText = "SELECT Bezeichnung, DokErlaubt, Fix, ID, Parent, Schleppen FROM Archivgruppen";
        // A year node is recognised by its int Tag and four-character text. Only groups without a
        // parent are queried for it.
        if (node.Tag is int && node.Text.Length == 4)
        {
            dbCommand.CommandText += " WHERE Parent is null";
        }

        ArchivTreeNode archivTreeNode = null;
        if (node.Tag is ArchivTreeNode)
        {
            archivTreeNode = (ArchivTreeNode)node.Tag;
            // The node's own ID is kept here for the Parent filter added further down.
            string sqlString = archivTreeNode.ID;
            if ((node.Tag as ArchivTreeNode).ID == "2")
            {
                // The four category nodes are added first and then filled with the year's
                // employees. Because node had no children on entry, node.Nodes here holds exactly
                // these four categories, and each one is pruned by the archive right.
                AddEmplCategory(Employee.EmployeeTypeCategory.Employed, node);
                AddEmplCategory(Employee.EmployeeTypeCategory.Assistend, node);
                AddEmplCategory(Employee.EmployeeTypeCategory.NoSalary, node);
                AddEmplCategory(Employee.EmployeeTypeCategory.NotActive, node);
                List<Employee> employees = GetEmployees(year, out _);
                foreach (TreeNode node2 in node.Nodes)
                {
                    AddEmplToCategory(employees, node2);
                    RemoveUnallowedArchivNodesN(node2, year);
                }
            }
            else if ((node.Tag as ArchivTreeNode).ID == "4")
            {
                List<HealthInsurance> usedHealthInsurances = GetUsedHealthInsurances();
                using List<HealthInsurance>.Enumerator enumerator2 = usedHealthInsurances.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    HealthInsurance current2 = enumerator2.Current;
                    ArchivTreeNode archivTreeNode2 = new ArchivTreeNode
                    {
                        Tag = current2,
                        DocumentsAllowed = false,
                        Fix = true,
                        ID = "4." + current2.CompanyNumber,
                        Name = current2.Description,
                        Parent = "4",
                        Schleppen = 0
                    };
                    TreeNode item = new TreeNode
                    {
                        Text = current2.Description,
                        Tag = archivTreeNode2,
                        ImageIndex = 0,
                        SelectedImageIndex = 1
                    };
                    // Each insurance node gets a placeholder child so it can be expanded on
                    // demand.
                    item.Nodes.Add(new TreeNode
                    {
                        Text = "wird geladen...",
                        Tag = "empty"
                    });
                    node.Nodes.Add(item);
                }
            }

            if (archivTreeNode.Tag is Employee || archivTreeNode.Tag is HealthInsurance)
            {
                // The wildcard ID, for example "2.*" for node "2.15", is passed on to
                // AddEmplSubNodesFix so template groups appear under this employee or insurance.
                string text = archivTreeNode.ID.Substring(0, 2) + "*" + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : "");
                AddEmplSubNodesFix(year, text, node);
                if (archivTreeNode.Tag is Employee)
                {
                    Employee employee = (Employee)archivTreeNode.Tag;
                    while (employee.PreviousEmployee != null)
                    {
                        employee = employee.PreviousEmployee;
                        // Groups filed under an earlier salary number show under the current
                        // employee; the Parent filter below keeps the node's own ID.
                        AddEmplSubNodesFix(year, archivTreeNode.ID.Substring(0, 2) + employee.SalaryNumber + ((archivTreeNode.ID.IndexOf('.', 2) != -1) ? archivTreeNode.ID.Substring(archivTreeNode.ID.IndexOf('.', 2)) : ""), node);
                    }
                }
            }

            // For example, node "2.15" gets the groups whose Parent is "2.15". The ORDER BY below
            // is appended after this so it follows the WHERE clause.
            dbCommand.CommandText = dbCommand.CommandText + " WHERE Parent = " + GetSqlString(sqlString);
        }

        // Only nodes whose ID contains a dot, that is nodes below the top level, get their groups
        // sorted by name. Top-level groups keep database order.
        if (node.Tag is ArchivTreeNode && (node.Tag as ArchivTreeNode).ID.Contains("."))
        {
            dbCommand.CommandText += " ORDER BY Bezeichnung";
        }

        using (DbDataReader dbDataReader = dbCommand.ExecuteReader())
        {
            while (dbDataReader.Read())
            {
                ArchivTreeNode archivTreeNode3 = new ArchivTreeNode
                {
                    Name = dbDataReader[0].ToString(),
                    DocumentsAllowed = dbDataReader.GetNBoolean(1),
                    Fix = dbDataReader.GetNBoolean(2),
                    ID = dbDataReader[3].ToString(),
                    Parent = dbDataReader[4].ToString(),
                    Schleppen = GetInt32(dbDataReader, 5)
                };
                // Renumbering leaves rows that already belong to the node unchanged. "2.15.3"
                // under salary number 15 yields "2.15.3" again, while a template row "2.*.3"
                // yields "2.15.3".
                if (archivTreeNode != null && archivTreeNode.Tag is Employee)
                {
                    string text2 = archivTreeNode3.ID.Substring(2);
                    string text3 = (text2.Contains(".") ? text2.Substring(text2.IndexOf('.')) : "");
                    archivTreeNode3.ID = "2." + ((Employee)archivTreeNode.Tag).SalaryNumber + text3;
                    archivTreeNode3.Tag = archivTreeNode.Tag;
                }
                else if (archivTreeNode != null && archivTreeNode.Tag is HealthInsurance)
                {
                    archivTreeNode3.ID = archivTreeNode3.ID.Replace("*", ((HealthInsurance)archivTreeNode.Tag).CompanyNumber);
                    archivTreeNode3.Tag = archivTreeNode.Tag;
                }

                TreeNode treeNode = new TreeNode
                {
                    Tag = archivTreeNode3,
                    ImageIndex = 0,
                    SelectedImageIndex = 1,
                    Text = archivTreeNode3.Name
                };
                TreeNode item2 = new TreeNode
                {
                    Text = "wird geladen...",
                    Tag = "empty"
                };
                treeNode.Nodes.Add(item2);
                node.Nodes.Add(treeNode);
            }
        }

        // Pruning runs after every child is added, including the generated employee and insurance
        // nodes. The month is restored only after that.
        RemoveUnallowedArchivNodesN(node, year);
        Lohn24.Instance.SetCurrentMonth(currentYear, currentMonth, true);
    }

    /// <summary>
    /// Removes the direct children of node whose archive group fails CheckArchivRight. The key is
    /// the year and the group ID joined by an underscore, so ID "2.15" is checked as
    /// "&lt;year&gt;_2.15". Children without an ArchivTreeNode tag, such as placeholders, are kept,
    /// and deeper levels are not checked here.
    /// </summary>
    private void RemoveUnallowedArchivNodesN(TreeNode node, int year)
    {
        List<TreeNode> list = new List<TreeNode>();
        foreach (TreeNode node2 in node.Nodes)
        {
            if (node2.Tag is ArchivTreeNode && !CheckArchivRight(year + "_" + ((ArchivTreeNode)node2.Tag).ID, (ArchivTreeNode)node2.Tag))
            {
                list.Add(node2);
            }
        }

        // Removal happens after the scan, because changing node.Nodes inside its own foreach would
        // invalidate the enumerator.
        foreach (TreeNode item in list)
        {
            node.Nodes.Remove(item);
        }
    }
}
