/*
 * Ties the run-Unity-script rule to the Unity automation API product license. The license is
 * checked for the installation as a whole and for each session.
 */
#nullable enable

using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    internal class LicenseService
        : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        public override string LicenseFriendlyName => Strings.GetString("STR_RC_UNITY_AUTOMATION_API_LICNAME");

        /// <summary>
        /// This is the installation-wide check; no session is involved.
        /// </summary>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.UnityAutomationAPI);
        }

        /// <summary>
        /// Checks the same product as IsLicensed, but for the given session only.
        /// </summary>
        public override bool IsSessionLicensed(ISession session,
                                               ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.UnityAutomationAPI);
        }
    }
}
