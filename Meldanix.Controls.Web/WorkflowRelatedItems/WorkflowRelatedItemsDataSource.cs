/*
 * Queries related workflow items through a SOA data source. The constructor sets the provider and
 * method, creates the view, and gives it the parameter names for the results XML and for sorting.
 * On init, a posted filter ID with column-width info has its widths saved to the server; on a
 * first, non-postback request the query is then cancelled and the response ended. On load, form
 * parameters are bound only when a primary work item is posted, and otherwise the query is
 * cancelled. SaveFilterColumnWidths turns a pipe-separated width list into DisplayColumn elements
 * for a separate SOA call.
 */
using System;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Public;
using Meldanix.Types;
using HSoaAccessor = Meldanix.Applications.Web.MeldanixWebUtility.SoaAccessor;

namespace Meldanix.Controls.Web.WorkflowRelatedItems
{
    public class WorkflowRelatedItemsDataSource : Meldanix.Controls.Web.DataSources.SoaDataSource
    {
        public WorkflowRelatedItemsDataSource()
        {
            // Provider and Method name the SOA call the view runs to fetch related items.
            this.Provider = "OnBase\\Workflow";
            this.Method = "Workflow\\QueryForRelatedItems";
            // EnsureView must run before the cast so that __View holds the related-items view; the
            // pattern match leaves the parameter names unset if __View is some other view type.
            EnsureView();
            var dataSourceView = this.__View as WorkflowRelatedItemsDataSourceView;
            if (dataSourceView is not null)
            {
                dataSourceView.ResultsXmlParameterName = "resultsXML";

                dataSourceView.SortAscendingParameterName = "sortAscending";
                dataSourceView.SortColumnParameterName = "sortingColumnName";
            }
        }

        protected override void EnsureView()
        {
            // The view is created only once, and later calls reuse the existing __View before
            // deferring to the base.
            if (this.__View == null)
            {
                this.__View = new WorkflowRelatedItemsDataSourceView(this, this.Context, string.Empty);
            }
            base.EnsureView();
        }

        protected override void OnInit(EventArgs e)
        {
            try
            {
                // Check if we need to save column widths. 
                // Normally, this would happen on unload like in document select, but switching pages
                // would cause an exception because the session is terminated before onunload is called.
                long cqid = StringUtils.IsNotNullOrEmpty(this.Context.Request.Form["previousFilterID"]) ?
                    Convert.ToInt64(this.Context.Request.Form["previousFilterID"]) : 0;
                // cqid is 0 when previousFilterID is absent or empty, and that skips the save; a
                // non-numeric value makes Convert.ToInt64 throw, and the catch below does not
                // handle that exception.
                var columnWidthInfo = this.Context.Request.Form["columnWidthInfo"];
                if (cqid > 0 && StringUtils.IsNotNullOrEmpty(columnWidthInfo))
                {
                    // Widths are saved only when both a positive filter ID and non-empty width
                    // info were posted.
                    SaveFilterColumnWidths(cqid, columnWidthInfo);

                    // This cancels the AJAX request to avoid having to populate the grid twice. 
                    // Only on initial load, otherwise the grid will not get reset to page 1 for unexpected reasons.
                    if (!this.Page.IsPostBack)
                    {
                        CancelQuery();
                        // Ending the response stops the request here, so base.OnInit below is not
                        // reached on this path.
                        this.Page.Response.End();
                    }
                }

                // base.OnInit runs inside the try, so an InvalidAppServerSessionException it
                // raises is swallowed as well.
                base.OnInit(e);
            }
            catch (Meldanix.Applications.Web.SOA.InvalidAppServerSessionException)
            {
                // Do nothing.
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first; the parameters are added afterwards.
            base.OnLoad(e);

            // only AJAX requests that pass primaryWorkItem in the request should continue, otherwise cancel the query
            if (StringUtils.IsNotNullOrEmpty(this.Context.Request.Form["primaryWorkItem"]))
            {
                // Each FormParameter maps a query parameter to a posted form field; for example,
                // cqid takes its value from the filterID field and cqPostData from
                // filterCQPostData.
                this.Parameters.Add(new System.Web.UI.WebControls.FormParameter("primaryWorkItem", "primaryWorkItem"));
                this.Parameters.Add(new System.Web.UI.WebControls.FormParameter("portfolioRelationID", "portfolioRelationID"));
                this.Parameters.Add(new System.Web.UI.WebControls.FormParameter("cqid", "filterID"));
                this.Parameters.Add(new System.Web.UI.WebControls.FormParameter("cqPostData", "filterCQPostData"));
                this.Parameters.Add(new System.Web.UI.WebControls.FormParameter("templateID", "templateID"));
            }
            else
            {
                // Without primaryWorkItem no parameters are added, and the query does not run.
                CancelQuery();
            }
        }

        /// <summary>
        /// Example: "120||80" splits into "120", "" and "80"; the empty entry is skipped, so the
        /// two elements get displayOrder 1 and 3, since the order is the position in the list, not
        /// a count of kept entries.
        /// </summary>
        private void SaveFilterColumnWidths(long filterID, string columnWidthsToSave)
        {
            // This repeats the guard from OnInit, so a call with a zero filter ID or empty widths
            // sends nothing.
            if (filterID > 0
                && StringUtils.IsNotNullOrEmpty(columnWidthsToSave))
            {
                IRequest request = HSoaAccessor.Instance.CreateRequest("OnBase\\Workflow", "Workflow\\SaveFilterColumnWidths");
                request.AddParameter("cqid", filterID);

                var splitColumnWidth = columnWidthsToSave.Split(new string[] { "|" }, StringSplitOptions.None);
                ElementList displayColumns = new ElementList("DisplayColumn");
                for (int i = 0; i < splitColumnWidth.Length; i++)
                {
                    if (StringUtils.IsNotNullOrEmpty(splitColumnWidth[i]))
                    {
                        var listColumn = new Element();
                        listColumn.Properties.Add("width", splitColumnWidth[i]);
                        listColumn.Properties.Add("displayOrder", i + 1);
                        displayColumns.Add(listColumn);
                    }
                }
                request.AddParameter("displayColumns", displayColumns);

                var response = HSoaAccessor.Instance.ExecuteRequest(request);
            }
        }
    }
}
