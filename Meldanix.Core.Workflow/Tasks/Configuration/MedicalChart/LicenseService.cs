/*
 * Decides whether this group of task types is available. It reports licensed when either the
 * MedicalFormPackets product or the IChardMedicalRecordsProfessionalWorkSmartOption product is
 * licensed, checked for the installation by IsLicensed and for one session by IsSessionLicensed.
 */
using Meldanix.Common.Core.Repository.Services;
using ProductIdentifier = Meldanix.ProductType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductIdentifier.MedicalFormPackets)
                || licenseService.IsProductLicensed(ProductIdentifier.IChardMedicalRecordsProfessionalWorkSmartOption);
        }

        /// <summary>
        /// Checks the same two products as IsLicensed, but asks about the given session. The second
        /// product is only queried when the first returns false.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.MedicalFormPackets)
                || licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.IChardMedicalRecordsProfessionalWorkSmartOption);
        }
    }
}
