/*
 * Works out a session's product privileges and licensing for reporting dashboards.
 * GetProductPrivilege is the single source of flags: manager or administrator users get ADMIN
 * outright, and everyone else gets the dashboard permissions stored for them. The other privilege
 * checks build on that result, while IsLicensed asks the license manager about the session's data
 * source.
 */
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;

namespace Meldanix.ReportingDashboards.Core.Services
{
    public class ProductAccessService : IProductAccessService
    {
        private readonly IUserDataAccess _userDataAccess;
        private readonly ICoreAbsLicenseManager _licenseManager;

        public ProductAccessService(
            ICoreAbsLicenseManager licenseManager,
            IUserDataAccess userDataAccess)
        {
            Guard.VerifyArgumentNotNull(licenseManager);
            Guard.VerifyArgumentNotNull(userDataAccess);

            _licenseManager = licenseManager;
            _userDataAccess = userDataAccess;
        }

        public ProductPrivilegeFlags GetProductPrivilege(Meldanix.ISession session)
        {
            // Administrators are granted all privileges.
            if (session.User.IsManagerOrAdministrator)
            {
                // Only ADMIN is returned here, not PRODUCT_ACCESS as well, so checks for product
                // access must also accept ADMIN, as HasAdminPrivilegeOrProductAccess does.
                return ProductPrivilegeFlags.ADMIN;
            }
            return (ProductPrivilegeFlags)(int)_userDataAccess.GetDashboardPermissions(session);
        }

        public bool HasAdminPrivilegeOrProductAccess(Meldanix.ISession session)
        {
            var privilege = GetProductPrivilege(session);
            return privilege.IsFlagSet(ProductPrivilegeFlags.ADMIN) || privilege.IsFlagSet(ProductPrivilegeFlags.PRODUCT_ACCESS);
        }

        public ItemAccessLevel GetAccessLevelToPublicDashboards(Meldanix.ISession session)
        {
            // Administrators should generally have full access to public dashboards.
            var privilege = GetProductPrivilege(session);
            // ADMIN can also come from stored permissions, so a user who is not a manager but
            // whose flags include it gets Full too; every other combination yields None.
            if (privilege.IsFlagSet(ProductPrivilegeFlags.ADMIN))
            {
                return ItemAccessLevel.Full;
            }

            return ItemAccessLevel.None;
        }

        public bool IsLicensed(Meldanix.ISession session)
        {
            return _licenseManager.IsProductLicensed(session.DataSourceName, Meldanix.ProductType.ReportingDashboards);
        }
    }
}
