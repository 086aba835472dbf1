/*
 * Data source control that serves rows from XML strings held in memory rather than from a query.
 * Callers set DataXml, and optionally ColumnXml, on the control, which forwards them to its single
 * XmlOBDataSourceView. On select, the view loads DataXml into a DataSet and uses its first table.
 * It builds column definitions from staticColumns plus any parsed from ColumnXml, retypes matching
 * table columns to each definition's backed type, and returns a DataView, sorted when a sort
 * expression is given. Insert, update and delete are rejected. Paging, row count and sorting are
 * advertised only when a derived view implements the matching interface.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using System.Web.Http.Hosting;
using System.Web.Http.Routing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Xml;
using System.Xml.XPath;

using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Applications.Web;
using Meldanix.Common;
using FenteLor;

namespace Meldanix.Controls.Web.DataSources
{
    public class XmlOBDataSource : OBDataSource
    {
        protected XmlOBDataSourceView __View;

        /// <summary>
        /// The view exists from construction on. EnsureView matters later only if View was assigned
        /// something that is not an XmlOBDataSourceView, which the as-cast turns into null.
        /// </summary>
        public XmlOBDataSource()
        {
            EnsureView();
        }

        public override OBDataSourceView View
        {
            get { return __View; }
            set { __View = (value as XmlOBDataSourceView); }
        }

        /// <summary>
        /// Forwards to the view; the view reads this text on each select, so a change takes effect
        /// at the next data bind.
        /// </summary>
        public virtual string DataXml
        {
            get { EnsureView(); return __View.DataXml; }
            set { EnsureView(); __View.DataXml = value; }
        }

        public virtual string ColumnXml
        {
            get { EnsureView(); return __View.ColumnXml; }
            set { EnsureView(); __View.ColumnXml = value; }
        }

        protected virtual void EnsureView()
        {
            if (__View == null)
            {
                __View = new XmlOBDataSourceView(this, string.Empty);
            }
        }

        protected override DataSourceView GetView(string viewName)
        {
            // Every view name maps to the same view.
            EnsureView();
            return __View;
        }
    }

    public class XmlOBDataSourceView : OBDataSourceView
    {
        private XmlOBDataSource __Owner;
        /// <summary>
        /// Overwritten during select whenever ColumnXml is non-empty, and set to null when that XML
        /// holds no Element nodes; otherwise it keeps its previous value.
        /// </summary>
        private ColumnCollection columns = null;

        /// <summary>
        /// The name argument is ignored; the view is always registered under DefaultView.
        /// </summary>
        public XmlOBDataSourceView(XmlOBDataSource owner, string name)
          : base(owner, XmlOBDataSourceView.__DefaultViewName)
        {
            __Owner = owner;
        }

        public override ColumnCollection Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        private const string __DefaultViewName = "DefaultView";

        public string DataXml { get; set; }

        public string ColumnXml { get; set; }

        protected XmlOBDataSource Owner
        {
            get { return __Owner; }
        }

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
            // True only when a derived class implements IPageableDataSourceView; this class does
            // not declare it. The row-count and sort checks below follow the same pattern.
            get { return ((this as IPageableDataSourceView) != null); }
        }

        public override bool CanRetrieveTotalRowCount
        {
            get { return ((this as IResultsCountDataSourceView) != null); }
        }

        public override bool CanSort
        {
            get { return ((this as ISortableDataSourceView) != null); }
        }

        public override bool CanUpdate
        {
            get { return false; }
        }

        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
        {
            // Runs first, so a request for a capability this view lacks throws before any XML is
            // parsed.
            AddSupportedCapabilities(arguments);
            QueryResults results = new QueryResults();
            results.DataXml = DataXml;
            results.ColumnXml = ColumnXml;

            DataView view = FormatResponse(results);
            if (view != null && !string.IsNullOrEmpty(arguments.SortExpression))
                view.Sort = arguments.SortExpression;

            // When there is no data or no table, an empty array is returned, so bound controls get
            // an empty sequence rather than null.
            return (IEnumerable)view ?? new object[] { };
        }

        private void AddSupportedCapabilities(DataSourceSelectArguments arguments)
        {
            if (CanPage)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.Page);
            }
            if (CanRetrieveTotalRowCount)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.RetrieveTotalRowCount);
            }
            if (CanSort)
            {
                arguments.AddSupportedCapabilities(DataSourceCapabilities.Sort);
            }
            // Throws if the arguments ask for paging, sorting or a row count that was not added as
            // supported above.
            arguments.RaiseUnsupportedCapabilitiesError(this);
        }

        private ColumnCollection GetColumns(string elementCollectionXml)
        {
            // Expects ElementCollection/Element nodes holding PROPERTY children keyed by NAME. For
            // example, an Element with DisplayOrder 3, Width 120 and Heading "Name" becomes a
            // column with Key "DisplayToken3", width 120 and caption "Name".
            var columns = new ColumnCollection();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            SecureXmlDocument.SecureLoadXml(doc, elementCollectionXml);
            var nodes = doc.SelectNodes("/ElementCollection/Element");
            foreach (System.Xml.XmlNode node in nodes)
            {
                System.Xml.XmlNode displayOrderNode = node.SelectSingleNode("PROPERTY [@NAME='DisplayOrder']/text()");
                System.Xml.XmlNode widthNode = node.SelectSingleNode("PROPERTY [@NAME='Width']/text()");
                System.Xml.XmlNode headingNode = node.SelectSingleNode("PROPERTY [@NAME='Heading']/text()");
                System.Xml.XmlNode fullTextNode = node.SelectSingleNode("PROPERTY [@NAME='Attribute']/text()");
                System.Xml.XmlNode dataTypeNode = node.SelectSingleNode("PROPERTY [@NAME='KeywordDataType']/text()");

                var col = new Column();
                // A missing DisplayOrder gives -1, so such elements all share the key
                // "DisplayToken-1".
                col.DisplayOrder = displayOrderNode != null ? OnBaseUtility.ConvertToInt32(displayOrderNode.Value) : -1;
                col.Key = String.Format("DisplayToken{0}", col.DisplayOrder);
                col.Width = (Unit)(widthNode != null ? OnBaseUtility.ConvertToInt32(widthNode.Value) : -1);
                col.Caption = headingNode != null ? headingNode.Value : string.Empty;
                col.Attribute = fullTextNode != null ? fullTextNode.Value : String.Empty;
                if (dataTypeNode != null)
                {
                    Meldanix.Keywords.KeywordDataType currentType = (Meldanix.Keywords.KeywordDataType)Convert.ToInt64(dataTypeNode.Value);
                    // Currency values are typed as Float; every other keyword type is kept as it
                    // is.
                    col.KeywordDataType = currentType != Meldanix.Keywords.KeywordDataType.Currency ? currentType : Meldanix.Keywords.KeywordDataType.Float;
                }
                
                columns.Add(col);
            }

            // Returns null for no elements, so the caller leaves the existing column set
            // unchanged.
            return columns.Count > 0 ? columns : null;
        }

        private DataView FormatResponse(QueryResults results)
        {
            // Hook for derived views: if they implement the verbose interface, their transform
            // rewrites the data XML before parsing. Only this results copy changes, not the
            // DataXml property.
            IRequiresVerboseXmlTransformationDataSourceView verboseView = this as IRequiresVerboseXmlTransformationDataSourceView;
            if (verboseView != null)
            {
                results.DataXml = verboseView.TransformVerboseXml(results.DataXml);
            }

            if (StringUtils.IsNotNullOrEmpty(results.DataXml))
            {
                DataSet ds = new DataSet();
                // Need to precaution against file access, so that xml path will never yield a "known bad" result
                using (var reader = new System.Xml.XmlTextReader(results.DataXml, XmlNodeType.Document, null) { DtdProcessing = DtdProcessing.Ignore })
                {
                    ds.ReadXml(reader);
                }
                // Only the first table is used; any further tables that ReadXml infers from nested
                // elements are dropped.
                if (ds.Tables.Count > 0)
                {
                    // This is a reference to staticColumns, not a copy, so AddRange grows that
                    // same collection.
                    ColumnCollection allColumns = staticColumns;
                    if (!String.IsNullOrEmpty(results.ColumnXml))
                    {
                        columns = GetColumns(results.ColumnXml);
                        if (columns != null)
                            allColumns.AddRange(columns);
                    }

                    // Clone copies the schema without the rows, because a DataColumn's type cannot
                    // be changed once it holds data; ImportRow then converts each value to the new
                    // types.
                    DataTable dtClone = ds.Tables[0].Clone();
                    foreach (Column column in allColumns)
                    {
                        // Inferred columns are strings, so only definitions backed by another type
                        // need a change. A column named DisplayToken3 backed by an integer type,
                        // for example, becomes numeric, and "42" then sorts as the number 42.
                        if (column.BackedType != typeof(string))
                        {
                            var tableColumn = dtClone.Columns[column.Key];
                            if (tableColumn != null)
                                tableColumn.DataType = column.BackedType;
                        }
                    }

                    foreach (DataRow row in ds.Tables[0].Rows)
                        dtClone.ImportRow(row);

                    return new DataView(dtClone);
                }
            }

            return null;
        }

        protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
        {
            // Matches CanDelete being false; the insert and update overrides below do the same.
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

        /// <summary>
        /// Carries the XML strings from ExecuteSelect into FormatResponse, so the transform step
        /// can replace DataXml without touching the view's properties.
        /// </summary>
        private class QueryResults
        {
            public string DataXml { get; set; }

            public string ColumnXml { get; set; }
        }
    }
}
