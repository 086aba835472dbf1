/*
 * Loads report items by ID, either straight from storage or through a lookup tied to the calling
 * session. FromID sends service accounts and product administrators down the unchecked
 * FromIDInsecure path, and every other user through the item data access's per-user query. A
 * missing record gives null on either path; otherwise the record becomes a Report bound to the
 * data source name.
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
    public class ReportProvider : IReportProvider
    {
        private readonly IItemDataAccess _itemDataAccess;
        private readonly IProductAccessService _productAccessService;

        public ReportProvider(
            IItemDataAccess itemDataAccess, 
            IProductAccessService productAccessService)
        {
            Guard.VerifyArgumentNotNull(itemDataAccess, "itemDataAccess");
            Guard.VerifyArgumentNotNull(productAccessService, "productAccessService");

            _itemDataAccess = itemDataAccess;
            _productAccessService = productAccessService;
        }

        /// <summary>
        /// Performs no user check: the item is read by ID and the report lock type alone, which is
        /// why FromID calls it only after the privilege test.
        /// </summary>
        public IItem FromIDInsecure(string dataSourceName, long id)
        {
            var data = _itemDataAccess.GetItemByID(
                dataSourceName,
                id,
                ConfigLockType.Report );

            if (data == null)
            {
                return null;
            }

            return new Report(dataSourceName, data);
        }

        public IItem FromID(Meldanix.ISession session, long id)
        {
            // Administrators are granted full access to reports.
            // Service accounts are also granted full access to reports.
            if (session.User.IsServiceAccount || _productAccessService.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ADMIN))
            {
                return FromIDInsecure(session.DataSourceName, id);
            }

            // Null from this per-user query is returned unchanged, with no error raised.
            var data = _itemDataAccess.GetItemForUser(
                session,
                id,
                ConfigLockType.Report
                );

            if (data == null)
            {
                return null;
            }

            return new Report(session.DataSourceName, data);
        }
    }
}
