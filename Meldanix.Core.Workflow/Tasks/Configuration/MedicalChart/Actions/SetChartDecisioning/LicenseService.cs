/*
 * Gates the chart decisioning action on licensing, for the whole installation through IsLicensed
 * and per session through IsSessionLicensed. Both accept any one of ProductTypeIDDocumentServices,
 * ProductTypeIDDocumentServicesHealthCare or ProductTypeIDEnterpriseProfessionalMedRec, and return
 * false only when none of them is licensed.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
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
            // Evaluation short-circuits: if document services is licensed, the other two products
            // are not queried.
            return licenseService.IsProductLicensed(ProductType.ProductTypeIDDocumentServices) || licenseService.IsProductLicensed(ProductType.ProductTypeIDDocumentServicesHealthCare) || licenseService.IsProductLicensed(ProductType.ProductTypeIDEnterpriseProfessionalMedRec);
        }

        /// <inheritdoc />
        public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            // Same product list and order as IsLicensed, queried for the given session.
            return licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDDocumentServices) || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDDocumentServicesHealthCare) || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.ProductTypeIDEnterpriseProfessionalMedRec);
        }
    }
}
