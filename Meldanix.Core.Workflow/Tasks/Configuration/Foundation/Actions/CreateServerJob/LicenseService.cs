/*
 * Ties the create server job action to the ProcessAutomation product, checked for the installation
 * in IsLicensed and for one session in IsSessionLicensed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateServerJob
{
    using Meldanix.Common.Core.Repository.Services;

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.ProcessAutomation);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.ProcessAutomation);
        }
    }
}
