/*
 * Ties this action's availability to the CCM product license. IsLicensed checks the product
 * through the given license service, and IsSessionLicensed checks it for one specific session.
 */
using ProductType = Meldanix.ProductType;
using ILicenseService = Meldanix.Common.Core.Repository.Services.ILicenseService;
using ISession = Meldanix.ISession;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }
        public override bool IsLicensed(ILicenseService licenseService) => licenseService.IsProductLicensed(ProductType.CCM);
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService) => licenseService.IsSessionLicensedForProduct(session, ProductType.CCM);
    }
}
