/*
 * Licensing check for the task types in this namespace. Both the system-wide check and the
 * per-session check pass only when the ProcessAccelerator product is licensed, and the decision is
 * left entirely to the supplied ILicenseService.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.ProcessAccelerator);
        }

        public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.ProcessAccelerator);
        }
    }
}
