/*
 * Decides licensing for the medical form packet task types and accepts either of two products.
 * Both checks use a short-circuit OR, so the second product is queried only when the first is not
 * licensed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets
{
    using Meldanix;
    using Meldanix.Common.Core.Repository.Services;
    using Meldanix.Workflow.Tasks;

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : 
                base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.MedicalFormPacketManagement) ||
                   licenseService.IsProductLicensed(ProductType.MedicalFormPackets);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            // The same either-product rule applies per session: a session licensed for only one of
            // the two products still passes.
            return licenseService.IsSessionLicensedForProduct(
                       session,
                       ProductType.MedicalFormPacketManagement) ||
                   licenseService.IsSessionLicensedForProduct(
                       session,
                       ProductType.MedicalFormPackets);
        }
    }
}
