/*
 * Answers license checks for the Launch Link Document Activities action by asking the license
 * service whether that product is licensed.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    class LicenseService : LicenseServiceBase
    {
        public LicenseService( ConfigurationModule module )
            : base( module )
        { }

        public override bool IsLicensed( ILicenseService licenseService )
        {
            return licenseService.IsProductLicensed( ProductType.LaunchLinkDocumentActivities );
        }

        /// <summary>
        /// The session is not consulted, so the result is the same as IsLicensed.
        /// </summary>
        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            return licenseService.IsProductLicensed( ProductType.LaunchLinkDocumentActivities );
        }
    }
}
