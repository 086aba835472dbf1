/*
 * Gates the DocTypeExistsOnChart rule with the same product set as the date-check rule. It is
 * available when the medical records enterprise product, any imaging enterprise or foundation
 * product, the workflow tool paired with imaging, or the professional work-smart option is
 * licensed. IsLicensed checks the installation and IsSessionLicensed checks one session.
 */
using Meldanix.Common.Core.Repository.Services;
using ProductIdentifier = Meldanix.ProductType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            bool imagingMed = licenseService.IsProductLicensed(ProductIdentifier.IChartMedicalRecordsEnterprise);

            // Both identifiers for each imaging tier count, and || skips the second query once the
            // first one succeeds.
            bool imagingEnterprise =
                licenseService.IsProductLicensed(ProductIdentifier.MeldanixImagingEnterprise) ||
                licenseService.IsProductLicensed(ProductIdentifier.ImagingEnterprise);
            bool imagingFoundation =
                licenseService.IsProductLicensed(ProductIdentifier.MeldanixImagingFoundation) ||
                licenseService.IsProductLicensed(ProductIdentifier.ImagingFoundation);
            bool imagingAny = imagingEnterprise || imagingFoundation;

            // Because of &&, the WorkFlowConfigTool product is only asked about when an imaging
            // product is already licensed.
            bool limitedWorkFlow = imagingAny && licenseService.IsProductLicensed(ProductIdentifier.WorkFlowConfigTool);

            bool iChartMedRecProf = licenseService.IsProductLicensed(ProductIdentifier.IChardMedicalRecordsProfessionalWorkSmartOption);

            return imagingAny || imagingMed || limitedWorkFlow || iChartMedRecProf;
        }

        /// <summary>
        /// This is the session form of IsLicensed and uses the same product list. A product added
        /// to one method must also be added to the other to keep the two answers aligned.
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
