/*
 * Configures a data source that calls named workflow methods and uses a
 * WorkflowSelectListDataSourceView, whose close, refresh, paging, sorting and results-cache
 * parameter names are set in the constructor. On the first request, OnLoad binds the results key
 * from the query string to the view's key parameter or cancels the query when no key is present.
 * On a postback, a close event argument stores a key in control state through ResultsKey.
 */
using System;
using Meldanix.Controls.Web.DataSources;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.WorkflowSelectList
{
    public class WorkflowSelectDataSource : SoaDataSource
    {
        public WorkflowSelectDataSource()
        {
            this.Provider = "OnBase\\Workflow";
            this.Method = "Workflow\\GetWorkflowResults";

            // Forces the view to exist so that the cast below finds the custom view; if the cast
            // fails, the parameter names are simply left unset.
            this.EnsureView();
            WorkflowSelectListDataSourceView view = __View as WorkflowSelectListDataSourceView;
            if (view != null)
            {
                view.CloseMethod = "Workflow\\CloseElementResults";
                view.RefreshMethod = "Workflow\\RefreshElementResults";
                view.StartIndexParameterName = "resultIndex";
                view.MaximumRowsParameterName = "pageSize";
                view.SortAscendingParameterName = "sortAscending";
                view.SortColumnParameterName = "sortingColumnName";
                view.ResultsKeyParameterName = "resultsKey";
                view.ResultsCountParameterName = "resultsCount";
                view.ResultsXmlParameterName = "resultsXML";
            }
        }

        protected override void EnsureView()
        {
            // Creates the custom view only when none exists, before the base class does its own
            // setup.
            if (__View == null)
            {
                __View = new WorkflowSelectListDataSourceView(this, this.Context, string.Empty);
            }

            base.EnsureView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack)
            {
                // Maps the query-string value "resultsKey" to the parameter named by the view,
                // which the constructor set to "resultsKey"; the cast assumes __View implements
                // ICacheableResultsDataSourceView.
                if (!string.IsNullOrEmpty(Context.Request.QueryString["resultsKey"]))
                {
                    string resultsKeyParameterName = ((ICacheableResultsDataSourceView)__View).ResultsKeyParameterName;
                    Parameters.Add(new QueryStringParameter(resultsKeyParameterName, "resultsKey"));
                }
                else
                {
                    CancelQuery();
                }
            }
            else
            {
                string eventArgument = Context.Request.Form["__EVENTARGUMENT"];
                if (!string.IsNullOrEmpty(eventArgument))
                {
                    // The event argument is split on '=', and a close event must have at least
                    // five segments because the key is taken from the fifth; for example,
                    // "close=a=b=c=K" stores "K".
                    string[] values = eventArgument.Split('=');

                    switch(values[0])
                    {
                        case "close":
                            string resultsKeyToClose = values[4];
                            ResultsKey = resultsKeyToClose;
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The value is kept in control state, so it survives postbacks; it is null until it has
        /// been set.
        /// </summary>
        public string ResultsKey
        {
            get { return ControlState["resultsKey"] as string; }
            set { ControlState["resultsKey"] = value; }
        }
    }
}
