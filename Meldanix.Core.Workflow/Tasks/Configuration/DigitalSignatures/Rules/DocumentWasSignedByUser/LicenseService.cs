/*
 * Licenses the document-was-signed-by-user rule through the SignatureIsValid product, the same
 * product the sign-document action uses. IsLicensed checks it overall and IsSessionLicensed checks
 * it for one session.
 */
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Workflow;


namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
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
