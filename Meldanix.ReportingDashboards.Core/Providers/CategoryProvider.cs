/*
 * Turns stored category records into Category objects and decides what access a session's user has
 * to a category. FromID only reads the record and hands the new Category the same data access and
 * product access service this provider holds, so no user check happens there.
 * GuardVerifyUserCanAccess is where access is checked: it confirms the category exists, lets
 * product administrators through with a fixed flag value, and otherwise reads the user's own flags
 * for that category, throwing when the user has none.
 */
using System.Data.Common;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Core.ServiceErrors;
using FenteLor;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    public class CategoryProvider:ICategoryProvider
    {
        private ICategoryDataAccess _dataAccess;
        private ICoreAbsStrings _strings;
        private IProductAccessService _productAccessService;

        public CategoryProvider(
            ICategoryDataAccess dataAccess, 
            IProductAccessService productAccessService,
            ICoreAbsStrings strings)
        {
            Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");
            Guard.VerifyArgumentNotNull(productAccessService, "productAccessService");
            Guard.VerifyArgumentNotNull(strings, "strings");

            _productAccessService = productAccessService;
            _dataAccess = dataAccess;
            _strings = strings;

        }

        /// <summary>
        /// Returns null when the data source has no category with this ID, so callers must test for
        /// null before use.
        /// </summary>
        public ICategory FromID(string dataSourceName, long id)
        {
            dashboardcategory category = _dataAccess.GetConfigurationByID(dataSourceName, id);
            if (category == null)
            {
                return null;
            }
            return new Category(category, _dataAccess, _productAccessService);
        }
        /// <summary>
        /// Existence is tested before privilege, so an unknown ID throws ItemNotFoundError even for
        /// an administrator; userAccessFlags is assigned only on the two paths that return
        /// normally.
        /// </summary>
        public void GuardVerifyUserCanAccess(Meldanix.ISession session, long categoryID, out long userAccessFlags)
        {
            if (!_dataAccess.CategoryExists(session.DataSourceName, categoryID))
            {
                throw new ItemNotFoundError(_strings, ConfigLockType.Category, categoryID);
            }
            if (_productAccessService.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ADMIN))
            {
                userAccessFlags = 256L;
                return;
            }
            long? categoryAccess = _dataAccess.GetUserAccessFlagsForCategory(session.DataSourceName, categoryID, session.UserID);
            if (categoryAccess == null)
            {
                throw new InsufficientPrivilegeError(_strings, ConfigLockType.Category, categoryID);
            }
            else
            {
                userAccessFlags = (long)categoryAccess;
            }
        }
    }
}
