/*
 * Answers licensing checks for the place-hold action by asking the license service about one fixed
 * product code, once for the installation as a whole and once for a single session.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PlaceHoldOnManagedFolder
{
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService( ConfigurationModule module )
			: base( module )
		{
			// Nothing more to do
		}

		public override bool IsLicensed( ILicenseService licenseService )
		{
			return licenseService.IsProductLicensed( ( ProductType )187 );
		}

		public override bool IsSessionLicensed( ISession session, ILicenseService licenseService )
		{
			return licenseService.IsSessionLicensedForProduct( session, ( ProductType )187 );
		}
	}
}
