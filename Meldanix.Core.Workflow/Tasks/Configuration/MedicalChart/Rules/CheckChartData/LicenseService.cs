/*
 * Decides whether the chart data check rule is available, for the whole installation through
 * IsLicensed and per session through IsSessionLicensed, using the same product combination in
 * both. Products are grouped into health care, professional and document flags, which are then
 * combined and OR-ed with a ProductTypeIDClinicalDataRepository check.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// LicenseService.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseService"/> class.
        /// </summary>
        /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc />
        public override bool IsLicensed(ILicenseService licenseService)
        {
            // The enterprise health care product ID comes from ConfigurationModule, not from
            // ProductType like the other IDs.
            var healthCareEnabled = licenseService.IsProductLicensed(ConfigurationModule.ProductTypeIDEnterpriseHealthCare);
            var professionalEnabled = licenseService.IsProductLicensed(ProductType.ProductTypeIDEnterpriseProfessionalMedRec) || licenseService.IsProductLicensed(ProductType.ProductTypeIDDocumentServicesHealthCare);
            var documentEnabled = licenseService.IsProductLicensed(ProductType.ProductTypeIDDocumentServices) || licenseService.IsProductLicensed(ProductType.ProductTypeIDDocumentServicesProfessional);

            var isLicensed = professionalEnabled || documentEnabled;
            var isEnabled = isLicensed && licenseService.IsProductLicensed(ProductType.ProductTypeIDMedicalRecords);
            var csp = licenseService.IsProductLicensed(ProductType.ProductTypeIDClinicalDataRepository);

            // isEnabled can be true only when isLicensed is, so the result is true when any of six
            // products is licensed: ProductTypeIDEnterpriseHealthCare,
            // ProductTypeIDEnterpriseProfessionalMedRec, ProductTypeIDDocumentServicesHealthCare,
            // ProductTypeIDDocumentServices, ProductTypeIDDocumentServicesProfessional or
            // ProductTypeIDClinicalDataRepository. Example: a license for
            // ProductTypeIDMedicalRecords alone returns false.
            return isLicensed || healthCareEnabled || isEnabled || csp;
        }

        /// <inheritdoc />
        public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            var healthCareEnabled = licenseService.IsSessionLicensedForProduct(session, ConfigurationModule.ProductTypeIDEnterpriseHealthCare);
            var professionalEnabled = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDEnterpriseProfessionalMedRec) || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDDocumentServicesHealthCare);
            var documentEnabled = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDDocumentServices) || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDDocumentServicesProfessional);

            var isLicensed = professionalEnabled || documentEnabled;
            var isEnabled = isLicensed && licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDMedicalRecords);
            var csp = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDClinicalDataRepository);

            // Same combination as IsLicensed, with each product asked of the given session.
            return isLicensed || healthCareEnabled || isEnabled || csp;
        }
    }
}
