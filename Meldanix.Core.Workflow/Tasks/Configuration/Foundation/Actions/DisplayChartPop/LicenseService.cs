/*
 * Decides whether the chart-pop action is available, once for the installation and once for a
 * given session, using the same product rules in both methods. The action is licensed by Workflow,
 * EnterpriseDocumentFactory, either document management edition or Imaging. It is also licensed by
 * PatientCare together with a Healthcare or document management license.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    class LicenseService : Tasks.Configuration.LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            var isDocLicensed = licenseService.IsProductLicensed(Meldanix.ProductType.EnterpriseDocumentManagement)
                                || licenseService.IsProductLicensed(Meldanix.ProductType.EnterpriseDocumentManagementUnlimitedUsers);
            var isImagingLicensed = licenseService.IsProductLicensed(Meldanix.ProductType.Imaging);
            var isHealthcareLicensed = licenseService.IsProductLicensed(Meldanix.ProductType.Healthcare)
                                || licenseService.IsProductLicensed(Meldanix.ProductType.HealthcareUnlimited);
            var isENTPLicensed = licenseService.IsProductLicensed(Meldanix.ProductType.EnterpriseDocumentManagement)
                                || licenseService.IsProductLicensed(Meldanix.ProductType.EnterpriseDocumentManagementUnlimitedUsers);
            // A document management license already passes on its own, so PatientCare adds access
            // only alongside Healthcare. For example, Healthcare plus PatientCare is licensed,
            // while Healthcare alone is not.
            var isHealthcareLicensedAction2 = (isHealthcareLicensed || isENTPLicensed) && licenseService.IsProductLicensed(Meldanix.ProductType.PatientCare);


            // All the helper variables above are computed before this expression, so every product
            // is queried even when Workflow alone would decide the result.
            return licenseService.IsProductLicensed(Meldanix.ProductType.Workflow)
                || licenseService.IsProductLicensed(Meldanix.ProductType.EnterpriseDocumentFactory)
                || isDocLicensed
                || isImagingLicensed
                || isHealthcareLicensedAction2;
        }

        /// <summary>
        /// Mirrors IsLicensed product for product using the session-level checks; a rule changed in
        /// one method needs the same change in the other.
        /// </summary>
        public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            var isDocLicensed = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.EnterpriseDocumentManagement)
                                || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.EnterpriseDocumentManagementUnlimitedUsers);
            var isImagingLicensed = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.Imaging);
            var isHealthcareLicensed = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.Healthcare)
                                || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.HealthcareUnlimited);
            var isENTPLicensed = licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.EnterpriseDocumentManagement)
                                || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.EnterpriseDocumentManagementUnlimitedUsers);
            var isHealthcareLicensedAction2 = (isHealthcareLicensed || isENTPLicensed) && licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.PatientCare);


            return licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.Workflow)
                || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.EnterpriseDocumentFactory)
                || isDocLicensed
                || isImagingLicensed
                || isHealthcareLicensedAction2;
        }
    }
}
