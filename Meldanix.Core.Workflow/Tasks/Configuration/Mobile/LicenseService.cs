/*
 * Licenses the mobile briefcase task types against a single product, both for the installation and
 * per session. Unlike the medical form packet licensing, there is no second product to fall back
 * on, so one failed query means not licensed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile
{
    using Meldanix;
    using Meldanix.Common.Core.Repository.Services;
    using Meldanix.Workflow.Tasks;

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : 
                base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.DispatchAndroidWorkflowPlatformIntegrationServices);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.DispatchAndroidWorkflowPlatformIntegrationServices);
        }
    }
}
