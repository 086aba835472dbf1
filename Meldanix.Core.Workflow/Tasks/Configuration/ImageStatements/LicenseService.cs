/*
 * Licenses the RenderStatement action only when the RenderStatement product is licensed, either
 * system-wide or for the given session.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.RenderStatement);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            // Session-level version of the same single-product check.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.RenderStatement);
        }

    }

}
