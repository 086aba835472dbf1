/*
 * Ties licensing of the WorkView-object-exists rule to the WorkView license. Both the general and
 * the per-session check call WorkviewIsLicensed with the license service, and the session is not
 * used.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	internal class LicenseService
        : LicenseServiceBase
	{
		public LicenseService(
            ConfigurationModule module)
			: base(module)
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
