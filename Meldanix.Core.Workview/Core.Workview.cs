/*
 * Builds and runs WorkView object queries for a workflow queue. It takes SQL text from the
 * strategy's WorkflowTablesQueryWrapper and rewrites it as plain strings: it joins the
 * active-object table, can restrict rows by institution, can add a default sort, and can splice in
 * a saved filter's select, join and where parts. WorkviewWorkItemQuery caches that text, derives a
 * distinct-count form from it, and runs it through WorkviewDataAccess with an empty parameter
 * list. Results come back as a WorkviewWorkItemResults facade over a plain wrapper, or over a
 * load-balanced wrapper that also gathers assignment IDs per item; the strategy's
 * RetrieveAssignments setting picks which. When a filter is merged, the query replaces its display
 * columns and records which column aliases are encrypted attributes, and both are handed to the
 * results wrapper at execution.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;

using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.FilterQuery;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Database;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workview
{
    namespace Workflow
    {
        /// <summary>
        /// Queue query that works on the wrapper's SQL as text rather than through the wrapper's
        /// own execution. Keyword-type display and sort calls are refused with false, and several
        /// option properties return fixed values.
        /// </summary>
        public class WorkviewWorkItemQuery : IWorkItemQueryImpl, ISortableQuery, ICloneable, IWorkItemQuery
        {
	        /// <summary>
	        /// Taken from the strategy at construction. It holds the query elements, display items
	        /// and sort attributes that make up the base SQL before the string rewrites in
	        /// generateSQL.
	        /// </summary>
	        readonly WorkflowTablesQueryWrapper _workflowTablesQueryWrapper;
            /// <summary>
            /// Cached SQL used by Execute() and CountSQL. Only the constructor and
            /// AddUniqueWorkItemID assign it, so display, sort or IncludeAssignments changes made
            /// later do not reach those two members until one of them runs again.
            /// </summary>
            private string _sql;
            private readonly ISession _session;

            /// <summary>
            /// Its Settings are read throughout generateSQL, and generateSQL also writes
            /// AddInstitution = false into them, so that change is visible to anything else sharing
            /// the same settings object.
            /// </summary>
            private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
            /// <summary>
            /// When non-null, this list replaces the wrapper's display items.
            /// buildNewDisplayColumns sets it whenever a filter is merged.
            /// </summary>
            private List<QueryDisplayItem> _overrideDisplayItems;
            private SQLString.SelectColumnList _filterColumnList;

            public WorkviewWorkItemQuery(ISession session, IQueueQueryStrategyInternal strategy): this(session, strategy, null) {}

            /// <summary>
            /// Maps each column alias from a merged filter to its encrypted attribute.
            /// buildNewDisplayColumns clears and refills it on every merge, and Execute passes it
            /// to the results wrapper.
            /// </summary>
            readonly Dictionary<string, IAttribute> _mapAliasToEncryptedAttribute = new Dictionary<string, IAttribute>();

            /// <summary>
            /// Both session and strategy are required. The SQL is generated here, so the
            /// institution check, the filter lookup and the display-column rebuild all happen at
            /// construction time.
            /// </summary>
            public WorkviewWorkItemQuery(ISession session, IQueueQueryStrategyInternal strategy, object sourcequery)
            {
                Guard.VerifyArgumentNotNull(session, "session");
                Guard.VerifyArgumentNotNull(strategy, "strategy");

	            _session = session;
                _queueQueryStrategy = strategy;
                _workflowTablesQueryWrapper = _queueQueryStrategy.WorkflowTablesQueryWrapper;

                // Generating here also assigns InboxFilter and, when a filter exists, DisplayItems
                // and the encrypted-alias map.
                _sql = generateSQL();
            }

            /// <summary>
            /// When true and the strategy's AddSort is off, generated SQL ends with ORDER BY
            /// itlc.contentnum. Because _sql is already built in the constructor, setting this
            /// afterwards changes only later generations.
            /// </summary>
            internal bool IncludeAssignments { get; set; }

            /// <summary>
            /// Derives a count query from the cached SQL. It cuts everything from the first " ORDER
            /// BY", strips the ODBC outer-join escape markers, and replaces the select list before
            /// the first " FROM" with a distinct count. The text must contain " FROM" with its
            /// leading space.
            /// </summary>
            private string CountSQL
            {
                get
                {
                    string sql = _sql;
                    int endOfOrderByIndex = sql.IndexOf(" ORDER BY");
                    if (endOfOrderByIndex != -1)
                    {
                        sql = sql.Substring(0, endOfOrderByIndex);
                    }

                    // Both removals are plain text replacements. They drop the "{oj " opener and
                    // the " } " closer of ODBC outer-join escapes and leave the join text itself
                    // in place.
                    sql = sql.Replace("{oj ", "");
                    sql = sql.Replace(" } ", " ");

                    int endOfSelectIndex = sql.IndexOf(" FROM");

                    // Example: "SELECT a, b FROM t WHERE x = 1 ORDER BY a" becomes "SELECT
                    // count(distinct itlc.contentnum) FROM t WHERE x = 1".
                    return "SELECT count(distinct itlc.contentnum)" + sql.Substring(endOfSelectIndex);
                }
            }

            public Dictionary<string, IAttribute> MapAliasToEncryptedAttribute => _mapAliasToEncryptedAttribute;

            public bool IsPartOfCompoundQuery { get; set; }

            void InitializeSort()
            {
            }

            /// <summary>
            /// This property and the other option properties up to AllowDefaultSort return fixed
            /// values; assigning them has no effect.
            /// </summary>
            public bool RespectSecurityKeywords
            {
                get { return false; }
                set { /*not supported */ }
            }

            /// <summary>
            /// Auto-feed is respected only when the strategy does not retrieve assignments.
            /// </summary>
            public bool RespectAutoFeed { get { return !Strategy.Settings.RetrieveAssignments; } }

            public bool EnforceUserGroupSecurity
            {
                get { return true; }
                set { /*not supported */ }
            }

            public bool ForceDistinctResults
            {
                get { return false; }
                set { /*not supported */ }
            }

            public bool AllowSort
            {
                get { return true; }
                set { /*not supported */ }
            }

            public bool AllowDefaultSort
            {
                get { return true; }
                set { /*not supported */ }
            }
            
            public WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper => _workflowTablesQueryWrapper;

            #region ISortableQuery Members
            #endregion

            #region IWorkItemQueryImpl Members

            public IQueueQueryStrategy Strategy
            {
	            get { return _queueQueryStrategy; }
            }
            /// <summary>
            /// Assigned in generateSQL when the strategy's FilterID loads a filter.
            /// buildNewDisplayColumns reads its view attributes, so it must be set before
            /// mergeFilterSQL runs.
            /// </summary>
            public IFilter InboxFilter { get; private set; }

            /// <summary>
            /// History is not supported; both the getter and the setter throw.
            /// </summary>
            public bool AddToHistory
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public bool SupportsGenerateQueryMethod
            {
	            get { return false; }
            }

            public void AddWorkItemTypeID(long id)
            {
            }

	        /// <summary>
	        /// Adds an element that narrows the query to one object of one class. It then
	        /// regenerates _sql, because the cached text would otherwise not include the new where
	        /// clause.
	        /// </summary>
	        public void AddUniqueWorkItemID(long id, long contentclassnum)
	        {
				WorkviewWorkItemUniqueWorkItemIDQueryElement uniqueWorkItemIDQueryElement = new WorkviewWorkItemUniqueWorkItemIDQueryElement(id, contentclassnum);
	            WorkflowTablesQueryWrapper.AddQueryElement(uniqueWorkItemIDQueryElement);
	            _sql = generateSQL();
            }
	        
	        public IWorkItemResultsImpl Execute()
            {
                // The cached text has parameterization suppressed, so it is paired with an empty
                // parameter list.
                var cop = new CompiledOperation(_sql, new List<ParameterInfo>());

	            return Execute(cop);
            }

            public IWorkItemResultsImpl Execute(CompiledOperation cop)
            {
	            Guard.VerifyArgumentNotNull(cop, nameof(cop));
                
                WorkviewDataAccess wvda = new WorkviewDataAccess(_session);
                // The reader is not disposed here. It stays open and is handed to the results
                // wrapper built below.
                IDataReader idr = wvda.NewDataOperation().ExecuteReader(cop);

                WrappedWorkviewResultsBase wwvr = null;
                // The load-balanced wrapper also collects assignment IDs for each item as it
                // moves; the plain wrapper does not.
                if (Strategy.Settings.RetrieveAssignments)
                {
                    wwvr = new WrappedLoadBalancedWorkviewResults(_session, idr, DisplayItems, MapAliasToEncryptedAttribute);
                }
                else
                {
                    wwvr = new WrappedWorkviewResults(_session, idr, DisplayItems, MapAliasToEncryptedAttribute);
                }

                // Gives the results a back-reference to this query.
                wwvr.Query = this;

	            return new WorkviewWorkItemResults(_session, wwvr);
            }

            #endregion

            #region IWorkItemQueryInternal Members

            public long ExecuteCount()
            {
                WorkviewDataAccess wvda = new WorkviewDataAccess(_session);
                DataOperation op = wvda.NewDataOperation();

                long returncount = 0;
                // Runs CountSQL, which is built from the cached _sql, not from a fresh generation.
                using (IDataReader idr = op.ExecuteReader(new CompiledOperation(CountSQL, new ParameterInfo[] { })))
                {
                    if (idr.Read())
                    {
                        // The count comes from the first column of the first row. Convert.ToInt64
                        // accepts whatever numeric type the driver returns. When no row is read,
                        // the result stays 0.
                        returncount = Convert.ToInt64(idr.GetValue(0));
                    }
                }

                return returncount;
            }

	        public List<ParameterInfo> GenerateQuery(StringBuilder querybuilder)
	        {
		        throw new NotSupportedException();
	        }

	        /// <summary>
	        /// For a count this reuses the cached SQL. Otherwise it regenerates the SQL, which
	        /// reloads the filter and rebuilds DisplayItems, but does not update _sql.
	        /// </summary>
	        public CompiledOperation GenerateSQL(bool count)
            {
                return new CompiledOperation((count ? CountSQL : generateSQL()), new List<ParameterInfo>());
            }

	        #endregion


            #region IQueryInternal Members

            /// <summary>
            /// Produces the final SQL text in fixed steps: decide the institution restriction,
            /// render the wrapper's SQL, add the object and institution joins, add the default
            /// sort, trim workflow-step joins, close the institution parenthesis, then merge the
            /// saved filter. Later steps search for text written by earlier ones, so reordering
            /// them breaks the splices.
            /// </summary>
            string generateSQL()
            {
             
                bool restrictByInstitution = false;

                // The restriction applies only when the strategy is institutional, the user is not
                // an institutional super user, and the data source's InstitutionLevel is Enhanced.
                if (_queueQueryStrategy.Institutional)
                {
                    ILegacyWorkView wv = ServiceProvider.GetRequiredService<ILegacyWorkView>();
                    if (wv.UserSettings_InstitutionalSuperUser(_session.DataSourceName, _session.UserID))
                    {
                        restrictByInstitution = false;
                    }
                    else
                    {
                        SystemProperties sysProps = SystemProperties.GetSystemProperties(_session.DataSourceName);
                        restrictByInstitution = sysProps.InstitutionLevel == InstitutionLevel.Enhanced;
                    }
                }
                
                // Turned off before rendering, because any institution restriction is added below
                // as an explicit join.
                _queueQueryStrategy.Settings.AddInstitution = false;
                CompiledOperation cop = _workflowTablesQueryWrapper.GenerateSQL(false);

                // With parameterization suppressed, the debug string is used as the SQL text, and
                // this class pairs it with an empty parameter list.
                cop.SuppressParameterization = true;
                string returnsql = cop.GetDebugString(OnBaseDatabase.GetOnBaseDatabaseProperties(_session.DataSourceName));
                long instID = _session.User.InstitutionID;

                bool extrafiltering = false;

                if (_queueQueryStrategy.Settings.JoinWorkItemTypeSpecificTable)
                {
                    string classidclause = " AND itlc.contentclassnum = wvobj.classid";
                    // The pattern is matched case-insensitively. Example: "... AND
                    // itlc.contentclassnum = wvobj.classid" becomes "... and wvobj.activestatus =
                    // 0", so only active objects remain.
                    returnsql = Regex.Replace(returnsql, classidclause, " and wvobj.activestatus = 0", RegexOptions.IgnoreCase);

                    // The following filtering should only be activated when we don't have object rights assigned
                    if (restrictByInstitution)
                    {
                        // This branch assumes the rendered SQL contains an upper-case WHERE. The
                        // search is case-sensitive and finds the first occurrence.
                        int filterWhereClauseIndex = returnsql.IndexOf("WHERE");

                        // A left outer join keeps objects that have no institution row; the IS
                        // NULL test below lets them through.
                        returnsql = returnsql.Insert(filterWhereClauseIndex, "LEFT OUTER JOIN dranerel.rmobjectinstitution wvobjinst ON wvobjinst.objectid = itlc.contentnum ");
                        // Searched again because the join inserted above shifted the position of
                        // WHERE.
                        filterWhereClauseIndex = returnsql.IndexOf("WHERE");
                        // Offset 5 is the length of "WHERE". Example with institution 7: "WHERE x
                        // = 1" becomes "WHERE (wvobjinst.institution = 7 OR wvobjinst.institution
                        // IS NULL) AND ( x = 1", and the open parenthesis is closed near the end.
                        returnsql = returnsql.Insert(filterWhereClauseIndex + 5, string.Format(" (wvobjinst.institution = {0} OR wvobjinst.institution IS NULL) AND (", instID));

                        extrafiltering = true;
                    }

                }
                else
                {
                    int filterWhereClauseIndex = returnsql.IndexOf("WHERE");
                    // A missing WHERE (-1) or one at position 0 adds no joins at all, and the text
                    // is left unchanged.
                    if (filterWhereClauseIndex > 0)
                    {
                        if (restrictByInstitution)
                            returnsql = returnsql.Insert(filterWhereClauseIndex, string.Format("INNER JOIN dranerel.rmobjectinstitution wvobjinst ON wvobjinst.objectid = itlc.contentnum and wvobjinst.institution = {0} ", instID));
                        // Inserted at the same index as the institution join, so it lands ahead of
                        // it: "INNER JOIN ... rmobject wvobj ... INNER JOIN ...
                        // rmobjectinstitution ... WHERE". Here the institution join is inner, so
                        // objects without an institution row are excluded.
                        returnsql = returnsql.Insert(filterWhereClauseIndex, "INNER JOIN dranerel.rmobject wvobj ON wvobj.objectid = itlc.contentnum and wvobj.activestatus = 0 ");
                    }
                }

                // The default ContentNum sort is added only when the strategy's own sort is off
                // and either the default sort or IncludeAssignments asks for one.
                if (!_queueQueryStrategy.Settings.AddSort)
                {
                    if (_queueQueryStrategy.Settings.AddDefaultSort || IncludeAssignments)
                    {
                        returnsql += " ORDER BY itlc.contentnum";
                    }
                }

                //don't apply extra group based restrictions                
                EnforceUserGroupSecurity = false;
                AllowDefaultSort = false;

                //Hack for WFStep / WFStatus columns
                //WV SQL always produces inner join on alias without those columns if the sort criteria includes it
                //This prevents the column search from finding the needed column
                //lets trim that out
                if (returnsql.Contains("wfinst."))
                {
                    // Only this exact join text is removed; any other spelling of it stays in
                    // place.
                    returnsql = returnsql.Replace("INNER JOIN dranerel.keyitem54 wfinst ON (wfinst.itemnum = itlc.contentnum)", "");

                    var hackWhere = returnsql.IndexOf(" AND wfinst.keyvalue");
                    if (hackWhere > 0)
                    {
                        // Everything from " AND wfinst.keyvalue" to the end is cut, including an
                        // ORDER BY added above. Example: "WHERE a = 1 AND wfinst.keyvalue = 5
                        // ORDER BY x" becomes "WHERE a = 1".
                        returnsql = returnsql.Substring(0, hackWhere);
                    }
                }

                if (extrafiltering)
                {
                    // This closes the parenthesis opened after WHERE in the institution branch,
                    // ahead of any ORDER BY.
                    int orderByIndex = returnsql.IndexOf(" ORDER BY");
                    returnsql = orderByIndex != -1 ? returnsql.Insert(orderByIndex, ")") : returnsql + ")";
                }

#region Filter and Filter Sort
                ////it's clearly out of the element so take it manually
                IFilterProvider filterProv = ServiceProvider.GetRequiredService<IFilterProvider>();
                IFilterQueryService filterqueryservice = ServiceProvider.GetRequiredService<IFilterQueryService>();
                // A FilterID of 0 means no saved filter, so no lookup is made.
                IFilter legacyFilter = _queueQueryStrategy.Settings.FilterID == 0 ? null : filterProv.FromID(_session, _queueQueryStrategy.Settings.FilterID, false);
                if (legacyFilter != null)
                {
                    // Must be set before the merge below, because buildNewDisplayColumns reads its
                    // view attributes.
                    InboxFilter = legacyFilter;
                    CreateFilterQueryProps filterProps = new CreateFilterQueryProps(_session, legacyFilter);
                    IFilterQuery filterQuery = filterqueryservice.CreateFilterQuery(filterProps);
                    string filterSQL = filterQuery.GenerateSQL(-1, false);
                    returnsql = mergeFilterSQL(returnsql, filterSQL, filterQuery);
                }
#endregion

                return returnsql;
            }

            #endregion

            #region IDisplayItemQuery Members

            /// <summary>
            /// Returns the filter-derived list when one has been set, otherwise the wrapper's list.
            /// Assigning null falls back to the wrapper again.
            /// </summary>
            public List<QueryDisplayItem> DisplayItems
            {
                get
                {
                    if (_overrideDisplayItems != null)
                        return _overrideDisplayItems;
                    else
                        return _workflowTablesQueryWrapper.DisplayItems;
                }
                set
                {
                    _overrideDisplayItems = value;
                }
            }

            #endregion

            #region IDisplayItemAttributeQuery Members

            /// <summary>
            /// Forwards to the wrapper. Only SQL generated afterwards includes the new attribute;
            /// _sql does not change here.
            /// </summary>
            public bool AddDisplayAttribute(DisplayItemAttribute attribute)
            {
                return _workflowTablesQueryWrapper.AddDisplayAttribute(attribute);
            }

            public bool AddDisplayItem(QueryDisplayItem item)
            {
                return _workflowTablesQueryWrapper.AddDisplayItem(item);
            }

            /// <summary>
            /// Keyword-type columns are refused in every overload: the call adds nothing and
            /// returns false.
            /// </summary>
            public bool AddDisplayKeywordType(KeywordType keytype)
            {
                return false; //Not Supported
            }

            public bool AddDisplayKeywordType(string name)
            {
                return false; //Not Supported
            }

            public bool AddDisplayKeywordType(long id)
            {
                return false;
            }

            #endregion

            #region ISortAttribute Members

            /// <summary>
            /// Sort attributes go to the wrapper. The same rule about the cached SQL applies as for
            /// display attributes.
            /// </summary>
            public bool AddSortAttribute(DisplayItemAttribute attribute)
            {
                return _workflowTablesQueryWrapper.AddSortAttribute(attribute);
            }

            public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
            {
                return _workflowTablesQueryWrapper.AddSortAttribute(attribute, order);
            }

            public bool AddSortKeywordType(KeywordType keytype)
            {
                return false; //not supported
            }

            public bool AddSortKeywordType(KeywordType keytype, DisplayItemOrder order)
            {
                return false; //not supported
            }

            public bool AddSortKeywordType(string name)
            {
                return false; //not supported
            }

            public bool AddSortKeywordType(string name, DisplayItemOrder order)
            {
                return false; //not supported
            }

            public bool AddSortKeywordType(long id)
            {
                return false; //not supported
            }

            public bool AddSortKeywordType(long id, DisplayItemOrder order)
            {
                return false; //not supported
            }

            #endregion

            #region IWorkUnityLifeCycle Members

            public void ClearDisplay()
            {
                _workflowTablesQueryWrapper.ClearDisplay();
            }

            public void ClearSort()
            {
                _workflowTablesQueryWrapper.ClearSort();
            }

            public void ClearSortAndDisplay()
            {
                _workflowTablesQueryWrapper.ClearSortAndDisplay();
            }

            /// <summary>
            /// The copy is shallow. It shares the session, strategy, wrapper, encrypted-alias
            /// dictionary and display override list with the original, so changing any of these
            /// through one instance affects the other.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone() as WorkviewWorkItemQuery;
            }



            #endregion

            /// <summary>
            /// Builds a query that selects only object IDs for the queue. Disabling the
            /// type-specific table join sends generateSQL down the branch that inner-joins the
            /// active-object table. The strategy must implement IQueueQueryStrategyInternal, or the
            /// cast throws.
            /// </summary>
            public static string GetSQLForObjectIDsInWFQueue(ISession session, IQueue queue)
            {
                QueueQuerySettings settings = new QueueQuerySettings();
                settings.JoinWorkItemTypeSpecificTable = false;
                IQueueQueryStrategy strategy = queue.CreateQueueQueryStrategy(session, settings);

                WorkviewWorkItemQuery q1 = new WorkviewWorkItemQuery(session, (IQueueQueryStrategyInternal)strategy);

                string fullsql = q1.generateSQL();
                // Matches the first "FROM" regardless of case and keeps everything from there on,
                // including any ORDER BY.
                int fromindex = fullsql.IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase);

                string newsql = "SELECT itlc.contentnum " + fullsql.Substring(fromindex);

                return newsql;
            }

            /// <summary>
            /// Rebuilds the display columns from the filter's view attributes, numbering them from
            /// 0 in the filter's order. It also records which aliases belong to encrypted
            /// attributes.
            /// </summary>
            void buildNewDisplayColumns(IFilterQuery query, SQLString sqlstrFilter)
            {
                //new column order; columns start at 0
                List<QueryDisplayItem> displaylist = new List<QueryDisplayItem>();
                // Cleared first so that repeated generations do not make Dictionary.Add throw on
                // an alias that is already present.
                MapAliasToEncryptedAttribute.Clear();

                long newColumnsOrder = 0;
                foreach (IFilterViewAttribute column in InboxFilter.ViewAttributes)
                {
                    // The alias is resolved against the filter SQL, so each display item names the
                    // column that the merged select list actually returns.
                    string OverrideSQLName = WorkViewUtility.SQLColumnAliasFromFilterViewAttribute(_session.DataSourceName, sqlstrFilter, column);

                    long overrideSQLMaxLength = column.MaxLength;

                    // Example: three view attributes yield display items with orders 0, 1 and 2.
                    // The WorkView type is converted to a keyword data type through its integer
                    // value.
                    QueryDisplayItem qdi = new QueryDisplayItem(
                        OverrideSQLName,
                        column.HeadingNameLocalized,
                        (KeywordDataType)(int)WorkViewUtilities.WVDataTypeToKeywordDataType(column.GetAttribute().Type),
                        overrideSQLMaxLength,
                        newColumnsOrder++);
                    displaylist.Add(qdi);

                    if (column.AttributeType == AttributeType.Encrypted)
                    {
                        MapAliasToEncryptedAttribute.Add(OverrideSQLName, column.GetAttribute());
                    }
                }

                DisplayItems = displaylist;
            }

            /// <summary>
            /// Splices the filter SQL into the queue SQL clause by clause. Select lists are
            /// concatenated, the filter's FROM becomes an inner join on wvobj.objectid, where
            /// clauses are ANDed, and the filter's ORDER BY is used. The queue SQL's own ORDER BY
            /// is not carried over.
            /// </summary>
            string mergeFilterSQL(string sql, string filterSQL, IFilterQuery filterQuery)
            {
                IDataObjectHelper dataHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();                
                SQLString ss = new SQLString(dataHelper, sql);

                SQLString filterss = new SQLString(dataHelper, filterSQL);
                _filterColumnList = filterss.SelectColumns;

                StringBuilder sb = new StringBuilder(sql.Length + filterSQL.Length + 100);
                // Substring(6) drops the filter's "SELECT" keyword. Example: "SELECT a" and
                // "SELECT f.b" give "SELECT a, f.b".
                sb.Append(ss.SelectClause + "," + filterss.SelectClause.Substring(6));

                var newfromc = filterss.ParenthesisLessFromClause; //from clause is always (FROM ...)
                // Substring(4) drops "FROM", so the filter's main table becomes an inner-joined
                // table of the queue query. The join relies on the wvobj alias being present in
                // the queue SQL.
                newfromc = "INNER JOIN" + newfromc.Substring(4);
                // When the filter has left joins, the ON condition has to sit right after the main
                // table, before the first "LEFT ". Example: "INNER JOIN t f LEFT JOIN x ..."
                // becomes "INNER JOIN t f ON f.objectid = wvobj.objectid LEFT JOIN x ...".
                int ljindex = newfromc.IndexOf("LEFT ");
                if (ljindex == -1)
                {
                    newfromc += string.Format(" ON {0}.objectid = wvobj.objectid ", filterss.MainTableAlias);
                }
                else
                {
                    newfromc = newfromc.Insert(ljindex, string.Format("ON {0}.objectid = wvobj.objectid ", filterss.MainTableAlias));
                }

                sb.Append(" ");
                sb.Append(ss.FromClause + " " + newfromc);

                sb.Append(" ");
                // Substring(5) drops the filter's "WHERE" keyword, so its conditions are ANDed
                // onto the queue's where clause.
                sb.Append(ss.WhereClause + " AND " + filterss.WhereClause.Substring(5));

                sb.Append(" ");
                sb.Append(filterss.OrderByClause);

                // Runs after the splice so that the display columns match the merged select list.
                buildNewDisplayColumns(filterQuery, filterss);
                return sb.ToString();
            }
        }
    }

    namespace Workflow
    {
        /// <summary>
        /// Thin data-access class for a data source. Its NewDataOperation gives this assembly the
        /// operations that the query uses for its readers.
        /// </summary>
        internal class WorkviewDataAccess : DataAccessBase
        {
            ISession _session;
            string _dataSourceName;
            internal WorkviewDataAccess(ISession session) : base(session.DataSourceName)
            {
                _session = session;
                _dataSourceName = session.DataSourceName;
            }

            internal WorkviewDataAccess(string dataSourceName) : base(dataSourceName)
            {
                _session = null;
                _dataSourceName = dataSourceName;
            }

            internal DataOperation NewDataOperation()
            {
                return base.NewDataOperation();
            }
        }
    }

    namespace Workflow
    {
        /// <summary>
        /// Query element that limits results to one object ID within one class. It adds no table of
        /// its own and refers to the wvobj alias, so that table must already be joined by other
        /// elements.
        /// </summary>
        internal class WorkviewWorkItemUniqueWorkItemIDQueryElement : CustomQueryElementBase, IEquatable<WorkviewWorkItemUniqueWorkItemIDQueryElement>
        {
	        public WorkviewWorkItemUniqueWorkItemIDQueryElement(long id, long classID)
	        {
		        ID = id;
		        ClassID = classID;
	        }

	        /// <summary>
	        /// This element has no table name; reading the property throws.
	        /// </summary>
	        public override string TableName => throw new NotSupportedException();
	        public long ID { get;  }
	        public long ClassID { get; }

	        public override object Clone()
	        {
		        return new WorkviewWorkItemUniqueWorkItemIDQueryElement(ID, ClassID);
	        }

	        /// <summary>
	        /// Two elements are equal when both the object ID and the class ID match.
	        /// </summary>
	        public bool Equals(WorkviewWorkItemUniqueWorkItemIDQueryElement other)
	        {
		        return ID == other.ID && ClassID == other.ClassID;
	        }

	        public override bool Equals(object obj)
	        {
		        return CustomQueryElementBase.Equals<WorkviewWorkItemUniqueWorkItemIDQueryElement>(obj, this);
	        }

	        /// <summary>
	        /// Returns false because the element adds nothing to the FROM clause.
	        /// </summary>
	        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
	        {
		        return false;
	        }

	        public override int GetHashCode()
	        {
		        int hashCode = 0;
		        int factor = 1;

		        // ID enters with factor 1 and ClassID with factor 29. Example: ID 3 and ClassID 2
		        // give 3 ^ 58 = 57. Equal elements hash the same.
		        hashCode ^= ID.GetHashCode() * factor;
		        factor *= 29; // Prime number

		        hashCode ^= ClassID.GetHashCode() * factor;
		        factor *= 29; // Prime number

		        return hashCode;
	        }

	        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
	        {
		        // A zero or negative ID or class ID makes the element add no condition at all.
		        if (ID <= 0 || ClassID <= 0)
			        return false;

		        queryState.Builder.Append("(wvobj.objectid = ? and wvobj.classid = ?)");
		        // Parameters are added in the same order as the placeholders: object ID first,
		        // then class ID.
		        queryState.AddParameter(DataType.Integer, ID);
		        queryState.AddParameter(DataType.Integer, ClassID);
		        return true;
	        }
        }
    }

    namespace Workflow
    {
        /// <summary>
        /// Results wrapper for assignment retrieval. An inner results object reads the rows, and
        /// this class advances through a shared helper that yields the assignment IDs for each
        /// current item.
        /// </summary>
        internal class WrappedLoadBalancedWorkviewResults : WrappedWorkviewResultsBase
        {
            private readonly InnerResults _innerResults;
            private List<long> _currentItemAssignmentIDs = new List<long>();
            private IWorkItem _currentItem;
            private bool _isDisposed;

            public WrappedLoadBalancedWorkviewResults(ISession session, 
                IDataReader backingresults, 
                List<QueryDisplayItem> querydisplayitems, 
                Dictionary<string, IAttribute> mapOfEncryptedAttributes)
            {
                // Only the inner results receive the reader. This object takes the inner object's
                // session so both use the same one.
                _innerResults = new InnerResults(session, backingresults, querydisplayitems, mapOfEncryptedAttributes);
                Session = _innerResults.Session;
            }

            public override IQueue Queue
            {
	            get { return _innerResults.Queue; }
	            set { _innerResults.Queue = value; }
            }

            public override IWorkItem Current
            {
	            get { return _currentItem; }
	            set { _currentItem = value; }
            }

            /// <summary>
            /// Always true, because the inner results always report assignment retrieval.
            /// </summary>
            public override bool RetrieveAssignments
            {
                get { return _innerResults.RetrieveAssignments; }
            }

            public override IList<long> CurrentAssignmentIDList { get { return _currentItemAssignmentIDs; } }

            public override bool MoveNext()
            {
                List<long> assignmentIDs;

                // The helper drives the inner reader through its MoveNext and GetCurrent and uses
                // this object's accessors for the current item, queue and query. It reports the
                // current item's assignment IDs through the out parameter.
                bool didMoveNext = WorkItemResultsUtils.MoveNextWithAssignments(
                    Session,
                    out assignmentIDs,
                    _innerResults.MoveNext,
                    _innerResults.GetCurrent,
                    GetCurrent,
                    SetCurrent,
                    GetQueue,
                    GetQuery);
                // Replaced on every move, so the list always belongs to the item that is current
                // now.
                _currentItemAssignmentIDs = assignmentIDs;

                return didMoveNext;
            }

            public override void Refresh()
            {
                _innerResults.Refresh();
            }

            /// <summary>
            /// The inner results are released once, and only on explicit disposal. The base dispose
            /// still runs on every call.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    if (disposing)
                    {
                        _innerResults.Dispose();
                    }
                    _isDisposed = true;
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// Row reader used by the load-balanced wrapper. It always reports that assignments are
            /// retrieved.
            /// </summary>
            private class InnerResults : WrappedWorkviewResultsBase
            {
                public InnerResults(ISession session, 
                    IDataReader backingresults, 
                    List<QueryDisplayItem> querydisplayitems, 
                    Dictionary<string, IAttribute> mapOfEncryptedAttributes) : 
                    base(session, backingresults, querydisplayitems, mapOfEncryptedAttributes) { }

                public override bool RetrieveAssignments
                {
                    get { return true; }
                }
            }
        }
    }

    namespace Workflow
    {
        /// <summary>
        /// Public results object that forwards every member to the wrapped WorkView results.
        /// Members that do not apply, such as legacy document results and Reset, throw
        /// NotSupportedException.
        /// </summary>
        public class WorkviewWorkItemResults : IWorkItemResultsImpl, IWorkItemContentResults, IWorkItemInternal, IWorkItemDisplay, IDisposable, IWorkItemLegacyResults, IWorkItemResults, IEnumerable<IWorkItem>, IEnumerable, IEnumerator<IWorkItem>, IEnumerator, IWorkItemWorkflowResults, IWorkItemResultsBase
        {
	        private readonly WrappedWorkviewResultsBase _workviewResults;
	        private readonly ISession _session;
	        private bool _isDisposed;

	        public WorkviewWorkItemResults(ISession session, WrappedWorkviewResultsBase workviewresults)
	        {
		        Guard.VerifyArgumentNotNull(session, "session");
		        Guard.VerifyArgumentNotNull(workviewresults, "workviewresults");
				_session = session;
		        _workviewResults = workviewresults;
	        }

			internal WrappedWorkviewResultsBase WorkviewResults => _workviewResults;

	        #region IWorkItemResultsBase Members

	        public ISession Session => _session;

	        public IQueue Queue
	        {
		        get { return WorkviewResults.Queue; }
		        set { WorkviewResults.Queue = value; }
	        }

	        public bool AutoFeed
	        {
		        get { return WorkviewResults.AutoFeed; }
		        set { WorkviewResults.AutoFeed = value; }
	        }

	        public bool ReleaseAutoFeedLockOnDispose
	        {
		        get { return WorkviewResults.ReleaseAutoFeedLockOnDispose; }
		        set { WorkviewResults.ReleaseAutoFeedLockOnDispose = value; }
	        }

	        public bool AutoWork
	        {
		        get { return WorkviewResults.AutoWork; }
		        set { WorkviewResults.AutoWork = value; }
	        }
	        public bool RespectSecurityKeywords
	        {
		        get { return WorkviewResults.RespectSecurityKeywords; }
		        set { WorkviewResults.RespectSecurityKeywords = value; }
	        }

	        #endregion

	        #region IWorkItemResults Members

	        public IWorkItem Current
	        {
		        get { return WorkviewResults.Current; }
	        }

	        #endregion

	        #region IWorkItemWorkflowResults Members

	        public bool RetrieveAssignments
	        {
		        get { return WorkviewResults.RetrieveAssignments; }
	        }

	        public IList<long> CurrentAssignmentIDList
	        {
		        get { return WorkviewResults.CurrentAssignmentIDList; }
	        }

	        #endregion

	        #region IWorkItemInternal members

	        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
	        {
		        get { return WorkviewResults.DisplayItems; }
	        }

	        #endregion

	        #region IWorkItemLegacyResults Members

	        public DocumentResults LegacyResults
	        {
		        // Only document results carry legacy results, so this always throws for WorkView
		        // items.
		        get { throw new NotSupportedException("LegacyResults only valid for Documents"); }
	        }

	        #endregion

	        public IWorkItemQueryImpl Query
	        {
		        get { return WorkviewResults.Query; }
		        set { WorkviewResults.Query = value; }
	        }

	        #region IEnumerable<IWorkItem> Members

	        public IEnumerator<IWorkItem> GetEnumerator()
	        {
		        return WorkviewResults.GetEnumerator();
	        }

	        #endregion

	        #region IWorkItemResults Members

	        public void Refresh()
	        {
		        WorkviewResults.Refresh();
	        }

	        #endregion

	        #region IDisposable Members

	        public void Dispose()
	        {
		        Dispose(true);
		        GC.SuppressFinalize(this);
	        }

	        // Dispose(bool disposing) executes in two distinct scenarios.
	        // If disposing equals true, the method has been called directly
	        // or indirectly by a user's code. Managed and unmanaged resources
	        // can be disposed.
	        // If disposing equals false, the method has been called by the 
	        // runtime from inside the finalizer and you should not reference 
	        // other objects. Only unmanaged resources can be disposed.
	        protected virtual void Dispose(bool disposing)
	        {
		        // Check to see if Dispose has already been called.
		        if (!_isDisposed)
		        {
			        // If disposing equals true, dispose all managed
			        // and unmanaged resources.
			        if (disposing)
			        {
				        // Dispose managed resources.
				        WorkviewResults.Dispose();
			        }

			        // Indicate that the instance has been disposed.
			        _isDisposed = true;
		        }
	        }

	        #endregion

	        #region IEnumerable Members

	        IEnumerator System.Collections.IEnumerable.GetEnumerator()
	        {
		        return WorkviewResults.GetEnumerator();
	        }

	        #endregion

	        #region IEnumerator Members

	        object IEnumerator.Current => WorkviewResults.Current;

	        public bool MoveNext()
	        {
		        return WorkviewResults.MoveNext();
	        }

	        /// <summary>
	        /// Enumeration moves forward only; it cannot be restarted.
	        /// </summary>
	        void IEnumerator.Reset()
	        {
		        throw new NotSupportedException();
	        }

	        #endregion
	        
	        /// <summary>
	        /// Forwards the column layout to the wrapped results, which store it for the given
	        /// session.
	        /// </summary>
	        public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
	        {
		        WorkviewResults.SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
	        }

	        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
	        {
		        WorkviewResults.SortResults(item, order);
	        }
        }
    }
}
