/*
 * Decides whether CIC tasks are licensed by asking the supplied license service about the
 * PackageSentToCIC product, once in general and once for a given session.
 */
using ProductType = Meldanix.ProductType;


namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC
{
    /// <summary>
    /// <see cref="LicenseServiceBase" /> service for CIC action configuration.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.PackageSentToCIC);
        }

        /// <summary>
        /// This is the same product check as IsLicensed, but scoped to the session passed in, so a
        /// licensed system can still refuse an unlicensed session.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.PackageSentToCIC);
        }
    }
}
