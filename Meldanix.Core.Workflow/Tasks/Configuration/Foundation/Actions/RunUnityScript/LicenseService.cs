/*
 * Ties the unity script action to the Unity Automation API product license, checking it both for
 * the installation as a whole and for a given session, and supplies the localized license name
 * shown for it.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	internal class LicenseService : LicenseServiceBase
	{
		public LicenseService(ConfigurationModule module)
			: base(module)
		{
		}

		public override string LicenseFriendlyName => Strings.GetString("STR_RC_UNITY_AUTOMATION_API_LICNAME");

		public override bool IsLicensed(ILicenseService licenseService)
		{
			return licenseService.IsProductLicensed(ProductType.UnityAutomationAPI);
		}

		public override bool IsSessionLicensed(Meldanix.ISession session, ILicenseService licenseService)
		{
			return licenseService.IsSessionLicensedForProduct(session, ProductType.UnityAutomationAPI);
		}
	}
}
