/*
 * Both the general and the per-session license checks call the same shared WorkView helper with
 * only the license service, so the session passed to IsSessionLicensed plays no part in the
 * answer.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Services;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    /// The action is licensed exactly when WorkView is licensed.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// The module is handed straight to the base class, and this service keeps no state of its
        /// own.
        /// </summary>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc />
        public override bool IsLicensed(ILicenseService licenseService) => global::Meldanix.Core.Workflow.Tasks.Configuration.WorkView.LicenseService.WorkviewIsLicensed(licenseService);

        /// <inheritdoc />
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService) => global::Meldanix.Core.Workflow.Tasks.Configuration.WorkView.LicenseService.WorkviewIsLicensed(licenseService);
    }
}
