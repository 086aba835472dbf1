/*
 * Licenses the QueueIHEMessage action when either the InteroperabilityCore or the Interoperability
 * product is licensed, both system-wide and per session.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix;
using System.Security.Permissions;
#nullable disable



namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    internal class LicenseService : LicenseServiceBase
    {

        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Either product is enough; the second check runs only when the first returns false.
            return licenseService.IsProductLicensed(ProductType.InteroperabilityCore) || licenseService.IsProductLicensed(ProductType.Interoperability);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            // Applies the same either-product rule as IsLicensed to the given session.
            return licenseService.IsSessionLicensedForProduct(session, ProductType.InteroperabilityCore) || licenseService.IsSessionLicensedForProduct(session, ProductType.Interoperability);
        }
    }
}
