/*
 * Gates the StampVersion action on licensing. Both checks pass the same fixed product type to the
 * supplied license service: one checks the installation as a whole, the other a given session.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
    class LicenseService : LicenseServiceBase
    {
        /// <summary>
        /// A single product type is shared by both checks, so changing it affects both.
        /// </summary>
        private const ProductType LicensedProductType = (ProductType)37;

        #region public

        public LicenseService( ConfigurationModule module ) : base( module )
        {
        }

        #endregion

        #region protected

        public override bool IsLicensed( ILicenseService licenseService )
        {
            return licenseService.IsProductLicensed( LicensedProductType );
        }

        public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
        {
            return licenseService.IsSessionLicensedForProduct( session, LicensedProductType );
        }

        #endregion
    }
}
