/*
 * Treats the external access tasks as licensed when the license service reports either the Connect
 * or the ConnectCloud product; the constructor only hands the module to the base class.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess
{
    internal class ExternalAccessLicenseService : LicenseServiceBase
    {
        public ExternalAccessLicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Either the on-premises or the cloud Connect license enables these actions.
        /// </summary>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            // The check short-circuits, so ConnectCloud is queried only when Connect is
            // unlicensed.
            return licenseService.IsProductLicensed(ProductType.Connect) ||
                   licenseService.IsProductLicensed(ProductType.ConnectCloud);
        }
    }
}
