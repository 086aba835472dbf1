/*
 * Ties this task type's licensing to the Core product, passing each check straight to the supplied
 * license service.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration;
namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms
{
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService(ConfigurationModule module)
			: base(module)
		{
		}

		public override bool IsLicensed(ILicenseService licenseService)
		{
			return licenseService.IsProductLicensed(Meldanix.ProductType.Core);
		}

		/// <summary>
		/// Session variant, asking whether that particular session is licensed for Core rather than
		/// the product as a whole.
		/// </summary>
		public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
		{
			return licenseService.IsSessionLicensedForProduct(session, Meldanix.ProductType.Core);
		}
	}
}
