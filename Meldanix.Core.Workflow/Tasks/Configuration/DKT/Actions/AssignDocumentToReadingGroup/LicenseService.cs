/*
 * Licenses the assign-document-to-reading-group action through the DocumentationKit product.
 * IsLicensed asks the license service whether that product is licensed at all, and
 * IsSessionLicensed asks the same question for one session.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        { }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.DocumentationKit);
        }

        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.DocumentationKit);
        }
    }
}
