/*
 * Makes the send-item-to-pocket action available only when CheckProcessing is licensed and
 * ImageAutoIndex is not. The check is made both in general and for a given session.
 */
using ProductType = Meldanix.ProductType;


namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket
{
    /// <summary>
    /// <see cref="LicenseServiceBase" /> service for Check Processing action configuration.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            // Example: with CheckProcessing and ImageAutoIndex both licensed the result is false,
            // and with CheckProcessing alone it is true. Because && short-circuits, ImageAutoIndex
            // is queried only after CheckProcessing passes.
            return licenseService.IsProductLicensed(ProductType.CheckProcessing) && !licenseService.IsProductLicensed(ProductType.ImageAutoIndex);
        }

        public override bool IsSessionLicensed(ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            // Applies the same rule per session, so each product is checked against the session
            // passed in.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.CheckProcessing) && !licenseService.IsSessionLicensedForProduct(session, ProductType.ImageAutoIndex);
        }
    }
}
