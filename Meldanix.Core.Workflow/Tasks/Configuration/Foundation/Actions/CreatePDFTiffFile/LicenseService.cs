/*
 * Gates the create PDF/TIFF action on the WorkflowCM product, asking about the whole installation
 * in IsLicensed and about a single session in IsSessionLicensed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePDFTiffFile
{
    using Meldanix.Common.Core.Repository.Services;

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.WorkflowCM);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.WorkflowCM);
        }
    }
}
