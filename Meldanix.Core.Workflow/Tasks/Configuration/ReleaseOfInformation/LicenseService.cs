using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation
{
    /// <summary>
    /// The license service for the ROI Create Request Client Action
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Creates a new instance of the LicenseService
        /// </summary>
        /// <param name="module">The web module owning this service</param>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc/>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Same product check as the session overload, so the two results match.
            return licenseService.IsProductLicensed(ProductType.ROIActionCenter);
        }

        /// <inheritdoc />
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            // The session must be licensed for the ROI action center product.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.ROIActionCenter);
        }
    }
}
