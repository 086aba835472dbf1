/*
 * Fetches the documents of one approval group through the ONBASE\WEB provider's
 * KnowledgeTransfer\GetApprovalGroupDocuments method. The constructor makes sure a
 * DKTDataSourceView exists and tells it the parameter names to use for the results XML, the total
 * count, the paging window and sorting. On each load the group ID is resolved from the posted form
 * or from control state, and it is added to Parameters together with any stored sort settings. The
 * group ID, sort column and sort direction persist between requests in ControlState.
 */
namespace Meldanix.Controls.Web.UniversalListControl
{
    using Meldanix.Controls.Web.DataSources;
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI;

    public class ApprovalGroupDataSource : SoaDataSource
    {
        public ApprovalGroupDataSource()
        {
            base.Provider = "ONBASE\\WEB";
            base.Method = "KnowledgeTransfer\\GetApprovalGroupDocuments";
            // The view has to exist before its parameter names can be assigned below.
            this.EnsureView();
            if (base.__View != null)
            {
                DKTDataSourceView view = base.__View as DKTDataSourceView;
                view.ResultsXmlParameterName = "ApprovalGroupDocuments";
                view.ResultsCountParameterName = "DocumentCount";
                view.StartIndexParameterName = "ResultIndex";
                view.MaximumRowsParameterName = "PageSize";
                view.SortAscendingParameterName = "SortAscending";
                view.SortColumnParameterName = "SortingColumnName";
            }
        }

        /// <summary>
        /// A DKTDataSourceView is created only when no view exists yet, so repeated calls keep the
        /// same view and the parameter names set on it.
        /// </summary>
        protected override void EnsureView()
        {
            if (base.__View == null)
            {
                base.__View = new DKTDataSourceView(this, this.Context, string.Empty);
            }
            base.EnsureView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A posted ApprovalGroupId always replaces the stored one. Without a posted value the
            // stored ID is kept. On a first request with neither, the ID becomes "0".
            if (base.Context.Request.Form["ApprovalGroupId"] != null)
            {
                this.ApprovalGroupID = base.Context.Request.Form["ApprovalGroupId"];
            }
            else if (this.ApprovalGroupID == null)
            {
                this.ApprovalGroupID = "0";
            }
            base.Parameters.Add("ApprovalGroupID", this.ApprovalGroupID);
            // Sorting parameters are added after the group ID.
            this.AddSortingParameters();
        }

        /// <summary>
        /// This only runs when a sort column is stored. It adds nothing if either sort parameter is
        /// already present, so repeated loads do not duplicate them. The direction is sent as the
        /// string "true" for Ascending and "false" for anything else.
        /// </summary>
        private void AddSortingParameters()
        {
            if (this.SortColumnName.Length > 0)
            {
                DKTDataSourceView view = base.__View as DKTDataSourceView;
                if ((base.Parameters.Items[view.SortColumnParameterName] == null) && (base.Parameters.Items[view.SortAscendingParameterName] == null))
                {
                    base.Parameters.Add(view.SortColumnParameterName, this.SortColumnName);
                    if (this.SortDirection == Infragistics.Web.UI.SortDirection.Ascending)
                    {
                        base.Parameters.Add(view.SortAscendingParameterName, "true");
                    }
                    else
                    {
                        base.Parameters.Add(view.SortAscendingParameterName, "false");
                    }
                }
            }
        }

        public string ApprovalGroupID
        {
            get
            {
                // Returns null when nothing is stored.
                return (base.ControlState["ApprovalGroupId"] as string);
            }
            set
            {
                base.ControlState["ApprovalGroupId"] = value;
            }
        }

        public string SortColumnName
        {
            get
            {
                // Defaults to an empty string so that AddSortingParameters can test Length without
                // a null check.
                string strA = string.Empty;
                if (base.ControlState["SortColumnName"] != null)
                {
                    strA = Convert.ToString(base.ControlState["SortColumnName"]);
                }
                return strA;
            }
            set
            {
                base.ControlState["SortColumnName"] = value;
            }
        }

        public Infragistics.Web.UI.SortDirection SortDirection
        {
            get
            {
                // Defaults to Ascending when no direction has been stored.
                Infragistics.Web.UI.SortDirection ascending = Infragistics.Web.UI.SortDirection.Ascending;
                if (base.ControlState["SortDirection"] != null)
                {
                    ascending = (Infragistics.Web.UI.SortDirection) base.ControlState["SortDirection"];
                }
                return ascending;
            }
            set
            {
                base.ControlState["SortDirection"] = value;
            }
        }
    }
}
