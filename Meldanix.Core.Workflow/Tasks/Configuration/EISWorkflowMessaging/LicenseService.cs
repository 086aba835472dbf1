/*
 * Decides licensing for the EIS messaging task types. IsLicensed checks the licensed products and
 * IsSessionLicensed checks a given session. Both return true when any one of the same four
 * products is licensed. The compare-message-item-type rule's Service creates this class through
 * GetLicenseService.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging {

    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService( ConfigurationModule module ) : base( module )
        {
        }

        /// <summary>
        /// This EIS messaging task types are available if there is a EIS license.
        /// </summary>
        public override bool IsLicensed( ILicenseService licenseService )
        {
            // The || chain stops at the first licensed product, so later products are queried only
            // when the earlier ones are not licensed.
            return licenseService.IsProductLicensed( ProductType.MDWntResourceServer ) ||
                                                           licenseService.IsProductLicensed( ProductType.EISWebServer ) ||
                                                           licenseService.IsProductLicensed( ProductType.EISMiddleTierConnector ) ||
                                                           licenseService.IsProductLicensed( ProductType.ExternalIntegration );
        }

        /// <summary>
        /// ThisEIS messaging task types can only run with certain license types.
        /// </summary>
        public override bool IsSessionLicensed( Meldanix.ISession session, ILicenseService licenseService )
        {
            // This lists the same four products in the same order as IsLicensed. A product added
            // to one list but not the other would make a task type available without being
            // runnable for a session, or the reverse.
            return licenseService.IsSessionLicensedForProduct( session,
                                                               ProductType.MDWntResourceServer ) ||
                                                           licenseService.IsSessionLicensedForProduct( session,
                                                               ProductType.EISWebServer ) ||
                                                           licenseService.IsSessionLicensedForProduct( session,
                                                               ProductType.EISMiddleTierConnector ) ||
                                                           licenseService.IsSessionLicensedForProduct( session,
                                                               ProductType.ExternalIntegration );
        }
    }
}
