/*
 * Ties the Generate Document Packet action to the eSig product: IsLicensed asks whether the
 * product is licensed at all, and IsSessionLicensed asks whether the given session is licensed for
 * it.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// Provides license enforcement services for the "Generate Document Packet" task type.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        #region Constructor(s)

        public LicenseService(ConfigurationModule module)
            : base(module)
        {

        }
        #endregion

        #region Public/Protected Methods

        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Both checks name the same product, so the general and per-session answers refer to
            // the same license.
            return licenseService.IsProductLicensed(ProductType.eSig);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.eSig);
        }
        #endregion
    }
}
