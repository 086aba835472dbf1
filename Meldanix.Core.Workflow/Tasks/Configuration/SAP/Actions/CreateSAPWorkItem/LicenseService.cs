using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    /// <summary>
    /// The license service for the SAP Create Work Item Client Action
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

        /// <inheritdoc />
        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Licensing depends on the action center product, not on this action alone.
            return licenseService.IsProductLicensed(ProductType.SAPActionCenter);
        }

        /// <inheritdoc />
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            // A session check uses the same product as IsLicensed, so both checks agree.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.SAPActionCenter);
        }
    }
}
