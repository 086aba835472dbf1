/*
 * Gates task types on the multinational language support product. One check asks whether the
 * installation holds that product at all; the other asks whether a given session is licensed for
 * it, so both answers rest on a single product.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foreign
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
            return licenseService.IsProductLicensed(ProductType.MultinationalLanguageSupport);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(
                session,
                ProductType.MultinationalLanguageSupport);
        }
    }
}
