/*
 * Makes the create-collaboration-workspace action available only where the Collaboration product
 * is licensed. It asks the supplied license service both in general and for a given session.
 * Neither method keeps state; each call goes straight to the license service.
 */
using ProductType = Meldanix.ProductType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateCollaborationWorkspace
{
    /// <summary>
    /// <see cref="LicenseServiceBase"/> service for Create Collaboration Workspace task configuration.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.Collaboration);
        }

        public override bool IsSessionLicensed(ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.Collaboration);
        }
    }
}
