/*
 * Licenses signature integration task types against the SIGNATURE_INTEGRATIONS product. IsLicensed
 * checks the product as a whole, and IsSessionLicensed checks it for one session.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Requires a signature integrations license.
        /// </summary>
        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(sdkProductType: ProductTypes.ProductTypes.SIGNATURE_INTEGRATIONS);
        }

        /// <summary>
        /// Uses the same product as IsLicensed, so the two checks must change together.
        /// </summary>
        public override bool IsSessionLicensed(Meldanix.ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, sdkProductType: ProductTypes.ProductTypes.SIGNATURE_INTEGRATIONS);
        }
    }
}
