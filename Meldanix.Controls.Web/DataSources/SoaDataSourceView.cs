/*
 * Fetches list data from a SOA service and returns it to ASP.NET data-bound controls as a
 * DataView. Its capabilities depend on which optional interfaces the runtime type implements:
 * paging, row count, sorting, cached results, query XML, verbose XML transformation and response
 * handling. A select checks the cacheable view's cache, whose keys are a start row index joined to
 * the sort expression, plus fixed "TotalRowCount" and "columns" entries. On a miss, it builds a
 * request with provider, method, session ID and parameters, executes it, and parses the returned
 * data XML into a DataView. The column XML, when present, is parsed into Columns. Insert, update
 * and delete are not supported.
 */
namespace Meldanix.Controls.Web.DataSources
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Xml;
    using Meldanix.Applications.Web;
    using static Meldanix.Applications.Web.MeldanixWebUtility;
    using Meldanix.Common;
    using Meldanix.Controls.Web.UniversalListControl.Columns;
    using Meldanix.Keywords;
    using Meldanix.Logging.Legacy;
    using Meldanix.Types;
    using Meldanix.Workflow;

    /// <summary>
    /// Represents an obsolete SOA controls ASP.NET DataSourceView.
    /// </summary>
    /// <remarks>Supported by core libraries: Meldanix.Applications.Web, Meldanix.Controls.Web, etc.</remarks>
    public class SoaDataSourceView : OBDataSourceView
    {
        #region Fields (5) 

        /// <summary>
        /// Once set by CancelQuery, every later ExecuteSelect returns an empty array without
        /// querying; no member here clears it.
        /// </summary>
        private bool __CancelQuery;

        /// <summary>
        /// Supplies the session used for the session ID and the context used to evaluate view
        /// parameters.
        /// </summary>
        private HttpContext __Context;
        private const string __DefaultViewName = "DefaultView";

        private string __Method;
        protected const string __OBSessionIDKey = "sessionID";

        private SoaDataSource __Owner;

        private ViewParameterCollection __Parameters;
        private string __Provider;

        /// <summary>
        /// The response parameter key whose value is read as the data XML in ExecuteQuery.
        /// </summary>
        private string __ResultsXmlParameterName;
        /// <summary>
        /// Stays null until FormatResponse parses column XML or a cache hit restores the cached
        /// "columns" entry.
        /// </summary>
        private ColumnCollection columns = null;

        #endregion Fields 

        #region Nested Classes (1) 

        /// <summary>
        /// Carries the two raw XML strings from one response from ExecuteQuery to FormatResponse.
        /// </summary>
        private class QueryResults
        {
            #region Properties (2) 

            public string ColumnXml { get; set; }

            public string DataXml { get; set; }

            #endregion Properties 
        }

        #endregion Nested Classes 

        #region Constructors (1) 

        /// <summary>
        /// The name argument is not used; the base view is always named "DefaultView".
        /// </summary>
        public SoaDataSourceView(SoaDataSource owner, HttpContext context, string name) : base(owner, __DefaultViewName)
        {
            this.__Owner = owner;
            this.__Context = context;
            this.__Parameters = new ViewParameterCollection();
        }

        #endregion Constructors 

        #region Properties (12) 

        protected System.Web.HttpContext Context
        {
            get { return this.__Context; }
        }

        public override ColumnCollection Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        /// <summary>
        /// Gets or sets the method.
        /// </summary>
        /// <value>The method.</value>
        public string Method
        {
            get { return this.__Method; }
            set { this.__Method = value; }
        }

        protected SoaDataSource Owner
        {
            get { return this.__Owner; }
        }

        public virtual ViewParameterCollection Parameters
        {
            get { return this.__Parameters; }
        }

        /// <summary>
        /// Gets or sets the provider.
        /// </summary>
        /// <value>The provider.</value>
        public string Provider
        {
            get { return this.__Provider; }
            set { this.__Provider = value; }
        }

        /// <summary>
        /// Gets or sets the name of the XML parameter that should be used to retrieve the resulting data from the SOA service.
        /// </summary>
        /// <value>The name of the results XML parameter.</value>
        public string ResultsXmlParameterName
        {
            get { return this.__ResultsXmlParameterName; }
            set { this.__ResultsXmlParameterName = value; }
        }

        #endregion Properties 

        #region Properties (4) 

        public override bool CanDelete
        {
            get { return false; }
        }

        public override bool CanInsert
        {
            get { return false; }
        }

        public override bool CanPage
        {
            // These capabilities come from interface checks on the runtime type, so a subclass
            // gains paging, counting or sorting by implementing the matching interface.
            get { return this is IPageableDataSourceView; }
        }

        public override bool CanRetrieveTotalRowCount
        {
            get { return this is IResultsCountDataSourceView; }
        }

        public override bool CanSort
        {
            get { return this is ISortableDataSourceView; }
        }

        public override bool CanUpdate
        {
            get { return false; }
        }

        /// <summary>
        /// All views share this single accessor for creating and executing requests.
        /// </summary>
        protected static SoaAccessor Soa
        {
            get { return SoaAccessor.Instance; }
        }
        #endregion Properties 

        #region Methods (9) 

        public virtual void CancelQuery()
        {
            this.__CancelQuery = true;
        }

        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
        {
            DataView view = null;
            if (!this.__CancelQuery)
            {
                try
                {
                    // Registers the supported capabilities first. That call throws
                    // NotSupportedException if the caller asked for paging, sorting or a row count
                    // this view lacks.
                    this.AddSupportedCapabilities(arguments);
                    ICacheableResultsDataSourceView cacheable = this as ICacheableResultsDataSourceView;
                    if (cacheable != null)
                    {
                        // The cache key joins the start row and sort expression, e.g. row 20
                        // sorted by "Name DESC" gives "20Name DESC"; an unsorted first page is
                        // just "0".
                        if (cacheable.Cache == null || !cacheable.Cache.ContainsKey(arguments.StartRowIndex.ToString() + arguments.SortExpression))
                        {
                            view = this.QueryAndCacheDataView(arguments, cacheable);
                        }
                        else
                        {
                            view = (DataView)cacheable.Cache[arguments.StartRowIndex.ToString() + arguments.SortExpression];
                            // A cache hit also restores the total row count and columns saved with
                            // the pages, so the bound control sees the same paging state as after
                            // the original query.
                            arguments.TotalRowCount = OnBaseUtility.ConvertToInt32(cacheable.Cache["TotalRowCount"]);
                            Columns = (ColumnCollection)cacheable.Cache["columns"];
                        }
                    }
                    else
                    {
                        QueryResults results = this.PerformQuery(arguments);
                        view = this.FormatResponse(results);
                    }
                }
                catch (Meldanix.Public.ServiceException e)
                {
                    // Only service exceptions are wrapped with the service's error message; any
                    // other exception propagates unchanged.
                    throw new Exception("Unable to load the results of the query due to a service error.  (" + e.Error.Message + ")", e);
                }
            }

            // A cancelled query or a response with no table yields an empty array instead of null.
            return view ?? (IEnumerable)new object[0];
        }

        /// <summary>
        /// Queries the data from OnBase and then caches the results (a DataView) in <paramref name="cacheable"/>.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <param name="cacheable">The cacheable view to cache the results in.</param>
        /// <returns></returns>
        protected virtual DataView QueryAndCacheDataView(DataSourceSelectArguments arguments, ICacheableResultsDataSourceView cacheable)
        {
            // Subclasses can override this to change how much is queried and cached on a miss.
            return QueryAndCacheUpToCurrentPageOfResults(arguments, cacheable);
        }

        private DataView QueryAndCacheUpToCurrentPageOfResults(DataSourceSelectArguments arguments, ICacheableResultsDataSourceView cacheable)
        {
            DataView view = null;
            int startRowIndex = arguments.StartRowIndex;
            // A MaximumRows of 0 or less means no paging, so the loop below runs once at row 0.
            int maxRows = arguments.MaximumRows > 0 ? arguments.MaximumRows : int.MaxValue;
            // Walks the page starts 0, maxRows, 2*maxRows and so on up to the requested start,
            // querying only pages not yet cached. With StartRowIndex 50 and MaximumRows 20 it
            // visits 0, 20 and 40, then stops at 60. It overwrites arguments.StartRowIndex with
            // each queried start, and returns the last view fetched.
            for (int currentRowIndex = 0; currentRowIndex <= startRowIndex; currentRowIndex += maxRows)
            {
                if (cacheable.Cache == null || !cacheable.Cache.ContainsKey((currentRowIndex).ToString() + arguments.SortExpression))
                {
                    arguments.StartRowIndex = currentRowIndex;
                    view = this.QueryAndCachePageOfResults(arguments, cacheable);

                }
            }
            return view;
        }
        protected DataView QueryAndCachePageOfResults(DataSourceSelectArguments arguments, ICacheableResultsDataSourceView cacheable)
        {
            QueryResults results = this.PerformQuery(arguments);
            DataView view = this.FormatResponse(results);
            if (view != null)
            {
                int currentRowCount = arguments.TotalRowCount;
                int numRowsInView = view.Table.Rows.Count;
                int maxRows = arguments.MaximumRows;
                int maxRowsIndex = arguments.StartRowIndex;

                // The page is cached only when the whole result fits in one page or no sort is
                // applied.
                if (currentRowCount <= maxRows || string.IsNullOrEmpty(arguments.SortExpression))
                {
                    cacheable.Cache.Add(arguments.StartRowIndex.ToString() + arguments.SortExpression, view);
                }
                // && binds tighter than ||, so this corrects the total when the service reported 0
                // but rows came back, or when a short page ends away from the reported total. For
                // example, start 40, page size 20, 7 rows and a reported 100 give a total of 47.
                if ((currentRowCount == 0 && numRowsInView > 0) || (numRowsInView < maxRows) && (numRowsInView + maxRowsIndex != currentRowCount))
                {
                    arguments.TotalRowCount = numRowsInView + maxRowsIndex;
                }

            }
            else
            {
                arguments.TotalRowCount = 0;
            }
            // The total is written even when no view came back, where it is 0, so a later cache
            // hit restores it.
            cacheable.Cache["TotalRowCount"] = arguments.TotalRowCount;
            // Columns are cached only the first time, so later pages keep the first response's
            // column collection.
            if (columns != null && cacheable.Cache.Contains("columns") == false)
                cacheable.Cache.Add("columns", columns);
            return view;
        }

        private void AddSupportedCapabilities(DataSourceSelectArguments arguments)
        {
            if (this.CanPage)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.Page);
            }
            if (this.CanRetrieveTotalRowCount)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.RetrieveTotalRowCount);
            }
            if (this.CanSort)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.Sort);
            }
            arguments.RaiseUnsupportedCapabilitiesError(this);
        }

        private QueryResults PerformQuery(DataSourceSelectArguments arguments)
        {
            // Create the request.
            string sessionID = this.Context.Session[__OBSessionIDKey] as string;
            // The session ID is read from session state under "sessionID" and may be null if none
            // is stored.
            Request request = Soa.CreateRequest(this.__Provider, this.__Method, sessionID) as Request;

            // Prepare the query.
            this.PrepareQuery(request, arguments);

            // Perform the query.
            return this.ExecuteQuery(request, arguments);
        }

        private void PrepareQuery(Request request, DataSourceSelectArguments arguments)
        {
            IQueryableWithXmlDataSourceView queryableXmlView = this as IQueryableWithXmlDataSourceView;
            ICacheableResultsDataSourceView cacheableResultsView = this as ICacheableResultsDataSourceView;
            // The stored results key is sent only when it is non-empty, no explicit parameter
            // already carries it, and the view's parameters hold no query XML.
            if (cacheableResultsView != null &&
                this.__Parameters[cacheableResultsView.ResultsKeyParameterName] == null &&
                !string.IsNullOrEmpty(cacheableResultsView.ResultsKey) &&
                (queryableXmlView == null || this.__Parameters[queryableXmlView.QueryXmlParameterName] == null))
            {
                request.AddParameter(cacheableResultsView.ResultsKeyParameterName, cacheableResultsView.ResultsKey);
            }

            ISortableDataSourceView sortableDataSourceView = this as ISortableDataSourceView;
            if (sortableDataSourceView != null)
            {
                // Sorting is added only for requests starting at row 0. It uses cached columns
                // when present, otherwise null.
                if (arguments.StartRowIndex == 0)
                {
                    ColumnCollection columnc = null;
                    if (cacheableResultsView != null && cacheableResultsView.Cache != null && cacheableResultsView.Cache.Contains("columns"))
                        columnc = (ColumnCollection)cacheableResultsView.Cache["columns"];
                    sortableDataSourceView.ParameterizeSorting(request, arguments.SortExpression, columnc);
                }
            }

            IPageableDataSourceView pageableDataSourceView = this as IPageableDataSourceView;
            if (pageableDataSourceView != null)
            {
                // Paging parameters go on every request, with the current start row and page size.
                pageableDataSourceView.ParameterizePaging(request, arguments.StartRowIndex, arguments.MaximumRows);
            }

            // View parameters are evaluated against the current context and appended last.
            // Convert.ToString turns a null value into an empty string.
            System.Collections.Specialized.IOrderedDictionary parameterValues = this.__Parameters.GetValues(this.Context, this.Owner);
            foreach (DictionaryEntry param in parameterValues)
            {
                request.AddParameter(param.Key.ToString(), Convert.ToString(param.Value));
            }
        }

        private QueryResults ExecuteQuery(Request request, DataSourceSelectArguments arguments)
        {
            QueryResults results = new QueryResults();
            Response response = Soa.ExecuteRequest(request) as Response;

            IResultsCountDataSourceView rowCountView = this as IResultsCountDataSourceView;
            if (rowCountView != null)
            {
                // The reported total replaces arguments.TotalRowCount before any correction in
                // QueryAndCachePageOfResults.
                int rowCount = OnBaseUtility.ConvertToInt32(response[rowCountView.ResultsCountParameterName]);
                arguments.TotalRowCount = rowCount;
            }

            ICacheableResultsDataSourceView cacheable = this as ICacheableResultsDataSourceView;
            if (cacheable != null)
            {
                if (response[cacheable.ResultsKeyParameterName] != null)
                {
                    // The service's results key is kept on the view, so PrepareQuery can send it
                    // with the next page request.
                    cacheable.ResultsKey = response[cacheable.ResultsKeyParameterName].ToString();
                }
                if (response["hasNextPage"] != null)
                {
                    cacheable.Cache["hasNextPage"] = response["hasNextPage"];
                }
            }

            results.DataXml = Convert.ToString(response[this.ResultsXmlParameterName]);
            if (response["displayColumnsXML"] != null)
                // If we got back the displayColumnsXML parameter here from OnBase, 
                // it is used later to create a new ColumnCollection
                results.ColumnXml = Convert.ToString(response["displayColumnsXML"]);
            else results.ColumnXml = string.Empty;

            // A response handler sees the full response last, after the count, key and XML have
            // been read.
            IResponseHandlerDataSourceView handlerView = this as IResponseHandlerDataSourceView;
            if (handlerView != null)
            {
                handlerView.HandleResponse(response);
            }

            return results;
        }

        /// <summary>
        /// Reads each /ElementCollection/Element and its PROPERTY children into a Column. Missing
        /// properties default to -1 for display order, width and keyword type ID, to empty for
        /// caption and attribute, to 0 for sort type, and to AlphaNumeric for keyword data type. A
        /// non-numeric KeywordTypeID makes Convert.ToInt64 throw FormatException.
        /// </summary>
        private ColumnCollection GetColumns(string elementCollectionXml)
        {
            ColumnCollection colCol = new ColumnCollection();
            XmlDocument elementCollection = new XmlDocument();

            SecureXmlDocument.SecureLoadXml(elementCollection, elementCollectionXml);
            XmlNodeList elements = elementCollection.SelectNodes("/ElementCollection/Element");
            foreach (XmlNode element in elements)
            {
                XmlNode displayOrder = element.SelectSingleNode("PROPERTY [@NAME='DisplayOrder']/text()");
                XmlNode width = element.SelectSingleNode("PROPERTY [@NAME='Width']/text()");
                XmlNode heading = element.SelectSingleNode("PROPERTY [@NAME='Heading']/text()");
                XmlNode attribute = element.SelectSingleNode("PROPERTY [@NAME='Attribute']/text()");
                XmlNode keywordTypeID = element.SelectSingleNode("PROPERTY [@NAME='KeywordTypeID']/text()");
                XmlNode dataType = element.SelectSingleNode("PROPERTY [@NAME='Type']/text()");
                XmlNode keywordDataType = element.SelectSingleNode("PROPERTY [@NAME='KeywordDataType']/text()");
                Column c = new Column();
                // Set up the column properties
                c.DisplayOrder = displayOrder != null ? OnBaseUtility.ConvertToInt32(displayOrder.Value) : -1;
                // The key comes from the display order, e.g. order 3 gives "DisplayToken3", and a
                // missing order gives "DisplayToken-1".
                c.Key = string.Format("DisplayToken{0}", c.DisplayOrder);
                c.Width = width != null ? OnBaseUtility.ConvertToInt32(width.Value) : -1;
                c.Caption = heading != null ? heading.Value : string.Empty;
                c.Attribute = attribute != null ? attribute.Value : string.Empty;
                c.KeywordTypeId = keywordTypeID != null ? Convert.ToInt64(keywordTypeID.Value) : (long)-1;
                c.SortColumnType = dataType != null ? OnBaseUtility.ConvertToInt32(dataType.Value) : 0;
                c.KeywordDataType = keywordDataType != null && StringUtils.IsNotNullOrEmpty(keywordDataType.Value) ? (Meldanix.Keywords.KeywordDataType)(OnBaseUtility.ConvertToInt32(keywordDataType.Value)) : Meldanix.Keywords.KeywordDataType.AlphaNumeric; 
                colCol.Add(c);
            }
            // An element collection with no Element nodes returns null, so Columns becomes null
            // rather than empty.
            if (colCol.Count > 0)
                return colCol;
            else return null;
        }
        private DataView FormatResponse(QueryResults results)
        {
            IRequiresVerboseXmlTransformationDataSourceView verboseXmlView = this as IRequiresVerboseXmlTransformationDataSourceView;
            if (verboseXmlView != null)
            {
                // Verbose XML is transformed before parsing, so ReadXml sees the transformed form.
                results.DataXml = verboseXmlView.TransformVerboseXml(results.DataXml);
            }
            // Columns changes only when the response carried column XML; otherwise the previous
            // collection is kept.
            if (results.ColumnXml != String.Empty)
                Columns = GetColumns(results.ColumnXml);
            DataSet dataSet = new DataSet();
            using (XmlTextReader reader = new XmlTextReader(results.DataXml, XmlNodeType.Document, null))
            {
                // DTDs in the returned XML are ignored while the data set is read.
                reader.DtdProcessing = DtdProcessing.Ignore;
                dataSet.ReadXml(reader);
            }
            // Only the first table is exposed; if no table was read, the result is null, which
            // ExecuteSelect turns into an empty array.
            if (dataSet.Tables.Count > 0)
                return new DataView(dataSet.Tables[0]);
            else return null;
        }

        /// <summary>
        /// Insert, update and delete throw NotSupportedException, matching CanInsert, CanUpdate and
        /// CanDelete returning false.
        /// </summary>
        protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
        {
            throw new NotSupportedException();
        }

        protected override int ExecuteInsert(IDictionary values)
        {
            throw new NotSupportedException();
        }

        protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
        {
            throw new NotSupportedException();
        }

        #endregion Methods 
    }
}
