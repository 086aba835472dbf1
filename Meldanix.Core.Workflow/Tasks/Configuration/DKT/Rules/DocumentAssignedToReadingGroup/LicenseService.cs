using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    /// <summary>
    /// License checks for the rule. The server check and the session check both test the same
    /// required product type.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService( ConfigurationModule module )
            : base( module ) {}

        /// <summary>
        /// Indicates if the server is licensed for the task type.
        /// </summary>
        /// <param name="licenseService">Service to verify license requirements.</param>
        /// <returns>True if licensed; otherwise, false.</returns>
        public override bool IsLicensed( ILicenseService licenseService )
        {
            // Checks the license for the whole server, with no session involved.
            return licenseService.IsProductLicensed(
                DocumentAssignedToReadingGroupConstants.RequiredProductType );
        }

        /// <summary>
        /// Indicates if the session is licensed for the task type.
        /// </summary>
        /// <param name="session">The session to check.</param>
        /// <param name="licenseService">Service to verify license requirements.</param>
        /// <returns>True if licensed; otherwise, false.</returns>
        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            // Checks the license for one session, separately from the server-wide check.
            return licenseService.IsSessionLicensedForProduct(
                session,
                DocumentAssignedToReadingGroupConstants.RequiredProductType );
        }
    }
}
