using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures
{
    /// <summary>
    /// Shared licensing for digital signature task types, bound to the MeldanixCore product.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.MeldanixCore);
        }
    }
}
