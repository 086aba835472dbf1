/*
 * Declares the abstract control and view base types shared by the data sources in this namespace.
 * Each control exposes one settable view, and each view carries column definitions and a
 * hierarchical-list flag alongside the data it selects.
 */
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
    public abstract class OBDataSource : DataSourceControl
    {
        public abstract OBDataSourceView View { get; set; }
    }

    public abstract class OBDataSourceView : DataSourceView
    {
        /// <summary>
        /// Columns assigned from outside. During select, the XML view appends the columns it parses
        /// from its column XML to this same collection instead of to a copy.
        /// </summary>
        public ColumnCollection staticColumns { get; set; }

        public OBDataSourceView(System.Web.UI.IDataSource owner, string viewName)
          : base(owner, viewName)
        {
        }

        /// <summary>
        /// Abstract so each concrete view decides how columns are stored; the XML view keeps them
        /// in a field that its select also overwrites.
        /// </summary>
        public abstract ColumnCollection Columns { get; set; }

        public bool IsHierarchicalList { get; set; }
    }
}
