/*
 * Supplies data to the distribution list through a DistributionDataSourceView. EnsureView runs
 * from the constructor and again on a first, non-postback load, and then defers to the base.
 */
using System;
using System.Security.Permissions;
using System.Xml.Xsl;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class DistributionDataSource : XmlOBDataSource
    {
        public DistributionDataSource()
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
            // The null check keeps a later call from replacing the view that the constructor
            // already made.
            if (__View == null)
            {
                __View = new DistributionDataSourceView(this, string.Empty);
            }

            base.EnsureView();
        }
    }
}
