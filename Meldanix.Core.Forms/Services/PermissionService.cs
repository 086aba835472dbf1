using System.Linq;
using Core = Meldanix.Core;
using Meldanix;
using Meldanix.Core.Forms.Services;
using Meldanix.Core.Forms.Models;
using Meldanix.Core.License;

namespace Meldanix.Core.Forms.Services
{
    /// <summary>
    /// A permissions service for determining the use of Forms.Net specific functionality by a store.
    /// </summary>
    public class PermissionService : IPermissionService
    {
        /// <summary>
        /// Determines if the store is licensed to use Forms.Net.
        /// </summary>
        public bool IsDatabaseLicensedForEForms(Meldanix.ISession session)
        {
            // The session is cast to the concrete core session because the license check takes
            // that type; a session of another ISession implementation fails the cast with an
            // InvalidCastException.
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible((Core.Session)session, Meldanix.ServerProductCode.Forms);
        }

        /// <summary>
        /// Determines if the user is permissioned to access Forms.Net actions from the ImageNow client.
        /// </summary>
        public bool CanAccessFormsInClient(Meldanix.ISession session)
        {
            // Uses the override-aware permission check, so a user-level override can grant or deny
            // forms access regardless of group privileges.
            return Core.User.AccessPermissionsWithOverrides((Core.Session)session, Meldanix.ClientPrivilege.ImageNow_Application_Forms_Access);
        }
    }
}
