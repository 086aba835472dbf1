using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
{
    /// <summary>
    /// License checks for the remove action. They test its required product type at server and
    /// session level.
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
            // Checks the license for the whole server.
            return licenseService.IsProductLicensed(
                RemoveDocumentFromReadingGroupConstants.RequiredProductType );
        }

        /// <summary>
        /// Indicates if the session is licensed for the task type.
        /// </summary>
        /// <param name="session">The session to check.</param>
        /// <param name="licenseService">Service to verify license requirements.</param>
        /// <returns>True if licensed; otherwise, false.</returns>
        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            // Checks the license for one session.
            return licenseService.IsSessionLicensedForProduct(
                session,
                RemoveDocumentFromReadingGroupConstants.RequiredProductType );
        }
    }
}
