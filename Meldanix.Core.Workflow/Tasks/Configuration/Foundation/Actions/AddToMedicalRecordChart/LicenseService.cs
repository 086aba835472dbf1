using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// The Add To Medical Record chart License Service.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseService" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// is the Service Licensed asynchronously.
        /// </summary>
        /// <param name="licenseService">The license service.</param>
        /// <returns>
        /// If the service if licensed.
        /// </returns>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            // Legacy Table Access
            var hasLicense2_0 = licenseService.IsProductLicensed(Meldanix.ProductType.HTAExtension);

            // Legacy MedRec
            var hasLicense6_5 = licenseService.IsProductLicensed(Meldanix.ProductType.MedicalRecordMgt) || licenseService.IsProductLicensed(Meldanix.ProductType.MedicalRecordMgtConcurrent);
            // Each family counts if either its named or its concurrent license is present.
            var hasLicense5_0 = licenseService.IsProductLicensed(Meldanix.ProductType.MedRecords) || licenseService.IsProductLicensed(Meldanix.ProductType.MedRecordsConcurrent);
            // This combined flag gates the chart-completion add-on below.
            var hasLicense6_5Or5_0 = hasLicense6_5 || hasLicense5_0;

            // This is an add-on to MedRecords
            var hasLicense9_X = hasLicense6_5Or5_0 && licenseService.IsProductLicensed(Meldanix.ProductType.MedicalRecordChartCompletion);

            // eDischarge
            var hasLicense = licenseService.IsProductLicensed(Meldanix.ProductType.AnnotationRedaction);

            // Any single license here is enough. hasLicense9_X can only be true when hasLicense6_5
            // or hasLicense5_0 is, and those already qualify on their own.
            var hasLicense2_5_9_X_Or_3_0_9_X = (hasLicense9_X || hasLicense2_0 || hasLicense6_5 || hasLicense5_0 || hasLicense);

            // Returns false only when none of the checked products is licensed.
            return hasLicense2_5_9_X_Or_3_0_9_X;
        }
    }
}
