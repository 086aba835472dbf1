using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;

namespace Meldanix.Controls.Web.UniversalListControl.Lists.IDOLSelectList
{
    #region IDOLDataSource Class
    /// <summary>
    /// IDOL queries are a special form of OB query. IDOL can provide results that OB queries
    /// cannot but it must do so in a very specific format. This data source handles
    /// the IDOL query by evoking its own unique indexer and simply does all the standard
    /// things an OB query would do. Since the results of an IDOL query return in the SAME
    /// format as OB, this data source is inherited from XmlOBDataSource which will handle 
    /// all mundane things for us
    /// </summary>
    public class IDOLDataSource : XmlOBDataSource
    {
        #region Constructor
        /// <summary>
        /// Default constructor sets up the default view.
        /// </summary>
        public IDOLDataSource()
        {
            // Called from the constructor so that a view exists before OnLoad.
            this.EnsureView();
        }

        /// <summary>
        /// This data source needs to inspect some items when it initially starts the page;
        /// i.e. Rebind the datasource
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs again only on the first request; postbacks keep the existing view.
            if (!this.Page.IsPostBack)
                this.EnsureView();
        }

        /// <summary>
        /// This will insert the default view.
        /// </summary>
        protected override void EnsureView()
        {
            // Creates the IDOL view only if no view has been set yet, before the base logic runs.
            if (__View == null)
                __View = new IDOLDataSourceView(this, string.Empty);
            base.EnsureView();
        }
        #endregion //Constructor
    }
    #endregion //Class IDOLDataSource

    #region IDOLDataSourceView Class
    /// <summary>
    /// This is the On Base web data source view for IDOL display queries.
    /// This is a minor union of SOA and XML data source view, so it is a composition of both of those.
    /// </summary>
    public class IDOLDataSourceView : XmlOBDataSourceView, IRequiresVerboseXmlTransformationDataSourceView, ISortableDataSourceView
    {
        #region Fields
        /// <summary>
        /// A manifest resource name, so it has to match the namespace path the stylesheet is
        /// embedded under.
        /// </summary>
        private static readonly string __EmbeddedXsltFilePath = "Meldanix.Controls.Web.UniversalListControl.Lists.IDOLSelectList.IDOLSelectList.xslt";
        #endregion

        #region Constructor
        /// <summary>
        /// This is the only constructor for this class.
        /// </summary>
        /// <param name="owner">This is the object owning the view.</param>
        /// <param name="name">This is the name given to instance of view.</param>
        internal IDOLDataSourceView(XmlOBDataSource owner, String name)
            : base(owner, name)
        { }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// This applies the IDOL xml transform to the result xml from the original query.
        /// </summary>
        /// <param name="xml">This is the xml to be transformed.</param>
        /// <returns>This is the transformed xml.</returns>
        public string TransformVerboseXml(String xml)
        {
            // Input that is null or empty gives an empty string and is not transformed.
            string xresults = string.Empty;
            if (StringUtils.IsNotNullOrEmpty(xml))
            {
                using (StringWriter writer = new StringWriter())
                {
                    // The resource is looked up in the assembly that holds SoaDataSourceView,
                    // which is where the stylesheet has to be embedded.
                    Assembly asm = typeof(SoaDataSourceView).Assembly;
                    using (Stream verboseXsltStream =
                        asm.GetManifestResourceStream(__EmbeddedXsltFilePath))
                    {
                        // With XmlNodeType.Document this constructor parses the string as XML
                        // content, not as a path or URL.
                        using (XmlTextReader inputReader =
                            new XmlTextReader(xml, XmlNodeType.Document, null))
                        {
                            // DTDs in both the results and the stylesheet are ignored instead of
                            // processed.
                            inputReader.DtdProcessing = DtdProcessing.Ignore;
                            using (XmlTextReader xsltReader =
                                new XmlTextReader(verboseXsltStream))
                            {
                                xsltReader.DtdProcessing = DtdProcessing.Ignore;
                                // The stylesheet is loaded and compiled again on every call;
                                // nothing is cached.
                                XslCompiledTransform xslt = new XslCompiledTransform();
                                xslt.Load(xsltReader);
                                // Using the stylesheet's own OutputSettings keeps the output
                                // options it declares.
                                using (XmlWriter xmlSpoof =
                                    XmlWriter.Create(writer, xslt.OutputSettings))
                                {
                                    xslt.Transform(inputReader, xmlSpoof);
                                    // Flushed before reading, so whatever is still in its buffer
                                    // is part of the result.
                                    xmlSpoof.Flush();
                                    xresults = writer.ToString();
                                }
                            }
                        }
                    }
                }
            }
            return xresults;
        }
        #endregion //Methods

        #region ISortableDataSourceView Members
        /// <summary>
        /// This is the name of the parameter to turn search results into ascending.
        /// </summary>
        public string SortAscendingParameterName { get; set; }

        /// <summary>
        /// This is the name of the parameter to describe the column to sort by.
        /// </summary>
        public string SortColumnParameterName { get; set; }

        /// <summary>
        /// This provides the plugin to apply its parameterization to the search result.
        /// </summary>
        /// <param name="request">This contains the search result.</param>
        /// <param name="sortExpression">This is the dictionary used by the data source to specify the sorting parameters.</param>
        /// <param name="columns">This contains the columns used by the File Cabinet Window.</param>
        public void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns)
        {
            // Without a sort expression or columns no sort parameters are added, so the search
            // keeps its default order.
            if (!string.IsNullOrEmpty(sortExpression) && columns != null)
            {
                if (columns != null)
                {
                    string sortColumnName = sortExpression;
                    bool sortAscending = true;
                    // For example "[Name] DESC" gives sortColumnName "Name" and sortAscending
                    // false; the match is case-sensitive and needs exactly one space.
                    if (sortColumnName.EndsWith(" DESC"))
                    {
                        sortAscending = false;
                        sortColumnName = sortColumnName.Replace(" DESC", "");
                    }

                    ////Remove Brackets from column name
                    if (sortColumnName.StartsWith("[") && sortColumnName.EndsWith("]"))
                    {
                        // TrimStart and TrimEnd remove every leading "[" and trailing "]", not
                        // just one of each.
                        sortColumnName = sortColumnName.TrimStart('[').TrimEnd(']');
                    }
                    
                    // The lookup returns null when no column has that key.
                    ColumnBase sortColumn = columns[sortColumnName];
                    if (sortColumn == null)
                        return;
                    request.AddParameter(this.SortAscendingParameterName, sortAscending);
                    //// Keyword columns get special high-speed sorting, and therefore have special parameters
                    int colType = sortColumn.SortColumnType;
                    // The column's own sort type is always sent, so the search knows how to read
                    // the sort column parameter.
                    request.AddParameter("displayColumnType", colType);
                    if (colType == (int)ColumnType.Keyword)
                    {   
                        request.AddParameter(this.SortColumnParameterName, sortColumn.KeywordTypeId);
                    }
                    else
                    {   //// worklfow, location, and unique identifier sorts are different
                        request.AddParameter(this.SortColumnParameterName, sortColumn.Attribute);
                    }
                }
            }
        }
        #endregion
    }
    #endregion //Class IDOLDataSourceView
}
