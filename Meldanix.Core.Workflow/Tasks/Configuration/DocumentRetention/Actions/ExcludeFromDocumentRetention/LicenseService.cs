/*
 * Ties the Exclude from Document Retention action to the EcmRecordsManagement product: IsLicensed
 * asks whether that product is licensed at all, and IsSessionLicensed asks whether the given
 * session is licensed for it. Both checks use the same product.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// Provides license enforcement services for the "Exclude from Document Retention" task type.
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
            return licenseService.IsProductLicensed(ProductType.EcmRecordsManagement);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.EcmRecordsManagement);
        }

        #endregion
    }
}
