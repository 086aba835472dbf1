/*
 * Loads dashboard items by ID, either with no access check or through a lookup tied to the calling
 * session. FromID sends service accounts and product administrators to FromIDInsecure, while every
 * other user goes through the item data access's per-user query. Both paths return null when no
 * record comes back, and otherwise they wrap the record in a Dashboard bound to the data source
 * name.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using FenteLor;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    public class DashboardProvider: IDashboardProvider
    {
        private readonly IItemDataAccess _itemDataAccess;
        private readonly IProductAccessService _productAccessService;

        public DashboardProvider(
            IItemDataAccess itemDataAccess, 
            IProductAccessService productAccessService)
        {
            Guard.VerifyArgumentNotNull(itemDataAccess, "itemDataAccess");
            Guard.VerifyArgumentNotNull(productAccessService, "productAccessService");

            _itemDataAccess = itemDataAccess;
            _productAccessService = productAccessService;
        }

        /// <summary>
        /// Reads the record by ID and the dashboard lock type alone, without looking at any user;
        /// FromID calls it only after its privilege test passes.
        /// </summary>
        public IItem FromIDInsecure(string dataSourceName, long id)
        {
            var data = _itemDataAccess.GetItemByID(
                dataSourceName,
                id,
                ConfigLockType.Dashboard );

            if (data == null)
            {
                return null;
            }

            return new Dashboard(dataSourceName, data);
        }

        public IItem FromID(Meldanix.ISession session, long id)
        {
            // Administrators are granted full access to dashboards.
            // Service accounts are also granted full access to dashboards.
            if (session.User.IsServiceAccount || _productAccessService.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ADMIN))
            {
                return FromIDInsecure(session.DataSourceName, id);
            }

            // Null from this per-user query is returned unchanged, with no error raised.
            var data = _itemDataAccess.GetItemForUser(
                session,
                id,
                ConfigLockType.Dashboard
                );

            if (data == null)
            {
                return null;
            }

            return new Dashboard(session.DataSourceName, data);
        }
    }
}
