/*
 * Builds a tree of query nodes from attribute-ID paths and turns it into the joined tables, column
 * definitions and select columns of one search query. Add walks a queue of attribute IDs from a
 * root node and creates or reuses one child per ID, keyed by that ID, with aliases built from the
 * path. GenerateJoin then recurses over the tree. Each child's AppendField registers its column on
 * the parent's table and select list, and joinPrep links each relationship node to the table or
 * join on its left. Nodes share state through the parent's QueryTable, SelectColumns, object/class
 * tables and the GeneratedJoin passed from sibling to sibling, so Add must finish before
 * GenerateJoin runs.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Entity;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Query
{
    /// <summary>
    /// A single node in a SearchQuery,  wraps an IAttribute
    /// </summary>
    internal abstract class QueryInfoNode : IQueryInfoNode
    {
        /// <summary>
        /// Add uses the two providers to look up attribute and class metadata by ID; the item
        /// service builds every table, join and join column this node creates.
        /// </summary>
        private readonly Meldanix.WorkView.Providers.IClassProvider _classProvider;
        private readonly Meldanix.WorkView.Providers.IAttributeProvider _attributeProvider;
        private readonly IQueryItemService _queryItemService;
        /// <summary>
        /// Stays null for a node built from a class, which is why IsOdbcAttribute and
        /// RelationshipNode.joinPrep test Attribute for null.
        /// </summary>
        private IAttribute _attribute;

        /// <summary>
        /// Children keyed by attribute ID; the SortedList makes GenerateJoin visit them in
        /// ascending ID order, and Add uses ContainsKey to reuse a child when two addresses share a
        /// prefix.
        /// </summary>
        private SortedList<long, IQueryInfoNode> _childrenNodes = new SortedList<long, IQueryInfoNode>();
        /// <summary>
        /// Table that child nodes add their columns to via setAttributeOnTable, and the table the
        /// side-table appends join from.
        /// </summary>
        private IQueryJoinTable _queryTable = null;
        /// <summary>
        /// Object and class tables are created lazily by AppendObjectTable and AppendClassTable and
        /// stay null until a stock attribute asks for them.
        /// </summary>
        private IQueryJoinTable _queryObjectTable = null;
        private IQueryJoinTable _queryClassTable = null;
        /// <summary>
        /// Filled by children's AppendField with entries keyed by the child's alias;
        /// RelationshipNode copies them into its join when joinPrep runs.
        /// </summary>
        private List<KeyValuePair<string, IQueryJoinColumn>> _selectCols = new List<KeyValuePair<string, IQueryJoinColumn>>();
        /// <summary>
        /// Path alias built by Add, e.g. root "" plus ID 205 gives "_205", and a child 310 below it
        /// gives "_205_310".
        /// </summary>
        private string _alias = string.Empty;
        /// <summary>
        /// Carries the join chain being built; GenerateJoin replaces it with each recursing child's
        /// result, so joins accumulate across siblings.
        /// </summary>
        private GeneratedJoin _generatedJoin = new GeneratedJoin();
        /// <summary>
        /// Defaults to true; GenerateJoin clears it for side-table columns and for relationship
        /// nodes that only exist to reach deeper attributes.
        /// </summary>
        private bool _addToSelectColumns = true;
        /// <summary>
        /// When set, GenerateJoin leaves AddToSelectColumns of a relationship node with children
        /// untouched instead of clearing it.
        /// </summary>
        private bool _forceInSelect = false;
        private string _tableAlias = string.Empty;
        private QueryType _queryType;

        /// <summary>
        /// Attribute associated with this node
        /// </summary>
        public QueryInfoNode(IAttribute attr, string alias, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
        {
            // No table is created here; RelationshipNode calls createTable afterwards, which
            // relies on _alias already being set.
            _attribute = attr;
            _alias = alias;
            _classProvider = classProvider;
            _attributeProvider = attributeProvider;
            _queryItemService = queryItemService;
        }

        /// <summary>
        /// Class associated with this node
        /// </summary>
        public QueryInfoNode(IClass wvClass, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
        {
            // Root-style node: _alias remains empty, so createTable names the table alias "inst".
            _classProvider = classProvider;
            _attributeProvider = attributeProvider;
            _queryItemService = queryItemService;
            // External classes read from their own table named by ExtTableName; every other class
            // reads from its rmobjectinstance table keyed by class ID.
            if (wvClass.IsAnyFlagSet(ClassFlags.ODBCExternal))
            {
                createOdbcExternalTable(wvClass.ExtTableName);
            }
            else
            {
                createTable(wvClass.ID);
                // Association classes do not get the activestatus column on their instance table;
                // all other classes do.
                if (!wvClass.IsAnyFlagSet(ClassFlags.Association))
                {
                    _queryTable.AddColumn("activestatus", DataType.Integer);
                }
            }
        }

        protected IQueryItemService QueryItemService => _queryItemService;

        /// <summary>
        /// SortedList of class children nodes
        /// </summary>
        public SortedList<long, IQueryInfoNode> ChildrenNodes => _childrenNodes;

        public string TableAlias => _tableAlias;

        public bool AddToSelectColumns
        {
            get => _addToSelectColumns;
            set => _addToSelectColumns = value;
        }

        /// <summary>
        /// Each Append method and joinPrep replaces this value, usually by wrapping the previous
        /// join, so it grows as a chain of left-side joins.
        /// </summary>
        public IQueryJoin wvQueryJoin
        {
            get => _generatedJoin.QueryJoin;
            set => _generatedJoin.QueryJoin = value;
        }

        public IQueryJoinTable QueryTable
        {
            get => _queryTable;
            set => _queryTable = value;
        }

        public List<KeyValuePair<string, IQueryJoinColumn>> SelectColumns => _selectCols;

        public IAttribute Attribute => _attribute;

        /// <summary>
        /// True only for a non-stock attribute whose class is flagged ODBCExternal; such attributes
        /// use ExtColumnName in place of ColumnName for definitions, table columns and select
        /// columns.
        /// </summary>
        private bool IsOdbcAttribute => Attribute != null && !Attribute.IsStockAttribute && Attribute.Class.IsAnyFlagSet(ClassFlags.ODBCExternal);

        public string Alias
        {
            get => _alias;
            set => _alias = value;
        }

        /// <summary>
        /// Add fills this with the attribute ID that follows an external related attribute in the
        /// address, only for Complete or Editors queries; GenerateJoin copies non-empty lists into
        /// the generated join's map keyed by the node's alias.
        /// </summary>
        public List<long> EditorViewRelatedOdbcExternalAttributeIds { get; } = new List<long>();

        public IQueryJoinTable QueryObjectTable => _queryObjectTable;

        public IQueryJoinTable QueryClassTable => _queryClassTable;

        public QueryType QueryType { get => _queryType; set => _queryType = value; }

        /// <summary>
        /// Tests to see if attribute is external
        /// </summary>
        public bool IsRelatedExternalAttr => _alias.StartsWith("_$");

        public bool ForceInSelect { get => _forceInSelect; set => _forceInSelect = value; }

        /// <summary>
        /// Generate the joins and add columns to the list of columns needed for the current node
        /// </summary>
        /// <param name="columns">List of columns to generate joins for and add columns to</param>
        /// <param name="leftTable">the left table relation to be joined with this query</param>
        /// <param name="generatedLeftJoin">the generated left join</param>
        public virtual GeneratedJoin GenerateJoin(List<ColumnDefinition> columns, IQueryJoinTable leftTable, GeneratedJoin generatedLeftJoin)
        {
            // Children run in ascending attribute ID order, so both the column definition list and
            // the join chain follow that order.
            foreach (IQueryInfoNode node in _childrenNodes.Values)
            {
                // Non-stock attributes pointing at a related class are relationship or external
                // nodes; everything else is a plain or stock column handled in the else branch.
                if (node.Attribute.RelatedClassID > 0 && !node.Attribute.IsStockAttribute)
                {
                    // Attributes of association classes skip the select-column adjustments below
                    // but still get their field appended and joins generated.
                    if (!node.Attribute.Class.IsAssociation)
                    {
                        // A "_$" alias marks an external related node that Add never descends
                        // into; only the IDs recorded for editor views are passed on.
                        if (node.Alias.StartsWith("_$"))
                        {
                            if (node.EditorViewRelatedOdbcExternalAttributeIds.Count > 0)
                            {
                                _generatedJoin.MapOfEditorViewRelatedOdbcExternalAttributeIds.Add(node.Alias, node.EditorViewRelatedOdbcExternalAttributeIds);
                            }
                        }
                        else if (node.ForceInSelect)
                        {
                            // left as is
                        }
                        else if (node.ChildrenNodes.Count > 0)
                        {
                            // A relationship reached only as a step to deeper attributes, and not
                            // forced, keeps its key column out of the select list.
                            node.AddToSelectColumns = false;
                        }
                    }

                    // Registers this child's column on this node's table and select list before
                    // its own children are processed.
                    node.AppendField(this, columns);

                    if (node.ChildrenNodes.Count > 0)
                    {
                        // The child joins its table to this node's QueryTable, using the current
                        // chain as left join; because _generatedJoin is replaced by the child's
                        // result, the next sibling and this node's own joinPrep build on that
                        // chain.
                        _generatedJoin = node.GenerateJoin(columns, _queryTable, _generatedJoin);
                    }
                }
                else
                {
                    // Columns prefixed mk, tk, ft or ea are read through side-table joins that
                    // AttributeNode appends, which select the value under the same alias, so the
                    // raw key column is kept out; AppendClassTable selects the class display name
                    // under alias plus "_98", which for the root is "_98".
                    if (node.Attribute.ColumnName.StartsWith("mk") ||
                        node.Attribute.ColumnName.StartsWith("tk") ||
                        node.Attribute.ColumnName.StartsWith("ft") ||
                        node.Attribute.ColumnName.StartsWith("ea") ||
                        node.Alias == "_98")
                    {
                        node.AddToSelectColumns = false;
                    }

                    node.AppendField(this, columns);
                }
            }
            // Runs after all children so this node can wrap every join they produced; the base
            // does nothing, and only RelationshipNode links itself to the left table or join.
            joinPrep(leftTable, generatedLeftJoin.QueryJoin);

            // Returned so the caller can pass it as the left join for the next sibling.
            return _generatedJoin;
        }

        /// <summary>
        /// Method to add properly join on to other tables
        /// </summary>
        /// <param name="leftTable">Left table to join from</param>
        /// <param name="leftJoin">Left join to join from</param>
        protected virtual void joinPrep(IQueryJoinTable leftTable, IQueryJoin leftJoin)
        {
        }

        /// <summary>
        /// Add to the column definition list
        /// </summary>
        /// <param name="parent">parent query info node, used to move up the hierarchy</param>
        /// <param name="cols">Column definition list to add to</param>
        public void AppendField(IQueryInfoNode parent, List<ColumnDefinition> cols)
        {
            // Stock columns get the parent alias as prefix, e.g. "objectid" under parent "_205"
            // becomes "_205_objectid", which keeps the same stock column from different levels
            // apart; at the root the plain name is used.
            string columnName = string.Empty;
            if (IsOdbcAttribute)
            {
                columnName = Attribute.ExtColumnName;
            }
            else
            {
                columnName = _attribute.ColumnName;
                if (_attribute.IsStockAttribute && parent.Alias.Length > 0)
                {
                    columnName = parent.Alias + "_" + _attribute.ColumnName;
                }
            }

            // Definitions are unique by column name: the first node registering a name wins, and
            // later nodes with the same name still go on to the table and select steps.
            if (!cols.Exists(match => match.ColumnName == columnName))
            {
                addColumnToDef(cols, columnName);
            }

            // The class name column is skipped here because AppendClassTable selects it straight
            // into the join under alias plus "_99".
            if (!string.Equals(this.Attribute.ColumnName, rmclass.Columns.CLASSNAME, StringComparison.InvariantCultureIgnoreCase))
            {
                // Runs even when AddToSelectColumns is false, so the column is still added to the
                // table and AttributeNode still appends memo or text joins.
                IQueryJoinTable relatedTable = setAttributeOnTable(parent, cols);

                if (AddToSelectColumns)
                {
                    if (IsOdbcAttribute)
                    {
                        // The select entry goes to the parent's list under this node's alias,
                        // pointing at the column in the table returned by setAttributeOnTable.
                        parent.SelectColumns.Add(new KeyValuePair<string, IQueryJoinColumn>(_alias, _queryItemService.CreateQueryJoinColumn(relatedTable, Attribute.ExtColumnName)));
                    }
                    else
                    {
                        parent.SelectColumns.Add(new KeyValuePair<string, IQueryJoinColumn>(_alias, _queryItemService.CreateQueryJoinColumn(relatedTable, _attribute.ColumnName)));
                    }
                }
            }
        }

        /// <summary>
        /// Set the attribute on query join table
        /// </summary>
        /// <param name="parent">query info node</param>
        /// <param name="cols">column definition list</param>
        /// <returns>query join table</returns>
        protected virtual IQueryJoinTable setAttributeOnTable(IQueryInfoNode parent, List<ColumnDefinition> cols)
        {
            // A plain attribute lives on the parent's instance table, so its column, type and
            // length are added there and that table is returned.
            IQueryJoinTable table = parent.QueryTable;

            if (IsOdbcAttribute)
            {
                table.AddColumn(Attribute.ExtColumnName, Attribute.DBType, Attribute.DataLen);
            }
            else
            {
                table.AddColumn(Attribute.ColumnName, Attribute.DBType, Attribute.DataLen);
            }
            return table;
        }

        /// <summary>
        /// Add a ColumnDefinition to the provided list of columns
        /// </summary>
        /// <param name="cols">columns to add column to</param>
        /// <param name="columnName"></param>
        private void addColumnToDef(List<ColumnDefinition> cols, string columnName)
        {
            // Records type, length and this node's alias with the name, so each result column can
            // be matched to its node.
            cols.Add(new ColumnDefinition(columnName, _attribute.DBType, _attribute.DataLen, _alias));
        }

        /// <summary>
        /// Handles the case when _attribute is an ODBC External class.
        /// Takes the name of the external table and build a JoinTable
        /// Wraps that JoinTable into an IRelation and append the 'objecttable' column
        /// </summary>
        /// <param name="tableName">external table name</param>
        private void createOdbcExternalTable(string tableName)
        {
            // The external table always gets alias "inst" and a "0-objectid" column, whatever the
            // node's alias.
            _queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(tableName), "inst");
            string col = "0-objectid";

            _queryTable.AddColumn(col, DataType.Integer);
        }

        /// <summary>
        /// creates table
        /// </summary>
        protected void createTable()
        {
            // A relationship node's table is the instance table of the class its attribute points
            // to.
            createTable(_attribute.RelatedClassID);
        }

        /// <summary>
        /// creates table
        /// </summary>
        /// <param name="classID">Related Class Id</param>
        private void createTable(long classID)
        {
            // Table alias comes from the path alias: "" gives "inst", and "_205_310" drops its
            // first character and gets an "r" prefix, giving "r205_310".
            if (_alias.Length == 0)
            {
                _tableAlias = "inst";
            }
            else
            {
                _tableAlias = "r" + _alias.Substring(1);
            }

            // Table name is "rmobjectinstance" plus the class ID, e.g. 42 gives
            // "rmobjectinstance42"; objectid is always added because joinPrep and
            // AppendObjectTable match on it.
            _queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable("rmobjectinstance" + classID.ToString()), _tableAlias);
            _queryTable.AddColumn("objectid", DataType.Integer);
        }

        /// <summary>
        /// appends memo table
        /// </summary>
        /// <param name="columnName">name of column</param>
        /// <param name="alias"> alias</param>
        public void AppendMemoTable(string columnName, string alias)
        {
            // Called by a child AttributeNode on its parent, with the child's alias as table
            // alias; the memo table is left-outer joined so rows without a memo still return.
            IQueryJoinTable queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(rmmemo)), alias);

            // The first side join starts from this node's table; later ones wrap the existing
            // chain so all side joins remain in one join.
            if (wvQueryJoin == null)
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            // The key column on this node's table is matched to MEMOID, and the memo text is
            // selected under the child's alias in place of the raw key.
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, columnName), _queryItemService.CreateQueryJoinColumn(queryTable, rmmemo.Columns.MEMOID));
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(queryTable, rmmemo.Columns.MEMO), alias);
        }

        /// <summary>
        /// appends encrypted memo tables
        /// </summary>
        /// <param name="columnName">name of column</param>
        /// <param name="alias"> alias</param>
        public void AppendEncryptedAlphanumericTable(string columnName, string alias)
        {
            // Same pattern as the memo join, but on the encrypted alphanumeric table, matched on
            // its MEMOID and selecting its MEMO column.
            IQueryJoinTable queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(rmencryptedalpha)), alias);

            if (wvQueryJoin == null)
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }

            // Left-outer joining keeps rows whose encrypted value is missing.
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, columnName), _queryItemService.CreateQueryJoinColumn(queryTable, rmencryptedalpha.Columns.MEMOID));
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(queryTable, rmencryptedalpha.Columns.MEMO), alias);
        }

        /// <summary>
        /// appends text tables
        /// </summary>
        /// <param name="columnName">name of column</param>
        /// <param name="alias">alias</param>
        public void AppendTextTable(string columnName, string alias)
        {
            // Text values are matched on TEXTID and read from RMTEXT, following the same
            // start-or-wrap pattern as the memo join.
            IQueryJoinTable queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(rmtext)), alias);

            if (wvQueryJoin == null)
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, columnName), _queryItemService.CreateQueryJoinColumn(queryTable, rmtext.Columns.TEXTID));
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(queryTable, rmtext.Columns.RMTEXT), alias);
        }

        /// <summary>
        /// appends formatless text tables
        /// </summary>
        /// <param name="columnName">name of column</param>
        /// <param name="alias">alias</param>
        public void AppendFormatlessTextTable(string columnName, string alias)
        {
            // Used for ft columns when the query type is neither Export nor Complete; matched on
            // MEMOID of the formatless text table.
            IQueryJoinTable queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(rmformatlesstext)), alias);

            if (wvQueryJoin == null)
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, columnName), _queryItemService.CreateQueryJoinColumn(queryTable, rmformatlesstext.Columns.MEMOID));
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(queryTable, rmformatlesstext.Columns.MEMO), alias);
        }

        /// <summary>
        /// Appends formatted text table
        /// </summary>
        /// <param name="columnName">name of column</param>
        /// <param name="alias">alias of table</param>
        public void AppendFormattedTextTable(string columnName, string alias)
        {
            // Used for ft columns in Export and Complete queries; matched on MEMOID of the
            // formatted text table.
            IQueryJoinTable queryTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(rmformattedtext)), alias);

            if (wvQueryJoin == null)
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, queryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }

            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, columnName), _queryItemService.CreateQueryJoinColumn(queryTable, rmformattedtext.Columns.MEMOID));
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(queryTable, rmformattedtext.Columns.MEMO), alias);
        }

        /// <summary>
        /// appends object table to query
        /// </summary>
        public void AppendObjectTable()
        {
            // Alias follows the table alias rule with an "_obj" suffix, e.g. "_205" gives
            // "r205_obj", and the root gives "inst_obj".
            string alias = (_alias.Length > 0) ? "r" + _alias.Substring(1) + "_obj" : "inst_obj";

            _queryObjectTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(Object)), alias);

            // Unlike the side-table appends, this starts the join from _queryTable instead of
            // wrapping an existing wvQueryJoin, and matches rows on objectid.
            wvQueryJoin = QueryItemService.CreateQueryJoin(_queryTable, _queryObjectTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryTable, "objectid"), _queryItemService.CreateQueryJoinColumn(_queryObjectTable, "objectid"));
        }

        /// <summary>
        /// append class table to query
        /// </summary>
        public void AppendClassTable()
        {
            // The class table is joined through the object table's CLASSID, so the object table is
            // appended first if missing.
            if (_queryObjectTable == null)
            {
                AppendObjectTable();
            }

            string alias = (_alias.Length > 0) ? "r" + _alias.Substring(1) + "_cls" : "inst_cls";

            _queryClassTable = _queryItemService.CreateQueryJoinTable(new JoinTable(typeof(Class)), alias);

            // Inner join, so only object rows that have a matching class row are kept.
            wvQueryJoin = QueryItemService.CreateQueryJoin(wvQueryJoin, _queryClassTable, Meldanix.Data.Legacy.JoinType.Inner);
            wvQueryJoin.Condition.Add(_queryItemService.CreateQueryJoinColumn(_queryObjectTable, rmobject.Columns.CLASSID), _queryItemService.CreateQueryJoinColumn(_queryClassTable, rmclass.Columns.CLASSID));

            // Class name and display name are selected under alias plus "_99" and "_98", e.g.
            // "_205_99" and "_205_98" for node "_205".
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(_queryClassTable, rmclass.Columns.CLASSNAME), _alias + "_99");
            wvQueryJoin.AddSelectColumn(_queryItemService.CreateQueryJoinColumn(_queryClassTable, rmclass.Columns.CLASSDISPLAYNAME), _alias + "_98");
        }

        /// <summary>
        /// Add method to properly wrap the parsed address with the proper node types
        /// </summary>
        /// <param name="session">Session object to use for database access</param>
        /// <param name="parsedAddress">List containing the attribute ids for me to wrap</param>
        /// <param name="parentAlias">Alias of the parent</param>
        /// <param name="addToSelectColumns">if the current query info node should be incited in the select columns</param>
        public void Add(ISession session, Queue<long> parsedAddress, string parentAlias, bool addToSelectColumns)
        {
            // The count is taken before Dequeue, so adrSize greater than 1 means more IDs follow
            // this one; e.g. queue [205, 310] from the root gives column 205, childAlias "_205"
            // and adrSize 2.
            int adrSize = parsedAddress.Count;
            long column = parsedAddress.Dequeue();
            string childAlias = parentAlias + "_" + column.ToString();
            bool isExternalNode = false;
            if (!_childrenNodes.ContainsKey(column))
            {
                IQueryInfoNode childNode;
                //Stock attribute
                if (column <= 100)
                {
                    IStockAttribute attr = _attributeProvider.GetStockAttributes().Find(column);
                    childNode = _queryItemService.CreateStockAttributeNode(attr, childAlias, this);
                }
                else //Actual attribute
                {
                    // With IDs still to come, this attribute is a relationship whose related class
                    // decides whether the path can be followed further.
                    if (adrSize > 1)
                    {
                        IAttribute attr = _attributeProvider.GetAttributes(session.DataSourceName).Find(column);
                        IClass relatedClass = _classProvider.GetClasses(session.DataSourceName).Find(attr.RelatedClassID);
                        // Related classes with any of these external flags cannot be joined
                        // deeper; the node is marked external and the rest of the queue is not
                        // walked.
                        if (relatedClass.IsAnyFlagSet(ClassFlags.ODBCExternal)
                            || relatedClass.IsAnyFlagSet(ClassFlags.WvStockExtListData)
                            || relatedClass.IsAnyFlagSet(ClassFlags.FlatExternalDataset)
                            || relatedClass.IsAnyFlagSet(ClassFlags.FlatExternalDatasetList))
                        {
                            isExternalNode = true;
                            if (addToSelectColumns)
                            {
                                // The leading "_" becomes "_$", e.g. "_205" becomes "_$205", which
                                // IsRelatedExternalAttr and GenerateJoin test for.
                                childAlias = "_$" + childAlias.Substring(1);
                                childNode = _queryItemService.CreateAttributeNode(attr, childAlias);

                                if (QueryType == QueryType.Complete || QueryType == QueryType.Editors)
                                {
                                    // Peek leaves the next ID in the queue; since recursion stops
                                    // for external nodes, it is only recorded for the editor view.
                                    long nextAttributeId = parsedAddress.Peek();
                                    childNode.EditorViewRelatedOdbcExternalAttributeIds.Add(nextAttributeId);
                                }

                                _childrenNodes[column] = childNode;
                            }
                            else
                            {
                                // An external related attribute is only allowed in select columns,
                                // so constraint or sort use throws.
                                throw new Exception("Related Attributes to ODBC external data cannot be used as a Constraint or a Sort.");
                            }
                        }
                        else
                        {
                            // Relationship nodes get their own instance table; ForceInSelect keeps
                            // their key column selected when GenerateJoin sees they have children.
                            childNode = _queryItemService.CreateRelationshipNode(attr, childAlias);
                            childNode.ForceInSelect = true;
                            _childrenNodes[column] = childNode;
                        }
                    }
                    else
                    {
                        // The last ID in the address is a plain attribute; ODBC external
                        // attributes are allowed only directly under the root, where parentAlias
                        // is empty.
                        IAttribute attr = _attributeProvider.GetAttributes(session.DataSourceName).Find(column);
                        if (!string.IsNullOrEmpty(parentAlias) && attr.Class.IsAnyFlagSet(ClassFlags.ODBCExternal))
                        {
                            throw new Exception("Unexpected error occured while constructing the Join for this Query.");
                        }
                        childNode = _queryItemService.CreateAttributeNode(attr, childAlias);
                    }
                }
                // Every new child takes this call's select flag and inherits this node's query
                // type, so the type reaches every node of the path.
                _childrenNodes[column] = childNode;
                _childrenNodes[column].AddToSelectColumns = addToSelectColumns;
                _childrenNodes[column].QueryType = QueryType;
            }
            else
            {
                // A reused node keeps its original alias and select flag; only the external checks
                // and the relationship select flag are applied again.
                IQueryInfoNode node = _childrenNodes[column];
                if (node.IsRelatedExternalAttr)
                {
                    isExternalNode = true;

                    // Reaching through an existing external node from a constraint or sort is
                    // rejected like in the new-node path.
                    if (adrSize > 1 && !addToSelectColumns)
                    {
                        //Error exception - Related Attributes (external data) cannot be used as a Constraint or a Sort.
                        throw new Exception("Related Attributes to ODBC external data cannot be used as a Constraint or a Sort.");
                    }
                    if (adrSize > 1 && (QueryType == QueryType.Complete || QueryType == QueryType.Editors))
                    {
                        long nextAttributeId = parsedAddress.Peek();
                        node.EditorViewRelatedOdbcExternalAttributeIds.Add(nextAttributeId);
                    }
                }
                // A relationship reused by another address is forced into the select list as well.
                if (node is RelationshipNode)
                {
                    node.ForceInSelect = true;
                }
            }
            // Recursion hands the rest of the queue to the child with its alias as parent alias;
            // e.g. after 205 the child "_205" receives [310] and builds "_205_310".
            if (parsedAddress.Count > 0 && !isExternalNode)
            {
                _childrenNodes[column].Add(session, parsedAddress, childAlias, addToSelectColumns);
            }
        }
    }

    /// <summary>
    /// A single query system node
    /// </summary>
    internal class StockAttributeNode : QueryInfoNode
    {
        /// <summary>
        /// Attribute associated with this node
        /// </summary>
        public StockAttributeNode(IStockAttribute stockAttr, string alias, IQueryInfoNode parent, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
            : base(stockAttr, alias, queryItemService, classProvider, attributeProvider)
        {
            // Needed tables are added to the parent as the node is constructed, so they exist
            // before GenerateJoin reaches AppendField.
            appendStockAttribute(stockAttr, parent);
        }

        /// <summary>
        /// Set the attribute on query join table
        /// </summary>
        /// <param name="parent">query info node</param>
        /// <param name="cols">column definition list</param>
        /// <returns>query join table</returns>
        protected override IQueryJoinTable setAttributeOnTable(IQueryInfoNode parent, List<ColumnDefinition> cols)
        {
            // Object-table stock attributes read from the parent's object table and add no column
            // to it.
            IQueryJoinTable relatedTable = null;
            //Stock
            if (Attribute.FromObjectTable)
            {
                relatedTable = parent.QueryObjectTable;
            }
            else
            {
                relatedTable = parent.QueryTable;
                // objectid is skipped because createTable already added it to every instance
                // table.
                if (Attribute.ColumnName != "objectid")
                {
                    relatedTable.AddColumn(Attribute.ColumnName, Attribute.DBType, Attribute.DataLen);
                }
            }
            return relatedTable;
        }


        /// <summary>
        /// append stock attribute
        /// </summary>
        /// <param name="stockAttr">stock attribute</param>
        /// <param name="parent">query info node</param>
        private void appendStockAttribute(IStockAttribute stockAttr, IQueryInfoNode parent)
        {
            // Type-related IDs need the class table, which also brings in the object table;
            // object-level IDs need only the object table, and other IDs add no table.
            StockAttributeID stockAttributeId = (StockAttributeID)stockAttr.ID;
            switch (stockAttributeId)
            {
                case StockAttributeID.ObjectType: // Object Type ID
                case StockAttributeID.ObjectTypeName: // Object Type Name
                case StockAttributeID.ObjectTypeDescription: // Object Type Description
                    {
                        if (parent.QueryClassTable == null)
                        {
                            parent.AppendClassTable();
                        }
                        break;
                    }
                case StockAttributeID.ObjectID: // Object ID
                case StockAttributeID.CreatedBy: // Created By
                case StockAttributeID.CreateDate: // Date Created
                case StockAttributeID.RevisionDate:
                    {
                        if (parent.QueryObjectTable == null)
                        {
                            parent.AppendObjectTable();
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A single query system node
    /// </summary>
    internal class AttributeNode : QueryInfoNode
    {
        /// <summary>
        /// Attribute associated with this node
        /// </summary>
        public AttributeNode(IAttribute attr, string alias, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
            : base(attr, alias, queryItemService, classProvider, attributeProvider)
        {
        }

        /// <summary>
        /// Set the attribute on query join table
        /// </summary>
        /// <param name="parent">query info node</param>
        /// <param name="cols">column definition list</param>
        /// <returns>query join table</returns>
        protected override IQueryJoinTable setAttributeOnTable(IQueryInfoNode parent, List<ColumnDefinition> cols)
        {
            // The base call first adds the raw key column to the parent table, which the
            // side-table join condition reads.
            IQueryJoinTable relatedTable = base.setAttributeOnTable(parent, cols);
            bool wasJoinAppended = false;

            ////memo fields
            if (Attribute.ColumnName.StartsWith("mk"))
            {
                parent.AppendMemoTable(Attribute.ColumnName, Alias);
                wasJoinAppended = true;
            }
            //text field
            else if (Attribute.ColumnName.StartsWith("tk"))
            {
                parent.AppendTextTable(Attribute.ColumnName, Alias);
                wasJoinAppended = true;
            }
            //formatted fields
            else if (Attribute.ColumnName.StartsWith("ft"))
            {
                // Export and Complete queries read the formatted text; other query types read the
                // formatless text.
                if (QueryType == QueryType.Export || QueryType == QueryType.Complete)
                {
                    parent.AppendFormattedTextTable(Attribute.ColumnName, Alias);
                    wasJoinAppended = true;
                }
                else
                {
                    parent.AppendFormatlessTextTable(Attribute.ColumnName, Alias);
                    wasJoinAppended = true;
                }
            }
            else if (Attribute.ColumnName.StartsWith("ea"))
            {
                parent.AppendEncryptedAlphanumericTable(Attribute.ColumnName, Alias);
                wasJoinAppended = true;
            }

            return relatedTable;
        }
    }

    /// <summary>
    /// A single query system node
    /// </summary>
    internal class RelationshipNode : QueryInfoNode
    {
        /// <summary>
        /// Attribute associated with this node
        /// </summary>
        public RelationshipNode(IAttribute attr, string alias, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
            : base(attr, alias, queryItemService, classProvider, attributeProvider)
        {
            // Builds this node's table from the related class ID and the alias that the base
            // constructor has already set.
            createTable();
        }

        /// <summary>
        /// Class associated with this node
        /// </summary>
        public RelationshipNode(IClass wvClass, IQueryItemService queryItemService, Meldanix.WorkView.Providers.IClassProvider classProvider, Meldanix.WorkView.Providers.IAttributeProvider attributeProvider)
            : base(wvClass, queryItemService, classProvider, attributeProvider)
        {

        }

        /// <summary>
        /// Method to add properly join on to other tables
        /// </summary>
        /// <param name="leftTable">Left table to join from</param>
        /// <param name="leftJoin">Left join to join from</param>
        protected override void joinPrep(IQueryJoinTable leftTable, IQueryJoin leftJoin)
        {
            // A linked external related class without a composite key is joined on its unique
            // index attribute's column instead of objectid.
            bool isConnectionLinked = false;
            string linkColumn = string.Empty;
            if (Attribute != null && !Attribute.IsStockAttribute)
            {
                IClass relatedClass = Attribute.RelatedClass;
                if (relatedClass.IsLinkedExternal && !relatedClass.HasCompositeKey)
                {
                    isConnectionLinked = true;
                    IAttribute relatedClassLinkAttribute = relatedClass.UniqueIndexAttribute;
                    if (relatedClassLinkAttribute != null)
                    {
                        linkColumn = relatedClassLinkAttribute.ColumnName;
                    }
                }
            }

            // With no join on this node yet, the left side is joined straight to this table;
            // otherwise the left side wraps the chain this node already holds, such as side-table
            // or child joins. A left join is preferred over the left table.
            if (wvQueryJoin == null)
            {
                if (leftJoin != null)
                    wvQueryJoin = QueryItemService.CreateQueryJoin(leftJoin, QueryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
                else if (leftTable != null)
                    wvQueryJoin = QueryItemService.CreateQueryJoin(leftTable, QueryTable, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }
            else
            {
                if (leftJoin != null)
                    wvQueryJoin = QueryItemService.CreateQueryJoin(leftJoin, wvQueryJoin, Meldanix.Data.Legacy.JoinType.LeftOuter);
                else if (leftTable != null)
                    wvQueryJoin = QueryItemService.CreateQueryJoin(leftTable, wvQueryJoin, Meldanix.Data.Legacy.JoinType.LeftOuter);
            }

            // A condition is added only when a left table exists: the left table's column for this
            // attribute must equal this table's link column or objectid.
            if (leftTable != null)
            {
                if (isConnectionLinked && linkColumn.IsNotNullOrEmpty())
                {
                    if (!QueryTable.Contains(linkColumn))
                    {
                        // The link column is added as an integer column only if the table does not
                        // already have it.
                        QueryTable.AddColumn(linkColumn, DataType.Integer);
                    }
                    wvQueryJoin.Condition.Add(QueryItemService.CreateQueryJoinColumn(leftTable, Attribute.ColumnName), QueryItemService.CreateQueryJoinColumn(QueryTable, linkColumn));
                }
                else
                {
                    wvQueryJoin.Condition.Add(QueryItemService.CreateQueryJoinColumn(leftTable, Attribute.ColumnName), QueryItemService.CreateQueryJoinColumn(QueryTable, "objectid"));
                }
            }

            if (wvQueryJoin != null)
            {
                // Select columns are copied only once a join exists to hold them.
                addSelectColumns();
            }
        }

        /// <summary>
        /// Method to add select columns
        /// </summary>
        private void addSelectColumns()
        {
            foreach (KeyValuePair<string, IQueryJoinColumn> column in this.SelectColumns)
            {
                // An empty or null key is passed as string.Empty, so the join always receives a
                // non-null alias.
                if (string.IsNullOrEmpty(column.Key))
                {
                    wvQueryJoin.AddSelectColumn(column.Value, string.Empty);
                }
                else
                {

                    wvQueryJoin.AddSelectColumn(column.Value, column.Key);
                }
            }
        }
    }
}
