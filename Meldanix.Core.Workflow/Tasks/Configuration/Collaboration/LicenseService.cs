/*
 * Ties the licensing of collaboration actions to the ECM product: IsLicensed asks whether the
 * product is licensed at all, and IsSessionLicensed asks whether the given session is licensed for
 * it.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService) => licenseService.IsProductLicensed(ProductType.ECM);
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService) => licenseService.IsSessionLicensedForProduct(session, ProductType.ECM);
    }
}
