/*
 * Licenses the sign-document action through the SignatureIsValid product. IsLicensed checks it
 * overall and IsSessionLicensed checks it for one session, and both ask only about that product.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument
{
    internal class LicenseService : LicenseServiceBase
    {
        public LicenseService(ConfigurationModule module)
            : base(module)
        { }

         public override bool IsLicensed(ILicenseService licenseService)
         {
             return licenseService.IsProductLicensed(ProductType.SignatureIsValid);
         }

         public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
         {
             return licenseService.IsSessionLicensedForProduct(session, ProductType.SignatureIsValid);
         }
    }
}
