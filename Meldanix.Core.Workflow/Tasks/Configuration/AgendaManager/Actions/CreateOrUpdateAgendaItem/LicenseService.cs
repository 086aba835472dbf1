/*
 * Gates the task on the AgendaManager product license. IsLicensed asks the license service about
 * the product as a whole, and IsSessionLicensed asks the same for one given session; neither adds
 * logic of its own.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.AgendaManager);
        }

        public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.AgendaManager);
        }
    }
}
