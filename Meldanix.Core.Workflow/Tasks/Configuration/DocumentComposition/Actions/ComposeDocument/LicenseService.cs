/*
 * Grants the compose-document action a license when either the AgendaMinutesMeetra product or the
 * AgendaMinutesSync product is licensed.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	/// <summary>
	/// Services used to determine if a task configuration is licensed.
	/// </summary>
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService(ConfigurationModule module)
			: base(module)
		{
		}

		public override bool IsLicensed(ILicenseService licenseService)
		{
			return licenseService.IsProductLicensed(Meldanix.ProductType.AgendaMinutesMeetra) || licenseService.IsProductLicensed(Meldanix.ProductType.AgendaMinutesSync);
		}

		/// <summary>
		/// The session check mirrors IsLicensed by testing the same two products for the given
		/// session, so either one is enough.
		/// </summary>
		public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
		{
			return licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.AgendaMinutesMeetra) || licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.AgendaMinutesSync);
		}
	}
}
