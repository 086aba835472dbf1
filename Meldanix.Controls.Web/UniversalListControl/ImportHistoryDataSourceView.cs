/*
 * A view for the import history list whose one change from the base view is reporting that sorting
 * is supported.
 */
using System.Web;
using System.Web.UI;

using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    public class ImportHistoryDataSourceView : XmlOBDataSourceView
    {
        internal ImportHistoryDataSourceView(XmlOBDataSource owner, string name)
            : base(owner, name)
        {
        }

        public override bool CanSort
        {
            get
            {
                return true;
            }
        }
    }
}
