/*
 * Decides whether the date-check rule is offered. Both methods combine the same product checks,
 * and any one of them is enough: the medical records enterprise product, any imaging enterprise or
 * foundation product under either of its identifiers, the workflow configuration tool alongside an
 * imaging product, or the professional work-smart option. IsLicensed asks about the installation
 * and IsSessionLicensed asks about a given session.
 */
using Meldanix.Common.Core.Repository.Services;
using ProductIdentifier = Meldanix.ProductType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            bool imagingMed = licenseService.IsProductLicensed(ProductIdentifier.IChartMedicalRecordsEnterprise);

            // Each imaging tier counts as licensed under either of two product identifiers. The
            // second identifier is queried only when the first returns false.
            bool imagingEnterprise =
                licenseService.IsProductLicensed(ProductIdentifier.MeldanixImagingEnterprise) ||
                licenseService.IsProductLicensed(ProductIdentifier.ImagingEnterprise);
            bool imagingFoundation =
                licenseService.IsProductLicensed(ProductIdentifier.MeldanixImagingFoundation) ||
                licenseService.IsProductLicensed(ProductIdentifier.ImagingFoundation);
            bool imagingAny = imagingEnterprise || imagingFoundation;

            // Because && stops on false, the WorkFlowConfigTool query is made only when imagingAny
            // is already true.
            bool limitedWorkFlow = imagingAny && licenseService.IsProductLicensed(ProductIdentifier.WorkFlowConfigTool);

            bool iChartMedRecProf = licenseService.IsProductLicensed(ProductIdentifier.IChardMedicalRecordsProfessionalWorkSmartOption);

            return imagingAny || imagingMed || limitedWorkFlow || iChartMedRecProf;
        }

        /// <summary>
        /// Mirrors IsLicensed step for step, but asks about each product for the session rather
        /// than the installation. The two answers stay consistent only if both methods are edited
        /// together.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            bool imagingMed = licenseService.IsSessionLicensedForProduct(
                session, 
                ProductIdentifier.IChartMedicalRecordsEnterprise);

            bool imagingEnterprise =
                licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.MeldanixImagingEnterprise) ||
                licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.ImagingEnterprise);
            bool imagingFoundation =
                licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.MeldanixImagingFoundation) ||
                licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.ImagingFoundation);
            bool imagingAny = imagingEnterprise || imagingFoundation;

            bool limitedWorkFlow = imagingAny &&
                licenseService.IsSessionLicensedForProduct(session, ProductIdentifier.WorkFlowConfigTool);

            bool iChartMedRecProf = licenseService.IsSessionLicensedForProduct(
                session,
                ProductIdentifier.IChardMedicalRecordsProfessionalWorkSmartOption);

            return imagingAny || imagingMed || limitedWorkFlow || iChartMedRecProf;
        }
    }
}
