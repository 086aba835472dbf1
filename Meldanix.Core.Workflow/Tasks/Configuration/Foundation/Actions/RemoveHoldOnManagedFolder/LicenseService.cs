/*
 * Makes the remove-hold-on-managed-folder action depend on the SystemManager product license.
 * IsLicensed asks whether the product is licensed, and IsSessionLicensed asks the same for a given
 * session. Both delegate to the license service they are given.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveHoldOnManagedFolder
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService( ConfigurationModule module )
            : base( module )
        {
        }

        public override bool IsLicensed( ILicenseService licenseService )
        {
            return licenseService.IsProductLicensed( ProductType.SystemManager );
        }

        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            return licenseService.IsSessionLicensedForProduct( session, ProductType.SystemManager );
        }
    }
}
