/*
 * Supplies import history data through an ImportHistoryDataSourceView. EnsureView creates that
 * view only while __View is null, then defers to the base. It is called from the constructor and
 * again on a first, non-postback load.
 */
using System;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class ImportHistoryListDataSource : XmlOBDataSource
    {
        public ImportHistoryListDataSource()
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
                __View = new ImportHistoryDataSourceView(this, string.Empty);
            }

            base.EnsureView();
        }
    }
}
