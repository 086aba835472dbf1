using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Both licence checks require the ContentComposer product.
        /// </summary>
        public override bool IsLicensed(ILicenseService licenseService) => licenseService.IsProductLicensed(ProductType.ContentComposer);
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService) => licenseService.IsSessionLicensedForProduct(session, ProductType.ContentComposer);
    }
}
