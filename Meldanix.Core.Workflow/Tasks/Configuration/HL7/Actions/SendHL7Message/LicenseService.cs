using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using ProductType = Meldanix.ProductType;
using ISession = Meldanix.ISession;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
    /// <summary>
    /// Grants the license if either designer product is licensed.
    /// </summary>
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Determines whether this assembly is licensed.
        /// </summary>
        /// <param name="licenseService">License service to use to retrieve my license information.</param>
        /// <returns>True if this assembly is licensed, otherwise false.</returns>
        public override bool IsLicensed( ILicenseService licenseService )
        {
            // Licensing is granted if either of the two products is licensed. The second product
            // is only checked when the first is not.
            return licenseService.IsProductLicensed( (ProductType)LicenseProductID.BPMDesigner ) ||
                licenseService.IsProductLicensed( (ProductType)LicenseProductID.WFDesigner );
        }

        /// <summary>
        /// Determines whether this assembly is licensed for a specific session.
        /// </summary>
        /// <param name="session">The session to be checked.</param>
        /// <param name="licenseService">License service to use to retrieve my license information.</param>
        /// <returns>True if this assembly is licensed, otherwise false.</returns>
        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            return licenseService.IsSessionLicensedForProduct( session, (ProductType)LicenseProductID.BPMDesigner )
                || licenseService.IsSessionLicensedForProduct( session, (ProductType)LicenseProductID.WFDesigner );
        }
    }
}
