/*
 * Ties licensing of the create-object action to WorkView licensing: both the general check and the
 * per-session check return the shared WorkView result, and the session argument is not consulted.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module)
        {
        }
        public override bool IsLicensed(ILicenseService licenseService)
        {
            return WorkView.LicenseService.WorkviewIsLicensed(licenseService);
        }
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return WorkView.LicenseService.WorkviewIsLicensed(licenseService);
        }
    }
}
