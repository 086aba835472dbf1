/*
 * Ties the create-document-from-template action to the document template creation product, both
 * system-wide and for a given session, by passing each check to the supplied license service.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService(ConfigurationModule module)
			: base(module)
		{

		}

		public override bool IsLicensed(ILicenseService licenseService)
		{
			return licenseService.IsProductLicensed(ProductType.DocumentTemplateCreation);
		}

		public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
		{
			return licenseService.IsSessionLicensedForProduct(session, ProductType.DocumentTemplateCreation);
		}
	}
}
