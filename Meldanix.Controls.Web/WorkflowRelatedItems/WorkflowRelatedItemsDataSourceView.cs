/*
 * A view for the related-items data source that supports sorting and response handling.
 * ParameterizeSorting turns a grid sort expression into an ascending flag and a bare column name
 * on the SOA request, using parameter names the owning data source assigns. HandleResponse adds
 * the templateOrFilterName value returned by the server as a form parameter.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Types;
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.WorkflowRelatedItems
{
    public class WorkflowRelatedItemsDataSourceView : SoaDataSourceView, ISortableDataSourceView, IResponseHandlerDataSourceView
    {
        internal WorkflowRelatedItemsDataSourceView(SoaDataSource owner, HttpContext context, string name)
            : base(owner, context, name)
        {
        }

        public string SortAscendingParameterName { get; set; }
        public string SortColumnParameterName { get; set; }

        public void ParameterizeSorting(Request request, string sortExpression, ColumnCollection columns)
        {
            // An empty sort expression adds no sort parameters. Example: "[Name] DESC" gives
            // sortAscending false and key "Name". Replace removes every " DESC" in the key, not
            // only the trailing one.
            if (!string.IsNullOrEmpty(sortExpression))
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
                request.AddParameter(SortColumnParameterName, sortKey);
            }
        }

        public void HandleResponse(Response response)
        {
            // A posted templateOrFilterName field takes priority; the server's value is used only
            // as the default when that field is absent.
            FormParameter formParam = new FormParameter("templateOrFilterName", "templateOrFilterName");
            formParam.DefaultValue = (string)response.Parameters.Values["templateOrFilterName"];
            Parameters.Add(formParam);
        }
    }
}
