/*
 * Reports whether workflow approval management is licensed by asking the supplied license service
 * about that one product type, and supplies a localized display name for the license.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class WFApprovalEngineLicenseService : LicenseServiceBase
    {
        public WFApprovalEngineLicenseService(ConfigurationModule module) : base(module)
        {
        }

        public override string LicenseFriendlyName
        {
            // The display name is read from the localized string resources by key.
            get { return Strings.GetString("STR_RC_WFAPPROVALMANAGEMENT_LICNAME"); }
        }

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.WorkflowApprovalManagement);
        }
    }
}
