/*
 * A SOA data source view for workflow select lists that adds session caching, paging, sorting and
 * result-count parameter names. Cached results live in a session Hashtable stored under "Results_"
 * plus the ResultsKey, and the key itself is kept on the owning WorkflowSelectDataSource.
 * CloseResults drops that cache and asks the server to close the results, optionally saving column
 * widths. RefreshResults clears cached rows but keeps the "columns" entry, then asks the server to
 * refresh. Both server calls use the session ID stored under __OBSessionIDKey. The count members
 * throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;

namespace Meldanix.Controls.Web.WorkflowSelectList
{
    public class WorkflowSelectListDataSourceView : SoaDataSourceView, ICacheableResultsDataSourceView, IPageableDataSourceView, ISortableDataSourceView, IResultsCountDataSourceView
    {
        #region Constructor

        internal WorkflowSelectListDataSourceView(SoaDataSource owner, HttpContext context, string name)
          : base(owner, context, name)
        {
        }

        #endregion

        #region Caching

        private string GetCacheKey(string resultsKey)
        {
            // Example: results key "abc" gives the session key "Results_abc".
            return string.Format("Results_{0}", resultsKey);
        }

        /// <summary>
        /// Cache returns null when ResultsKey is empty. Otherwise it creates the table on first
        /// access, so later reads in the same session share one table.
        /// </summary>
        public Hashtable Cache
        {
            get
            {
                Hashtable cacheTable = null;
                if (!string.IsNullOrEmpty(ResultsKey))
                {
                    var cacheKey = GetCacheKey(ResultsKey);
                    if (Context.Session[cacheKey] == null)
                    {
                        Context.Session[cacheKey] = new Hashtable();
                    }
                    cacheTable = Context.Session[cacheKey] as Hashtable;
                }

                return cacheTable;
            }
        }

        public void CloseResults(string resultsKey, string columnWidthsToSave)
        {
            var cacheKey = GetCacheKey(resultsKey);
            // Clearing the session entry drops the cached table before the server is told to close
            // the results.
            Context.Session[cacheKey] = null;

            string sessionId = Context.Session[__OBSessionIDKey] as string;

            var request = Soa.CreateRequest(Provider, CloseMethod, sessionId) as Request;
            request.AddParameter(ResultsKeyParameterName, resultsKey);

            // Widths use the same pipe format as elsewhere: "100|200" yields elements with
            // displayOrder 1 and 2, and empty entries are skipped but still advance the position.
            if (!string.IsNullOrEmpty(columnWidthsToSave))
            {
                var splitColumnWidth = columnWidthsToSave.Split(new[] { "|" }, StringSplitOptions.None);
                ElementList displayColumns = new ElementList("DisplayColumn");
                for (int i = 0; i < splitColumnWidth.Length; i++)
                {
                    if (!string.IsNullOrEmpty(splitColumnWidth[i]))
                    {
                        var listColumn = new Element();
                        listColumn.Properties.Add("width", splitColumnWidth[i]);
                        listColumn.Properties.Add("displayOrder", i + 1);
                        displayColumns.Add(listColumn);
                    }
                }
                request.AddParameter("displayColumns", displayColumns);
            }

            var response = Soa.ExecuteRequest(request) as Response;
        }

        public void RefreshResults(string resultsKey)
        {
            var cacheKey = GetCacheKey(resultsKey);
            // When the cache holds "columns", only that entry survives the clear, so column
            // definitions outlive a refresh; without it, the whole cache entry is removed.
            if (Context.Session[cacheKey] != null)
            {
                Hashtable cacheTable = Context.Session[cacheKey] as Hashtable;
                if (cacheTable.ContainsKey("columns"))
                {
                    object columnsSource = cacheTable["columns"];
                    cacheTable.Clear();
                    cacheTable.Add("columns", columnsSource);
                }
                else
                {
                    Context.Session[cacheKey] = null;
                }
            }

            string sessionId = Context.Session[__OBSessionIDKey] as string;

            var request = Soa.CreateRequest(Provider, RefreshMethod, sessionId) as Request;
            request.AddParameter(ResultsKeyParameterName, resultsKey);

            var response = Soa.ExecuteRequest(request) as Response;
        }

        public string CloseMethod
        {
            get { return this.__CloseMethod; }
            set { this.__CloseMethod = value; }
        }
        private string __CloseMethod;
        public string RefreshMethod
        {
            get { return this.__RefreshMethod; }
            set { this.__RefreshMethod = value; }
        }
        private string __RefreshMethod;

        #endregion

        #region Parameterization

        public string ResultsKeyParameterName
        {
            get { return this.__ResultsKeyParameterName; }
            set { this.__ResultsKeyParameterName = value; }
        }
        private string __ResultsKeyParameterName;

        /// <summary>
        /// The key is stored on the owner. If the owner is not a WorkflowSelectDataSource, the
        /// getter returns an empty string, the setter does nothing, and Cache returns null.
        /// </summary>
        public string ResultsKey
        {
            get
            {
                var dataSource = Owner as WorkflowSelectDataSource;
                if (dataSource != null)
                {
                    return dataSource.ResultsKey;
                }
                return string.Empty;
            }
            set
            {
                var dataSource = Owner as WorkflowSelectDataSource;
                if (dataSource != null)
                {
                    dataSource.ResultsKey = value;
                }
            }
        }

        public string StartIndexParameterName
        {
            get { return this.__StartIndexParameterName; }
            set { this.__StartIndexParameterName = value; }
        }
        private string __StartIndexParameterName;

        public string MaximumRowsParameterName
        {
            get { return this.__MaximumRowsParameterName; }
            set { this.__MaximumRowsParameterName = value; }
        }
        private string __MaximumRowsParameterName;

        public void ParameterizePaging(Request request, int startIndex, int maximumRows)
        {
            // Both paging values are sent as long rather than int.
            request.AddParameter(StartIndexParameterName, (long)startIndex);
            request.AddParameter(MaximumRowsParameterName, (long)maximumRows);
        }

        public string ResultsCountParameterName
        {
            get { return this.__ResultsCountParameterName; }
            set { this.__ResultsCountParameterName = value; }
        }
        private string __ResultsCountParameterName;

        /// <summary>
        /// These members throw on any use, so count is not fetched through a separate method here.
        /// </summary>
        [Obsolete]
        public string CountMethod
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        [Obsolete]
        public long ResultsCount(string queryXml)
        {
            throw new NotSupportedException();
        }

        public string SortAscendingParameterName { get; set; }
        public string SortColumnParameterName { get; set; }

        /// <summary>
        /// Example: "[Name] DESC" gives sortAscending false and key "Name". The stripped key must
        /// match a column in columns, because its SortColumnType is read without a null check.
        /// </summary>
        public void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns)
        {
            if (!string.IsNullOrEmpty(sortExpression) && columns != null)
            {
                if (columns != null)
                {
                    var sortKey = sortExpression;

                    bool sortAscending = true;
                    if (sortKey.EndsWith(" DESC"))
                    {
                        sortAscending = false;
                        sortKey = sortKey.Replace(" DESC", "");
                    }

                    if (sortKey.StartsWith("[") && sortKey.EndsWith("]"))
                    {
                        sortKey = sortKey.TrimStart(new[] { '[' }).TrimEnd(new[] { ']' });
                    }

                    request.AddParameter(SortAscendingParameterName, sortAscending);

                    var column = columns[sortKey];
                    var columnType = column.SortColumnType;

                    // The column's sort type is sent as a long alongside the sort column.
                    request.AddParameter("displayColumnType", (long)columnType);

                    // Keyword-type columns sort by their keyword type ID; all other columns sort
                    // by their attribute name.
                    if (columnType == (int)DisplayColumnSortType.KeywordType)
                    {
                        request.AddParameter(SortColumnParameterName, column.KeywordTypeId);
                    }
                    else
                    {
                        request.AddParameter(SortColumnParameterName, column.Attribute);
                    }
                }
            }
        }
        #endregion
    }
}
