/*
 * Translates a set of filter columns, where clauses and order clauses into a compiled SQL query
 * that either fetches rows or counts them. Each compile first rebuilds a tree of QueryTreeNode
 * objects rooted at the base class table. In that tree, each dotted data address walks or extends
 * a path of joined tables, and addresses with a shared prefix reuse the same nodes. The tree is
 * then walked depth first to emit left outer joins, and the where and order clauses are added
 * after that. The compiled row and count queries are cached in fields and built only on first use,
 * so later calls to Execute, GetSQL and ExecuteForCount reuse them. Building the joins can also
 * record left join columns, which GetSQL later wraps in ABS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Meldanix.WorkView.FilterQuery;
using Select = Meldanix.Data.DynamicQuery.Select;
using Join = Meldanix.Data.DynamicQuery.Join;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    /// Query over the base class table. SetDistinctClause must be called before the first Execute,
    /// GetSQL or ExecuteForCount, because those compile once and keep the result.
    /// </summary>
    internal class DynamicQuery : DynamicQueryBase
    {
        #region Fields
        /// <summary>
        /// Alias passed to the subquery-wrapping count, used when rows are distinct and no object
        /// ID column is selected.
        /// </summary>
        private const string DistinctCountWithoutIDAlias = "fnDCount";
        /// <summary>
        /// Alias passed to the count that runs without distinct and without an object ID column.
        /// </summary>
        private const string CountWithoutIDAlias = "fnCount";
        /// <summary>
        /// Counter behind the generated table aliases. It is never reset, so a later compile on the
        /// same instance continues the numbering: if the first compile's root is t0 and its
        /// children are t1 and t2, the next compile's root gets t3.
        /// </summary>
        private int _aliasCount;
        /// <summary>
        /// Row count from the last Execute(long) call. It is static, so every instance shares it.
        /// It holds the real count only when that call passed a maxResults of zero or less;
        /// otherwise it holds 0.
        /// </summary>
        private static long? _aggregateDataListCount;
        /// <summary>
        /// Number of where clauses above which parameterization is turned off for both row and
        /// count queries.
        /// </summary>
        private const long MAXPARAMETERIZATIONLIMIT = 1000;
        /// <summary>
        /// Builder of the query being compiled: each compile starts a new one, so the row query
        /// and the count query of one instance do not share joins or where clauses.
        /// </summary>
        private Meldanix.Data.DynamicQuery.DynamicQuery _dynamicQuery;
        /// <summary>
        /// Root of the join tree; initializeRoot replaces it on every compile.
        /// </summary>
        private QueryTreeNode _root;
        private List<IDynamicClass> _sortedDynamicClassList;
        /// <summary>
        /// Cached compiled row query. While it is non-null, Execute and GetSQL skip compiling.
        /// </summary>
        private IQuery _compiledExecuteDynamicQuery;
        /// <summary>
        /// Cached compiled count query. While it is non-null, ExecuteForCount skips compiling.
        /// </summary>
        private IQuery _compiledCountDynamicQuery;
        /// <summary>
        /// Selects SELECT DISTINCT for row queries and a distinct count for count queries.
        /// </summary>
        private bool _useDistinct;

        #endregion

        #region Constructor
        public DynamicQuery(IDataObjectHelperPrivate dataObjectHelper, Meldanix.ISession session, IClass baseClass)
            : base(dataObjectHelper, session, baseClass)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The flag only affects queries compiled after this call; already cached compiled queries
        /// keep the flag they were built with.
        /// </summary>
        public override void SetDistinctClause(bool useDistinctClause)
        {
            _useDistinct = useDistinctClause;
        }

        /// <summary>
        /// Runs the row query and turns each result row into a GenericDataObject whose values are
        /// keyed by column name.
        /// </summary>
        public override GenericDataObjectList Execute(long maxResults, bool suppressParameterization = false)
        {
            ForCount = false;
            if (_compiledExecuteDynamicQuery == null)
                compile(false, maxResults);

            // Because && binds tighter than ||, parameterization is forced off in two cases. The
            // first is when an earlier unlimited run returned more rows than the current positive
            // limit: for example, a call with maxResults 0 that returned 1500 rows makes a later
            // call with maxResults 500 run unparameterized. The second is when there are too many
            // where clauses.
            if (_aggregateDataListCount.HasValue && maxResults > 0 && _aggregateDataListCount > maxResults ||
                _dynamicWhereClauseList.Count > MAXPARAMETERIZATIONLIMIT)
                suppressParameterization = true;

            _compiledExecuteDynamicQuery.SuppressParameterization = suppressParameterization;

            IEnumerable<AggregateDataObject> aggregateDataObjects = DataAccess.ExecuteDynamicQuery(_compiledExecuteDynamicQuery);
            // Remembered for the check on the next call. It stores the row count when no limit was
            // given and 0 otherwise, and 0 never exceeds a positive limit.
            _aggregateDataListCount = (maxResults <= 0) ? aggregateDataObjects.Count() : 0;

            // The adapter flattens the aggregate results into one dictionary of column name to
            // value per row.
            IList<Dictionary<string, object>> dictionaryList = DataObjectHelper.ServiceAccessPrivate.AggregateToGenericDataObjectAdapter.AggregateToGenericDataObjectList(DataObjectHelper, aggregateDataObjects, this);

            GenericDataObjectList dataObjectList = new GenericDataObjectList();
            foreach (Dictionary<string, object> d in dictionaryList)
            {
                // Each row gets its own table definition before its values are copied in by key.
                GenericDataObject dataObject = new GenericDataObject(DataObjectHelper.ServiceAccessPrivate.AggregateToGenericDataObjectAdapter.InitTableDefinition(DataObjectHelper, this));
                foreach (KeyValuePair<string, object> k in d)
                {
                    dataObject[k.Key] = k.Value;
                }
                dataObjectList.Add(dataObject);
            }

            return dataObjectList;
        }

        /// <summary>
        /// Returns the results as a cursor instead of as materialized objects. If this call is the
        /// one that compiles, the ABS fix is applied only when forCursor is false, so a cursor
        /// compile leaves linked external joins on their plain join columns.
        /// </summary>
        public override IEnumerable<AggregateDataObject> Execute(bool forCursor = true)
        {
            ForCount = false;
            if (_compiledExecuteDynamicQuery == null)
                compile(false, -1, forCursor == false);

            return DataAccess.ExecuteCursorDynamicQuery(_compiledExecuteDynamicQuery);
        }

        /// <summary>
        /// Returns the SQL text of the row query, rendered for the current database's properties
        /// and compiled first if needed. applyABSFix reaches compile only on that first compile,
        /// but it is checked again here for the post-processing step.
        /// </summary>
        public override string GetSQL(long maxResults, bool applyABSFix = true)
        {
            if (_compiledExecuteDynamicQuery == null)
                compile(false, maxResults, applyABSFix);

            var db = DataAccess.GetDatabase();
            
            string sql = _compiledExecuteDynamicQuery.GetDebugString(db.Properties);
            
            // buildDynamicJoinLevel fills AttributesToWrapInAbsoluteFunction, so the collection is
            // only non-empty after a compile that took the linked external branch.
            if (applyABSFix && AttributesToWrapInAbsoluteFunction.Any())
            {
                sql = fixSQLByAddingABSWhereNecessary(sql);
            }
            
            return sql;
        }

        /// <summary>
        /// Rewrites table aliases before wrapping columns in ABS. For each pair from
        /// TranslateAliases, if the key appears right after a double quote, that first occurrence
        /// is replaced in place, so with key k and value v the text "k becomes "v. Otherwise, the
        /// first bare occurrence of k gets " "v"" inserted after it. Only the first occurrence of
        /// each key is changed.
        /// </summary>
        private string fixSQLByAddingABSWhereNecessary(string sql) {
            SQLString sqlString = new SQLString(DataObjectHelper, sql);

            Dictionary<string, string> abbr = sqlString.TranslateAliases(true);
            foreach (var key in abbr.Keys)
            {
                int index = sql.IndexOf("\"" + key);
                if (index != -1) {
                    // index + 1 skips the opening quote, so the quote stays and only the name is
                    // swapped.
                    sql = sql.Remove(index + 1, key.Length);
                    sql = sql.Insert(index + 1, abbr[key]);
                } else {
                    index = sql.IndexOf(key);

                    if (index != -1)
                    {
                        // Moves past the key so the quoted alias is inserted after it rather than
                        // before.
                        index += key.Length;
                        sql = sql.Insert(index, " \"" + abbr[key] + "\"");
                    }
                }
            }

            // With the aliases in place, SQLString wraps the recorded join columns in ABS.
            sql = SQLString.FixSQLForABSColumns(sql, AttributesToWrapInAbsoluteFunction);

            return sql;
        }

        /// <summary>
        /// Counts the matching rows, choosing a strategy that depends on what compile(true) built.
        /// When no object ID column is selected, a distinct query is counted by wrapping it in a
        /// subquery, and a plain query is counted through the stored count function name. When an
        /// object ID column is selected, the compiled query already selects a count, and its single
        /// value is read back from the root table. ForCount is true only while the count runs and
        /// is reset even if the query throws.
        /// </summary>
        public override long ExecuteForCount(bool suppressParameterization = false)
        {
            long count = 0;
            try
            {
                ForCount = true;
                if (_compiledCountDynamicQuery == null)
                    compile(true);

                // Uses the same object ID test as compile, so the branch taken here matches the
                // select shape compile chose.
                if (!_root.SelectColumns.Any(c => c.ToString().Equals(rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase)))
                {
                    if (_useDistinct)
                    {
                        count = DataAccess.ExecuteForCount_WrapQueryInSubQuery(_compiledCountDynamicQuery, DistinctCountWithoutIDAlias);
                    }
                    else
                    {
                        // Parameterization is turned off only when there are more than
                        // MAXPARAMETERIZATIONLIMIT where clauses.
                        bool useSuppressParameterization = IsParameterSuppressionRequired();
                        count = DataAccess.ExecuteForCount_WithoutObjectID(_compiledCountDynamicQuery, CountWithoutIDAlias, 
                            (string)_root.Table.CountFnName,
                            useSuppressParameterization);
                    }
                }
                else
                {
                    _compiledCountDynamicQuery.SuppressParameterization = IsParameterSuppressionRequired();
                    DataAccess.ExecuteDynamicQueryForCount(_compiledCountDynamicQuery);
                    // The count is looked up under the count function name that compile stored on
                    // the table; if the value is missing, the count stays at 0.
                    ColumnValue cValue = _root.Table.DynamicColumnValues[0][(string)this.Table.CountFnName];
                    if (cValue != null)
                        count = Convert.ToInt64(cValue.Value);
                }
            }
            finally
            {
                ForCount = false;
            }
            return count;
        }

        /// <summary>
        /// Builds one query from scratch. It rebuilds the join tree, picks the select clause, and
        /// adds the joins, the where clauses and, for row queries only, the order clause. It then
        /// compiles the result into the row or count cache field.
        /// </summary>
        private void compile(bool countQuery = false, long maxResults = -1, bool applyABSFix = true)
        {
            compileQueryTree();
            _dynamicQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();
            
            Select select = null;

            // The four blocks below cover each combination of the distinct flag and whether an
            // object ID column is among the root's select columns, so exactly one of them sets
            // select. Where a count function is selected, its SQL is also stored as CountFnName so
            // that ExecuteForCount can read the result back.
            if (countQuery)
            {
                if (_useDistinct)
                {
                    if (!_root.SelectColumns.Any(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // With distinct and no object ID column, the query selects the root
                        // columns themselves. The counting is left to ExecuteForCount, which wraps
                        // this query in a subquery.
                        select = Select.Distinct.
                            Columns(_root.SelectColumns.ToArray()).
                            From(_root.Table, _root.Alias).End;
                    }                    
                }
                
                if (_useDistinct)
                {
                    if (_root.SelectColumns.Any(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        DatabaseColumn objectIDColumn = _root.SelectColumns.First(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase));

                        // With distinct and an object ID column, the query counts distinct object
                        // IDs directly.
                        select = Select.Columns(
                                objectIDColumn.SQLDistinctCountOf()
                            ).
                            From(_root.Table, _root.Alias).End;

                        _root.Table.CountFnName = objectIDColumn.SQLDistinctCountOf(); 
                    }
                } 
                
                if (!_useDistinct)
                {
                    if (!_root.SelectColumns.Any(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Without distinct or an object ID column, rows are counted through the
                        // root's designated count column.
                        select = 
                            Select.Columns(_root.SelectCountColumn.SQLCountOf()).
                            From(_root.Table, _root.Alias).End;

                        _root.Table.CountFnName = _root.SelectCountColumn.SQLCountOf();
                    }
                }
                
                if (!_useDistinct) {
                    if (_root.SelectColumns.Any(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        DatabaseColumn objectIDColumn = _root.SelectColumns.First(c => String.Equals(c.ToString(), rmobject.Columns.OBJECTID.ToString(), StringComparison.InvariantCultureIgnoreCase));

                        select = Select.Columns(
                                objectIDColumn.SQLCountOf()
                            ).
                            From(_root.Table, _root.Alias).End;

                        _root.Table.CountFnName = objectIDColumn.SQLCountOf(); 
                    }
                }

                _dynamicQuery.Add(select);
            }
            else
            {
                // Row queries select the columns gathered from every node of the tree, not only
                // from the root.
                if (_useDistinct)
                {
                    select = Select.Distinct.
                        Columns(_root.GetSelectColumnsFromAllNodes().ToArray()).
                        From(_root.Table, _root.Alias).End;
                }
                else
                {
                    select = Select.
                        Columns(_root.GetSelectColumnsFromAllNodes().ToArray()).
                        From(_root.Table, _root.Alias).End;
                }
                _dynamicQuery.Add(select);
            }

            // The second argument is true only for row queries, so linked external join
            // substitution and ABS recording never happen while a count query is compiled.
            buildDynamicJoins(_root, !countQuery, applyABSFix);
       
            // maxResults goes to the where-clause helper. Count compiles and cursor executions
            // pass -1.
            DynamicQueryUtility.AddDyanmicWhereClauses(_dynamicQuery, _dynamicWhereClauseList, maxResults);
            if (!countQuery)
            {
                DynamicQueryUtility.AddDynamicOrderClause(_dynamicQuery, _dynamicOrderClauseList);
                _compiledExecuteDynamicQuery = _dynamicQuery.Compile();
            }
            else
            {
                _compiledCountDynamicQuery = _dynamicQuery.Compile();
            }
        }

        /// <summary>
        /// The root node wraps a placeholder attribute of the base class. Its table is the query's
        /// own Table, and it takes the next generated alias.
        /// </summary>
        private void initializeRoot()
        {
            var rootAttribute = new Attribute(_dataSourceName, new rmattribute(), DataObjectHelper);
            rootAttribute.ID = -1; //set invalid ID, as Class and Attribute must have diff IDs
            rootAttribute.ClassID = _classId;
            _root = new QueryTreeNode(DataObjectHelper, _session.DataSourceName, rootAttribute, WVQueryConstructionProps, this);
            _root.Table = Table;
            _root.Alias = generateNextTableAlias();
        }

        /// <summary>
        /// Rebuilds the tree from each filter item in sorted order. Select columns add their path
        /// and their select join columns. Where and order items add their path and take the table
        /// and alias of the node they end on, so their SQL refers to the right joined table.
        /// </summary>
        private void compileQueryTree()
        {
            initializeRoot();
            _sortedDynamicClassList = GetSortedDynamicClassList();

            foreach (var dynamicClass in _sortedDynamicClassList)
            {
                if (dynamicClass is FilterColumn)
                {
                    addDataAddressToQueryTree(dynamicClass as FilterColumn);
                }

                if (dynamicClass is FilterWhereClause)
                {
                    var filterWhere = dynamicClass as FilterWhereClause;
                    QueryTreeNode queryTreeNode = addDataAddressToQueryTree(filterWhere.DataAddress);
                    filterWhere.Table = queryTreeNode.Table;
                    filterWhere.Alias = queryTreeNode.Alias;
                }

                if (dynamicClass is FilterOrderClause)
                {
                    var filterOrder = dynamicClass as FilterOrderClause;
                    QueryTreeNode queryTreeNode = addDataAddressToQueryTree(filterOrder.DataAddress);
                    var refAttrs = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, filterOrder.DataAddress).GetAllDottedAddressAttributes();

                    if (DynamicQueryUtility.IsAttributeTypeLongAlphaNumericText(refAttrs.Last()))
                    {
                        // order by LongAlphanumericText attribute should use the node ahead of mnem node
                        // otherwise, the table will be joined twice if doing order by
                        queryTreeNode = GetNthQueryTreeNode(filterOrder.DataAddress, refAttrs.Count - 1);
                    }

                    filterOrder.Table = queryTreeNode.Table;
                    filterOrder.Alias = queryTreeNode.Alias;
                }
            }
        }

        /// <summary>
        /// Adds a select column's path to the tree and registers the join columns it needs. For an
        /// address of several attributes, each step before the last also becomes an intermediate
        /// select column, unless DynamicSelectList already holds a column for that join.
        /// Intermediate addresses are built from attribute IDs: for attributes with IDs 10, 20 and
        /// 30, they are "10" and then "10.20".
        /// </summary>
        private void addDataAddressToQueryTree(FilterColumn filterSelect)
        {
            // If the filter select column is a dotted address then add the dotted address to query tree
            QueryTreeNode selectNode = addDataAddressToQueryTree(filterSelect.DataAddress);

            DatabaseColumn relationColumn = null;
            List<IAttribute> refAttrs = new List<IAttribute>(DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, filterSelect.DataAddress).GetAllDottedAddressAttributes());
            IAttribute attr = null;
            if (refAttrs.Count > 1)
            {
                string newDottedAddress = string.Empty;
                for (int index = 0; index < refAttrs.Count - 1; index++)
                {
                    // The attribute is fetched counting from the end (Count − index), and the node
                    // is the one reached after index steps from the root. The attribute becomes a
                    // select join column on that node.
                    attr = DynamicQueryUtility.GetLastNthAttributesFromDottedAdress(DataObjectHelper, _dataSourceName, filterSelect.DataAddress, refAttrs.Count - index);
                    QueryTreeNode joinNode = getNthDataAddressNode(filterSelect.DataAddress, index);
                    relationColumn = joinNode.AddAttributeAsSelectJoinColumn(attr);
                    string attrId = Convert.ToString(attr.ID);
                    // Existing entries are matched by database column, which keeps a shared prefix
                    // from being added twice when several select columns pass through it.
                    if (DynamicSelectList.FirstOrDefault(x => ((IDynamicClass)x).DatabaseColumn.Equals(relationColumn)) == null)
                    {
                        FilterColumn intermediateColumn =
                            new FilterColumn(DataObjectHelper, newDottedAddress + attrId, _session.DataSourceName, Class.ID);
                        intermediateColumn.ColumnAlias = GetDataAddressQueryTreeColumnInfo(intermediateColumn.DataAddress);
                        intermediateColumn.Table = intermediateColumn.ColumnAlias.Table;
                        intermediateColumn.Alias = DynamicQueryUtility.GetColumnAliasName(DataObjectHelper, DataSourceName, intermediateColumn.DataAddress);
                        intermediateColumn.LastAttribute = DynamicQueryUtility.GetLastAttribute(DataObjectHelper, DataSourceName, intermediateColumn.DataAddress);
                        DynamicSelectList.Add(intermediateColumn);
                    }
                    // The trailing dot prepares the prefix for the next, longer intermediate
                    // address.
                    newDottedAddress = newDottedAddress + attrId + ".";
                }
            }

            // Checks the second attribute from the end. When it relates to a non-linked external
            // class, the last attribute is not added as a join column on the node.
            attr = DynamicQueryUtility.GetLastNthAttributesFromDottedAdress(DataObjectHelper, _dataSourceName, filterSelect.DataAddress, 2);
            if (!DynamicQueryUtility.IsAttributeRelatedToNonLinkedExternalClass(DataObjectHelper, _dataSourceName, attr))
            {
                IAttribute lastAttr = refAttrs.Last();                
                selectNode.AddAttributeAsSelectJoinColumn(lastAttr);
            }
            // Alias, column location, table and last attribute are set for every select column,
            // whether or not the join column was added.
            filterSelect.Alias = DynamicQueryUtility.GetColumnAliasName(DataObjectHelper, DataSourceName, filterSelect.DataAddress);
            filterSelect.ColumnAlias = GetDataAddressQueryTreeColumnInfo(filterSelect.DataAddress);
            filterSelect.Table = filterSelect.ColumnAlias.Table;
            filterSelect.LastAttribute = DynamicQueryUtility.GetLastAttribute(DataObjectHelper, DataSourceName, filterSelect.DataAddress);
        }

        /// <summary>
        /// Walks the attributes of a dotted address from the root and returns the node the address
        /// ends on. It reuses child nodes keyed by attribute ID and inserts missing ones, so
        /// addresses sharing a prefix share joins. An attribute that needs no join leaves the walk
        /// on the current node. A final Link attribute returns before descending, and an attribute
        /// related to a non-linked external class stops the walk on the node reached so far.
        /// </summary>
        private QueryTreeNode addDataAddressToQueryTree(string dataAddress)
        {
            var refAttrs = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, dataAddress).GetAllDottedAddressAttributes();
            QueryTreeNode root = _root;
            for (int i = 0; i < refAttrs.Count; i++)
            {
                IAttribute attr = refAttrs[i];
                if ((i == refAttrs.Count - 1) && (AttributeType.Link == attr.Type))
                {
                    return root;
                }
                if (DynamicQueryUtility.IsAttributeJoinRequired(attr, true))
                {
                    if (DynamicQueryUtility.IsAttributeRelatedToNonLinkedExternalClass(DataObjectHelper, _session.DataSourceName, attr))
                    {
                        break;
                    }
                    QueryTreeNode nextRoot = null;
                    if (attr is IStockAttribute)
                    {
                        var stockAttr = attr as IStockAttribute;
                        root = addStockAttributeDataAddressInQueryTree(stockAttr, root);
                    }
                    else
                    {
                        nextRoot = root.GetNextNode(attr.ID);
                        if (nextRoot == null)
                        {
                            root = instertNodeInTree(attr, root, WVQueryConstructionProps);
                        }
                        else
                        {
                            root = nextRoot;
                        }
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Stock attributes are reached through fixed tables rather than by attribute ID. A
        /// class-table attribute needs the object node through objectid and then the class node
        /// through classid; an object-table attribute needs only the object node. Existing children
        /// are found by table name, and attributes of any other stock table leave root unchanged.
        /// </summary>
        private QueryTreeNode addStockAttributeDataAddressInQueryTree(IStockAttribute stock, QueryTreeNode root)
        {
            QueryTreeNode nextRoot = null;
            // if this is a class stock attribute, we need to ensure we follow the objectid and classid attributes to create the correct chain
            if (stock.TableName.Equals(FenteLor.rmclass.TableName, StringComparison.InvariantCultureIgnoreCase))
            {

                nextRoot = root.GetsNextNodeByRightNameTableName(FenteLor.rmobject.TableName);
                if (nextRoot == null)
                {
                    root = instertNodeInTree(DataObjectHelper.ProviderAccess.AttributeProvider.FromName(_dataSourceName, "objectid"), root, WVQueryConstructionProps);
                }
                else
                {
                    root = nextRoot;
                }

                nextRoot = root.GetsNextNodeByRightNameTableName(FenteLor.rmclass.TableName);
                if (nextRoot == null)
                {
                    root = instertNodeInTree(DataObjectHelper.ProviderAccess.AttributeProvider.FromName(_dataSourceName, "classid"), root, WVQueryConstructionProps);
                }
                else
                {
                    root = nextRoot;
                }
            }
            if (stock.TableName.Equals(FenteLor.rmobject.TableName, StringComparison.InvariantCultureIgnoreCase))
            {
                nextRoot = root.GetsNextNodeByRightNameTableName(FenteLor.rmobject.TableName);
                if (nextRoot == null)
                {
                    root = instertNodeInTree(DataObjectHelper.ProviderAccess.AttributeProvider.FromName(_dataSourceName, "objectid"), root, WVQueryConstructionProps);
                }
                else
                {
                    root = nextRoot;
                }
            }
            return root;
        }

        /// <summary>
        /// Follows the first n attributes of the address by ID, starting from the root. It returns
        /// null when a step has no child. When n exceeds the attribute count, the extra steps are
        /// skipped and the deepest node reached is returned.
        /// </summary>
        internal QueryTreeNode GetNthQueryTreeNode(string dataAddress, int n)
        {
            var root = _root;
            var refAttrs = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, dataAddress).GetAllDottedAddressAttributes();
            for (int i = 0; i < n; i++)
            {
                if (refAttrs.Count > i)
                {
                    var attr = refAttrs[i];
                    root = root.GetNextNode(attr.ID);
                    if (root == null)
                    {
                        return null;
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Finds the table, alias and column name where the address's last column lives. Each
        /// attribute before the last moves one child down by ID, and an attribute related to a
        /// non-linked external class ends the search on the current node. At the last attribute,
        /// stock attributes of the object table go to the child keyed 1, and those of the class
        /// table go through child 1 and then child 4. A long alphanumeric text attribute steps into
        /// its own child table, and any other attribute stays on the current node.
        /// </summary>
        internal ColumnAlias GetDataAddressQueryTreeColumnInfo(string dataAddress)
        {
            var refAttrs = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, dataAddress).GetAllDottedAddressAttributes();
            QueryTreeNode root = _root;

            for (int i = 0; i < refAttrs.Count; )
            {
                var attr = refAttrs[i];
                if (DynamicQueryUtility.IsAttributeRelatedToNonLinkedExternalClass(DataObjectHelper, _session.DataSourceName, attr))
                {
                    return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                }
                // Incrementing before the test makes i == Count mean that attr is the last
                // attribute.
                i++;
                if (i == refAttrs.Count)
                {
                    if (attr is IStockAttribute)
                    {
                        var stockAttr = attr as IStockAttribute;
                        if (DynamicQueryUtility.IsStockAttributeBelongsToRmObjectTable(stockAttr))
                        {
                            root = root.GetNextNode(1);
                            return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                        }

                        if (DynamicQueryUtility.IsStockAttributeBelongsToRmClassTable(stockAttr))
                        {                                                                
                            root = root.GetNextNode(1); // we need to first traverse to rmobject table through the objectid
                            root = root.GetNextNode(4); // and then find the class table through the class id clname
                            return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                        }
                    }
                    else
                    {
                        if (DynamicQueryUtility.IsAttributeTypeLongAlphaNumericText(attr))
                        {
                            root = root.GetNextNode(attr.ID);
                            return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                        }

                        if (DynamicQueryUtility.IsAttributeJoinRequired(attr, true))
                        {
                            return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                        }
                    }
                    return new ColumnAlias(root.Table, root.Alias, attr.ColumnName);
                }
                root = root.GetNextNode(attr.ID);
            }
            var lastAttributeIndex = refAttrs.Count - 1;

            return new ColumnAlias(root.Table, root.Alias, refAttrs[lastAttributeIndex].ColumnName);
        }

        /// <summary>
        /// Emits joins depth first, parent before children, so each join's left alias has already
        /// been introduced by an earlier join or by the FROM clause.
        /// </summary>
        private void buildDynamicJoins(QueryTreeNode root, bool addSelectClause = true, bool applyABSFix = true)
        {
            buildDynamicJoinLevel(root, addSelectClause, applyABSFix);
            foreach (var rootItem in root.NextNodes)
            {
                buildDynamicJoins(rootItem, addSelectClause, applyABSFix);
            }
        }

        /// <summary>
        /// Adds one left outer join per child of node. The left column is the child's
        /// LeftJoinConditionColumn resolved against the parent's table, and the right column comes
        /// from the child's own table. A child with no right column gets no join.
        /// </summary>
        private void buildDynamicJoinLevel(QueryTreeNode node, bool addSelectClause, bool applyABSFix)
        {
            if (node.NextNodes.Count > 0)
            {
                for (int i = 0; i < node.NextNodes.Count; i++)
                {
                    Join join = null;
                    var nextRoot = node.NextNodes[i];
                    var table = nextRoot.Table;
                    var wvClass = table.Class;
                    var leftJoinColumn = DatabaseColumn.Create(nextRoot.Table.LeftJoinConditionColumn.ToString(), node.Table.TableDefinition);
                    DatabaseColumn rightJoinColumn = null;
                    if (nextRoot.Table.RightJoinConditionColumn != null)
                    {
                        rightJoinColumn = DatabaseColumn.Create(nextRoot.Table.RightJoinConditionColumn.ToString(), nextRoot.Table.TableDefinition);
                    }

                    // Here we make sure ABS is only applied to linked external objects in dotted addresses, and non linked external is
                    // applied in the SELECT statement.
                    bool isSelectColumn = !addSelectClause;
                    // Applies only in row queries compiled with the ABS fix. For a linked external
                    // class, the right column becomes compositekeyid when the class has a
                    // composite key and the matching flag; otherwise it becomes the unique index
                    // column. The left column name is recorded once, for ABS wrapping in GetSQL.
                    if (wvClass != null && !isSelectColumn && applyABSFix && wvClass.IsLinkedExternal)
                    {
                        if (wvClass.HasCompositeKey && wvClass.Flags.IsFlagSet(ClassFlags.UseAsExternalSystemCompositeKeyColumn))
                        {
                            rightJoinColumn = DatabaseColumn.Create("compositekeyid", table.TableDefinition);
                            if (!AttributesToWrapInAbsoluteFunction.Contains((string)leftJoinColumn))
                            {
                                AttributesToWrapInAbsoluteFunction.Add((string)leftJoinColumn);
                            }
                        }
                        else if (wvClass.UniqueIndexAttribute != null)
                        {
                            rightJoinColumn = DatabaseColumn.Create(wvClass.UniqueIndexAttribute.ColumnName, table.TableDefinition);
                            if (!AttributesToWrapInAbsoluteFunction.Contains((string)leftJoinColumn))
                            {
                                AttributesToWrapInAbsoluteFunction.Add((string)leftJoinColumn);
                            }
                        }
                    }
                    if (rightJoinColumn != null)
                    { 
                        // Empty aliases are passed to the join builder as null.
                        string nextTableAlias = string.IsNullOrEmpty(nextRoot.Alias) ? null : nextRoot.Alias;
                        string curTableAlias = string.IsNullOrEmpty(node.Alias) ? null : node.Alias;
                        // A left outer join keeps base rows whose related row is missing.
                        join = LeftOuterJoin.With(nextRoot.Table, nextTableAlias)
                                .On
                                .Column(curTableAlias, leftJoinColumn)
                                .Equals
                                .Column(nextTableAlias, rightJoinColumn)
                                .End;
                        _dynamicQuery.Add(join);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a child node for attr and attaches it under root. The join's left column is the
        /// parent table's column whose name matches attr.ColumnName, ignoring case, or null if none
        /// matches. Each new node takes the next table alias.
        /// </summary>
        private QueryTreeNode instertNodeInTree(IAttribute attr, QueryTreeNode root, IQueryConstructionProps queryConstructionProps)
        {
            QueryTreeNode temp = new QueryTreeNode(DataObjectHelper, _dataSourceName, attr, queryConstructionProps, this);
            temp.Table.LeftJoinConditionColumn = root.Table.Columns.FirstOrDefault(x => x.ToString().Equals(attr.ColumnName, StringComparison.CurrentCultureIgnoreCase));
            temp.Alias = generateNextTableAlias();            
            root.AddNextNode(temp);
            return temp;
        }

        /// <summary>
        /// Returns the node reached by following the first n attributes of the address by ID,
        /// starting from the root.
        /// </summary>
        private QueryTreeNode getNthDataAddressNode(string dataAddress, int n)
        {
            var refAttrs = DataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_session, null, dataAddress).GetAllDottedAddressAttributes();
            var root = _root;

            for (int i = 0; i < n; i++)
            {
                var attr = refAttrs[i];
                root = root.GetNextNode(attr.ID);
            }

            return root;
        }

        /// <summary>
        /// Produces t0, t1, t2 and so on; the post-increment uses the current value before
        /// advancing the counter.
        /// </summary>
        private string generateNextTableAlias()
        {
            return string.Format("t{0}", _aliasCount++);
        }

        /// <summary>
        /// True when there are more than 1000 where clauses, the same test that Execute(long)
        /// makes.
        /// </summary>
        private bool IsParameterSuppressionRequired()
        {
            return _dynamicWhereClauseList.Count > MAXPARAMETERIZATIONLIMIT;
        }
        #endregion
    }
}
