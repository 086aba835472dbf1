/*
 * Makes the send-SMS action available only where the SMS server product is licensed, checked both
 * for the system and for a given session.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// The action is available only when the SMS server product is licensed.
        /// </summary>
        public override bool IsLicensed(Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            return licenseService.IsProductLicensed(sdkProductType: ProductTypes.ProductTypes.SMS_SERVER);
        }

        public override bool IsSessionLicensed(Meldanix.ISession session, Meldanix.Common.Core.Repository.Services.ILicenseService licenseService)
        {
            // Applies the same product check, but asks whether this particular session is licensed
            // for it.
            return licenseService.IsSessionLicensedForProduct(session, sdkProductType: ProductTypes.ProductTypes.SMS_SERVER);
        }
    }
}
