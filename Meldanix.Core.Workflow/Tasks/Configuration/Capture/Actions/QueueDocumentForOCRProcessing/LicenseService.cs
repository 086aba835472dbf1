/*
 * Decides whether the OCR queueing task is available from four capture product licences, checked
 * once overall and once for a given session.
 */
using ProductType = Meldanix.ProductType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing
{
    /// <inheritdoc cref="LicenseServiceBase" />
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Passes the module to the base class and keeps no state of its own.
        /// </summary>
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// The || operators stop at the first licensed product. With only DataCaptureExpress
        /// licensed, Capture is checked and fails, DataCaptureExpress passes, and the two Advanced
        /// products are never queried.
        /// </summary>
        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            // Any one of the four capture products unlocks this task.
            return licenseService.IsProductLicensed(ProductType.Capture) ||
                   licenseService.IsProductLicensed(ProductType.DataCaptureExpress) ||
                   licenseService.IsProductLicensed(ProductType.Advanced_Data_Capture) ||
                   licenseService.IsProductLicensed(ProductType.Advanced_Data_Capture_Florida);
        }

        /// <summary>
        /// Each product is checked against the session, so this result can differ from IsLicensed.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            // The same four-product check is applied per session, and any one licensed product is
            // enough.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.Capture) ||
                   licenseService.IsSessionLicensedForProduct(session, ProductType.DataCaptureExpress) ||
                   licenseService.IsSessionLicensedForProduct(session, ProductType.Advanced_Data_Capture) ||
                   licenseService.IsSessionLicensedForProduct(session, ProductType.Advanced_Data_Capture_Florida);
        }
    }
}
