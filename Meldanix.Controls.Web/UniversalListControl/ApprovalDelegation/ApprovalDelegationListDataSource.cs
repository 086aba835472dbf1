/*
 * Installs ApprovalDelegationListDataSourceView as the view of this XML data source. EnsureView
 * runs in the constructor and again on a first, non-postback load, but a view is only created when
 * none exists.
 */
using System;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl.ApprovalDelegation
{
    public class ApprovalDelegationListDataSource : XmlOBDataSource
    {
        public ApprovalDelegationListDataSource()
        {
            EnsureView();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!Page.IsPostBack)
            {
                EnsureView();
            }
        }

        protected override void EnsureView()
        {
            if (__View == null)
            {
                // Created only when no view exists yet, so repeated EnsureView calls reuse the
                // same view before the base step runs.
                __View = new ApprovalDelegationListDataSourceView(this, string.Empty);
            }

            base.EnsureView();
        }
    }
}
