/*
 * Decides whether this action may be used by asking the supplied license service about the Xpedite
 * product, first for the installation at design time and then for a given session.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService(ConfigurationModule module) : base( module ) { }

		/// <summary>
		/// Both design-time and per-session checks depend on the same product license.
		/// </summary>
		public override bool IsLicensed( ILicenseService licenseService ) => licenseService.IsProductLicensed( ProductType.Xpedite );

		/// <summary>
		/// Unlike IsLicensed, this check passes the session along with the product, so the license
		/// service decides for that session specifically.
		/// </summary>
		public override bool IsSessionLicensed( Meldanix.ISession session, ILicenseService licenseService ) => 
			licenseService.IsSessionLicensedForProduct( session, ProductType.Xpedite );
	}
}
