/*
 * Holds the shared state for dynamic queries over one WorkView class. A derived query collects
 * select, where, order-by, group-by and having items through the Add/Remove methods, then
 * implements the abstract Execute, ExecuteForCount and GetSQL members to turn them into SQL. The
 * class, its table and the data-access object are cached on first read. QueryTreeNode models the
 * join tree: each node wraps an attribute, resolves the table that attribute needs and gathers the
 * columns selected from it, and GetSelectColumnsFromAllNodes walks the tree depth-first to build
 * the full select list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Schema = FenteLor;


namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal abstract class DynamicQueryBase
        : IDynamicQueryBase
    {
        #region Public/Protected Vars
        #region 'Standard Select' Related

        public IDataObjectHelperPrivate DataObjectHelper
        {
            get
            {
                return _dataObjectHelper;
            }
        }

        public String DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        /// <summary>
        /// Cached in _class. The constructor stores the base class here, and the provider lookup by
        /// data source name and class ID runs only while the field is null.
        /// </summary>
        public IClass Class
        {
            get
            {
                if (_class == null)
                {
                    _class = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(_dataSourceName, _classId);
                }
                return _class;
            }
        }

        /// <summary>
        /// Built on first read as a DynamicInstanceTable over Class, with this query passed in. The
        /// same object is returned from then on.
        /// </summary>
        public Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DynamicInstanceTable(_dataObjectHelper, this.Class, this);
                }
                return _table;
            }
        }

        /// <summary>
        /// Only derived queries can set this, since the setter is protected.
        /// </summary>
        public Boolean ForCount { get; protected set; }

        /// <summary>
        /// Created on first read from the helper and data source name captured at construction,
        /// then reused.
        /// </summary>
        public IDynamicQueryDataAccess DataAccess
        {
            get
            {
                if (_dataAccess == null)
                {
                    _dataAccess = new DynamicQueryDataAccess(_dataObjectHelper, _dataSourceName);
                }
                return _dataAccess;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers that change it change this query's
        /// select items directly.
        /// </summary>
        public List<IDynamicColumn> DynamicSelectList { get { return _dynamicSelectList; } }

        public Boolean ObjectIDIsDisplayColumn { get; set; }

        /// <summary>
        /// Also returns the live list. Derived classes write the protected field, and outside code
        /// sees those changes through this reference.
        /// </summary>
        public List<String> AttributesToWrapInAbsoluteFunction { get { return _attributesToWrapInABS; } }
        #endregion 'Standard Select' Related

        #region Advanced Filter Related

        internal Meldanix.WorkView.FilterQuery.IQueryConstructionProps WVQueryConstructionProps { get; set; }

        #endregion Advanced Filter Related

        #endregion Public/Protected Vars

        #region Public/Protected Functions

        /// <summary>
        /// Appends each item in order through the single-item overload. Duplicates are kept, since
        /// List.Add does no check.
        /// </summary>
        public void AddSelect(List<IDynamicColumn> selectList)
        {
            foreach (IDynamicColumn c in selectList)
            {
                AddSelect(c);
            }
        }

        public void AddSelect(IDynamicColumn select)
        {
            _dynamicSelectList.Add(select);
        }

        /// <summary>
        /// List.Remove deletes only the first equal entry and does nothing if the item is absent;
        /// the same holds for the other Remove methods.
        /// </summary>
        public void RemoveSelect(IDynamicColumn select)
        {
            _dynamicSelectList.Remove(select);
        }

        /// <summary>
        /// Appends in list order with no duplicate check, like the select overload.
        /// </summary>
        public void AddWhere(List<IDynamicWhereClause> dynamicWhereItems)
        {
            foreach (IDynamicWhereClause c in dynamicWhereItems)
            {
                AddWhere(c);
            }
        }

        public void AddWhere(IDynamicWhereClause whereClause)
        {
            _dynamicWhereClauseList.Add(whereClause);
        }

        public void RemoveWhere(IDynamicWhereClause whereClause)
        {
            _dynamicWhereClauseList.Remove(whereClause);
        }

        /// <summary>
        /// None of the Add methods below check for duplicates, so adding an item twice puts it in
        /// its list twice.
        /// </summary>
        public void AddOrderBy(IDynamicOrderClause orderby)
        {
            _dynamicOrderClauseList.Add(orderby);
        }

        public void RemoveOrderBy(IDynamicOrderClause orderby)
        {
            _dynamicOrderClauseList.Remove(orderby);
        }

        public void AddGroupBy(IDynamicColumn groupBy)
        {
            _dynamicGroupByList.Add(groupBy);
        }

        public void RemoveGroupBy(IDynamicColumn groupBy)
        {
            _dynamicGroupByList.Remove(groupBy);
        }

        public void AddHaving(IDynamicWhereClause havingClause)
        {
            _dynamicHavingList.Add(havingClause);
        }

        public void RemoveHaving(IDynamicWhereClause havingClause)
        {
            _dynamicHavingList.Remove(havingClause);
        }

        /// <summary>
        /// Merges all five lists in the order select, where, order-by, having, group-by before
        /// sorting. An item held in two lists appears twice. The utility call decides the final
        /// order by data-address count.
        /// </summary>
        protected List<IDynamicClass> GetSortedDynamicClassList()
        {
            List<IDynamicClass> dynamicClassList = new List<IDynamicClass>();
            dynamicClassList.AddRange(DynamicSelectList);
            dynamicClassList.AddRange(_dynamicWhereClauseList);
            dynamicClassList.AddRange(_dynamicOrderClauseList);
            dynamicClassList.AddRange(_dynamicHavingList);
            dynamicClassList.AddRange(_dynamicGroupByList);
            return DynamicQueryUtility.SortDynamicClassByDataAddressCount(dynamicClassList);
        }
        #endregion Public/Protected Functions

        #region Subclass Var/Functions

        /// <summary>
        /// One node of the join tree. The root has attribute ID -1 and stands for the base class;
        /// each child wraps the attribute reached from its parent and the table that attribute is
        /// read from.
        /// </summary>
        internal class QueryTreeNode
        {
            #region protected vars
            protected String _dataSourceName;
            protected IAttribute _attribute;
            #endregion protected vars

            #region Private/Internal vars

            /// <summary>
            /// Child nodes in the order AddNextNode appended them. That order sets the column order
            /// in GetSelectColumnsFromAllNodes.
            /// </summary>
            private List<QueryTreeNode> _nextNodes = new List<QueryTreeNode>();
            /// <summary>
            /// Empty means no alias. The select-column methods wrap columns with the alias only
            /// when it is non-empty.
            /// </summary>
            private String _alias = String.Empty;

            private IDataObjectHelper _dataObjectHelper;

            private DynamicQueryBase _queryInstance;
            #endregion Private/Internal vars

            #region C'tors
            /// <summary>
            /// The props passed here replace the default instance created at the field. When null
            /// is passed, Table treats a formatted-text attribute as format-less, because the
            /// STANDARD check fails.
            /// </summary>
            public QueryTreeNode(IDataObjectHelper dataObjectHelper, String dataSourceName, IAttribute attribute, Meldanix.WorkView.FilterQuery.IQueryConstructionProps queryConstructionProps, DynamicQueryBase queryInstance)
            {
                this._dataObjectHelper = dataObjectHelper;
                this._dataSourceName = dataSourceName;
                this._attribute = attribute;
                this._wvQueryConstructionProps = queryConstructionProps;
                _queryInstance = queryInstance;
            }
            #endregion C'tors

            #region Public api
            public List<QueryTreeNode> NextNodes { get { return _nextNodes; } }

            /// <summary>
            /// Resolved on first read and cached, except on the starting node, which never resolves
            /// a table itself and returns only what the setter stored. If no branch matches, the
            /// field stays null and resolution is tried again on every read.
            /// </summary>
            public Table Table
            {
                get
                {
                    if (_table == null && !this.IsStartingNode)
                    {
                        if (_attribute is IStockAttribute)
                        {
                            // Stock attributes map to a system table by ID. An ID not listed
                            // leaves the table null.
                            switch (_attribute.ID)
                            {
                                case 1:
                                case 2:
                                case 5:
                                case 6:
                                case 93:
                                    _table = new SystemTable(Schema.rmobject.TableName, TableDefinitionManager.GetTableDefinition<Schema.rmobject>(true));
                                    break;
                                case 4:
                                case 99:
                                    _table = new SystemTable(Schema.rmclass.TableName, TableDefinitionManager.GetTableDefinition<Schema.rmclass>(true));
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Used by every non-item-link branch below. The item-link branch reads
                            // the related class instead, so it joins to that class's instance
                            // table.
                            IClass attributeClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(_dataSourceName, _attribute.ClassID);
                            if (_attribute.Type == AttributeType.ITEM_LINK)
                            {
                                IClass relClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(_dataSourceName, _attribute.RelatedClassID);
                                _table = new DynamicInstanceTable(_dataObjectHelper, relClass, _queryInstance);
                            }
                            else if (_attribute.Type == AttributeType.FormattedText)
                            {
                                // Example: props present with FormattedTextStyle STANDARD gives
                                // DynamicFormattedTable. Any other style, or null props, gives
                                // DynamicFormatLessTable.
                                if (_wvQueryConstructionProps != null && _wvQueryConstructionProps.FormattedTextStyle == FormattedTextQueryMode.STANDARD)
                                {
                                    _table = new DynamicFormattedTable(attributeClass, _dataObjectHelper);
                                }
                                else
                                {
                                    // In advanced mode, treat formatted text as plain text.
                                    _table = new DynamicFormatLessTable(attributeClass, _dataObjectHelper);
                                }
                            }
                            else if (_attribute.Type == AttributeType.MEMO)
                            {
                                _table = new DynamicMemoTable(attributeClass, _dataObjectHelper);
                            }
                            else if (_attribute.Type == AttributeType.TEXT && _attribute.DataLen > 256 && !attributeClass.IsExternal)
                            {
                                _table = new DynamicTextTable(attributeClass, _dataObjectHelper);
                            }
                            else if (_attribute.Type == AttributeType.EncryptedAlphanumeric)
                            {
                                _table = new DynamicEncryptedAlphanumericTable(attributeClass, _dataObjectHelper);
                            }
                        }
                    }
                    return _table;
                }
                // Lets callers supply the table directly, which is the only way the starting node
                // gets one.
                set
                {
                    _table = value;
                }
            }

            public String Alias
            {
                get { return _alias; }
                set { _alias = value; }
            }

            public List<DatabaseColumn> SelectColumns { get { return _selectColumns; } }

            /// <summary>
            /// Uses the explicit count column when one is set. Otherwise it takes the OBJECTID
            /// column among the select columns, else the first select column; First throws
            /// InvalidOperationException when SelectColumns is empty.
            /// </summary>
            public DatabaseColumn SelectCountColumn
            {
                get
                {
                    if (_selectCountColumn != null)
                    {
                        return _selectCountColumn;
                    }
                    return this.SelectColumns.FirstOrDefault(c => c.ToString().Equals(Schema.rmobject.Columns.OBJECTID.ToString())) ?? this.SelectColumns.First();
                }
            }

            /// <summary>
            /// ID -1 marks the root node, which has no attribute of its own to join through.
            /// </summary>
            public Boolean IsStartingNode { get { return _attribute.ID == -1; } }

            public IAttribute Attribute { get { return _attribute; } }

            /// <summary>
            /// Matches a child by its attribute ID and returns the first match, or null when none
            /// is found.
            /// </summary>
            public QueryTreeNode GetNextNode(long relDataAddress)
            {
                return _nextNodes.FirstOrDefault(x => x._attribute.ID == relDataAddress);
            }

            /// <summary>
            /// An "dranerel." schema prefix is dropped before comparing, so "dranerel.rmobject" matches the
            /// table name "rmobject". This reads the backing field, so a child whose table was
            /// never resolved throws here.
            /// </summary>
            public QueryTreeNode GetsNextNodeByRightNameTableName(String tableName)
            {
                String dranerelRemovedTableName = tableName;
                if (tableName.StartsWith("dranerel."))
                {
                    dranerelRemovedTableName = tableName.Split('.')[1];
                }
                // Split keeps only the second segment, so "dranerel.a.b" is compared as "a".
                return _nextNodes.FirstOrDefault(x => x._table.TableDefinition.TableName.Equals(dranerelRemovedTableName));
            }

            /// <summary>
            /// A null child is ignored; an equal child can be added twice.
            /// </summary>
            public void AddNextNode(QueryTreeNode nextNode)
            {
                if (nextNode != null)
                {
                    _nextNodes.Add(nextNode);
                }
            }
            #endregion Internal api

            #region Internal api
            /// <summary>
            /// The column is chosen by this node's own attribute type, while attr supplies only the
            /// column name in the plain case. That name is matched case-insensitively against the
            /// resolved table's columns.
            /// </summary>
            public DatabaseColumn AddAttributeAsSelectJoinColumn(IAttribute attr)
            {
                DatabaseColumn retCol;

                // We always add the MEMO column for memo, formatted and encrypted attributes.
                // We always add the RMTEXT column for text attributes that
                // are larger than 256 bytes.
                // For all other attributes, we add the column for the requested attribute.
                if (_attribute.Type == AttributeType.MEMO ||
                    _attribute.Type == AttributeType.FormattedText ||
                    _attribute.Type == AttributeType.EncryptedAlphanumeric)
                {
                    retCol = this.Table.Columns.FirstOrDefault(x => x.ToString().Equals(Schema.rmmemo.Columns.MEMO.ToString()));
                }
                else if (_attribute.Type == AttributeType.TEXT && _attribute.DataLen > 256 && !_dataObjectHelper.ProviderAccess.ClassProvider.FromID(_dataSourceName, _attribute.ClassID).IsExternal)
                {
                    retCol = this.Table.Columns.FirstOrDefault(x => x.ToString().Equals(Schema.rmtext.Columns.RMTEXT.ToString()));
                }
                else
                {
                    retCol = this.Table.Columns.FirstOrDefault(x => x.ToString().Equals(attr.ColumnName, StringComparison.InvariantCultureIgnoreCase));
                }

                // The table has no matching column, so nothing is recorded on the node or the
                // table.
                if (retCol == null)
                {
                    return null;
                }

                // With an alias set, the stored and returned column is the aliased wrapper, so the
                // duplicate check below compares aliased columns.
                if (!String.IsNullOrEmpty(this.Alias)) { retCol = DatabaseColumn.Create(this.Alias, retCol); }

                // The node's list and the table's SelectColumns are appended together, and only
                // when the node does not yet hold the column. Calling this twice for the same
                // attribute therefore adds the column once to each.
                if (!_selectColumns.Contains(retCol))
                {
                    _selectColumns.Add(retCol);
                    this.Table.SelectColumns.Add(retCol);
                }

                if (_selectCountColumn != null && !DynamicQueryUtility.IsAttributeJoinRequired(attr, true))
                {
                    _selectCountColumn = retCol.SQLCountOf();
                }

                return retCol;
            }
            #endregion Internal api

            #region Private vars
            private Table _table;

            private DatabaseColumn _selectCountColumn;
            private List<DatabaseColumn> _selectColumns = new List<DatabaseColumn>();

            /// <summary>
            /// Default props, replaced by whatever the constructor receives.
            /// </summary>
            private Meldanix.WorkView.FilterQuery.IQueryConstructionProps _wvQueryConstructionProps = new QueryConstructionProps();
            #endregion Private vars

            /// <summary>
            /// Fetch all column items in select clause from all nodes 
            /// </summary>
            internal IEnumerable<DatabaseColumn> GetSelectColumnsFromAllNodes()
            {
                // Depth-first, parent before children: a root with column A whose child holds B
                // and grandchild holds C yields A, B, C. Each node applies its own alias to its
                // own columns.
                List<DatabaseColumn> selectLst = new List<DatabaseColumn>(SelectColumns.Count);

                foreach (DatabaseColumn column in SelectColumns)
                {
                    if (String.IsNullOrEmpty(_alias))
                    {
                        selectLst.Add(column);
                    }
                    else
                    {
                        selectLst.Add(DatabaseColumn.Create(_alias, column));
                    }
                }

                //Select list for child columns
                foreach (QueryTreeNode childNode in this.NextNodes)
                {
                    selectLst.AddRange(childNode.GetSelectColumnsFromAllNodes());
                }

                return selectLst;
            }

        }

        #endregion Subclass Var/Functions

        #region Abstract functions

        /// <summary>
        /// The entry points a derived query implements to build and run SQL from the collected
        /// lists.
        /// </summary>
        public abstract void SetDistinctClause(bool useDistinctClause);

        public abstract GenericDataObjectList Execute(long maxResults, bool suppressParameterization = false);

        public abstract string GetSQL(long maxResults, bool applyABSFix = true);

        public abstract IEnumerable<AggregateDataObject> Execute(bool forCursor = true);

        public abstract long ExecuteForCount(bool suppressParameterization = false);

        #endregion

        #region Variables

        #region 'Standard Select' Related

        private IClass _class;
        private DynamicQueryDataAccess _dataAccess;
        private Table _table;

        #endregion 'Standard Select' Related

        /// <summary>
        /// These three are captured once in the constructor. The data source name comes from the
        /// session, not passed separately.
        /// </summary>
        protected readonly long _classId;
        protected readonly Meldanix.ISession _session;
        protected readonly String _dataSourceName;

        private IDataObjectHelperPrivate _dataObjectHelper;

        /// <summary>
        /// The item lists are readonly references, but their contents change through the Add/Remove
        /// methods and the live list properties.
        /// </summary>
        protected readonly List<IDynamicColumn> _dynamicSelectList = new List<IDynamicColumn>();
        protected readonly List<IDynamicColumn> _dynamicGroupByList = new List<IDynamicColumn>();

        protected readonly List<IDynamicWhereClause> _dynamicHavingList = new List<IDynamicWhereClause>();
        protected readonly List<IDynamicWhereClause> _dynamicWhereClauseList = new List<IDynamicWhereClause>();
        protected readonly List<IDynamicOrderClause> _dynamicOrderClauseList = new List<IDynamicOrderClause>();

        /// <summary>
        /// Not readonly, so a derived class may replace the whole list as well as edit it.
        /// </summary>
        protected List<string> _attributesToWrapInABS = new List<string>();

        /// <summary>
        /// Keyed by table name, holding the column definitions that appear in the select list.
        /// MapTableNameToColumnDefintions exposes this same dictionary, not a copy.
        /// </summary>
        internal Dictionary<String, List<Meldanix.Data.ColumnDefinition>> _mapTableNameToColumnsInSelectList = new Dictionary<string, List<Meldanix.Data.ColumnDefinition>>();

        internal Dictionary<String, List<Meldanix.Data.ColumnDefinition>> MapTableNameToColumnDefintions => this._mapTableNameToColumnsInSelectList;

        #endregion Variables

        #region Constructor/Destructor

        /// <summary>
        /// baseClass must be non-null because its ID is read here. It also seeds the class cache,
        /// so Class returns it without a provider lookup.
        /// </summary>
        protected DynamicQueryBase(IDataObjectHelperPrivate dataObjectHelper,
            Meldanix.ISession session, IClass baseClass)
        {
            _dataObjectHelper = dataObjectHelper;
            this._session = session;
            _dataSourceName = session.DataSourceName;

            _classId = baseClass.ID;
            _class = baseClass;
        }

        #endregion Constructor/Destructor

    }
}
