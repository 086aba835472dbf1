/*
 * Tells the workflow whether the add-to-content-source action may be used. Both the general check
 * and the per-session check ask the license service about the same product,
 * ADDITIONALS_WFAUTO_CONTENT_SOURCE.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using declarations = Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource;
using ProductType = Meldanix.ProductType;
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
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

        public override bool IsLicensed(ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(ProductType.ADDITIONALS_WFAUTO_CONTENT_SOURCE);  // returns true when the product is licensed
        }

        /// <summary>
        /// Same product as IsLicensed, but the answer depends on the given session.
        /// </summary>
        public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
        {
            return licenseService.IsSessionLicensedForProduct(session, ProductType.ADDITIONALS_WFAUTO_CONTENT_SOURCE);  // returns true when the product is licensed
        }

        #endregion
    }
}
