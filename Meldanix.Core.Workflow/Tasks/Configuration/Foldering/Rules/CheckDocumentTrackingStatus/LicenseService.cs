/*
 * Gates this rule on the FOLDERING product, checking both whether the product is licensed at all
 * and whether a given session is licensed for it.
 */
using Meldanix.Common.Core.Repository.Services;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  internal class LicenseService :
    LicenseServiceBase
  {
    public LicenseService (ConfigurationModule module) : base(module)
    {
    }

    public override bool IsLicensed(ILicenseService licenseService)
    {
      return licenseService.IsProductLicensed(ProductIDs.FOLDERING);
    }

    public override bool IsSessionLicensed(ISession session, ILicenseService licenseService)
    {
      return licenseService.IsSessionLicensedForProduct(session, ProductIDs.FOLDERING);
    }
  }

}
