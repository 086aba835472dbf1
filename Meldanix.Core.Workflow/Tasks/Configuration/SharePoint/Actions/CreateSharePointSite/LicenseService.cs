/*
 * Checks whether the create-subsite action is licensed through the INSPIRE_WFAUTO_CREATE_SITE
 * product; no session-level check is overridden here.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Common.Core.Repository.Services;
using declarations = Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    internal class LicenseService : LicenseServiceBase
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public LicenseService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Uses only the product check; per-session licensing falls back to LicenseServiceBase.
        /// </summary>
        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.INSPIRE_WFAUTO_CREATE_SITE);  // returns true when the product is licensed
        }
        #endregion
    }
}
