/*
 * Feeds the document list through service calls and supplies hooks for paging, sorting, counting,
 * caching and reshaping verbose XML. The query XML and the results key are stored on the owning
 * DocumentSelectDataSource; the view reads and writes them there and returns an empty string when
 * the owner is another type. Each results key gets a Hashtable cached in the session.
 * RefreshResults clears that cache but keeps column definitions, while CloseResults drops it
 * entirely and tells the service to close the results, optionally saving column widths. The
 * parameter-name and method-name properties are set from outside and name the parts of every
 * request built here.
 */
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using Element = Meldanix.Types.Element;
using Request = Meldanix.Types.Request;
using Response = Meldanix.Types.Response;

namespace Meldanix.Controls.Web.DocumentSelectList
{
    //This class inherits from the SoaDataSourceView and is the data source view for the DocumentSelect List.
    public class DocumentSelectListDataSourceView : SoaDataSourceView, ICacheableResultsDataSourceView,
        IPageableDataSourceView, IQueryableWithXmlDataSourceView, IResultsCountDataSourceView,
        IRequiresVerboseXmlTransformationDataSourceView, ISortableDataSourceView
    {
        #region Constructor and Private methods/properties

        internal DocumentSelectListDataSourceView(SoaDataSource owner, HttpContext context, string name)
            : base(owner, context, name)
        {
        }

        /// <summary>
        /// Manifest resource name of the stylesheet, loaded from the assembly that contains
        /// SoaDataSourceView.
        /// </summary>
        private static readonly string __EmbeddedXsltFilePath =
            "Meldanix.Controls.Web.DataSources.ElementCollection.xslt";

        #endregion

        #region ICacheableResultsDataSourceView Members and private methods

        private string GetCacheKey(string resultsKey)
        {
            // Example: a results key of abc gives the session key Results_abc.
            return string.Format("Results_{0}", resultsKey);
        }

        public Hashtable Cache
        {
            // Creates the session Hashtable the first time it is read for the current key. Returns
            // null when there is no results key, so callers must check for null, as ResultsCount
            // does.
            get
            {
                Hashtable cache = null;
                if (!string.IsNullOrEmpty(ResultsKey))
                {
                    string cacheKey = GetCacheKey(ResultsKey);
                    if (Context.Session[cacheKey] == null)
                    {
                        Context.Session[cacheKey] = new Hashtable();
                    }

                    cache = Context.Session[cacheKey] as Hashtable;
                }

                return cache;
            }
        }

        /// <summary>
        /// The session cache is dropped before the close request is sent.
        /// </summary>
        public void CloseResults(string resultsKey, string columnWidthsToSave)
        {
            string cacheKey = GetCacheKey(resultsKey);
            Context.Session[cacheKey] = null;
            string sessionID = Context.Session[__OBSessionIDKey] as string;
            var request = Soa.CreateRequest(Provider, CloseMethod, sessionID) as Request;
            request.AddParameter(ResultsKeyParameterName, resultsKey);
            if (!string.IsNullOrEmpty(columnWidthsToSave))
            {
                // Widths come pipe-separated, and an empty entry still uses up a position.
                // Example: "120||80" saves width 120 with displayOrder 1 and width 80 with
                // displayOrder 3.
                string[] splitColumnWidthsToSave = columnWidthsToSave.Split('|');
                ElementList columnsElementList = new ElementList("DisplayColumn");
                for (int i = 0; i < splitColumnWidthsToSave.Length; i++)
                {
                    if (!string.IsNullOrEmpty(splitColumnWidthsToSave[i]))
                    {
                        Element columnProperties = new Element();
                        columnProperties.Properties.Add("width", splitColumnWidthsToSave[i]);
                        columnProperties.Properties.Add("displayOrder", i + 1);
                        columnsElementList.Add(columnProperties);
                    }
                }
                request.AddParameter("displayColumns", columnsElementList);
            }
            var response = Soa.ExecuteRequest(request) as Response;
        }

        public void RefreshResults(string resultsKey)
        {
            string cacheKey = GetCacheKey(resultsKey);
            if (Context.Session[cacheKey] != null)
            {
                Hashtable cache = Context.Session[cacheKey] as Hashtable;
                // Cached column definitions survive a refresh, so only the row data is fetched
                // again. A cache without a columns entry is removed entirely.
                if (cache.ContainsKey("columns"))
                {
                    var columnsDefinition = cache["columns"];
                    cache.Clear();
                    cache.Add("columns", columnsDefinition);
                }
                else
                {
                    Context.Session[cacheKey] = null;
                }
            }

            string sessionID = Context.Session[__OBSessionIDKey] as string;

            // The service is asked to refresh whether or not a session cache existed.
            var request = Soa.CreateRequest(Provider, RefreshMethod, sessionID) as Request;
            request.AddParameter(ResultsKeyParameterName, resultsKey);
            var response = Soa.ExecuteRequest(request) as Response;
        }

        #endregion

        #region Public properties

        public string CloseMethod { get; set; }

        public string RefreshMethod { get; set; }

        public string ResultsKeyParameterName { get; set; }

        public string ResultsKey
        {
            get
            {
                if (Owner is DocumentSelectDataSource owner)
                    return owner.ResultsKey;

                return string.Empty;
            }
            set
            {
                if (Owner is DocumentSelectDataSource owner)
                    owner.ResultsKey = value;
            }
        }

        #endregion

        #region IPageableDataSourceView Members

        public string StartIndexParameterName { get; set; }

        public string MaximumRowsParameterName { get; set; }

        /// <summary>
        /// Adds the start index and row limit under the configured parameter names.
        /// </summary>
        public void ParameterizePaging(Meldanix.Types.Request request, int startIndex, int maximumRows)
        {
            request.AddParameter(StartIndexParameterName, startIndex);
            request.AddParameter(MaximumRowsParameterName, maximumRows);
        }

        #endregion

        #region IQueryableWithXmlDataSourceView Members

        public string QueryXmlParameterName { get; set; }

        public string QueryXml
        {
            get
            {
                if (Owner is DocumentSelectDataSource owner)
                    return owner.QueryXml;

                return string.Empty;
            }
            set
            {
                if (Owner is DocumentSelectDataSource owner)
                {
                    owner.QueryXml = value;
                }
            }
        }

        #endregion

        #region IRequiresVerboseXmlTransformationDataSourceView Members

        /// <summary>
        /// Applies the embedded XSLT to the given XML and returns the output as a string. Both
        /// readers ignore DTDs, and the writer uses the output settings declared by the stylesheet.
        /// </summary>
        public string TransformVerboseXml(string xml)
        {
            string transformedVerboseXml = string.Empty;
            using (StringWriter stringWriter = new StringWriter())
            {
                System.Reflection.Assembly assembly =
                    typeof(SoaDataSourceView).Assembly;
                using (Stream stream = assembly.GetManifestResourceStream(__EmbeddedXsltFilePath))
                {
                    // Load DataSource Xml
                    using (XmlTextReader xmlDataSource = new XmlTextReader(xml, XmlNodeType.Document, null))
                    {
                        xmlDataSource.DtdProcessing = DtdProcessing.Ignore;

                        // Load xslt file to transform DataSource
                        using (XmlTextReader xsltReader = new XmlTextReader(stream))
                        {
                            xsltReader.DtdProcessing = DtdProcessing.Ignore;
                            XslCompiledTransform xslt = new XslCompiledTransform();
                            xslt.Load(xsltReader);

                            using (XmlWriter writer = XmlWriter.Create(stringWriter, xslt.OutputSettings))
                            {
                                xslt.Transform(xmlDataSource, writer);
                                transformedVerboseXml = stringWriter.ToString();
                            }
                        }
                    }
                }
            }

            return transformedVerboseXml;
        }

        #endregion

        #region IResultsCountDataSourceView Members

        public string ResultsCountParameterName { get; set; }

        public string CountMethod { get; set; }

        /// <summary>
        /// Returns the cached TotalRowCount when there is one; queryXml is used only when the count
        /// has to come from the service. Returns -1 when no CountMethod is set or when the service
        /// call throws, since any exception is caught.
        /// </summary>
        public long ResultsCount(string queryXml)
        {
            long resultsCount = -1;

            if (Cache != null && Cache["TotalRowCount"] != null)
            {
                resultsCount = Convert.ToInt64(Cache["TotalRowCount"]);
            }
            else if (!string.IsNullOrEmpty(CountMethod))
            {
                try
                {
                    string sessionID = Context.Session[__OBSessionIDKey] as string;

                    var request = Soa.CreateRequest(Provider, CountMethod, sessionID) as Request;
                    request.AddParameter(QueryXmlParameterName, queryXml);

                    var response = Soa.ExecuteRequest(request) as Response;
                    resultsCount = Convert.ToInt64(response[ResultsCountParameterName]);
                }
                catch
                {
                    resultsCount = -1;
                }
            }

            return resultsCount;
        }

        #endregion

        #region ISortableDataSourceView Members

        public string SortAscendingParameterName { get; set; }

        public string SortColumnParameterName { get; set; }

        /// <summary>
        /// Example: "[Doc Date] DESC" sends ascending false and looks up the column Doc Date. A
        /// plain "Name" sends ascending true. A column whose SortColumnType is 1 sends its
        /// KeywordTypeId as the sort column, and any other type sends its Attribute.
        /// </summary>
        public void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns)
        {
            if (!string.IsNullOrEmpty(sortExpression) && columns != null)
            {
                if (columns != null)
                {
                    string columnName = sortExpression;
                    bool ascending = true;

                    if (columnName.EndsWith(" DESC"))
                    {
                        ascending = false;
                        columnName = columnName.Replace(" DESC", string.Empty);
                    }

                    if (columnName.StartsWith("[") && columnName.EndsWith("]"))
                    {
                        columnName = columnName.TrimStart('[').TrimEnd(']');
                    }

                    request.AddParameter(SortAscendingParameterName, ascending);

                    ColumnBase column = columns[columnName];
                    int ColumnType = column.SortColumnType;
                    request.AddParameter("displayColumnType", ColumnType);
                    if (ColumnType == 1)
                        request.AddParameter(SortColumnParameterName, column.KeywordTypeId);
                    else
                        request.AddParameter(SortColumnParameterName, column.Attribute);
                }
            }
        }

        #endregion
    }
}
